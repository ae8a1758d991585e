/*
 * Extends the WinForms property grid by reaching into the base control's private members through
 * reflection. The constructor looks up the tool strip, the inner grid view control and a set of
 * grid-view fields, methods and properties, and caches each handle in a readonly field. Wrappers
 * such as Editor, SelectedRow, GetGridEntryFromRow, StartEdit and Commit then call those handles
 * on the grid view, returning a neutral value or doing nothing when a handle was not found. On top
 * of these sit depth-first searches over GridItem trees, expansion helpers, and key handling that
 * moves the selection between property rows, enters edit mode, or resets a property on Delete.
 * Registry state loading and saving are passed on to the base class's COM property browser
 * interface.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel.Com2Interop;
using Microsoft.Win32;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Each private-member handle is resolved once per instance; a missing one is reported through
    /// Trace and leaves the matching feature inert instead of failing construction.
    /// </summary>
    [DesignerCategory("code")]
    [ToolboxBitmap(typeof(PropertyGrid), "PropertyGrid.png")]
    public class PropertyGrid : System.Windows.Forms.PropertyGrid
    {
        /// <summary>
        /// Lookups run in order: the tool strip and grid view come from the base PropertyGrid type,
        /// then the grid view's runtime type supplies the remaining handles, so none of those can
        /// be found when gridView is null.
        /// </summary>
        public PropertyGrid()
            : base()
        {
            // Get tool strip
            FieldInfo info = typeof(System.Windows.Forms.PropertyGrid).GetField("toolStrip", BindingFlags.Instance | BindingFlags.NonPublic);
            // A missing field leaves toolStrip null, which the next check tolerates.
            if (info != null)
            {
                toolStrip = (ToolStrip)info.GetValue(this);
            }

            if (toolStrip != null)
            {
                // Manager render mode makes the tool strip draw with the ToolStripManager's shared
                // renderer.
                toolStrip.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            }

            // Get grid view
            info = typeof(System.Windows.Forms.PropertyGrid).GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
            if (info != null)
            {
                gridView = info.GetValue(this) as Control;
            }
            else
            {
                Trace.TraceError("Can't find field gridView on PropertyGrid");
            }

            // Get internal edit info
            if (gridView != null)
            {
                // GetType gives the concrete runtime type of the inner view, which is where the
                // nonpublic members are looked for.
                Type gridViewType = gridView.GetType();

                editFieldInfo = gridViewType.GetField("edit", BindingFlags.Instance | BindingFlags.NonPublic);
                // Type.EmptyTypes selects the parameterless Commit overload.
                commitInfo = gridViewType.GetMethod("Commit", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                selectedRowInfo = gridViewType.GetField("selectedRow", BindingFlags.Instance | BindingFlags.NonPublic);
                // The explicit parameter list selects the overload taking a single int row index;
                // SelectRow below is resolved the same way.
                getGridEntryFromRowInfo = gridViewType.GetMethod("GetGridEntryFromRow", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int) }, null);
                selectRowInfo = gridViewType.GetMethod("SelectRow", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int) }, null);
                // These two are looked up by name alone; they are later invoked with (GridItem,
                // bool) and with a single bool respectively.
                selectGridEntryInfo = gridViewType.GetMethod("SelectGridEntry", BindingFlags.Instance | BindingFlags.NonPublic);
                f4SelectionInfo = gridViewType.GetMethod("F4Selection", BindingFlags.Instance | BindingFlags.NonPublic);
                dialogButtonInfo = gridViewType.GetProperty("DialogButton", BindingFlags.Instance | BindingFlags.NonPublic);
                dropDownButtonInfo = gridViewType.GetProperty("DropDownButton", BindingFlags.Instance | BindingFlags.NonPublic);

                gridView.LostFocus += OnGridViewLostFocus;
            }

            // Missing handles are only logged here; each member that uses a handle checks it
            // before use.
            if (editFieldInfo == null)
            {
                Trace.TraceError("Can't find field edit on PropertyGridView");
            }

            if (commitInfo == null)
            {
                Trace.TraceError("Can't find method Commit on PropertyGridView");
            }

            if (getGridEntryFromRowInfo == null)
            {
                Trace.TraceError("Can't find method GetGridEntryFromRow on PropertyGridView");
            }

            if (selectGridEntryInfo == null)
            {
                Trace.TraceError("Can't find method SelectGridEntry on PropertyGridView");
            }

            if (f4SelectionInfo == null)
            {
                Trace.TraceError("Can't find method F4Selection on PropertyGridView");
            }

            if (selectedRowInfo == null)
            {
                Trace.TraceError("Can't find field selectedRow on PropertyGridView");
            }
        }

        private void OnGridViewLostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The root's children are the starting point for every FindGridItem search and for
        /// ExpandAllCategories.
        /// </summary>
        [Browsable(false)]
        public GridItem RootGridItem
        {
            get
            {
                // The base class's private root field is read first; only when that field cannot
                // be found does the code climb from the selected item through Parent links until
                // an item with no parent remains, e.g. Property, then Category, then Root returns
                // the Root item.
                FieldInfo info = typeof(System.Windows.Forms.PropertyGrid).GetField("peMain", BindingFlags.Instance | BindingFlags.NonPublic);
                if (info != null)
                {
                    return (GridItem)info.GetValue(this);
                }

                GridItem item = SelectedGridItem;
                do
                {
                    GridItem parent = item.Parent;
                    if (parent == null)
                    {
                        return item;
                    }
                    item = parent;
                }
                while (true);
            }
        }

        /// <summary>
        /// True only while the inline text editor exists, is shown and has keyboard focus; a
        /// visible but unfocused editor counts as not editing.
        /// </summary>
        [Browsable(false)]
        public bool Editing
        {
            get
            {
                TextBox editor = Editor;
                return (editor != null && editor.Visible && editor.Focused);
            }
        }

        /// <summary>
        /// Invokes the grid view's F4Selection with true on the current row; does nothing when that
        /// method was not found.
        /// </summary>
        public void StartEdit()
        {
            if (f4SelectionInfo != null)
            {
                f4SelectionInfo.Invoke(gridView, new object[] { true });
            }
        }

        /// <summary>
        /// Searches depth-first for an item whose descriptor has exactly this name (ordinal,
        /// case-sensitive) and this exact type. The root's children are level 0 and a level-n
        /// item's children are searched only while exitAtLevel &gt; n, so exitAtLevel 0 checks only
        /// the top level; values above 99 return null without searching.
        /// </summary>
        public GridItem FindGridItem(string propertyName, Type propertyType, int exitAtLevel)
        {
            if (propertyType == null)
            {
                throw new ArgumentNullException("propertyType");
            }
            if (exitAtLevel > 99)
            {
                return null;
            }
            GridItem rootGridItem = RootGridItem;
            if ((rootGridItem != null) && (rootGridItem.GridItems.Count > 0))
            {
                return this.FindGridItem(rootGridItem.GridItems, propertyName, propertyType, exitAtLevel, 0);
            }
            return null;
        }

        /// <summary>
        /// Same as the name and type search, but a match must also have a parent, and when owner is
        /// non-null the item's Value must be that very object, compared by reference.
        /// </summary>
        public GridItem FindGridItem(object owner, string propertyName, Type propertyType, int exitAtLevel)
        {
            if (propertyType == null)
            {
                throw new ArgumentNullException("propertyType");
            }
            if (exitAtLevel > 99)
            {
                return null;
            }
            GridItem rootGridItem = RootGridItem;
            if ((rootGridItem != null) && (rootGridItem.GridItems.Count > 0))
            {
                return this.FindGridItem(rootGridItem.GridItems, owner, propertyName, propertyType, exitAtLevel, 0);
            }
            return null;
        }

        /// <summary>
        /// Matches by reference to the descriptor; unlike the name-based overloads, exitAtLevel has
        /// no upper cap here.
        /// </summary>
        public GridItem FindGridItem(PropertyDescriptor descriptor, int exitAtLevel)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException("descriptor");
            }
            GridItem rootGridItem = RootGridItem;
            if ((rootGridItem != null) && (rootGridItem.GridItems.Count > 0))
            {
                return this.FindGridItem(rootGridItem.GridItems, descriptor, exitAtLevel, 0);
            }
            return null;
        }

        /// <summary>
        /// Calls a public CanResetPropertyValue method found on the selected item's runtime type;
        /// false when nothing is selected or the method does not exist.
        /// </summary>
        public bool CanResetSelectedProperty()
        {
            GridItem selectedGridItem = SelectedGridItem;
            if (selectedGridItem == null)
            {
                return false;
            }
            MethodInfo method = selectedGridItem.GetType().GetMethod("CanResetPropertyValue");
            return (method != null) && ((bool)method.Invoke(selectedGridItem, null));
        }

        /// <summary>
        /// Pre-order walk: each item is tested before its children, and a whole subtree is searched
        /// before the next sibling, so with siblings A and B where A's child and B both match, A's
        /// child is returned.
        /// </summary>
        private GridItem FindGridItem(GridItemCollection items, PropertyDescriptor descriptor, int exitAtLevel, int currentLevel)
        {
            foreach (GridItem item in items)
            {
                if (descriptor == item.PropertyDescriptor)
                {
                    return item;
                }
                if ((exitAtLevel > currentLevel) && (item.GridItems.Count > 0))
                {
                    GridItem item2 = this.FindGridItem(item.GridItems, descriptor, exitAtLevel, currentLevel + 1);
                    if (item2 != null)
                    {
                        return item2;
                    }
                }
            }
            return null;
        }

        private GridItem FindGridItem(GridItemCollection items, string propertyName, Type propertyType, int exitAtLevel, int currentLevel)
        {
            foreach (GridItem item in items)
            {
                PropertyDescriptor propertyDescriptor = item.PropertyDescriptor;
                // Items without a descriptor are never matched, but their children are still
                // searched when the level allows.
                if ((propertyDescriptor != null) && (propertyType == propertyDescriptor.PropertyType) && string.Equals(propertyName, propertyDescriptor.Name))
                {
                    return item;
                }
                if ((exitAtLevel > currentLevel) && (item.GridItems.Count > 0))
                {
                    GridItem item2 = this.FindGridItem(item.GridItems, propertyName, propertyType, exitAtLevel, currentLevel + 1);
                    if (item2 != null)
                    {
                        return item2;
                    }
                }
            }
            return null;
        }

        private GridItem FindGridItem(GridItemCollection items, object owner, string propertyName, Type propertyType, int exitAtLevel, int currentLevel)
        {
            foreach (GridItem item in items)
            {
                PropertyDescriptor propertyDescriptor = item.PropertyDescriptor;
                if ((propertyDescriptor != null) && (propertyType == propertyDescriptor.PropertyType) && string.Equals(propertyName, propertyDescriptor.Name) && (item.Parent != null))
                {
                    // When the owner check fails the search carries on into this item's children
                    // and its later siblings.
                    if (owner == null || item.Value == owner)
                    {
                        return item;
                    }
                }

                if ((exitAtLevel > currentLevel) && (item.GridItems.Count > 0))
                {
                    GridItem item2 = this.FindGridItem(item.GridItems, owner, propertyName, propertyType, exitAtLevel, currentLevel + 1);
                    if (item2 != null)
                    {
                        return item2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// No depth limit applies here; the search starts at the root's children, so the root item
        /// itself is never returned.
        /// </summary>
        public GridItem FindGridItem(GridItemType gridItemType)
        {
            GridItem rootGridItem = this.RootGridItem;
            if (rootGridItem == null)
            {
                return null;
            }
            return this.FindGridItem(rootGridItem.GridItems, gridItemType);
        }

        /// <summary>
        /// Matches on reference equality of Value, with exitAtLevel working as in the name searches
        /// and no upper cap.
        /// </summary>
        public GridItem FindGridItem(object propertyValue, int exitAtLevel)
        {
            GridItem rootGridItem = this.RootGridItem;
            if (rootGridItem == null)
            {
                return null;
            }
            return this.FindGridItem(rootGridItem.GridItems, propertyValue, exitAtLevel, 0);
        }

        private GridItem FindGridItem(GridItemCollection items, object propertyValue, int exitAtLevel, int currentLevel)
        {
            foreach (GridItem item in items)
            {
                if (propertyValue == item.Value)
                {
                    return item;
                }
                if ((exitAtLevel > currentLevel) && (item.GridItems.Count > 0))
                {
                    GridItem item2 = this.FindGridItem(item.GridItems, propertyValue, exitAtLevel, currentLevel + 1);
                    if (item2 != null)
                    {
                        return item2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the whole tree below the collection, testing each item before its children.
        /// </summary>
        private GridItem FindGridItem(GridItemCollection items, GridItemType itemType)
        {
            foreach (GridItem item in items)
            {
                if (item.GridItemType == itemType)
                {
                    return item;
                }
                if (item.GridItems.Count > 0)
                {
                    GridItem item2 = this.FindGridItem(item.GridItems, itemType);
                    if (item2 != null)
                    {
                        return item2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The recursion reaches the top before any expanding happens, so ancestors are opened from
        /// the root downward; ancestors are always expanded, the item itself only when expand is
        /// true.
        /// </summary>
        public void EnsureVisible(GridItem item, bool expand)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item.Parent != null)
            {
                this.EnsureVisible(item.Parent, true);
            }
            if (expand && item.Expandable && !item.Expanded)
            {
                item.Expanded = true;
            }
        }

        /// <summary>
        /// Steps one row at a time from the selected row, expanding any collapsed category it lands
        /// on so its properties become the following rows, until it reaches a property row or runs
        /// out. Example: selected row 3, direction +1, row 4 a collapsed category: it is expanded,
        /// row 5 is its first property and becomes selected.
        /// </summary>
        internal bool MoveSelection(int direction, bool enterEditMode)
        {
            GridItem gridEntry;
            int row = SelectedRow;
            // -1 means no selected row or no selectedRow handle.
            if (row == -1)
            {
                return false;
            }

            // Skip rows that are not properties
            do
            {
                if (direction < 0)
                {
                    row--;
                }
                else if (direction > 0)
                {
                    row++;
                }
                else
                {
                    // A zero direction would never move, so it is rejected inside the loop before
                    // any row is read.
                    return false;
                }

                gridEntry = GetGridEntryFromRow(row);
                if ((gridEntry != null) && (gridEntry.GridItemType == GridItemType.Category))
                {
                    if (gridEntry.Expandable)
                    {          
                        if (!gridEntry.Expanded)
                        {
                            gridEntry.Expanded = true;
                        }
                    }
                }
            }
            while ((gridEntry != null) && (gridEntry.GridItemType != GridItemType.Property));

            // Null means the step went past the first or last row, or the row lookup is
            // unavailable; the selection stays unchanged.
            if (gridEntry == null)
            {
                return false;
            }

            SelectGridEntry(gridEntry, true);

            // The buttons are read after the selection changes, so they belong to the new row; a
            // visible drop-down or dialog button cancels inline editing and leaves that editor for
            // the user to open.
            if (enterEditMode)
            {
                Button dropDownButton = DropDownButton;
                if ((dropDownButton != null) && dropDownButton.Visible)
                {
                    enterEditMode = false;
                }
                Button dialogButton = DialogButton;
                if ((dialogButton != null) && dialogButton.Visible)
                {
                    enterEditMode = false;
                }
                if (enterEditMode)
                {
                    StartEdit();
                }
            }

            return true;
        }

        /// <summary>
        /// Invokes the grid view's SelectGridEntry with the entry and the pageIn flag as its two
        /// arguments.
        /// </summary>
        public void SelectGridEntry(GridItem gridEntry, bool pageIn)
        {
            if (selectedRowInfo != null)
            {
                selectGridEntryInfo.Invoke(gridView, new object[] { gridEntry, pageIn });
            }
        }

        /// <summary>
        /// Counts parent links up to but not including the root: a top-level category is level 0, a
        /// property inside it 1, a nested sub-property 2; an item with no parent is also level 0.
        /// </summary>
        public static int GetLevel(GridItem gridItem)
        {
            if (gridItem == null)
            {
                throw new ArgumentNullException("gridItem");
            }

            int level = 0;
            do
            {
                GridItem parent = gridItem.Parent;
                if (parent == null || parent.GridItemType == GridItemType.Root)
                {
                    return level;
                }
                gridItem = parent;
                level++;
            }
            while (true);
        }

        /// <summary>
        /// Collapsing first means only the top-level categories end up open, with their expandable
        /// properties left closed; with no root the method expands every item instead.
        /// </summary>
        public void ExpandAllCategories()
        {
            CollapseAllGridItems();

            GridItem rootGridItem = RootGridItem;
            if (rootGridItem != null)
            {
                foreach (GridItem item in rootGridItem.GridItems)
                {
                    if ((item.GridItemType == GridItemType.Category) && item.Expandable)
                    {
                        item.Expanded = true;
                    }
                }
            }
            else
            {
                ExpandAllGridItems();
            }
        }

        /// <summary>
        /// Expands the item and then each ancestor in turn, walking upward, the reverse order of
        /// EnsureVisible.
        /// </summary>
        private void ExpandParents(GridItem item)
        {
            if (item.Expandable && !item.Expanded)
            {
                item.Expanded = true;
            }
            if (item.Parent != null)
            {
                ExpandParents(item.Parent);
            }
        }

        /// <summary>
        /// The text box is read from the grid view's edit field on first access and cached until
        /// Dispose clears it; a null read is retried on the next access.
        /// </summary>
        protected internal TextBox Editor
        {
            get
            {
                if (editFieldInfo == null)
                {
                    return null;
                }
                if (editor == null)
                {
                    editor = editFieldInfo.GetValue(gridView) as TextBox;
                }
                return editor;
            }
        }

        /// <summary>
        /// Read from the grid view on every access rather than cached; DialogButton below works the
        /// same way.
        /// </summary>
        internal Button DropDownButton
        {
            get
            {
                if (dropDownButtonInfo == null)
                {
                    return null;
                }
                return dropDownButtonInfo.GetValue(gridView, null) as Button;
            }
        }

        internal Button DialogButton
        {
            get
            {
                if (dialogButtonInfo == null)
                {
                    return null;
                }
                return dialogButtonInfo.GetValue(gridView, null) as Button;
            }
        }

        /// <summary>
        /// Short-circuit order means the Invoke and its bool cast run only when both the handle and
        /// the grid view exist, so a missing one yields false.
        /// </summary>
        public bool Commit()
        {
            return
                   commitInfo != null &&
                   gridView != null && 
                   (bool)commitInfo.Invoke(gridView, null);
        }

        /// <summary>
        /// The cast is needed because the base class exposes LoadState and SaveState only through
        /// IComPropertyBrowser, not as public members.
        /// </summary>
        public void LoadState(RegistryKey key)
        {
            ((IComPropertyBrowser)this).LoadState(key);
        }

        public void SaveState(RegistryKey key)
        {
            ((IComPropertyBrowser)this).SaveState(key);
        }

        /// <summary>
        /// Keys are handled here before the focused child control sees them; returning true marks a
        /// key as consumed, while false from MoveSelection lets it go on to normal processing.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case (Keys.Control | Keys.Return):
                    // Enter into edit mode
                    StartEdit();
                    return true;

                // Editing is read on the current row before moving, so pressing Enter or Down
                // while typing opens the editor on the next property.
                case Keys.Return:
                case Keys.Down:
                    return MoveSelection(+1, Editing);

                case Keys.Up:
                    return MoveSelection(-1, Editing);

                case Keys.Tab:
                    return MoveSelection(+1, Editing);

                case (Keys.Shift | Keys.Tab):
                    return MoveSelection(-1, Editing);

                // Outside edit mode Delete resets the selected property if its descriptor allows
                // it; while typing it goes to the base so the text box receives it.
                case Keys.Delete:
                    // Reset selected property to default value
                    if (!Editing)
                    {
                        GridItem selected = SelectedGridItem;
                        if (selected != null && selected.PropertyDescriptor != null)
                        {
                            // GetValueOwner is searched among public and nonpublic instance
                            // methods of the selected item's runtime type; its result is the
                            // object CanResetValue is asked about.
                            MethodInfo info = selected.GetType().GetMethod("GetValueOwner", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            if (info != null)
                            {
                                object owner = info.Invoke(selected, null);
                                if (selected.PropertyDescriptor.CanResetValue(owner))
                                    ResetSelectedProperty();
                            }
                        }

                        // True is returned even when nothing was reset, so Delete is always
                        // consumed outside edit mode.
                        return true;
                    }
                    else
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }

                // F5 behaves the same as Ctrl+Enter.
                case Keys.F5:
                    // Enter into edit mode
                    StartEdit();
                    return true;

                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        protected internal ToolStrip ToolStrip
        {
            get
            {
                return toolStrip;
            }
        }

        /// <summary>
        /// Reads the grid view's selectedRow field; -1 stands in when the handle is missing, which
        /// MoveSelection treats as no selection.
        /// </summary>
        protected internal int SelectedRow
        {
            get
            {
                int rowIndex = -1;
                if (selectedRowInfo != null)
                {
                    rowIndex = (int)selectedRowInfo.GetValue(gridView);
                }
                return rowIndex;
            }
        }

        protected internal Control PropertyGridView
        {
            get
            {
                return gridView;
            }
        }

        /// <summary>
        /// Null is returned for a missing handle or a result that is not a GridItem, which
        /// MoveSelection takes as the end of the rows.
        /// </summary>
        protected internal GridItem GetGridEntryFromRow(int row)
        {
            if (getGridEntryFromRowInfo == null)
            {
                return null;
            }
            return getGridEntryFromRowInfo.Invoke(gridView, new object[] { row }) as GridItem;
        }

        /// <summary>
        /// Invokes the grid view's single-int SelectRow overload; does nothing without the handle.
        /// </summary>
        internal void SelectRow(int row)
        {
            if (selectRowInfo != null)
            {
                selectRowInfo.Invoke(gridView, new object[] { row });
            }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override void Dispose(bool disposing)
        {
            // Only the cached editor reference is dropped; the text box was read from the grid
            // view, not created here, so it is not disposed here.
            if (disposing)
            {
                editor = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Set only in the constructor; any handle may be null when the base control's private
        /// members could not be found.
        /// </summary>
        private readonly ToolStrip toolStrip;
        private readonly Control gridView;
        private readonly FieldInfo editFieldInfo;
        private readonly MethodInfo commitInfo;
        private readonly FieldInfo selectedRowInfo;
        private readonly MethodInfo selectRowInfo;
        private readonly MethodInfo getGridEntryFromRowInfo;
        private readonly MethodInfo selectGridEntryInfo;
        private readonly MethodInfo f4SelectionInfo;
        private readonly PropertyInfo dropDownButtonInfo;
        private readonly PropertyInfo dialogButtonInfo;
        /// <summary>
        /// Filled on first use by Editor and cleared by Dispose.
        /// </summary>
        private TextBox editor;
    }
}
