// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the grid control, written from its callers.
// It keeps rows, columns, cell values (its own or those of the bound list), cell styles, images and check marks,
// the cursor and selection, and raises the events the callers handle. It paints cells with plain GDI+ text.
// Its own cell editor (a text box, started by double-click, F2 or a typed character; a drop-down for a cell with a DataMap
// or a ComboList of items, C1FlexGridBase.Lists.cs) commits on Enter and Tab,
// discards on Escape and commits when focus leaves it; KeyDownEdit/KeyPressEdit see its keys first, and a cancelled
// StartEdit opens none. "..."/"|..." cells show a button raising CellButtonClick (C1FlexGridBase.Buttons.cs).
// Outline nodes open and close by a click on their glyph (C1FlexGridBase.Tree.cs), raising BeforeCollapse and AfterCollapse.
// A column header dragged onto another column's place moves the column (C1FlexGridBase.Drag.cs).
// With ShowErrors on, cells and rows with an error text show a sign and a tooltip (C1FlexGridBase.Errors.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using BorderStyleEnum = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum;

namespace C1.Win.C1FlexGrid
{
    public struct HitTestInfo
    {
        public HitTestInfo(int row, int column, Point point) { Row = row; Column = column; Point = point; }
        public int Row { get; }
        public int Column { get; }
        public Point Point { get; }
    }

    public partial class C1FlexGridBase : Control, ISupportInitialize
    {
        readonly Dictionary<(Row, Column), CellStyle> cellStyles = new Dictionary<(Row, Column), CellStyle>();
        readonly Dictionary<(Row, Column), Image> cellImages = new Dictionary<(Row, Column), Image>();
        readonly Dictionary<(Row, Column), CheckEnum> cellChecks = new Dictionary<(Row, Column), CheckEnum>();
        readonly Dictionary<(Row, Column), object> cellUserData = new Dictionary<(Row, Column), object>();
        readonly HashSet<Row> subtotalRows = new HashSet<Row>();
        object dataSource;
        string dataMember = "";
        IBindingList boundList;
        CurrencyManager currencyManager;
        bool positioning;
        int row = -1, col = -1, rowSel = -1, colSel = -1;
        int initCount;
        bool redraw = true;
        bool binding;
        Control editor;
        bool ownEditor;
        int editRow = -1, editCol = -1;
        Point scrollPosition;
        string styleInfo;
        Util.BaseControls.BorderStyleEnum borderStyle = Util.BaseControls.BorderStyleEnum.Fixed3D;
        DrawModeEnum drawMode = DrawModeEnum.Normal;

        public C1FlexGridBase()
        {
            Styles = new CellStyleCollection();
            Rows = new RowCollection(this) { DefaultSize = 17 };
            Cols = new ColumnCollection(this) { DefaultSize = 75 };
            Tree = new GridTree(this);
            Rows.Fixed = 1;
            Cols.Fixed = 1;
            Rows.Count = 1;
            Cols.Count = 1;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
        }

        public RowCollection Rows { get; }
        public ColumnCollection Cols { get; }
        public CellStyleCollection Styles { get; }
        public GridTree Tree { get; }

        public bool AllowEditing { get; set; } = true;
        public AllowDraggingEnum AllowDragging { get; set; } = AllowDraggingEnum.Columns;
        public AllowMergingEnum AllowMerging { get; set; }
        public AllowResizingEnum AllowResizing { get; set; } = AllowResizingEnum.Columns;
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        public bool AllowAddNew { get; set; }
        public bool AllowDelete { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        public bool AutoResize { get; set; } = true;
        public AutoSearchEnum AutoSearch { get; set; }
        public double AutoSearchDelay { get; set; }
        public bool AutoClipboard { get; set; }
        public bool ExtendLastCol { get; set; }
        public FocusRectEnum FocusRect { get; set; } = FocusRectEnum.Light;
        public HighLightEnum HighLight { get; set; } = HighLightEnum.Always;
        public KeyActionEnum KeyActionEnter { get; set; } = KeyActionEnum.MoveDown;
        public KeyActionEnum KeyActionTab { get; set; } = KeyActionEnum.None;
        public SelectionModeEnum SelectionMode { get; set; }
        public ShowButtonsEnum ShowButtons { get; set; } = ShowButtonsEnum.WhenEditing;
        public ShowThemedHeadersEnum ShowThemedHeaders { get; set; } = ShowThemedHeadersEnum.Both;
        public bool ShowErrors { get; set; }
        public bool ShowSort { get; set; } = true;
        public bool ShowCursor { get; set; }
        public bool ShowCellLabels { get; set; }
        public DragModeEnum DragMode { get; set; }
        public DropModeEnum DropMode { get; set; }
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Both;
        public ToolTip ToolTip { get; set; }
        public bool UseCompatibleTextRendering { get; set; }
        public string EditMask { get; set; }
        public object Tag2 { get; set; }

        public virtual Util.BaseControls.BorderStyleEnum BorderStyle { get => borderStyle; set { borderStyle = value; Invalidate(); } }
        public virtual DrawModeEnum DrawMode { get => drawMode; set { drawMode = value; Invalidate(); } }

        public bool Redraw
        {
            get => redraw;
            set
            {
                redraw = value;
                if (value) Invalidate();
            }
        }

        public Point ScrollPosition
        {
            get => scrollPosition;
            set
            {
                var p = new Point(Math.Min(0, value.X), Math.Min(0, value.Y));
                if (p == scrollPosition) return;
                var old = new CellRange(this, TopRow, LeftCol, TopRow, LeftCol);
                scrollPosition = p;
                Invalidate();
                AfterScroll?.Invoke(this, new RangeEventArgs(old, new CellRange(this, TopRow, LeftCol, TopRow, LeftCol)));
            }
        }

        // ----- data binding -----

        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                Bind();
                OnGridChanged(this, new GridChangedEventArgs(GridChangedTypeEnum.DataSource, -1, -1));
            }
        }

        public string DataMember
        {
            get => dataMember;
            set
            {
                dataMember = value ?? "";
                Bind();
                OnGridChanged(this, new GridChangedEventArgs(GridChangedTypeEnum.DataMember, -1, -1));
            }
        }

        /// <summary>The rows that show an item of the bound list.</summary>
        internal List<Row> DataRows => Rows.items.FindAll(r => r.DataSource != null);

        public void SetDataBinding(object dataSource, string dataMember)
        {
            this.dataMember = dataMember ?? "";
            DataSource = dataSource;
        }

