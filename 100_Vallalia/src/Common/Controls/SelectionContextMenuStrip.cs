/*
 * Adds a context menu with four entries that set a boolean column to true or false, either for all
 * rows or only for the selected rows, on the grid or list box it was opened on. Each time the menu
 * opens, the entries are enabled according to the type and state of that control. A click is
 * turned into a CheckActions value, and the first editable boolean or checkbox column of the
 * control is looked up. Both go in a SelectionItemClickedEventArgs to SelectionItemClicked
 * subscribers. Afterwards, unless a subscriber cancelled or the column index is -1, the matching
 * CheckRows overload writes the rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using Infragistics.Win.UltraWinGrid;
using Vallalia.Common.Controls;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Ein spezielles Kontextmenü zur Selektion von Zeilen auf einem FlexGrid.
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(SelectionContextMenuStrip), "SelectionContextMenuStrip.png")]
    [Description("Ein Kontextmenü mit den Einträgen Alle auswählen, Alle abwählen, Markierte auswählen, Markierte abwählen.")]
    public class SelectionContextMenuStrip : VallaliaContextMenuStrip
    {
        /// <summary>
        /// The menu items are kept as fields because OnItemClicked identifies the clicked entry by
        /// reference comparison against them and EnableMenuItems toggles them.
        /// </summary>
        private ToolStripMenuItem checkAllToolStripMenuItem;
        private ToolStripMenuItem uncheckToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripMenuItem checkSelectedToolStripMenuItem;
        private ToolStripMenuItem uncheckSelectedToolStripMenuItem;

        /// <summary>
        /// Erzeugt eine neue <see cref="SelectionContextMenuStrip"/> Instanz
        /// </summary>
        public SelectionContextMenuStrip() : base()
        {
            // Both constructors must create the items, otherwise the fields stay null and no click
            // would ever match an entry.
            InitializeComponent();
        }

        /// <summary>
        /// Erzeugt eine neue <see cref="SelectionContextMenuStrip"/> Instanz
        /// </summary>
        /// <param name="container">Enthält der Liste des beinhaltenden Containers
        /// des Kontextmenüs.
        /// </param>
        public SelectionContextMenuStrip(IContainer container) : base(container)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wird ausgelöst, wenn ein Auswahl-Menüpunkt angeklickt wurde.
        /// </summary>
        [Description("Wird ausgelöst, wenn ein Auswahl-Menüpunkt angeklickt wurde.")]
        public event EventHandler<SelectionItemClickedEventArgs> SelectionItemClicked;

        /// <summary>
        /// Wird ausgelöst, wenn ein Auswahl-Menüpunkt angeklickt wurde.
        /// </summary>
        /// <param name="e">Ereignisdaten</param>
        protected virtual void OnSelectionItemClicked(SelectionItemClickedEventArgs e)
        {
            // Subscribers run before any row is changed, so they can set Cancel or redirect
            // ColumnIndex and influence what CheckRows does.
            if (SelectionItemClicked != null)
            {
                SelectionItemClicked(this, e);
            }
            // A ColumnIndex of -1 means no supported column was found (or a handler set it so),
            // and skipping here keeps -1 from reaching the cell indexers.
            if (e != null && !e.Cancel && e.ColumnIndex > -1)
            {
                CheckRows(e.ColumnIndex, e.Action, e.SourceControl);
            }
        }

        ///<summary>
        ///Tritt immer dann auf, wenn Sie auf einen ToolStrip-Menüpunkt klicken.
        ///</summary>
        ///
        ///<param name="e">Ein <see cref="T:System.Windows.Forms.ToolStripItemClickedEventArgs"/>, das Daten für das <see cref="E:System.Windows.Forms.ToolStripDropDown.ItemClicked"/>-Ereignis enthält.</param>
        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            // The base call raises the ordinary ItemClicked event first, so its subscribers see
            // the click before any rows change; the separator and any other item fall through
            // without an action.
            base.OnItemClicked(e);
            if (e != null)
            {
                if (e.ClickedItem == checkAllToolStripMenuItem)
                {
                    // SourceControl is the control the menu was opened on; it is passed along so
                    // the handlers and CheckRows act on that control.
                    RaiseSelectionItemClicked(SourceControl, CheckActions.Check);
                }
                else if (e.ClickedItem == uncheckToolStripMenuItem)
                {
                    RaiseSelectionItemClicked(SourceControl, CheckActions.Uncheck);
                }
                else if (e.ClickedItem == checkSelectedToolStripMenuItem)
                {
                    RaiseSelectionItemClicked(SourceControl, CheckActions.CheckSelected);
                }
                else if (e.ClickedItem == uncheckSelectedToolStripMenuItem)
                {
                    RaiseSelectionItemClicked(SourceControl, CheckActions.UncheckSelected);
                }
            }
        }

        /// <summary>
        ///Führt dann einen Versuch der Auswahl des gerade angeklickten Steuerelements aus,
        /// wenn die Steuerelementauflistung angezeigt wird. Das 
        /// wichtigste für generische Steuerelemente bestimmte
        /// Methodenverhalten ist die Initialisierung der Steuerelementauflistung 
        /// einschließlich des Setzens von <see cref="P:System.Windows.Forms.ContextMenu.SourceControl"/>.
        /// Sie verfügt über ein einzelnes Steuerelement, weshalb
        /// es die angeklickten Steuerelemente direkt als 
        /// den Aufrufer in <see cref="P:System.Windows.Forms.ContextMenu.SourceControl"/> festlegt.
        /// </summary>
        ///<param name="e">Ein <see cref="T:System.ComponentModel.CancelEventArgs"/>, das Daten für das <see cref="E:System.Windows.Forms.ToolStripDropDown.Opening"/>-Ereignis enthält.</param>
        protected override void OnOpening(CancelEventArgs e)
        {
            // The enabled states are recomputed on every opening because editability and selection
            // mode of the control can change between openings.
            base.OnOpening(e);
            EnableMenuItems();
        }

        /// <summary>
        /// Aktiviert die Kontextmenüeinträge je nach Steuerelementtyp und aktuellem Zustand des Steuerelements.
        /// </summary>
        private void EnableMenuItems()
        {

            // Dispatch is by runtime type; a CheckedListBox has no row selection to act on, so
            // only the two "all" entries are offered, and any unknown control gets all four
            // disabled.
            if (SourceControl is C1FlexGridBase)
            {
                EnableMenuItems((C1FlexGridBase)SourceControl);
            }
            else if (SourceControl is DataGridView)
            {
                EnableMenuItems((DataGridView)SourceControl);
            }
            else if (SourceControl is UltraGridBase)
            {
                // For UltraGridBase all four entries are enabled without looking at the grid's
                // state.
                EnableMenuItemsUG();
            }
            else if (SourceControl is CheckedListBox)
            {
                checkAllToolStripMenuItem.Enabled = true;
                uncheckToolStripMenuItem.Enabled = true;
                checkSelectedToolStripMenuItem.Enabled = false;
                uncheckSelectedToolStripMenuItem.Enabled = false;
            }
            else
            {
                checkAllToolStripMenuItem.Enabled = false;
                uncheckToolStripMenuItem.Enabled = false;
                checkSelectedToolStripMenuItem.Enabled = false;
                uncheckSelectedToolStripMenuItem.Enabled = false;
            }
        }

        private void EnableMenuItems(C1FlexGridBase grid)
        {
            // A FlexGrid that does not allow editing gets no entries; the "selected" entries need
            // RowRange or ListBox mode, where a selection consists of whole rows.
            if (grid.AllowEditing)
            {
                checkAllToolStripMenuItem.Enabled = true;
                uncheckToolStripMenuItem.Enabled = true;
                switch (grid.SelectionMode)
                {
                    case SelectionModeEnum.RowRange:
                    case SelectionModeEnum.ListBox:
                        checkSelectedToolStripMenuItem.Enabled = true;
                        uncheckSelectedToolStripMenuItem.Enabled = true;
                        break;
                    default:
                        checkSelectedToolStripMenuItem.Enabled = false;
                        uncheckSelectedToolStripMenuItem.Enabled = false;
                        break;
                }
            }
            else
            {
                checkAllToolStripMenuItem.Enabled = false;
                uncheckToolStripMenuItem.Enabled = false;
                checkSelectedToolStripMenuItem.Enabled = false;
                uncheckSelectedToolStripMenuItem.Enabled = false;
            }
        }

        private void EnableMenuItems(DataGridView grid)
        {
            // The "selected" entries are only offered when several full rows can be selected,
            // which is the mode in which CheckRows reads SelectedRows.
            if (grid.ReadOnly)
            {
                checkAllToolStripMenuItem.Enabled = false;
                uncheckToolStripMenuItem.Enabled = false;
                checkSelectedToolStripMenuItem.Enabled = false;
                uncheckSelectedToolStripMenuItem.Enabled = false;
            }
            else
            {
                checkAllToolStripMenuItem.Enabled = true;
                uncheckToolStripMenuItem.Enabled = true;
                checkSelectedToolStripMenuItem.Enabled = grid.MultiSelect && grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect;
                uncheckSelectedToolStripMenuItem.Enabled = grid.MultiSelect && grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect;
            }
        }

        private void EnableMenuItemsUG()
        {
            checkAllToolStripMenuItem.Enabled = true;
            uncheckToolStripMenuItem.Enabled = true;
            checkSelectedToolStripMenuItem.Enabled = true;
            uncheckSelectedToolStripMenuItem.Enabled = true;
        }

        private void RaiseSelectionItemClicked(Control sourceControl, CheckActions menuItem)
        {
            // The target column is searched at click time, so it reflects the columns the control
            // has at that moment rather than when the menu opened.
            OnSelectionItemClicked(new SelectionItemClickedEventArgs(menuItem, sourceControl, FindSupportedColumn(sourceControl)));
        }

        private static int FindSupportedColumn(Control sourceControl)
        {
            if (sourceControl is C1FlexGridBase)
            {
                return FindSupportedColumn((C1FlexGridBase)sourceControl);
            }
            if (sourceControl is DataGridView)
            {
                return FindSupportedColumn((DataGridView)sourceControl);
            }
            if (sourceControl is CheckedListBox)
            {
                // A CheckedListBox has no columns; 0 only has to pass the -1 test in
                // OnSelectionItemClicked, and the list-box CheckRows overload ignores it.
                return 0;
            }
            if (sourceControl is UltraGrid)
            {
                return FindSupportedColumn((UltraGrid)sourceControl);
            }
            return -1;
        }

        private static int FindSupportedColumn(C1FlexGridBase flexGrid)
        {
            // The first matching column wins: if boolean editable columns sit at indices 2 and 5,
            // index 2 is returned and column 5 is never touched.
            foreach (Column column in flexGrid.Cols)
            {
                if (column.DataType == typeof(Boolean) && column.AllowEditing)
                {
                    return column.Index;
                }
            }
            return -1;
        }

        private static int FindSupportedColumn(DataGridView grid)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                // Only a checkbox column that is not read-only counts; a checkbox column with
                // ReadOnly true is passed over.
                if (column is DataGridViewCheckBoxColumn && column.ReadOnly == false)
                {
                    return column.Index;
                }
            }
            return -1;
        }

        private static int FindSupportedColumn(UltraGrid grid)
        {
            // Only grids with exactly one band are searched; with several bands -1 comes back, so
            // no rows are written.
            if (grid.DisplayLayout.Bands.Count == 1)
            {
                foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
                {
                    // The column must both hold Boolean data and be edited through a CheckEditor;
                    // a Boolean column shown with another editor is not chosen.
                    if (column.DataType == typeof(Boolean) && column.Editor is Infragistics.Win.CheckEditor)
                    {
                        return column.Index;
                    }
                }
            }
            return -1;
        }

        private void CheckRows(int columnIndex, CheckActions menuItem, Control control)
        {
            if (control is C1FlexGridBase)
            {
                CheckRows(columnIndex, menuItem, (C1FlexGridBase)control);
            }
            else if (control is DataGridView)
            {
                CheckRows(columnIndex, menuItem, (DataGridView)control);
            }
            else if (control is CheckedListBox)
            {
                CheckRows(menuItem, (CheckedListBox)control);
            }
            else if (control is UltraGrid)
            {
                CheckRows(columnIndex, menuItem, (UltraGrid)control);
            }
            else
            {
                // Reached when a control outside these four types arrives with a column index of 0
                // or more, for example one set by a subscriber.
                throw new NotSupportedException(String.Format("Steuerungselemente vom Typ {0} werden vom SelectionContextMenuStrip nicht unterstützt.",
                    control.GetType()));
            }
        }

        private static void CheckRows(int columnIndex, CheckActions action, C1FlexGridBase flexGrid)
        {
            // Which rows are affected depends only on whether the action carries the Selected
            // flag, and the value written only on whether it carries the Check flag.
            if ((action & CheckActions.Selected) == CheckActions.Selected)
            {
                switch (flexGrid.SelectionMode)
                {
                	case SelectionModeEnum.ListBox:
                        // In ListBox mode Rows.Selected yields the selected rows, which need not
                        // be contiguous.
                        foreach (Row row in flexGrid.Rows.Selected)
                        {
                            // Rows locked with AllowEditing false and the fixed header rows are
                            // left unchanged.
                            if (row.AllowEditing && row.Index >= flexGrid.Rows.Fixed)
                            {
                                row[columnIndex] = (action & CheckActions.Check) == CheckActions.Check ? true : false;
                            }
                        }
                        break;
                    default:
                        // CellRanges
                        for (int i = flexGrid.Selection.TopRow; i <= flexGrid.Selection.BottomRow; i++)
                        {
                            // The selection range is inclusive and may start in the header: with
                            // one fixed row and a selection from row 0 to row 3, rows 1, 2 and 3
                            // are written and row 0 is skipped.
                            if (i >= flexGrid.Rows.Fixed)
                            {
                                Row row = flexGrid.Rows[i];
                                if (row.AllowEditing)
                                {
                                    row[columnIndex] = (action & CheckActions.Check) == CheckActions.Check ? true : false;
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                // Rows enumerates the fixed rows too, so the index test against Rows.Fixed keeps
                // the header cells from being overwritten.
                foreach (Row row in flexGrid.Rows)
                {
                    if (row.AllowEditing && row.Index >= flexGrid.Rows.Fixed)
                    {
                        row[columnIndex] = (action & CheckActions.Check) == CheckActions.Check ? true : false;
                    }
                }
            }
        }

        private static void CheckRows(int columnIndex, CheckActions action, DataGridView grid)
        {
            // The target value is computed once from the Check flag and reused for every cell
            // below.
            bool check = (action & CheckActions.Check) == CheckActions.Check;
            if ((action & CheckActions.Selected) == CheckActions.Selected)
            {
                switch (grid.SelectionMode)
                {
                    case DataGridViewSelectionMode.FullRowSelect:
                        // SelectedRows is the source here because in full-row mode a selection
                        // consists of whole rows.
                        foreach (DataGridViewRow row in grid.SelectedRows)
                        {
                            // As in the cell-range path, read-only cells are skipped.
                            if (row.Cells[columnIndex].ReadOnly == false)
                            {
                                row.Cells[columnIndex].Value = check;
                            }
                        }
                        break;
                    default:
                        // CellRanges
                        foreach (DataGridViewCell cell in grid.SelectedCells)
                        {
                            // Only selected cells lying in the found column are written, so a
                            // selection that does not include that column changes nothing.
                            if (cell.ColumnIndex == columnIndex && cell.ReadOnly == false)
                            {
                                cell.Value = check;
                            }
                        }
                        break;
                }
            }
            else
            {
                // Every row is included except the new-row placeholder and rows whose cell is
                // read-only.
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (!row.IsNewRow && row.Cells[columnIndex].ReadOnly == false)
                    {
                        row.Cells[columnIndex].Value = check;
                    }
                }
            }
        }

        private static void CheckRows(CheckActions action, CheckedListBox listBox)
        {
            // Every item is set regardless of the Selected flag; the "selected" entries are
            // disabled for list boxes when the menu opens.
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                listBox.SetItemChecked(i, (action & CheckActions.Check) == CheckActions.Check ? true : false);
            }
        }

        private static void CheckRows(int columnIndex, CheckActions action, UltraGrid grid)
        {
            bool check = (action & CheckActions.Check) == CheckActions.Check;
            if ((action & CheckActions.Selected) == CheckActions.Selected)
            {
                // The column index comes from band 0, which is the only band FindSupportedColumn
                // accepts.
                foreach (UltraGridRow row in grid.Selected.Rows)
                {
                    // Unlike the other grids, no read-only test is made before writing the cell
                    // value.
                    row.Cells[columnIndex].Value = check;
                }
            }
            else
            {
                // grid.Rows holds the top-level rows of the grid, each of which gets the same
                // value.
                foreach (UltraGridRow row in grid.Rows)
                {
                    row.Cells[columnIndex].Value = check;
                }
            }
        }

        /// <summary>
        /// Creates the five items and adds them in display order, with the separator dividing the
        /// "all" entries from the "selected" ones; only the two check entries get shortcut keys
        /// (Ctrl+A and Ctrl+Shift+A).
        /// </summary>
        private void InitializeComponent()
        {
            this.checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("alle auswählen", Vallalia.Properties.Resources.SelectAllXp);
            this.checkAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control));
            // 
            // uncheckToolStripMenuItem
            // 
            this.uncheckToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("alle abwählen", Vallalia.Properties.Resources.SelectNoneXP);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            // 
            // checkSelectedToolStripMenuItem
            // 
            this.checkSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("markierte auswählen", Vallalia.Properties.Resources.SelectAllSelectedXP);
            this.checkSelectedToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            // 
            // uncheckSelectedToolStripMenuItem
            // 
            this.uncheckSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("markierte abwählen", Vallalia.Properties.Resources.SelectNoneSelectedXP);
            this.SuspendLayout();
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.checkAllToolStripMenuItem, this.uncheckToolStripMenuItem, this.toolStripSeparator, this.checkSelectedToolStripMenuItem, this.uncheckSelectedToolStripMenuItem});
            this.ResumeLayout(false);
        }

    }

    /// <summary>
    /// Ereignisdaten bei Auswahl eines ContextMenü-Eintrages durch den Benutzer.
    /// </summary>
    public class SelectionItemClickedEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Action and source control are fixed once created, while columnIndex stays writable so
        /// subscribers can redirect the write to another column.
        /// </summary>
        private readonly CheckActions action;
        private readonly Control sourceControl;
        private int columnIndex;

        /// <summary>
        /// Erzeugt eine neue <see cref="SelectionItemClickedEventArgs"/> Instanz
        /// </summary>
        internal SelectionItemClickedEventArgs(CheckActions item, System.Windows.Forms.Control sourceControl, int columnIndex)
        {
            // The constructor is internal, so instances are only created by the menu when an entry
            // is clicked.
            action = item;
            this.sourceControl = sourceControl;
            this.columnIndex = columnIndex;
        }

        /// <summary>
        /// Die vom Benutzer ausgelöste Aktion.
        /// </summary>
        public CheckActions Action
        {
            get { return action; }
        }

        /// <summary>
        /// Das Steuerelement für welches die Aktion ausgelöst wurde.
        /// </summary>
        public Control SourceControl
        {
            get { return sourceControl; }
        }

        /// <summary>
        /// Gibt den Index einer gefunden Spalte zurück, wenn das Steuerelement unterstützt wird, oder -1
        /// </summary>
        public int ColumnIndex
        {
            get { return columnIndex; }
            // The value is read again after all subscribers have returned; setting it to -1
            // suppresses the write just as Cancel does.
            set { columnIndex = value; }
        }

    }
}
