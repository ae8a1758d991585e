/*
 * Shows the correction history of one booking. The constructor stores the management object and
 * the booking and builds the window title. OnShown then does the loading: it sets up the upper
 * list for the booking's kind, shows the booking's accounts in the header, and merges the current
 * and historic corrections into the list. It also fills the lower grid with Vorprogramm entries
 * and hides that grid when there are none. The nested list control trims the inherited columns,
 * adds a "Korrektur" column and styles rows by public and deleted state. Escape closes the form,
 * and the info icon opens the booking's detail dialog.
 */
#region using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Common.Datetime;
using Vallalia.Data;
using Vallalia.Common.UI;
using Vallalia.Core.UI.Abstractions;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Data.Stammdaten;
using Vallalia.Fibu.Payments.UI;
using Vallalia.RW.UI.Maske;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Scan;
using C1.Win.C1FlexGrid;
using System.Collections.Generic;
using Vallalia.BusinessObjects.Stammdaten;
using System.Linq;
using Vallalia.TorderelTransfer;
using Vallalia.BusinessObjects.Stammdaten.OSS.Datendtos;

#endregion

namespace Vallalia.Rechnungswesen.Maske
{
    internal class BuchungKorrekturenForm : PositionedForm
    {
        /// <summary>
        /// Set once in the constructor and cleared in Dispose; OnShown and detailInfoPic_Click both
        /// rely on them to load data by the booking's id.
        /// </summary>
        private IBuchungBaseManagement management = null;
        private BuchungBilanzBase buchung = null;

        private IContainer components = null;
        private BuchungenListExtendedControl buchungenListControl;
        private Panel panel1;
        private BuchungMaskeKontenwerteControl buchungMaskeKontenwerteControl;
        private Panel panel2;
        private PictureBox detailInfoPic;
        private SplitContainer splitContainer;
        private ProfessionalFlexGrid vbGrid;
        private Label label1;

        public BuchungKorrekturenForm(IBuchungBaseManagement management,
            BuchungBilanzBase buchung)
        {
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;

            this.management = management;
            this.buchung = buchung;

            // A sub-booking is titled with its main booking's number first, e.g. main 100 and own
            // number 3 give "100 / 3".
            string nummer = $"{buchung.Nummer}";
            if (buchung.HauptBuchung != null)
            {
                nummer = $"{buchung.HauptBuchung.Nummer} / {buchung.Nummer}";
            }

            Text = $"Korrekturübersicht zur Buchung {nummer}";

            // Kept collapsed until OnShown knows whether any Vorprogramm entries exist.
            this.splitContainer.Panel2Collapsed = true;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Painting the form before the slow loads below lets the user see the window while the
            // wait cursor is showing.
            Refresh();

            try
            {
                Cursor = Cursors.WaitCursor;

                // The list type follows the runtime subtype of the booking; any type other than
                // the two checked here falls back to balance bookings.
                if (buchung is DauerbuchungBilanz)
                {
                    this.buchungenListControl.Init(management,
                        BuchungenListControl.BuchungenListTyp.Dauerbuchungen, false);
                }
                else if (buchung is RechnungsabgrenzungBilanz)
                {
                    this.buchungenListControl.Init(management,
                        BuchungenListControl.BuchungenListTyp.Rechnungsabgrenzungen, false);
                }
                else
                {
                    this.buchungenListControl.Init(management,
                        BuchungenListControl.BuchungenListTyp.Bilanzbuchungen, false);
                }

                this.buchungMaskeKontenwerteControl.Init(management, buchung.Typ, false);

                Refresh();

                // The booking is reloaded by id instead of reusing the passed object, and each
                // account is wrapped in a fresh Kontowert that carries only its id.
                var b = management.LoadBuchung(buchung.GetBuchungId());
                this.buchungMaskeKontenwerteControl.Buchung = b;
                var kw1 = new Kontowert() { KontoId = b.KontoId };
                this.buchungMaskeKontenwerteControl.Konto = kw1;
                var kw2 = new Kontowert() { KontoId = b.GKontoId };
                this.buchungMaskeKontenwerteControl.GKonto = kw2;

                Refresh();

                var korrekturdict = management.LoadKorrekturen(buchung.MandantId, buchung.Typ,
                    new long[] { buchung.GetBuchungId() }, false);
                // Each dictionary value is merged with its HistoryList, and Union drops entries
                // that are equal by default equality. Public entries come first, then by
                // descending counter, e.g. public 3, then history 2 and 1.
                var korrekturen = korrekturdict.Select(x => x.Value).Union(korrekturdict.SelectMany(x => x.Value.HistoryList))
                    .OrderByDescending(x => x.IsPublic)
                    .ThenByDescending(x => x.KorrekturZaehler)
                    .ToList();
                this.buchungenListControl.Display(buchung.Typ, korrekturen);

                //hinzugefügte und weggefallene Vorprogramm
                var vorprogramm = korrekturdict.SelectMany(x => x.Value.HistoryListVorprogramm).ToList();
                // An empty Vorprogramm list hides the lower panel, so the list fills the form.
                splitContainer.Panel2Collapsed = vorprogramm.Count == 0;
                this.vbGrid.DataSource = vorprogramm;

            }
            catch (Exception ex)
            {
                // Any failure during loading is reported and the form closes; the finally block
                // still restores the cursor.
                ClientExceptionHelper.ShowError(this, ex);
                Close();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Escape closes the form only if no child control already handled the key; KeyPreview
            // makes the form see it first.
            if (!e.Handled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        Close();
                        break;
                }
            }
        }

