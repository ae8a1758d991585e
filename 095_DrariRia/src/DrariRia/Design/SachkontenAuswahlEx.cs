using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vallalia;
using Vallalia.Common;
using Vallalia.Rechnungswesen;

namespace DrariRia.Design
{
    /// <summary>
    /// Auswahl von Sachkonten eines Mandanten oder eines Archivs, einfach oder mehrfach, mit Filter nach
    /// Kontenfunktionen und ausgeschlossenen Konten.
    /// </summary>
    internal sealed class SachkontenAuswahlEx : Form
    {
        /// <summary>
        /// One row of the grid.
        /// </summary>
        internal sealed class SachkontoZeile
        {
            internal SachkontoZeile(Sachkonto sachkonto, long kontenplanNr, bool selected)
            {
                Sachkonto = sachkonto;
                Selected = selected;
                // Without a chart the account shows its index number.
                Kontonummer = kontenplanNr > 0 ? sachkonto.GetKontonummer(kontenplanNr) : sachkonto.Nummer;
                Kontobezeichnung = sachkonto.GetKontoBezeichnungFibu(kontenplanNr, false);
            }

            public bool Selected { get; set; }
            public string Kontonummer { get; }
            public string Kontobezeichnung { get; }
            public string Kontoindex => Sachkonto.Nummer;
            internal Sachkonto Sachkonto { get; }
        }

        /// <summary>
        /// Which accounts the grid offers.
        /// </summary>
        internal sealed class KontenFilter
        {
            internal KontenFilter()
            {
                OnlyIncludeFunktionen = new List<Kontenfunktionen>();
                ExcludeKontenIds = new List<long>();
            }

            /// <summary>Only accounts with one of these functions; an empty list lets every function pass.</summary>
            public List<Kontenfunktionen> OnlyIncludeFunktionen { get; }

            /// <summary>Accounts hidden even when they are preselected.</summary>
            public List<long> ExcludeKontenIds { get; }

            /// <summary>Lifts the function filter ("Alle Konten anzeigen").</summary>
            internal bool AlleKonten { get; set; }

            internal string Suchtext { get; set; }

            /// <summary>
            /// Excluded accounts never pass; selected rows always pass otherwise, so a search never hides a pick.
            /// The search text matches the number from its start or any part of the description.
            /// </summary>
            internal bool Include(SachkontoZeile zeile)
            {
                if (ExcludeKontenIds.Contains(zeile.Sachkonto.Id))
                    return false;
                if (zeile.Selected)
                    return true;
                if (!AlleKonten && OnlyIncludeFunktionen.Count > 0 && !OnlyIncludeFunktionen.Contains(zeile.Sachkonto.Funktion))
                    return false;
                if (string.IsNullOrEmpty(Suchtext))
                    return true;
                return (zeile.Kontonummer ?? string.Empty).StartsWith(Suchtext, StringComparison.OrdinalIgnoreCase)
                    || (zeile.Kontobezeichnung ?? string.Empty).IndexOf(Suchtext, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        private readonly string laufwerk;
        private readonly long mandantId;
        private readonly ArchivKennzeichnen archivKz;
        private Sachkonten sachkonten;
        private readonly bool multiSelect;
        private long kontenplanNr;
        private readonly HashSet<long> preselectedIds;
        private readonly Wirtschaftsjahr wj;
        private readonly KontenFilter filter = new KontenFilter();
        private readonly List<SachkontoZeile> zeilen = new List<SachkontoZeile>();
        private readonly BindingList<SachkontoZeile> angezeigt = new BindingList<SachkontoZeile>();
        private readonly List<Sachkonto> selectedSachkonten = new List<Sachkonto>();

        private DataGridView kontenGrid;
        private TextBox suchenTxt;
        private CheckBox alleKontenCheckBox;
        private Button keineBn;
        private Button okBn;
        private Button cancelBn;

        /// <param name="mandantId">The client whose accounts are offered; 0 offers the archive <paramref name="archivKz"/>.</param>
        /// <param name="sachkonten">Accounts to offer instead of loading them; <c>null</c> loads them.</param>
        /// <param name="allowKeine">Single selection only: "Keine" returns OK with no account.</param>
        /// <param name="kontenplanNr">The chart whose numbers are shown; 0 takes the one of <paramref name="wj"/>, else the client's current year.</param>
        /// <param name="selectedKontenIds">Accounts selected when the dialog opens.</param>
        internal SachkontenAuswahlEx(string laufwerk, long mandantId, ArchivKennzeichnen archivKz, Sachkonten sachkonten, bool multiSelect, bool allowKeine,
            long kontenplanNr, IEnumerable<long> selectedKontenIds, Wirtschaftsjahr wj)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));

