using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Kanzlei.Text;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// Auswahlformular für Textbausteine (einzeln).
    /// </summary>
    internal class ReweVorlagenTxtSelectionForm : PositionedForm
    {
        #region Felder
        /// <summary>
        /// Laufwerkkennung der Zentraldateien (für den Datendownload bzw. das anlegen temporärer Texte beim Stapeldruck).
        /// </summary>
        private readonly string laufwerk;
        /// <summary>
        /// Die zu ladenden Mandanten-IDs.
        /// </summary>
        private readonly IEnumerable<long> mandantIds;
        /// <summary>
        /// Die zu ladenden Archive.
        /// </summary>
        private readonly IEnumerable<ArchivKennzeichnen> archive;
        /// <summary>
        /// Der zu ladende Vorlagentyp.
        /// </summary>
        private readonly ReweVorlagenTypen vorlageTyp;
        /// <summary>
        /// Der gewählte Textbaustein.
        /// </summary>
        private ReweVorlagen selectedVorlageBn;
        /// <summary>
        /// Die Komponenten des Formulars.
        /// </summary>
        private IContainer components;
        private ProfessionalFlexGrid grid;
        private Panel panel1;
        private Button keineBn;
        private Button ueberBn;
        private Button abbrBn;
        #endregion
        #region Konstruktoren
        /// <summary>
        /// Erzeugt eine neue Instanz.
        /// </summary>
        /// <param name="laufwerk">Laufwerkkennung der Zentraldateien.</param>
        /// <param name="mandantIds">Die zu ladenden Mandanten-IDs.</param>
        /// <param name="archive">Die zu ladenden Archive.</param>
        /// <param name="vorlageTyp">Der zu ladende Vorlagentyp.</param>
        /// <param name="allowKeine">Gibt an, ob der Knopf zur Auswahl "Keine Vorlage" angezeigt werden soll.</param>
        public ReweVorlagenTxtSelectionForm(string laufwerk, IEnumerable<long> mandantIds,
            IEnumerable<ArchivKennzeichnen> archive, ReweVorlagenTypen vorlageTyp, bool allowKeine)
        {
            // The controls are created before the arguments are checked, so an empty drive or the
            // None type throws only after the designer controls exist.
            this.InitializeComponent();
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            if (vorlageTyp == ReweVorlagenTypen.Unknown) throw new ArgumentException("Keinen Vorlagentyp angegeben.", "vorlageTyp");
            // This is set after InitializeComponent so that AutoScaleMode.Font rescales the
            // designer layout to the system message box font.
            this.Font = SystemFonts.MessageBoxFont;
            // Escape and the window close box count as Cancel, which leaves SelectedVorlage null.
            this.CancelButton = this.abbrBn;
            this.laufwerk = laufwerk;
            this.mandantIds = mandantIds;
            this.archive = archive;
            this.vorlageTyp = vorlageTyp;
            // The Keine button is the only path that returns OK with a null selection, so hiding
            // it means OK always carries a template.
            this.keineBn.Visible = allowKeine;
        }
        #endregion
        #region Eigenschaften
        /// <summary>
        /// Ruft den ausgewählten Textbaustein ab.
        /// </summary>
        public ReweVorlagen SelectedVorlage { get { return this.selectedVorlageBn; } }
        #endregion
        #region Methoden
        /// <summary>
        /// Löst das <see cref="Form.Shown"/>-Ereignis aus.
        /// </summary>
        /// <param name="e">Ein <see cref="EventArgs"/>-Objekt, das die Ereignisdaten enthält.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The empty dialog is painted before the blocking load below, so the window does not
            // appear as a blank frame while the data loads.
            this.Refresh();
            try
            {
                var tmpList = new List<SelectableVorlage>();
                // The pool is disposed once the grid is bound. The grid rows keep their own
                // references to the loaded templates and clients.
                using (var pool = new ManagerPool(this.laufwerk))
                {
                    // A null or empty id list adds nothing. If both sources are empty, the grid
                    // shows no rows and every selection attempt reports that nothing is selected.
                    if (this.mandantIds != null)
                        foreach (var mandantId in this.mandantIds)
                        {
                            // Ids of zero or less are skipped. A client the manager does not
                            // return is skipped silently too, so an unknown id never raises an
                            // error.
                            if (mandantId > 0)
                            {
                                Mandant mandant;
                                if (pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new[] { mandantId }).TryGetValue(mandantId, out mandant))
                                    foreach (var vorlage in pool.GetManager<ReweVorlagenManager>().LoadVorlagenMandant(mandantId, this.vorlageTyp, false).Values)
                                        tmpList.Add(new SelectableVorlage(vorlage, mandant));
                            }
                        }
                    if (this.archive != null)
                        foreach (var archiv in this.archive)
                        {
                            // NotArchived entries are ignored here. Archive rows carry a null
                            // Mandant, which makes Category fall through to the archive labels.
                            if (archiv != ArchivKennzeichnen.None)
                                foreach (var vorlage in pool.GetManager<ReweVorlagenManager>().LoadVorlagenArchiv(archiv, this.vorlageTyp, false).Values)
                                    tmpList.Add(new SelectableVorlage(vorlage, null));
                        }
                    // Sorting must come before binding and grouping. Subtotal starts a new group
                    // row whenever Category changes between neighbouring rows, so rows of one
                    // category have to be adjacent.
                    tmpList.Sort();
                    this.grid.DataSource = tmpList;
                    //Durch Subtotalbildung nach Kategorie gruppieren.
                    this.grid.Subtotal(AggregateEnum.Clear);
                    this.grid.Subtotal(AggregateEnum.None, 0, this.grid.Cols["Category"].Index, this.grid.Cols["Category"].Index);
                    // A width of zero hides the column but keeps it available as the grouping key.
                    this.grid.Cols["Category"].Width = 0;
                }
            }
            catch (Exception ex) { ExceptionHandler.Show(this, ex); this.Close(); }
        }

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei.
        /// </summary>
        /// <param name="disposing"><b>true</b>, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialisiert die Steuerelemente des Formulars.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ReweVorlagenTxtSelectionForm));
            this.grid = new ProfessionalFlexGrid();
            this.panel1 = new Panel();
            this.keineBn = new Button();
            this.ueberBn = new Button();
            this.abbrBn = new Button();
            ((ISupportInitialize)this.grid).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AllowMerging = AllowMergingEnum.Nodes;
            this.grid.AllowSorting = AllowSortingEnum.None;
            this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.AutoSearch = AutoSearchEnum.FromCursor;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.DrawMode = DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.Location = new Point(12, 12);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = SelectionModeEnum.Row;
            this.grid.Size = new Size(460, 356);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 5;
            this.grid.Tree.Column = 0;
            this.grid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
            this.grid.DoubleClick += new EventHandler(this.ueberBn_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.keineBn);
            this.panel1.Controls.Add(this.ueberBn);
            this.panel1.Controls.Add(this.abbrBn);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 374);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(484, 38);
            this.panel1.TabIndex = 6;
            // 
            // keineBn
            // 
            this.keineBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.keineBn.Location = new Point(194, 3);
            this.keineBn.Name = "keineBn";
            this.keineBn.Size = new Size(75, 23);
            this.keineBn.TabIndex = 2;
            this.keineBn.Text = "Keine";
            this.keineBn.UseVisualStyleBackColor = true;
            this.keineBn.Click += new EventHandler(this.keineBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ueberBn.Location = new Point(302, 3);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new Size(89, 23);
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.abbrBn.Location = new Point(397, 3);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new EventHandler(this.abbrBn_Click);
            // 
            // ReweVorlagenTxtSelectionForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(484, 412);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grid);
            this.KeyPreview = true;
            this.MinimumSize = new Size(500, 450);
            this.Name = "ReweVorlagenTxtSelectionForm";
            this.ShowIcon = false;
            this.Text = "Vorlagenauswahl";
            ((ISupportInitialize)this.grid).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region Ereignishandler
        /// <summary>
        /// Behandelt Ereignisse des Knopfes <see cref="Button.Click"/>.
        /// </summary>
        /// <param name="sender">Das Steuerelement, das das Ereignis ausgelöst hat.</param>
        /// <param name="e">Ein <see cref="EventArgs"/>-Objekt, das die Ereignisdaten enthält.</param>
        private void keineBn_Click(object sender, EventArgs e)
        {
            // OK with a null selection means "no template" on purpose, which keeps it distinct
            // from Cancel.
            this.selectedVorlageBn = null;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Behandelt Ereignisse des Knopfes <see cref="Button.Click"/>.
        /// </summary>
        /// <param name="sender">Das Steuerelement, das das Ereignis ausgelöst hat.</param>
        /// <param name="e">Ein <see cref="EventArgs"/>-Objekt, das die Ereignisdaten enthält.</param>
        private void ueberBn_Click(object sender, EventArgs e)
        {
            // Group rows have no SelectableVorlage as data source. Double-clicking a category
            // node, or having no current row, shows the message and leaves the dialog open.
            var drCurrent = this.grid.Row < 0 ? null : this.grid.Rows[this.grid.Row].DataSource as SelectableVorlage;
            if (drCurrent == null)
                MessageBox.Show(this, "Keine Vorlage ausgewählt.", "Keine Vorlage ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                this.selectedVorlageBn = drCurrent.Vorlage;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Behandelt Ereignisse des Knopfes <see cref="Button.Click"/>.
        /// </summary>
        /// <param name="sender">Das Steuerelement, das das Ereignis ausgelöst hat.</param>
        /// <param name="e">Ein <see cref="EventArgs"/>-Objekt, das die Ereignisdaten enthält.</param>
        private void abbrBn_Click(object sender, EventArgs e)
        {
            // Cancel always clears the selection, so a caller never gets a template together with
            // DialogResult.Cancel.
            this.selectedVorlageBn = null;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion
        #region Hilfsklassen
        /// <summary>
        /// Beschreibt einen auswählbaren Textbaustein.
        /// </summary>
        private sealed class SelectableVorlage : IComparable<SelectableVorlage>
        {
            /// <summary>
            /// Initialisiert eine neue Instanz.
            /// </summary>
            /// <param name="vorlage">Der auszuwählende Textbaustein.</param>
            /// <param name="mandant">Der zugehörige Mandant.</param>
            public SelectableVorlage(ReweVorlagen vorlage, Mandant mandant)
            {
                this.Vorlage = vorlage;
                this.Mandant = mandant;
            }
            /// <summary>
            /// Gibt die Kurzbeschreibung der Archivkennzeichnung des Textbausteins oder dessen Mandanten zurück.
            /// </summary>
            public string Category
            {
                get
                {
                    // Client rows are grouped as "M: number - name", for example "M: 1042 - Muster
                    // GmbH". Archive rows are grouped by their archive label, and any other
                    // archive value gets the placeholder.
                    if (this.Mandant != null) return string.Format("M: {0} - {1}", this.Mandant.Nummer, this.Mandant.Bezeichnung);
                    switch (this.Vorlage.Archiv)
                    {
                        case ArchivKennzeichnen.Vallalia:
                            return "Archiv (vallalia)";
                        case ArchivKennzeichnen.Kanzlei:
                            return "Archiv (Kanzlei)";
                        default:
                            return "! UNBEKANNT !";
                    }
                }
            }
            /// <summary>
            /// Gibt die Bezeichnung des Textbausteins zurück.
            /// </summary>
            public string Bezeichnung { get { return this.Vorlage.Bezeichnung; } }
            /// <summary>
            /// Gibt den Textbaustein zurück.
            /// </summary>
            public ReweVorlagen Vorlage { get; }
            /// <summary>
            /// Gibt den zugehörigen Mandanten zurück oder <b>null</b>.
            /// </summary>
            public Mandant Mandant { get; }
            /// <summary>
            /// Rows are ordered by client number, then by archive flag, then by name. NotArchived
            /// sorts before any archive. Between two archives the enum comparison is reversed, so
            /// the higher enum value comes first. Names are compared ordinally, which is
            /// case-sensitive: "Zins" comes before "abc".
            /// </summary>
            public int CompareTo(SelectableVorlage other)
            {
                // Sortieren nach Mandant (falls vorhanden).
                var res = 0;
                if (res == 0 && this.Mandant != null && other.Mandant != null) res = this.Mandant.Nummer.CompareTo(other.Mandant.Nummer);
                // Sortieren nach Archivsatz (Kein-Archiv vor Kanzlei-Archiv vor vallalia-Archiv)
                if (this.Vorlage.Archiv != ArchivKennzeichnen.None && other.Vorlage.Archiv == ArchivKennzeichnen.None) res = 1;
                else if (this.Vorlage.Archiv == ArchivKennzeichnen.None && other.Vorlage.Archiv != ArchivKennzeichnen.None) res = -1;
                else if (this.Vorlage.Archiv != ArchivKennzeichnen.None && other.Vorlage.Archiv != ArchivKennzeichnen.None) res = other.Vorlage.Archiv.CompareTo(this.Vorlage.Archiv);
                // Sortieren nach Text.
                if (res == 0) res = string.CompareOrdinal(this.Vorlage.Bezeichnung, other.Vorlage.Bezeichnung);
                return res;
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
