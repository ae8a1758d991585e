#region Using Directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common.Constants;
using Vallalia.Common.Properties;
using Vallalia.Common.Utility;
using Vallalia.Reflection;

#endregion

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Ein Kontextmenü mit den Einträgen Alle auswählen, Alle abwählen, Markierte auswählen, Markierte abwählen.
    /// </summary>
    [ToolboxBitmap(typeof(SelectionContextMenuStrip), "SelectionContextMenuStrip.png")]
    [Description("Ein Kontextmenü mit den Einträgen Alle auswählen, Alle abwählen, Markierte auswählen, Markierte abwählen.")]
    public class SelectionContextMenuStrip: VallaliaContextMenuStrip
    {

#region Fields

        /// <summary>
        /// Compared with the grid's SelectionMode cast to int, so the C1 enum type never has to be
        /// referenced. Both values turn on the marked commands.
        /// </summary>
        private const int C1SelectionModeMultiListBox = 4;
        private const int C1SelectionModeMultiRange = 7;

        private ToolStripMenuItem checkAllToolStripMenuItem;
        private ToolStripMenuItem uncheckToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripMenuItem checkSelectedToolStripMenuItem;
        private ToolStripMenuItem uncheckSelectedToolStripMenuItem;

#endregion

#region Constructors

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="SelectionContextMenuStrip"/>-Klasse.
        /// </summary>
        public SelectionContextMenuStrip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="SelectionContextMenuStrip"/>-Klasse
        /// mit dem angegebenen Container.
        /// </summary>
        /// <param name="container">
        /// Eine <see cref="IContainer"/>, der die neue Instanz der Klasse enthalten soll.
        /// </param>
        public SelectionContextMenuStrip(IContainer container): base(container)
        {
            InitializeComponent();
        }

#endregion

#region Events

/// <summary>
/// Wird ausgelöst, wenn ein Auswahl-Menüpunkt aktiviert wurde.
/// </summary>
[Description("Wird ausgelöst, wenn ein Auswahl-Menüpunkt aktiviert wurde.")]
public event EventHandler<SelectionItemClickedEventArgs> SelectionItemClicked;

        /// <summary>
        /// Löst das <see cref="SelectionItemClicked" />-Ereignis aus.
        /// </summary>
        /// <param name="e">
        /// Das <see cref="SelectionItemClickedEventArgs" />, welches die Ereignisdaten enthält.
        /// </param>
        protected virtual void OnSelectionItemClicked(SelectionItemClickedEventArgs e)
        {
            // Handlers see the column index before any value is changed and can cancel the write.
            SelectionItemClicked?.Invoke(this, e);

            // Listeners run first and may set Cancel. Values are written only if no listener
            // cancelled and a usable column was found; -1 means none, so nothing changes.
            if (e != null && !e.Cancel && e.ColumnIndex > -1)
            {
                CheckRows(e.ColumnIndex, e.Action, e.SourceControl);
            }
        }

#endregion

#region Methods

        /// <summary>
        /// Löst das <see cref="ToolStrip.ItemClicked" />-Ereignis aus.
        /// </summary>
        /// <param name="e">
        /// Ein<see cref="ToolStripItemClickedEventArgs" />, welches die Ereignisdaten enthält.
        /// </param>
        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            // ItemClicked subscribers are notified before the values are set.
            base.OnItemClicked(e);

            if (e != null)
            {
                if (e.ClickedItem == checkAllToolStripMenuItem)
                {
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
        /// Löst das <see cref="ToolStripDropDown.Opening" />-Ereignis aus.
        /// </summary>
        /// <param name="e">
        /// <see cref="CancelEventArgs" />, welches die Ereignisdaten enthält.
        /// </param>
        protected override void OnOpening(CancelEventArgs e)
        {
            base.OnOpening(e);

            // Enabled states are recomputed at every opening, because ReadOnly, MultiSelect and
            // SelectionMode can change between openings.
            EnableMenuItems();
        }

        /// <summary>
        /// Ermittelt, ob einzelne Einträge im Menü aktiviert bzw. deaktiviert werden müssen.
        /// </summary>
        private void EnableMenuItems()
        {
            switch (SourceControl)
            {
                case DataGridView d:
                    EnableMenuItems(d);
                    break;

                // A CheckedListBox offers only check all and uncheck all; the marked commands stay
                // disabled.
                case CheckedListBox _:
                    checkAllToolStripMenuItem.Enabled = true;
                    uncheckToolStripMenuItem.Enabled = true;
                    checkSelectedToolStripMenuItem.Enabled = false;
                    uncheckSelectedToolStripMenuItem.Enabled = false;
                    break;

                    default:
                        // The C1 check runs before the UltraGrid check. A control matching neither
                        // falls through to all commands disabled.
                        if (IsC1Grid(SourceControl))
                        {
                            EnableC1FlexGridMenuItems(SourceControl);
                        }
                        else if(IsUltraGrid(SourceControl))
                        {
                            checkAllToolStripMenuItem.Enabled = true;
                            uncheckToolStripMenuItem.Enabled = true;
                            checkSelectedToolStripMenuItem.Enabled = true;
                            uncheckSelectedToolStripMenuItem.Enabled = true;
                        }
                        else
                        {
                            // Unrecognised controls, or a null SourceControl, get every command
                            // disabled.
                            checkAllToolStripMenuItem.Enabled = false;
                            uncheckToolStripMenuItem.Enabled = false;
                            checkSelectedToolStripMenuItem.Enabled = false;
                            uncheckSelectedToolStripMenuItem.Enabled = false;
                        }
                    break;
            }
        }

        private static bool IsUltraGrid(Control control)
        {
            if(control == null)
            {
                return false;
            }

        // The type is resolved by name, with no compile-time reference. If it cannot be resolved
        // the result is false, and IsAssignableFrom also matches derived grids.
        var ultraDataGridBaseType = TypeResolver.GetType("Infragistics.Win.UltraWinGrid.UltraGridBase");
            return ultraDataGridBaseType != null && ultraDataGridBaseType.IsAssignableFrom(control.GetType());
        }

        private static bool IsC1Grid(Control control)
        {
            if (control == null)
            {
                return false;
            }

            var c1GridBaseType = TypeResolver.GetType("C1.Win.C1FlexGrid.C1FlexGridBase");
            return c1GridBaseType != null && c1GridBaseType.IsAssignableFrom(control.GetType());
        }

        /// <summary>
        /// The grid is late-bound, so a member missing on the passed object fails only at run time.
        /// </summary>
        private void EnableC1FlexGridMenuItems(dynamic grid)
        {
            if (grid.AllowEditing)
            {
                checkAllToolStripMenuItem.Enabled = true;
                uncheckToolStripMenuItem.Enabled = true;
                // The cast lets the late-bound enum value be compared with the integer constants
                // above.
                var selectionMode = (int) grid.SelectionMode;
                if (selectionMode == C1SelectionModeMultiListBox ||
                    selectionMode == C1SelectionModeMultiRange)
                {
                    checkSelectedToolStripMenuItem.Enabled = true;
                    uncheckSelectedToolStripMenuItem.Enabled = true;
                }
                else
                {
                    checkSelectedToolStripMenuItem.Enabled = false;
                    uncheckSelectedToolStripMenuItem.Enabled = false;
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

        /// <summary>
        /// Ermittelt, ob einzelne Einträge im Menü aktiviert bzw. deaktiviert werden müssen für das angegebene Steuerelement.
        /// </summary>
        /// <param name="grid">Das Steuerelement.</param>
        private void EnableMenuItems(DataGridView grid)
        {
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
                // The marked commands need both MultiSelect and FullRowSelect, even though
                // CheckRows also handles cell selection.
                checkSelectedToolStripMenuItem.Enabled = grid.MultiSelect && grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect;
                uncheckSelectedToolStripMenuItem.Enabled = grid.MultiSelect && grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect;
            }
        }

        private void RaiseSelectionItemClicked(Control sourceControl, CheckActions menuItem)
        {
            // The target column is looked up at click time, so changes to the grid since opening
            // are taken into account.
            OnSelectionItemClicked(new SelectionItemClickedEventArgs(menuItem, sourceControl, FindSupportedColumn(sourceControl)));
        }

        /// <summary>
        /// Ermittelt den ersten unterstützten Spaltenindex im angegebenen Steurelement.
        /// </summary>
        /// <param name="sourceControl">Das Quellsteuerelement.</param>
        /// <returns>Der Spaltenindex oder -1, falls kein unterstützte Spalte gefunden wurde.</returns>
        private static int FindSupportedColumn(Control sourceControl)
        {
            switch (sourceControl)
            {
                case DataGridView grid:
                    return FindSupportedColumn(grid);

                case CheckedListBox _:
                    // A CheckedListBox has no columns. 0 only has to pass the "> -1" check before
                    // CheckRows, and the list box path ignores it.
                    return 0;

                default:
                    if (IsC1Grid(sourceControl))
                    {
                        return FindSupportedC1GridColumn(sourceControl);
                    }

                    if (IsUltraGrid(sourceControl))
                    {
                        return FindSupportedUltraGridColumn(sourceControl);
                    }

                    return -1;
            }
        }

        private static int FindSupportedC1GridColumn(dynamic flexGrid)
        {
            // The first bool column with AllowEditing, in Cols order, is the target.
            foreach (dynamic column in flexGrid.Cols)
            {
                if (column.DataType == typeof(bool) && column.AllowEditing)
                {
                    return column.Index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Ermittelt den ersten unterstützten Spaltenindex im angegebenen DataGridView.
        /// </summary>
        /// <param name="grid">Das <see cref="DataGridView"/>.</param>
        /// <returns>Der Spaltenindex oder -1, falls kein unterstützte Spalte gefunden wurde.</returns>
        private static int FindSupportedColumn(DataGridView grid)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                // The first editable checkbox column in Columns index order wins, not display
                // order. Later checkbox columns are never targeted.
                if (column is DataGridViewCheckBoxColumn && !column.ReadOnly)
                {
                    return column.Index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Ermittelt den ersten unterstützten Spaltenindex im angegebenen UltraGrid.
        /// </summary>
        /// <param name="ultraGrid">Das UltraGrid.</param>
        /// <returns>Der Spaltenindex oder -1, falls kein unterstützte Spalte gefunden wurde.</returns>
        private static int FindSupportedUltraGridColumn(dynamic ultraGrid)
        {
            // Without the CheckEditor type, no column can be recognised, so the result is -1.
            var checkEditorType = TypeResolver.GetType("Infragistics.Win.CheckEditor");
            if (checkEditorType == null)
            {
                return -1;
            }

            // Only single-band grids are searched. Hierarchical layouts return -1, so no command
            // changes any values.
            if (ultraGrid.DisplayLayout.Bands.Count == 1)
            {
                foreach (dynamic column in ultraGrid.DisplayLayout.Bands[0].Columns)
                {
                    // A column qualifies only if it holds bool and its editor is, or derives from,
                    // CheckEditor.
                    if (column.DataType == typeof(bool) && checkEditorType.IsAssignableFrom(column.Editor.GetType()))
                    {
                        return column.Index;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Führt die angegebene Aktion im angegebenen Steuerelement in der Spalte mit dem angegebenen Index durch.
        /// </summary>
        /// <param name="columnIndex">Der Spaltenindex.</param>
        /// <param name="menuItem">Die Aktion.</param>
        /// <param name="control">Das Steuerelement.</param>
        private static void CheckRows(int columnIndex, CheckActions menuItem, Control control)
        {
            switch (control)
            {
                case DataGridView d:
                    CheckRows(columnIndex, menuItem, d);
                    break;

                case CheckedListBox c:
                    CheckRows(menuItem, c);
                    break;

                default:
                    // For any other control, FindSupportedColumn returns -1 and CheckRows is
                    // skipped. The exception is reached only when OnSelectionItemClicked gets
                    // arguments with a column index of 0 or more for such a control.
                    if (IsC1Grid(control))
                    {
                        CheckC1GridRows(columnIndex, menuItem, control);
                    }
                    else if (IsUltraGrid(control))
                    {
                        CheckUltraGridRows(columnIndex, menuItem, control);
                    }
                    else
                        throw new NotSupportedException(
                            $"Steuerungselemente vom Typ {control?.GetType()} werden vom {nameof(SelectionContextMenuStrip)} nicht unterstützt.");
                    break;
            }
        }

        private static void CheckC1GridRows(int columnIndex, CheckActions action, dynamic flexGrid)
        {
            // The Check flag gives the value written, and the Selected flag limits the write to
            // marked rows. UncheckSelected, for example, writes false to marked rows only.
            var checkValue = action.HasFlag(CheckActions.Check);
            if (action.HasFlag(CheckActions.Selected))
            {
                // Only MultiRange reads the rows from Rows.Selected. Every other mode,
                // MultiListBox included, walks the inclusive TopRow..BottomRow span of the current
                // Selection.
                if ((int) flexGrid.SelectionMode == C1SelectionModeMultiRange)
                {
                    foreach (dynamic row in flexGrid.Rows.Selected)
                    {
                        // Rows below Rows.Fixed are the fixed header rows and are never written,
                        // nor are rows with AllowEditing off.
                        if (row.AllowEditing && row.Index >= flexGrid.Rows.Fixed)
                        {
                            row[columnIndex] = checkValue;
                        }
                    }
                }
                else
                {
                    for (int i = flexGrid.Selection.TopRow; i <= flexGrid.Selection.BottomRow; i++)
                    {
                        if (i >= flexGrid.Rows.Fixed)
                        {
                            var row = flexGrid.Rows[i];
                            if (row.AllowEditing)
                            {
                                row[columnIndex] = checkValue;
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (dynamic row in flexGrid.Rows)
                {
                    if (row.AllowEditing && row.Index >= flexGrid.Rows.Fixed)
                    {
                        row[columnIndex] = checkValue;
                    }
                }
            }
        }

        /// <summary>
        /// Setzt im angegebenen Steuerelement den Wert der Zelle mit dem angegebenen Spaltenindex auf den
        /// angegebenen Wert.
        /// </summary>
        /// <param name="columnIndex">Der Spaltenindex.</param>
        /// <param name="action">Die Aktion.</param>
        /// <param name="grid">Das Steuerelement.</param>
        private static void CheckRows(int columnIndex, CheckActions action, DataGridView grid)
        {
            var checkValue = action.HasFlag(CheckActions.Check);
            if (action.HasFlag(CheckActions.Selected))
            {
                // With FullRowSelect, whole selected rows are written. In any other mode, only
                // selected cells in the target column are written. Read-only cells are skipped
                // in both.
                if (grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                {
                    foreach (DataGridViewRow row in grid.SelectedRows)
                    {
                        if (!row.Cells[columnIndex].ReadOnly)
                        {
                            row.Cells[columnIndex].Value = checkValue;
                        }
                    }
                }
                else
                {
                    foreach (DataGridViewCell cell in grid.SelectedCells)
                    {
                        if (cell.ColumnIndex == columnIndex && !cell.ReadOnly)
                        {
                            cell.Value = checkValue;
                        }
                    }
                }
            }
            else
            {
                // Every editable row in the Rows collection is written, whatever the selection;
                // the new-entry row and read-only cells are skipped.
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (!row.IsNewRow && !row.Cells[columnIndex].ReadOnly)
                    {
                        row.Cells[columnIndex].Value = checkValue;
                    }
                }
            }
        }

        /// <summary>
        /// Setzt im angegebenen Steuerelement den Wert der Zelle mit dem angegebenen Spaltenindex auf den
        /// angegebenen Wert.
        /// </summary>
        /// <param name="action">Die Aktion.</param>
        /// <param name="listBox">Das Steuerelement.</param>
        private static void CheckRows(CheckActions action, CheckedListBox listBox)
        {
            // Every item is set, whatever the selection; an empty list changes nothing.
            // SetItemChecked raises ItemCheck for each item.
            for (var index = 0; index < listBox.Items.Count; index++)
            {
                listBox.SetItemChecked(index, action.HasFlag(CheckActions.Check));
            }
        }

        /// <summary>
        /// Setzt im angegebenen Steuerelement den Wert der Zelle mit dem angegebenen Spaltenindex auf den
        /// angegebenen Wert.
        /// </summary>
        /// <param name="columnIndex">Der Spaltenindex.</param>
        /// <param name="action">Die Aktion.</param>
        /// <param name="grid">Das Steuerelement.</param>
        private static void CheckUltraGridRows(int columnIndex, CheckActions action, dynamic grid)
        {
            var checkValue = action.HasFlag(CheckActions.Check);
            if (action.HasFlag(CheckActions.Selected))
            {
                foreach (dynamic row in grid.Selected.Rows)
                {
                    row.Cells[columnIndex].Value = checkValue;
                }
            }
            else
            {
                foreach (dynamic row in grid.Rows)
                {
                    row.Cells[columnIndex].Value = checkValue;
                }
            }
        }

        /// <summary>
        /// The items are built in code. The separator splits the all commands from the marked
        /// commands. Ctrl+A and Ctrl+Shift+A are shown as shortcuts for check all and check marked.
        /// ResumeLayout(false) defers layout until the strip is next laid out.
        /// </summary>
        private void InitializeComponent()
        {
            checkAllToolStripMenuItem = new ToolStripMenuItem("alle auswählen", Resources.SelectAllXp);
            checkAllToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.A;
            uncheckToolStripMenuItem = new ToolStripMenuItem("alle abwählen", Resources.SelectNoneXP);
            toolStripSeparator = new ToolStripSeparator();
            checkSelectedToolStripMenuItem = new ToolStripMenuItem("markierte auswählen", Resources.SelectAllSelectedXP);
            checkSelectedToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.A;
            uncheckSelectedToolStripMenuItem = new ToolStripMenuItem("markierte abwählen", Resources.SelectNoneSelectedXP);
            SuspendLayout();
            Items.AddRange(new ToolStripItem[]
            {
                checkAllToolStripMenuItem,
                uncheckToolStripMenuItem,
                toolStripSeparator,
                checkSelectedToolStripMenuItem,
                uncheckSelectedToolStripMenuItem
            });
            ResumeLayout(false);
        }

#endregion

    }
}
