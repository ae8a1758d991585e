/*
 * Shows Mandanten in a flex grid, bound through a BindingSource to a BindingListView, with a
 * search box and a checkbox that drive a custom filter. Display loads the Mandanten through a
 * MandantManager and drops those listed in FilterMandantenList or created after the cutoff day. It
 * then sorts the rest by Nummer and applies the filter, and SetFilter later reapplies that filter
 * while keeping the selected Id. Before the grid changes its selection, the user agent's access
 * permission is checked. Accepted changes are reported through SelectionChanged only after 300 ms
 * without a further change, and only when displayList is not set at that moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Common.Controls;
using Vallalia.Security;


namespace DrariRia.Controls
{
    /// <summary>
    /// Steuerelement für Anzeige / Auswahl von Mandanten
    /// </summary>
    [Description("Steuerelement für Anzeige / Auswahl von Mandanten")]
    public class MandantenControl : UserControl
    {
        /// <summary>
        /// The list the grid shows. It holds every loaded Mandant, and ListFilter decides which of
        /// them are visible.
        /// </summary>
        private readonly BindingListView<Mandant> bindList;
        /// <summary>
        /// Mirrors listFilter.IncludeDeleted so the setter can skip refiltering when the value does
        /// not change.
        /// </summary>
        private bool includeDeleted;
        private readonly ListFilter listFilter;
        /// <summary>
        /// Set while Display or SetFilter rebuilds the list; selectionTimer_Tick raises no
        /// SelectionChanged while it is true.
        /// </summary>
        private bool displayList;
        /// <summary>
        /// Obtained on the first Display call for its laufwerk and kept for later calls. Until it
        /// is set, mandGrid_BeforeSelChange allows every selection.
        /// </summary>
        private UserAgent _userAgent;

        private readonly int _colTypBestaetigtUnbound;
        private readonly int _colfirmen;

        private IContainer components;
        private ProfessionalFlexGrid mandGrid;
        /// <summary>
        /// One-shot debounce timer that turns a burst of grid selection changes into a single
        /// SelectionChanged.
        /// </summary>
        private Timer selectionTimer;
        private BindingSource bindingSource;
        private BoundGridColumnToolTip boundGridColumnToolTip;
        private Panel searchPanel;
        private TextBox searchTxt;
        private Label searchLb;
        private CheckBox inklAusgeschiedeneCheckBox;

        [Description("Das Ereignis wird ausgelöst wenn ein Mandant selektiert wird")]
        public event EventHandler SelectionChanged;

        public MandantenControl()
        {
            InitializeComponent();

            // The same BindingListView is stored and set as the data source, so filtering and
            // ReloadSelected change exactly what the grid displays.
            bindingSource.DataSource = bindList = new BindingListView<Mandant>();
            listFilter = new ListFilter();
            FilterMandantenList = new List<Mandant>();

            // TypBestaetigt-Column ist ungebunden, Foto weiß anzeigen bei false
            _colTypBestaetigtUnbound = mandGrid.Cols["TypBestaetigt"].Index;
            // Both DataMap entries of TypBestaetigt map to empty text, so the column shows only
            // the ImageMap picture: a green check for true, nothing for false. In FirmaNrClip an
            // empty string is shown as "alle".
            _colfirmen = mandGrid.Cols["FirmaNrClip"].Index;
            // übersetzung TypBestaetigt
            mandGrid.Cols[_colTypBestaetigtUnbound].DataMap = new Dictionary<bool, string>() { { true, string.Empty }, { false, string.Empty } };

            // bilder
            mandGrid.Cols[_colTypBestaetigtUnbound].ImageMap = new Dictionary<bool, Image>()
                {
                    { true, Vallalia.Properties.Resources.CheckedGreen },
                    { false, null },                        // kein Eintrag
                };

            // Firma
            mandGrid.Cols[_colfirmen].DataMap = new Dictionary<string, string> { { string.Empty, "alle" } };

            // ans Grid hängen
            boundGridColumnToolTip.AddGrid(mandGrid);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        public override bool Focused
        {
            get
            {
                // Only the control itself and the grid count; when focus is in the search box or
                // checkbox this returns false.
                if (base.Focused)
                    return true;

                if (mandGrid.Focused)
                    return true;

                return false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Mandant MouseMandant
        {
            get
            {
                // MouseRow is -1 when the mouse is over no row; a row whose DataSource is not a
                // Mandant gives null.
                if (mandGrid.MouseRow > -1)
                    return mandGrid.Rows[mandGrid.MouseRow].DataSource as Mandant;
                return null;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Mandant SelectedMandant
        {
            get
            {
                // Row is the cursor row, -1 when nothing is selected.
                if (mandGrid.Row > -1)
                    return mandGrid.Rows[mandGrid.Row].DataSource as Mandant;
                return null;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long SelectedMandantId
        {
            get
            {
                // 0 stands for "no selection" and is what ReloadSelected tests for.
                return SelectedMandant?.Id ?? 0;
            }
            set
            {
                // Scans only the rows the grid currently shows, so a Mandant hidden by the filter
                // is not found. A value of 0 or less, or an Id that is not shown, clears the
                // selection. Select goes through mandGrid_BeforeSelChange, so a denied permission
                // can still cancel it.
                bool bFound = false;
                if (value > 0)
                {
                    foreach (Row row in mandGrid.Rows)
                    {
                        Mandant mandant = row.DataSource as Mandant;
                        if (mandant != null && mandant.Id == value)
                        {
                            mandGrid.Select(row.Index, mandGrid.Col, true);
                            bFound = true;
                            break;
                        }
                    }
                }
                if (!bFound)
                {
                    mandGrid.Select(-1, -1);
                }
            }
        }

        [Description("Ob Gelöschte Mandanten auch mit angezeigt werden sollen"), DefaultValue(false)]
        public bool IncludeDeleted
        {
            get { return includeDeleted; }
            set
            {
                // Refilters only on a real change.
                if (includeDeleted != value)
                {
                    includeDeleted = value;
                    listFilter.IncludeDeleted = value;
                    SetFilter();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Mandant> FilterMandantenList { get; set; }

        internal BindingListView<Mandant> BindList
        {
            get { return bindList; }
        }

        internal List<Mandant> UnfilterdList
        {
            get
            {
                try
                {
                    // Reads the non-public OrigList property of the BindingListView to get the
                    // items including those the filter hides. If the property does not exist the
                    // result is null; the empty list is returned only when reflection or the cast
                    // throws.
                    return (List<Mandant>)bindList
                        ?.GetType().GetProperty("OrigList",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.NonPublic)
                        ?.GetValue(bindList);
                }
                catch (Exception exception)
                {
                    System.Diagnostics.Trace.TraceError(exception.ToString());
                }
                return new List<Mandant>();
            }
        }

        /// <summary>
        /// Liste laden und anzeigen.
        /// </summary>
        /// <param name="laufwerk">Laufwerk der Datenbank die ausgelesen wird.</param>
        /// <param name="stichtag">Stichtag für Ende der Stammdaten</param>
        public void Display(string laufwerk, DateTime stichtag)
        {
            // This overload creates its own ManagerPool for the laufwerk and disposes it once
            // loading is done.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");

            // Only the first call sets the user agent; later calls with another laufwerk keep it.
            if (_userAgent == null)
                _userAgent = UserAgent.GetAgent(laufwerk);

            // danach liste laden
            using (ManagerPool managerPool = new ManagerPool(laufwerk))
            {
                Display(laufwerk, managerPool, stichtag);
            }
        }

        /// <summary>
        /// Liste laden und anzeigen.
        /// </summary>
        /// <param name="laufwerk">Laufwerk der Datenbank die ausgelesen wird.</param>
        /// <param name="managerPool">ManagerPool für Verwendung</param>
        /// <param name="stichtag">Stichtag für Ende der Stammdaten</param>
        public void Display(string laufwerk, ManagerPool managerPool, DateTime stichtag)
        {
            // checkParameter
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");

            if (managerPool == null)
                throw new ArgumentNullException("managerPool");

            if (_userAgent == null)
                _userAgent = UserAgent.GetAgent(laufwerk);

            // Clears filter and list and repaints before loading. It then turns off list change
            // events so each Add does not update the grid, and ResetBindings in the finally block
            // rebinds once.
            displayList = true;
            bindList.RemoveFilter();
            bindList.Clear();
            bindList.Sort();
            Refresh();
            bindList.RaiseListChangedEvents = false;

            try
            {
                using (MandantManager mandantManager = new MandantManager(managerPool))
                {
                    List<Mandant> mandanten = mandantManager.LoadMandanten<Mandant>();
                    if (mandanten.Count > 0)
                    {
                        // Persons are loaded in one call for all Mandanten, for the given
                        // stichtag.
                        mandantManager.LoadPerson(mandanten, stichtag);

                        foreach (Mandant mandant in mandanten)
                        {
                            // A linear Find per Mandant, so the cost grows with the size of both
                            // lists; Mandanten whose Id appears in FilterMandantenList are left
                            // out.
                            if (FilterMandantenList.Find(delegate(Mandant tmp) { return (mandant.Id == tmp.Id); }) == null)
                            {
                                // Only the date parts are compared, so a Mandant created later on
                                // the stichtag's own day is still kept.
                                if (mandant.ErstelltAm.Date <= stichtag.Date)
                                {
                                    bindList.Add(mandant);
                                }
                            }
                        }
                    }
                }
                // Ascending by Nummer, before the filter is applied.
                bindList.Sort(delegate(Mandant x, Mandant y) { return x.Nummer.CompareTo(y.Nummer); });
                SetFilter();
            }
            finally
            {
                // Runs even if loading throws, so list events are always switched back on. The
                // selection is cleared so no Mandant is preselected after loading.
                bindList.RaiseListChangedEvents = true;
                bindList.ResetBindings();
                mandGrid.Select(-1, -1);
                displayList = false;
            }
            searchTxt.Focus();
        }

        /// <summary>
        /// Loads the selected Mandant fresh by Id, puts it at its old index in bindList and selects
        /// it again; with no selection it does nothing.
        /// </summary>
        public void ReloadSelected(string laufwerk)
        {
            if (SelectedMandantId == 0)
                return;

            Mandant mandant;
            using (MandantManager manager = new MandantManager(laufwerk))
            {
                mandant = manager.LoadMandant<Mandant>(SelectedMandantId);
                manager.LoadPerson(mandant, true);
            }
            // If nothing was loaded, the list stays as it was.
            if (mandant == null)
                return;

            int index = bindList.FindIndex(delegate(Mandant x) { return x.Id == mandant.Id; });
            // A Mandant no longer present in bindList is not added again.
            if (index < 0)
                return;

            bindList.RemoveAt(index);
            bindList.Insert(index, mandant);

            // Removing and inserting can move the grid cursor, so the Mandant is selected again by
            // Id.
            SelectedMandantId = mandant.Id;
        }

        /// <summary>
        /// Reapplies the current filter and repaints, for example after Mandant data changed
        /// outside this control.
        /// </summary>
        public void ResetList()
        {
            SetFilter();
            mandGrid.Invalidate();
        }

        private void SetFilter()
        {
            // Remembers the selected Id before the filter is swapped and selects it again
            // afterwards; if that Mandant is now filtered out, the selection is cleared.
            // displayList is restored to its old value, so a call made during Display leaves it
            // set.
            long id = SelectedMandantId;

            bool bTmp = displayList;
            displayList = true;
            bindList.RemoveFilter();
            if (listFilter != null)
                bindList.ApplyCustomFilter(listFilter);
            SelectedMandantId = id;
            displayList = bTmp;
        }

        private void selectionTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each burst of changes produce one tick.
            selectionTimer.Stop();
            if (!displayList)
                OnSelectionChanged(EventArgs.Empty);
        }

        private void mandGrid_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        private void mandGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        private void mandGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Restarting on every change means that moving quickly through several rows with the
            // arrow keys raises SelectionChanged once, 300 ms after the last move.
            selectionTimer.Stop();
            selectionTimer.Start();
        }

        private void mandGrid_BeforeSelChange(object sender, RangeEventArgs e)
        {
            // Clearing the selection (row -1) is always allowed. So are selections before a user
            // agent exists and rows without a Mandant or with Id 0.
            if (e.NewRange.r1 < 0)
                return;

            if (_userAgent == null)
                return;

            Mandant mand = mandGrid.Rows[e.NewRange.r1].DataSource as Mandant;

            if (mand == null || mand.Id == 0)
                return;

            // On denied access the change is cancelled and the cursor stays where it was.
            if (!_userAgent.CheckPermission(MandantPrivilege.Access, mand.Id, true, this))
            {
                e.Cancel = true;
            }
        }

        internal void GridRefresh()
        {
            mandGrid.Refresh();
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Disposing components also disposes the bindingSource, selectionTimer and
        /// boundGridColumnToolTip created on it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Komponenten
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MandantenControl));
            mandGrid = new ProfessionalFlexGrid();
            bindingSource = new BindingSource(components);
            selectionTimer = new Timer(components);
            boundGridColumnToolTip = new BoundGridColumnToolTip(components);
            searchPanel = new Panel();
            inklAusgeschiedeneCheckBox = new CheckBox();
            searchTxt = new TextBox();
            searchLb = new Label();
            ((ISupportInitialize)mandGrid).BeginInit();
            ((ISupportInitialize)bindingSource).BeginInit();
            searchPanel.SuspendLayout();
            SuspendLayout();
            //
            // mandGrid
            //
            mandGrid.AllowDragging = AllowDraggingEnum.None;
            mandGrid.AllowEditing = false;
            mandGrid.AllowMerging = AllowMergingEnum.Nodes;
            mandGrid.AutoGenerateColumns = false;
            mandGrid.AutoResize = false;
            mandGrid.AutoSearch = AutoSearchEnum.FromCursor;
            mandGrid.ColumnInfo = resources.GetString("mandGrid.ColumnInfo");
            mandGrid.DataSource = bindingSource;
            mandGrid.Dock = DockStyle.Fill;
            mandGrid.DrawMode = DrawModeEnum.OwnerDraw;
            mandGrid.ExtendLastCol = true;
            mandGrid.Location = new Point(0, 0);
            mandGrid.Name = "mandGrid";
            mandGrid.ReselectWithRightMouse = true;
            mandGrid.Rows.Count = 1;
            mandGrid.Rows.DefaultSize = 17;
            mandGrid.SelectionMode = SelectionModeEnum.Row;
            mandGrid.Size = new Size(524, 379);
            mandGrid.StyleInfo = resources.GetString("mandGrid.StyleInfo");
            mandGrid.TabIndex = 1;
            mandGrid.Tree.Column = 0;
            mandGrid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
            mandGrid.BeforeSelChange += new RangeEventHandler(mandGrid_BeforeSelChange);
            mandGrid.AfterSelChange += new RangeEventHandler(mandGrid_AfterSelChange);
            mandGrid.DoubleClick += new EventHandler(mandGrid_DoubleClick);
            mandGrid.MouseDoubleClick += new MouseEventHandler(mandGrid_MouseDoubleClick);
            //
            // bindingSource
            //
            bindingSource.AllowNew = false;
            bindingSource.DataSource = typeof(Mandant);
            //
            // selectionTimer
            //
            selectionTimer.Interval = 300;
            selectionTimer.Tick += new EventHandler(selectionTimer_Tick);
            //
            // searchPanel
            //
            searchPanel.Controls.Add(inklAusgeschiedeneCheckBox);
            searchPanel.Controls.Add(searchTxt);
            searchPanel.Controls.Add(searchLb);
            searchPanel.Dock = DockStyle.Bottom;
            searchPanel.Location = new Point(0, 379);
            searchPanel.Name = "searchPanel";
            searchPanel.Padding = new Padding(3);
            searchPanel.Size = new Size(524, 53);
            searchPanel.TabIndex = 6;
            //
            // inklAusgeschiedeneCheckBox
            //
            inklAusgeschiedeneCheckBox.AutoSize = true;
            inklAusgeschiedeneCheckBox.Location = new Point(56, 32);
            inklAusgeschiedeneCheckBox.Name = "inklAusgeschiedeneCheckBox";
            inklAusgeschiedeneCheckBox.Size = new Size(132, 17);
            inklAusgeschiedeneCheckBox.TabIndex = 2;
            inklAusgeschiedeneCheckBox.Text = "auch Ausgeschiedene";
            inklAusgeschiedeneCheckBox.UseVisualStyleBackColor = true;
            inklAusgeschiedeneCheckBox.CheckedChanged += new EventHandler(inklAusgeschiedeneCheckBox_CheckedChanged);
            //
            // searchTxt
            //
            searchTxt.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            searchTxt.Location = new Point(56, 6);
            searchTxt.Name = "searchTxt";
            searchTxt.Size = new Size(468, 20);
            searchTxt.TabIndex = 1;
            searchTxt.KeyDown += new KeyEventHandler(searchTxt_KeyDown);
            searchTxt.KeyUp += new KeyEventHandler(searchTxt_KeyUp);
            //
            // searchLb
            //
            searchLb.Anchor = AnchorStyles.Left;
            searchLb.AutoSize = true;
            searchLb.Location = new Point(6, 9);
            searchLb.Name = "searchLb";
            searchLb.Size = new Size(44, 13);
            searchLb.TabIndex = 0;
            searchLb.Text = "Suchen";
            //
            // MandantenControl
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(mandGrid);
            Controls.Add(searchPanel);
            Name = "MandantenControl";
            Size = new Size(524, 432);
            ((ISupportInitialize)mandGrid).EndInit();
            ((ISupportInitialize)bindingSource).EndInit();
            searchPanel.ResumeLayout(false);
            searchPanel.PerformLayout();
            ResumeLayout(false);
        }
        #endregion


        #region Suchfunktion
        /// <summary>
        /// Decides per Mandant whether it is visible. It tests deleted, ausgeschiedene, type and
        /// then the search text, and the first test that fails hides the item.
        /// </summary>
        private class ListFilter : BindingListView<Mandant>.ICustomFilter
        {
            private string searchText;
            private bool emptySearchText;
            private bool searchMandantNummer;
            private bool includeDeleted;

            internal ListFilter()
            {
                // With no search text set, every item passes the text test.
                emptySearchText = true;
            }

            public bool IncludeDeleted
            {
                get { return includeDeleted; }
                set { includeDeleted = value; }
            }

            public bool IncludeAusgeschiedene { get; set; }

            public MandantTyp? Mandanttyp { get; set; }

            public string SearchText
            {
                get { return searchText; }
                set
                {
                    // Stores the trimmed text but tests emptiness on the raw value. For "  ",
                    // searchText becomes empty while emptySearchText is false; IndexOf with an
                    // empty string returns 0, so every item still passes.
                    searchText = value != null ? value.Trim() : string.Empty;
                    emptySearchText = string.IsNullOrEmpty(value);
                }
            }

            /// <summary>
            /// When true, Include matches on Nummer instead of Person and Bezeichnung.
            /// </summary>
            public bool SearchPerson
            {
                get { return searchMandantNummer; }
                set { searchMandantNummer = value; }
            }

            public string Description
            {
                get { return string.Empty; }
            }

            public bool Include(Mandant item)
            {
                if (!includeDeleted && item.Geloescht)
                    return false;

                // DatumEnde equal to MinValue means no end date. Otherwise the Mandant is hidden
                // once the current time is past DatumEnde; the Display stichtag plays no part
                // here.
                if (!IncludeAusgeschiedene && item.DatumEnde != DateTime.MinValue &&
                    DateTime.Now > item.DatumEnde)
                    return false;

                // A null Mandanttyp accepts every type.
                if (Mandanttyp != null && Mandanttyp != item.Typ)
                    return false;

                if (emptySearchText)
                    return true;

                if (!searchMandantNummer)
                {
                    // Case-insensitive substring search in the person text or the Bezeichnung.
                    if (item.Person.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1 ||
                        item.Bezeichnung.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1)
                        return true;
                }
                else
                {
                    // Substring match on the number text, so "12" matches Nummer 112 and 1203.
                    if (item.Nummer.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) > -1)
                        return true;
                }

                return false;
            }

        }
        #endregion

        #region Event
        private void searchTxt_KeyDown(object sender, KeyEventArgs e)
        {
            // Swallows Return in KeyDown so the text box does not process it; the search itself
            // runs in KeyUp.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void searchTxt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The filter changes only when Return is released, not while typing.
                listFilter.SearchText = searchTxt.Text;
                // Numeric input switches to the number search.
                listFilter.SearchPerson = IsNumeric(listFilter.SearchText);
                SetFilter();
            }
        }

        private bool IsNumeric(string Expression)
        {
            // Variable to collect the Return value of the TryParse method.
            double retNum;

            // Define the required NumberStyles enumeration members.
            NumberStyles styles = NumberStyles.Any;

            // NumberStyles.Any with the invariant culture also accepts "-3", "1e3", "(5)" and
            // "1,200"; an empty string is not numeric. "1,200" thus selects the number search, but
            // no Nummer text contains the comma, so nothing matches.
            bool isNum = Double.TryParse(Expression, styles, NumberFormatInfo.InvariantInfo, out retNum);
            // Returns True if Str is numeric.
            return isNum;
        }

        private void inklAusgeschiedeneCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Controls only the ausgeschiedene test; deleted Mandanten stay governed by
            // IncludeDeleted.
            listFilter.IncludeAusgeschiedene = inklAusgeschiedeneCheckBox.Checked;
            SetFilter();
        }

        internal void SetMandanttypfilter(MandantTyp? typ)
        {
            // null removes the type restriction.
            listFilter.Mandanttyp = typ;
            SetFilter();
        }
        #endregion
    }
}
