/*
 * Interfaces for an editable table: a table holds lists of rows, columns and cells, and rows,
 * columns and cells point back to their table. Each of the four types carries a long Id, a Guid
 * and a Changed flag. Cells are reached by row and column objects, by integer positions, or by id
 * through the Find methods. Rows and columns are added, removed and moved one at a time or as a
 * range from a start index, and cells can span several rows or columns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Vallalia.Data {
    public interface ITable {
        event EventHandler RowColChanged;
        long Id { get; set; }
        bool Changed { get; set; }
        string Bezeichnung { get; set; }
        Guid TableId { get; set; }
        /// <summary>
        /// Two indexers: one takes row and column objects, the other takes integer row and column
        /// positions.
        /// </summary>
        ITableCell this[ITableRow row, ITableColumn column] { get; }
        ITableCell this[int row, int column] { get; }
        int RowCount { get; }
        int ColumnCount { get; }
        IList<ITableRow> Rows { get; }
        IList<ITableColumn> Columns { get; }
        IList<ITableCell> Cells { get; }
        /// <summary>
        /// Besides the bool result, the out parameters give the first and last cell of the span
        /// that the cell belongs to.
        /// </summary>
        bool IsMergedCell(ITableCell cell, out ITableCell startCell, out ITableCell endCell);
        ITableRow AddRow();
        void AddRowRange(int startRow, int count);
        ITableColumn AddColumn();
        void AddColumnRange(int startColumn, int count);
        bool RemoveRow(ITableRow row);
        void RemoveRowRange(int startRow, int count);
        bool RemoveColumn(ITableColumn column);
        void RemoveColumnRange(int startColumn, int count);
        bool MoveRow(ITableRow row, bool up);
        bool MoveRowRange(int startRow, int count, bool up);
        bool MoveColumn(ITableColumn col, bool left);
        bool MoveColumnRange(int startColumn, int count, bool left);
        ITableRow FindRow(long rowId);
        ITableColumn FindColumn(long columnId);
        ITableCell FindCell(long cellId);
    }

    public interface ITableCell {
        event EventHandler StyleChanged;
        long Id { get; set; }
        bool Changed { get; set; }
        Guid CellId { get; set; }
        ITable Tabelle { get; }
        ITableRow Zeile { get; }
        ITableColumn Spalte { get; }
        string Displaytext { get; set; }
        TableBorder Border { get; set; }
        /// <summary>
        /// ColSpan and RowSpan are settable counts of the columns and rows that a cell covers.
        /// </summary>
        int ColSpan { get; set; }
        int RowSpan { get; set; }
        Color ForeColor { get; set; }
        Color BackColor { get; set; }
        string FontName { get; set; }
        double FontSize { get; set; }
        bool FontBold { get; set; }
        bool FontItalic { get; set; }
        bool FontUnderline { get; set; }
        TableTextAlignment TextAlignment { get; set; }
        Font CreateFont();
        void AssignFont(Font font);
    }

    public interface ITableColumn {
        event EventHandler StyleChanged;
        long Id { get; set; }
        bool Changed { get; set; }
        Guid ColumnId { get; set; }
        ITable Tabelle { get; }
        int Reihenfolge { get; set; }
        int Width { get; set; }
        /// <summary>
        /// DisplayWidth is read-only and kept apart from the settable Width; rows pair Height with
        /// DisplayHeight in the same way.
        /// </summary>
        int DisplayWidth { get; }
    }

    public interface ITableRow {
        event EventHandler StyleChanged;
        long Id { get; set; }
        bool Changed { get; set; }
        ITable Tabelle { get; }
        Guid RowId { get; set; }
        int Reihenfolge { get; set; }
        int Height { get; set; }
        int DisplayHeight { get; }
        int Ebene { get; set; }
    }
}