        /// <summary>
        /// List control specialised for the correction view: list-only mode, no tool strips, extra
        /// styles and an extra column.
        /// </summary>
        private sealed class BuchungenListExtendedControl : BuchungenListControl
        {
            private Column colGeaendert;
            private CellStyle stylePublic;
            private CellStyle stylePublicGeloescht;
            private CellStyle styleHistoryGeloescht;

            public BuchungenListExtendedControl() : base()
            {
                this.OnlyListView = true;
                this.ToolStrip.Visible = false;
                this.ToolStripExtended.Visible = false;

                // The added column is appended after all inherited columns; the text column is
                // widened to the same 200 pixels.
                this.colGeaendert = ListGrid.Cols.Add();
                colGeaendert.Caption = "Korrektur";
                colGeaendert.Width = 200;
                colText.Width = 200;

                // All three styles derive from Normal: public rows are bold, deleted public rows
                // are bold and struck out, and deleted history rows are struck out. Other rows
                // keep the default style.
                stylePublic = ListGrid.Styles.Add("StylePublic", this.ListGrid.Styles.Normal);
                stylePublic.Font = new Font(ListGrid.Styles.Normal.Font,
                    ListGrid.Styles.Normal.Font.Style | FontStyle.Bold);

                stylePublicGeloescht = ListGrid.Styles.Add("StylePublicGeloescht", this.ListGrid.Styles.Normal);
                stylePublicGeloescht.Font = new Font(ListGrid.Styles.Normal.Font,
                    ListGrid.Styles.Normal.Font.Style | FontStyle.Bold | FontStyle.Strikeout);

                styleHistoryGeloescht = ListGrid.Styles.Add("StyleHistoryGeloescht", this.ListGrid.Styles.Normal);
                styleHistoryGeloescht.Font = new Font(ListGrid.Styles.Normal.Font,
                    ListGrid.Styles.Normal.Font.Style | FontStyle.Strikeout);

                // Optional columns start hidden until Display knows which values are present.
                CheckColumns(false, false, false, false, false, false, false);
            }

            public override void Init(IBuchungBaseManagement management, BuchungenListTyp typ, bool enableKommentare)
            {
                base.Init(management, typ, enableKommentare);

                // Applied again after the base Init so the column set matches the constructor's
                // state.
                CheckColumns(false, false, false, false, false, false, false);
            }

            /// <summary>
            /// The first flag drives both the number and the tree column. Several columns are
            /// always hidden and the counter column is always shown; AdjustSize then refits the
            /// grid.
            /// </summary>
            private void CheckColumns(bool hatTeilbuchungen, bool hasBelegNr2Values, bool hasFaelligdatum, bool hasUStIdNr, bool hasLeistungsdatum, bool hasRechnungseingang, bool hasUstva13B)
            {
                this.colNummer.Visible = hatTeilbuchungen;
                this.colTree.Visible = hatTeilbuchungen;
                this.colBelegNr2.Visible = hasBelegNr2Values;
                this.colFaelligdatum.Visible = hasFaelligdatum;
                this.colUStIdNummer.Visible = hasUStIdNr;
                this.colLeistungsdatum.Visible = hasLeistungsdatum;
                this.colRechnungseingang.Visible = hasRechnungseingang;
                this.colUStVA13B.Visible = hasUstva13B;
                this.colHasDokumente.Visible = false;
                this.colKommentar.Visible = false;
                this.colUeberleitungsart.Visible = false;
                this.colWG.Visible = false;
                this.colUStVAKorrektur.Visible = false;
                this.colUStVAMinderung.Visible = false;
                this.colSondermeldungOSS.Visible = false;
                this.colKorrekturZaehler.Visible = true;

                AdjustSize();
            }

            protected override void CheckDynamicColumns()
            {
                //Teilbeträge lassen für die Korrekturliste
                //nicht zu, eh zu viele Details
                //checkdynamiccolumns überschreiben damit ist das weg
            }

