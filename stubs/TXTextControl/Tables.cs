// Stands in for TX Text Control .NET for Windows Forms: tables of a document (rows, columns, cells with their text
// and format). This stand-in keeps the tables as objects at their text position; their text is not drawn into
// the document.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TXTextControl
{
    public class TableCellFormat
    {
        public Color BackColor { get; set; } = Color.Empty;
        public int LeftBorderWidth { get; set; }
        public int TopBorderWidth { get; set; }
        public int RightBorderWidth { get; set; }
        public int BottomBorderWidth { get; set; }
        public Color LeftBorderColor { get; set; } = Color.Black;
        public Color TopBorderColor { get; set; } = Color.Black;
        public Color RightBorderColor { get; set; } = Color.Black;
        public Color BottomBorderColor { get; set; } = Color.Black;
        public int LeftTextDistance { get; set; }
        public int TopTextDistance { get; set; }
        public int RightTextDistance { get; set; }
        public int BottomTextDistance { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.alignTop;
    }

    public class TableCell : TextPart
    {
        internal TableCell(Table table, int row, int column) { Table = table; Row = row; Column = column; }

        internal Table Table { get; }

        /// <summary>Row and column, counted from 1.</summary>
        public int Row { get; internal set; }
        public int Column { get; internal set; }
        public string Name { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public int Start => Table.Start;
        public int Length => Text.Length;
        /// <summary>Width in twips.</summary>
        public int Width { get; set; } = 1440;
        /// <summary>Position of the cell's right edge in twips.</summary>
        public int Position { get; set; }
        public TableCellFormat CellFormat { get; set; } = new TableCellFormat();

        public void Select() => Table.Selected = this;
    }

    public class TableRow : TextPart
    {
        internal TableRow(Table table, int row) { Table = table; Row = row; }

        internal Table Table { get; }

        public int Row { get; internal set; }
        public bool AllowPageBreak { get; set; } = true;
        public bool IsHeader { get; set; }
        public int MinimumHeight { get; set; }
        public TableCellFormat CellFormat { get; } = new TableCellFormat();

        public void Select() => Table.Selected = Table.Cells.GetItem(Row, 1);
    }

    public class TableColumn
    {
        internal TableColumn(Table table, int column) { Table = table; Column = column; }

        internal Table Table { get; }

        public int Column { get; internal set; }
        public int Width { get; set; } = 1440;
        public int Position { get; set; }
        public TableCellFormat CellFormat { get; } = new TableCellFormat();

        public void Select() => Table.Selected = Table.Cells.GetItem(1, Column);
    }

    public class TableCellCollection : IEnumerable
    {
        private readonly Table table;

        internal TableCellCollection(Table table) { this.table = table; }

        public int Count => table.CellList.Count;

        /// <summary>The selected cell, or null.</summary>
        public TableCell GetItem() => table.Selected;

        public TableCell GetItem(int row, int column) => table.CellList.FirstOrDefault(c => c.Row == row && c.Column == column);

        public IEnumerator GetEnumerator() => table.CellList.OrderBy(c => c.Row).ThenBy(c => c.Column).ToList().GetEnumerator();
    }

    public class TableRowCollection : IEnumerable
    {
        private readonly Table table;

        internal TableRowCollection(Table table) { this.table = table; }

        public int Count => table.RowList.Count;
        public bool CanAdd => true;
        public bool CanRemove => table.RowList.Count > 1;

        /// <summary>Adds <paramref name="count"/> rows before or after the selected row.</summary>
        public bool Add(TableAddPosition position, int count)
        {
            int at = (table.Selected?.Row ?? table.RowList.Count) + (position == TableAddPosition.before ? 0 : 1);
            for (int i = 0; i < count; i++) table.InsertRow(at);
            return count > 0;
        }

        public bool Add() => Add(TableAddPosition.after, 1);

        /// <summary>Removes the selected row.</summary>
        public bool Remove()
        {
            if (!CanRemove) return false;
            table.RemoveRow(table.Selected?.Row ?? table.RowList.Count);
            return true;
        }

        public TableRow GetItem() => table.Selected == null ? null : GetItem(table.Selected.Row);

        public TableRow GetItem(int row) => table.RowList.FirstOrDefault(r => r.Row == row);

        public IEnumerator GetEnumerator() => table.RowList.ToList().GetEnumerator();
    }

    public class TableColumnCollection : IEnumerable
    {
        private readonly Table table;

        internal TableColumnCollection(Table table) { this.table = table; }

        public int Count => table.ColumnList.Count;
        public bool CanAdd => true;
        public bool CanRemove => table.ColumnList.Count > 1;

        public bool Add(TableAddPosition position)
        {
            table.InsertColumn((table.Selected?.Column ?? table.ColumnList.Count) + (position == TableAddPosition.before ? 0 : 1));
            return true;
        }

        public bool Remove()
        {
            if (!CanRemove) return false;
            table.RemoveColumn(table.Selected?.Column ?? table.ColumnList.Count);
            return true;
        }

        public TableColumn GetItem() => table.Selected == null ? null : GetItem(table.Selected.Column);

        public TableColumn GetItem(int column) => table.ColumnList.FirstOrDefault(c => c.Column == column);

        public IEnumerator GetEnumerator() => table.ColumnList.ToList().GetEnumerator();
    }

    public class Table
    {
        internal readonly List<TableRow> RowList = new List<TableRow>();
        internal readonly List<TableColumn> ColumnList = new List<TableColumn>();
        internal readonly List<TableCell> CellList = new List<TableCell>();

        public Table()
        {
            Rows = new TableRowCollection(this);
            Columns = new TableColumnCollection(this);
            Cells = new TableCellCollection(this);
        }

        internal Table(int rows, int columns) : this()
        {
            for (int c = 1; c <= columns; c++) ColumnList.Add(new TableColumn(this, c));
            for (int r = 1; r <= rows; r++) InsertRow(r);
        }

        internal TableCollection Owner { get; set; }
        internal TableCell Selected { get; set; }

        public int ID { get; set; }
        public int Start { get; internal set; }
        public TableRowCollection Rows { get; }
        public TableColumnCollection Columns { get; }
        public TableCellCollection Cells { get; }
        public TableCellFormat CellFormat { get; } = new TableCellFormat();

        /// <summary>Tables are not nested in this stand-in.</summary>
        public int NestedLevel => 1;
        public Table OuterTable => null;
        public Table OuterMostTable => null;
        public TableCollection NestedTables => new TableCollection(null);

        public bool CanSplit => Selected != null && Selected.Row > 1;
        public bool CanMergeCells => false;
        public bool CanSplitCells => false;

        public bool MergeCells() => false;
        public bool SplitCells() => false;

        /// <summary>Splits the table before or after the selected row into two tables.</summary>
        public bool Split(TableAddPosition position)
        {
            if (Selected == null || Owner == null) return false;
            int first = Selected.Row + (position == TableAddPosition.before ? 0 : 1);
            if (first <= 1 || first > RowList.Count) return false;
            var rest = new Table(0, ColumnList.Count) { Start = Start, Owner = Owner };
            foreach (var row in RowList.Where(r => r.Row >= first).ToList())
            {
                rest.InsertRow(rest.RowList.Count + 1);
                foreach (var cell in CellList.Where(c => c.Row == row.Row))
                    rest.Cells.GetItem(rest.RowList.Count, cell.Column).Text = cell.Text;
            }
            while (RowList.Count >= first) RemoveRow(RowList.Count);
            Owner.Insert(rest);
            return true;
        }

        public void Select() => Selected = Cells.GetItem(1, 1);

        internal void InsertRow(int at)
        {
            foreach (var r in RowList.Where(r => r.Row >= at)) r.Row++;
            foreach (var c in CellList.Where(c => c.Row >= at)) c.Row++;
            RowList.Insert(at - 1, new TableRow(this, at));
            foreach (var col in ColumnList) CellList.Add(new TableCell(this, at, col.Column) { Width = col.Width });
        }

        internal void RemoveRow(int row)
        {
            RowList.RemoveAll(r => r.Row == row);
            CellList.RemoveAll(c => c.Row == row);
            foreach (var r in RowList.Where(r => r.Row > row)) r.Row--;
            foreach (var c in CellList.Where(c => c.Row > row)) c.Row--;
            if (Selected != null && !CellList.Contains(Selected)) Selected = null;
        }

        internal void InsertColumn(int at)
        {
            foreach (var col in ColumnList.Where(c => c.Column >= at)) col.Column++;
            foreach (var c in CellList.Where(c => c.Column >= at)) c.Column++;
            ColumnList.Insert(at - 1, new TableColumn(this, at));
            foreach (var row in RowList) CellList.Add(new TableCell(this, row.Row, at));
        }

        internal void RemoveColumn(int column)
        {
            ColumnList.RemoveAll(c => c.Column == column);
            CellList.RemoveAll(c => c.Column == column);
            foreach (var col in ColumnList.Where(c => c.Column > column)) col.Column--;
            foreach (var c in CellList.Where(c => c.Column > column)) c.Column--;
            if (Selected != null && !CellList.Contains(Selected)) Selected = null;
        }
    }

    public class TableCollection : IEnumerable
    {
        private readonly TextControlCore owner;

        internal TableCollection(TextControlCore owner) { this.owner = owner; }

        internal List<Table> Items { get; } = new List<Table>();

        public int Count => Items.Count;
        public bool CanAdd => true;
        /// <summary>Whether the grid lines of tables are shown.</summary>
        public bool GridLines { get; set; } = true;

        internal void Insert(Table table)
        {
            table.Owner = this;
            if (table.ID == 0) table.ID = Items.Count == 0 ? 10 : Items.Max(t => t.ID) + 1;
            Items.Add(table);
        }

        public bool Add() => Add(1, 1);

        public bool Add(int rows, int columns) => Add(rows, columns, 0);

        /// <summary>Adds a table with the given size and ID at the input position.</summary>
        public bool Add(int rows, int columns, int id)
        {
            if (rows < 1 || columns < 1 || (id != 0 && GetItem(id) != null)) return false;
            Insert(new Table(rows, columns) { ID = id, Start = owner?.InputStart ?? 0 });
            return true;
        }

        /// <summary>The table that holds the input position (the last one selected in), or null.</summary>
        public Table GetItem() => Items.LastOrDefault(t => t.Selected != null) ?? Items.LastOrDefault(t => owner != null && t.Start == owner.InputStart);

        public Table GetItem(int id) => Items.FirstOrDefault(t => t.ID == id);

        public bool Remove() => Remove(GetItem());

        public bool Remove(int id) => Remove(GetItem(id));

        private bool Remove(Table table)
        {
            if (table == null) return false;
            table.Owner = null;
            return Items.Remove(table);
        }

        public void Clear() => Items.Clear();

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }
}

namespace TXTextControl
{
    /// <summary>Stand-in for TX Text Control's TextPart: the common base of the parts of a document (here table cells).</summary>
    public abstract class TextPart
    {
    }
}