        void Bind()
        {
            if (boundList != null) boundList.ListChanged -= BoundListChanged;
            boundList = null;
            if (currencyManager != null) currencyManager.CurrentChanged -= CurrencyCurrentChanged;
            currencyManager = null;
            foreach (var c in Cols) c.boundProperty = null;
            if (dataSource == null)
            {
                Rows.Count = Rows.Fixed;
                return;
            }
            var list = ListBindingHelper.GetList(dataSource, dataMember) as IList;
            var props = ItemProperties(list);
            binding = true;
            try
            {
                if (AutoGenerateColumns)
                {
                    Cols.Count = Cols.Fixed;
                    foreach (PropertyDescriptor p in props)
                    {
                        if (!p.IsBrowsable) continue;
                        var c = Cols.Add(p.Name);
                        c.DataType = p.PropertyType;
                        c.boundProperty = p;
                        c.Caption = p.DisplayName;
                    }
                }
                else
                {
                    foreach (var c in Cols)
                        if (!string.IsNullOrEmpty(c.Name)) c.boundProperty = FindProperty(list, props, c.Name);
                }
                Rows.items.RemoveRange(Rows.Fixed, Rows.items.Count - Rows.Fixed);
                if (list != null)
                    foreach (var item in list)
                    {
                        var r = new Row(this) { DataSource = item };
                        Rows.items.Add(r);
                    }
                foreach (var c in Cols)
                    if (c.boundProperty != null && Rows.Fixed > 0 && !c.Caption.Equals(c.boundProperty.DisplayName) && c.Caption == c.Name)
                        c.Caption = c.boundProperty.DisplayName;
            }
            finally { binding = false; }
            boundList = list as IBindingList;
            if (boundList != null) boundList.ListChanged += BoundListChanged;
            // a binding source's current item and the cursor row follow each other
            if (dataSource is ICurrencyManagerProvider provider && dataMember.Length == 0)
            {
                currencyManager = provider.CurrencyManager;
                currencyManager.CurrentChanged += CurrencyCurrentChanged;
            }
            int cursor = CurrentRow();
            if (cursor < 0) cursor = Math.Min(row, Rows.Count - 1);
            if (cursor < Rows.Fixed && Rows.Count > Rows.Fixed) cursor = Rows.Fixed;
            MoveCursor(cursor, col < Cols.Fixed && Cols.Count > Cols.Fixed ? Cols.Fixed : col);
            Invalidate();
        }

        void CurrencyCurrentChanged(object sender, EventArgs e) => FollowCurrent();

        /// <summary>Puts the cursor on the row of the binding source's current item (once the rows show it).</summary>
        void FollowCurrent()
        {
            int r = positioning ? -1 : CurrentRow();
            if (r >= 0 && r != row) Select(r, Math.Max(col, Cols.Fixed));
        }

        /// <summary>The row of the binding source's current item; -1 where there is none or no row shows it.</summary>
        int CurrentRow()
        {
            if (currencyManager == null || currencyManager.Position < 0 || currencyManager.Position >= currencyManager.Count) return -1;
            var item = currencyManager.List[currencyManager.Position];
            return Rows.items.FindIndex(Rows.Fixed, x => x.DataSource != null && Equals(x.DataSource, item));
        }

        /// <summary>
        /// Moves the cursor where binding or rows and columns coming and going put it, raising the events a move in code raises;
        /// the move cannot be cancelled (the old cell may be gone), finishes no edit and leaves the binding source's position.
        /// </summary>
        void MoveCursor(int r, int c)
        {
            if (r != row || c != col) Select(r, c, r, c, false, true);
        }

        /// <summary>The properties of the bound list's items (a typed list's own, else those of the item type).</summary>
        internal static PropertyDescriptorCollection ItemProperties(IList list)
        {
            if (list is ITypedList typed) return typed.GetItemProperties(null);
            var type = list == null ? null : ListBindingHelper.GetListItemType(list);
            if ((type == null || type == typeof(object)) && list != null && list.Count > 0) type = list[0]?.GetType();
            return type == null ? PropertyDescriptorCollection.Empty : TypeDescriptor.GetProperties(type);
        }

        /// <summary>
        /// The item property a named column binds; a binding source over a plain list leaves properties that are not browsable out
        /// of its item properties, and a named column binds them there as it does on the plain list.
        /// </summary>
        static PropertyDescriptor FindProperty(IList list, PropertyDescriptorCollection props, string name)
        {
            var p = props.Find(name, true);
            if (p == null && list is BindingSource source && !(source.List is ITypedList))
                p = ItemProperties(source.List).Find(name, true);
            return p;
        }

        bool ItemTypeChanged(IList list)
        {
            var props = ItemProperties(list);
            foreach (var c in Cols)
                if (c.boundProperty != null && FindProperty(list, props, c.boundProperty.Name)?.ComponentType != c.boundProperty.ComponentType) return true;
            int browsable = 0;
            foreach (PropertyDescriptor p in props) if (p.IsBrowsable) browsable++;
            return AutoGenerateColumns && Cols.Count - Cols.Fixed != browsable;
        }

