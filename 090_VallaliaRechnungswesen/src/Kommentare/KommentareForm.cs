/*
 * Shows and maintains the comments (GliederungKontoKommentar) attached to one object of a given
 * assignment kind, for a chosen Wirtschaftsjahr and Stichtag, with an IKommentareManagement
 * handling loading, saving, permissions and stored settings. Callers use one of the
 * DisplayKommentare overloads, which load or take a comment list, wrap it in a BindingListView,
 * apply the shared KommentarFilter, restyle the grid, and then refresh button states
 * (CheckToolStrip) and the blocking overlay (CheckBlocking). Editing and history share a
 * collapsible lower panel whose state is held in currentDetailMode and editing. HideDetails(true)
 * runs before most actions so that unsaved edits prompt a save first. Saving goes through
 * SaveKommentare, which writes through the management object unless the form runs as an edit-only
 * dialog, then reselects, refilters and raises KommentareSaved.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.ComponentModel;
using DrariRia;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using Vallalia.Common.Controls;
using Vallalia.Kanzlei;
using System.Drawing.Imaging;

namespace Vallalia.Rechnungswesen.Kommentare {
    using Vallalia.ComponentModel; // BindingListView<T> of Vallalia.ComponentModel, not the derived one of Vallalia.Common
    public class KommentareForm : PositionedForm {
        /// <summary>
        /// Set once in the constructor, where null is rejected. Dispose unsubscribes from its
        /// settings event and then sets it to null.
        /// </summary>
        private IKommentareManagement management;

        /// <summary>
        /// Years in the order the management object supplies them, not the sorted order of the
        /// combo box. The previous and next buttons and the carry-over from the prior year all step
        /// through this list by index.
        /// </summary>
        private readonly List<Wirtschaftsjahr> wjList;

        /// <summary>
        /// Column indexes looked up by name once in the constructor. The first marks the sort
        /// column, and the other two name the cell that receives the per-comment font and colour in
        /// each grid.
        /// </summary>
        private readonly int geaendertColIdx, kommentarColIdx, historyKommentarColIdx;
        /// <summary>
        /// Index of the image-mapped column whose header receives the calculator icon.
        /// </summary>
        private readonly int rechenstreifenColIdx;
        /// <summary>
        /// Hidden by default and shown only while the deleted comments are shown, because
        /// showDeletedStripButton_Click sets both together.
        /// </summary>
        private readonly Column geloeschtCol;
        /// <summary>
        /// Caches one CellStyle per pair of font string and colour. A style is created in the
        /// Styles of whichever grid first asks for the pair, and later lookups from either grid
        /// reuse it.
        /// </summary>
        private readonly Dictionary<StyleKey, CellStyle> styleDict;
        /// <summary>
        /// The single filter instance. Search text and the deleted switch are changed on it in
        /// place, and FilterKommentare reapplies it.
        /// </summary>
        private readonly KommentarFilter filter;
        /// <summary>
        /// Bookings fetched by CheckBlocking, keyed by object id, so each one is requested from
        /// management only once. Reloading does not clear this cache.
        /// </summary>
        private readonly Dictionary<long, BuchungBilanzBase> cachedBuchungen;
        /// <summary>
        /// Created lazily by CheckBlocking and disposed when the object becomes editable again or
        /// the form is disposed.
        /// </summary>
        private InfoBlockedPanel infoBlockedPanel;
        private Wirtschaftsjahr currentWirtschaftsjahr;
        private DateTime currentStichtag;
        /// <summary>
        /// Keine together with currentObjektId 0 means that no object is assigned. In the edit-only
        /// dialog the kind is kept but the id stays 0.
        /// </summary>
        private GliederungKontoKommentar.ReweKommentarZuordnung currentZuordnung;
        private long currentObjektId;
        /// <summary>
        /// The comment shown in the editor. It is non-null only while currentDetailMode is Editing,
        /// and save writes the editor values into this same instance.
        /// </summary>
        private GliederungKontoKommentar editing;
        private DetailMode currentDetailMode = DetailMode.None;
        /// <summary>
        /// Working copy of the image bytes in the editor. HideDetails compares it by reference with
        /// the comment's own array to detect a change.
        /// </summary>
        private byte[] editingKommentarRechenstreifen;
        /// <summary>
        /// Whether the Info-Brief toggle may be used. It also decides whether a new comment created
        /// by DisplayKommentare may start with InfoBrief set.
        /// </summary>
        private bool infoBriefEnabled;
        /// <summary>
        /// Passed through to every management load and cache check, and reset to Default by
        /// ClearKommentare.
        /// </summary>
        private BuchungSearchDates buchungSearchDate;

        /// <summary>
        /// Custom clipboard format name shared by copy and paste, so paste only accepts data that
        /// was placed under this name.
        /// </summary>
        private const string ClipboardFormat = "GliederungKontoKommentarList";

        /// <summary>
        /// Raised by SaveKommentare after a successful write through management. It is not raised
        /// in the edit-only dialog, where nothing is written.
        /// </summary>
        public event EventHandler<KommentareSavedEventArgs> KommentareSaved;

        /// <summary>
        /// Order matters here: the designer controls must exist before the column lookups, and
        /// management, wjList and the other collections must be assigned before
        /// DisplayWirtschaftsjahre and ClearKommentare use them.
        /// </summary>
        public KommentareForm(IKommentareManagement management) {
            InitializeComponent();
            // Icon setzen
            this.Icon = Images.kommentarIcon;
            // MessageBoxFont verwenden!
            this.Font = SystemFonts.MessageBoxFont;

            // A null argument throws immediately, so every later member can dereference management
            // without a check until Dispose.
            this.management = management ?? throw new ArgumentNullException("management");
            // The handler is removed again in Dispose. Without that, the management object would
            // keep this form alive and keep calling into it.
            this.management.KommentareSettingsChanged += management_KommentareSettingsChanged;

            // These lookups need names that match the columns defined in the ColumnInfo resource
            // loaded by InitializeComponent.
            geaendertColIdx = kommentareGrid.Cols["GeaendertOderErstelltAmString"].Index;
            kommentarColIdx = kommentareGrid.Cols["Kommentar"].Index;

            Column col;

            col = kommentareGrid.Cols["IsInfoBrief"];
            // The ImageMap shows the bool value as an image, and ImageAndText false hides the
            // True/False text. Row 0 is the header, so SetCellImage(0, …) places an icon in the
            // column title.
            col.ImageMap = new Dictionary<bool, Image> { { false, Images.empty }, { true, Images.Checkmark } };
            col.ImageAndText = false;
            kommentareGrid.SetCellImage(0, col.Index, Images.infobrief);

            // The deleted marker uses the same image mapping but stays invisible until deleted
            // comments are shown.
            geloeschtCol = kommentareGrid.Cols["Geloescht"];
            geloeschtCol.ImageMap = new Dictionary<bool, Image> { { false, Images.empty }, { true, Images.doc_delete } };
            geloeschtCol.ImageAndText = false;
            geloeschtCol.Visible = false;

            col = kommentareGrid.Cols["HasRechenstreifen"];
            col.ImageMap = new Dictionary<bool, Image> { { false, Images.empty }, { true, Images.Checkmark } };
            col.ImageAndText = false;
            rechenstreifenColIdx = col.Index;
            kommentareGrid.SetCellImage(0, rechenstreifenColIdx, Images.CalculatorHS);

            // Both grids are registered for column tooltips, the comment grid here and the history
            // grid below.
            boundGridColumnToolTip.AddGrid(kommentareGrid);

            historyKommentarColIdx = historyGrid.Cols["Kommentar"].Index;
            historyGrid.SetCellImage(0, historyGrid.Cols["IsInfoBrief"].Index, Images.infobrief);
            historyGrid.SetCellImage(0, historyGrid.Cols["HasRechenstreifen"].Index, Images.CalculatorHS);

            boundGridColumnToolTip.AddGrid(historyGrid);

            // All collection fields are created before DisplayWirtschaftsjahre, because that
            // method clears wjList and CheckToolStrip reads it.
            cachedBuchungen = new Dictionary<long, BuchungBilanzBase>();
            styleDict = new Dictionary<StyleKey, CellStyle>();
            wjList = new List<Wirtschaftsjahr>();
            filter = new KommentarFilter();

            infoBriefEnabled = true;

            // Binding and selecting the combo can raise SelectedIndexChanged, which calls
            // DisplayKommentare. Since currentObjektId is still 0 at this point, that path ends in
            // ClearKommentare.
            DisplayWirtschaftsjahre();
            // Leaves the form in the no-object state until a caller chooses an object.
            ClearKommentare();
        }

        /// <summary>
        /// True only after the list-based DisplayKommentare overload. It makes SaveKommentare skip
        /// the database write, hides the settings toolbar, and enables EditKommentare.
        /// </summary>
        public bool OnlyEditDialog {
            get;
            private set;
        }

        /// <summary>
        /// Resets the form to "no assignment". currentObjektId 0 and ReweKommentarZuordnung.Keine
        /// disable every action that needs an object.
        /// </summary>
        public void ClearKommentare() {
            // The Text override turns an empty value into the 'unbekannt' title.
            Text = string.Empty;

            buchungSearchDate = BuchungSearchDates.Default;

            // HideDetails runs before the assignment fields are cleared. If the user agrees to
            // save, the edited comment is then stored against the assignment it was opened with.
            HideDetails(true);

            currentZuordnung = GliederungKontoKommentar.ReweKommentarZuordnung.Keine;
            currentObjektId = 0;

            // Binding to the type instead of a list gives an empty grid that still knows its
            // columns. FilterKommentare then finds no BindingListView and does nothing.
            kommentareBindingSource.DataSource = typeof(GliederungKontoKommentar);

            CheckToolStrip();
            CheckBlocking();
        }

        /// <summary>
        /// Shortcut with Info-Brief allowed and no new comment opened.
        /// </summary>
        public void DisplayKommentare(BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId) {
            DisplayKommentare(buchungSearchDate, zuordnung, zuordnungObjektId, true, null);
        }

        /// <summary>
        /// Shortcut that opens no new comment.
        /// </summary>
        public void DisplayKommentare(BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId, bool infoBriefEnabled) {
            DisplayKommentare(buchungSearchDate, zuordnung, zuordnungObjektId, infoBriefEnabled, null);
        }

        /// <summary>
        /// Loads the comments of one object from management. createNew null only displays them,
        /// while true or false also opens an editor for a new comment. InfoBrief is set only when
        /// both infoBriefEnabled and createNew are true; for example infoBriefEnabled false with
        /// createNew true gives a new comment without the flag.
        /// </summary>
        public void DisplayKommentare(BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId, bool infoBriefEnabled, bool? createNew) {
            // Any call to this overload leaves edit-only mode, even if the form was opened with a
            // list before.
            OnlyEditDialog = false;

            this.infoBriefEnabled = infoBriefEnabled;
            this.buchungSearchDate = buchungSearchDate;

            // A missing kind or an id of 0 or less clears the form instead of loading.
            // ClearKommentare then also replaces the search date stored just above with Default.
            if (zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine || zuordnungObjektId <= 0) {
                ClearKommentare();
                return;
            }

            // The detail panel is closed before the current fields change, so a save confirmed at
            // this point still uses the old object.
            HideDetails(true);

            currentZuordnung = zuordnung;
            currentObjektId = zuordnungObjektId;

            // LoadKommentare reads currentZuordnung and currentObjektId, so it has to come after
            // the assignments above. It returns null when loading failed and the error was already
            // shown.
            var col = LoadKommentare(CurrentWirtschaftsjahr);
            if (col != null) {
                // The enumeration is copied into a new List, so the BindingListView works on its
                // own list and not on the collection held by management.
                kommentareBindingSource.DataSource = new BindingListView<GliederungKontoKommentar>(new List<GliederungKontoKommentar>(col.EnumerateKommentare(currentZuordnung, currentObjektId, CurrentStichtag, true)));
                // Only marks the changed-date column with the descending sort glyph.
                kommentareGrid.ShowSortAt(SortFlags.Descending, geaendertColIdx);

                FilterKommentare();
            } else {
                // After a failed load the grid is left empty but keeps its column layout.
                kommentareBindingSource.DataSource = typeof(GliederungKontoKommentar);
            }

            CheckToolStrip();
            CheckBlocking();

            // An editor opened here may already be showing before the form is visible. OnShown
            // moves the focus into it.
            if (createNew != null) {
                CreateNewKommentar(infoBriefEnabled && createNew.Value);
            }
        }

        /// <summary>
        /// Edit-only mode: works on a list supplied by the caller, loads nothing, and does not
        /// write to the database. currentObjektId is set to 0, so CheckToolStrip relies on
        /// OnlyEditDialog to keep new and paste enabled. The caller reads the result back through
        /// EditKommentare.
        /// </summary>
        public void DisplayKommentare(BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, IEnumerable<GliederungKontoKommentar> kommentare, bool infoBriefEnabled, bool? createNew) {
            OnlyEditDialog = true;

            this.infoBriefEnabled = infoBriefEnabled;
            this.buchungSearchDate = buchungSearchDate;

            HideDetails(true);

            currentZuordnung = zuordnung;
            currentObjektId = 0;

            var tmpList = new List<GliederungKontoKommentar>(kommentare);
            // Sorts newest first, because item2 is compared with item1. Of two comments changed on
            // day 1 and day 5, the day 5 one comes first.
            tmpList.Sort(delegate (GliederungKontoKommentar item1, GliederungKontoKommentar item2) { return item2.GeaendertOderErstelltAm.CompareTo(item1.GeaendertOderErstelltAm); });

            kommentareBindingSource.DataSource = new BindingListView<GliederungKontoKommentar>(tmpList);
            kommentareGrid.ShowSortAt(SortFlags.Descending, geaendertColIdx);

            FilterKommentare();

            CheckToolStrip();
            CheckBlocking();

            if (createNew != null) {
                CreateNewKommentar(infoBriefEnabled && createNew.Value);
            }
        }

        /// <summary>
        /// Reads the binding source's current item, or null when the list is empty or bound to a
        /// type. The setter positions the binding source on the given instance.
        /// </summary>
        public GliederungKontoKommentar SelectedKommentar {
            get { return kommentareBindingSource.Current as GliederungKontoKommentar; }
            set { kommentareBindingSource.Position = kommentareBindingSource.IndexOf(value); }
        }

        /// <summary>
        /// Returns all items in edit-only mode, including those hidden by the filter. The filter is
        /// removed for the copy and then applied again, so the grid view does not change. In any
        /// other mode, or without a bound list, the result is null.
        /// </summary>
        public IEnumerable<GliederungKontoKommentar> EditKommentare {
            get {
                if (!OnlyEditDialog) { return null; }

                var list = kommentareBindingSource.DataSource as BindingListView<GliederungKontoKommentar>;
                if (list == null) { return null; }

                list.RemoveFilter();
                var kommentare = new List<GliederungKontoKommentar>(list);
                list.ApplyCustomFilter(filter);

                return kommentare;
            }
        }

        /// <summary>
        /// Every title gets the 'Kommentare - ' prefix, and an empty or null value becomes
        /// 'Kommentare - unbekannt'.
        /// </summary>
        public override string Text {
            get { return base.Text; }
            set {
                if (string.IsNullOrEmpty(value)) {
                    base.Text = "Kommentare - unbekannt";
                } else {
                    base.Text = "Kommentare - " + value;
                }
            }
        }

        /// <summary>
        /// F5 always triggers reload. Ctrl+S saves only while editing. Escape closes the form when
        /// no detail panel is open, and otherwise cancels the panel. Returning true stops the key
        /// from being processed further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (keyData == Keys.F5) {
                reloadStripButton.PerformClick();
                return true;
            }

            // The save button is clicked through PerformClick, so keyboard and mouse share one
            // save path.
            if (keyData == (Keys.S | Keys.Control) && currentDetailMode == DetailMode.Editing) {
                detailsSaveButton.PerformClick();
                return true;
            }

            // Handled here before the CancelButton mechanism gets the key, so Escape in the list
            // view closes the form instead of only clicking cancel.
            if (keyData == Keys.Escape) {
                if (currentDetailMode == DetailMode.None) {
                    Close();
                } else {
                    detailsCancelButton.PerformClick();
                }
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Runs after the first display. The read permission is checked only now, so a denied user
        /// sees the form close at once.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);

            // Die Form wird, falls vorhanden, während des Ladens von Kommentaren
            // wieder aktiviert. Deshalb einfach einmal kurz aktualisieren.
            // nachdem wir schon im OnShown sind, gibt es auch kein Flackern mehr.
            this.Refresh();

            // CheckPermission(false) asks for read access and shows the access-denied dialog
            // itself before returning false.
            if (!CheckPermission(false)) {
                Close();
                return;
            }

            // An editor opened by createNew before the form was shown gets the focus now that the
            // form is visible.
            if (currentDetailMode == DetailMode.Editing) {
                FocusEditTextBox();
            }
        }

        /// <summary>
        /// The detail panel is handled only when closing is not cancelled. HideDetails(true) may
        /// still ask to save a pending edit, and a Yes answer saves it before the form goes away.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e) {
            base.OnFormClosing(e);

            if (!e.Cancel) {
                HideDetails(true);
            }
        }

        /// <summary>
        /// Always sets the year, the combo selection and the Stichtag together. The Stichtag falls
        /// back to the year's Endedatum, and a null value fails on that access. Changing the
        /// combo's SelectedValue raises its SelectedIndexChanged handler, and that handler is what
        /// reloads the comments.
        /// </summary>
        private Wirtschaftsjahr CurrentWirtschaftsjahr {
            get { return currentWirtschaftsjahr; }
            set {
                currentWirtschaftsjahr = value;
                wjComboBox.ComboBox.SelectedValue = value;
                CurrentStichtag = value.Endedatum;
            }
        }

        /// <summary>
        /// A DateTime.MinValue Stichtag shows as an empty box. A value equal to
        /// management.KommentareStichtag gets a trailing '*' marking it as the stored setting, and
        /// CheckStichtag strips that mark before parsing.
        /// </summary>
        private DateTime CurrentStichtag {
            get { return currentStichtag; }
            set {
                currentStichtag = value;
                stichtagTextBox.Text = value == DateTime.MinValue ? string.Empty : value.ToShortDateString();
                if (value == management.KommentareStichtag) {
                    stichtagTextBox.Text += "*";
                }
            }
        }

        /// <summary>
        /// The Info-Brief state of the editor lives only in the button's display style:
        /// ImageAndText means set and Image means not set. It needs no separate field.
        /// </summary>
        private bool EditingKommentarInfoBrief {
            get { return infoBriefStripButton.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText; }
            set { infoBriefStripButton.DisplayStyle = value ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image; }
        }

        /// <summary>
        /// The delete item is enabled only for a non-empty image array, so null and zero-length
        /// both count as no image.
        /// </summary>
        private byte[] EditingKommentarRechenstreifen {
            get { return editingKommentarRechenstreifen; }
            set {
                editingKommentarRechenstreifen = value;
                rechenstreifenDelStripItem.Enabled = value != null && value.Length != 0;
            }
        }

        /// <summary>
        /// Rebuilds the year list in one of three ways. With a year selection from the settings,
        /// all years that are not deleted are listed, and the stored year is marked with '*'. With
        /// only a stored year, just that year is listed and the Stichtag box is locked. With
        /// neither, both controls are locked. The combo shows the years sorted by start date,
        /// newest first, while wjList keeps the source order.
        /// </summary>
        private void DisplayWirtschaftsjahre() {
            wjList.Clear();

            var wjItemList = new List<KeyValuePair<Wirtschaftsjahr, string>>();

            Wirtschaftsjahr selectWJ = null;
            if (management.KommentareWirtschaftsjahrAuswahl != null) {
                // Falls vorhanden, dann WJ Auswahl verwenden, Wirtschaftsjahr und Stichtag aus Einstellungen markieren
                wjComboBox.Enabled = stichtagTextBox.Enabled = true;

                foreach (var wj in management.KommentareWirtschaftsjahrAuswahl) {
                    // Deleted years are left out of both the combo and wjList, so navigation never
                    // lands on them.
                    if (wj.Geloescht) { continue; }

                    var text = wj.Beginndatum.ToString("dd.MM.yyyy") + " - " + wj.Endedatum.ToString("dd.MM.yyyy");
                    // A year is matched to the settings year by Id, not by reference, so a
                    // different instance of the same year is still marked and selected.
                    if (management.KommentareWirtschaftsjahr != null && management.KommentareWirtschaftsjahr.Id == wj.Id) {
                        text += "*";
                        selectWJ = wj;
                    }

                    wjList.Add(wj);
                    wjItemList.Add(new KeyValuePair<Wirtschaftsjahr, string>(wj, text));
                }
            } else if (management.KommentareWirtschaftsjahr != null) {
                // Ansonsten Wirtschaftsjahr Einstellung und Stichtag verwenden
                wjComboBox.Enabled = true; stichtagTextBox.Enabled = false;
                selectWJ = management.KommentareWirtschaftsjahr;

                wjList.Add(selectWJ);
                wjItemList.Add(new KeyValuePair<Wirtschaftsjahr, string>(selectWJ, selectWJ.Beginndatum.ToString("dd.MM.yyyy") + " - " + selectWJ.Endedatum.ToString("dd.MM.yyyy") + "*"));
            } else {
                // keinerlei Einstellung gefunden, GUI Element sperren
                wjComboBox.Enabled = stichtagTextBox.Enabled = false;
            }


            // Sorts descending by Beginndatum and, for equal starts, by Endedatum. Two years
            // starting on the same day list the later-ending one first.
            wjItemList.Sort(delegate (KeyValuePair<Wirtschaftsjahr, string> p1, KeyValuePair<Wirtschaftsjahr, string> p2) {
                var res = p2.Key.Beginndatum.CompareTo(p1.Key.Beginndatum);
                if (res == 0) {
                    res = p2.Key.Endedatum.CompareTo(p1.Key.Endedatum);
                }
                return res;
            });

            // The combo binds to KeyValuePair items: the text comes from Value and SelectedValue
            // is the Wirtschaftsjahr in Key.
            wjComboBox.ComboBox.DataSource = wjItemList;
            wjComboBox.ComboBox.DisplayMember = "Value";
            wjComboBox.ComboBox.ValueMember = "Key";

            // The settings year takes priority. Its Stichtag then replaces the year-end date that
            // the CurrentWirtschaftsjahr setter has just put in.
            if (selectWJ != null) {
                CurrentWirtschaftsjahr = selectWJ;
                CurrentStichtag = management.KommentareStichtag;
            } else if (wjItemList.Count > 0) {
                CurrentWirtschaftsjahr = wjItemList[0].Key;
            }
        }

        /// <summary>
        /// Returns the management collection for the year and the current object. If it is not
        /// loaded yet, the call shows a wait status and turns any exception into an error dialog
        /// and a null result. If it is already loaded, GetKommentare is called directly, without
        /// the status or the try. A null year checks the cache with id 0.
        /// </summary>
        private GliederungKontoKommentarCollection LoadKommentare(Wirtschaftsjahr wj) {
            if (!management.IsLoadedKommentare((wj != null ? wj.Id : 0), buchungSearchDate, currentZuordnung, new long[] { currentObjektId })) {
                try {
                    using (var status = new WorkerStatus(statusLabel, this, null)) {
                        status.Text = "Kommentare werden geladen...";
                        status.Cursor = Cursors.WaitCursor;

                        return management.GetKommentare(wj, buchungSearchDate, currentZuordnung, new long[] { currentObjektId });
                    }
                } catch (Exception ex) {
                    ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim laden der Kommentare.");
                    return null;
                }
            }

            return management.GetKommentare(wj, buchungSearchDate, currentZuordnung, new long[] { currentObjektId });
        }

        /// <summary>
        /// Uses the binding source's List, which is a BindingListView only when a list was bound,
        /// so the type-bound empty state returns early. RemoveFilter before ApplyCustomFilter makes
        /// the filter run again after SearchText or ShowDeleted has changed.
        /// </summary>
        private void FilterKommentare() {
            var list = kommentareBindingSource.List as BindingListView<GliederungKontoKommentar>;
            if (list == null) { return; }

            list.RemoveFilter();
            list.ApplyCustomFilter(filter);

            // Styles and row heights are set again after filtering, because the grid rows were
            // rebuilt. The image pane is then updated for whatever row is current after the
            // filter.
            StyleKommentare(kommentareGrid);
            ShowRechenstreifen(SelectedKommentar);
        }

        /// <summary>
        /// For every data row, sets the comment cell's style and the row height. The header row has
        /// no comment as its DataSource and is skipped. Rows with empty text go back to the default
        /// height (-1), while others autosize to fit multi-line text.
        /// </summary>
        private void StyleKommentare(C1FlexGrid grid) {
            foreach (Row row in grid.Rows) {
                var kommentar = row.DataSource as GliederungKontoKommentar;
                if (kommentar == null) { continue; }

                var range = grid.GetCellRange(row.Index, grid == kommentareGrid ? kommentarColIdx : historyKommentarColIdx);
                range.Style = GetCellStyle(grid, kommentar);
                if (string.IsNullOrEmpty(kommentar.Kommentar)) {
                    row.Height = -1;
                } else {
                    grid.AutoSizeRow(row.Index);
                }
            }
        }

        /// <summary>
        /// Returns null for comments without their own style, so the cell keeps the grid default.
        /// Otherwise it returns the cached style for the font string and colour pair, creating it
        /// once, based on the grid's Normal style, under a unique GUID name. An empty font or
        /// colour leaves that part of the Normal style as it is.
        /// </summary>
        private CellStyle GetCellStyle(C1FlexGrid grid, GliederungKontoKommentar kommentar) {
            if (!kommentar.StyleDefined) { return null; }

            var color = kommentar.ForeColor;

            var key = new StyleKey(kommentar.KommentarSchrift, color);
            CellStyle style;
            if (!styleDict.TryGetValue(key, out style)) {
                style = grid.Styles.Add(Guid.NewGuid().ToString(), grid.Styles.Normal);
                if (!string.IsNullOrEmpty(kommentar.KommentarSchrift)) {
                    style.Font = kommentar.CreateFont();
                }
                if (!color.IsEmpty) {
                    style.ForeColor = color;
                }

                styleDict.Add(key, style);
            }

            return style;
        }

        private void CheckToolStrip() {
            CheckToolStrip(SelectedKommentar);
        }

        /// <summary>
        /// The isSelected variable is true only when the current year has a predecessor in wjList,
        /// because its index is above 0. It enables the back button and the carry-over import. A
        /// year not found in wjList gives index -1, which disables both.
        /// </summary>
        private void CheckToolStrip(GliederungKontoKommentar kommentar) {
            var isSelected = CurrentWirtschaftsjahr != null && wjList.IndexOf(CurrentWirtschaftsjahr) > 0;
            wjZurueckStripButton.Enabled = isSelected;
            // The forward button needs a following entry, so it is disabled on the last index of
            // wjList.
            wjVorStripButton.Enabled = CurrentWirtschaftsjahr != null && wjList.IndexOf(CurrentWirtschaftsjahr) < wjList.Count - 1;

            // Creating and pasting need either edit-only mode or a real object (a kind other than
            // Keine and an id above 0).
            newStripButton.Enabled = pasteStripButton.Enabled = showDeletedStripButton.Enabled = pasteMenuItem.Enabled = OnlyEditDialog || (currentZuordnung != GliederungKontoKommentar.ReweKommentarZuordnung.Keine && currentObjektId > 0);
            // History needs a saved comment, so unsaved comments with Id 0 have none.
            historyStripButton.Enabled = historyMenuItem.Enabled = kommentar != null && kommentar.Id > 0;
            // Edit, delete and copy apply only to comments that are not deleted, while undelete
            // applies only to deleted ones.
            editStripButton.Enabled = deleteStripButton.Enabled = copyStripButton.Enabled = editMenuItem.Enabled = deleteMenuItem.Enabled = copyMenuItem.Enabled = kommentar != null && !kommentar.Geloescht;
            undeleteStripButton.Enabled = kommentar != null && kommentar.Geloescht;
            importStripButton.Enabled = isSelected && currentZuordnung != GliederungKontoKommentar.ReweKommentarZuordnung.Keine && currentObjektId > 0;
            infoBriefStripButton.Enabled = infoBriefEnabled;
            // In edit-only mode the year and Stichtag toolbar is hidden and reload is disabled,
            // because nothing is loaded from management.
            settingsToolStrip.Visible = reloadStripButton.Enabled = !OnlyEditDialog;
        }


        /// <summary>
        /// Only booking assignments can be blocked. The booking is fetched once through the cache,
        /// and editing is blocked when its WirtschaftsjahrId differs from the settings year's Id.
        /// While blocked, a translucent panel covers the whole form. Skipped on a disposed form,
        /// because a settings event may arrive late.
        /// </summary>
        private void CheckBlocking() {
            if (IsDisposed) { return; }

            bool valid = true;
            if (currentZuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Buchung && currentObjektId > 0) {
                BuchungBilanzBase bb;
                if (!cachedBuchungen.TryGetValue(currentObjektId, out bb)) {
                    // The cast requires GetKommentarObject to return a BuchungBilanzBase for
                    // booking assignments.
                    cachedBuchungen.Add(currentObjektId, bb = (BuchungBilanzBase)management.GetKommentarObject(currentZuordnung, currentObjektId));
                }

                valid = bb.WirtschaftsjahrId == management.KommentareWirtschaftsjahr?.Id;
            }

            // An editable state disposes any existing overlay. Disposing a control also removes it
            // from its parent's Controls.
            if (valid) {
                if (infoBlockedPanel != null && !infoBlockedPanel.IsDisposed) {
                    infoBlockedPanel.Dispose();
                }
            } else {
                // The overlay is built only when none is alive. It is added on top of all controls
                // and sized to the client area.
                if (infoBlockedPanel == null || infoBlockedPanel.IsDisposed) {
                    infoBlockedPanel = new InfoBlockedPanel(this);
                    infoBlockedPanel.BackColor = Color.Transparent;
                    infoBlockedPanel.TextInfo = "Buchung stammt aus einem anderen Wirtschaftsjahr, Kommentare können nicht bearbeitet werden.";

                    Controls.Add(infoBlockedPanel);
                    infoBlockedPanel.BringToFront();
                    infoBlockedPanel.DoResize();
                }

                // Workaround weil SearchPanel einfach keinen Repaint akzeptieren will
                infoBlockedPanel.ClearScreen();
                infoBlockedPanel.Invalidate();
            }
        }

        /// <summary>
        /// Returns true when management allows the access. Otherwise it shows the access-denied
        /// dialog for the part that failed and returns false, so callers only need to stop.
        /// </summary>
        private bool CheckPermission(bool edit) {
            string failPart;
            if (management.CheckKommentarePermission(edit, out failPart)) { return true; }

            Security.AccessDeniedDialog.ShowDialog(this, failPart);
            return false;
        }

        /// <summary>
        /// Shows the selected comment's image in the right-hand pane, or collapses the pane when
        /// there is none. The image is copied into a new Bitmap, so both the stream and the decoded
        /// image can be disposed at once; an image from Image.FromStream needs its stream open for
        /// its whole life. The old image is disposed only after the picture box holds the new one.
        /// </summary>
        private void ShowRechenstreifen(GliederungKontoKommentar kommentar) {
            var oldImage = rechenstreifenPictureBox.Image;
            if (kommentar != null && kommentar.HasRechenstreifen) {
                rechenstreifenSplitContainer.Panel2Collapsed = false;
                using (var ms = new MemoryStream(kommentar.Rechenstreifen))
                using (var img = Image.FromStream(ms)) {
                    rechenstreifenPictureBox.Image = new Bitmap(img);
                }
            } else {
                rechenstreifenPictureBox.Image = null;
                rechenstreifenSplitContainer.Panel2Collapsed = true;
            }
            oldImage?.Dispose();
        }

        /// <summary>
        /// Opens the editor or the history for a comment, first closing any open panel with a save
        /// prompt. Editing works on the given instance itself and requires edit permission; on
        /// denial the panel stays closed. A comment without its own font or colour shows the form's
        /// Font and ForeColor. Those defaults are what HideDetails and the save button treat as
        /// unchanged.
        /// </summary>
        private void ShowDetails(GliederungKontoKommentar kommentar, DetailMode mode) {
            HideDetails(true);

            if (mode == DetailMode.Editing) {
                // The panel was already closed above, so a denied edit leaves only the list
                // showing.
                if (!CheckPermission(true)) { return; }

                splitContainer.Panel2Collapsed = false;
                detailsTabControl.SelectedTab = editTabPage;
                detailsSaveButton.Visible = standardCheckBox.Visible = true;
                // The default-settings checkbox starts unchecked every time the editor opens, so
                // saving a style as default needs an explicit tick each time.
                standardCheckBox.Checked = false;

                editing = kommentar;
                currentDetailMode = DetailMode.Editing;
                EditingKommentarInfoBrief = editing.InfoBrief;
                EditingKommentarRechenstreifen = editing.Rechenstreifen;
                editTextBox.Text = editing.Kommentar;

                var f = editing.CreateFont();
                editTextBox.Font = f ?? Font;

                var c = editing.ForeColor;
                editTextBox.ForeColor = c.IsEmpty ? ForeColor : c;

                FocusEditTextBox();
            } else if (mode == DetailMode.History) {
                splitContainer.Panel2Collapsed = false;
                detailsTabControl.SelectedTab = historyTabPage;
                detailsSaveButton.Visible = standardCheckBox.Visible = false;

                editing = null;
                currentDetailMode = DetailMode.History;
                historyBindingSource.Clear();

                this.Refresh();

                List<GliederungKontoKommentar> kommentare;
                try {
                    using (var status = new WorkerStatus(statusLabel, this, null)) {
                        status.Text = "Historie wird geladen...";
                        status.Cursor = Cursors.WaitCursor;

                        kommentare = management.LoadKommentarHistory(kommentar.Id);
                    }
                } catch (Exception ex) {
                    // On a load error the history grid stays empty, and the panel remains open in
                    // History mode.
                    ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim laden der Historie.");
                    return;
                }

                historyBindingSource.DataSource = kommentare;
                StyleKommentare(historyGrid);
            }
        }

        /// <summary>
        /// With checkCurrentChanged true and a comment in the editor, the method asks whether to
        /// save when anything differs. The image counts as changed when the reference differs, so a
        /// newly drawn image always counts. Font and colour count only when they differ from both
        /// the form default and the stored value; for example, a comment without a colour shown in
        /// the form ForeColor is unchanged. Yes saves through the save button, which closes the
        /// panel itself. No discards the edit.
        /// </summary>
        private void HideDetails(bool checkCurrentChanged) {
            if (checkCurrentChanged && editing != null) {
                if (EditingKommentarInfoBrief != editing.InfoBrief || EditingKommentarRechenstreifen != editing.Rechenstreifen || editTextBox.Text != editing.Kommentar ||
                    (editTextBox.ForeColor != ForeColor && editTextBox.ForeColor != editing.ForeColor) ||
                    (editTextBox.Font != Font && !editing.IsFontEqual(editTextBox.Font))) {
                    // Es wurden Änderungen vorgenommen, abfragen ob speichern
                    if (MessageBox.Show(this, "Es wurden Änderungen vorgenommen, die noch nicht gespeichert sind. Möchten Sie diese Änderungen jetzt speichern?", "Änderungen speichern?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) {
                        // Ja, Änderungen sollen gespeichert werden (KOmmentare wurde in Grid aktualisiert, da Referenz, Detailfenster somit schließen
                        detailsSaveButton.PerformClick();
                        // The save path already calls HideDetails(false). Returning here skips a
                        // second reset and keeps the panel open when saving failed.
                        return;
                    }
                }
            }

            splitContainer.Panel2Collapsed = true;
            editing = null;
            currentDetailMode = DetailMode.None;
        }

        /// <summary>
        /// Builds an unsaved comment (Id 0) for the current mandant, year, Stichtag and object, and
        /// opens it in the editor. Default font and colour come from the stored settings. A
        /// settings error only shows a warning, and the comment keeps no style. The comment joins
        /// the list only when SaveKommentare adds it.
        /// </summary>
        private void CreateNewKommentar(bool infoBrief) {
            var kommentar = new GliederungKontoKommentar();
            kommentar.MandantId = management.MandantId;
            kommentar.Wirtschaftsjahr = CurrentWirtschaftsjahr;
            kommentar.Stichtag = CurrentStichtag;
            kommentar.InfoBrief = infoBrief;
            kommentar.Kommentar = string.Empty;
            try {
                var dict = management.LoadKommentareSettings();
                object obj;
                // The font is taken only when the stored value is a string, and the colour only
                // when it is an int, so values of another type are ignored.
                if (dict.TryGetValue(GliederungKontoKommentar.ReweKommentarConfigKey.StandardSchrift, out obj)) {
                    var font = obj as string;
                    if (font != null) {
                        kommentar.KommentarSchrift = font;
                    }
                }
                if (dict.TryGetValue(GliederungKontoKommentar.ReweKommentarConfigKey.StandardSchriftfarbe, out obj) && obj is int) {
                    var color = (int)obj;
                    kommentar.KommentarFarbe = color;
                }
            } catch (Exception ex) {
                ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim Laden der Standardeinstellungen.", icon: MessageBoxIcon.Warning);
            }
            kommentar.SetZuordnung(currentZuordnung, currentObjektId, null);

            ShowDetails(kommentar, DetailMode.Editing);
        }

        /// <summary>
        /// Saves the given comments and updates the list. In edit-only mode nothing is written, and
        /// the changes stay in the instances for EditKommentare. A save error shows a dialog and
        /// returns before HideDetails, so the editor keeps its values for another try.
        /// </summary>
        private void SaveKommentare(params GliederungKontoKommentar[] kommentare) {
            // Which items are new is recorded before the management call, so the later add step
            // depends on the Ids the items had when passed in.
            var isNew = new bool[kommentare.Length];
            for (var i = 0; i < kommentare.Length; i++) {
                isNew[i] = kommentare[i].Id == 0;
            }

            if (!OnlyEditDialog) {
                try {
                    using (var status = new WorkerStatus(statusLabel, this, null)) {
                        status.Text = "Kommentare werden gespeichert...";
                        status.Cursor = Cursors.WaitCursor;

                        management.SaveKommentare(kommentare);
                    }
                } catch (Exception ex) {
                    ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim Speichern der Kommentare.");
                    return;
                }
            }

            // false skips the save prompt, because the editor values have just been written into
            // the comment.
            HideDetails(false);

            GliederungKontoKommentar k = null;

            for (var i = 0; i < kommentare.Length; i++) {
                var kommentar = kommentare[i];

                // Edited comments are the same instances already shown in the list. Only new ones
                // not yet in the binding source are added.
                if (isNew[i] && !kommentareBindingSource.Contains(kommentar)) {
                    // Neue Kommentare soll aber erst nach der History!!! angezeigt werden
                    kommentareBindingSource.Add(kommentar);
                }

                // k ends as the last saved item that the filter will show. For example, deleting
                // three comments while deleted ones are hidden leaves k null, and the position is
                // not moved.
                if (!kommentar.Geloescht || filter.ShowDeleted) {
                    k = kommentar;
                }
            }

            if (k != null) {
                kommentareBindingSource.Position = kommentareBindingSource.IndexOf(k);
            }

            // Refiltering drops newly deleted comments from view and applies the styles of edited
            // ones.
            FilterKommentare();

            if (!OnlyEditDialog) {
                OnKommentareSaved();
            }
        }

        /// <summary>
        /// Checks the typed Stichtag. A trailing '*' is removed, the text is parsed with four
        /// day-month-year formats in the current culture, and the date must lie within the current
        /// year. An empty box is accepted as MinValue, which clears the Stichtag. On an invalid or
        /// out-of-range entry the previous value is shown again. A valid entry is stored and the
        /// comments are reloaded.
        /// </summary>
        private void CheckStichtag() {
            bool wrongInput = false;

            var s = stichtagTextBox.Text;
            var dt = DateTime.MinValue;
            if (!string.IsNullOrEmpty(s)) {
                if (s[s.Length - 1] == '*') {
                    s = s.Remove(s.Length - 1, 1);
                }

                // The formats accept both the compact and the dotted forms with two- or four-digit
                // years; for example, eight digits without dots match ddMMyyyy. When parsing
                // fails, dt is left at MinValue, so the range check below is skipped.
                if (!DateTime.TryParseExact(s, new string[] { "ddMMyy", "dd.MM.yy", "ddMMyyyy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out dt)) {
                    // Ungültiges Datum
                    MessageBox.Show(this, "Bitte geben Sie ein gültiges Datum ein.", "Datum ungültig", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    wrongInput = true;
                }
            }

            if (dt != DateTime.MinValue) {
                // Check if Stichtag in WJ
                var wj = CurrentWirtschaftsjahr;
                if (wj != null) {
                    if (dt < wj.Beginndatum || dt > wj.Endedatum) {
                        // Stichtag falscher Zeitraum
                        MessageBox.Show(this, "Der eingegebene Stichtag befindet sich nicht im Wirtschaftsjahr.", "Stichtag ungültig", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        wrongInput = true;
                    }
                }
            }

            // Assigning the stored value back through the setter rewrites the box, including the
            // '*' mark, so the wrong text disappears.
            if (wrongInput) {
                // ist nicht in erlaubter Range, alten Wert wieder herstellen
                CurrentStichtag = currentStichtag;
            } else {
                // ist in Wirtschaftsjahr => Und Kommentare neu anzeigen
                CurrentStichtag = dt;
                DisplayKommentare(buchungSearchDate, currentZuordnung, currentObjektId, infoBriefEnabled);
            }
        }

        /// <summary>
        /// Puts the caret after the last character, so typing continues the existing text.
        /// </summary>
        private void FocusEditTextBox() {
            editTextBox.Focus();
            editTextBox.Select(editTextBox.TextLength, 0);
        }

        /// <summary>
        /// Ignores selection changes that carry no year, for example while the data source is being
        /// bound.
        /// </summary>
        private void wjComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            var wj = wjComboBox.ComboBox.SelectedValue as Wirtschaftsjahr;
            if (wj == null) { return; }

            CurrentWirtschaftsjahr = wj;
            DisplayKommentare(buchungSearchDate, currentZuordnung, currentObjektId, infoBriefEnabled);
        }

        /// <summary>
        /// Leaving the box and pressing Enter both run the same validation.
        /// </summary>
        private void stichtagTextBox_Leave(object sender, EventArgs e) {
            CheckStichtag();
        }

        private void stichtagTextBox_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {
                CheckStichtag();
                // Marking Enter as handled keeps it from reaching the text box.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Steps back one index in wjList, the source order and not the combo order. The reload
        /// happens through the combo's SelectedIndexChanged, raised by the setter.
        /// </summary>
        private void wjZurueckStripButton_Click(object sender, EventArgs e) {
            if (CurrentWirtschaftsjahr == null) { return; }

            var index = wjList.IndexOf(CurrentWirtschaftsjahr);
            if (index == 0) { return; }

            CurrentWirtschaftsjahr = wjList[index - 1];
        }

        /// <summary>
        /// Steps forward one index in wjList. The last entry stops here, and the reload again comes
        /// from the combo event.
        /// </summary>
        private void wjVorStripButton_Click(object sender, EventArgs e) {
            if (CurrentWirtschaftsjahr == null) { return; }

            var index = wjList.IndexOf(CurrentWirtschaftsjahr);
            if (index == (wjList.Count - 1)) { return; }

            CurrentWirtschaftsjahr = wjList[index + 1];
        }

        /// <summary>
        /// An empty property name, 'Wirtschaftsjahr' or 'Mandant' rebuilds the year list and
        /// reloads. 'Stichtag' only takes the new date and reloads. Any other name is ignored.
        /// </summary>
        private void management_KommentareSettingsChanged(object sender, PropertyChangedEventArgs e) {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "Wirtschaftsjahr" || e.PropertyName == "Mandant") {
                DisplayWirtschaftsjahre();
                DisplayKommentare(buchungSearchDate, currentZuordnung, currentObjektId, infoBriefEnabled);

            } else if (e.PropertyName == "Stichtag") {
                CurrentStichtag = management.KommentareStichtag;
                DisplayKommentare(buchungSearchDate, currentZuordnung, currentObjektId, infoBriefEnabled);
            }
        }

        private void newStripButton_Click(object sender, EventArgs e) {
            // Neuen leeren Kommentar erstellen
            CreateNewKommentar(false);
        }

        /// <summary>
        /// Shared by the toolbar button, the context menu item and, through PerformClick, a
        /// double-click.
        /// </summary>
        private void editStripButton_Click(object sender, EventArgs e) {
            // Kommentar zum bearbeiten anzeigen
            var kommentar = SelectedKommentar;
            if (kommentar == null) { return; }

            ShowDetails(kommentar, DetailMode.Editing);
        }

        /// <summary>
        /// Soft-deletes the selected rows: only comments not already deleted are collected, edit
        /// permission and a confirmation are required, and the Geloescht flag is set and saved. An
        /// empty selection returns before any prompt.
        /// </summary>
        private void deleteStripButton_Click(object sender, EventArgs e) {
            var kommentare = new List<GliederungKontoKommentar>(kommentareGrid.Rows.Selected.Count);
            foreach (Row r in kommentareGrid.Rows.Selected) {
                var kommentar = r.DataSource as GliederungKontoKommentar;
                if (kommentar != null && !kommentar.Geloescht) {
                    kommentare.Add(kommentar);
                }
            }

            if (kommentare.Count == 0) { return; }

            if (!CheckPermission(true)) { return; }

            if (MessageBox.Show(this, "Möchten Sie die markierten Kommentare wirklich löschen?", "Kommentare löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }

            // A pending edit is resolved before the flags change. Its save prompt therefore sees
            // the comment as it was, not as already deleted.
            HideDetails(true);

            foreach (var kommentar in kommentare) {
                kommentar.Geloescht = true;
            }

            // Kommentare in Datenbank speichern
            SaveKommentare(kommentare.ToArray());

            CheckToolStrip();
        }

        /// <summary>
        /// Undoes the soft delete of the selected deleted comments. It follows the same steps as
        /// delete but asks for no confirmation.
        /// </summary>
        private void undeleteStripButton_Click(object sender, EventArgs e) {
            var kommentare = new List<GliederungKontoKommentar>(kommentareGrid.Rows.Selected.Count);
            foreach (Row r in kommentareGrid.Rows.Selected) {
                var kommentar = r.DataSource as GliederungKontoKommentar;
                if (kommentar != null && kommentar.Geloescht) {
                    kommentare.Add(kommentar);
                }
            }

            if (kommentare.Count == 0) { return; }

            if (!CheckPermission(true)) { return; }

            HideDetails(true);

            foreach (var kommentar in kommentare) {
                kommentar.Geloescht = false;
            }

            // Kommentare in Datenbank speichern
            SaveKommentare(kommentare.ToArray());

            CheckToolStrip();
        }

        /// <summary>
        /// Puts the selected comments on the clipboard under ClipboardFormat. The sender picks the
        /// source: the main-grid menu item or toolbar button copies from the comment grid, and
        /// anything else (the history copy item) from the history grid. Nothing is placed when no
        /// comment rows are selected.
        /// </summary>
        private void copyStripButton_Click(object sender, EventArgs e) {
            var kommentare = new List<GliederungKontoKommentar>();
            if (sender == copyMenuItem || sender == copyStripButton) {
                // Kommentare in Zwischenablage übergeben (Gliederung Tabelle)
                kommentare.Capacity = kommentareGrid.Rows.Selected.Count;
                foreach (Row r in kommentareGrid.Rows.Selected) {
                    var kommentar = r.DataSource as GliederungKontoKommentar;
                    if (kommentar != null) {
                        kommentare.Add(kommentar);
                    }
                }
            } else {
                // Kommentare in Zwischenablage übergeben (History Tabelle)
                kommentare.Capacity = historyGrid.Rows.Selected.Count;
                foreach (Row r in historyGrid.Rows.Selected) {
                    var kommentar = r.DataSource as GliederungKontoKommentar;
                    if (kommentar != null) {
                        kommentare.Add(kommentar);
                    }
                }
            }

            if (kommentare.Count > 0) {
                Clipboard.SetData(ClipboardFormat, kommentare);
            }
        }

        /// <summary>
        /// Inserts comments from the clipboard as new ones. Each gets Id 0, is marked not deleted
        /// and has no changed date, and it is moved to the current mandant, year, Stichtag and
        /// object. Then all are saved. Because their Ids are 0, SaveKommentare adds them to the
        /// list. Clipboard data in another format only shows an information message.
        /// </summary>
        private void pasteStripButton_Click(object sender, EventArgs e) {
            if (!Clipboard.ContainsData(ClipboardFormat)) {
                MessageBox.Show(this, "In der Zwischenablage wurden keine geeigneten Daten gefunden.", "Keine geeigenten Daten gefudnen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var kommentare = Clipboard.GetData(ClipboardFormat) as List<GliederungKontoKommentar>;
            if (kommentare == null || kommentare.Count == 0) { return; }

            if (!CheckPermission(true)) { return; }

            HideDetails(true);

            foreach (var kommentar in kommentare) {
                kommentar.Id = 0;
                kommentar.Geloescht = false;
                kommentar.GeaendertAm = DateTime.MinValue;

                kommentar.MandantId = management.MandantId;
                kommentar.Wirtschaftsjahr = CurrentWirtschaftsjahr;
                kommentar.Stichtag = CurrentStichtag;
                // Zuordnung für Großteil beibehalten, ausser bei Aktenordern
                kommentar.SetZuordnung(currentZuordnung, currentObjektId, null);
            }

            // Kommentare in Datenbank speichern
            SaveKommentare(kommentare.ToArray());
        }

        /// <summary>
        /// Shared by the toolbar button and the context menu item, and it does nothing without a
        /// selection.
        /// </summary>
        private void historyStripButton_Click(object sender, EventArgs e) {
            var kommentar = SelectedKommentar;
            if (kommentar == null) { return; }

            ShowDetails(kommentar, DetailMode.History);
        }

        /// <summary>
        /// Copy from history is offered only when a history row is current.
        /// </summary>
        private void historyContextMenuStrip_Opening(object sender, CancelEventArgs e) {
            historyCopyMenuItem.Enabled = historyBindingSource.Current is GliederungKontoKommentar;
        }

        /// <summary>
        /// Writes the editor values into the edited comment and saves it. Font and colour are
        /// written only when they differ from the form defaults, so an unchanged default keeps the
        /// comment's stored style. This handler needs a comment in the editor; it is reached from
        /// the details panel, Ctrl+S while editing, HideDetails and the image creation.
        /// </summary>
        private void detailsSaveButton_Click(object sender, EventArgs e) {
            editing.InfoBrief = EditingKommentarInfoBrief;
            editing.Rechenstreifen = EditingKommentarRechenstreifen;
            editing.Kommentar = editTextBox.Text;
            if (editTextBox.Font != Font) {
                editing.SetFont(editTextBox.Font);
            }
            if (editTextBox.ForeColor != ForeColor) {
                editing.ForeColor = editTextBox.ForeColor;
            }

            // With the checkbox ticked, the comment's font and colour are also stored as the
            // default for new comments. A failure there only warns, and the comment is still
            // saved.
            if (standardCheckBox.Checked) {
                try {
                    management.SaveKommentareSettings(
                        new KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>(GliederungKontoKommentar.ReweKommentarConfigKey.StandardSchrift, editing.KommentarSchrift),
                        new KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>(GliederungKontoKommentar.ReweKommentarConfigKey.StandardSchriftfarbe, editing.KommentarFarbe));
                } catch (Exception ex) {
                    ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim Speichern der Standardeinstellungen.", icon: MessageBoxIcon.Warning);
                }
            }

            SaveKommentare(editing);
        }

        /// <summary>
        /// Closes the panel without a save prompt, so edits are discarded. The button's
        /// DialogResult is Cancel, which would close a modal form when clicked; in edit-only mode
        /// it is reset to None so the dialog stays open.
        /// </summary>
        private void detailsCancelButton_Click(object sender, EventArgs e) {
            HideDetails(false);
            if (OnlyEditDialog) {
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// A new selection first resolves a pending edit and then updates the image pane and the
        /// button states for the new row.
        /// </summary>
        private void kommentareBindingSource_PositionChanged(object sender, EventArgs e) {
            HideDetails(true);

            var kommentar = SelectedKommentar;
            ShowRechenstreifen(kommentar);
            CheckToolStrip(kommentar);
        }

        /// <summary>
        /// Clears the management cache for the current year and object, so the reload reads fresh
        /// data. Without a year the cache is left alone, but the display still runs.
        /// </summary>
        private void reloadStripButton_Click(object sender, EventArgs e) {
            // Kommentare neu laden
            HideDetails(true);

            if (CurrentWirtschaftsjahr != null) {
                management.ClearKommentareCache((CurrentWirtschaftsjahr != null ? CurrentWirtschaftsjahr.Id : 0), currentZuordnung, currentObjektId);
            }
            DisplayKommentare(buchungSearchDate, currentZuordnung, currentObjektId, infoBriefEnabled);
        }

        /// <summary>
        /// Stores the search text in the shared filter and reapplies it.
        /// </summary>
        private void searchPanel_DoSearch(object sender, EventArgs e) {
            filter.SearchText = searchPanel.Text;
            FilterKommentare();
        }

        /// <summary>
        /// The deleted column and the filter switch follow the checked state of the button
        /// together.
        /// </summary>
        private void showDeletedStripButton_Click(object sender, EventArgs e) {
            geloeschtCol.Visible = filter.ShowDeleted = showDeletedStripButton.Checked;
            FilterKommentare();
        }

        /// <summary>
        /// Routes through the edit button, so its enabled state applies. PerformClick does nothing
        /// on a disabled item.
        /// </summary>
        private void kommentareGrid_MouseDoubleClick(object sender, MouseEventArgs e) {
            editStripButton.PerformClick();
        }

        /// <summary>
        /// Cancels an edit start on data rows when the edit permission is missing. Row 0 is the
        /// header and is skipped.
        /// </summary>
        private void kommentareGrid_StartEdit(object sender, RowColEventArgs e) {
            var kommentar = e.Row > 0 ? kommentareGrid.Rows[e.Row].DataSource as GliederungKontoKommentar : null;
            if (kommentar != null) {
                if (!CheckPermission(true)) {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Sorting rebuilds the rows, so cell styles and row heights are set again.
        /// </summary>
        private void kommentareGrid_AfterSort(object sender, SortColEventArgs e) {
            // Bei Reihenfolgeänderung Styles wieder setzen
            StyleKommentare(kommentareGrid);
        }

        /// <summary>
        /// Carries all comments of the current assignment kind over from the preceding entry in
        /// wjList, across all objects of that kind. Each comment is cloned, moved to the current
        /// year and Stichtag, and saved. Nothing happens on the first year. A failed load returns
        /// after its error dialog, and an empty result shows a message instead of saving.
        /// </summary>
        private void importAllMenuItem_Click(object sender, EventArgs e) {
            if (CurrentWirtschaftsjahr == null) { return; }

            var index = wjList.IndexOf(CurrentWirtschaftsjahr);
            if (index == 0) { return; }

            if (!CheckPermission(true)) { return; }

            HideDetails(true);

            var vorjahrsKommentare = LoadKommentare(wjList[index - 1]);
            if (vorjahrsKommentare == null) { return; }
            var kommentare = new List<GliederungKontoKommentar>();
            foreach (var kommentar in vorjahrsKommentare.EnumerateAllKommentare(currentZuordnung, DateTime.MinValue)) {
                // The clone keeps its original object assignment; only the year id and the
                // Stichtag are replaced. All clones are passed to SaveKommentare in one call.
                var neuKommentar = (GliederungKontoKommentar)kommentar.Clone(true);
                neuKommentar.WirtschaftsjahrId = CurrentWirtschaftsjahr.Id;
                neuKommentar.Stichtag = CurrentStichtag;

                kommentare.Add(neuKommentar);
            }

            if (kommentare.Count == 0) {
                MessageBox.Show(this, "Im Vorjahr wurden keine Kommentare für die Übernahme gefunden.", "Keine Kommentare gefunden", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Kommentare speichern
            SaveKommentare(kommentare.ToArray());

            MessageBox.Show(this, string.Format("Es wurden {0} Kommentar(e) erfolgreich aus dem Vorjahr übernommen.", kommentare.Count), "Übernahme abgeschlossen", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Same carry-over, limited to the comments of the current object in the prior year.
        /// </summary>
        private void importPosKtoMenuItem_Click(object sender, EventArgs e) {
            if (CurrentWirtschaftsjahr == null) { return; }

            var index = wjList.IndexOf(CurrentWirtschaftsjahr);
            if (index == 0) { return; }

            if (!CheckPermission(true)) { return; }

            HideDetails(true);

            var vorjahrsKommentare = LoadKommentare(wjList[index - 1]);
            if (vorjahrsKommentare == null) { return; }
            var kommentare = new List<GliederungKontoKommentar>();
            foreach (var kommentar in vorjahrsKommentare.EnumerateKommentare(currentZuordnung, currentObjektId, DateTime.MinValue)) {
                var neuKommentar = (GliederungKontoKommentar)kommentar.Clone(true);
                neuKommentar.WirtschaftsjahrId = CurrentWirtschaftsjahr.Id;
                neuKommentar.Stichtag = CurrentStichtag;

                kommentare.Add(neuKommentar);
            }

            if (kommentare.Count == 0) {
                MessageBox.Show(this, "Im Vorjahr wurden keine Kommentare für die Übernahme gefunden.", "Keine Kommentare gefunden", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Kommentare speichern
            SaveKommentare(kommentare.ToArray());

            MessageBox.Show(this, string.Format("Es wurden {0} Kommentar(e) erfolgreich aus dem Vorjahr übernommen.", kommentare.Count), "Übernahme abgeschlossen", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Changes only the editor font. The comment takes it on save, and only when it differs
        /// from the form font.
        /// </summary>
        private void schriftStripButton_Click(object sender, EventArgs e) {
            using (var dialog = new FontDialog()) {
                dialog.AllowScriptChange = false;
                dialog.FontMustExist = true;
                dialog.Font = editTextBox.Font;

                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    editTextBox.Font = dialog.Font;
                }
            }
        }

        /// <summary>
        /// Changes only the editor colour. As with the font, the comment takes it on save, and only
        /// when it differs from the form ForeColor.
        /// </summary>
        private void schriftfarbeStripButton_Click(object sender, EventArgs e) {
            using (var dialog = new ColorDialog()) {
                dialog.FullOpen = true;
                dialog.Color = editTextBox.ForeColor;

                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    editTextBox.ForeColor = dialog.Color;
                }
            }
        }

        /// <summary>
        /// Flips the Info-Brief state held in the button's display style.
        /// </summary>
        private void infoBriefStripButton_Click(object sender, EventArgs e) {
            EditingKommentarInfoBrief = !EditingKommentarInfoBrief;
        }

        /// <summary>
        /// Replaces the image with one drawn in the calculator dialog. An existing image must be
        /// confirmed for overwrite, and cancelling either dialog changes nothing. The bitmap is
        /// stored as PNG bytes, and the save button is clicked at once, so the rest of the pending
        /// editor changes are saved with it.
        /// </summary>
        private void rechenstreifenSplitButton_Click(object sender, EventArgs e) {
            if (EditingKommentarRechenstreifen != null && EditingKommentarRechenstreifen.Length != 0) {
                if (MessageBox.Show(this, "Möchten Sie einen neuen Tippstreifen erstellen und den bisherigen damit überschreiben?", "Tippstreifen überschreiben", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) { return; }
            }

            Bitmap bmp;
            using (var dialog = new RechenmaschineDialog(null)) {
                if (dialog.ShowDialog(this) != DialogResult.OK) { return; }

                bmp = dialog.Rechenstreifen;
            }

            using (var ms = new MemoryStream()) {
                bmp.Save(ms, ImageFormat.Png);
                EditingKommentarRechenstreifen = ms.ToArray();
            }

            detailsSaveButton.PerformClick();
        }

        /// <summary>
        /// Only clears the working copy. The comment loses its image when the editor is saved.
        /// </summary>
        private void rechenstreifenDelStripItem_Click(object sender, EventArgs e) {
            EditingKommentarRechenstreifen = null;
        }

        private void OnKommentareSaved() {
            KommentareSaved?.Invoke(this, new KommentareSavedEventArgs(currentZuordnung, currentObjektId));
        }

        // clean up any resources being used
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (infoBlockedPanel != null && !infoBlockedPanel.IsDisposed) {
                    infoBlockedPanel.Dispose();
                }
                infoBlockedPanel = null;

                if (management != null) {
                    management.KommentareSettingsChanged -= management_KommentareSettingsChanged;
                }
                management = null;
            }

            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private Vallalia.Common.Controls.ToolStripEx settingsToolStrip;
        private System.Windows.Forms.ToolStripButton reloadStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton newStripButton;
        private System.Windows.Forms.ToolStripButton editStripButton;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Vallalia.Common.Controls.ProfessionalFlexGrid kommentareGrid;
        private System.Windows.Forms.Button detailsSaveButton;
        private System.Windows.Forms.TextBox editTextBox;
        private Vallalia.Common.Controls.SearchPanel searchPanel;
        private System.Windows.Forms.ToolStripButton deleteStripButton;
        private Vallalia.Common.Controls.VisualStylePanel searchStylePanel;
        private System.Windows.Forms.Button detailsCancelButton;
        private System.Windows.Forms.BindingSource kommentareBindingSource;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripComboBox wjComboBox;
        private System.Windows.Forms.ToolStripTextBox stichtagTextBox;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private Vallalia.Common.Controls.ToolStripEx editToolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton copyStripButton;
        private System.Windows.Forms.ToolStripButton pasteStripButton;
        private Vallalia.Common.Controls.ProfessionalFlexGrid historyGrid;
        private TabControlWithoutTabs detailsTabControl;
        private System.Windows.Forms.TabPage editTabPage;
        private System.Windows.Forms.TabPage historyTabPage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton historyStripButton;
        private System.Windows.Forms.BindingSource historyBindingSource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripButton wjZurueckStripButton;
        private System.Windows.Forms.ToolStripButton wjVorStripButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private Vallalia.Common.Controls.ToolStripHeader toolStripHeader1;
        private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem historyMenuItem;
        private System.Windows.Forms.ContextMenuStrip historyContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem historyCopyMenuItem;
        private Vallalia.Common.Controls.ToolStripEx kommentarToolStrip;
        private System.Windows.Forms.ToolStripButton schriftStripButton;
        private System.Windows.Forms.ToolStripButton schriftfarbeStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripDropDownButton importStripButton;
        private Vallalia.Common.Controls.ToolStripHeader toolStripHeader2;
        private System.Windows.Forms.ToolStripMenuItem importAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importPosKtoMenuItem;
        private Vallalia.Common.Controls.VisualStylePanel detailsStylePanel;
        private Vallalia.Common.Controls.VisualStylePanel detailsButtonStylePanel;
        private System.Windows.Forms.ToolStripButton infoBriefStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton showDeletedStripButton;
        private System.Windows.Forms.ToolStripButton undeleteStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private Vallalia.Common.Controls.BoundGridColumnToolTip boundGridColumnToolTip;
        private System.Windows.Forms.SplitContainer rechenstreifenSplitContainer;
        private System.Windows.Forms.PictureBox rechenstreifenPictureBox;
        private Vallalia.Common.Controls.VisualStylePanel visualStylePanel1;
        private System.Windows.Forms.ToolStripSplitButton rechenstreifenSplitButton;
        private System.Windows.Forms.ToolStripMenuItem rechenstreifenNewStripItem;
        private System.Windows.Forms.ToolStripMenuItem rechenstreifenDelStripItem;
        private Vallalia.Common.Controls.Divider divider2;
        private Vallalia.Common.Controls.Divider divider1;
        private System.Windows.Forms.Panel rechenstreifenPanel;
        private System.Windows.Forms.CheckBox standardCheckBox;

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KommentareForm));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.settingsToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.reloadStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.wjZurueckStripButton = new System.Windows.Forms.ToolStripButton();
            this.wjComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.wjVorStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.stichtagTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.newStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.editStripButton = new System.Windows.Forms.ToolStripButton();
            this.deleteStripButton = new System.Windows.Forms.ToolStripButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.rechenstreifenSplitContainer = new System.Windows.Forms.SplitContainer();
            this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
            this.kommentareGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripHeader1 = new Vallalia.Common.Controls.ToolStripHeader();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.historyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kommentareBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.searchStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.searchPanel = new Vallalia.Common.Controls.SearchPanel();
            this.divider2 = new Vallalia.Common.Controls.Divider();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.rechenstreifenPanel = new System.Windows.Forms.Panel();
            this.rechenstreifenPictureBox = new System.Windows.Forms.PictureBox();
            this.detailsStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.detailsTabControl = new TabControlWithoutTabs();
            this.editTabPage = new System.Windows.Forms.TabPage();
            this.editTextBox = new System.Windows.Forms.TextBox();
            this.kommentarToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.infoBriefStripButton = new System.Windows.Forms.ToolStripButton();
            this.rechenstreifenSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.rechenstreifenNewStripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rechenstreifenDelStripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.schriftStripButton = new System.Windows.Forms.ToolStripButton();
            this.schriftfarbeStripButton = new System.Windows.Forms.ToolStripButton();
            this.historyTabPage = new System.Windows.Forms.TabPage();
            this.historyGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.historyContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.historyCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.historyBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.detailsButtonStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.standardCheckBox = new System.Windows.Forms.CheckBox();
            this.detailsSaveButton = new System.Windows.Forms.Button();
            this.detailsCancelButton = new System.Windows.Forms.Button();
            this.editToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.copyStripButton = new System.Windows.Forms.ToolStripButton();
            this.pasteStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.showDeletedStripButton = new System.Windows.Forms.ToolStripButton();
            this.undeleteStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.historyStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.importStripButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripHeader2 = new Vallalia.Common.Controls.ToolStripHeader();
            this.importPosKtoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.boundGridColumnToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(this.components);
            this.statusStrip.SuspendLayout();
            this.settingsToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rechenstreifenSplitContainer)).BeginInit();
            this.rechenstreifenSplitContainer.Panel1.SuspendLayout();
            this.rechenstreifenSplitContainer.Panel2.SuspendLayout();
            this.rechenstreifenSplitContainer.SuspendLayout();
            this.visualStylePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kommentareGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kommentareBindingSource)).BeginInit();
            this.searchStylePanel.SuspendLayout();
            this.rechenstreifenPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rechenstreifenPictureBox)).BeginInit();
            this.detailsStylePanel.SuspendLayout();
            this.detailsTabControl.SuspendLayout();
            this.editTabPage.SuspendLayout();
            this.kommentarToolStrip.SuspendLayout();
            this.historyTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyGrid)).BeginInit();
            this.historyContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyBindingSource)).BeginInit();
            this.detailsButtonStylePanel.SuspendLayout();
            this.editToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 440);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(534, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // settingsToolStrip
            // 
            this.settingsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.settingsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reloadStripButton,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.wjZurueckStripButton,
            this.wjComboBox,
            this.wjVorStripButton,
            this.toolStripLabel2,
            this.stichtagTextBox});
            this.settingsToolStrip.Location = new System.Drawing.Point(0, 0);
            this.settingsToolStrip.Name = "settingsToolStrip";
            this.settingsToolStrip.Padding = new System.Windows.Forms.Padding(0, 3, 1, 3);
            this.settingsToolStrip.Size = new System.Drawing.Size(534, 29);
            this.settingsToolStrip.TabIndex = 0;
            this.settingsToolStrip.Text = "toolStripEx1";
            // 
            // reloadStripButton
            // 
            this.reloadStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reloadStripButton.Image = Images.Refresh;
            this.reloadStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reloadStripButton.Name = "reloadStripButton";
            this.reloadStripButton.Size = new System.Drawing.Size(23, 20);
            this.reloadStripButton.Text = "Aktualisieren";
            this.reloadStripButton.ToolTipText = "Aktualisieren (F5)";
            this.reloadStripButton.Click += new System.EventHandler(this.reloadStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(89, 20);
            this.toolStripLabel1.Text = "Wirtschaftsjahr:";
            // 
            // wjZurueckStripButton
            // 
            this.wjZurueckStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.wjZurueckStripButton.Image = Images.DataContainer_MovePreviousHS;
            this.wjZurueckStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.wjZurueckStripButton.Name = "wjZurueckStripButton";
            this.wjZurueckStripButton.Size = new System.Drawing.Size(23, 20);
            this.wjZurueckStripButton.Text = "Wirtschaftsjahr zurück";
            this.wjZurueckStripButton.Click += new System.EventHandler(this.wjZurueckStripButton_Click);
            // 
            // wjComboBox
            // 
            this.wjComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wjComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.wjComboBox.Name = "wjComboBox";
            this.wjComboBox.Size = new System.Drawing.Size(135, 23);
            this.wjComboBox.SelectedIndexChanged += new System.EventHandler(this.wjComboBox_SelectedIndexChanged);
            // 
            // wjVorStripButton
            // 
            this.wjVorStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.wjVorStripButton.Image = Images.DataContainer_MoveNextHS;
            this.wjVorStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.wjVorStripButton.Name = "wjVorStripButton";
            this.wjVorStripButton.Size = new System.Drawing.Size(23, 20);
            this.wjVorStripButton.Text = "Wirtschaftsjahr vor";
            this.wjVorStripButton.Click += new System.EventHandler(this.wjVorStripButton_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(53, 20);
            this.toolStripLabel2.Text = "Stichtag:";
            // 
            // stichtagTextBox
            // 
            this.stichtagTextBox.Name = "stichtagTextBox";
            this.stichtagTextBox.Size = new System.Drawing.Size(70, 23);
            this.stichtagTextBox.Leave += new System.EventHandler(this.stichtagTextBox_Leave);
            this.stichtagTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.stichtagTextBox_KeyPress);
            // 
            // newStripButton
            // 
            this.newStripButton.Image = Images.kommentar;
            this.newStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newStripButton.Name = "newStripButton";
            this.newStripButton.Size = new System.Drawing.Size(137, 22);
            this.newStripButton.Text = "Kommentar erstellen";
            this.newStripButton.ToolTipText = "Kommentar erstellen";
            this.newStripButton.Click += new System.EventHandler(this.newStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // editStripButton
            // 
            this.editStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editStripButton.Image = Images.stift;
            this.editStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editStripButton.Name = "editStripButton";
            this.editStripButton.Size = new System.Drawing.Size(23, 22);
            this.editStripButton.Text = "Kommentar bearbeiten";
            this.editStripButton.ToolTipText = "Markierten Kommentar bearbeiten";
            this.editStripButton.Click += new System.EventHandler(this.editStripButton_Click);
            // 
            // deleteStripButton
            // 
            this.deleteStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteStripButton.Image = Images.DeleteHS;
            this.deleteStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteStripButton.Name = "deleteStripButton";
            this.deleteStripButton.Size = new System.Drawing.Size(23, 22);
            this.deleteStripButton.Text = "Kommentar(e) löschen";
            this.deleteStripButton.ToolTipText = "Markierte Kommentare löschen";
            this.deleteStripButton.Click += new System.EventHandler(this.deleteStripButton_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 54);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.rechenstreifenSplitContainer);
            this.splitContainer.Panel2.Controls.Add(this.detailsStylePanel);
            this.splitContainer.Panel2.Controls.Add(this.detailsButtonStylePanel);
            this.splitContainer.Size = new System.Drawing.Size(534, 371);
            this.splitContainer.SplitterDistance = 216;
            this.splitContainer.TabIndex = 2;
            // 
            // rechenstreifenSplitContainer
            // 
            this.rechenstreifenSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rechenstreifenSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.rechenstreifenSplitContainer.Name = "rechenstreifenSplitContainer";
            this.rechenstreifenSplitContainer.Panel1.Controls.Add(this.visualStylePanel1);
            this.rechenstreifenSplitContainer.Panel1.Controls.Add(this.searchStylePanel);
            this.rechenstreifenSplitContainer.Panel2.Controls.Add(this.divider2);
            this.rechenstreifenSplitContainer.Panel2.Controls.Add(this.divider1);
            this.rechenstreifenSplitContainer.Panel2.Controls.Add(this.rechenstreifenPanel);
            this.rechenstreifenSplitContainer.Size = new System.Drawing.Size(534, 216);
            this.rechenstreifenSplitContainer.SplitterDistance = 394;
            this.rechenstreifenSplitContainer.TabIndex = 0;
            // 
            // visualStylePanel1
            // 
            this.visualStylePanel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.visualStylePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.visualStylePanel1.Controls.Add(this.kommentareGrid);
            this.visualStylePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.visualStylePanel1.Location = new System.Drawing.Point(0, 0);
            this.visualStylePanel1.Name = "visualStylePanel1";
            this.visualStylePanel1.Size = new System.Drawing.Size(394, 195);
            this.visualStylePanel1.TabIndex = 0;
            // 
            // kommentareGrid
            // 
            this.kommentareGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kommentareGrid.AllowEditing = false;
            this.kommentareGrid.AutoGenerateColumns = false;
            this.kommentareGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.kommentareGrid.ColumnInfo = resources.GetString("kommentareGrid.ColumnInfo");
            this.kommentareGrid.ContextMenuStrip = this.contextMenuStrip;
            this.kommentareGrid.DataSource = this.kommentareBindingSource;
            this.kommentareGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kommentareGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kommentareGrid.ExtendLastCol = true;
            this.kommentareGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.kommentareGrid.Location = new System.Drawing.Point(0, 0);
            this.kommentareGrid.Name = "kommentareGrid";
            this.kommentareGrid.ReselectWithRightMouse = true;
            this.kommentareGrid.Rows.Count = 1;
            this.kommentareGrid.Rows.DefaultSize = 17;
            this.kommentareGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.kommentareGrid.Size = new System.Drawing.Size(393, 194);
            this.kommentareGrid.StyleInfo = resources.GetString("kommentareGrid.StyleInfo");
            this.kommentareGrid.TabIndex = 0;
            this.kommentareGrid.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.kommentareGrid_AfterSort);
            this.kommentareGrid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.kommentareGrid_StartEdit);
            this.kommentareGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.kommentareGrid_MouseDoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripHeader1,
            this.editMenuItem,
            this.deleteMenuItem,
            this.copyMenuItem,
            this.pasteMenuItem,
            this.toolStripSeparator6,
            this.historyMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(172, 142);
            // 
            // toolStripHeader1
            // 
            this.toolStripHeader1.Name = "toolStripHeader1";
            this.toolStripHeader1.Size = new System.Drawing.Size(171, 22);
            this.toolStripHeader1.Text = "Kommentar(e)...";
            // 
            // editMenuItem
            // 
            this.editMenuItem.Image = Images.stift;
            this.editMenuItem.Name = "editMenuItem";
            this.editMenuItem.Size = new System.Drawing.Size(171, 22);
            this.editMenuItem.Text = "bearbeiten";
            this.editMenuItem.Click += new System.EventHandler(this.editStripButton_Click);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Image = Images.DeleteHS;
            this.deleteMenuItem.Name = "deleteMenuItem";
            this.deleteMenuItem.Size = new System.Drawing.Size(171, 22);
            this.deleteMenuItem.Text = "löschen";
            this.deleteMenuItem.Click += new System.EventHandler(this.deleteStripButton_Click);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Image = Images.copy;
            this.copyMenuItem.Name = "copyMenuItem";
            this.copyMenuItem.ShortcutKeyDisplayString = "STRG+C";
            this.copyMenuItem.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
            this.copyMenuItem.Size = new System.Drawing.Size(171, 22);
            this.copyMenuItem.Text = "kopieren";
            this.copyMenuItem.Click += new System.EventHandler(this.copyStripButton_Click);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Image = Images.paste;
            this.pasteMenuItem.Name = "pasteMenuItem";
            this.pasteMenuItem.ShortcutKeyDisplayString = "STRG+V";
            this.pasteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control;
            this.pasteMenuItem.Size = new System.Drawing.Size(171, 22);
            this.pasteMenuItem.Text = "einfügen";
            this.pasteMenuItem.ToolTipText = "Kommentar(e) aus Zwischenablage einfügen";
            this.pasteMenuItem.Click += new System.EventHandler(this.pasteStripButton_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(168, 6);
            // 
            // historyMenuItem
            // 
            this.historyMenuItem.Image = Images.history;
            this.historyMenuItem.Name = "historyMenuItem";
            this.historyMenuItem.Size = new System.Drawing.Size(171, 22);
            this.historyMenuItem.Text = "Änderungshistorie";
            this.historyMenuItem.Click += new System.EventHandler(this.historyStripButton_Click);
            // 
            // kommentareBindingSource
            // 
            this.kommentareBindingSource.DataSource = typeof(GliederungKontoKommentar);
            this.kommentareBindingSource.PositionChanged += new System.EventHandler(this.kommentareBindingSource_PositionChanged);
            // 
            // searchStylePanel
            // 
            this.searchStylePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.searchStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.searchStylePanel.Controls.Add(this.searchPanel);
            this.searchStylePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.searchStylePanel.Location = new System.Drawing.Point(0, 195);
            this.searchStylePanel.Name = "searchStylePanel";
            this.searchStylePanel.Size = new System.Drawing.Size(394, 21);
            this.searchStylePanel.TabIndex = 1;
            // 
            // searchPanel
            // 
            this.searchPanel.BackColor = System.Drawing.SystemColors.Window;
            this.searchPanel.BorderColor = System.Drawing.SystemColors.Window;
            this.searchPanel.CueBanner = "Suche";
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchPanel.Location = new System.Drawing.Point(0, 0);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.SelectionStart = 0;
            this.searchPanel.Size = new System.Drawing.Size(393, 20);
            this.searchPanel.TabIndex = 0;
            this.searchPanel.DoSearch += new System.EventHandler(this.searchPanel_DoSearch);
            // 
            // divider2
            // 
            this.divider2.Dock = System.Windows.Forms.DockStyle.Left;
            this.divider2.Location = new System.Drawing.Point(0, 0);
            this.divider2.Name = "divider2";
            this.divider2.Orientation = Vallalia.Common.Controls.DividerOrientation.Vertical;
            this.divider2.Size = new System.Drawing.Size(1, 215);
            this.divider2.TabIndex = 0;
            // 
            // divider1
            // 
            this.divider1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.divider1.Location = new System.Drawing.Point(0, 215);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(136, 1);
            this.divider1.TabIndex = 0;
            // 
            // rechenstreifenPanel
            // 
            this.rechenstreifenPanel.AutoScroll = true;
            this.rechenstreifenPanel.BackColor = System.Drawing.SystemColors.Window;
            this.rechenstreifenPanel.Controls.Add(this.rechenstreifenPictureBox);
            this.rechenstreifenPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rechenstreifenPanel.Location = new System.Drawing.Point(0, 0);
            this.rechenstreifenPanel.Name = "rechenstreifenPanel";
            this.rechenstreifenPanel.Size = new System.Drawing.Size(136, 216);
            this.rechenstreifenPanel.TabIndex = 0;
            // 
            // rechenstreifenPictureBox
            // 
            this.rechenstreifenPictureBox.Location = new System.Drawing.Point(0, 0);
            this.rechenstreifenPictureBox.Name = "rechenstreifenPictureBox";
            this.rechenstreifenPictureBox.Size = new System.Drawing.Size(136, 216);
            this.rechenstreifenPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.rechenstreifenPictureBox.TabIndex = 0;
            this.rechenstreifenPictureBox.TabStop = false;
            // 
            // detailsStylePanel
            // 
            this.detailsStylePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Top;
            this.detailsStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.detailsStylePanel.Controls.Add(this.detailsTabControl);
            this.detailsStylePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsStylePanel.Location = new System.Drawing.Point(0, 0);
            this.detailsStylePanel.Name = "detailsStylePanel";
            this.detailsStylePanel.Size = new System.Drawing.Size(534, 120);
            this.detailsStylePanel.TabIndex = 0;
            // 
            // detailsTabControl
            // 
            this.detailsTabControl.Controls.Add(this.editTabPage);
            this.detailsTabControl.Controls.Add(this.historyTabPage);
            this.detailsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsTabControl.Location = new System.Drawing.Point(0, 1);
            this.detailsTabControl.Name = "detailsTabControl";
            this.detailsTabControl.SelectedIndex = 0;
            this.detailsTabControl.Size = new System.Drawing.Size(534, 119);
            this.detailsTabControl.TabIndex = 0;
            // 
            // editTabPage
            // 
            this.editTabPage.Controls.Add(this.editTextBox);
            this.editTabPage.Controls.Add(this.kommentarToolStrip);
            this.editTabPage.Location = new System.Drawing.Point(4, 22);
            this.editTabPage.Name = "editTabPage";
            this.editTabPage.Size = new System.Drawing.Size(526, 93);
            this.editTabPage.TabIndex = 0;
            this.editTabPage.Text = "Edit";
            this.editTabPage.UseVisualStyleBackColor = true;
            // 
            // editTextBox
            // 
            this.editTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.editTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editTextBox.Location = new System.Drawing.Point(0, 25);
            this.editTextBox.Multiline = true;
            this.editTextBox.Name = "editTextBox";
            this.editTextBox.Size = new System.Drawing.Size(526, 68);
            this.editTextBox.TabIndex = 1;
            // 
            // kommentarToolStrip
            // 
            this.kommentarToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.kommentarToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.infoBriefStripButton,
            this.rechenstreifenSplitButton,
            this.toolStripSeparator7,
            this.schriftStripButton,
            this.schriftfarbeStripButton});
            this.kommentarToolStrip.Location = new System.Drawing.Point(0, 0);
            this.kommentarToolStrip.Name = "kommentarToolStrip";
            this.kommentarToolStrip.Size = new System.Drawing.Size(526, 25);
            this.kommentarToolStrip.TabIndex = 0;
            this.kommentarToolStrip.Text = "toolStripEx1";
            // 
            // infoBriefStripButton
            // 
            this.infoBriefStripButton.Image = Images.infobrief;
            this.infoBriefStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.infoBriefStripButton.Name = "infoBriefStripButton";
            this.infoBriefStripButton.Size = new System.Drawing.Size(77, 22);
            this.infoBriefStripButton.Text = "Info-Brief";
            this.infoBriefStripButton.ToolTipText = "Kommentar für Info-Brief kennzeichnen";
            this.infoBriefStripButton.Click += new System.EventHandler(this.infoBriefStripButton_Click);
            // 
            // rechenstreifenSplitButton
            // 
            this.rechenstreifenSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rechenstreifenNewStripItem,
            this.rechenstreifenDelStripItem});
            this.rechenstreifenSplitButton.Image = Images.CalculatorHS;
            this.rechenstreifenSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rechenstreifenSplitButton.Name = "rechenstreifenSplitButton";
            this.rechenstreifenSplitButton.Size = new System.Drawing.Size(102, 22);
            this.rechenstreifenSplitButton.Text = "Tippstreifen";
            this.rechenstreifenSplitButton.ButtonClick += new System.EventHandler(this.rechenstreifenSplitButton_Click);
            // 
            // rechenstreifenNewStripItem
            // 
            this.rechenstreifenNewStripItem.Name = "rechenstreifenNewStripItem";
            this.rechenstreifenNewStripItem.Size = new System.Drawing.Size(127, 22);
            this.rechenstreifenNewStripItem.Text = "...erstellen";
            this.rechenstreifenNewStripItem.Click += new System.EventHandler(this.rechenstreifenSplitButton_Click);
            // 
            // rechenstreifenDelStripItem
            // 
            this.rechenstreifenDelStripItem.Image = Images.DeleteHS;
            this.rechenstreifenDelStripItem.Name = "rechenstreifenDelStripItem";
            this.rechenstreifenDelStripItem.Size = new System.Drawing.Size(127, 22);
            this.rechenstreifenDelStripItem.Text = "...löschen";
            this.rechenstreifenDelStripItem.Click += new System.EventHandler(this.rechenstreifenDelStripItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // schriftStripButton
            // 
            this.schriftStripButton.Image = Images.FontDialogHS;
            this.schriftStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.schriftStripButton.Name = "schriftStripButton";
            this.schriftStripButton.Size = new System.Drawing.Size(61, 22);
            this.schriftStripButton.Text = "Schrift";
            this.schriftStripButton.ToolTipText = "Schrift des Kommentars";
            this.schriftStripButton.Click += new System.EventHandler(this.schriftStripButton_Click);
            // 
            // schriftfarbeStripButton
            // 
            this.schriftfarbeStripButton.Image = Images.Color_fontHS;
            this.schriftfarbeStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.schriftfarbeStripButton.Name = "schriftfarbeStripButton";
            this.schriftfarbeStripButton.Size = new System.Drawing.Size(88, 22);
            this.schriftfarbeStripButton.Text = "Schriftfarbe";
            this.schriftfarbeStripButton.ToolTipText = "Schriftfarbe des Kommentars";
            this.schriftfarbeStripButton.Click += new System.EventHandler(this.schriftfarbeStripButton_Click);
            // 
            // historyTabPage
            // 
            this.historyTabPage.Controls.Add(this.historyGrid);
            this.historyTabPage.Location = new System.Drawing.Point(4, 22);
            this.historyTabPage.Name = "historyTabPage";
            this.historyTabPage.Size = new System.Drawing.Size(526, 93);
            this.historyTabPage.TabIndex = 1;
            this.historyTabPage.Text = "History";
            this.historyTabPage.UseVisualStyleBackColor = true;
            // 
            // historyGrid
            // 
            this.historyGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.historyGrid.AllowEditing = false;
            this.historyGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.historyGrid.AutoGenerateColumns = false;
            this.historyGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.historyGrid.ColumnInfo = resources.GetString("historyGrid.ColumnInfo");
            this.historyGrid.ContextMenuStrip = this.historyContextMenuStrip;
            this.historyGrid.DataSource = this.historyBindingSource;
            this.historyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.historyGrid.ExtendLastCol = true;
            this.historyGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.historyGrid.Location = new System.Drawing.Point(0, 0);
            this.historyGrid.Name = "historyGrid";
            this.historyGrid.ReselectWithRightMouse = true;
            this.historyGrid.Rows.Count = 1;
            this.historyGrid.Rows.DefaultSize = 17;
            this.historyGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.historyGrid.Size = new System.Drawing.Size(526, 93);
            this.historyGrid.StyleInfo = resources.GetString("historyGrid.StyleInfo");
            this.historyGrid.TabIndex = 0;
            // 
            // historyContextMenuStrip
            // 
            this.historyContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.historyCopyMenuItem});
            this.historyContextMenuStrip.Name = "historyContextMenuStrip";
            this.historyContextMenuStrip.Size = new System.Drawing.Size(266, 26);
            this.historyContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.historyContextMenuStrip_Opening);
            // 
            // historyCopyMenuItem
            // 
            this.historyCopyMenuItem.Image = Images.copy;
            this.historyCopyMenuItem.Name = "historyCopyMenuItem";
            this.historyCopyMenuItem.ShortcutKeyDisplayString = "STRG+C";
            this.historyCopyMenuItem.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
            this.historyCopyMenuItem.Size = new System.Drawing.Size(265, 22);
            this.historyCopyMenuItem.Text = "Historieneinträge kopieren";
            this.historyCopyMenuItem.Click += new System.EventHandler(this.copyStripButton_Click);
            // 
            // historyBindingSource
            // 
            this.historyBindingSource.DataSource = typeof(GliederungKontoKommentar);
            // 
            // detailsButtonStylePanel
            // 
            this.detailsButtonStylePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top;
            this.detailsButtonStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.detailsButtonStylePanel.Controls.Add(this.standardCheckBox);
            this.detailsButtonStylePanel.Controls.Add(this.detailsSaveButton);
            this.detailsButtonStylePanel.Controls.Add(this.detailsCancelButton);
            this.detailsButtonStylePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.detailsButtonStylePanel.Location = new System.Drawing.Point(0, 120);
            this.detailsButtonStylePanel.Name = "detailsButtonStylePanel";
            this.detailsButtonStylePanel.Size = new System.Drawing.Size(534, 31);
            this.detailsButtonStylePanel.TabIndex = 0;
            // 
            // standardCheckBox
            // 
            this.standardCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.standardCheckBox.AutoEllipsis = true;
            this.standardCheckBox.Location = new System.Drawing.Point(3, 4);
            this.standardCheckBox.Name = "standardCheckBox";
            this.standardCheckBox.Size = new System.Drawing.Size(366, 23);
            this.standardCheckBox.TabIndex = 0;
            this.standardCheckBox.Text = "Schrift und Schriftfarbe als Standard für diesen Mandanten und Benutzer vorbelegen";
            this.standardCheckBox.UseVisualStyleBackColor = true;
            // 
            // detailsSaveButton
            // 
            this.detailsSaveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.detailsSaveButton.Location = new System.Drawing.Point(375, 4);
            this.detailsSaveButton.Name = "detailsSaveButton";
            this.detailsSaveButton.Size = new System.Drawing.Size(75, 23);
            this.detailsSaveButton.TabIndex = 1;
            this.detailsSaveButton.Text = "&Speichern";
            this.detailsSaveButton.UseVisualStyleBackColor = true;
            this.detailsSaveButton.Click += new System.EventHandler(this.detailsSaveButton_Click);
            // 
            // detailsCancelButton
            // 
            this.detailsCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.detailsCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.detailsCancelButton.Location = new System.Drawing.Point(456, 4);
            this.detailsCancelButton.Name = "detailsCancelButton";
            this.detailsCancelButton.Size = new System.Drawing.Size(75, 23);
            this.detailsCancelButton.TabIndex = 2;
            this.detailsCancelButton.Text = "Abbre&chen";
            this.detailsCancelButton.UseVisualStyleBackColor = true;
            this.detailsCancelButton.Click += new System.EventHandler(this.detailsCancelButton_Click);
            // 
            // editToolStrip
            // 
            this.editToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.editToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newStripButton,
            this.toolStripSeparator2,
            this.editStripButton,
            this.deleteStripButton,
            this.toolStripSeparator3,
            this.copyStripButton,
            this.pasteStripButton,
            this.toolStripSeparator4,
            this.showDeletedStripButton,
            this.undeleteStripButton,
            this.toolStripSeparator8,
            this.historyStripButton,
            this.toolStripSeparator5,
            this.importStripButton});
            this.editToolStrip.Location = new System.Drawing.Point(0, 29);
            this.editToolStrip.Name = "editToolStrip";
            this.editToolStrip.Size = new System.Drawing.Size(534, 25);
            this.editToolStrip.TabIndex = 1;
            this.editToolStrip.Text = "toolStripEx1";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // copyStripButton
            // 
            this.copyStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyStripButton.Image = Images.copy;
            this.copyStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyStripButton.Name = "copyStripButton";
            this.copyStripButton.Size = new System.Drawing.Size(23, 22);
            this.copyStripButton.Text = "Kommentar(e) kopieren";
            this.copyStripButton.ToolTipText = "Markierte Kommentare kopieren (STRG+C)";
            this.copyStripButton.Click += new System.EventHandler(this.copyStripButton_Click);
            // 
            // pasteStripButton
            // 
            this.pasteStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pasteStripButton.Image = Images.paste;
            this.pasteStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteStripButton.Name = "pasteStripButton";
            this.pasteStripButton.Size = new System.Drawing.Size(23, 22);
            this.pasteStripButton.Text = "Kommentar(e) einfügen";
            this.pasteStripButton.ToolTipText = "Kommentar(e) aus Zwischenablage einfügen (STRG+V)";
            this.pasteStripButton.Click += new System.EventHandler(this.pasteStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // showDeletedStripButton
            // 
            this.showDeletedStripButton.CheckOnClick = true;
            this.showDeletedStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showDeletedStripButton.Image = Images.ShowDeleted2;
            this.showDeletedStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showDeletedStripButton.Name = "showDeletedStripButton";
            this.showDeletedStripButton.Size = new System.Drawing.Size(23, 22);
            this.showDeletedStripButton.Text = "Gelöschte";
            this.showDeletedStripButton.ToolTipText = "Gelöschte Kommentare anzeigen";
            this.showDeletedStripButton.Visible = false;
            this.showDeletedStripButton.Click += new System.EventHandler(this.showDeletedStripButton_Click);
            // 
            // undeleteStripButton
            // 
            this.undeleteStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.undeleteStripButton.Image = Images.Edit_UndoHS;
            this.undeleteStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.undeleteStripButton.Name = "undeleteStripButton";
            this.undeleteStripButton.Size = new System.Drawing.Size(23, 22);
            this.undeleteStripButton.Text = "Wiederherstellen";
            this.undeleteStripButton.ToolTipText = "Markierte Kommentare wiederherstellen";
            this.undeleteStripButton.Visible = false;
            this.undeleteStripButton.Click += new System.EventHandler(this.undeleteStripButton_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator8.Visible = false;
            // 
            // historyStripButton
            // 
            this.historyStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.historyStripButton.Image = Images.history;
            this.historyStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.historyStripButton.Name = "historyStripButton";
            this.historyStripButton.Size = new System.Drawing.Size(23, 22);
            this.historyStripButton.Text = "Änderungshistorie";
            this.historyStripButton.ToolTipText = "Änderungshistorie des markierten Kommentars";
            this.historyStripButton.Click += new System.EventHandler(this.historyStripButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // importStripButton
            // 
            this.importStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.importStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripHeader2,
            this.importPosKtoMenuItem,
            this.importAllMenuItem});
            this.importStripButton.Image = Images.ArrowCurve_Blue;
            this.importStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.importStripButton.Name = "importStripButton";
            this.importStripButton.Size = new System.Drawing.Size(29, 22);
            this.importStripButton.Text = "Übernahme aus Vorjahr";
            this.importStripButton.ToolTipText = "Übernahme aus Vorjahr";
            // 
            // toolStripHeader2
            // 
            this.toolStripHeader2.Name = "toolStripHeader2";
            this.toolStripHeader2.Size = new System.Drawing.Size(223, 22);
            this.toolStripHeader2.Text = "Übernahme aus Vorjahr:";
            // 
            // importPosKtoMenuItem
            // 
            this.importPosKtoMenuItem.Image = Images.ArrowCurve_Blue;
            this.importPosKtoMenuItem.Name = "importPosKtoMenuItem";
            this.importPosKtoMenuItem.Size = new System.Drawing.Size(223, 22);
            this.importPosKtoMenuItem.Text = "Kommentare dieser Position";
            this.importPosKtoMenuItem.Click += new System.EventHandler(this.importPosKtoMenuItem_Click);
            // 
            // importAllMenuItem
            // 
            this.importAllMenuItem.Image = Images.ArrowCurve_Blue;
            this.importAllMenuItem.Name = "importAllMenuItem";
            this.importAllMenuItem.Size = new System.Drawing.Size(223, 22);
            this.importAllMenuItem.Text = "aller Kommentare";
            this.importAllMenuItem.Click += new System.EventHandler(this.importAllMenuItem_Click);
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 425);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(534, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "* Wirtschaftsjahr und Stichtag aus Einstellungen";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KommentareForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.detailsCancelButton;
            this.ClientSize = new System.Drawing.Size(534, 462);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.editToolStrip);
            this.Controls.Add(this.settingsToolStrip);
            this.Controls.Add(this.statusStrip);
            this.MinimumSize = new System.Drawing.Size(550, 500);
            this.Name = "KommentareForm";
            this.ShowInTaskbar = false;
            this.Text = "Kommentare...";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.settingsToolStrip.ResumeLayout(false);
            this.settingsToolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.rechenstreifenSplitContainer.Panel1.ResumeLayout(false);
            this.rechenstreifenSplitContainer.Panel2.ResumeLayout(false);
            this.rechenstreifenSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rechenstreifenSplitContainer)).EndInit();
            this.rechenstreifenSplitContainer.ResumeLayout(false);
            this.visualStylePanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kommentareGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kommentareBindingSource)).EndInit();
            this.searchStylePanel.ResumeLayout(false);
            this.rechenstreifenPanel.ResumeLayout(false);
            this.rechenstreifenPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rechenstreifenPictureBox)).EndInit();
            this.detailsStylePanel.ResumeLayout(false);
            this.detailsTabControl.ResumeLayout(false);
            this.editTabPage.ResumeLayout(false);
            this.editTabPage.PerformLayout();
            this.kommentarToolStrip.ResumeLayout(false);
            this.kommentarToolStrip.PerformLayout();
            this.historyTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.historyGrid)).EndInit();
            this.historyContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.historyBindingSource)).EndInit();
            this.detailsButtonStylePanel.ResumeLayout(false);
            this.editToolStrip.ResumeLayout(false);
            this.editToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Key of styleDict. Two keys are equal when both the font string and the colour match.
        /// </summary>
        private struct StyleKey : IEquatable<StyleKey> {
            private readonly string font;
            private readonly Color foreColor;

            public StyleKey(string font, Color foreColor) {
                this.font = font;
                this.foreColor = foreColor;
            }

            public bool Equals(StyleKey other) {
                return font == other.font && foreColor == other.foreColor;
            }
        }

        /// <summary>
        /// Identifies the object whose comments were saved, using the assignment that was current
        /// at save time.
        /// </summary>
        public sealed class KommentareSavedEventArgs : EventArgs {
            public KommentareSavedEventArgs(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId) {
                Zuordnung = zuordnung;
                ZuordnungObjektId = zuordnungObjektId;
            }

            public GliederungKontoKommentar.ReweKommentarZuordnung Zuordnung {
                get; private set;
            }

            public long ZuordnungObjektId {
                get; private set;
            }
        }

        /// <summary>
        /// Row filter for the comment list. A deleted comment is hidden unless ShowDeleted is set,
        /// and with search text only comments whose text contains it, ignoring case, pass. An empty
        /// search text lets every non-hidden comment through.
        /// </summary>
        private sealed class KommentarFilter : BindingListView<GliederungKontoKommentar>.ICustomFilter {
            public string SearchText {
                get; set;
            }

            public bool ShowDeleted {
                get; set;
            }

            public string Description {
                get { return string.Empty; }
            }

            public bool Include(GliederungKontoKommentar item) {
                // nur nicht gelöschte
                if (!ShowDeleted && item.Geloescht) { return false; }

                // Filtertext
                if (!string.IsNullOrEmpty(SearchText) && item.Kommentar.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) == -1) { return false; }

                return true;
            }
        }

        /// <summary>
        /// Mit diesem TabControl ist es möglich die Reiter komplett auszublenden, sodass nur die Selektierte gezeigt wird
        /// </summary>
        private sealed class TabControlWithoutTabs : TabControl {
            /// <summary>
            /// TabControl whose page fills its whole area at run time, so the tab headers are never
            /// visible and pages change only through SelectedTab in code. Multiline stays off, as
            /// the existing comment requires.
            /// </summary>
            public TabControlWithoutTabs() {
                // Multiline unbedingt ausschalten weil sonst Fehler auftritt sobald man auf das TabControl danach klickt
                // Vermutlich Bug in .net.Framework
                this.Multiline = false;
            }

            // noticed there's a space between my tab pages and their parent
            // this little fellow makes the child fill the entire form.
            public override Rectangle DisplayRectangle {
                get {
                    //in designmode the tabpages both display
                    if (!DesignMode) {
                        // Outside the designer the display area is the full control size, which
                        // pushes the headers out of view.
                        return new Rectangle(0, 0, Width, Height);
                    } else {
                        return base.DisplayRectangle;
                    }
                }
            }

            protected override bool ProcessDialogKey(Keys keyData) {
                // Swallows every key combination containing both Tab and Control, Ctrl+Shift+Tab
                // included, so the user cannot switch between the edit and history pages.
                if ((keyData & (Keys.Tab | Keys.Control)) == (Keys.Tab | Keys.Control)) {
                    return true;
                } else {
                    return base.ProcessDialogKey(keyData);
                }
            }
        }

        /// <summary>
        /// None means the detail panel is collapsed. ProcessCmdKey, ShowDetails and HideDetails
        /// switch on this value.
        /// </summary>
        private enum DetailMode {
            None, Editing, History
        }

        /// <summary>
        /// Translucent overlay covering its parent form. It paints a snapshot of the controls
        /// beneath with a white veil, and keeps itself sized to the parent through the parent's
        /// Resize event, which Dispose unhooks.
        /// </summary>
        private sealed class InfoBlockedPanel : Panel {
            private readonly Label infoLb;
            private Bitmap bmp;
            private Control parent;

            internal InfoBlockedPanel(Control parent) {
                this.parent = parent ?? throw new ArgumentNullException(nameof(parent));
                parent.Resize += parent_Resize;

                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.ResizeRedraw, true);

                SetStyle(ControlStyles.SupportsTransparentBackColor, true);


                // The message box sits docked at the top, 50 pixels high, inside the overlay.
                var borderPanel = new VisualStylePanel { BorderStyle = BorderStyle.FixedSingle, Anchor = AnchorStyles.None, BackColor = SystemColors.Control, Dock = DockStyle.Top, Size = new Size(200, 50) };
                Controls.Add(borderPanel);
                infoLb = new Label { Dock = DockStyle.Fill, AutoSize = false, TextAlign = ContentAlignment.MiddleCenter };
                borderPanel.Controls.Add(infoLb);
            }

            public string TextInfo {
                get { return infoLb.Text; }
                set { infoLb.Text = value; }
            }

            public void DoResize() {
                // Covers the parent's whole client area. Because this places the overlay at the
                // client origin, parent coordinates and overlay coordinates are the same when
                // painting.
                Top = parent.ClientRectangle.Top;
                Left = parent.ClientRectangle.Left;
                Width = parent.ClientRectangle.Width;
                Height = parent.ClientRectangle.Height;
            }

            protected override void OnPaintBackground(PaintEventArgs e) {
                base.OnPaintBackground(e);
                if (IsDisposed || Parent == null) { return; }

                if (Width > 0 && Height > 0) {
                    // The snapshot is built once and reused until ClearScreen drops it after a
                    // resize or by CheckBlocking.
                    if (bmp == null) {
                        // Workaround weil SearchPanel den Debug UI nicht zulässt
                        bmp = new Bitmap(Width, Height);
                        foreach (Control c in Parent.Controls) {
                            if (c is InfoBlockedPanel) { continue; }
                            if (!c.Visible) { continue; }
                            // Only visible siblings under the overlay are captured. Other overlays
                            // and the overlay itself are skipped.
                            if (!c.Bounds.IntersectsWith(Bounds) || c == this) { continue; }

                            // The intersection is in parent coordinates. Since DoResize puts the
                            // overlay at the origin, this is also the target area in the bitmap.
                            var grabRectangle = Rectangle.Intersect(Bounds, c.Bounds);

                            c.DrawToBitmap(bmp, grabRectangle);
                        }

                        using (var g = Graphics.FromImage(bmp)) {
                            // A white brush with alpha 100 of 255 lightens the captured controls,
                            // so the form reads as inactive.
                            using (var br = new SolidBrush(Color.FromArgb(100, Color.White))) {
                                g.FillRectangle(br, Bounds);
                            }
                            g.Flush();
                        }
                    }

                    e.Graphics.DrawImage(bmp, 0, 0);
                }
            }

            /// <summary>
            /// A size change makes the old snapshot invalid, so it is dropped and a repaint is
            /// requested.
            /// </summary>
            protected override void OnResize(EventArgs eventargs) {
                base.OnResize(eventargs);
                if (bmp != null) {
                    ClearScreen();
                    Invalidate();
                }
            }

            /// <summary>
            /// Disposes the bitmap and sets it to null, so the next paint builds a fresh one.
            /// Calling it again is harmless.
            /// </summary>
            internal void ClearScreen() {
                if (bmp != null) {
                    bmp.Dispose();
                    bmp = null;
                }
            }

            /// <summary>
            /// Unhooks the parent's Resize event, so the parent no longer refers to a disposed
            /// overlay.
            /// </summary>
            protected override void Dispose(bool disposing) {
                if (disposing) {
                    ClearScreen();
                    if (parent != null) {
                        parent.Resize -= parent_Resize;
                    }
                    parent = null;
                }

                base.Dispose(disposing);
            }

            private void parent_Resize(object sender, EventArgs e) {
                DoResize();
            }
        }
    }
}
