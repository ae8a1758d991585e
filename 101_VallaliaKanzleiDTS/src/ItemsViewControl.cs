/*
 * Shows a list of Item objects in a details ListView grouped by client number, with a docked
 * preview pane on the right that displays the activated entry. Items enter through AddItem,
 * AddItemRange or AddItemSortListAndSelect, which share an extension-keyed icon cache and a group
 * cache, while _items maps each Item to its list entry so RemoveItem can find it. Init must run
 * before an item with an empty client number is added, because that group's caption reads _auth.
 * Dragging selected entries out packs their file paths and Item list, and drops and drag-overs on
 * the list are forwarded to the DragDropItem and DragOverItem events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;

using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Kanzlei.DTS.Properties;

namespace Vallalia.Kanzlei.DTS
{
    public partial class ItemsViewControl : UserControl
    {
        /// <summary>
        /// Maps each added Item to its list entry; Dictionary.Add throws ArgumentException if the
        /// same Item is added twice without being removed in between.
        /// </summary>
        private readonly Dictionary<Item, ListViewItem> _items;

        /// <summary>
        /// Where the last mouse press on the list happened; Point.Empty means no press is in
        /// progress, which MouseMove treats as "do not start a drag".
        /// </summary>
        private Point _mouseDownOn;
        private AuthInfo _auth;
        /// <summary>
        /// Caches one ListViewGroup per client number so that repeated numbers reuse the same
        /// group; Clear and RemoveItem leave these groups in place.
        /// </summary>
        private readonly Dictionary<string, ListViewGroup> _listviewGroups;

        internal static object _objDragItem;

        public ItemsViewControl()
        {
            InitializeComponent();

            _listviewGroups = new Dictionary<string, ListViewGroup>();

            SizeChanged += ItemsViewControl_SizeChanged;

            DockManager.PropertyChanged += DockManager_PropertyChanged;

            // Sizes the preview's dock area to the whole control at construction; the size
            // handlers below then shrink it once the control has a real width.
            if (DockManager.PaneFromControl(previewBox) != null)
                DockManager.PaneFromControl(previewBox).DockAreaPane.Size = this.Size;
            QueryContinueDrag += ItemsViewControl_QueryContinueDrag;
            Load += ItemsViewControl_Load;
            _items = new Dictionary<Item, ListViewItem>();
            // Sorts entries by ordinal comparison of their displayed name whenever Sort is called.
            lvImages.ListViewItemSorter = new ListViewItemComparer();
        }


        internal void Init(AuthInfo auth)
        {
            _auth = auth;

            // Groups are always created when items are added, but they are only drawn when the
            // login has sub-clients; otherwise the list appears flat.
            lvImages.ShowGroups = (this._auth.Untermandanten.Count > 0);
        }





        /// <summary>
        /// Reacts only to changes of the docked state, so docking the preview pane back in applies
        /// the same width limit as ItemsViewControl_SizeChanged.
        /// </summary>
        private void DockManager_PropertyChanged(object sender, Infragistics.Win.PropertyChangedEventArgs e)
        {
            if (e.ChangeInfo.FindPropId(Infragistics.Win.UltraWinDock.PropertyIds.DockedState) == null)
                return;

            var previewPane = DockManager.PaneFromControl(previewBox);
            if (previewPane == null || previewPane.DockedState != Infragistics.Win.UltraWinDock.DockedState.Docked)
                return;

            int w = previewPane.DockAreaPane.Size.Width;
            int h = this.Height;
            int vw = this.Width;

            // not enough space
            if (vw <= 180) return;


            // Keeps at least 180 pixels for the list. Example: control width 600 and pane width
            // 500 give 180+500=680>600, so the pane is cut to 600-180=420. A control 180 pixels
            // wide or less is left alone.
            if (180 + w <= vw) return;

            // correct size
            w = vw - 180;
            if (previewPane.DockAreaPane != null)
            {
                previewPane.DockAreaPane.Size = new Size(w, h);
            }
        }

        /// <summary>
        /// Reapplies the 180-pixel minimum list width on every resize, for example a width drop to
        /// 500 with a 400-pixel pane gives a pane of 320.
        /// </summary>
        private void ItemsViewControl_SizeChanged(object sender, EventArgs e)
        {
            var previewPane = DockManager.PaneFromControl(previewBox);
            if (previewPane == null || previewPane.DockedState != DockedState.Docked)
                return;

            int w = previewPane.DockAreaPane.Size.Width;
            int h = this.Height;
            int vw = this.Width;

            if (vw <= 180) return;

            if (180 + w <= vw) return;

            // correct size
            w = vw - 180;
            if (previewPane.DockAreaPane != null)
            {
                previewPane.DockAreaPane.Size = new Size(w, h);
            }
        }

        public void SaveSettings()
        {
        }

        private void ItemsViewControl_Load(object sender, EventArgs e)
        {
            // Caption, colours and font are set here, after InitializeComponent, so they override
            // the designer and resource values.
            dockableWindow1.Pane.Text = Resources.Preview;

            DockManager.WindowStyle = WindowStyle.Office2013;

            lvImages.BackColor = Color.FromArgb(240, 246, 254);

            _lbHeader.BackColor = Color.FromArgb(178, 204, 241);
            _lbHeader.ForeColor = Color.FromArgb(0, 0, 0);

            _lbHeader.Height = 27;
            _lbHeader.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);


            //Breite der Liste einstellen. anstelle von Autolayout=true

            var newImageColumnHeader = new ColumnHeader { Name = "Dateien" };

            // The designer creates no column and Details view shows entry text in columns, so this
            // single column holds the names, with its header hidden.
            lvImages.Columns.Add(newImageColumnHeader);
            lvImages.HeaderStyle = ColumnHeaderStyle.None;
        }

        private void lvImages_ItemActivate(object sender, EventArgs e)
        {
            if (lvImages.SelectedItems.Count > 0)
            {
                // With several entries selected the preview shows the last one in SelectedItems
                // order; an entry whose Tag is not an Item leaves the current preview as it is,
                // and only an empty selection clears it.
                var lvItem = lvImages.SelectedItems[lvImages.SelectedItems.Count - 1];
                var item = lvItem.Tag as Item;
                if (item == null) return;

                try
                {
                    previewBox.ShowPreview(item.Filename);
                }
                catch (Exception ex)
                {
                    // A preview failure is reported to the user instead of escaping the event
                    // handler.
                    ExceptionHandler.Show(this, ex);
                }
            }
            else
                previewBox.Clear();
        }

        private void lvImages_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Opening happens only for exactly one selected Item, and only while its file still
            // exists on disk.
            if (this.Selected.Count != 1) return;

            var item = this.Selected[0];

            if (!File.Exists(item.Filename) )
                return;

            try
            {
                // Opens the file with its associated program; if that throws, the error is traced
                // and the Windows "Open with" dialog is offered for the same path instead.
                Process.Start(item.Filename);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                Process.Start("rundll32.exe", "shell32.dll, OpenAs_RunDLL " + item.Filename);
            }
        }

        /// <summary>
        /// Die Typen der ausgewählten Items
        /// </summary>
        internal List<ItemTypeEnum> SelectedItemTypes
        {
            get
            {
                // Each type appears once, in order of its first occurrence in the selection; an
                // empty selection yields an empty list.
                var result = new List<ItemTypeEnum>();

                foreach (var item in this.Selected)
                {
                    if (!result.Contains(item.ItemTyp))
                        result.Add(item.ItemTyp);
                }

                return result;
            }
        }

        public bool IsTypInSelectedItems(ItemTypeEnum typ)
        {
            foreach (var item in this.Selected)
            {
                if (item.ItemTyp == typ)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Selected items
        /// </summary>
        public List<Item> Selected
        {
            get
            {
                // Builds a new list on every call from the current ListView selection, skipping
                // entries whose Tag is not an Item.
                var result = new List<Item>();
                foreach (var listViewItem in lvImages.SelectedItems)
                {
                    var item = (listViewItem as ListViewItem).Tag as Item;
                    if (item != null)
                        result.Add(item);
                }

                return result;
            }
        }

        public string Header
        {
            set { _lbHeader.Text = value; }
        }

        public bool HasDocuments
        {
            get
            {
                return lvImages.Items.Count > 0;
            }
        }

        public void AddItemSortListAndSelect(Item item)
        {
            AddItem(item);

            // Sorting first means the new entry's position is final before it gets selected.
            lvImages.Sort();

            // select item
            foreach (ListViewItem lvi in lvImages.Items)
            {
                Item itemVal = lvi.Tag as Item;
                // Only the first matching entry is selected; entries that were already selected
                // stay selected.
                if (itemVal != null && itemVal == item)
                {
                    lvi.Selected = true;
                    break;
                }
            }

            // Calls the activation handler directly so the preview follows the new selection
            // without a user click.
            this.lvImages_ItemActivate(this, EventArgs.Empty);

            lvImages.Select();
            lvImages.Focus();
        }

        public void AddItem(Item item)
        {
            if (lvImages.SmallImageList == null)
            {
                lvImages.SmallImageList = new ImageList();
            }


            // Icons are cached in the image list under the extension as key, so each extension's
            // associated icon is fetched once; if none is found, the entry gets an image key with
            // no image and shows no icon.
            if (!lvImages.SmallImageList.Images.ContainsKey(item.Extension))
            {
                Image img = Common.Win32.GetAssociatedIcon(item.Extension, false);

                if (img != null)
                    lvImages.SmallImageList.Images.Add(item.Extension, img);
            }

            ListViewGroup group;
            //set the group for the items
            if (!_listviewGroups.TryGetValue(item.Mandantnummer, out group))
            {
                if (string.IsNullOrEmpty(item.Mandantnummer))
                    group = new ListViewGroup(item.Mandantnummer, "Hauptmandant: " + _auth.Mandantnummer);
                else
                    group = new ListViewGroup(item.Mandantnummer, "Mandant: " + item.Mandantnummer);

                lvImages.Groups.Add(group);
                _listviewGroups.Add(item.Mandantnummer, group);
            }

            var lvItem = new ListViewItem(item.Name, item.Extension, group)
                               {
                                   Tag = item
                               };

            lvImages.Items.Add(lvItem);
            _items.Add(item, lvItem);

            // Resizes the single column to fit the widest name after every addition.
            lvImages.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        public void AddItemRange(List<Item> items)
        {
            if (lvImages.SmallImageList == null)
            {
                lvImages.SmallImageList = new ImageList();
            }

            // BeginUpdate suppresses redrawing while the batch is added, and the column is resized
            // once at the end before EndUpdate repaints; the per-item steps match AddItem.
            lvImages.BeginUpdate();
            foreach (Item item in items)
            {
                if (!lvImages.SmallImageList.Images.ContainsKey(item.Extension))
                {
                    Image img = Common.Win32.GetAssociatedIcon(item.Extension, false);

                    if (img != null)
                        lvImages.SmallImageList.Images.Add(item.Extension, img);
                }

                ListViewGroup group;
                //set the group for the items
                if (!_listviewGroups.TryGetValue(item.Mandantnummer, out group))
                {
                    if (string.IsNullOrEmpty(item.Mandantnummer))
                        group = new ListViewGroup(item.Mandantnummer, "Hauptmandant: " + _auth.Mandantnummer);
                    else
                        group = new ListViewGroup(item.Mandantnummer, "Mandant: " + item.Mandantnummer);

                    lvImages.Groups.Add(group);
                    _listviewGroups.Add(item.Mandantnummer, group);
                }

                var lvItem = new ListViewItem(item.Name, item.Extension, group)
                {
                    Tag = item
                };

                lvImages.Items.Add(lvItem);
                _items.Add(item, lvItem);
            }

            lvImages.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            lvImages.EndUpdate();
        }

        public void Clear()
        {
            // Removes entries and the Item map but keeps groups, the group cache and the image
            // list, so a later add with a known client number or extension reuses them.
            lvImages.Items.Clear();

            _items.Clear();
        }

        public void RemoveItem(Item item)
        {
            // Unknown items are ignored; known ones are removed from the list and from the map
            // together so both stay in step.
            if (!_items.ContainsKey(item))
                return;

            _items[item].Remove();
            _items.Remove(item);
        }

        public void ClearPreview()
        {
            previewBox.Clear();
        }

        public void SelectNextItem()
        {
            if (lvImages.Items.Count > 0)
            {
                // Marks the first entry as selected without clearing other selections.
                lvImages.Items[0].Selected = true;
            }
        }

        private void ItemsViewControl_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Cancels the drag when Escape is pressed or KeyState is exactly 16; the test is for
            // equality, so 16 combined with any other key or button bit does not cancel.
            if (e.EscapePressed == true || e.KeyState == 16)
            {
                e.Action = DragAction.Cancel;
            }
        }

        private void lvImages_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseDownOn = e.Location;
        }


        private void ClearDragData()
        {
            try
            {
                _objDragItem = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Drag and Drop Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void lvImages_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left or right button is held and a press on the list
            // was recorded.
            if ((e.Button != MouseButtons.Left && e.Button != MouseButtons.Right) || _mouseDownOn.IsEmpty)
                return;

            int moveX = e.Location.X - _mouseDownOn.X;
            int moveY = e.Location.Y - _mouseDownOn.Y;

            // The pointer must move more than 5 pixels on either axis: a press at (10,10) followed
            // by a move to (16,10) gives moveX 6 and starts the drag, while a move to (15,15) does
            // not.
            if (moveX > 5 || moveX < -5 || moveY > 5 || moveY < -5)
            {
                var files = new List<string>();
                foreach (var item in this.Selected)
                {
                    files.Add(item.Filename);
                }

                // The data carries the file paths as FileDrop for other programs and the Item list
                // under its own type as format for receivers in this program; only the copy effect
                // is offered.
                var dataObject = new DataObject(DataFormats.FileDrop, files.ToArray());
                dataObject.SetData(Selected);
                this.DoDragDrop(dataObject, DragDropEffects.Copy);
            }
        }

        private void lvImages_MouseUp(object sender, MouseEventArgs e)
        {
            // Resets the press marker so later moves without a new press start no drag.
            _mouseDownOn = Point.Empty;
        }




        private void lvImages_DragDrop(object sender, DragEventArgs e)
        {
            OnDragDropItem(e);
        }

        private void lvImages_DragOver(object sender, DragEventArgs e)
        {
            OnDragOverItem(e);
        }

        public event EventHandler<DragEventArgs> DragDropItem;
        public event EventHandler<DragEventArgs> DragOverItem;

        /// <summary>
        /// Raises DragDropItem with this control as sender; with no subscribers a drop on the list
        /// does nothing.
        /// </summary>
        protected virtual void OnDragDropItem(DragEventArgs e)
        {
            if (DragDropItem != null)
            {
                DragDropItem(this, e);
            }
        }
        protected virtual void OnDragOverItem(DragEventArgs e)
        {
            if (DragOverItem != null)
            {
                DragOverItem(this, e);
            }
        }

        /// <summary>
        /// This class is an implementation of the IComparer interface.
        /// </summary>
        private class ListViewItemComparer : System.Collections.IComparer
        {
            private int col;
            public ListViewItemComparer()
            {
                col = 0;
            }
            public ListViewItemComparer(int column)
            {
                col = column;
            }
            /// <summary>
            /// Compares the chosen subitem's text ordinally and case-sensitively, so "B" sorts
            /// before "a"; the parameterless constructor uses column 0, the entry name.
            /// </summary>
            public int Compare(object x, object y)
            {
                return String.CompareOrdinal(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
            }
        }


    }
}