            /// <summary>
            /// Each correction is passed to the base Display as a BuchungBilanz with no date range
            /// set. The tree is then fully expanded, rows are styled from their UserData, and
            /// column visibility is recomputed from the data.
            /// </summary>
            public void Display(Vallalia.BuchungBilanzTypen buchungstyp,
                IEnumerable<BuchungKorrektur> korrekturen)
            {
                // The sequence is enumerated several times below, so callers should pass a
                // materialised collection, as OnShown does with ToList.
                if (korrekturen == null) throw new ArgumentNullException("korrekturen");

                Display(buchungstyp, BuchungSearchDates.NotSet, false,
                    korrekturen.Select<BuchungKorrektur, BuchungBilanz>(x => x),
                    null, false, true);

                ListGrid.Tree.Show(ListGrid.Tree.MaximumLevel);

                foreach (Row row in this.ListGrid.Rows)
                {
                    var buchung = row.UserData as BuchungKorrektur;
                    if (buchung != null)
                    {
                        if (buchung.IsPublic)
                        {
                            row.Style = (buchung.Geloescht ? this.stylePublicGeloescht : this.stylePublic);
                        }
                        else if (buchung.Geloescht)
                        {
                            row.Style = this.styleHistoryGeloescht;
                        }
                    }
                }

                // An empty sequence yields false for every flag; dates count as present only when
                // later than DateTime.MinValue, and UStVA13B only when positive.
                CheckColumns(korrekturen.Select(x => x.Teilbuchungen.Count > 0).DefaultIfEmpty(false).Any(x => x),
                    korrekturen.Any(x=>!string.IsNullOrEmpty(x.Belegnummer2)),
                    korrekturen.Any(x=>x.Faelligdatum > DateTime.MinValue),
                    korrekturen.Any(x=>!string.IsNullOrEmpty(x.IdNummerBinnenmarkt)),
                    korrekturen.Any(x=>x.Leistungsdatum > DateTime.MinValue),
                    korrekturen.Any(x=>x.Rechnungseingang > DateTime.MinValue),
                    korrekturen.Any(x=>x.UStVA13B > 0)
                    );
            }

            /// <summary>
            /// Null arguments give null text. For corrections, the counter cell of a public entry
            /// reads "akt.", and the Korrektur cell shows the later timestamp with its user. For
            /// example, created at 10:00 and changed at 09:00 shows the creation time and its user.
            /// All other cells use the base text.
            /// </summary>
            protected override void GetDisplayText(BuchungBilanzBase umb, Column col, out string text)
            {
                if (umb == null || col == null)
                {
                    text = null;
                    return;
                }

                var korrektur = umb as BuchungKorrektur;
                if (korrektur != null)
                {
                    if (col == colKorrekturZaehler)
                    {
                        if (korrektur.IsPublic)
                        {
                            text = $"akt.";
                            return;
                        }
                    }
                    else if (col == colGeaendert)
                    {
                        if (korrektur.GeaendertAm < korrektur.ErstelltAm)
                        {
                            text = $"{korrektur.ErstelltAm:dd.MM.yyy HH:mm:ss} - {korrektur.ErstelltVonPlaintext}";
                        }
                        else
                        {
                            text = $"{korrektur.GeaendertAm:dd.MM.yyy HH:mm:ss} - {korrektur.GeaendertVonPlaintext}";
                        }
                        return;
                    }

                }

                base.GetDisplayText(umb, col, out text);
            }
        }

        /// <summary>
        /// Details are loaded for the booking given to the constructor, not for a selected list
        /// row. A null result opens nothing, and errors are shown without closing the form.
        /// </summary>
        private void detailInfoPic_Click(object sender, EventArgs e)
        {
            try
            {
                var details = management.LoadBuchungDetail(buchung.GetBuchungId());
                if (details != null)
                {
                    BuchungUtils.ShowDialogBuchungdetails(this, details);
                }
            }
            catch (Exception exc)
            {
                ClientExceptionHelper.ShowError(this, exc);
            }
        }

        /// <summary>
        /// Fills the two computed columns named in the grid's ColumnInfo resource. Negative indices
        /// and rows not bound to a VbErfassungenKorrektur get no value. The amount is formatted
        /// with two decimals followed by SH, and the correction cell joins KorDatum and KorSbName.
        /// </summary>
        private void vbGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if(e.Row < 0 || e.Col < 0)
            {
                return;
            }

            var ve = vbGrid.Rows[e.Row].DataSource as VbErfassungenKorrektur;
            if(ve == null)
            {
                return;
            }

