/*
 * Shows the comments attached to a set of bookings as a tree grid, with one header row per booking
 * and one checkable row per comment, and lets the user pick an info-letter template. On first show
 * it checks permission and then loads both comment kinds through maskeManagement.Management. The
 * erledigt and löschen buttons check permission again, change the checked comments, save them,
 * reload the grid and raise KommentareSaved. OK collects the checked comments into
 * SelectedKommentare and SelectedKamKommentare for the caller, and can store the template as the
 * default. Settings changes reload the grid until Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen.KontoAuszugManager;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Security;
using DrariRia;
using static Vallalia.Rechnungswesen.GliederungKontoKommentar;
using static Vallalia.Rechnungswesen.Kommentare.KommentareForm;

namespace Vallalia.Rechnungswesen.Kommentare {
    /// <summary>
    /// The nested types turn bookings and templates into grid rows: BuchungListObject flattens a
    /// booking into display strings, SelectableReweVorlage gives templates a group key and a sort
    /// order, and StyleKey keys the cell style cache.
    /// </summary>
    public class KommentareAuswahlDialog : PositionedForm {
        #region Public Events

        /// <summary>
        /// Raised after a successful erledigt or löschen save, once for each Bilanz booking whose
        /// id matches a saved comment's BuchungId; KAM bookings raise nothing.
        /// </summary>
        public event EventHandler<KommentareSavedEventArgs> KommentareSaved;

        #endregion Public Events



        #region Public Constructors

        /// <summary>
        /// InitializeComponent must run first, because the column lookups below read the layout it
        /// loads from resources; buchungSearchDate is stored without any check.
        /// </summary>
        public KommentareAuswahlDialog(IBuchungMaskeBaseManagement maskeManagement, BuchungSearchDates buchungSearchDate, IEnumerable<BuchungListObject> buchungen, IEnumerable<SelectableReweVorlage> vorlagen) {
            InitializeComponent();
            Icon = Images.kommentarIcon;
            Font = SystemFonts.MessageBoxFont;

            styleDict = new Dictionary<StyleKey, CellStyle>();

            this.maskeManagement = maskeManagement ?? throw new ArgumentNullException(nameof(maskeManagement));
            this.buchungSearchDate = buchungSearchDate;
            this.buchungen = buchungen ?? throw new ArgumentNullException(nameof(buchungen));
            this.vorlagen = vorlagen ?? throw new ArgumentNullException(nameof(vorlagen));
            // The handler reloads the grid on year or Mandant changes; Dispose removes it again.
            this.maskeManagement.Management.KommentareSettingsChanged += management_KommentareSettingsChanged;

            // Column indices are resolved once by name, so every later cell access uses these
            // cached indices.
            nummerColIdx = kommentareGrid.Cols["Nummer"].Index;
            checkColIdx = kommentareGrid.Cols["Checked"].Index;
            betragColIdx = kommentareGrid.Cols["Betrag"].Index;
            gKontoColIdx = kommentareGrid.Cols["GKonto"].Index;
            belegColIdx = kommentareGrid.Cols["Beleg"].Index;
            datumColIdx = kommentareGrid.Cols["Datum"].Index;
            leistungsdatumColIdx = kommentareGrid.Cols["Leistungsdatum"].Index;
            kontoColIdx = kommentareGrid.Cols["Konto"].Index;
            buchungstextColIdx = kommentareGrid.Cols["Buchungstext"].Index;

            // ImageMap turns the bool cell values into icons, and ImageAndText false hides the
            // True/False text.
            Column infobriefColumn = kommentareGrid.Cols["Infobrief"]; {
                infobriefColumn.ImageMap = new Dictionary<bool, Image> { { false, Images.empty }, { true, Images.infobrief } };
                infobriefColumn.ImageAndText = false;
                infobriefColIdx = infobriefColumn.Index;
            }

            Column tippsreifenColumn = kommentareGrid.Cols["Tippstreifen"]; {
                tippsreifenColumn.ImageMap = new Dictionary<bool, Image> { { false, Images.empty }, { true, Images.CalculatorHS } };
                tippsreifenColumn.ImageAndText = false;
                tippstreifenColIdx = tippsreifenColumn.Index;
            }

            // The column stays visible only when MaskeSettings exists and HideLeistungsdatumspalte
            // is false; a null MaskeSettings falls back to true and hides it.
            kommentareGrid.Cols["Leistungsdatum"].Visible = !(maskeManagement.Management.MaskeSettings?.HideLeistungsdatumspalte ?? true);
        }

        #endregion Public Constructors



        #region Public Properties

        /// <summary>
        /// Null until OK is pressed with a template selected; it then holds the checked comments
        /// whose Zuordnung is Buchung.
        /// </summary>
        public GliederungKontoKommentarCollection SelectedKommentare { get; private set; }

        /// <summary>
        /// Filled in the same step with every checked comment whose Zuordnung is not Buchung.
        /// </summary>
        public GliederungKontoKommentarCollection SelectedKamKommentare { get; private set; }

        /// <summary>
        /// Returns null when the cursor is on a fixed row, or on any row whose DataSource is not a
        /// SelectableReweVorlage.
        /// </summary>
        public SelectableReweVorlage SelectedVorlage => vorlagengrid.Row < vorlagengrid.Rows.Fixed ? null : (vorlagengrid.Rows[vorlagengrid.Row].DataSource as SelectableReweVorlage);

        #endregion Public Properties



        #region Private Properties

        /// <summary>
        /// Lazily yields only comment rows (header rows carry no UserData) whose check cell holds
        /// true. It reads the grid while it is enumerated, so callers that rebuild the grid must
        /// copy the result into a list first.
        /// </summary>
        private IEnumerable<Row> CheckedKommentarRows { get { foreach (Row row in kommentareGrid.Rows) { if ((row.UserData is GliederungKontoKommentar) && (bool)row[checkColIdx]) { yield return row; } } } }

        #endregion Private Properties



        #region Protected Methods

        /// <summary>
        /// Refresh paints the form before the permission call and the data loading. If permission
        /// is denied, the dialog closes without loading anything.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            Refresh();

            if (!maskeManagement.Management.CheckKommentarePermission(false, out string msg)) {
                AccessDeniedDialog.ShowDialog(this, msg);
                Close();
            } else {
                DisplayKommentare();
            }
        }

        /// <summary>
        /// Help is shown only when no earlier handler answered, and Handled is set before base runs
        /// so that later handlers see the request as done.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent) {
            if (!hevent.Handled) {
                ShowHelp();
                hevent.Handled = true;
            }
            base.OnHelpRequested(hevent);
        }

        #endregion Protected Methods



        #region Private Methods

        /// <summary>
        /// Reloads everything and resets all check marks to true. It is called from OnShown, after
        /// each save, when the filter box changes and on settings changes.
        /// </summary>
        private void DisplayKommentare() {
            GliederungKontoKommentarCollection kommentare, kamKommentare;
            ReweVorlagen vorlage;
            try {
                // Bilanz comments use the current Wirtschaftsjahr and search dates, while KAM
                // comments use a null year and BuchungSearchDates.Default; each query gets only
                // the ids of bookings of its own kind.
                kommentare = maskeManagement.Management.GetKommentare(maskeManagement.Management.KommentareWirtschaftsjahr, buchungSearchDate, ReweKommentarZuordnung.Buchung, buchungen.Where(i => i.BilanzBuchung != null).Select(i => i.BilanzBuchung.Id).ToArray());
                kamKommentare = maskeManagement.Management.GetKommentare(null, BuchungSearchDates.Default, ReweKommentarZuordnung.KAMBuchung, buchungen.Where(i => i.KamBuchung != null).Select(i => i.KamBuchung.Id).ToArray());
                // A stored value that is not a ReweVorlagen becomes null through the as cast, so
                // no default row is selected.
                vorlage = maskeManagement.Management.LoadKommentareSettings().TryGetValue(ReweKommentarConfigKey.StandardInfoBriefVorlage, out object vo) ? vo as ReweVorlagen : null;
            } catch (Exception ex) {
                ExceptionHandler.Show(this, ex);

                // On any failure the grid is still built, from empty collections created the same
                // way okButton_Click creates its result.
                kommentare = maskeManagement.Management.KommentareWirtschaftsjahr != null ? new GliederungKontoKommentarCollection(maskeManagement.Management.KommentareWirtschaftsjahr, buchungSearchDate) : new GliederungKontoKommentarCollection(maskeManagement.Management.MandantId);
                kamKommentare = new GliederungKontoKommentarCollection(maskeManagement.Management.MandantId);
                vorlage = null;
            }

            // The sort works on a copy, so the caller's vorlagen sequence is not reordered; the
            // order comes from SelectableReweVorlage.CompareTo.
            List<SelectableReweVorlage> list = new List<SelectableReweVorlage>(vorlagen);
            list.Sort();
            vorlagengrid.DataSource = list;
            // Clear removes group rows from an earlier call before grouping again on Category.
            // That column is then hidden with width 0 and serves only as the grouping key.
            vorlagengrid.Subtotal(AggregateEnum.Clear);
            vorlagengrid.Subtotal(AggregateEnum.None, 0, vorlagengrid.Cols["Category"].Index, vorlagengrid.Cols["Category"].Index);
            vorlagengrid.Cols["Category"].Width = 0;
            // Selects the first row whose template Id equals the stored default, keeping the
            // current column.
            if (vorlage != null) {
                foreach (Row row in vorlagengrid.Rows) {
                    if (row.DataSource is SelectableReweVorlage rv) {
                        if (rv.Vorlage.Id == vorlage.Id) {
                            vorlagengrid.Select(row.Index, vorlagengrid.Col);
                            break;
                        }
                    }
                }
            }

            // Truncates to the fixed header rows, so repeated calls never append duplicates.
            kommentareGrid.Rows.Count = kommentareGrid.Rows.Fixed;
            // Redraw stays off during the rebuild, and the finally block turns it back on even if
            // a row fails.
            kommentareGrid.Redraw = false;
            try {
                bool onlyInfoBrief = onlyInfoCheckBox.Checked;
                foreach (BuchungListObject buchung in buchungen) {
                    // The private constructor and the two factories give every BuchungListObject
                    // exactly one of BilanzBuchung or KamBuchung, so the else branch always has a
                    // KamBuchung. With onlyInfoBrief set, only comments with IsInfoBrief are kept.
                    GliederungKontoKommentar[] buchungKommentare = buchung.BilanzBuchung != null ? kommentare.EnumerateKommentare(ReweKommentarZuordnung.Buchung, buchung.BilanzBuchung.Id, DateTime.MinValue).Where(i => (!onlyInfoBrief || i.IsInfoBrief)).ToArray() : kamKommentare.EnumerateKommentare(ReweKommentarZuordnung.KAMBuchung, buchung.KamBuchung.Id, DateTime.MinValue).Where(i => (!onlyInfoBrief || i.IsInfoBrief)).ToArray();
                    // A booking with no remaining comments gets no rows at all.
                    if (buchungKommentare.Any()) {
                        // Header rows are read-only and have no UserData, so CheckedKommentarRows
                        // and the row-change handler skip them.
                        Row row = kommentareGrid.Rows.Add();
                        row.IsNode = true;
                        row.Node.Level = 0;
                        row.AllowEditing = false;
                        row[nummerColIdx] = buchung.Nummer;
                        row[betragColIdx] = buchung.Betrag;
                        row[gKontoColIdx] = buchung.GKonto;
                        row[belegColIdx] = buchung.Belegnummer;
                        row[datumColIdx] = buchung.Belegdatum;
                        row[leistungsdatumColIdx] = buchung.Leistungsdatum;
                        row[kontoColIdx] = buchung.Konto;
                        row[buchungstextColIdx] = buchung.Zusatztext;

                        // The comment text goes into the Betrag column of its child row, and that
                        // single cell gets the comment's font, colour and alignment.
                        foreach (GliederungKontoKommentar kommentar in buchungKommentare) {
                            row = kommentareGrid.Rows.Add();
                            row.IsNode = true;
                            row.Node.Level = 1;
                            row.UserData = kommentar;
                            row[checkColIdx] = true;
                            row[infobriefColIdx] = kommentar.IsInfoBrief;
                            row[tippstreifenColIdx] = kommentar.HasRechenstreifen;
                            row[betragColIdx] = kommentar.Kommentar;
                            CellRange cr = kommentareGrid.GetCellRange(row.Index, betragColIdx);
                            cr.Style = GetCellStyle(kommentareGrid, kommentar, TextAlignEnum.LeftCenter);
                        }
                    }
                }
            } finally {
                kommentareGrid.Redraw = true;
                kommentareGrid.AutoSizeCol(nummerColIdx);
                kommentareGrid.AutoSizeRows();
            }
        }

        /// <summary>
        /// Caches one grid style per font name, colour and alignment, so comments that look alike
        /// share a style instead of each adding one to grid.Styles. The Guid gives each new style a
        /// unique name, and the key does not include the grid, so it only fits the one grid it is
        /// used with here.
        /// </summary>
        private CellStyle GetCellStyle(C1FlexGrid grid, GliederungKontoKommentar kommentar, TextAlignEnum textAlign) {
            StyleKey key = new StyleKey(kommentar.KommentarSchrift, kommentar.ForeColor, textAlign);

            if (!styleDict.TryGetValue(key, out CellStyle style)) {
                style = grid.Styles.Add(Guid.NewGuid().ToString(), grid.Styles.Normal);
                style.TextAlign = textAlign;

                // An empty font name or an empty colour keeps the value inherited from
                // grid.Styles.Normal.
                if (!string.IsNullOrEmpty(kommentar.KommentarSchrift)) {
                    style.Font = kommentar.CreateFont();
                }

                if (!kommentar.ForeColor.IsEmpty) {
                    style.ForeColor = kommentar.ForeColor;
                }

                styleDict.Add(key, style);
            }

            return style;
        }

        /// <summary>
        /// Shows a comment's calculator strip in the right pane, or collapses the pane when there
        /// is none or when kommentar is null.
        /// </summary>
        private void ShowRechenstreifen(GliederungKontoKommentar kommentar) {
            Image oldImage = rechenstreifenPictureBox.Image;
            if ((kommentar != null) && kommentar.HasRechenstreifen) {
                splitContainer.Panel2Collapsed = false;
                // The decoded image is copied into a new Bitmap, so both streams can be closed
                // right away; GDI+ requires the source stream of an image from Image.FromStream to
                // stay open while that image is in use.
                using (MemoryStream stream = new MemoryStream(kommentar.Rechenstreifen)) {
                    using (Image streamImage = Image.FromStream(stream)) {
                        rechenstreifenPictureBox.Image = new Bitmap(streamImage);
                    }
                }
            } else {
                rechenstreifenPictureBox.Image = null;
                splitContainer.Panel2Collapsed = true;
            }
            // The previous image is disposed only after the picture box has been given its
            // replacement.
            oldImage?.Dispose();
        }

        private void ShowHelp() => maskeManagement.ShowHelp(true, HelpNavigator.TopicId, "1246");

        #endregion Private Methods



        #region Private EventHandling

        /// <summary>
        /// Only checked comments that are info letters are changed, by setting InfoBrief to false.
        /// For example, 3 checked rows of which 2 are info letters prompt with "2 Kommentar(e)".
        /// When the count is 0 there is no prompt, and an empty array is still saved and the grid
        /// reloaded.
        /// </summary>
        private void erledigtButton_Click(object sender, EventArgs e) {
            if (!maskeManagement.Management.CheckKommentarePermission(true, out string msg)) {
                AccessDeniedDialog.ShowDialog(this, msg);
            } else {
                // The rows are copied into a list here because DisplayKommentare later rebuilds
                // the grid.
                List<GliederungKontoKommentar> gkks = new List<GliederungKontoKommentar>(CheckedKommentarRows.Select(i => (GliederungKontoKommentar)i.UserData).Where(i => i.IsInfoBrief));
                if ((gkks.Count == 0) || (MessageBox.Show(this, string.Format("Möchten Sie {0} Kommentar(e) auf erledigt setzen?", gkks.Count), "Kommentare erledigt", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)) {
                    foreach (GliederungKontoKommentar kommentar in gkks) {
                        kommentar.InfoBrief = false;
                    }
                    // If saving fails, the method returns with the flags already changed in
                    // memory, without reloading and without raising events.
                    try {
                        maskeManagement.Management.SaveKommentare(gkks.ToArray());
                    } catch (Exception ex) {
                        ExceptionHandler.Show(this, ex);
                        return;
                    }
                    DisplayKommentare();

                    // Only Bilanz bookings are matched; comments belonging to KAM bookings raise
                    // no event.
                    foreach (BuchungListObject buchung in buchungen.Where(i => ((i.BilanzBuchung != null) && gkks.Any(j => (j.BuchungId == i.BilanzBuchung.Id))))) {
                        OnKommentareSaved(new KommentareSavedEventArgs(ReweKommentarZuordnung.Buchung, buchung.BilanzBuchung.Id));
                    }
                }
            }
        }

        /// <summary>
        /// Works like erledigtButton_Click, but it takes every checked comment, whatever its
        /// info-letter flag, and sets Geloescht.
        /// </summary>
        private void loeschenButton_Click(object sender, EventArgs e) {
            if (!maskeManagement.Management.CheckKommentarePermission(true, out string msg)) {
                AccessDeniedDialog.ShowDialog(this, msg);
            } else {
                List<GliederungKontoKommentar> gkks = new List<GliederungKontoKommentar>(CheckedKommentarRows.Select(i => (GliederungKontoKommentar)i.UserData));
                if ((gkks.Count == 0) || (MessageBox.Show(this, string.Format("Möchten Sie {0} Kommentar(e) wirklich löschen?", gkks.Count), "Kommentare löschen", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)) {
                    foreach (GliederungKontoKommentar kommentar in gkks) {
                        kommentar.Geloescht = true;
                    }
                    try {
                        maskeManagement.Management.SaveKommentare(gkks.ToArray());
                    } catch (Exception ex) {
                        ExceptionHandler.Show(this, ex);
                        return;
                    }
                    DisplayKommentare();

                    foreach (BuchungListObject buchung in buchungen.Where(i => ((i.BilanzBuchung != null) && gkks.Any(j => (j.BuchungId == i.BilanzBuchung.Id))))) {
                        OnKommentareSaved(new KommentareSavedEventArgs(ReweKommentarZuordnung.Buchung, buchung.BilanzBuchung.Id));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilding the grid also resets every check mark to true.
        /// </summary>
        private void onlyInfoCheckBox_CheckedChanged(object sender, EventArgs e) {
            DisplayKommentare();
        }

        /// <summary>
        /// okButton carries DialogResult.OK, so the form closes after this handler unless
        /// DialogResult is set to None. A failed default save is shown but does not stop the dialog
        /// from closing.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e) {
            SelectableReweVorlage vorlage = SelectedVorlage;
            if (vorlage == null) {
                _ = MessageBox.Show(this, "Sie haben keine Info-Brief Vorlage ausgewält.", "Info-Brief Vorlage", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Keeps the dialog open so the user can pick a template.
                DialogResult = DialogResult.None;
            } else {
                if (standardCheckBox.Checked) {
                    try {
                        maskeManagement.Management.SaveKommentareSettings(new KeyValuePair<ReweKommentarConfigKey, object>(ReweKommentarConfigKey.StandardInfoBriefVorlage, vorlage.Vorlage));
                    } catch (Exception ex) {
                        ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim Speichern der Standardeinstellungen.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }

                // New collections are built on each confirm, so they hold only the checked rows,
                // split by Zuordnung.
                SelectedKommentare = maskeManagement.Management.KommentareWirtschaftsjahr != null ? new GliederungKontoKommentarCollection(maskeManagement.Management.KommentareWirtschaftsjahr, buchungSearchDate) : new GliederungKontoKommentarCollection(maskeManagement.Management.MandantId);
                SelectedKamKommentare = new GliederungKontoKommentarCollection(maskeManagement.Management.MandantId);
                foreach (Row row in CheckedKommentarRows) {
                    GliederungKontoKommentar rv = (GliederungKontoKommentar)row.UserData;
                    if (rv.Zuordnung == ReweKommentarZuordnung.Buchung) {
                        SelectedKommentare.AddKommentar(rv);
                    } else {
                        SelectedKamKommentare.AddKommentar(rv);
                    }
                }
            }
        }

        private void helpPictureBox_Click(object sender, EventArgs e) {
            ShowHelp();
        }

        /// <summary>
        /// A header row or fixed row gives null, which collapses the Tippstreifen pane.
        /// </summary>
        private void kommentareGrid_AfterRowColChange(object sender, RangeEventArgs e) {
            GliederungKontoKommentar kommentar = ((kommentareGrid.Row >= kommentareGrid.Rows.Fixed) ? (kommentareGrid.Rows[kommentareGrid.Row].UserData as GliederungKontoKommentar) : null);
            ShowRechenstreifen(kommentar);
        }

        private void management_KommentareSettingsChanged(object sender, PropertyChangedEventArgs e) {
            // An empty PropertyName is treated as "everything changed"; other property names do
            // not trigger a reload.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "Wirtschaftsjahr" || e.PropertyName == "Mandant") {
                DisplayKommentare();
            }
        }

        private void OnKommentareSaved(KommentareSavedEventArgs e) {
            KommentareSaved?.Invoke(this, e);
        }
        #endregion Private EventHandling



        #region Dispose

        /// <summary>
        /// Unsubscribing keeps the management object from calling a disposed dialog.
        /// maskeManagement is then set to null so a second Dispose skips the unsubscribe.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (maskeManagement != null) {
                    maskeManagement.Management.KommentareSettingsChanged -= management_KommentareSettingsChanged;
                    maskeManagement = null;
                }
                buchungen = null;
            }

            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #endregion Dispose



        #region Windows Form Designer generated code

        /// <summary>
        /// The column names read by the constructor come from the ColumnInfo resource of
        /// kommentareGrid, and vorlagengrid defines its Tree, Category and Bezeichnung columns
        /// inline.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(KommentareAuswahlDialog));
            kommentareGrid = new ProfessionalFlexGrid();
            selectionContextMenuStrip = new SelectionContextMenuStrip(components);
            splitContainer = new SplitContainer();
            label2 = new Label();
            rechenstreifenPanel = new Panel();
            rechenstreifenPictureBox = new PictureBox();
            label3 = new Label();
            cancelButton = new Button();
            okButton = new Button();
            erledigtButton = new Button();
            loeschenButton = new Button();
            infoToolTip = new ToolTip(components);
            helpPictureBox = new PictureBox();
            vorlagengrid = new ProfessionalFlexGrid();
            label1 = new Label();
            mainSplitContainer = new SplitContainer();
            panel1 = new Panel();
            standardCheckBox = new CheckBox();
            onlyInfoCheckBox = new CheckBox();
            ((ISupportInitialize)kommentareGrid).BeginInit();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            rechenstreifenPanel.SuspendLayout();
            ((ISupportInitialize)rechenstreifenPictureBox).BeginInit();
            ((ISupportInitialize)helpPictureBox).BeginInit();
            ((ISupportInitialize)vorlagengrid).BeginInit();
            ((ISupportInitialize)mainSplitContainer).BeginInit();
            mainSplitContainer.Panel1.SuspendLayout();
            mainSplitContainer.Panel2.SuspendLayout();
            mainSplitContainer.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // kommentareGrid
            // 
            kommentareGrid.AllowDragging = AllowDraggingEnum.None;
            kommentareGrid.AllowMerging = AllowMergingEnum.Nodes;
            kommentareGrid.AllowSorting = AllowSortingEnum.None;
            kommentareGrid.AutoGenerateColumns = false;
            kommentareGrid.AutoResize = false;
            kommentareGrid.ColumnInfo = resources.GetString("kommentareGrid.ColumnInfo");
            kommentareGrid.ContextMenuStrip = selectionContextMenuStrip;
            kommentareGrid.Dock = DockStyle.Fill;
            kommentareGrid.DrawMode = DrawModeEnum.OwnerDraw;
            kommentareGrid.ExtendLastCol = true;
            kommentareGrid.HighLight = HighLightEnum.WithFocus;
            kommentareGrid.Location = new Point(0, 16);
            kommentareGrid.Name = "kommentareGrid";
            kommentareGrid.Rows.Count = 1;
            kommentareGrid.Rows.DefaultSize = 17;
            kommentareGrid.SelectionMode = SelectionModeEnum.Row;
            kommentareGrid.Size = new Size(508, 229);
            kommentareGrid.StyleInfo = resources.GetString("kommentareGrid.StyleInfo");
            kommentareGrid.TabIndex = 1;
            kommentareGrid.Tree.Column = 0;
            kommentareGrid.Tree.LineStyle = DashStyle.Solid;
            kommentareGrid.Tree.Style = TreeStyleFlags.Complete;
            kommentareGrid.AfterRowColChange += kommentareGrid_AfterRowColChange;
            // 
            // selectionContextMenuStrip
            // 
            selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            selectionContextMenuStrip.Size = new Size(258, 98);
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Location = new Point(0, 0);
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(kommentareGrid);
            splitContainer.Panel1.Controls.Add(label2);
            splitContainer.Panel2.Controls.Add(rechenstreifenPanel);
            splitContainer.Panel2.Controls.Add(label3);
            splitContainer.Size = new Size(660, 245);
            splitContainer.SplitterDistance = 508;
            splitContainer.TabIndex = 0;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = DockStyle.Top;
            label2.Location = new Point(0, 0);
            label2.Name = "label2";
            label2.Padding = new Padding(0, 0, 0, 3);
            label2.Size = new Size(69, 16);
            label2.TabIndex = 0;
            label2.Text = "Kommentare:";
            // 
            // rechenstreifenPanel
            // 
            rechenstreifenPanel.AutoScroll = true;
            rechenstreifenPanel.BackColor = SystemColors.Window;
            rechenstreifenPanel.BorderStyle = BorderStyle.FixedSingle;
            rechenstreifenPanel.Controls.Add(rechenstreifenPictureBox);
            rechenstreifenPanel.Dock = DockStyle.Fill;
            rechenstreifenPanel.Location = new Point(0, 16);
            rechenstreifenPanel.Name = "rechenstreifenPanel";
            rechenstreifenPanel.Size = new Size(148, 229);
            rechenstreifenPanel.TabIndex = 1;
            // 
            // rechenstreifenPictureBox
            // 
            rechenstreifenPictureBox.Location = new Point(0, 0);
            rechenstreifenPictureBox.Name = "rechenstreifenPictureBox";
            rechenstreifenPictureBox.Size = new Size(136, 216);
            rechenstreifenPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            rechenstreifenPictureBox.TabIndex = 0;
            rechenstreifenPictureBox.TabStop = false;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = DockStyle.Top;
            label3.Location = new Point(0, 0);
            label3.Name = "label3";
            label3.Padding = new Padding(0, 0, 0, 3);
            label3.Size = new Size(65, 16);
            label3.TabIndex = 0;
            label3.Text = "Tippstreifen:";
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.AutoSize = true;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(592, 411);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(80, 23);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Abbre&chen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.AutoSize = true;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(506, 411);
            okButton.Name = "okButton";
            okButton.Size = new Size(80, 23);
            okButton.TabIndex = 4;
            okButton.Text = "Übernehmen";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;
            // 
            // erledigtButton
            // 
            erledigtButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            erledigtButton.AutoSize = true;
            erledigtButton.Image = Images.Checkmark;
            erledigtButton.Location = new Point(12, 411);
            erledigtButton.Name = "erledigtButton";
            erledigtButton.Size = new Size(68, 23);
            erledigtButton.TabIndex = 1;
            erledigtButton.Text = "Erledigt";
            erledigtButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            infoToolTip.SetToolTip(erledigtButton, "Auswahl auf erledigt setzen");
            erledigtButton.UseVisualStyleBackColor = true;
            erledigtButton.Click += erledigtButton_Click;
            // 
            // loeschenButton
            // 
            loeschenButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            loeschenButton.AutoSize = true;
            loeschenButton.Image = Images.doc_delete;
            loeschenButton.Location = new Point(86, 411);
            loeschenButton.Name = "loeschenButton";
            loeschenButton.Size = new Size(74, 23);
            loeschenButton.TabIndex = 2;
            loeschenButton.Text = "Löschen";
            loeschenButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            infoToolTip.SetToolTip(loeschenButton, "Auswahl löschen");
            loeschenButton.UseVisualStyleBackColor = true;
            loeschenButton.Click += loeschenButton_Click;
            // 
            // infoToolTip
            // 
            infoToolTip.AutomaticDelay = 300;
            // 
            // helpPictureBox
            // 
            helpPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            helpPictureBox.Image = Images.Help;
            helpPictureBox.Location = new Point(644, 0);
            helpPictureBox.Name = "helpPictureBox";
            helpPictureBox.Size = new Size(16, 16);
            helpPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            helpPictureBox.TabIndex = 1;
            helpPictureBox.TabStop = false;
            infoToolTip.SetToolTip(helpPictureBox, "Hilfe öffnen");
            helpPictureBox.Click += helpPictureBox_Click;
            // 
            // vorlagengrid
            // 
            vorlagengrid.AllowDragging = AllowDraggingEnum.None;
            vorlagengrid.AllowEditing = false;
            vorlagengrid.AllowMerging = AllowMergingEnum.Nodes;
            vorlagengrid.AllowSorting = AllowSortingEnum.None;
            vorlagengrid.AutoGenerateColumns = false;
            vorlagengrid.AutoResize = false;
            vorlagengrid.AutoSearch = AutoSearchEnum.FromCursor;
            vorlagengrid.ColumnInfo = "3,1,0,0,0,85,Columns:0{Width:26;Name:\"Tree\";}\t1{Width:20;Name:\"Category\";}\t2{Name:\"Bezeichnung\";Caption:\"Bezeichnung\";}\t";
            vorlagengrid.Dock = DockStyle.Fill;
            vorlagengrid.DrawMode = DrawModeEnum.OwnerDraw;
            vorlagengrid.ExtendLastCol = true;
            vorlagengrid.FocusRect = FocusRectEnum.None;
            vorlagengrid.Location = new Point(0, 19);
            vorlagengrid.Name = "vorlagengrid";
            vorlagengrid.Rows.Count = 1;
            vorlagengrid.Rows.DefaultSize = 17;
            vorlagengrid.SelectionMode = SelectionModeEnum.Row;
            vorlagengrid.Size = new Size(660, 105);
            vorlagengrid.StyleInfo = resources.GetString("vorlagengrid.StyleInfo");
            vorlagengrid.TabIndex = 1;
            vorlagengrid.Tree.Column = 0;
            vorlagengrid.Tree.Style = TreeStyleFlags.Complete;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(0, 0);
            label1.Name = "label1";
            label1.Padding = new Padding(0, 0, 0, 3);
            label1.Size = new Size(91, 16);
            label1.TabIndex = 0;
            label1.Text = "Info-Brief Vorlage:";
            // 
            // mainSplitContainer
            // 
            mainSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mainSplitContainer.Location = new Point(12, 12);
            mainSplitContainer.Name = "mainSplitContainer";
            mainSplitContainer.Orientation = Orientation.Horizontal;
            mainSplitContainer.Panel1.Controls.Add(vorlagengrid);
            mainSplitContainer.Panel1.Controls.Add(panel1);
            mainSplitContainer.Panel1.Controls.Add(standardCheckBox);
            mainSplitContainer.Panel2.Controls.Add(splitContainer);
            mainSplitContainer.Size = new Size(660, 393);
            mainSplitContainer.SplitterDistance = 144;
            mainSplitContainer.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.Controls.Add(helpPictureBox);
            panel1.Controls.Add(label1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(660, 19);
            panel1.TabIndex = 0;
            // 
            // standardCheckBox
            // 
            standardCheckBox.AutoSize = true;
            standardCheckBox.Dock = DockStyle.Bottom;
            standardCheckBox.Location = new Point(0, 124);
            standardCheckBox.Name = "standardCheckBox";
            standardCheckBox.Padding = new Padding(0, 3, 0, 0);
            standardCheckBox.Size = new Size(660, 20);
            standardCheckBox.TabIndex = 2;
            standardCheckBox.Text = "Diese Vorlage als Standard für diesen Mandanten und Benutzer vorbelegen";
            standardCheckBox.UseVisualStyleBackColor = true;
            // 
            // onlyInfoCheckBox
            // 
            onlyInfoCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            onlyInfoCheckBox.AutoSize = true;
            onlyInfoCheckBox.Checked = true;
            onlyInfoCheckBox.CheckState = CheckState.Checked;
            onlyInfoCheckBox.Location = new Point(166, 415);
            onlyInfoCheckBox.Name = "onlyInfoCheckBox";
            onlyInfoCheckBox.Size = new Size(196, 17);
            onlyInfoCheckBox.TabIndex = 3;
            onlyInfoCheckBox.Text = "Nur Info-Brief Kommentare anzeigen";
            onlyInfoCheckBox.UseVisualStyleBackColor = true;
            onlyInfoCheckBox.CheckedChanged += onlyInfoCheckBox_CheckedChanged;
            // 
            // KommentareAuswahlDialog
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(684, 446);
            Controls.Add(onlyInfoCheckBox);
            Controls.Add(mainSplitContainer);
            Controls.Add(loeschenButton);
            Controls.Add(erledigtButton);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            MinimumSize = new Size(700, 400);
            Name = "KommentareAuswahlDialog";
            SaveLocation = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Kommentare auswählen";
            ((ISupportInitialize)kommentareGrid).EndInit();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel1.PerformLayout();
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            rechenstreifenPanel.ResumeLayout(false);
            rechenstreifenPanel.PerformLayout();
            ((ISupportInitialize)rechenstreifenPictureBox).EndInit();
            ((ISupportInitialize)helpPictureBox).EndInit();
            ((ISupportInitialize)vorlagengrid).EndInit();
            mainSplitContainer.Panel1.ResumeLayout(false);
            mainSplitContainer.Panel1.PerformLayout();
            mainSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)mainSplitContainer).EndInit();
            mainSplitContainer.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code

        /// <summary>
        /// maskeManagement and buchungen are set to null in Dispose; the event handlers only use
        /// them while the form is alive.
        /// </summary>
        private IBuchungMaskeBaseManagement maskeManagement;
        private BuchungSearchDates buchungSearchDate;
        private IEnumerable<BuchungListObject> buchungen;
        private IEnumerable<SelectableReweVorlage> vorlagen;

        /// <summary>
        /// Set once in the constructor from the designer column names.
        /// </summary>
        private readonly int nummerColIdx, checkColIdx, infobriefColIdx, tippstreifenColIdx, betragColIdx, gKontoColIdx, belegColIdx, datumColIdx, leistungsdatumColIdx, kontoColIdx, buchungstextColIdx;
        /// <summary>
        /// Filled by GetCellStyle and never cleared, so it grows by one entry for each new font,
        /// colour and alignment combination.
        /// </summary>
        private readonly Dictionary<StyleKey, CellStyle> styleDict;

        private IContainer components;
        private ProfessionalFlexGrid kommentareGrid;
        private SplitContainer splitContainer;
        private Panel rechenstreifenPanel;
        private PictureBox rechenstreifenPictureBox;
        private SelectionContextMenuStrip selectionContextMenuStrip;
        private Button cancelButton;
        private Button okButton;
        private Button erledigtButton;
        private ToolTip infoToolTip;
        private Button loeschenButton;
        private ProfessionalFlexGrid vorlagengrid;
        private Label label1;
        private SplitContainer mainSplitContainer;
        private Label label2;
        private Label label3;
        private CheckBox standardCheckBox;
        private CheckBox onlyInfoCheckBox;
        private Panel panel1;
        private PictureBox helpPictureBox;

        #region Vorlage

        /// <summary>
        /// Value key for the style cache; two keys are equal when the font name, colour and
        /// alignment all match.
        /// </summary>
        private struct StyleKey : IEquatable<StyleKey> {

            public StyleKey(string font, Color foreColor, TextAlignEnum textAlign) {
                this.font = font;
                this.foreColor = foreColor;
                this.textAlign = textAlign;
            }

            public bool Equals(StyleKey other) {
                return (font == other.font) && (foreColor == other.foreColor) && (textAlign == other.textAlign);
            }

            private readonly string font;
            private readonly Color foreColor;
            private readonly TextAlignEnum textAlign;
        }

        /// <summary>
        /// Display strings for one booking row. The private constructor means instances come only
        /// from the two factories, each of which sets exactly one of BilanzBuchung or KamBuchung.
        /// </summary>
        public class BuchungListObject {

            private BuchungListObject(BuchungBilanzBase bbb, KAMBuchung kb) {
                BilanzBuchung = bbb;
                KamBuchung = kb;
            }

            /// <summary>
            /// A part booking with a HauptBuchung shows "main / part", for example main 12 and part
            /// 3 give "12 / 3". Betrag is formatted N2 in the current culture with " S" or " H"
            /// added, for example 1234.5 Soll gives "1.234,50 S" under German settings. A MinValue
            /// Leistungsdatum and a GKontoId of 0 both leave their fields null.
            /// </summary>
            public static BuchungListObject CreateFromBuchungBilanzBase(BuchungBilanzBase bbb, IBuchungBaseManagement management) {
                if (bbb == null) {
                    throw new ArgumentNullException(nameof(bbb));
                }
                if (management == null) {
                    throw new ArgumentNullException(nameof(management));
                }

                BuchungListObject result = new BuchungListObject(bbb, null);

                result.Nummer = (bbb is BuchungBilanzTeil buchungBilanzTeil) && (buchungBilanzTeil.HauptBuchung != null) ? string.Format("{0} / {1}", buchungBilanzTeil.HauptBuchung.Nummer, buchungBilanzTeil.Nummer) : bbb.Nummer.ToString();
                decimal betrag = bbb.Betrag;
                result.Betrag = betrag.ToString("N2") + ((bbb.SollHaben == SollHabenKennzeichen.Soll) ? " S" : " H");
                result.Belegdatum = bbb.Belegdatum.ToShortDateString();
                result.Leistungsdatum = bbb.Leistungsdatum != DateTime.MinValue ? bbb.Leistungsdatum.ToShortDateString() : null;
                result.Belegnummer = bbb.Belegnummer;
                result.Konto = management.GetDisplayKonto(bbb.KontoId, false);
                result.GKonto = bbb.GKontoId != 0 ? management.GetDisplayKonto(bbb.GKontoId, false) : null;
                result.Zusatztext = bbb.Zusatztext;

                return result;
            }

            /// <summary>
            /// Nummer spans two lines, for example Auszug 5 Seite 2 gives "KAM", a line break, then
            /// "5/2". Belegnummer, Leistungsdatum and GKonto stay null, and the text is built from
            /// the parsed Verwendungszweck.
            /// </summary>
            public static BuchungListObject CreateFromKamBuchung((KAMBuchung Buchung, long KontoId) kb, IBuchungBaseManagement management) {
                if (kb.Buchung == null) {
                    throw new ArgumentNullException(nameof(kb));
                }
                if (kb.KontoId == 0) {
                    throw new ArgumentException("Keine Gültige KAM-Buchung-Konto-Id übergeben.", nameof(kb));
                }
                if (management == null) {
                    throw new ArgumentNullException(nameof(management));
                }
                BuchungListObject result = new BuchungListObject(null, kb.Buchung) {
                    Nummer = string.Format("KAM{0}{1}/{2}", Environment.NewLine, kb.Buchung.AuszugNummer, kb.Buchung.AuszugSeite),
                };
                decimal betrag = kb.Buchung.Betrag;
                result.Betrag = betrag.ToString("N2") + ((kb.Buchung.GetSollHabenKz() == SollHabenKennzeichen.Soll) ? " S" : " H");
                result.Belegdatum = kb.Buchung.Buchungsdatum.ToShortDateString();
                result.Konto = management.GetDisplayKonto(kb.KontoId, false);
                KamClearingTextStrukturiert t = new KamClearingTextStrukturiert(kb.Buchung.Verwendungszweck);
                result.Zusatztext = t.CreateBuchungstext();

                return result;
            }

            public BuchungBilanzBase BilanzBuchung { get; }

            public KAMBuchung KamBuchung { get; }

            public string Nummer { get; private set; }

            public string Betrag { get; private set; }

            public string Belegdatum { get; private set; }

            public string Leistungsdatum { get; private set; }

            public string Belegnummer { get; private set; }

            public string Konto { get; private set; }

            public string GKonto { get; private set; }

            public string Zusatztext { get; private set; }
        }

        /// <summary>
        /// Wraps a template for vorlagengrid; Category is the value the grid groups on.
        /// </summary>
        public class SelectableReweVorlage : IComparable<SelectableReweVorlage> {

            public SelectableReweVorlage(ReweVorlagen vorlage, Mandant mandant) {
                Vorlage = vorlage;
                Mandant = mandant;
            }

            /// <summary>
            /// A template with a Mandant is grouped under that Mandant; any other template is
            /// grouped by its archive flag, with unmatched flags labelled as unknown.
            /// </summary>
            public string Category {
                get {
                    if (Mandant != null) {
                        return string.Format("M: {0} - {1}", Mandant.Nummer, Mandant.Bezeichnung);
                    } else {
                        switch (Vorlage.Archiv) {
                            case ArchivKennzeichnen.Vallalia:
                                return "Archiv (vallalia)";

                            case ArchivKennzeichnen.Kanzlei:
                                return "Archiv (Kanzlei)";

                            default:
                                return "! UNBEKANNT !";
                        }
                    }
                }
            }

            public string Bezeichnung => Vorlage.Bezeichnung;

            public ReweVorlagen Vorlage { get; }

            public Mandant Mandant { get; }

            /// <summary>
            /// Archive templates come before non-archive ones, and archives are ordered by enum
            /// value. When both templates have a Mandant, the Mandant number decides next.
            /// Otherwise, or on a tie, the Bezeichnung decides by ordinal comparison, so "Zebra"
            /// sorts before "apfel" because uppercase letters have lower code points.
            /// </summary>
            public int CompareTo(SelectableReweVorlage other) {
                int result = 0;

                if (Vorlage.Archiv != ArchivKennzeichnen.None && other.Vorlage.Archiv == ArchivKennzeichnen.None) {
                    result = -1;
                } else if (Vorlage.Archiv == ArchivKennzeichnen.None && other.Vorlage.Archiv != ArchivKennzeichnen.None) {
                    result = 1;
                } else if (Vorlage.Archiv != ArchivKennzeichnen.None && other.Vorlage.Archiv != ArchivKennzeichnen.None) {
                    result = Vorlage.Archiv.CompareTo(other.Vorlage.Archiv);
                }

                if (result == 0 && Mandant != null && other.Mandant != null) {
                    result = Mandant.Nummer.CompareTo(other.Mandant.Nummer);
                }

                if (result == 0) {
                    result = string.CompareOrdinal(Vorlage.Bezeichnung, other.Vorlage.Bezeichnung);
                }

                return result;
            }
        }

        #endregion Vorlage
    }
}