        void BoundListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && e.PropertyDescriptor != null)
            {
                // a property of an item changed; an item replaced by another (no property named) takes the rows' way below
                Invalidate();
            }
            else if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged || e.ListChangedType == ListChangedType.Reset && ItemTypeChanged((IList)sender))
            {
                // the items' properties changed (e.g. a binding source got a list of another type): bind anew
                Bind();
            }
            else
            {
                // Rows of items still in the list are kept (with their user data and styles), in the list's order.
                var list = (IList)sender;
                var old = new Dictionary<object, Row>();
                for (int i = Rows.Fixed; i < Rows.items.Count; i++)
                    if (Rows.items[i].DataSource != null && !old.ContainsKey(Rows.items[i].DataSource)) old[Rows.items[i].DataSource] = Rows.items[i];
                Rows.items.RemoveRange(Rows.Fixed, Rows.items.Count - Rows.Fixed);
                foreach (var item in list)
                {
                    if (item != null && old.TryGetValue(item, out var kept)) { old.Remove(item); Rows.items.Add(kept); }
                    else Rows.items.Add(new Row(this) { DataSource = item });
                }
                int r = positioning ? -1 : CurrentRow();
                MoveCursor(r >= 0 ? r : Math.Min(row, Rows.Count - 1), col);
                Invalidate();
            }
            OnDataRefresh(e);
        }

        protected virtual void OnDataRefresh(ListChangedEventArgs e) => AfterDataRefresh?.Invoke(this, e);

        internal void OnStructureChanged()
        {
            if (binding) return;
            MoveCursor(Math.Min(row, Rows.Count - 1), Math.Min(col, Cols.Count - 1));
            Invalidate();
        }

        // ----- cell data -----

        public object this[int row, int col] { get => GetData(row, col); set => SetData(row, col, value); }
        public object this[int row, string colName] { get => GetData(row, colName); set => SetData(row, colName, value); }

        public object GetData(int row, string colName) => GetData(row, Cols.IndexOf(colName));

        public virtual object GetData(int row, int col)
        {
            var r = Rows[row];
            var c = Cols[col];
            if (r.DataSource != null && c.boundProperty != null)
                return c.boundProperty.GetValue(r.DataSource);
            r.values.TryGetValue(c, out var v);
            if (r.DataSource != null && GetUnboundValue != null)
            {
                var e = new UnboundValueEventArgs(row, col, v);
                OnGetUnboundValue(e);
                return e.Value;
            }
            if (v == null && row < Rows.Fixed && row == 0 && c.boundProperty != null) return c.boundProperty.DisplayName;
            return v;
        }

        public bool SetData(int row, string colName, object value) => SetData(row, Cols.IndexOf(colName), value);
        public bool SetData(int row, int col, object value) => SetData(row, col, value, true);

        public virtual bool SetData(int row, int col, object value, bool coerce)
        {
            var r = Rows[row];
            var c = Cols[col];
            if (coerce && value != null && row >= Rows.Fixed)
            {
                var t = c.boundProperty != null ? c.boundProperty.PropertyType : c.DataType;
                if (!TryCoerce(value, t, out value)) return false;
            }
            if (r.DataSource != null && c.boundProperty != null)
            {
                if (c.boundProperty.IsReadOnly) return false;
                c.boundProperty.SetValue(r.DataSource, value);
            }
            else if (r.DataSource != null && SetUnboundValue != null)
            {
                r.values[c] = value;
                OnSetUnboundValue(new UnboundValueEventArgs(row, col, value));
            }
            else
            {
                r.values[c] = value;
            }
            Invalidate();
            return true;
        }

        static bool TryCoerce(object value, Type type, out object result)
        {
            result = value;
            if (type == null || type.IsInstanceOfType(value)) return true;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (value is string s && s.Length == 0) { result = target.IsValueType && target == type ? Activator.CreateInstance(target) : null; return true; }
                if (target.IsEnum) { result = value is string es ? Enum.Parse(target, es) : Enum.ToObject(target, value); return true; }
                var conv = TypeDescriptor.GetConverter(target);
                if (value is string str && conv.CanConvertFrom(typeof(string))) { result = conv.ConvertFromString(null, CultureInfo.CurrentCulture, str); return true; }
                result = Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>Called when an edit is committed; stores the value.</summary>
        protected virtual bool SetDataEdit(int row, int col, object data, bool coerce) => SetData(row, col, data, coerce);

        public string GetDataDisplay(int row, int col) => GetDataDisplay(row, col, out _, out _);

        public virtual string GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
        {
            img = GetCellImage(row, col);
            chk = GetCellCheck(row, col);
            var v = GetData(row, col);
            var c = Cols[col];
            if (row >= Rows.Fixed)
            {
                var map = GetCellStyleDisplay(row, col).DataMap ?? c.DataMap;
                if (map != null && v != null && map.Contains(v)) v = map[v];
                if (c.ImageMap != null && v != null && c.ImageMap.Contains(v))
                {
                    img = c.ImageMap[v] as Image;
                    if (!c.ImageAndText) return "";
                }
                if (v is bool b && chk == CheckEnum.None) { chk = b ? CheckEnum.Checked : CheckEnum.Unchecked; return ""; }
                var format = GetCellStyleDisplay(row, col).Format ?? c.Format;
                if (!string.IsNullOrEmpty(format) && v is IFormattable f) return f.ToString(format, CultureInfo.CurrentCulture);
            }
            return v == null || v is DBNull ? "" : Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        public object GetUserData(int row, int col) { cellUserData.TryGetValue((Rows[row], Cols[col]), out var v); return v; }
        public void SetUserData(int row, int col, object data) { cellUserData[(Rows[row], Cols[col])] = data; }

        public void Clear() => Clear(ClearFlags.All);

        public void Clear(ClearFlags flags)
        {
            if ((flags & ClearFlags.Content) != 0)
                foreach (var r in Rows) if (r.DataSource == null) r.values.Clear();
            if ((flags & ClearFlags.Style) != 0) cellStyles.Clear();
            if ((flags & ClearFlags.UserData) != 0) cellUserData.Clear();
            cellImages.Clear();
            cellChecks.Clear();
            Invalidate();
        }

        public Row AddItem(string item) => AddItem((item ?? "").Split('\t'));

        public Row AddItem(object[] items) => AddItem(items, Cols.Fixed);

        public Row AddItem(string item, int index)
        {
            var r = Rows.Insert(index);
            var items = (item ?? "").Split('\t');
            for (int i = 0; i < items.Length && Cols.Fixed + i < Cols.Count; i++) SetData(r.Index, Cols.Fixed + i, items[i], false);
            return r;
        }

        public Row AddItem(object[] items, int startCol)
        {
            var r = Rows.Add();
            for (int i = 0; i < items.Length && startCol + i < Cols.Count; i++) SetData(r.Index, startCol + i, items[i], false);
            return r;
        }

        public void RemoveItem() => Rows.Remove(Rows.Count - 1);
        public void RemoveItem(int index) => Rows.Remove(index);

        // ----- cell styles, images, checks -----

        public CellStyle GetCellStyle(int row, int col) { cellStyles.TryGetValue((Rows[row], Cols[col]), out var s); return s; }

        public void SetCellStyle(int row, int col, CellStyle style)
        {
            var key = (Rows[row], Cols[col]);
            if (style == null) cellStyles.Remove(key); else cellStyles[key] = style;
            Invalidate();
        }

        public void SetCellStyle(int row, int col, string styleName) => SetCellStyle(row, col, Styles[styleName]);

        /// <summary>The style the cell is shown with: its own, else the row's, the column's, the fixed or normal style.</summary>
        public CellStyle GetCellStyleDisplay(int row, int col)
        {
            var s = GetCellStyle(row, col);
            if (s != null) return s;
            if (Rows[row].Style != null) return Rows[row].Style;
            if (row < Rows.Fixed || col < Cols.Fixed) return Cols[col].StyleFixed ?? Styles.Fixed;
            return Cols[col].Style ?? Styles.Normal;
        }

        public Image GetCellImage(int row, int col) { cellImages.TryGetValue((Rows[row], Cols[col]), out var i); return i; }

        public void SetCellImage(int row, int col, Image image)
        {
            var key = (Rows[row], Cols[col]);
            if (image == null) cellImages.Remove(key); else cellImages[key] = image;
            Invalidate();
        }

        public CheckEnum GetCellCheck(int row, int col)
        {
            if (cellChecks.TryGetValue((Rows[row], Cols[col]), out var c)) return c;
            if (row >= Rows.Fixed && (Cols[col].DataType == typeof(bool) || Cols[col].boundProperty?.PropertyType == typeof(bool)))
                return GetData(row, col) is bool b && b ? CheckEnum.Checked : CheckEnum.Unchecked;
            return CheckEnum.None;
        }

        public void SetCellCheck(int row, int col, CheckEnum check)
        {
            if (row >= Rows.Fixed && (Cols[col].DataType == typeof(bool) || Cols[col].boundProperty?.PropertyType == typeof(bool)))
                SetData(row, col, check == CheckEnum.Checked || check == CheckEnum.TSChecked);
            else if (check == CheckEnum.None) cellChecks.Remove((Rows[row], Cols[col]));
            else cellChecks[(Rows[row], Cols[col])] = check;
            Invalidate();
        }

        public CellRange GetCellRange(int row, int col) => new CellRange(this, row, col, row, col);
        public CellRange GetCellRange(int row1, int col1, int row2, int col2) => new CellRange(this, row1, col1, row2, col2);
        public CellRange GetMergedRange(int row, int col) => GetMergedRange(row, col, true);

        /// <summary>The range a cell shows in; cells are not merged here, so it is the cell itself.</summary>
        public virtual CellRange GetMergedRange(int row, int col, bool clip) => GetCellRange(row, col);

        // ----- cursor and selection -----

        public int Row { get => row; set => Select(value, col); }
        public int Col { get => col; set => Select(row, value); }
        public int RowSel { get => rowSel; set => Select(row, col, value, colSel); }
        public int ColSel { get => colSel; set => Select(row, col, rowSel, value); }
        public CellRange Selection => new CellRange(this, Math.Min(row, rowSel), Math.Min(col, colSel), Math.Max(row, rowSel), Math.Max(col, colSel));
        public int MouseRow { get; private set; } = -1;
        public int MouseCol { get; private set; } = -1;

        public int TopRow
        {
            get
            {
                int y = -scrollPosition.Y;
                int top = 0;
                for (int i = Rows.Fixed; i < Rows.Count; i++)
                {
                    if (top >= y) return i;
                    top += Rows[i].HeightDisplay;
                }
                return Rows.Count > Rows.Fixed ? Rows.Fixed : -1;
            }
            set
            {
                int y = 0;
                for (int i = Rows.Fixed; i < value && i < Rows.Count; i++) y += Rows[i].HeightDisplay;
                ScrollPosition = new Point(scrollPosition.X, -y);
            }
        }

        public int BottomRow
        {
            get
            {
                int h = ClientSize.Height, y = 0, last = -1;
                for (int i = 0; i < Rows.Fixed; i++) y += Rows[i].HeightDisplay;
                for (int i = Math.Max(TopRow, Rows.Fixed); i < Rows.Count && y < h; i++) { y += Rows[i].HeightDisplay; last = i; }
                return last;
            }
        }

        public int LeftCol => Cols.Count > Cols.Fixed ? Cols.Fixed : -1;

        public void Select() => Focus();
        public void Select(int row, int col) => Select(row, col, row, col, true);
        public void Select(int row, int col, bool show) => Select(row, col, row, col, show);
        public void Select(int row, int col, int rowSel, int colSel) => Select(row, col, rowSel, colSel, true);
        public void Select(CellRange range) => Select(range.r1, range.c1, range.r2, range.c2, true);
        public void Select(CellRange range, bool show) => Select(range.r1, range.c1, range.r2, range.c2, show);

        public virtual void Select(int row, int col, int rowSel, int colSel, bool show) => Select(row, col, rowSel, colSel, show, false);

        void Select(int row, int col, int rowSel, int colSel, bool show, bool forced)
        {
            if (row >= Rows.Count) row = rowSel = Rows.Count - 1;
            if (col >= Cols.Count) col = colSel = Cols.Count - 1;
            if (SelectionMode == SelectionModeEnum.Row || SelectionMode == SelectionModeEnum.ListBox || SelectionMode == SelectionModeEnum.Cell)
                rowSel = row;
            if (SelectionMode == SelectionModeEnum.Cell || SelectionMode == SelectionModeEnum.Column)
                colSel = col;
            if (row == this.row && col == this.col && rowSel == this.rowSel && colSel == this.colSel) return;
            var oldRange = Selection;
            var newRange = new CellRange(this, Math.Min(row, rowSel), Math.Min(col, colSel), Math.Max(row, rowSel), Math.Max(col, colSel));
            var e = new RangeEventArgs(oldRange, newRange);
            bool rowColChanges = row != this.row || col != this.col;
            if (rowColChanges)
            {
                OnBeforeRowColChange(e);
                if (e.Cancel && !forced) return;
            }
            OnBeforeSelChange(e);
            if (e.Cancel && !forced) return;
            if (editor != null && !forced) FinishEditing();
            this.row = row; this.col = col; this.rowSel = rowSel; this.colSel = colSel;
            if (currencyManager != null && !positioning && !forced && row >= Rows.Fixed && Rows[row].DataSource != null)
            {
                // the selected row's item becomes the binding source's current one
                int position = currencyManager.List.IndexOf(Rows[row].DataSource);
                positioning = true;
                try { if (position >= 0 && position != currencyManager.Position) currencyManager.Position = position; }
                finally { positioning = false; }
            }
            if (show && row >= 0 && col >= 0) ShowCell(row, col);
            if (rowColChanges)
            {
                OnAfterRowColChange(new RangeEventArgs(oldRange, newRange));
                RowColChange?.Invoke(this, EventArgs.Empty);
            }
            OnAfterSelChange(new RangeEventArgs(oldRange, newRange));
            SelChange?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        public void ShowCell(int row, int col)
        {
            if (row < Rows.Fixed || row >= Rows.Count) return;
            if (row < TopRow) TopRow = row;
            else if (BottomRow >= 0 && row > BottomRow) TopRow = Math.Max(Rows.Fixed, row - Math.Max(0, BottomRow - TopRow));
        }

        public Rectangle GetCellRect(int row, int col) => GetCellRect(row, col, false);

        public Rectangle GetCellRect(int row, int col, bool show)
        {
            if (show) ShowCell(row, col);
            var r = Rows[row];
            var c = Cols[col];
            int x = col < Cols.Fixed + Cols.Frozen ? c.Left - scrollPosition.X : c.Left;
            int y = row < Rows.Fixed ? r.Top - scrollPosition.Y : r.Top;
            return new Rectangle(x, y, c.WidthDisplay, r.HeightDisplay);
        }

        public HitTestInfo HitTest(Point pt) => HitTest(pt.X, pt.Y);

        /// <summary>The cell under the mouse pointer.</summary>
        public HitTestInfo HitTest() => HitTest(PointToClient(MousePosition));

        /// <summary>Repaints the cells of the range.</summary>
        public void Invalidate(int row1, int col1, int row2, int col2)
        {
            if (row2 < row1 || col2 < col1 || row1 < 0 || col1 < 0 || row2 >= Rows.Count || col2 >= Cols.Count) return;
            Invalidate(Rectangle.Union(GetCellRect(row1, col1), GetCellRect(row2, col2)));
        }

        /// <summary>Repaints one cell.</summary>
        public void Invalidate(int row, int col) => Invalidate(row, col, row, col);

        public HitTestInfo HitTest(int x, int y)
        {
            int hr = -1, hc = -1;
            int[] tops = RowTops(), lefts = ColLefts();
            for (int i = 0; i < Rows.Count && hr < 0; i++)
                if (Rows[i].HeightDisplay > 0 && y >= tops[i] && y < tops[i] + Rows[i].HeightDisplay) hr = i;
            for (int i = 0; i < Cols.Count && hc < 0; i++)
                if (Cols[i].WidthDisplay > 0 && x >= lefts[i] && x < lefts[i] + Cols[i].WidthDisplay) hc = i;
            return new HitTestInfo(hr, hc, new Point(x, y));
        }

        /// <summary>The top of each row on screen; fixed rows do not scroll.</summary>
        int[] RowTops()
        {
            var tops = new int[Rows.Count];
            int y = 0;
            for (int i = 0; i < Rows.Count; i++)
            {
                tops[i] = i < Rows.Fixed ? y : y + scrollPosition.Y;
                y += Rows[i].HeightDisplay;
            }
            return tops;
        }

        /// <summary>The left edge of each column on screen; fixed and frozen columns do not scroll.</summary>
        int[] ColLefts()
        {
            var lefts = new int[Cols.Count];
            int x = 0;
            for (int i = 0; i < Cols.Count; i++)
            {
                lefts[i] = i < Cols.Fixed + Cols.Frozen ? x : x + scrollPosition.X;
                x += Cols[i].WidthDisplay;
            }
            return lefts;
        }

        // ----- editing -----

        public Control Editor
        {
            get => editor;
            set => editor = value;
        }

        public bool StartEditing() => StartEditing(row, col);

        public virtual bool StartEditing(int row, int col)
        {
            if (row < Rows.Fixed || col < Cols.Fixed || !AllowEditing || !Rows[row].AllowEditing || !Cols[col].AllowEditing) return false;
            if (editor != null) FinishEditing();
            var e = new RowColEventArgs(row, col);
            OnBeforeEdit(e);
            if (e.Cancel) return false;
            Select(row, col);
            OnStartEdit(e);
            if (e.Cancel || IsButtonOnly(row, col)) return false;
            editRow = row; editCol = col;
            var custom = GetCellStyleDisplay(row, col).Editor;
            ownEditor = custom == null;
            editor = custom ?? (Control)ListEditor(row, col) ?? new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None, Text = GetDataDisplay(row, col) };
            if (editor is IC1EmbeddedEditor embedded)
            {
                embedded.C1EditorInitialize(GetData(row, col), null);
                embedded.C1EditorUpdateBounds(GetCellRect(row, col));
            }
            else
            {
                editor.Bounds = EditorBounds(row, col);
            }
            if (ownEditor)
            {
                // the own editor commits on Enter and Tab, discards on Escape and commits when focus leaves it
                editor.PreviewKeyDown += (s, k) => k.IsInputKey |= k.KeyCode == Keys.Enter || k.KeyCode == Keys.Tab || k.KeyCode == Keys.Escape;
                editor.KeyDown += EditorKeyDown;
                editor.KeyPress += EditorKeyPress;
                editor.Leave += (s, a) => { if (ReferenceEquals(editor, s)) FinishEditing(); };
            }
            OnSetupEditor(e);
            Controls.Add(editor);
            editor.Focus();
            return true;
        }

        public bool FinishEditing() => FinishEditing(false);

        public virtual bool FinishEditing(bool cancel)
        {
            if (editor == null) return true;
            var ed = editor;
            int r = editRow, c = editCol;
            if (!cancel)
            {
                var ve = new ValidateEditEventArgs(r, c, GetCellCheck(r, c));
                OnValidateEdit(ve);
                if (ve.Cancel) return false;
                var value = ed is IC1EmbeddedEditor embedded ? embedded.C1EditorGetValue() : ownEditor && ed is ComboBox list ? ListValue(list, r, c) : ed.Text;
                if (!SetDataEdit(r, c, value, true)) return false;
            }
            editor = null;
            Controls.Remove(ed);
            if (ownEditor) ed.Dispose();
            if (!cancel) OnAfterEdit(new RowColEventArgs(r, c));
            return true;
        }

        void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDownEditTakes(sender, e)) return;
            if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Escape) return;
            e.Handled = e.SuppressKeyPress = true;
            if (!FinishEditing(e.KeyCode == Keys.Escape)) return;
            Focus();
            if (e.KeyCode == Keys.Enter) Move(KeyActionEnter, false, true);
            else if (e.KeyCode == Keys.Tab) Move(KeyActionTab, true, !e.Shift);
        }

        /// <summary>Moves the cursor as a key action says; Tab with no move (or past the last cell with MoveAcrossOut) leaves the grid.</summary>
        void Move(KeyActionEnum action, bool tab, bool forward)
        {
            int r = row, c = col;
            if (action == KeyActionEnum.MoveDown) r = Math.Min(Rows.Count - 1, r + 1);
            else if (action == KeyActionEnum.MoveAcross || action == KeyActionEnum.MoveLeftRight) c = Math.Min(Cols.Count - 1, c + 1);
            else if (action == KeyActionEnum.MoveAcrossOut && c < Cols.Count - 1) c++;
            else if (action == KeyActionEnum.MoveAcrossOut && r < Rows.Count - 1) { r++; c = Cols.Fixed; }
            else
            {
                if (tab) (FindForm() ?? Parent)?.SelectNextControl(this, forward, true, true, true);
                return;
            }
            if (r >= 0 && c >= 0) Select(r, c, r, c, true);
        }

        // ----- sorting, subtotals, sizing -----

        public void Sort(SortFlags flags, int col) => Sort(flags, col, col);

        public virtual void Sort(SortFlags flags, int col1, int col2)
        {
            var data = Rows.items.GetRange(Rows.Fixed, Rows.items.Count - Rows.Fixed);
            var keyed = new List<KeyValuePair<Row, object[]>>();
            foreach (var r in data)
            {
                var keys = new object[col2 - col1 + 1];
                for (int c = col1; c <= col2; c++) keys[c - col1] = GetData(r.Index, c);
                keyed.Add(new KeyValuePair<Row, object[]>(r, keys));
            }
            int sign = (flags & SortFlags.Descending) != 0 ? -1 : 1;
            var ordered = new List<KeyValuePair<Row, object[]>>(keyed);
            // stable: ties keep their order
            var index = new Dictionary<Row, int>();
            for (int i = 0; i < keyed.Count; i++) index[keyed[i].Key] = i;
            ordered.Sort((a, b) =>
            {
                for (int i = 0; i < a.Value.Length; i++)
                {
                    int cmp = CompareValues(a.Value[i], b.Value[i], (flags & SortFlags.IgnoreCase) != 0);
                    if (cmp != 0) return sign * cmp;
                }
                return index[a.Key].CompareTo(index[b.Key]);
            });
            Rows.items.RemoveRange(Rows.Fixed, data.Count);
            foreach (var kv in ordered) Rows.items.Add(kv.Key);
            foreach (var c in Cols) c.Sort = SortFlags.None;
            for (int c = col1; c <= col2; c++) Cols[c].Sort = flags & (SortFlags.Ascending | SortFlags.Descending);
            SortColumn = Cols[col1];
            Invalidate();
        }

        static int CompareValues(object a, object b, bool ignoreCase)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            if (a is string sa && b is string sb) return string.Compare(sa, sb, ignoreCase, CultureInfo.CurrentCulture);
            if (a is IComparable ca && a.GetType() == b.GetType()) return ca.CompareTo(b);
            return string.Compare(Convert.ToString(a, CultureInfo.CurrentCulture), Convert.ToString(b, CultureInfo.CurrentCulture), ignoreCase, CultureInfo.CurrentCulture);
        }

        /// <summary>The column the rows were last sorted by (or whose sort was shown), null if none.</summary>
        public Column SortColumn { get; private set; }

        public void ShowSortAt(SortFlags flags, int col)
        {
            foreach (var c in Cols) c.Sort = SortFlags.None;
            SortColumn = col >= 0 && col < Cols.Count ? Cols[col] : null;
            if (SortColumn != null) SortColumn.Sort = flags;
            Invalidate();
        }

        /// <summary>Clear removes the subtotal rows. Otherwise a node row of the level goes before each group of rows
        /// whose values in groupFrom..groupTo are equal, showing the group's value (with None no total is computed).</summary>
        public void Subtotal(AggregateEnum function) => Subtotal(function, 0, -1, -1, -1, null);
        public void Subtotal(AggregateEnum function, int level, int groupOn, int totalOn) => Subtotal(function, level, groupOn, groupOn, totalOn, null);
        public void Subtotal(AggregateEnum function, int level, int groupFrom, int groupTo, int totalOn) => Subtotal(function, level, groupFrom, groupTo, totalOn, null);

        public void Subtotal(AggregateEnum function, int level, int groupFrom, int groupTo, int totalOn, string caption)
        {
            if (function == AggregateEnum.Clear)
            {
                Rows.items.RemoveAll(r => subtotalRows.Contains(r));
                subtotalRows.Clear();
                OnStructureChanged();
                return;
            }
            object[] last = null;
            int start = -1;
            for (int i = Rows.Fixed; i <= Rows.Count; i++)
            {
                bool end = i == Rows.Count;
                if (!end && subtotalRows.Contains(Rows[i]) && Rows[i].OwnNode != null && Rows[i].OwnNode.Level < level) { last = null; continue; }
                if (!end && subtotalRows.Contains(Rows[i])) continue;
                object[] key = null;
                if (!end)
                {
                    key = new object[groupTo - groupFrom + 1];
                    for (int c = groupFrom; c <= groupTo; c++) key[c - groupFrom] = GetData(i, c);
                }
                if (end || last == null || !SameKey(last, key))
                {
                    if (start >= 0 && last != null && function != AggregateEnum.None && totalOn >= 0)
                        SetData(start, totalOn, Aggregate(function, start + 1, i - 1, totalOn), false);
                    if (end) break;
                    var node = new Row(this);
                    node.IsNode = true;
                    node.OwnNode.Level = level;
                    Rows.items.Insert(i, node);
                    subtotalRows.Add(node);
                    int tc = Tree.Column >= 0 ? Tree.Column : groupFrom;
                    node.values[Cols[tc]] = caption != null ? string.Format(caption, key) : key[0];
                    start = i;
                    last = key;
                    i++;
                }
            }
            OnStructureChanged();
        }

        static bool SameKey(object[] a, object[] b)
        {
            for (int i = 0; i < a.Length; i++) if (!Equals(a[i], b[i])) return false;
            return true;
        }

        object Aggregate(AggregateEnum f, int r1, int r2, int c)
        {
            double sum = 0, max = double.MinValue, min = double.MaxValue;
            int n = 0;
            for (int r = r1; r <= r2; r++)
            {
                if (subtotalRows.Contains(Rows[r])) continue;
                var v = GetData(r, c);
                if (v == null || v is DBNull) continue;
                n++;
                if (f == AggregateEnum.Count) continue;
                double d = Convert.ToDouble(v, CultureInfo.CurrentCulture);
                sum += d; max = Math.Max(max, d); min = Math.Min(min, d);
            }
            switch (f)
            {
                case AggregateEnum.Count: return n;
                case AggregateEnum.Average: return n == 0 ? 0 : sum / n;
                case AggregateEnum.Max: return n == 0 ? 0 : max;
                case AggregateEnum.Min: return n == 0 ? 0 : min;
                default: return sum;
            }
        }

        public void AutoSizeCol(int col) => AutoSizeCols(0, col, Rows.Count - 1, col, 0, AutoSizeFlags.None);
        public void AutoSizeCol(int col, int extraSpace) => AutoSizeCols(0, col, Rows.Count - 1, col, extraSpace, AutoSizeFlags.None);
        public void AutoSizeCols() => AutoSizeCols(0, 0, Rows.Count - 1, Cols.Count - 1, 0, AutoSizeFlags.None);
        public void AutoSizeCols(int extraSpace) => AutoSizeCols(0, 0, Rows.Count - 1, Cols.Count - 1, extraSpace, AutoSizeFlags.None);
        public void AutoSizeCols(int col1, int col2, int extraSpace) => AutoSizeCols(0, col1, Rows.Count - 1, col2, extraSpace, AutoSizeFlags.None);

        public virtual void AutoSizeCols(int row1, int col1, int row2, int col2, int extraSpace, AutoSizeFlags flags)
        {
            var levels = TreeLevels();
            for (int c = col1; c <= col2 && c < Cols.Count; c++)
            {
                int w = 0;
                for (int r = Math.Max(0, row1); r <= row2 && r < Rows.Count; r++)
                {
                    if ((flags & AutoSizeFlags.IgnoreHidden) != 0 && !Rows[r].Visible) continue;
                    var s = GetCellStyleDisplay(r, c);
                    w = Math.Max(w, TextRenderer.MeasureText(GetDataDisplay(r, c), s.Font).Width + TreeIndent(levels, r, c));
                }
                Cols[c].Width = w + extraSpace + 4;
                AfterResizeColumn?.Invoke(this, new RowColEventArgs(-1, c));
            }
            Invalidate();
        }

        public void AutoSizeRow(int row) => AutoSizeRows(row, 0, row, Cols.Count - 1, 0, AutoSizeFlags.None);
        public void AutoSizeRows() => AutoSizeRows(0, 0, Rows.Count - 1, Cols.Count - 1, 0, AutoSizeFlags.None);

        public void AutoSizeRows(int row1, int col1, int row2, int col2, int extraSpace, AutoSizeFlags flags)
        {
            using (var g = CreateGraphics()) AutoSizeRows(g, row1, col1, row2, col2, extraSpace, flags);
        }

        protected virtual void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extraSpace, AutoSizeFlags flags)
        {
            for (int r = Math.Max(0, row1); r <= row2 && r < Rows.Count; r++)
            {
                int h = 0;
                for (int c = Math.Max(0, col1); c <= col2 && c < Cols.Count; c++)
                {
                    var s = GetCellStyleDisplay(r, c);
                    var size = s.WordWrap
                        ? TextRenderer.MeasureText(g, GetDataDisplay(r, c), s.Font, new Size(Cols[c].WidthDisplay, int.MaxValue), TextFormatFlags.WordBreak)
                        : TextRenderer.MeasureText(g, GetDataDisplay(r, c), s.Font);
                    h = Math.Max(h, size.Height);
                }
                Rows[r].Height = Math.Max(h + extraSpace + 2, Rows.MinSize);
            }
            Invalidate();
        }

        // ----- layout strings -----

        /// <summary>The column layout as the designer writes it: "count,fixed,frozen,...,Columns:index{Name:"..";Caption:"..";Width:n;...}\t...".</summary>
        public string ColumnInfo
        {
            get
            {
                var sb = new StringBuilder();
                sb.Append(Cols.Count).Append(',').Append(Cols.Fixed).Append(',').Append(Cols.Frozen).Append(",0,0,").Append(Rows.DefaultSize * 5).Append(",Columns:");
                for (int i = 0; i < Cols.Count; i++)
                {
                    var c = Cols[i];
                    var parts = new List<string>();
                    if (c.Width >= 0) parts.Add("Width:" + c.Width);
                    if (!string.IsNullOrEmpty(c.Name)) parts.Add("Name:\"" + c.Name + "\"");
                    if (!string.IsNullOrEmpty(c.Caption) && c.Caption != c.Name) parts.Add("Caption:\"" + c.Caption + "\"");
                    if (!c.AllowEditing) parts.Add("AllowEditing:False");
                    if (!c.Visible) parts.Add("Visible:False");
                    if (c.DataType != null) parts.Add("DataType:" + c.DataType.FullName);
                    if (parts.Count > 0) sb.Append(i).Append('{').Append(string.Join(";", parts)).Append(";}\t");
                }
                return sb.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                int colon = value.IndexOf("Columns:", StringComparison.Ordinal);
                var head = (colon < 0 ? value : value.Substring(0, colon)).Split(',');
                if (head.Length > 1 && int.TryParse(head[0], out int count) && int.TryParse(head[1], out int fixedCols))
                {
                    Cols.Count = count;
                    Cols.Fixed = fixedCols;
                    if (head.Length > 2 && int.TryParse(head[2], out int frozen)) Cols.Frozen = frozen;
                }
                if (colon < 0) return;
                foreach (var entry in value.Substring(colon + 8).Split('\t'))
                {
                    int brace = entry.IndexOf('{');
                    if (brace < 0 || !int.TryParse(entry.Substring(0, brace), out int index) || index >= Cols.Count) continue;
                    var c = Cols[index];
                    var body = entry.Substring(brace + 1).TrimEnd('}');
                    foreach (var kv in SplitPairs(body))
                    {
                        switch (kv.Key)
                        {
                            case "Width": c.Width = int.Parse(kv.Value, CultureInfo.InvariantCulture); break;
                            case "Name": c.Name = kv.Value; break;
                            case "Caption": c.Caption = kv.Value; break;
                            case "AllowEditing": c.AllowEditing = bool.Parse(kv.Value); break;
                            case "AllowSorting": c.AllowSorting = bool.Parse(kv.Value); break;
                            case "AllowResizing": c.AllowResizing = bool.Parse(kv.Value); break;
                            case "AllowDragging": c.AllowDragging = bool.Parse(kv.Value); break;
                            case "Visible": c.Visible = bool.Parse(kv.Value); break;
                            case "ComboList": c.ComboList = kv.Value; break;
                            case "DataType": c.DataType = Type.GetType(kv.Value); break;
                            case "Style":
                                foreach (var s in SplitPairs(kv.Value))
                                {
                                    if (s.Key == "DataType") c.DataType = Type.GetType(s.Value);
                                    else if (s.Key == "Format") c.Format = s.Value;
                                    else if (s.Key == "TextAlign" && Enum.TryParse(s.Value, out TextAlignEnum ta)) c.TextAlign = ta;
                                }
                                break;
                            case "StyleFixed":
                                foreach (var s in SplitPairs(kv.Value))
                                    if (s.Key == "TextAlign" && Enum.TryParse(s.Value, out TextAlignEnum tf)) c.TextAlignFixed = tf;
                                break;
                        }
                    }
                }
                OnGridChanged(this, new GridChangedEventArgs(GridChangedTypeEnum.ColumnInfo, -1, -1));
            }
        }

        /// <summary>Splits "Key:value;Key:"quoted";..." into pairs; quotes may nest one level as in Style:"Format:"G";".</summary>
        static IEnumerable<KeyValuePair<string, string>> SplitPairs(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                int colon = s.IndexOf(':', i);
                if (colon < 0) yield break;
                string key = s.Substring(i, colon - i).Trim();
                int j = colon + 1;
                string val;
                if (j < s.Length && s[j] == '"')
                {
                    // a quoted value ends at a quote followed by ';' that closes the outer quote
                    int k = j + 1, depth = 0;
                    while (k < s.Length)
                    {
                        if (s[k] == '"')
                        {
                            bool closes = k + 1 >= s.Length || s[k + 1] == ';' || s[k + 1] == '}';
                            if (closes && depth == 0) break;
                            if (s[k - 1] == ':') depth++;
                            else if (closes) depth--;
                        }
                        k++;
                    }
                    val = s.Substring(j + 1, Math.Max(0, k - j - 1));
                    i = Math.Min(s.Length, k + 2);
                }
                else
                {
                    int semi = s.IndexOf(';', j);
                    if (semi < 0) semi = s.Length;
                    val = s.Substring(j, semi - j);
                    i = semi + 1;
                }
                yield return new KeyValuePair<string, string>(key, val);
            }
        }

        /// <summary>
        /// The styles as the designer writes them: "Name{Font:..;BackColor:..;ForeColor:..;}\t...". The string is kept as
        /// given; a style it names is added to Styles with these elements.
        /// </summary>
        public string StyleInfo
        {
            get => styleInfo;
            set
            {
                styleInfo = value;
                foreach (var entry in (value ?? "").Split('\t'))
                {
                    int brace = entry.IndexOf('{');
                    if (brace <= 0) continue;
                    var style = Styles.Add(entry.Substring(0, brace).Trim());
                    foreach (var kv in SplitPairs(entry.Substring(brace + 1).TrimEnd('}')))
                    {
                        if (kv.Key == "Font") style.Font = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(kv.Value);
                        else if (kv.Key == "BackColor") style.BackColor = (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromInvariantString(kv.Value);
                        else if (kv.Key == "ForeColor") style.ForeColor = (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromInvariantString(kv.Value);
                        else if (kv.Key == "ComboList") style.ComboList = kv.Value;
                    }
                }
            }
        }

        // ----- initialisation -----

        public virtual void BeginInit() { initCount++; }
        public virtual void EndInit() { if (initCount > 0) initCount--; if (initCount == 0) Invalidate(); }

        // ----- events -----

        public event ListChangedEventHandler AfterDataRefresh;
        public event RowColEventHandler BeforeEdit;
        public event RowColEventHandler StartEdit;
        public event RowColEventHandler SetupEditor;
        public event RowColEventHandler AfterEdit;
        public event ValidateEditEventHandler ValidateEdit;
        public event RowColEventHandler CellChanged;
        public event RowColEventHandler CellButtonClick;
        public event RowColEventHandler CellChecked;
        public event RowColEventHandler BeforeCollapse;
        public event RowColEventHandler AfterCollapse;
        public event RangeEventHandler AfterScroll;
        public event RowColEventHandler AfterResizeColumn;
        public event RangeEventHandler BeforeSelChange;
        public event RangeEventHandler AfterSelChange;
        public event RangeEventHandler BeforeRowColChange;
        public event RangeEventHandler AfterRowColChange;
        public event EventHandler SelChange;
        public event EventHandler RowColChange;
        public event EventHandler MouseHoverCell;
        public event SortColEventHandler BeforeSort;
        public event SortColEventHandler AfterSort;
        public event DragRowColEventHandler BeforeDragColumn;
        public event DragRowColEventHandler AfterDragColumn;
        public event DragRowColEventHandler BeforeDragRow;
        public event DragRowColEventHandler AfterDragRow;
        public event GetErrorInfoEventHandler GetCellErrorInfo;
        public event GetErrorInfoEventHandler GetRowErrorInfo;
        public event UnboundValueEventHandler GetUnboundValue;
        public event UnboundValueEventHandler SetUnboundValue;
        public event OwnerDrawCellEventHandler OwnerDrawCell;
        public event GridChangedEventHandler GridChanged;
        public event KeyEditEventHandler KeyDownEdit;
        public event KeyEditEventHandler KeyUpEdit;
        public event KeyPressEditEventHandler KeyPressEdit;

        protected virtual void OnBeforeEdit(RowColEventArgs e) => BeforeEdit?.Invoke(this, e);
        protected virtual void OnStartEdit(RowColEventArgs e) => StartEdit?.Invoke(this, e);
        protected virtual void OnSetupEditor(RowColEventArgs e) => SetupEditor?.Invoke(this, e);
        protected virtual void OnAfterEdit(RowColEventArgs e) { AfterEdit?.Invoke(this, e); CellChanged?.Invoke(this, e); }
        protected virtual void OnValidateEdit(ValidateEditEventArgs e) => ValidateEdit?.Invoke(this, e);
        protected virtual void OnBeforeSelChange(RangeEventArgs e) => BeforeSelChange?.Invoke(this, e);
        protected virtual void OnAfterSelChange(RangeEventArgs e) => AfterSelChange?.Invoke(this, e);
        protected virtual void OnBeforeRowColChange(RangeEventArgs e) => BeforeRowColChange?.Invoke(this, e);
        protected virtual void OnAfterRowColChange(RangeEventArgs e) => AfterRowColChange?.Invoke(this, e);
        protected virtual void OnBeforeSort(SortColEventArgs e) => BeforeSort?.Invoke(this, e);
        protected virtual void OnAfterSort(SortColEventArgs e) => AfterSort?.Invoke(this, e);
        protected virtual void OnGetCellErrorInfo(GetErrorInfoEventArgs e) => GetCellErrorInfo?.Invoke(this, e);
        protected virtual void OnGetUnboundValue(UnboundValueEventArgs e) => GetUnboundValue?.Invoke(this, e);
        protected virtual void OnSetUnboundValue(UnboundValueEventArgs e) => SetUnboundValue?.Invoke(this, e);
        protected virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e) => OwnerDrawCell?.Invoke(this, e);
        protected virtual void OnGridChanged(object sender, GridChangedEventArgs e) => GridChanged?.Invoke(sender, e);
        protected virtual void OnThemeChanged() { Invalidate(); }
        protected virtual void OnMouseHoverCell(EventArgs e) => MouseHoverCell?.Invoke(this, e);

        /// <summary>The error text of a cell, asked from GetCellErrorInfo when ShowErrors is on.</summary>
        public string GetCellError(int row, int col)
        {
            var e = new GetErrorInfoEventArgs(row, col);
            OnGetCellErrorInfo(e);
            return e.ErrorText;
        }

        // ----- mouse, keys, paint -----

        protected override void OnMouseMove(MouseEventArgs e)
        {
            var h = HitTest(e.Location);
            if (h.Row != MouseRow || h.Column != MouseCol)
            {
                MouseRow = h.Row;
                MouseCol = h.Column;
                OnMouseHoverCell(EventArgs.Empty);
                ErrorTipFollowMouse(h.Row, h.Column);
            }
            ColumnDragMouseMove(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            CellButtonMouseUp(e);
            ColumnDragMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MouseRow = MouseCol = -1;
            ErrorTipFollowMouse(-1, -1);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            CellButtonMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                var h = HitTest(e.Location);
                if (h.Row >= Rows.Fixed && h.Column >= 0)
                {
                    if ((ModifierKeys & Keys.Shift) != 0 && SelectionMode != SelectionModeEnum.Row && SelectionMode != SelectionModeEnum.Cell)
                        Select(row, col, h.Row, Math.Max(h.Column, Cols.Fixed));
                    else
                        Select(h.Row, Math.Max(h.Column, Cols.Fixed));
                    ToggleCheck(h.Row, h.Column);
                    if (h.Column == Tree.Column) ClickTreeGlyph(h.Row, e.X);
                }
                else if (h.Row >= 0 && h.Row < Rows.Fixed && h.Column >= Cols.Fixed && !ColumnDragMouseDown(h.Column, e.Location))
                    SortByHeader(h.Column);
            }
            Focus();
            base.OnMouseDown(e);
        }

        /// <summary>A click on a column's header sorts by it, the other way round than it is sorted.</summary>
        void SortByHeader(int c)
        {
            if (AllowSorting == AllowSortingEnum.None || !Cols[c].AllowSorting) return;
            var order = Cols[c].Sort == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
            var se = new SortColEventArgs(c, order);
            OnBeforeSort(se);
            if (!se.Cancel)
            {
                if (!se.Handled) Sort(se.Order, c);
                OnAfterSort(se);
            }
        }

        /// <summary>A click on an editable check box cell ticks or clears it, as an edit of the cell.</summary>
        void ToggleCheck(int r, int c)
        {
            if (c < Cols.Fixed || !AllowEditing || !Rows[r].AllowEditing || !Cols[c].AllowEditing) return;
            var chk = GetCellCheck(r, c);
            if (chk != CheckEnum.Checked && chk != CheckEnum.Unchecked) return;
            var e = new RowColEventArgs(r, c);
            OnBeforeEdit(e);
            if (e.Cancel) return;
            SetCellCheck(r, c, chk == CheckEnum.Checked ? CheckEnum.Unchecked : CheckEnum.Checked);
            CellChecked?.Invoke(this, e);
            OnAfterEdit(e);
        }

        /// <summary>The wheel scrolls by three rows, not past the last row.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            int top = TopRow;
            if (top >= 0)
            {
                int next = Math.Max(Rows.Fixed, Math.Min(Rows.Count - 1, top - Math.Sign(e.Delta) * 3));
                if (next != top) TopRow = next;
            }
            base.OnMouseWheel(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (AllowEditing && row >= Rows.Fixed && col >= Cols.Fixed) StartEditing(row, col);
        }

        /// <summary>A character typed on an editable cell starts the own editor with that character.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || editor != null || char.IsControl(e.KeyChar) || row < Rows.Fixed || col < Cols.Fixed) return;
            if (GetCellStyleDisplay(row, col).Editor != null || GetCellCheck(row, col) != CheckEnum.None || GetData(row, col) is bool) return;
            if (!StartEditing(row, col) || !(editor is TextBox box)) return;
            box.Text = e.KeyChar.ToString();
            box.SelectionStart = box.Text.Length;
            e.Handled = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            int r = row, c = col;
            switch (e.KeyCode)
            {
                case Keys.Up: r = Math.Max(Rows.Fixed, r - 1); break;
                case Keys.Down: r = Math.Min(Rows.Count - 1, r + 1); break;
                case Keys.Left: c = Math.Max(Cols.Fixed, c - 1); break;
                case Keys.Right: c = Math.Min(Cols.Count - 1, c + 1); break;
                case Keys.Home: r = Rows.Fixed; break;
                case Keys.End: r = Rows.Count - 1; break;
                case Keys.F2: StartEditing(); return;
                case Keys.Enter:
                    if (KeyActionEnter == KeyActionEnum.MoveDown) r = Math.Min(Rows.Count - 1, r + 1);
                    else if (KeyActionEnter == KeyActionEnum.MoveAcross) c = Math.Min(Cols.Count - 1, c + 1);
                    else if (KeyActionEnter == KeyActionEnum.Edit) { StartEditing(); return; }
                    else return;
                    break;
                default: return;
            }
            if (r >= 0 && c >= 0) Select(r, c, r, c, true);
            e.Handled = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!redraw || initCount > 0) return;
            var g = e.Graphics;
            using (var b = new SolidBrush(Styles.EmptyArea.BackColor)) g.FillRectangle(b, ClientRectangle);
            var sel = Selection;
            int[] tops = RowTops(), lefts = ColLefts(), levels = TreeLevels();
            for (int r = 0; r < Rows.Count; r++)
            {
                if (!Rows[r].Visible) continue;
                int h = Rows[r].HeightDisplay;
                if (r >= Rows.Fixed && tops[r] > ClientSize.Height) break;
                if (tops[r] + h < 0) continue;
                for (int c = 0; c < Cols.Count; c++)
                {
                    if (!Cols[c].Visible) continue;
                    var rc = new Rectangle(lefts[c], tops[r], Cols[c].WidthDisplay, h);
                    if (ExtendLastCol && c == Cols.Count - 1) rc.Width = Math.Max(rc.Width, ClientSize.Width - rc.Left);
                    if (rc.Left > ClientSize.Width) break;
                    if (rc.Width <= 0 || rc.Height <= 0) continue;
                    var style = GetCellStyleDisplay(r, c);
                    if (r >= Rows.Fixed && c >= Cols.Fixed && HighLight != HighLightEnum.Never && sel.Contains(r, c) && (HighLight == HighLightEnum.Always || Focused))
                        style = Styles.Highlight;
                    string text = GetDataDisplay(r, c, out var img, out var chk);
                    // a true/false cell shows as a check box
                    bool box = r >= Rows.Fixed && chk != CheckEnum.None && GetData(r, c) is bool;
                    if (levels != null && c == Tree.Column && r >= Rows.Fixed) rc = PaintTreeCell(g, r, levels, rc, style);
                    var args = new OwnerDrawCellEventArgs(this, g, r, c, style, rc, box ? "" : text, img);
                    if (drawMode == DrawModeEnum.OwnerDraw) OnOwnerDrawCell(args);
                    if (!args.Handled) args.DrawCell(DrawCellFlags.All);
                    if (ShowErrors) PaintErrorSign(g, r, c, rc);
                    if (box && !args.Handled)
                        ControlPaint.DrawCheckBox(g, new Rectangle(rc.X + (rc.Width - 13) / 2, rc.Y + (rc.Height - 13) / 2, 13, 13),
                            chk == CheckEnum.Checked || chk == CheckEnum.TSChecked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                    if (ShowsCellButton(r, c)) DrawCellButton(g, rc);
                }
            }
            PaintColumnDrag(g);
        }
    }

    [Flags]
    public enum ClearFlags { Content = 1, Style = 2, UserData = 4, All = Content | Style | UserData }

    public class C1FlexGrid : C1FlexGridBase
    {
    }
}
