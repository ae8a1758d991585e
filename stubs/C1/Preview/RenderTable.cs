// Stand-in for ComponentOne C1PrintDocument (C1.C1Preview): a table of cells. The table grows when a cell outside it is
// addressed; rows and columns keep their own styles and sizes, cells their text or render object and spans.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace C1.C1Preview
{
    public class RenderTable : RenderObject
    {
        internal readonly Dictionary<(int, int), TableCell> cells = new Dictionary<(int, int), TableCell>();

        public RenderTable()
        {
            Rows = new TableRowCollection(this);
            Cols = new TableColCollection(this);
            Cells = new TableCellCollection(this);
            RowGroups = new TableVectorGroupCollection(this);
            ColGroups = new TableVectorGroupCollection(this);
            CellStyle = new Style { Parent = Style };
            // a table goes on over pages unless told not to
            SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
        }

        public RenderTable(C1PrintDocument document) : this() { Document = document; }
        public RenderTable(int rows, int cols) : this() { Rows.Count = rows; Cols.Count = cols; }
        public RenderTable(C1PrintDocument document, int rows, int cols) : this(rows, cols) { Document = document; }

        public TableCellCollection Cells { get; }
        public TableRowCollection Rows { get; }
        public TableColCollection Cols { get; }
        public TableVectorGroupCollection RowGroups { get; }
        public TableVectorGroupCollection ColGroups { get; }

        /// <summary>The style every cell starts from.</summary>
        public Style CellStyle { get; }

        internal void Ensure(int row, int col)
        {
            if (Rows.Count <= row) Rows.Count = row + 1;
            if (Cols.Count <= col) Cols.Count = col + 1;
        }

        /// <summary>The height of each row in document units: its set height, else its tallest cell.</summary>
        internal double[] RowHeights()
        {
            var heights = new double[Rows.Count];
            foreach (var kv in cells)
            {
                int r = kv.Key.Item1;
                if (r >= heights.Length || kv.Value.RenderObject == null) continue;
                var w = kv.Key.Item2 < Cols.Count ? Cols[kv.Key.Item2].Width : Unit.Auto;
                heights[r] = Math.Max(heights[r], kv.Value.RenderObject.CalcSize(w, Unit.Auto).Height);
            }
            for (int r = 0; r < heights.Length; r++)
            {
                var set = Rows[r].Height;
                if (!set.IsAuto && !set.IsEmpty && set.UnitType != UnitTypeEnum.Percent) heights[r] = set.ConvertUnit(UnitTypeEnum.Document);
                if (!Rows[r].Visible) heights[r] = 0;
            }
            return heights;
        }

        /// <summary>The text of the header rows that repeat on each page and of the rows given.</summary>
        internal string RowsText(int first, int count)
        {
            var header = RowGroups.GetPageHeader();
            var rows = new List<int>();
            if (header != null && first > header.StartIndex)
                for (int r = header.StartIndex; r < header.StartIndex + header.Count; r++) rows.Add(r);
            for (int r = first; r < first + count; r++) rows.Add(r);
            var sb = new StringBuilder();
            foreach (var r in rows)
            {
                if (sb.Length > 0) sb.Append(Environment.NewLine);
                for (int c = 0; c < Cols.Count; c++)
                {
                    if (c > 0) sb.Append('\t');
                    if (cells.TryGetValue((r, c), out var cell)) sb.Append(cell.ContentText());
                }
            }
            return sb.ToString();
        }

        internal override string ContentText()
        {
            var sb = new StringBuilder();
            for (int r = 0; r < Rows.Count; r++)
            {
                if (r > 0) sb.Append(Environment.NewLine);
                for (int c = 0; c < Cols.Count; c++)
                {
                    if (c > 0) sb.Append('\t');
                    if (cells.TryGetValue((r, c), out var cell)) sb.Append(cell.ContentText());
                }
            }
            return sb.ToString();
        }
    }

    public class TableCell
    {
        readonly RenderTable table;
        RenderObject renderObject;

        internal TableCell(RenderTable table, int row, int col)
        {
            this.table = table;
            Row = row; Col = col;
            Style = new Style();
            Style.Parent = table.CellStyle;
            CellStyle = Style;
        }

        public int Row { get; internal set; }
        public int Col { get; internal set; }
        public RenderTable Table => table;
        public Style Style { get; }
        public Style CellStyle { get; }
        public int SpanCols { get; set; } = 1;
        public int SpanRows { get; set; } = 1;
        public object Tag { get; set; }

        public RenderObject RenderObject
        {
            get => renderObject;
            set
            {
                renderObject = value;
                if (value != null) value.Style.Parent = Style;
            }
        }

        /// <summary>The cell's text: a RenderText made on first use.</summary>
        public string Text
        {
            get => (renderObject as RenderText)?.Text;
            set
            {
                if (renderObject is RenderText rt) rt.Text = value;
                else RenderObject = new RenderText(value);
            }
        }

        /// <summary>The cell's area: a RenderArea made on first use, to hold several objects.</summary>
        public RenderArea Area
        {
            get
            {
                if (!(renderObject is RenderArea a)) RenderObject = a = new RenderArea();
                return a;
            }
        }

        internal string ContentText() => renderObject?.ContentText() ?? "";
    }

    public class TableCellCollection : IEnumerable<TableCell>
    {
        readonly RenderTable table;

        internal TableCellCollection(RenderTable table) { this.table = table; }

        public TableCell this[int row, int col]
        {
            get
            {
                table.Ensure(row, col);
                if (!table.cells.TryGetValue((row, col), out var cell))
                    table.cells[(row, col)] = cell = new TableCell(table, row, col);
                return cell;
            }
        }

        public int Count => table.cells.Count;

        public IEnumerator<TableCell> GetEnumerator()
        {
            var list = new List<TableCell>(table.cells.Values);
            list.Sort((a, b) => a.Row != b.Row ? a.Row.CompareTo(b.Row) : a.Col.CompareTo(b.Col));
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class TableVector
    {
        internal readonly RenderTable table;

        internal TableVector(RenderTable table)
        {
            this.table = table;
            Style = new Style { Parent = table.CellStyle };
            CellStyle = new Style { Parent = table.CellStyle };
        }

        /// <summary>The style the cells of this row or column start from.</summary>
        public Style CellStyle { get; }

        public RenderTable Table => table;
        public Style Style { get; }
        public bool Visible { get; set; } = true;
        public bool CanSplit { get; set; } = true;
        public PageBreakBehaviorEnum PageBreakBehavior { get; set; }
        public abstract int Ordinal { get; }
    }

    public enum TableSizingModeEnum { Default, Auto, UseSpecifiedWidth, Fixed, Share }

    public class TableRow : TableVector
    {
        internal TableRow(RenderTable table) : base(table) { }
        public override int Ordinal => table.Rows.IndexOf(this);
        public Unit Height { get; set; } = Unit.Auto;
        public TableCell this[int col] => table.Cells[Ordinal, col];
    }

    public class TableCol : TableVector
    {
        internal TableCol(RenderTable table) : base(table) { }
        public override int Ordinal => table.Cols.IndexOf(this);
        public Unit Width { get; set; } = Unit.Auto;
        public TableSizingModeEnum SizingMode { get; set; }
        public TableCell this[int row] => table.Cells[row, Ordinal];
    }

    public abstract class TableVectorCollection<T> : IEnumerable<T> where T : TableVector
    {
        internal readonly List<T> items = new List<T>();
        internal readonly RenderTable table;

        internal TableVectorCollection(RenderTable table) { this.table = table; }

        internal abstract T Create();
        internal abstract void Shift(int from, int delta);

        public T this[int index]
        {
            get
            {
                if (Count <= index) Count = index + 1;
                return items[index];
            }
        }

        public int Count
        {
            get => items.Count;
            set
            {
                while (items.Count < value) items.Add(Create());
                while (items.Count > value) Delete(items.Count - 1);
            }
        }

        public int IndexOf(T item) => items.IndexOf(item);

        public T Add()
        {
            var t = Create();
            items.Add(t);
            return t;
        }

        public void Add(T item) => items.Add(item);

        public T Insert(int index)
        {
            var t = Create();
            Shift(index, 1);
            items.Insert(index, t);
            return t;
        }

        public void Insert(int index, int count)
        {
            for (int i = 0; i < count; i++) Insert(index);
        }

        public void Insert(int index, T item)
        {
            Shift(index, 1);
            items.Insert(index, item);
        }

        /// <summary>Removes the row or column and its cells; the ones behind move up.</summary>
        public void Delete(int index)
        {
            items.RemoveAt(index);
            Shift(index, -1);
        }

        public void Remove(T item)
        {
            int i = items.IndexOf(item);
            if (i >= 0) Delete(i);
        }

        public void Remove(int index) => Delete(index);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableRowCollection : TableVectorCollection<TableRow>
    {
        internal TableRowCollection(RenderTable table) : base(table) { }
        internal override TableRow Create() => new TableRow(table);

        internal override void Shift(int from, int delta)
        {
            var moved = new List<TableCell>();
            foreach (var kv in new List<KeyValuePair<(int, int), TableCell>>(table.cells))
            {
                if (kv.Key.Item1 < from) continue;
                table.cells.Remove(kv.Key);
                if (delta < 0 && kv.Key.Item1 == from) continue;
                kv.Value.Row += delta;
                moved.Add(kv.Value);
            }
            foreach (var c in moved) table.cells[(c.Row, c.Col)] = c;
        }
    }

    public class TableColCollection : TableVectorCollection<TableCol>
    {
        internal TableColCollection(RenderTable table) : base(table) { }
        internal override TableCol Create() => new TableCol(table);

        internal override void Shift(int from, int delta)
        {
            var moved = new List<TableCell>();
            foreach (var kv in new List<KeyValuePair<(int, int), TableCell>>(table.cells))
            {
                if (kv.Key.Item2 < from) continue;
                table.cells.Remove(kv.Key);
                if (delta < 0 && kv.Key.Item2 == from) continue;
                kv.Value.Col += delta;
                moved.Add(kv.Value);
            }
            foreach (var c in moved) table.cells[(c.Row, c.Col)] = c;
        }
    }

    /// <summary>A run of rows (or columns), e.g. the header rows repeated on each page.</summary>
    public class TableVectorGroup
    {
        internal TableVectorGroup(RenderTable table, int start, int count)
        {
            StartIndex = start; Count = count;
            Style = new Style { Parent = table.CellStyle };
        }

        public int StartIndex { get; }
        public int Position => StartIndex;
        public int Count { get; }
        public Style Style { get; }
        public TableHeaderEnum Header { get; set; }
        public bool PageHeader { get => Header == TableHeaderEnum.Page || Header == TableHeaderEnum.All; set => Header = value ? TableHeaderEnum.Page : TableHeaderEnum.None; }
        public bool PageFooter { get; set; }
        public bool CanSplit { get; set; } = true;
    }

    public class TableVectorGroupCollection : IEnumerable<TableVectorGroup>
    {
        readonly RenderTable table;
        readonly List<TableVectorGroup> groups = new List<TableVectorGroup>();

        internal TableVectorGroupCollection(RenderTable table) { this.table = table; }

        public TableVectorGroup this[int start, int count]
        {
            get
            {
                var g = groups.Find(x => x.StartIndex == start && x.Count == count);
                if (g == null) groups.Add(g = new TableVectorGroup(table, start, count));
                return g;
            }
        }

        public int Count => groups.Count;

        /// <summary>The group repeated at the top of each page, or null.</summary>
        public TableVectorGroup GetPageHeader() => groups.Find(g => g.PageHeader);

        public IEnumerator<TableVectorGroup> GetEnumerator() => groups.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
