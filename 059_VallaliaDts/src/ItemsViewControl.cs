/*
 * Shows a list of file items grouped by client number, with a docked preview pane on the right
 * that displays whichever item is activated. Init must supply the authentication info before any
 * item is added, because grouping and the size limit both read it. AddItem and AddItemRange fill
 * the list view and record each Item in a dictionary so RemoveItem can find its row again. Mouse
 * handlers start a file drag once the pointer has moved far enough from where it was pressed, and
 * drops onto the list are passed on to subscribers through DragDropItem and DragOverItem. Two size
 * handlers keep the preview pane narrow enough that the list keeps 180 pixels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Portal.Connection;
using Item = Vallalia.Kanzlei.DTS.Item;
using ItemTypeEnum = Vallalia.Kanzlei.DTS.ItemTypeEnum;

namespace Vallalia.Dts
{
	/// <summary>
	/// Bildansicht
	/// </summary>
    public partial class ItemsViewControl : UserControl
    {
		
		#region Fields			
        /// <summary>
        /// Maps each added Item to its row so RemoveItem can delete that row; an Item can be added
        /// only once until it is removed or Clear runs, since Dictionary.Add throws on a duplicate
        /// key.
        /// </summary>
        readonly Dictionary<Item, ListViewItem> _items;
        /// <summary>
        /// Point where the mouse was last pressed on the list; Point.Empty means no press is in
        /// progress, which MouseMove uses to ignore moves without a button press on the list.
        /// </summary>
        Point _mouseDownOn = Point.Empty;

        /// <summary>
        /// Set by Init and read by AddItem and AddItemRange for the group header of the main client
        /// and for the upload size limit.
        /// </summary>
        private AuthInfo _auth;
        /// <summary>
        /// One list view group per client number, reused for later items with the same number;
        /// Clear does not empty it, so groups survive a Clear.
        /// </summary>
        readonly Dictionary<string, ListViewGroup> _listviewGroups;
        #endregion

        #region CTOR
		/// <summary>
		/// CTOR
		/// </summary>
        public ItemsViewControl()
        {
            InitializeComponent();
            _listviewGroups = new Dictionary<string, ListViewGroup>();
            this.SizeChanged += new EventHandler(ItemsViewControl_SizeChanged);

            // Subscribed here so the 180-pixel rule also applies when the preview pane is docked
            // again, not only when the control is resized.
            DockManager.PropertyChanged += DockManager_PropertyChanged;
            var d = DockManager.PaneFromControl(previewBox);
            if(d != null)
            {
                // Starts the dock area at the control's full size; the SizeChanged and
                // PropertyChanged handlers then shrink it as needed.
                d.DockAreaPane.Size = Size;
            }
            QueryContinueDrag += ItemsViewControl_QueryContinueDrag;
            Load += ItemsViewControl_Load;

            _items = new Dictionary<Item, ListViewItem>();
            // Makes lvImages.Sort order rows by their first column, which holds the item name.
            lvImages.ListViewItemSorter = new ListViewItemComparer();
        }

        internal void Init(AuthInfo auth)
        {
            _auth = auth;
            // Groups are only shown when the account has sub-clients.
            lvImages.ShowGroups = _auth.Untermandanten.Count > 0; 
        }

        private void DockManager_PropertyChanged(object sender, Infragistics.Win.PropertyChangedEventArgs e)
        {
            // Ignores every property change except a change of the docked state.
            if (e.ChangeInfo.FindPropId(Infragistics.Win.UltraWinDock.PropertyIds.DockedState) == null)
                return;
            var d = DockManager.PaneFromControl(previewBox);
            if (d == null)
                return;
            if (d.DockedState != Infragistics.Win.UltraWinDock.DockedState.Docked)
                return;
            var width = d.DockAreaPane.Size.Width;
            var heightTreeView = Height;
            var widthTotal = Width;
            // A control 180 pixels wide or less is left alone, because the pane width would come
            // out as zero or negative.
            if (widthTotal <= 180)
                return;
            // For example, with a control 500 wide and a pane 400 wide, 580 exceeds 500, so the
            // pane is cut to 320 and the list keeps 180 pixels.
            if (180 + width <= widthTotal)
                return;
            width = widthTotal - 180;
            if (d.DockAreaPane != null)
                d.DockAreaPane.Size = new Size(width, heightTreeView);
        }

        private void ItemsViewControl_SizeChanged(object sender, EventArgs e)
        {
            // Same rule as DockManager_PropertyChanged, applied on resize: the preview pane may
            // only take what is left after 180 pixels for the list.
            var p = DockManager.PaneFromControl(previewBox);
            if(p == null)
                return;
            if(p.DockedState != Infragistics.Win.UltraWinDock.DockedState.Docked)
                return;
            int widthTree = p.DockAreaPane.Size.Width;
            int heightTreeView = this.Height;
            int widthTotal = this.Width;

            if (widthTotal <= 180)
                return;
            if (180 + widthTree <= widthTotal)
                return;
            widthTree = widthTotal - 180;
            if (p.DockAreaPane != null)
                p.DockAreaPane.Size = new System.Drawing.Size(widthTree, heightTreeView);
        }

        private void ItemsViewControl_Load(object sender, EventArgs e)
        {
            dockableWindow1.Pane.Text = Properties.Resources.Preview;
            DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
            // These colours and the font replace the designer values each time the control loads.
            lvImages.BackColor = Color.FromArgb(240,246,254);
            _lbHeader.BackColor = Color.FromArgb(178, 204, 241);
            _lbHeader.ForeColor = Color.FromArgb(0, 0, 0);
            _lbHeader.Height = 27;
            _lbHeader.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            // The list runs in Details view and needs one column to show the item names; the
            // header row is hidden, so the column's name is never seen.
            var c = new ColumnHeader {Name = "Dateien"};
            lvImages.Columns.Add(c);

            lvImages.HeaderStyle = ColumnHeaderStyle.None;
        }

        #endregion

        #region Events
        
		private void lvImages_ItemActivate(object sender, System.EventArgs e)
		{
            // Subscribers are told before the preview changes, even when nothing is selected.
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            if (lvImages.SelectedItems.Count > 0)
            {
                // With several rows selected, the last one in the selection collection is
                // previewed.
                var index = lvImages.SelectedItems.Count - 1;
                var item = lvImages.SelectedItems[index].Tag as Item;
                if (item == null)
                {
                    return;
                }
                try
                {
                    // A failure while building the preview is shown to the user instead of leaving
                    // the handler.
                    previewBox.ShowPreview(item.Filename);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                }
            }
            else
            {
                // An activation with no selection empties the preview.
                previewBox.Clear();
            }
		}

        private void lvImages_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a single selected item whose file still exists is opened.
            if (Selected.Count != 1)
                return;
            var s = Selected[0];
            if (!System.IO.File.Exists(s.Filename))
                return;
            try
            {
                // Opens the file with the program the shell associates with it.
                System.Diagnostics.Process.Start(s.Filename);
            }
            catch (Exception exc)
            {
                Trace.TraceError(exc.ToString());
                // If that fails, the error is traced and the Windows "Open with" dialog is shown
                // for the file.
                System.Diagnostics.Process.Start("rundll32.exe", "shell32.dll, OpenAs_RunDLL " + s.Filename);
            }
        }
        #endregion

        #region Public Properties and Methods
        /// <summary>
        /// Each item type of the selection appears once, in the order it is first met.
        /// </summary>
        internal List<ItemTypeEnum> SelectedItemTypes
        {
            get
            {
                var types = new List<ItemTypeEnum>();
                foreach(var item in Selected)
                {
                    if (!types.Contains(item.ItemTyp))
                        types.Add(item.ItemTyp);
                }
                return types;
            }
        }

        public bool IsTypInSelectedItems(ItemTypeEnum typ)
        {
            foreach (var item in Selected)
            {
                if (item.ItemTyp == typ)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a new list on each call from the rows whose Tag holds an Item, in selection
        /// order.
        /// </summary>
        public List<Item> Selected
        {
            get
            {
                var items = new List<Item>();
                foreach (ListViewItem item in lvImages.SelectedItems)
                {
                    if (item.Tag is Item o)
                        items.Add(o);
                }
                return items;
            }
        }

		public string Header
		{
			set {_lbHeader.Text = value;}
		}

		public bool HasDocuments
		{
			get {return lvImages.Items.Count > 0;}
		}


        /// <summary>
        /// Adds the item, re-sorts by name and selects the new row, then previews it through the
        /// activation handler and gives the list the focus.
        /// </summary>
        public void AddItemSortListAndSelect(Item item)
        {
            AddItem(item);
            lvImages.Sort();
            foreach (ListViewItem i in lvImages.Items)
            {
                var changedItem = i.Tag as Item;
                // Matches by reference, so only the row built for this exact Item is selected.
                if (changedItem != null && changedItem == item)
                {
                    i.Selected = true;
                    break;
                }
            }
            lvImages_ItemActivate(this, EventArgs.Empty);
            lvImages.Select();
            lvImages.Focus();
        }


        public void AddItem(Item item)
        {
            // The image list is created on first use and shared by all later items.
            if (lvImages.SmallImageList == null)
            {
                lvImages.SmallImageList = new ImageList();
            }
            ListViewItem listViewItem;
            // One icon per file extension, keyed by the extension; if the shell gives no icon, the
            // row refers to a key that is missing and shows none.
            if (!lvImages.SmallImageList.Images.ContainsKey(item.Extension))
            {
                var img = Vallalia.Common.Win32.GetAssociatedIcon(item.Extension, false);
                if (img != null)
                    lvImages.SmallImageList.Images.Add(item.Extension, img);
            }
            
            ListViewGroup listViewGroup;
            if (!_listviewGroups.TryGetValue(item.Mandantnummer, out listViewGroup))
            {
                // An empty client number marks the main client, whose header uses the number from
                // the authentication info.
                listViewGroup = string.IsNullOrEmpty(item.Mandantnummer)
                    ? new ListViewGroup(item.Mandantnummer, "Hauptmandant: " + _auth.Mandantnummer)
                    : new ListViewGroup(item.Mandantnummer, "Mandant: " + item.Mandantnummer);
                lvImages.Groups.Add(listViewGroup);
                _listviewGroups.Add(item.Mandantnummer, listViewGroup);
            }

            // Files above the account's upload limit are drawn in red and get a tooltip; files
            // exactly at the limit count as allowed.
            if (item.FileSize <= _auth.MaxUploadSize)
            {
                listViewItem = new ListViewItem(new[]{item.Name}, item.Extension, lvImages.ForeColor, lvImages.BackColor, lvImages.Font, listViewGroup);
            }
            else
            {
                listViewItem = new ListViewItem(new[] { item.Name }, item.Extension, Color.Red, lvImages.BackColor, lvImages.Font, listViewGroup)
                {
                    Tag = item
                };
            }
            listViewItem.Tag = item;
            listViewItem.ToolTipText = item.FileSize > _auth.MaxUploadSize ? "Die Datei ist zu groß" : null;
            lvImages.Items.Add(listViewItem);
			_items.Add(item, listViewItem);
            // Widens the single column to fit the longest name.
            lvImages.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
		}

        public void AddItemRange(List<Item> items)
		{
            if (lvImages.SmallImageList == null)
            {
                lvImages.SmallImageList = new ImageList();
            }

            // BeginUpdate and EndUpdate stop the list from redrawing for each row of the batch.
            lvImages.BeginUpdate();
            ListViewItem listViewItem;
			int iview;
			foreach(var item in items)
			{
			    iview = 0;
				if(!lvImages.SmallImageList.Images.ContainsKey(item.Extension))
				{
				    var img = Vallalia.Common.Win32.GetAssociatedIcon(item.Extension, false);
					if(img != null)
						lvImages.SmallImageList.Images.Add(item.Extension, img);
				}
			    // AddItemRange refers to the icon by index instead of key; IndexOfKey gives -1
			    // when no icon was added, so such rows show none.
			    iview = lvImages.SmallImageList.Images.IndexOfKey(item.Extension);

                ListViewGroup listViewGroup;
                if (!_listviewGroups.TryGetValue(item.Mandantnummer, out listViewGroup))
                {
                    listViewGroup = string.IsNullOrEmpty(item.Mandantnummer)
                        ? new ListViewGroup(item.Mandantnummer, "Hauptmandant: " + _auth.Mandantnummer)
                        : new ListViewGroup(item.Mandantnummer, "Mandant: " + item.Mandantnummer);
                    lvImages.Groups.Add(listViewGroup);
                    _listviewGroups.Add(item.Mandantnummer, listViewGroup);
                }

                if (item.FileSize <= _auth.MaxUploadSize)
                {
                    listViewItem = new ListViewItem(new []{item.Name}, iview, lvImages.ForeColor, lvImages.BackColor, lvImages.Font, listViewGroup);
                }
                else
                {
                    listViewItem = new ListViewItem(new[] { item.Name }, iview, Color.Red, lvImages.BackColor, lvImages.Font, listViewGroup)
                    {
                        Tag = item
                    };
                }
                listViewItem.Tag = item;
                listViewItem.ToolTipText = item.FileSize > _auth.MaxUploadSize ? "Die Datei ist zu groß" : null;
                lvImages.Items.Add(listViewItem);
                _items.Add(item, listViewItem);
          }
            lvImages.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            lvImages.EndUpdate();
		}

		public void Clear()
		{
			// Groups and icons stay in place; only the rows and the Item lookup are emptied.
			lvImages.Items.Clear();
			_items.Clear();
		}

		/// <summary>
		/// entfernt das übergebene Item aus der Ansicht
		/// </summary>
		/// <param name="item"></param>
		public void RemoveItem(Item item)
		{
			// Items not shown are ignored.
			if (!_items.ContainsKey(item))
				return;
			
			_items[item].Remove();
			_items.Remove(item);
		}
        
        public void ClearPreview()
        {
            previewBox.Clear();
        }
        #endregion

        public void SelectNextItem()
        {
            // Marks the first row as selected; rows already selected stay selected.
            if(lvImages.Items.Count > 0)
                lvImages.Items[0].Selected = true;
        }

        private void ItemsViewControl_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Escape cancels the drag; the other key state value also cancels it.
            if (e.EscapePressed || e.KeyState == 16)
            {
                e.Action = DragAction.Cancel;
            }
        }

        /// <summary>
        /// Shared by all instances through a static field, and reset to null by ClearDragData.
        /// </summary>
        internal static Object ObjDragItem;

        private void lvImages_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseDownOn = e.Location;
        }

        private void ClearDragData()
        {
            try
            {
                ObjDragItem = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                                "Drag and Drop Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
        }

        private void lvImages_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only with the left or right button held after a press on the list.
            if ((e.Button != MouseButtons.Left && e.Button != MouseButtons.Right) || _mouseDownOn.IsEmpty)
                return;
          
            var xDiff = e.Location.X - _mouseDownOn.X;
            var yDiff = e.Location.Y - _mouseDownOn.Y;

            // The pointer must move more than 5 pixels along either axis from the press point; for
            // example, a move from (10,10) to (16,12) starts a drag because X changed by 6.
            if (xDiff > 5 || xDiff < -5 || yDiff > 5 || yDiff < -5)
            {
                var dateien = new List<string>();
                foreach (Item i in Selected)
                {
                    dateien.Add(i.Filename);
                }

                // Offers the selected files as a file drop list for other programs, and the Item
                // list itself for receivers inside the application.
                var dataObject = new DataObject(DataFormats.FileDrop, dateien.ToArray());
                dataObject.SetData(Selected);
                        
                // Blocks until the drop ends; only copying is offered.
                DoDragDrop(dataObject, DragDropEffects.Copy);
            }
        }

        private void lvImages_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing the press point stops later moves from starting a drag.
            _mouseDownOn = Point.Empty;
        }

        /// <summary>Raised when a click or the code changes the item the preview shows.</summary>
        public event EventHandler SelectedItemChanged;
        public event EventHandler<DragEventArgs> DragDropItem;
        public event EventHandler<DragEventArgs> DragOverItem;

        protected virtual void OnDragDropItem(DragEventArgs e)
        {
             DragDropItem?.Invoke(this, e);
        }

        protected virtual void OnDragOverItem(DragEventArgs e)
        {
             DragOverItem?.Invoke(this, e);
        }

        private void lvImages_MouseHover(object sender, EventArgs e)
        {
            
        }

        #region Private Classes
        /// <summary>
        /// Compares rows by the text of one column, ordinal and ignoring case; the parameterless
        /// form uses the first column.
        /// </summary>
        private class ListViewItemComparer : System.Collections.IComparer
        {
            private readonly int col;
            public ListViewItemComparer()
            {
                col = 0;
            }
            public ListViewItemComparer(int column)
            {
                col = column;
            }
            public int Compare(object x, object y)
            {
                return String.Compare(((ListViewItem) x)?.SubItems[col].Text, ((ListViewItem) y)?.SubItems[col].Text, StringComparison.OrdinalIgnoreCase);
            }
        }
        #endregion

        private void lvImages_DragDrop(object sender, DragEventArgs e)
        {
            // Drops on the list are passed on unchanged; subscribers decide what to accept.
            OnDragDropItem(e);
        }

        private void lvImages_DragOver(object sender, DragEventArgs e)
        {
            OnDragOverItem(e);
        }
        
    }
}
