/*
 * Shows public institutions in a read-only flex grid, loads them by type and reference date, and
 * lets callers select one by id, filter the rows by text and react to selection changes. Display
 * fills bindList through ExtendedDbManager, and bindList stays the grid's data source. A Reset
 * notification then groups the rows by the type column through Subtotal. Every selection change
 * restarts selectionTimer, so SelectionChanged is raised only after the selection has rested for
 * the 300 ms interval. SetFilter applies a shared ListFilter to bindList, and GetUnboundValue
 * computes the BIC column for each row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.ComponentModel;
using DrariRia;

namespace DrariRia.Controls
{
    [Description( "Steuerelement für Anzeige / Auswahl von Öffentlichen Einrichtungen" )]
    public partial class OeffEinrichtungenControl : UserControl
    {
        #region Members

        /// <summary>
        /// Stays bound to the grid for the control's lifetime. Display clears and refills it in
        /// place, and only a Display call with None unbinds it for a while.
        /// </summary>
        private readonly BindingListView<OeffEinrichtungExtended> bindList;
        /// <summary>
        /// True only while Display adds loaded rows to bindList. SelectionTimer_Tick raises no
        /// SelectionChanged while it is set.
        /// </summary>
        private bool displayList;
        /// <summary>
        /// Grouping column for AfterDataRefresh. Its width is set to 0 after grouping, so it takes
        /// no room in the grid.
        /// </summary>
        private readonly C1.Win.C1FlexGrid.Column colOeffEinrichtungTyp;
        /// <summary>
        /// Unbound column filled with the BIC of Bank items. Display makes it visible only for the
        /// Banken type.
        /// </summary>
        private readonly C1.Win.C1FlexGrid.Column colUnboundBankBIC;

        /// <summary>
        /// A single instance reused by SetFilter, which changes its SearchText and applies it
        /// again.
        /// </summary>
        private readonly ListFilter listFilter;

        #endregion Members

        #region Events (Public)

        [Description( "Das Ereignis wird ausgelöst wenn eine Öffentliche Einrichtung selektiert wird" )]
        public event EventHandler SelectionChanged;

        #endregion Events (Public)

        #region Construction and Finalization

        /// <summary>
        /// A missing column throws here at construction, so both column fields hold a value
        /// afterwards.
        /// </summary>
        public OeffEinrichtungenControl()
        {
            InitializeComponent();

            bindList = new BindingListView<OeffEinrichtungExtended>();
            oeffGrid.DataSource = bindList;

            colOeffEinrichtungTyp = oeffGrid.Cols["OeffEinrichtungTyp"] ?? throw new InvalidOperationException( "OeffEinrichtungTyp Spalte gibts nicht" );
            colUnboundBankBIC = oeffGrid.Cols["UnboundBankBIC"] ?? throw new InvalidOperationException( "UnboundBankBIC Spalte gibts nicht" );
            colUnboundBankBIC.Visible = false;

            listFilter = new ListFilter();
        }

        #endregion Construction and Finalization

        #region Properties (Public)

        [Browsable( false ), EditorBrowsable( EditorBrowsableState.Advanced ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public override bool Focused
        {
            get
            {
                if (base.Focused)
                {
                    return true;
                }

                if (this.oeffGrid.Focused)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns null when MouseRow is -1 or the row's DataSource is not an
        /// OeffEinrichtungExtended.
        /// </summary>
        public OeffEinrichtungExtended MouseOeffEinrichtung
        {
            get
            {
                if (this.oeffGrid.MouseRow > -1)
                {
                    return this.oeffGrid.Rows[this.oeffGrid.MouseRow].DataSource as OeffEinrichtungExtended;
                }

                return null;
            }
        }

        public OeffEinrichtungExtended SelectedOeffEinrichtung
        {
            get
            {
                if (this.oeffGrid.Row > -1)
                {
                    return this.oeffGrid.Rows[this.oeffGrid.Row].DataSource as OeffEinrichtungExtended;
                }

                return null;
            }
        }

        /// <summary>
        /// The getter returns 0 when nothing is selected. The setter walks the grid rows and
        /// selects the first item with that id in the current column. An id of 0 or less, or one
        /// not among the rows, clears the selection with Select(-1, -1).
        /// </summary>
        public long SelectedOeffEinrichtungId
        {
            get
            {
                if (this.SelectedOeffEinrichtung == null)
                {
                    return 0;
                }

                return this.SelectedOeffEinrichtung.OeffEinrichtungId;
            }
            set
            {
                var selected = false;

                if (value > 0)
                {
                    foreach (Row r in this.oeffGrid.Rows)
                    {
                        if (r.DataSource is OeffEinrichtungExtended oefficheEinrichtung && oefficheEinrichtung.OeffEinrichtungId == value)
                        {
                            this.oeffGrid.Select(r.Index, this.oeffGrid.Col, true);
                            selected = true;
                            break;
                        }
                    }
                }

                if (!selected)
                {
                    this.oeffGrid.Select(-1, -1);
                }
            }
        }

        #endregion Properties (Public)

        #region Properties (Internal)

        internal BindingListView<OeffEinrichtungExtended> BindList
        {
            get
            {
                return this.bindList;
            }
        }

        #endregion Properties (Internal)

        #region Methods (Public)

        /// <summary>
        /// Opens a ManagerPool for the drive and disposes it once loading is done.
        /// </summary>
        public void Display(string laufwerk, DateTime stichtag, OeffEinrichtungExtendedTypes oeffEinrichtungTypen)
        {
            using (var pool = new ManagerPool(laufwerk))
            {
                this.Display(laufwerk, pool, stichtag, oeffEinrichtungTypen);
            }
        }

        /// <summary>
        /// Reloads bindList with the items of the given types for stichtag. For example, Banken
        /// shows the BIC column and any other type hides it, while None leaves the grid unbound
        /// with an empty list.
        /// </summary>
        public void Display(string laufwerk, ManagerPool pool, DateTime stichtag, OeffEinrichtungExtendedTypes oeffEinrichtungTypen)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
            }

            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            this.colUnboundBankBIC.Visible = (oeffEinrichtungTypen == OeffEinrichtungExtendedTypes.Banken);

            if (oeffEinrichtungTypen == OeffEinrichtungExtendedTypes.None)
            {
                this.oeffGrid.DataSource = typeof(OeffEinrichtungExtended);
                this.bindList.Clear();
                return;
            }

            this.displayList = true;
            // A call with None above unbinds the grid, so the list is bound again here.
            this.oeffGrid.DataSource = this.bindList;
            this.bindList.Clear();

            var oeffs = new List<OeffEinrichtungExtended>();
            using (var db = new ExtendedDbManager(pool))
            {
                oeffs = db.LoadOeffEinrichtungen(oeffEinrichtungTypen, stichtag);
            }

            // Items flagged Geloescht are dropped before binding, so they are never shown and
            // never matched by a filter.
            oeffs.RemoveAll(item => item.OeffEinrichtung.Geloescht);
            this.bindList.AddRange(oeffs);
            this.displayList = false;
            // No row is selected after a reload, so callers pick one through
            // SelectedOeffEinrichtungId.
            this.oeffGrid.Select(-1, -1);
        }

        #endregion Methods (Public)

        #region Methods (Internal)

        /// <summary>
        /// Clears the search text, which lets every item through, and repaints the grid.
        /// </summary>
        internal void ResetList()
        {
            this.SetFilter(string.Empty);
            this.oeffGrid.Invalidate();
        }

        /// <summary>
        /// Drops the current filter, then applies the shared ListFilter again with the new text. A
        /// null or empty text includes every item.
        /// </summary>
        internal void SetFilter(string searchTxt)
        {
            this.bindList.RemoveFilter();

            if (this.listFilter != null)
            {
                this.listFilter.SearchText = searchTxt;
                this.bindList.ApplyCustomFilter(this.listFilter);
            }
        }

        #endregion Methods (Internal)

        #region Methods (Protected)

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Selects the current row at column 0 when the control is entered, then hands focus to
            // the grid so keystrokes reach it.
            this.oeffGrid.Select(this.oeffGrid.Row, 0, true);
            this.oeffGrid.Focus();
        }

        #endregion Methods (Protected)

        #region Event Handling (private)
        /// <summary>
        /// The timer is stopped first, so each burst of selection changes ends in a single tick.
        /// </summary>
        private void SelectionTimer_Tick( object sender, EventArgs e )
        {
            selectionTimer.Stop();
            if (!displayList) // Nur OnSelectionChanged feuern wenn nicht Liste angezeigt wird.
            {
		        this.OnSelectionChanged( EventArgs.Empty );
            }
        }

        private void OeffGrid_DoubleClick( object sender, EventArgs e )
        {
            this.OnDoubleClick( e );
        }

        private void OeffGrid_KeyUp( object sender, KeyEventArgs e )
        {
            this.OnKeyUp( e );
        }

        private void OeffGrid_MouseDoubleClick( object sender, MouseEventArgs e )
        {
            this.OnMouseDoubleClick( e );
        }

        /// <summary>
        /// On a Reset, old subtotal rows are cleared, rows are grouped by the type column at level
        /// 0, and that column is then hidden by giving it zero width.
        /// </summary>
        private void OeffGrid_AfterDataRefresh( object sender, ListChangedEventArgs e )
        {
            if (this.colOeffEinrichtungTyp == null)
            {
                return;
            }

            if (e.ListChangedType == ListChangedType.Reset)
            {
                this.oeffGrid.Subtotal( AggregateEnum.Clear );
                this.oeffGrid.Subtotal( AggregateEnum.None, 0, this.colOeffEinrichtungTyp.Index, this.colOeffEinrichtungTyp.Index );
                this.colOeffEinrichtungTyp.Width = 0;
            }
        }

        /// <summary>
        /// Restarting on each change means that, while a user holds an arrow key, only the last
        /// change within 300 ms leads to SelectionChanged.
        /// </summary>
        private void OeffGrid_AfterSelChange( object sender, RangeEventArgs e )
        {
            this.selectionTimer.Stop();
            this.selectionTimer.Start();
        }

        /// <summary>
        /// Header rows and rows without an item are skipped. For items that are not a Bank, e.Value
        /// is left unset.
        /// </summary>
        private void OeffGrid_GetUnboundValue( object sender, UnboundValueEventArgs e )
        {
            if ((e.Row < 0) || (e.Col < 0))
            {
                return;
            }

            var oeffEinrichtung = this.oeffGrid.Rows[e.Row].DataSource as OeffEinrichtungExtended;

            if (oeffEinrichtung == null)
            {
                return;
            }

            if (e.Col == this.colUnboundBankBIC?.Index)
            {
                if (oeffEinrichtung.OeffEinrichtung is Bank bank)
                {
                    e.Value = bank.BIC;
                }
            }

        }

        #endregion Event Handling (private)
        #region Event Invoking (protected)

        protected virtual void OnSelectionChanged( EventArgs e )
        {
            SelectionChanged?.Invoke( this, e );
        }
        #endregion Event Invoking (protected)

        #region ListFilter

        /// <summary>
        /// searchText is kept in lower case. Name, AnschriftStrasse and AnschriftPostfach are
        /// lowered before the Contains check, while Nummer is compared as it is.
        /// </summary>
        private class ListFilter : BindingListView<OeffEinrichtungExtended>.ICustomFilter
        {
            private string searchText;
            private bool emptySearchText;

            internal ListFilter()
            {
                this.emptySearchText = true;
            }

            public string SearchText
            {
                get
                {
                    return this.searchText;
                }
                set
                {
                    // For example, " Bank " becomes "bank". emptySearchText tests the untrimmed
                    // value, so "  " gives an empty searchText with emptySearchText false, and
                    // Include then matches through Contains("").
                    this.searchText = (value != null) ? value.Trim().ToLower() : string.Empty;
                    this.emptySearchText = string.IsNullOrEmpty( value );
                }
            }

            public string Description
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Returns true at the first field that contains the text, in this order: Nummer, Name,
            /// street, then post box.
            /// </summary>
            public bool Include( OeffEinrichtungExtended item )
            {
                if (this.emptySearchText)
                {
                    return true;
                }

                if (item.Nummer.Contains( this.searchText ))
                {
                    return true;
                }

                if (item.Name.ToLower().Contains( this.searchText ))
                {
                    return true;
                }

                if (item.AnschriftStrasse.ToLower().Contains( this.searchText ))
                {
                    return true;
                }

                if (item.AnschriftPostfach.ToLower().Contains( this.searchText ))
                {
                    return true;
                }

                return false;
            }
        }

        #endregion ListFilter
    }
}