            if(vbGrid.Cols[e.Col].Name == "BetragUnbound")
            {
                e.Value = $"{ve.Betrag:N2} {ve.SH}";
                return;
            }
            if (vbGrid.Cols[e.Col].Name == "KorrekturUnbound")
            {
                e.Value = $"{ve.KorDatum} {ve.KorSbName}";
                return;
            }
        }

        private void vbGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {

        }

        #region Dispose

        /// <summary>
        /// Drops the references to the management object and booking before disposing the designer
        /// components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                management = null;
                buchung = null;
            }
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Designer layout: a top panel holds the account control and the info icon. A horizontal
        /// split container fills the rest, with the correction list above and the captioned,
        /// read-only Vorprogramm grid below.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BuchungKorrekturenForm));
            this.buchungenListControl = new BuchungenListExtendedControl();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.detailInfoPic = new PictureBox();
            this.buchungMaskeKontenwerteControl = new BuchungMaskeKontenwerteControl();
            this.splitContainer = new SplitContainer();
            this.vbGrid = new ProfessionalFlexGrid();
            this.label1 = new Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.detailInfoPic)).BeginInit();
            ((ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((ISupportInitialize)(this.vbGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // buchungenListControl
            // 
            this.buchungenListControl.Dock = DockStyle.Fill;
            this.buchungenListControl.Font = new Font("Segoe UI", 9F);
            this.buchungenListControl.Location = new Point(0, 0);
            this.buchungenListControl.Name = "buchungenListControl";
            this.buchungenListControl.Size = new Size(784, 150);
            this.buchungenListControl.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.buchungMaskeKontenwerteControl);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(3);
            this.panel1.Size = new Size(784, 62);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.detailInfoPic);
            this.panel2.Dock = DockStyle.Left;
            this.panel2.Location = new Point(587, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(37, 56);
            this.panel2.TabIndex = 1;
            // 
            // detailInfoPic
            // 
            this.detailInfoPic.Anchor = AnchorStyles.None;
            this.detailInfoPic.Cursor = Cursors.Hand;
            this.detailInfoPic.Image = Images.information;
            this.detailInfoPic.Location = new Point(6, 16);
            this.detailInfoPic.Name = "detailInfoPic";
            this.detailInfoPic.Size = new Size(25, 25);
            this.detailInfoPic.SizeMode = PictureBoxSizeMode.AutoSize;
            this.detailInfoPic.TabIndex = 0;
            this.detailInfoPic.TabStop = false;
            this.detailInfoPic.Click += new EventHandler(this.detailInfoPic_Click);
            // 
            // buchungMaskeKontenwerteControl
            // 
            this.buchungMaskeKontenwerteControl.Dock = DockStyle.Left;
            this.buchungMaskeKontenwerteControl.Location = new Point(3, 3);
            this.buchungMaskeKontenwerteControl.Name = "buchungMaskeKontenwerteControl";
            this.buchungMaskeKontenwerteControl.Size = new Size(584, 56);
            this.buchungMaskeKontenwerteControl.TabIndex = 0;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 62);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.buchungenListControl);
            this.splitContainer.Panel2.Controls.Add(this.vbGrid);
            this.splitContainer.Panel2.Controls.Add(this.label1);
            this.splitContainer.Size = new Size(784, 300);
            this.splitContainer.SplitterDistance = 150;
            this.splitContainer.TabIndex = 2;
            // 
            // vbGrid
            // 
            this.vbGrid.AllowDragging = AllowDraggingEnum.None;
            this.vbGrid.AllowEditing = false;
            this.vbGrid.AutoGenerateColumns = false;
            this.vbGrid.ColumnInfo = resources.GetString("vbGrid.ColumnInfo");
            this.vbGrid.Dock = DockStyle.Fill;
            this.vbGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.vbGrid.ExtendLastCol = true;
            this.vbGrid.Location = new Point(0, 13);
            this.vbGrid.Name = "vbGrid";
            this.vbGrid.Rows.Count = 1;
            this.vbGrid.Rows.DefaultSize = 17;
            this.vbGrid.Size = new Size(784, 133);
            this.vbGrid.StyleInfo = resources.GetString("vbGrid.StyleInfo");
            this.vbGrid.TabIndex = 0;
            this.vbGrid.GetUnboundValue += new UnboundValueEventHandler(this.vbGrid_GetUnboundValue);
            this.vbGrid.SetUnboundValue += new UnboundValueEventHandler(this.vbGrid_SetUnboundValue);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Top;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(170, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Korrekturen aus dem Vorprogramm";
            // 
            // BuchungKorrekturenForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 362);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MinimumSize = new Size(800, 400);
            this.Name = "BuchungKorrekturenForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "BuchungKorrekturForm";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize)(this.detailInfoPic)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((ISupportInitialize)(this.vbGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