            this.laufwerk = laufwerk;
            this.mandantId = mandantId;
            this.archivKz = archivKz;
            this.sachkonten = sachkonten;
            this.multiSelect = multiSelect;
            this.kontenplanNr = kontenplanNr;
            this.preselectedIds = new HashSet<long>(selectedKontenIds ?? Enumerable.Empty<long>());
            this.wj = wj;

            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            BackColor = VallaliaColorTable.StammBackColor;
            keineBn.Visible = !multiSelect && allowKeine;
            kontenGrid.Columns["Selected"].Visible = multiSelect;
            kontenGrid.MultiSelect = false;
            alleKontenCheckBox.Visible = false;
        }

        /// <summary>
        /// The accounts taken over with OK: the checked rows (multiple selection) or the current row; empty after "Keine".
        /// </summary>
        public List<Sachkonto> SelectedSachkonten => selectedSachkonten;

        internal KontenFilter Filter => filter;

        /// <summary>
        /// Shows the check box that lifts the function filter.
        /// </summary>
        public bool VisibleButtonAlleKontenAnzeigen
        {
            get => alleKontenCheckBox.Visible;
            set => alleKontenCheckBox.Visible = value;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Cursor = Cursors.WaitCursor;
            try
            {
                LoadSachkonten();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            ApplyFilter();

            // A single selection starts on its preselected account.
            SachkontoZeile start = angezeigt.FirstOrDefault(z => preselectedIds.Contains(z.Sachkonto.Id));
            if (start != null)
                kontenGrid.CurrentCell = kontenGrid.Rows[angezeigt.IndexOf(start)].Cells["Kontonummer"];
            suchenTxt.Focus();
        }

        private void LoadSachkonten()
        {
            using (var pool = new ManagerPool(laufwerk))
            {
                if (kontenplanNr <= 0)
                    kontenplanNr = FindKontenplanNr(pool);

                if (sachkonten == null)
                {
                    var manager = pool.GetManager<SachkontenManager>();
                    sachkonten = mandantId > 0 ? manager.LoadSachkontenMandant(mandantId) : manager.LoadSachkontenArchiv(archivKz);
                    manager.LoadKontenzuordnungen(sachkonten);
                }

                Kontenplan kontenplan = kontenplanNr > 0 ? pool.GetManager<KontenplanManager>().LoadKontenplanByNr(kontenplanNr) : null;
                if (kontenplan != null)
                    sachkonten.Sort(new SachkontoComparer(kontenplan, false));
            }

            zeilen.Clear();
            foreach (Sachkonto sk in sachkonten)
            {
                if (sk.Geloescht)
                    continue;
                var zeile = new SachkontoZeile(sk, kontenplanNr, multiSelect && preselectedIds.Contains(sk.Id));
                // Accounts without a number in the chart can't be booked there.
                if (kontenplanNr > 0 && string.IsNullOrEmpty(zeile.Kontonummer))
                    continue;
                zeilen.Add(zeile);
            }
        }

        private long FindKontenplanNr(ManagerPool pool)
        {
            var manager = pool.GetManager<WirtschaftsjahrManager>();
            Wirtschaftsjahr jahr = wj;
            if (jahr != null)
                manager.LoadKontenplan(jahr);
            else if (mandantId > 0)
                jahr = manager.LoadMandantWirtschaftsjahre(mandantId, true).Values.FirstOrDefault(j => !j.Geloescht && j.Status == WirtschaftsjahrStatus.Aktuell);
            return jahr != null && jahr.Kontenplan != null ? jahr.Kontenplan.Nummer : 0;
        }

        private void ApplyFilter()
        {
            filter.AlleKonten = alleKontenCheckBox.Checked;
            filter.Suchtext = suchenTxt.Text.Trim();
            angezeigt.RaiseListChangedEvents = false;
            angezeigt.Clear();
            foreach (SachkontoZeile zeile in zeilen.Where(filter.Include))
                angezeigt.Add(zeile);
            angezeigt.RaiseListChangedEvents = true;
            angezeigt.ResetBindings();
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            kontenGrid.EndEdit();
            selectedSachkonten.Clear();
            if (multiSelect)
            {
                selectedSachkonten.AddRange(zeilen.Where(z => z.Selected).Select(z => z.Sachkonto));
            }
            else if (kontenGrid.CurrentRow != null && kontenGrid.CurrentRow.Index < angezeigt.Count)
            {
                selectedSachkonten.Add(angezeigt[kontenGrid.CurrentRow.Index].Sachkonto);
            }
            DialogResult = DialogResult.OK;
        }

        private void keineBn_Click(object sender, EventArgs e)
        {
            // OK with an empty list means "no account", which callers tell apart from Cancel.
            selectedSachkonten.Clear();
            DialogResult = DialogResult.OK;
        }

        private void kontenGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!multiSelect && e.RowIndex >= 0)
                okBn_Click(sender, e);
        }

