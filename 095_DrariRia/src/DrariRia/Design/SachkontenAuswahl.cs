/*
 * Lets the user pick accounts from a grid, one or many, optionally narrowed to a set of account
 * functions. The constructor only stores its arguments. OnShown parses the semicolon-separated
 * preselection, loads or imports the accounts through a ManagerPool and wraps each one in a
 * SachkontenAuswahlHelper. It then binds the shared _auswahlList to the grid and applies the
 * function filter. The search box, the "all accounts" checkbox and F5 replace that list's
 * FilterHelper. Once the dialog closes, Selection and SelectedSachkonten read the Selected flags
 * back from the same list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Rechnungswesen;

namespace DrariRia.Design
{
    /// <summary>
    /// Multi Selection fuer Kontenauswahl.
    /// Nicht ueber den allgemeinen Stammdatendialog, wegen der einfachen
    /// Usage und des internen Datenaufbaus.
    /// </summary>
    internal sealed class SachkontenAuswahl : Form
    {
        /// <summary>
        /// Interne Klasse fuer die Anzeige der Kontoinformationen im
        /// Auswahlbildschirm.
        /// </summary>
        internal class SachkontenAuswahlHelper
        {
            /// <summary>
            /// Number and description are resolved once in the constructor for the given chart
            /// number, so later changes to KontenplanNr or Sk do not update them.
            /// </summary>
            private readonly string _kontonummer;
            private readonly string _kontobezeichnung;

            public SachkontenAuswahlHelper(Sachkonto sk, long kontenplan, bool selected)
            {
                this.Selected = selected;
                this.KontenplanNr = kontenplan;
                this.Sk = sk;
                _kontonummer = this.Sk.GetKontonummer(this.KontenplanNr);
                _kontobezeichnung = this.Sk.GetKontoBezeichnungFibu(this.KontenplanNr, false);
            }

            public bool Selected { get; set; }
            public string Kontoindex { get { return Sk.Nummer; } }
            public String Kontonummer { get { return _kontonummer; } }
            /// <summary>
            /// A number that is empty or not an Int32 yields 0, because TryParse leaves k at 0 on
            /// failure; CreateDataMap then shows that 0 as an empty cell.
            /// </summary>
            public Int32 KontonummerInt { get { Int32 k; Int32.TryParse(Kontonummer, out k); return k; } }
            public String Kontobezeichnung { get { return _kontobezeichnung; } }
            public Int64 KontenplanNr { get; set; }
            public Sachkonto Sk { get; set; }
        }

        #region Fields

        private readonly String _laufwerk;
        private readonly Int64 _kontenplanNr;
        /// <summary>
        /// Single list shared by the grid binding, all filters, the selection handlers and both
        /// result properties.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<SachkontenAuswahlHelper> _auswahlList;
        /// <summary>
        /// Trimmed account indices from _preSelection; LoadSachkonten marks a helper selected when
        /// Sk.Nummer matches one of them exactly.
        /// </summary>
        private readonly List<string> _preSelectionList;
        private readonly String _preSelection;
        /// <summary>
        /// Grid column index of the "Selected" column, which kontenGrid_AfterEdit uses to react
        /// only to edits of that column.
        /// </summary>
        private readonly Int32 _colSelected;
        private readonly Int64 _mdId;
        /// <summary>
        /// Either supplied by the caller or, when null, loaded by LoadSachkonten; it is sorted in
        /// place when the chart exists.
        /// </summary>
        private Sachkonten _sachkonten;
        private FilterHelper _filterHelper;
        private readonly Boolean _multiSelection;
        private readonly List<Kontenfunktionen> _filterKontenfunktionen;

        private System.ComponentModel.IContainer components;
        private Vallalia.Common.Controls.ProfessionalFlexGrid kontenGrid;
        private Button cancelBn;
        private Button okBn;
        private BindingSource sachkontenBindingSource;
        private Button noBn;
        private TextBox kontenTxt;
        private Label kontenLb;
        private CheckBox alleKontenCheckBox;
        private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;

        #endregion


        #region Constructor

        /// <summary>
        /// No preselection, no preloaded accounts, single selection and no function filter.
        /// </summary>
        public SachkontenAuswahl(String laufwerk, Int64 mdId, Int64 kontenplanNr)
            : this(laufwerk, mdId, kontenplanNr, String.Empty, null, false, null)
        {
        }

        public SachkontenAuswahl(String laufwerk, Int64 mdId, Int64 kontenplanNr, String preSelection, Sachkonten sachkonten, Boolean multiSelection, IEnumerable<Kontenfunktionen> filterKontenfunktionen)
        {
            InitializeComponent();
            this.BackColor = VallaliaColorTable.StammBackColor;
            Font = SystemFonts.MessageBoxFont;

            _laufwerk = laufwerk;
            if (mdId < 1) throw new ArgumentException("Die MandantenId ist ungültig.");
            _mdId = mdId;
            _kontenplanNr = kontenplanNr;
            _preSelection = preSelection;
            _auswahlList = new Vallalia.ComponentModel.BindingListView<SachkontenAuswahlHelper>();
            _preSelectionList = new List<string>();
            _sachkonten = sachkonten;
            _multiSelection = multiSelection;
            // A null filter becomes an empty list; a copy is taken so the caller's collection does
            // not affect later filtering.
            _filterKontenfunktionen = filterKontenfunktionen == null ? new List<Kontenfunktionen>() : new List<Kontenfunktionen>(filterKontenfunktionen);

            // Requires the column layout from resources to contain a column named "Selected";
            // otherwise the cast yields null and reading Index throws.
            _colSelected = (kontenGrid.Cols["Selected"] as C1.Win.C1FlexGrid.RowCol).Index;

            // The designer leaves the checkbox checked and disabled, so it stays inert without a
            // function filter; unchecking it here fires alleKontenCheckBox_CheckedChanged, which
            // filters the still-empty list.
            if (_filterKontenfunktionen.Count > 0)
            {
                alleKontenCheckBox.Enabled = true;
                alleKontenCheckBox.Checked = false;
            }

            CreateDataMap();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Komma bzw. Strichpunkt-separierte Liste mit den gewaehlten Konten.
        /// </summary>
        public String Selection
        {
            // Joins the Kontoindex of each selected helper in list order; for selected A, B, C it
            // builds "A", then "A;B;", then "A;B;C;". The trailing ";" is cut, giving "A;B;C".
            // Returns an empty string when nothing is selected.
            get
            {
                String retVal = String.Empty;
                foreach (SachkontenAuswahlHelper sah in _auswahlList)
                {
                    if (sah.Selected)
                    {
                        if (String.IsNullOrEmpty(retVal)) retVal = sah.Kontoindex;
                        else
                        {
                            if (retVal.Substring(retVal.Length - 1, 1) != ";") retVal += ";";
                            retVal += String.Format("{0};", sah.Kontoindex);
                        }
                    }
                }
                if (retVal.Length > 0 && retVal.Substring(retVal.Length - 1, 1) == ";") retVal = retVal.Substring(0, retVal.Length - 1);
                return retVal;
            }
        }

        /// <summary>
        /// Returns the selected accounts in list order; the result is an empty list when none are
        /// selected.
        /// </summary>
        public List<Sachkonto> SelectedSachkonten
        {
            get
            {
                List<Sachkonto> sachkonten = new List<Sachkonto>();
                foreach (SachkontenAuswahlHelper sah in _auswahlList)
                {
                    if (sah.Selected)
                        sachkonten.Add(sah.Sk);
                }
                return sachkonten;
            }
        }
        #endregion

        #region Eventhandler

        /// <summary>
        /// Loading runs here rather than in the constructor. The preselection must be parsed before
        /// LoadSachkonten sets the Selected flags, and the list is bound only after it is filled.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            LoadPreSelectionList();
            LoadSachkonten();
            sachkontenBindingSource.DataSource = _auswahlList;

            // Filter auf die uebergebene Kontenfunktion setzen
            if (_filterKontenfunktionen.Count <= 0) return;

            _filterHelper = new FilterHelper(null, false, _filterKontenfunktionen);
            _auswahlList.ApplyCustomFilter(_filterHelper);
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Maps 0 to an empty string, so accounts whose number is not an integer show a blank cell
        /// in the KontonummerInt column.
        /// </summary>
        private void CreateDataMap()
        {
            Dictionary<Int32, String> dict = new Dictionary<int, string>();
            dict.Add(0, String.Empty);
            (kontenGrid.Cols["KontonummerInt"] as C1.Win.C1FlexGrid.RowCol).DataMap = dict;
        }

        /// <summary>
        /// Splits on ';' only, trims each part and drops empty ones; for example " 4711; ;4800 "
        /// gives "4711" and "4800".
        /// </summary>
        private void LoadPreSelectionList()
        {
            if (String.IsNullOrEmpty(_preSelection)) return;
            foreach (String kontoIndex in _preSelection.Split(new Char[] { ';' }))
            {
                String ki = kontoIndex.Trim();
                if (!String.IsNullOrEmpty(ki)) _preSelectionList.Add(ki);
            }
        }

        /// <summary>
        /// Rebuilds _auswahlList from scratch. Accounts are fetched only when none were passed in,
        /// and sorting is applied only when the chart number resolves to a Kontenplan.
        /// </summary>
        private void LoadSachkonten()
        {
            _auswahlList.Clear();

            using (ManagerPool pool = new ManagerPool(_laufwerk))
            {
                SachkontenManager skManager = pool.GetManager<SachkontenManager>();
                if (_sachkonten == null)
                {
                    // Sachkontenmanager
                    if (!skManager.ExistsSachkontenMandant(_mdId))
                    {
                        // Accounts for the client are imported the first time; on later calls a
                        // re-import runs only when ReImportSachkontenPossible returns a non-zero
                        // type, which is passed straight back.
                        skManager.ImportSachkontenMandant(_mdId);
                    }
                    else
                    {
                        SachkontenManager.ReImportPossibleTypes reImportPossible = skManager.ReImportSachkontenPossible(_mdId);

                        if (reImportPossible != 0) skManager.ReImportSachkonten(_mdId, reImportPossible);
                    }

                    _sachkonten = skManager.LoadSachkontenMandant(_mdId);
                    skManager.LoadKontenzuordnungen(_sachkonten);
                }

                Kontenplan kontenplan = pool.GetManager<KontenplanManager>().LoadKontenplanByNr(_kontenplanNr);
                if (kontenplan != null) _sachkonten.Sort(new Vallalia.Rechnungswesen.SachkontoComparer(kontenplan, false));
            }

            foreach (Sachkonto sk in _sachkonten)
            {
                _auswahlList.Add(_preSelectionList.Contains(sk.Nummer) ? new SachkontenAuswahlHelper(sk, _kontenplanNr, true) : new SachkontenAuswahlHelper(sk, _kontenplanNr, false));
            }

            // Helpers whose account has no number in this chart are dropped after creation, so
            // such accounts never appear, even if preselected.
            List<SachkontenAuswahlHelper> invalidKonten = _auswahlList.FindAll(delegate(SachkontenAuswahlHelper sah) { return String.IsNullOrEmpty(sah.Kontonummer); });
            _auswahlList.RemoveAll(invalidKonten);
        }


        #endregion

        #region Eventhandler

        /// <summary>
        /// Only OK needs a handler; Cancel and "Keine" close the dialog through the DialogResult
        /// set on them in InitializeComponent.
        /// </summary>
        private void okBn_Click(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void kontenTxt_KeyDown(Object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Enter first resets the view via SetFilter(null, false), then searches from the
                // row after the current one to the end and wraps once from row 0. A row matches on
                // a case-insensitive description substring or an exact number. Example: with row 5
                // current in 20 rows, rows 6–19 are checked, then 0–19.
                case Keys.Return:
                    // Suchen
                    SetFilter(null, false);

                    String suchen = kontenTxt.Text.Trim();
                    if (String.IsNullOrEmpty(suchen)) return;

                    Int32 startRow = kontenGrid.Row + 1;
                    for (Int32 counter = 1; counter <= 2; counter++)
                    {
                        for (Int32 row = startRow; row < kontenGrid.Rows.Count; row++)
                        {
                            // The grid's Row can be -1 when nothing is current, which makes
                            // startRow 0; rows without a helper, such as the header, are skipped.
                            if (row < 0) continue;
                            SachkontenAuswahlHelper sah = kontenGrid.Rows[row].DataSource as SachkontenAuswahlHelper;
                            if (sah == null) continue;

                            Boolean suchergebnis = false;

                            if (sah.Kontobezeichnung.IndexOf(suchen, StringComparison.OrdinalIgnoreCase) > -1) suchergebnis = true;
                            else if (sah.Kontonummer == suchen) suchergebnis = true;
                            if (suchergebnis)
                            {
                                kontenGrid.Row = row;
                                // Making the hit the top row scrolls it into view, and return
                                // stops after the first match.
                                kontenGrid.TopRow = row;
                                return;
                            }
                        }

                        startRow = 0;
                    }

                    break;

                // F5 shows accounts numbered from the typed value upward (or matching it as text)
                // and selects the first data row; row 0 is the header.
                case Keys.F5:
                    SetFilter(kontenTxt.Text, true);
                    if (kontenGrid.Rows.Count > 1) kontenGrid.Select(1, 0, true);
                    break;
            }
        }


        /// <summary>
        /// Every call drops the current filter first. With "all accounts" checked and no range
        /// search, the list stays unfiltered. Otherwise the new FilterHelper uses the function list
        /// only while the box is unchecked.
        /// </summary>
        void SetFilter(String kontoSuchbegriff, Boolean fromkonto)
        {
            _auswahlList.RemoveFilter();
            if (alleKontenCheckBox.Checked && !fromkonto) return;

            _filterHelper = alleKontenCheckBox.Checked
                ? new FilterHelper(kontoSuchbegriff, fromkonto, new List<Kontenfunktionen>())
                : new FilterHelper(kontoSuchbegriff, fromkonto, _filterKontenfunktionen);
            _auswahlList.ApplyCustomFilter(_filterHelper);
        }


        /// <summary>
        /// Only resets and item changes restyle rows. Selected rows take the "Selected" style, and
        /// the rest lose only their background colour.
        /// </summary>
        private void kontenGrid_AfterDataRefresh(Object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            if (e.ListChangedType != System.ComponentModel.ListChangedType.Reset && 
                e.ListChangedType != System.ComponentModel.ListChangedType.ItemChanged)
            {
                return;
            }

            C1.Win.C1FlexGrid.CellStyle cdsSelected = kontenGrid.Styles["Selected"];
            foreach (C1.Win.C1FlexGrid.Row row in kontenGrid.Rows)
            {
                SachkontenAuswahlHelper sah = row.DataSource as SachkontenAuswahlHelper;
                if (sah == null) continue;

                if (sah.Selected) row.StyleNew.MergeWith(cdsSelected);
                else if (row.Style != null) row.Style.Clear(C1.Win.C1FlexGrid.StyleElementFlags.BackColor);
            }
        }

        /// <summary>
        /// In single-selection mode an edit of the Selected cell in a data row clears the flag on
        /// every other helper, compared by Kontoindex. This runs whether the edited row was checked
        /// or unchecked, and Invalidate then redraws the cleared rows.
        /// </summary>
        private void kontenGrid_AfterEdit(Object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (_multiSelection) return;
            if (e.Col != _colSelected || e.Row <= 0) return;
            SachkontenAuswahlHelper sahCurrent = kontenGrid.Rows[e.Row].DataSource as SachkontenAuswahlHelper;
            if (sahCurrent == null) return;
            foreach (SachkontenAuswahlHelper sah in _auswahlList)
            {
                if (sah.Kontoindex != sahCurrent.Kontoindex) sah.Selected = false;
            }

            kontenGrid.Invalidate();
        }

        /// <summary>
        /// Checking shows every account and discards any search filter; unchecking restores the
        /// pure function filter without a search term.
        /// </summary>
        private void alleKontenCheckBox_CheckedChanged(Object sender, EventArgs e)
        {
            if (alleKontenCheckBox.Checked)
            {
                _auswahlList.RemoveFilter();
            } 
            else
            {
                _filterHelper = new FilterHelper(null, false, _filterKontenfunktionen);
                _auswahlList.ApplyCustomFilter(_filterHelper);
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoGenerateColumns is off, so the grid shows only the columns in the
        /// "kontenGrid.ColumnInfo" resource; the "Selected" and "KontonummerInt" columns looked up
        /// by name must be defined there.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SachkontenAuswahl));
            this.kontenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.sachkontenBindingSource = new BindingSource(this.components);
            this.cancelBn = new Button();
            this.okBn = new Button();
            this.noBn = new Button();
            this.kontenTxt = new TextBox();
            this.kontenLb = new Label();
            this.alleKontenCheckBox = new CheckBox();
            this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sachkontenBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // kontenGrid
            // 
            this.kontenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kontenGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.kontenGrid.AutoGenerateColumns = false;
            this.kontenGrid.AutoResize = false;
            this.kontenGrid.ColumnInfo = resources.GetString("kontenGrid.ColumnInfo");
            this.kontenGrid.ContextMenuStrip = this.selectionContextMenuStrip;
            this.kontenGrid.DataSource = this.sachkontenBindingSource;
            this.kontenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kontenGrid.ExtendLastCol = true;
            this.kontenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.kontenGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.kontenGrid.Location = new Point(12, 12);
            this.kontenGrid.Name = "kontenGrid";
            this.kontenGrid.Rows.Count = 1;
            this.kontenGrid.Rows.DefaultSize = 17;
            this.kontenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.kontenGrid.Size = new Size(408, 290);
            this.kontenGrid.StyleInfo = resources.GetString("kontenGrid.StyleInfo");
            this.kontenGrid.TabIndex = 1;
            this.kontenGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.kontenGrid_AfterEdit);
            this.kontenGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.kontenGrid_AfterDataRefresh);
            // 
            // cancelBn
            // 
            this.cancelBn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cancelBn.DialogResult = DialogResult.Cancel;
            this.cancelBn.Location = new Point(345, 362);
            this.cancelBn.Name = "cancelBn";
            this.cancelBn.Size = new Size(75, 23);
            this.cancelBn.TabIndex = 4;
            this.cancelBn.Text = "Abbrechen";
            this.cancelBn.UseVisualStyleBackColor = true;
            // 
            // okBn
            // 
            this.okBn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.okBn.Location = new Point(258, 362);
            this.okBn.Name = "okBn";
            this.okBn.Size = new Size(81, 23);
            this.okBn.TabIndex = 5;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new EventHandler(this.okBn_Click);
            // 
            // noBn
            // 
            this.noBn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.noBn.DialogResult = DialogResult.No;
            this.noBn.Location = new Point(171, 362);
            this.noBn.Name = "noBn";
            this.noBn.Size = new Size(81, 23);
            this.noBn.TabIndex = 7;
            this.noBn.Text = "Keine";
            this.noBn.UseVisualStyleBackColor = true;
            // 
            // kontenTxt
            // 
            this.kontenTxt.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.kontenTxt.Location = new Point(62, 308);
            this.kontenTxt.Name = "kontenTxt";
            this.kontenTxt.Size = new Size(358, 20);
            this.kontenTxt.TabIndex = 9;
            this.kontenTxt.KeyDown += new KeyEventHandler(this.kontenTxt_KeyDown);
            // 
            // kontenLb
            // 
            this.kontenLb.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.kontenLb.AutoSize = true;
            this.kontenLb.Location = new Point(12, 311);
            this.kontenLb.Name = "kontenLb";
            this.kontenLb.Size = new Size(44, 13);
            this.kontenLb.TabIndex = 10;
            this.kontenLb.Text = "Suchen";
            // 
            // alleKontenCheckBox
            // 
            this.alleKontenCheckBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.alleKontenCheckBox.AutoSize = true;
            this.alleKontenCheckBox.Checked = true;
            this.alleKontenCheckBox.CheckState = CheckState.Checked;
            this.alleKontenCheckBox.Enabled = false;
            this.alleKontenCheckBox.Location = new Point(62, 334);
            this.alleKontenCheckBox.Name = "alleKontenCheckBox";
            this.alleKontenCheckBox.Size = new Size(126, 17);
            this.alleKontenCheckBox.TabIndex = 11;
            this.alleKontenCheckBox.Text = "Alle Konten anzeigen";
            this.alleKontenCheckBox.UseVisualStyleBackColor = true;
            this.alleKontenCheckBox.CheckedChanged += new EventHandler(this.alleKontenCheckBox_CheckedChanged);
            // 
            // selectionContextMenuStrip
            // 
            this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            this.selectionContextMenuStrip.Size = new Size(258, 98);
            // 
            // SachkontenAuswahl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(432, 397);
            this.Controls.Add(this.alleKontenCheckBox);
            this.Controls.Add(this.kontenLb);
            this.Controls.Add(this.kontenTxt);
            this.Controls.Add(this.noBn);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.cancelBn);
            this.Controls.Add(this.kontenGrid);
            this.MinimumSize = new Size(435, 270);
            this.Name = "SachkontenAuswahl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Konten Auswahl";
            ((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sachkontenBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Interner Filterhelper fuer die Anzeige der gewuenschten Konten.
        /// </summary>
        private class FilterHelper : Vallalia.ComponentModel.BindingListView<SachkontenAuswahlHelper>.ICustomFilter
        {
            private readonly String _kontoSuchbegriff;
            private readonly Boolean _fromkonto;
            private readonly List<Kontenfunktionen> _kontenfunktionen;
            /// <summary>
            /// Keeps the given list by reference; SetFilter passes either a new empty list or
            /// _filterKontenfunktionen itself.
            /// </summary>
            internal FilterHelper(String kontoSuchbegriff, Boolean fromkonto, List<Kontenfunktionen> kontenfunktionen)
            {
                _kontoSuchbegriff = kontoSuchbegriff;
                _fromkonto = fromkonto;
                _kontenfunktionen = kontenfunktionen;
            }

            /// <summary>
            /// False for null, empty or non-integer terms, which sends Include to the text branch.
            /// </summary>
            private Boolean IsKontoSuchbegriffNumeric
            {
                get
                {
                    Int64 k;
                    return Int64.TryParse(_kontoSuchbegriff, out k);
                }
            }
            /// <summary>
            /// Returns 0 when the term is not numeric, so callers check IsKontoSuchbegriffNumeric
            /// first.
            /// </summary>
            private Int64 NumericKontoSuchbegriff
            {
                get
                {
                    Int64 k;
                    Int64.TryParse(_kontoSuchbegriff, out k);
                    return k;
                }
            }

            public String Description
            {
                get { return String.Empty; }
            }

            /// <summary>
            /// Checks run in a fixed order and the first that applies decides. Selected rows always
            /// pass, so a filter never hides a choice. A non-empty function list alone decides
            /// membership. Only with an empty list does the search term count; an empty term then
            /// passes only selected rows.
            /// </summary>
            public Boolean Include(SachkontenAuswahlHelper item)
            {
                // Immer auf selektierte Konten anwenden
                if (item.Selected) return true;

                if (_kontenfunktionen.Count > 0 && _kontenfunktionen.Contains(item.Sk.Funktion))
                    return true;

                if (_kontenfunktionen.Count > 0) return false;

                Int64 itemKontenummer;
                // Range search for F5: term "4000" passes "4100" but not "3999", and an account
                // number that is not an integer fails this check.
                if (_fromkonto && IsKontoSuchbegriffNumeric && Int64.TryParse(item.Kontonummer, out itemKontenummer) && itemKontenummer >= NumericKontoSuchbegriff)
                    return true;
                
                // Suchbegriff ist Kontonummer
                if (IsKontoSuchbegriffNumeric && NumericKontoSuchbegriff > 0)
                {
                    Int64 kontoNummer;
                    // A term of "0" skips this exact-number check and falls through to the text
                    // comparison below.
                    if (Int64.TryParse(item.Kontonummer, out kontoNummer) && kontoNummer == NumericKontoSuchbegriff) return true;
                }
                else if (!String.IsNullOrEmpty(_kontoSuchbegriff))
                {
                    // Suchbegriff ist Bezeichnung
                    if (item.Kontonummer == _kontoSuchbegriff || item.Kontobezeichnung.IndexOf(_kontoSuchbegriff, StringComparison.OrdinalIgnoreCase) > -1) return true;
                }
                return false;
            }
        }
    }
}
