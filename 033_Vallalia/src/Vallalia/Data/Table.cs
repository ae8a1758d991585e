using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Data
{
    /// <summary>
    /// A table of typed rows, columns and cells. Every row holds one cell for every column. The
    /// Reihenfolge of each row and column always equals its position, so Rows[i] and Columns[i]
    /// are the row and column with Reihenfolge i.
    /// </summary>
    [Serializable]
    public class Table<TRow, TColumn, TCell> : TableBase, ITable
        where TRow : TableRow, new()
        where TColumn : TableColumn, new()
        where TCell : TableCell, new()
    {
        private readonly List<TRow> rows = new List<TRow>();
        private readonly List<TColumn> columns = new List<TColumn>();
        private readonly List<TCell> cells = new List<TCell>();

        public Table()
        {
            TableId = Guid.NewGuid();
            // Reset after the id is assigned, so a new table starts as unchanged.
            Changed = false;
        }


        // -- Ereignisse --
        /// <summary>
        /// Raised after rows or columns were added, removed or moved.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler RowColChanged;


        #region -- Properties --
        public ReadOnlyCollection<TRow> Rows
        {
            get { return rows.AsReadOnly(); }
        }

        public ReadOnlyCollection<TColumn> Columns
        {
            get { return columns.AsReadOnly(); }
        }

        public ReadOnlyCollection<TCell> Cells
        {
            get { return cells.AsReadOnly(); }
        }

        public int RowCount
        {
            get { return rows.Count; }
        }

        public int ColumnCount
        {
            get { return columns.Count; }
        }

        /// <summary>
        /// The cell at the given row and column position.
        /// </summary>
        public TCell this[int row, int column]
        {
            get { return GetCell(rows[row], columns[column]); }
        }

        public TCell this[TRow row, TColumn column]
        {
            get { return GetCell(row, column); }
        }

        /// <summary>
        /// Whether the table, or one of its rows, columns or cells, holds changes that are not saved
        /// yet. Adding, removing or moving rows and columns marks the table itself as changed.
        /// </summary>
        public virtual bool ChangedTable
        {
            get
            {
                if (Changed)
                    return true;
                foreach (TRow row in rows)
                    if (row.Changed)
                        return true;
                foreach (TColumn column in columns)
                    if (column.Changed)
                        return true;
                foreach (TCell cell in cells)
                    if (cell.Changed)
                        return true;
                return false;
            }
        }
        #endregion


        #region -- Zellen --
        /// <summary>
        /// Returns null when the table holds no cell for the pair.
        /// </summary>
        public TCell GetCell(TRow row, TColumn column)
        {
            return cells.Find(c => ReferenceEquals(c.Zeile, row) && ReferenceEquals(c.Spalte, column));
        }

        /// <summary>
        /// The cells of a row, ordered by column.
        /// </summary>
        public List<TCell> GetCells(TRow row)
        {
            List<TCell> result = cells.FindAll(c => ReferenceEquals(c.Zeile, row));
            result.Sort((x, y) => x.Spalte.Reihenfolge.CompareTo(y.Spalte.Reihenfolge));
            return result;
        }

        /// <summary>
        /// The cells of a column, ordered by row.
        /// </summary>
        public List<TCell> GetCells(TColumn column)
        {
            List<TCell> result = cells.FindAll(c => ReferenceEquals(c.Spalte, column));
            result.Sort((x, y) => x.Zeile.Reihenfolge.CompareTo(y.Zeile.Reihenfolge));
            return result;
        }

        /// <summary>
        /// Creates the cell of a new row or column and adds it to the table.
        /// </summary>
        protected virtual TCell AddCell(TRow r, TColumn c)
        {
            TCell cell = new TCell();
            cell.Tabelle = this;
            cell.Zeile = r;
            cell.Spalte = c;
            cells.Add(cell);
            return cell;
        }

        /// <summary>
        /// A cell belongs to a merged range when a cell at or above and left of it spans over it
        /// with ColSpan or RowSpan greater than 1. startCell is that spanning cell, endCell the
        /// last cell the range covers. Both are null when the cell is not merged.
        /// </summary>
        public bool IsMergedCell(TCell cell, out TCell startCell, out TCell endCell)
        {
            if (cell == null) throw new ArgumentNullException(nameof(cell));
            int r = cell.Zeile.Reihenfolge;
            int c = cell.Spalte.Reihenfolge;
            foreach (TCell start in cells)
            {
                int rowSpan = Math.Max(1, start.RowSpan);
                int colSpan = Math.Max(1, start.ColSpan);
                if (rowSpan == 1 && colSpan == 1)
                    continue;
                int sr = start.Zeile.Reihenfolge;
                int sc = start.Spalte.Reihenfolge;
                if (sr <= r && r < sr + rowSpan && sc <= c && c < sc + colSpan)
                {
                    startCell = start;
                    endCell = this[Math.Min(sr + rowSpan, rows.Count) - 1, Math.Min(sc + colSpan, columns.Count) - 1];
                    return true;
                }
            }
            startCell = null;
            endCell = null;
            return false;
        }
        #endregion


        #region -- Zeilen --
        public virtual TRow AddRow()
        {
            return InsertRow(rows.Count);
        }

        /// <summary>
        /// Inserts a new row at the position, with one new cell for every column. The rows below
        /// move down by one.
        /// </summary>
        public virtual TRow InsertRow(int index)
        {
            InsertRows(index, 1);
            OnRowColChanged(EventArgs.Empty);
            return rows[index];
        }

        public void AddRowRange(int startRow, int count)
        {
            InsertRows(startRow, count);
            OnRowColChanged(EventArgs.Empty);
        }

        public bool RemoveRow(TRow row)
        {
            int index = row == null ? -1 : rows.IndexOf(row);
            if (index < 0)
                return false;
            RemoveRows(index, 1);
            OnRowColChanged(EventArgs.Empty);
            return true;
        }

        public void RemoveRowRange(int startRow, int count)
        {
            RemoveRows(startRow, count);
            OnRowColChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Swaps the row with its upper (up) or lower neighbour. False when there is none.
        /// </summary>
        public bool MoveRow(TRow row, bool up)
        {
            int index = row == null ? -1 : rows.IndexOf(row);
            return index >= 0 && MoveRowRange(index, 1, up);
        }

        /// <summary>
        /// Moves count rows from startRow one place up or down. False when the range is invalid or
        /// already at the edge of the table.
        /// </summary>
        public bool MoveRowRange(int startRow, int count, bool up)
        {
            if (!MoveRange(rows, startRow, count, up))
                return false;
            Renumber(rows);
            Changed = true;
            OnRowColChanged(EventArgs.Empty);
            return true;
        }

        public TRow FindRow(long rowId)
        {
            return rows.Find(r => r.Id == rowId);
        }

        private void InsertRows(int startRow, int count)
        {
            if (startRow < 0 || startRow > rows.Count) throw new ArgumentOutOfRangeException(nameof(startRow));
            if (count < 0) throw new ArgumentOutOfRangeException(nameof(count));
            for (int i = 0; i < count; i++)
            {
                TRow row = new TRow();
                rows.Insert(startRow + i, row);
                row.Reihenfolge = startRow + i;
                row.Tabelle = this;
            }
            Renumber(rows);
            for (int i = 0; i < count; i++)
                foreach (TColumn column in columns)
                    AddCell(rows[startRow + i], column);
            if (count > 0)
                Changed = true;
        }

        private void RemoveRows(int startRow, int count)
        {
            if (startRow < 0 || count < 0 || startRow + count > rows.Count) throw new ArgumentOutOfRangeException(nameof(startRow));
            for (int i = startRow + count - 1; i >= startRow; i--)
            {
                TRow row = rows[i];
                cells.RemoveAll(c => ReferenceEquals(c.Zeile, row));
                rows.RemoveAt(i);
            }
            Renumber(rows);
            if (count > 0)
                Changed = true;
        }
        #endregion


        #region -- Spalten --
        public virtual TColumn AddColumn()
        {
            int index = columns.Count;
            InsertColumns(index, 1);
            OnRowColChanged(EventArgs.Empty);
            return columns[index];
        }

        public void AddColumnRange(int startColumn, int count)
        {
            InsertColumns(startColumn, count);
            OnRowColChanged(EventArgs.Empty);
        }

        public bool RemoveColumn(TColumn column)
        {
            int index = column == null ? -1 : columns.IndexOf(column);
            if (index < 0)
                return false;
            RemoveColumns(index, 1);
            OnRowColChanged(EventArgs.Empty);
            return true;
        }

        public void RemoveColumnRange(int startColumn, int count)
        {
            RemoveColumns(startColumn, count);
            OnRowColChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Swaps the column with its left (left) or right neighbour. False when there is none.
        /// </summary>
        public bool MoveColumn(TColumn column, bool left)
        {
            int index = column == null ? -1 : columns.IndexOf(column);
            return index >= 0 && MoveColumnRange(index, 1, left);
        }

        public bool MoveColumnRange(int startColumn, int count, bool left)
        {
            if (!MoveRange(columns, startColumn, count, left))
                return false;
            Renumber(columns);
            Changed = true;
            OnRowColChanged(EventArgs.Empty);
            return true;
        }

        public TColumn FindColumn(long columnId)
        {
            return columns.Find(c => c.Id == columnId);
        }

        public TCell FindCell(long cellId)
        {
            return cells.Find(c => c.Id == cellId);
        }

        private void InsertColumns(int startColumn, int count)
        {
            if (startColumn < 0 || startColumn > columns.Count) throw new ArgumentOutOfRangeException(nameof(startColumn));
            if (count < 0) throw new ArgumentOutOfRangeException(nameof(count));
            for (int i = 0; i < count; i++)
            {
                TColumn column = new TColumn();
                columns.Insert(startColumn + i, column);
                column.Reihenfolge = startColumn + i;
                column.Tabelle = this;
            }
            Renumber(columns);
            for (int i = 0; i < count; i++)
                foreach (TRow row in rows)
                    AddCell(row, columns[startColumn + i]);
            if (count > 0)
                Changed = true;
        }

        private void RemoveColumns(int startColumn, int count)
        {
            if (startColumn < 0 || count < 0 || startColumn + count > columns.Count) throw new ArgumentOutOfRangeException(nameof(startColumn));
            for (int i = startColumn + count - 1; i >= startColumn; i--)
            {
                TColumn column = columns[i];
                cells.RemoveAll(c => ReferenceEquals(c.Spalte, column));
                columns.RemoveAt(i);
            }
            Renumber(columns);
            if (count > 0)
                Changed = true;
        }
        #endregion


        #region -- Hilfsmethoden --
        /// <summary>
        /// Moves the block [start, start + count) one place towards the front (toFront) or the back,
        /// by moving the neighbour to the other side of the block.
        /// </summary>
        private static bool MoveRange<T>(List<T> list, int start, int count, bool toFront)
        {
            if (count <= 0 || start < 0 || start + count > list.Count)
                return false;
            if (toFront)
            {
                if (start == 0)
                    return false;
                T item = list[start - 1];
                list.RemoveAt(start - 1);
                list.Insert(start + count - 1, item);
            }
            else
            {
                if (start + count >= list.Count)
                    return false;
                T item = list[start + count];
                list.RemoveAt(start + count);
                list.Insert(start, item);
            }
            return true;
        }

        /// <summary>
        /// Keeps each Reihenfolge equal to the position; only rows or columns that moved change.
        /// </summary>
        private static void Renumber(List<TRow> list)
        {
            for (int i = 0; i < list.Count; i++)
                list[i].Reihenfolge = i;
        }

        private static void Renumber(List<TColumn> list)
        {
            for (int i = 0; i < list.Count; i++)
                list[i].Reihenfolge = i;
        }
        #endregion


        #region Ereignismethoden
        /// <summary>
        /// Wird ausgelöst, wenn Zeilen oder Spalten geändert wurden.
        /// </summary>
        /// <param name="e">Ein EventArgs-Objekt mit Daten des Ereignisses.</param>
        protected virtual void OnRowColChanged(EventArgs e)
        {
            RowColChanged?.Invoke(this, e);
        }
        #endregion


        #region ITable Member
        ITableCell ITable.this[ITableRow row, ITableColumn column]
        {
            get { return GetCell(row as TRow, column as TColumn); }
        }

        ITableCell ITable.this[int row, int column]
        {
            get { return this[row, column]; }
        }

        IList<ITableRow> ITable.Rows
        {
            get { return rows.ConvertAll<ITableRow>(r => r).AsReadOnly(); }
        }

        IList<ITableColumn> ITable.Columns
        {
            get { return columns.ConvertAll<ITableColumn>(c => c).AsReadOnly(); }
        }

        IList<ITableCell> ITable.Cells
        {
            get { return cells.ConvertAll<ITableCell>(c => c).AsReadOnly(); }
        }

        bool ITable.IsMergedCell(ITableCell cell, out ITableCell startCell, out ITableCell endCell)
        {
            bool merged = IsMergedCell((TCell)cell, out TCell start, out TCell end);
            startCell = start;
            endCell = end;
            return merged;
        }

        ITableRow ITable.AddRow()
        {
            return AddRow();
        }

        ITableColumn ITable.AddColumn()
        {
            return AddColumn();
        }

        bool ITable.RemoveRow(ITableRow row)
        {
            return RemoveRow(row as TRow);
        }

        bool ITable.RemoveColumn(ITableColumn column)
        {
            return RemoveColumn(column as TColumn);
        }

        bool ITable.MoveRow(ITableRow row, bool up)
        {
            return MoveRow(row as TRow, up);
        }

        bool ITable.MoveColumn(ITableColumn col, bool left)
        {
            return MoveColumn(col as TColumn, left);
        }

        ITableRow ITable.FindRow(long rowId)
        {
            return FindRow(rowId);
        }

        ITableColumn ITable.FindColumn(long columnId)
        {
            return FindColumn(columnId);
        }

        ITableCell ITable.FindCell(long cellId)
        {
            return FindCell(cellId);
        }
        #endregion
    }
}
