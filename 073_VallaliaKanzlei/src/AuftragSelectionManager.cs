using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Liefert zu einem <see cref="C1.Win.C1FlexGrid.C1FlexGridBase">C1FlexGrid</see>
    /// auf Abfrage die Auftragsliste.
    /// <para>
    /// Es muss darauf geachtet werden, daß der Instanz von Typ <see cref="AuftragContextMenuStrip"/>
    /// stets zuerst der QuerySelection-Event ausgelöst wird, und erst dann clickbare Menuitems ausgelöst werden können.
    /// </para>
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Bereich: {SingleBereich} Count: {Selection.Count}")]
    [System.ComponentModel.DefaultEvent("SelectionChanged")]
    public class AuftragSelectionManager
    {
        /// <summary>
        /// Kept so that flexGrid_SelChange can reach the grid and the menu after construction; both
        /// are set once and never replaced.
        /// </summary>
        private readonly C1.Win.C1FlexGrid.C1FlexGridBase myGrid;
        private readonly AuftragContextMenuStrip myMenu;
        private AuftragSelection selection;

        /// <summary>
        /// Für die Angabe von FlexGrid und Menu.
        /// </summary>
        /// <param name="flexGrid">Das FlexGrid, das den aus der <see cref="Selection"/> maßzugeben enthält.</param>
        /// <param name="menu">Das <see cref="AuftragContextMenuStrip">AuftragContextMenu</see> zum FlexGrid.</param>
        /// <exception cref="ArgumentNullException">Wenn einer der Argumente <c>null</c> ist.</exception>
        public AuftragSelectionManager(C1.Win.C1FlexGrid.C1FlexGridBase flexGrid, AuftragContextMenuStrip menu)
        {
            if (flexGrid == null) throw new ArgumentNullException("flexGrid");
            if (menu == null) throw new ArgumentNullException("menu");

            myGrid = flexGrid;
            myMenu = menu;
            // Both handlers are attached here and never detached, so the manager stays alive as
            // long as the grid and the menu keep their event lists.
            menu.QuerySelection += OnMenuQuerySelection;
            flexGrid.SelChange += flexGrid_SelChange;
        }

        /// <summary>
        /// Tritt auf, wenn sich die <see cref="Selection"/> ändert.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Liefert die Bereichsnummer, sofern die Auswahl auf genau einem Bereich beruht,
        /// anderenfalls 0.
        /// </summary>
        [CLSCompliant(false)]
        public uint SingleBereich
        {
            get
            {
                // Zero is the "no single Bereich" value, so a selection whose orders all carry
                // BereichNr 0 also yields 0. An empty selection yields 0 as well.
                UInt32 bereich = 0;
                foreach (Mandantenauftrag auftrag in this.Selection)
                {
                    IBereichAuftrag auf = auftrag as IBereichAuftrag;
                    // One order that does not implement IBereichAuftrag makes the whole selection
                    // count as having no single Bereich.
                    if (auf == null) return 0;
                    if (auf.BereichNr == 0) return 0;
                    if (bereich == 0)
                        bereich = (UInt32)auf.BereichNr;
                    else
                    {
                        // Two orders with Bereich 3 give 3; orders with Bereich 3 and 5 give 0.
                        if (bereich != auf.BereichNr)
                            return 0;
                    }
                }
                return bereich;
            }
        }

        /// <summary>
        /// Liefert die aus der Selektion des FlexGrid abgeleitete Auftragsliste.
        /// </summary>
        public AuftragSelection Selection
        {
            get
            {
                // The selection is built lazily and cached until flexGrid_SelChange discards it or
                // replaces it.
                if (selection == null) GetSelection();
                return selection;
            }
        }

        /// <summary>
        /// Löst den Event <see cref="SelectionChanged"/> aus.
        /// </summary>
        /// <param name="e">Die Eventparameter</param>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        private void GetSelection()
        {
            this.selection = GetGridSelection();
        }

        private AuftragSelection GetGridSelection()
        {
            return new AuftragSelection(this.SelectedAuftraege);
        }

        private IEnumerable<C1.Win.C1FlexGrid.Row> SelectedRows
        {
            get
            {
                {
                    // In Cell and Row mode only the cursor row counts, and a cursor on a fixed
                    // header row yields no row. Every other mode uses the grid's multi-row
                    // selection.
                    switch (myGrid.SelectionMode)
                    {
                        case C1.Win.C1FlexGrid.SelectionModeEnum.Cell:
                        case C1.Win.C1FlexGrid.SelectionModeEnum.Row:
                            Int32 row = myGrid.Row;
                            if (row >= myGrid.Rows.Fixed)
                                yield return myGrid.Rows[row];
                            break;
                        default:
                            foreach (C1.Win.C1FlexGrid.Row r in myGrid.Rows.Selected)
                                yield return r;
                            break;
                    }
                }
            }
        }


        private IEnumerable<Mandantenauftrag> SelectedAuftraege
        {
            get
            {
                foreach (C1.Win.C1FlexGrid.Row row in this.SelectedRows)
                {
                    // Rows that are not bound to a Mandantenauftrag, such as group or subtotal
                    // rows, are skipped silently.
                    Mandantenauftrag auftrag = row.DataSource as Mandantenauftrag;
                    if (auftrag != null) yield return auftrag;
                }
            }
        }

        private void flexGrid_SelChange(object sender, EventArgs e)
        {

            // With no subscriber, the cache is only invalidated and the next read rebuilds it. No
            // grid scan is done on every selection change.
            if (this.SelectionChanged == null)
            {
                if (this.selection != null)
                {
                    this.selection = null;
                    this.myMenu.Clear();
                }
                return;
            }

            AuftragSelection sel = GetGridSelection();
            // Equals ignores order, so reselecting the same orders in a different order raises no
            // event and keeps the menu.
            if (!sel.Equals(selection))
            {
                this.selection = sel;
                // The menu is cleared before subscribers run, so entries built for the old
                // selection cannot survive a change.
                myMenu.Clear();
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        private void OnMenuQuerySelection(object sender, QuerySelectionEventArgs e)
        {
            // Works on the field, not the property, and fills the cache if the menu is opened
            // before any SelChange.
            if (this.selection == null) GetSelection();
            // A BereichNr already set by the caller wins; only 0 is replaced by the Bereich
            // derived from the selection.
            if (e.BereichNr < 1) e.BereichNr = this.SingleBereich;
            e.AddAuftragRange(this.selection);
        }
    }
}