        private void kontenGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a check box at once, so the row counts as selected before the dialog closes.
            if (kontenGrid.IsCurrentCellDirty)
                kontenGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void InitializeComponent()
        {
            kontenGrid = new DataGridView();
            suchenTxt = new TextBox();
            alleKontenCheckBox = new CheckBox();
            keineBn = new Button();
            okBn = new Button();
            cancelBn = new Button();
            var suchenLb = new Label();
            ((ISupportInitialize)kontenGrid).BeginInit();
            SuspendLayout();

            kontenGrid.AllowUserToAddRows = false;
            kontenGrid.AllowUserToDeleteRows = false;
            kontenGrid.AutoGenerateColumns = false;
            kontenGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            kontenGrid.Location = new Point(12, 12);
            kontenGrid.Size = new Size(460, 300);
            kontenGrid.RowHeadersVisible = false;
            kontenGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            kontenGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Selected", DataPropertyName = "Selected", HeaderText = "", Width = 30 });
            kontenGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Kontonummer", DataPropertyName = "Kontonummer", HeaderText = "Konto", ReadOnly = true, Width = 90 });
            kontenGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Kontobezeichnung", DataPropertyName = "Kontobezeichnung", HeaderText = "Bezeichnung", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            kontenGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Kontoindex", DataPropertyName = "Kontoindex", HeaderText = "Index", ReadOnly = true, Width = 80 });
            kontenGrid.DataSource = angezeigt;
            kontenGrid.CellDoubleClick += kontenGrid_CellDoubleClick;
            kontenGrid.CurrentCellDirtyStateChanged += kontenGrid_CurrentCellDirtyStateChanged;

            suchenLb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            suchenLb.AutoSize = true;
            suchenLb.Location = new Point(12, 323);
            suchenLb.Text = "Suchen";
            suchenTxt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            suchenTxt.Location = new Point(62, 320);
            suchenTxt.Size = new Size(410, 20);
            suchenTxt.TextChanged += (s, e) => ApplyFilter();

            alleKontenCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            alleKontenCheckBox.AutoSize = true;
            alleKontenCheckBox.Location = new Point(62, 346);
            alleKontenCheckBox.Text = "Alle Konten anzeigen";
            alleKontenCheckBox.CheckedChanged += (s, e) => ApplyFilter();

            keineBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            keineBn.Location = new Point(224, 372);
            keineBn.Size = new Size(81, 23);
            keineBn.Text = "Keine";
            keineBn.Click += keineBn_Click;
            okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okBn.Location = new Point(311, 372);
            okBn.Size = new Size(81, 23);
            okBn.Text = "Übernehmen";
            okBn.Click += okBn_Click;
            cancelBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelBn.DialogResult = DialogResult.Cancel;
            cancelBn.Location = new Point(398, 372);
            cancelBn.Size = new Size(75, 23);
            cancelBn.Text = "Abbrechen";

            AcceptButton = okBn;
            CancelButton = cancelBn;
            ClientSize = new Size(484, 407);
            Controls.AddRange(new Control[] { kontenGrid, suchenLb, suchenTxt, alleKontenCheckBox, keineBn, okBn, cancelBn });
            MinimumSize = new Size(400, 300);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Konten Auswahl";
            ((ISupportInitialize)kontenGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
