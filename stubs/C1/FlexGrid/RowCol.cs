// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): rows, columns and their collections.
// A row keeps its cell values by column object, so inserting or moving columns keeps the values in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public abstract class RowCol
    {
        internal C1FlexGridBase grid;
        CellStyle style;
        internal int size = -1;

        protected RowCol(C1FlexGridBase grid) { this.grid = grid; }

        public C1FlexGridBase Grid => grid;
        public abstract int Index { get; }
        public bool Visible { get; set; } = true;
        public bool AllowEditing { get; set; } = true;
        public bool AllowMerging { get; set; }
        public bool AllowResizing { get; set; } = true;
        public bool AllowDragging { get; set; } = true;
        public bool AllowSorting { get; set; } = true;
        public object UserData { get; set; }
        public bool ImageAndText { get; set; } = true;
        public IDictionary ImageMap { get; set; }
        public IDictionary DataMap { get; set; }
        public string ComboList { get; set; }
        public string EditMask { get; set; }
        public Type DataType { get; set; }
        public string Format { get; set; }
        public TextAlignEnum TextAlign { get; set; } = TextAlignEnum.GeneralCenter;
        public TextAlignEnum TextAlignFixed { get; set; } = TextAlignEnum.GeneralCenter;
        public ImageAlignEnum ImageAlign { get; set; } = ImageAlignEnum.LeftCenter;
        public ImageAlignEnum ImageAlignFixed { get; set; } = ImageAlignEnum.LeftCenter;

        /// <summary>The row's or column's own style; null when none is set.</summary>
        public CellStyle Style { get => style; set => style = value; }
        public CellStyle StyleNew => style ?? (style = grid.Styles.Add("_" + GetType().Name + Guid.NewGuid().ToString("N")));
        public CellStyle StyleDisplay => style ?? grid.Styles.Normal;
        public CellStyle StyleFixed { get; set; }
        public CellStyle StyleFixedNew => StyleFixed ?? (StyleFixed = grid.Styles.Add("_fixed" + Guid.NewGuid().ToString("N"), grid.Styles.Fixed));
        public CellStyle StyleFixedDisplay => StyleFixed ?? grid.Styles.Fixed;
        public bool Selected { get; set; }
        public bool IsVisible => Visible;
    }

    public class Column : RowCol
    {
        string caption;
        internal PropertyDescriptor boundProperty;

        internal Column(C1FlexGridBase grid) : base(grid) { }

        public override int Index => grid.Cols.IndexOf(this);
        public string Name { get; set; }
        public string Caption
        {
            get => caption ?? (Index >= 0 && grid.Rows.Fixed > 0 ? grid.Rows[0][Index] as string : null) ?? Name;
            set
            {
                caption = value;
                if (grid.Rows.Fixed > 0 && Index >= 0) grid.Rows[0][Index] = value;
            }
        }
        public int Width { get => size; set => size = value; }
        public int WidthDisplay { get => !Visible ? 0 : size >= 0 ? size : grid.Cols.DefaultSize; set => size = value; }
        public int Left
        {
            get
            {
                int x = 0;
                for (int i = 0; i < Index; i++) x += grid.Cols[i].WidthDisplay;
                return x + grid.ScrollPosition.X;
            }
        }
        public int Right => Left + WidthDisplay;
        public SortFlags Sort { get; set; }
        public string DataField => boundProperty?.Name;

        /// <summary>The position of the bound property among the list's item properties; -1 for an unbound column.</summary>
        public int DataIndex
        {
            get
            {
                if (boundProperty == null || grid.DataSource == null) return -1;
                var props = C1FlexGridBase.ItemProperties(ListBindingHelper.GetList(grid.DataSource, grid.DataMember) as System.Collections.IList);
                return props.IndexOf(boundProperty);
            }
        }
    }

    public class Row : RowCol
    {
        internal readonly Dictionary<Column, object> values = new Dictionary<Column, object>();
        Node node;

        internal Row(C1FlexGridBase grid) : base(grid) { }

        public override int Index => grid.Rows.IndexOf(this);
        public int Height { get => size; set => size = value; }
        public int HeightDisplay { get => !Visible ? 0 : size >= 0 ? size : grid.Rows.DefaultSize; set => size = value; }
        public int Top
        {
            get
            {
                int y = 0;
                for (int i = 0; i < Index; i++) y += grid.Rows[i].HeightDisplay;
                return y + grid.ScrollPosition.Y;
            }
        }
        public int Bottom => Top + HeightDisplay;

        /// <summary>The data item behind the row of a bound grid.</summary>
        public object DataSource { get; internal set; }
        public int DataIndex => grid.DataRows.IndexOf(this);

        public object this[int col] { get => grid.GetData(Index, col); set => grid.SetData(Index, col, value); }
        public object this[string colName] { get => grid.GetData(Index, colName); set => grid.SetData(Index, colName, value); }

        public string Caption { get => grid.Cols.Fixed > 0 ? this[0] as string : null; set { if (grid.Cols.Fixed > 0) this[0] = value; } }

        public bool IsNode
        {
            get => node != null;
            set
            {
                if (value && node == null) node = new Node(this);
                else if (!value) node = null;
            }
        }

        /// <summary>The row's node. A row that is no node answers a leaf one level below the node it belongs to,
        /// so that EnsureVisible and GetNode work from any row.</summary>
        public Node Node
        {
            get
            {
                if (node != null) return node;
                int level = 0;
                for (int i = Index - 1; i >= grid.Rows.Fixed; i--)
                    if (grid.Rows[i].node != null) { level = grid.Rows[i].node.Level + 1; break; }
                return new Node(this, true) { Level = level };
            }
        }

        internal Node OwnNode => node;
    }

    public abstract class RowColCollection<T> : IEnumerable<T>, IEnumerable where T : RowCol
    {
        internal readonly List<T> items = new List<T>();
        internal readonly C1FlexGridBase grid;
        int fixedCount;

        internal RowColCollection(C1FlexGridBase grid) { this.grid = grid; }

        internal abstract T Create();

        public T this[int index] => items[index];
        public int Count
        {
            get => items.Count;
            set
            {
                if (value < 0) value = 0;
                while (items.Count > value) items.RemoveAt(items.Count - 1);
                while (items.Count < value) items.Add(Create());
                grid.OnStructureChanged();
            }
        }
        public int Fixed
        {
            get => fixedCount;
            set
            {
                fixedCount = value;
                if (Count < value) Count = value;
            }
        }
        public int Frozen { get; set; }
        public int DefaultSize { get; set; }
        public int MinSize { get; set; }
        public int MaxSize { get; set; }

        public int IndexOf(T item) => items.IndexOf(item);
        public bool Contains(T item) => items.Contains(item);

        public T Add()
        {
            var t = Create();
            items.Add(t);
            grid.OnStructureChanged();
            return t;
        }

        public T Insert(int index)
        {
            var t = Create();
            items.Insert(index, t);
            grid.OnStructureChanged();
            return t;
        }

        public void Remove(int index)
        {
            items.RemoveAt(index);
            grid.OnStructureChanged();
        }

        public void Remove(T item)
        {
            if (items.Remove(item)) grid.OnStructureChanged();
        }

        public void RemoveRange(int index, int count)
        {
            items.RemoveRange(index, count);
            grid.OnStructureChanged();
        }

        public void Move(int oldIndex, int newIndex)
        {
            var t = items[oldIndex];
            items.RemoveAt(oldIndex);
            items.Insert(Math.Min(newIndex, items.Count), t);
            grid.OnStructureChanged();
        }

        public void MoveRange(int index, int count, int newIndex)
        {
            var moved = items.GetRange(index, count);
            items.RemoveRange(index, count);
            items.InsertRange(Math.Min(newIndex, items.Count), moved);
            grid.OnStructureChanged();
        }

        /// <summary>The rows or columns whose Selected flag is set.</summary>
        public IList<T> Selected => items.FindAll(x => x.Selected);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RowCollection : RowColCollection<Row>
    {
        internal RowCollection(C1FlexGridBase grid) : base(grid) { }

        internal override Row Create() => new Row(grid);

        public void Add(Row row)
        {
            row.grid = grid;
            items.Add(row);
            grid.OnStructureChanged();
        }

        public Row InsertNode(int index, int level)
        {
            var r = Insert(index);
            r.IsNode = true;
            r.Node.Level = level;
            return r;
        }

        public Row AddNode(int level) => InsertNode(Count, level);

        public Row GetItem(int index) => items[index];
    }

    public class ColumnCollection : RowColCollection<Column>
    {
        internal ColumnCollection(C1FlexGridBase grid) : base(grid) { }

        internal override Column Create() => new Column(grid);

        public Column this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return i < 0 ? null : items[i];
            }
        }

        public int IndexOf(string name) => items.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        public bool Contains(string name) => IndexOf(name) >= 0;

        public Column Add(string name)
        {
            var c = Add();
            c.Name = name;
            return c;
        }
    }
}
