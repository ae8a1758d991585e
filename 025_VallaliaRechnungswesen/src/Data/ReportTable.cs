/*
 * Builds and maintains one report table as a grid of rows, columns and one cell per column/row
 * pair. Rows, columns and cells live in lists exposed as read-only views, and two dictionaries
 * index columns by their report column and cells by their (column, row) pair. Every method that
 * adds or removes rows or columns updates the lists and the dictionaries together, so that each
 * column/row pair keeps exactly one cell, and resets the row or column indexes when positions
 * shift. Construction copies the report's columns, creates the header rows and styles the caption
 * row. It then sizes page-expanding columns to fill the outer cell or the printable page width,
 * and sizing recurses into nested tables.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

using Vallalia.Rechnungswesen.Design;

#endregion

namespace Vallalia.Rechnungswesen.Data
{
    /// <summary>
    /// Repräsentiert eine einzelne Tabelle auf einem Bericht.
    /// </summary>
    /// <remarks>
    /// Man sollte keine <see cref="ReportRepresentation"/> - Objekte erzeugen,
    /// man arbeitet nur mit solchen Objekten ,die von der <see cref="ReportBase"/> -
    /// Klasse abgeleiten oder mit einer <see cref="Report{T}"/>-Auswertung.
    /// </remarks>
    [Serializable()]
    public sealed class ReportTable
    {

        #region Felder privat

        /// <summary>
        /// Cached position of this table in the parent list's tables, filled on the first read of
        /// Index.
        /// </summary>
        private int? index;

        /// <summary>
        /// Subset of rows that act as header rows; each entry is also contained in rows.
        /// </summary>
        private readonly List<ReportTableRow> rowHeaders;
        private readonly ReadOnlyCollection<ReportTableRow> rowHeadersAsReadOnly;

        private readonly ReportTableList parentList;
        private readonly ReportTableCell outerCell;
        private readonly List<ReportTableRow> rows;
        private readonly ReadOnlyCollection<ReportTableRow> rowsAsReadOnly;

        private readonly List<ReportTableColumn> columns;
        private readonly ReadOnlyCollection<ReportTableColumn> columnsAsReadOnly;
        /// <summary>
        /// Maps each report column to the table column created for it. FindColumn uses it, and
        /// Dictionary.Add makes a second AddColumn with the same report column throw.
        /// </summary>
        private readonly Dictionary<ReportColumn, ReportTableColumn> columnsRelations;

        private readonly List<ReportTableCell> cells;
        private readonly ReadOnlyCollection<ReportTableCell> cellsAsReadOnly;
        /// <summary>
        /// Holds exactly one cell per (column, row) pair; AddCells, GetCell and RemoveRows all rely
        /// on this.
        /// </summary>
        private readonly Dictionary<(ReportTableColumn col, ReportTableRow row), ReportTableCell> cellsRelations;

        #endregion

        #region Konstruktor 

        /// <summary>
        /// Privater Konstruktor .
        /// </summary>
        private ReportTable()
        {
            // Each read-only collection wraps the list itself, so callers see later additions and
            // removals without getting write access.
            this.rows = new List<ReportTableRow>();
            this.rowsAsReadOnly = new ReadOnlyCollection<ReportTableRow>(this.rows);

            this.columns = new List<ReportTableColumn>();
            this.columnsAsReadOnly = new ReadOnlyCollection<ReportTableColumn>(this.columns);
            this.columnsRelations = new Dictionary<ReportColumn, ReportTableColumn>();

            this.cells = new List<ReportTableCell>();
            this.cellsAsReadOnly = new ReadOnlyCollection<ReportTableCell>(this.cells);
            this.cellsRelations = new Dictionary<(ReportTableColumn col, ReportTableRow row), ReportTableCell>();

            this.rowHeaders = new List<ReportTableRow>();
            this.rowHeadersAsReadOnly = new ReadOnlyCollection<ReportTableRow>(this.rowHeaders);
        }

        /// <summary>
        /// Erzeugt eine neue ReportTable .
        /// </summary>
        /// <param name="outerCell">Die äußere Zelle in der diese Tabelle liegt.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="outerCell"/>Ist<see langword="null"/>.
        /// </exception>
        public ReportTable(ReportTableCell outerCell)
            : this(
            outerCell ?? throw new ArgumentNullException(nameof(outerCell)),
            outerCell.Table.RowHeaders.Count,
            outerCell.Table.RowHeaderCaption != null ? outerCell.Table.RowHeaderCaption.Index : 0)
        { }

        /// <summary>
        /// Erzeugt eine neue ReportTable .
        /// </summary>
        /// <param name="outerCell">Die äußere Zelle in der diese Tabelle liegt.</param>
        /// <param name="rowHeaderCounts">Zu erzeugende Anzahl Überschriften.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="outerCell"/>Ist<see langword="null"/>.
        /// </exception>
        public ReportTable(ReportTableCell outerCell, int rowHeaderCounts, int indexOfRowCaption)
            : this(outerCell.Table.parentList, outerCell.Table.parentList.Report, rowHeaderCounts, indexOfRowCaption)
        {
            // The outer cell is assigned only after the internal constructor has run, so its
            // sizing pass used the page width. Sizing runs again here so page-expanding columns
            // fit the outer cell's column instead.
            this.outerCell = outerCell ?? throw new ArgumentNullException(nameof(outerCell));
            this.AutoSizeExpandablePageColumns();
        }

        internal ReportTable(ReportTableList parentList, ReportBaseEx baseReport, int rowHeaderCounts, int indexOfRowCaption)
            : this()
        {
            if (parentList == null)
            {
                throw new ArgumentNullException(nameof(parentList));
            }

            // A caption index is checked only when header rows are requested; for example, with 3
            // header rows the index must be 0, 1 or 2, and with 0 header rows any index is
            // accepted.
            if (rowHeaderCounts > 0)
            {
                if (indexOfRowCaption < 0 || indexOfRowCaption >= rowHeaderCounts)
                {
                    throw new ArgumentException(
                        "indexOfRowCaption muss kleiner rowHeaderCounts sein und größer -1 ");
                }
            }

            this.parentList = parentList;


            // Without a base report the table starts with no columns, and header rows are then
            // created without cells.
            if (baseReport != null)
            {
                // Spalten erstellen
                foreach (ReportColumn col in baseReport.Columns)
                {
                    this.AddColumn(col);
                }
            }

            this.AutoSizeExpandablePageColumns();

            // Headerzeichen erstellen
            if (rowHeaderCounts > 0)
            {
                for (int intHeaderCount = 0; intHeaderCount < rowHeaderCounts; intHeaderCount++)
                {
                    // Only the caption row gets the column types' default values; the other header
                    // rows are filled with empty strings.
                    if (intHeaderCount == indexOfRowCaption)
                    {
                        this.rowHeaders.Add(this.AddRow());
                    }
                    else
                    {
                        this.rowHeaders.Add(this.AddRowEmpty());
                    }
                }

                // Marks the caption row so RowHeaderCaption can find it later.
                this.rowHeaders[indexOfRowCaption].IsHeaderCaption = true;

                foreach (ReportTableColumn col in this.Columns)
                {
                    ReportTableCell cell = this.GetCell(this.rowHeaders[indexOfRowCaption], col);
                    // Each caption cell shows its column title in the parent list's language
                    // culture, in bold with a top and bottom border of 1.
                    cell.Value = col.ReportColumn.GetTitle(parentList.LanguageCulture);
                    cell.FontStyle = FontStyle.Bold;
                    cell.BorderTop = 1;
                    cell.BorderBottom = 1;
                }
            }
        }

        #endregion

        #region Öffentliche Eigenschaften

        /// <summary>
        /// Erzeugende <see cref="ReportTableList"/> - Objekt.
        /// </summary>
        public ReportTableList ParentList
        {
            get { return this.parentList; }
        }

        /// <summary>
        /// Äußere Zelle des Objekts.
        /// </summary>
        /// <value>
        /// Äußere Zelle.
        /// </value>
        public ReportTableCell OuterCell
        {
            get { return this.outerCell; }
        }

        /// <summary>
        /// Index Tabelle in der Liste.
        /// </summary>
        public int Index
        {
            get
            {
                if (!this.index.HasValue)
                {
                    // Only the first read looks the table up in the parent list; later reads
                    // return the cached value even if the list has changed since.
                    this.index = this.parentList.Tables.IndexOf(this);
                }

                return this.index.Value;
            }
        }

        /// <summary>
        /// Liste der erstellten Spaltenköpfe.
        /// </summary>
        public ReadOnlyCollection<ReportTableRow> RowHeaders
        {
            get { return this.rowHeadersAsReadOnly; }
        }

        /// <summary>
        /// Überschriftenzeile.
        /// </summary>
        /// Bei mehr als einer Headerzeile wird die Überschriftenzeile ausgegeben.
        /// <value>
        /// Überschriftenzeile.
        /// </value>
        public ReportTableRow RowHeaderCaption
        {
            get
            {
                // Returns the first header row flagged as caption, or null when no header row
                // carries the flag.
                foreach (ReportTableRow row in this.RowHeaders)
                {
                    if (row.IsHeaderCaption)
                    {
                        return row;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Liste der erstellten Zeilen.
        /// </summary>
        public ReadOnlyCollection<ReportTableRow> Rows
        {
            get { return this.rowsAsReadOnly; }
        }

        /// <summary>
        /// Liste der zur Verfügung stehenden Spalten.
        /// </summary>
        public ReadOnlyCollection<ReportTableColumn> Columns
        {
            get { return this.columnsAsReadOnly; }
        }

        /// <summary>
        /// Liste der zur Verfügung stehenden Zellen.
        /// </summary>
        public ReadOnlyCollection<ReportTableCell> Cells
        {
            get { return this.cellsAsReadOnly; }
        }
        #endregion

        #region Öffentliche Methoden

        public void AutoSizeExpandablePageColumns()
        {
            this.AutoSizeExpandablePageColumns(false);
        }

        /// <summary>
        /// When respectOuterCellMerge is true and the outer cell is part of a merged span, the
        /// target width is the sum of all columns in that span rather than only the outer cell's
        /// own column.
        /// </summary>
        public void AutoSizeExpandablePageColumns(bool respectOuterCellMerge)
        {
            List<ReportTableColumn> columnsPage = new List<ReportTableColumn>();
            int claimedWidth = 0;

            foreach (ReportTableColumn col in this.Columns)
            {
                if (col.Visible)
                {
                    // Page-expanding columns are counted with their report column's base width
                    // rather than their current width, because an earlier sizing pass may already
                    // have widened them.
                    if (col.ExpandWidth != ReportExpands.Page)
                    {
                        claimedWidth += (int)col.Width;
                    }
                    else
                    {
                        claimedWidth += (int)col.ReportColumn.Width;
                    }

                    if (col.ExpandWidth == ReportExpands.Page)
                    {
                        // Resets each page-expanding column to its base width before widening it,
                        // so repeated calls do not keep adding extra width.
                        col.Width = col.ReportColumn.Width;
                        columnsPage.Add(col);
                    }
                }
            }

            if (columnsPage.Count > 0)
            {
                int totalWidth = 0;
                if (this.OuterCell != null)
                {
                    if (this.OuterCell.MergeStartCell == null || !respectOuterCellMerge)
                    {
                        totalWidth = (int)this.OuterCell.Column.Width;
                    }
                    else
                    {
                        // Sums the column widths of all cells in the outer cell's row that share
                        // its merge start cell; the sum is taken as long and then cast to int.
                        totalWidth = (int)this.OuterCell.Table.Cells.Where(x =>
                            x.Row == this.OuterCell.Row &&
                            x.MergeStartCell == this.OuterCell.MergeStartCell).Sum(x => (long)x.Column.Width);
                    }
                }
                else
                {
                    Size pageSize = new Size(
                        this.parentList.Settings.PageWidth,
                        this.parentList.Settings.PageHeight);


                    // In landscape the page width and height are swapped, so the page height
                    // becomes the usable width.
                    if (this.parentList.Settings.Landscape)
                    {
                        pageSize = new Size(pageSize.Height, pageSize.Width);
                    }
                    
                    // Without an outer cell, the target width is the page width minus the left and
                    // right margins.
                    totalWidth = pageSize.Width - this.parentList.Settings.MarginLeft - this.parentList.Settings.MarginRight;
                }

                // Page columns are widened only when space is left over; when the claimed width
                // already reaches or exceeds the target, they keep their base width.
                if (claimedWidth < totalWidth)
                {
                    // The leftover space is split evenly and integer division drops the remainder.
                    // For example, with a fixed column of 100 and page columns with base widths 50
                    // and 30, the claimed width is 180; with a target of 301, each page column
                    // gains (301 - 180) / 2 = 60 and ends at 110 and 90.
                    int widthDiff = (totalWidth - claimedWidth) / columnsPage.Count;

                    foreach (ReportTableColumn col in columnsPage)
                    {
                        col.Width += (uint)widthDiff;
                    }
                }
            }

            // Nested tables are resized after this table, so their outer cells' columns already
            // have their new widths.
            foreach (ReportTableCell cell in this.Cells)
            {
                if (cell.InnerTable != null)
                {
                    cell.InnerTable.AutoSizeExpandablePageColumns(respectOuterCellMerge);
                }
            }
        }

        /// <summary>
        /// Add new column at end.
        /// </summary>
        /// <param name="column">Column to adopt width, visible, index.</param>
        public ReportTableColumn AddColumn(ReportColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            // The new column starts with its report column's width, and existing rows each get one
            // new cell for it.
            ReportTableColumn newCol = new ReportTableColumn(this, column) { Width = column.Width };
            this.columns.Add(newCol);
            // Dictionary.Add throws on a report column that is already in this table, after the
            // column has already been appended to the list.
            this.columnsRelations.Add(column, newCol);
            this.AddCells(this.Rows, new[] { newCol });
            return newCol;
        }

        /// <summary>
        /// Inserts a column built from a new default ReportColumn.
        /// </summary>
        public ReportTableColumn InsertColumn(int index)
        {
            return this.InsertColumn(new ReportColumn(), index);
        }

        public ReportTableColumn InsertColumn(ReportColumn column, int index)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            if (index < 0)
            {
                throw new ArgumentException("Der Index darf nicht kleiner 0 sein.", nameof(index));
            }

            // The index may equal the column count, which places the new column at the end.
            if (index > this.columns.Count)
            {
                throw new ArgumentException("Der Index darf nicht größer als die akt. Anzahl Spalten der Tabelle sein sein.", nameof(index));
            }

            // The column is first appended through AddColumn, which also creates its cells, and
            // then moved from the end to the requested position.
            ReportTableColumn newCol = this.AddColumn(column);
            this.columns.Remove(newCol);
            this.columns.Insert(index, newCol);
            // AddCells skips pairs that already exist, so this call creates no further cells here.
            this.AddCells(this.Rows, new[] { newCol });

            // Positions of the columns after the insertion point have shifted, so each column's
            // index is reset.
            this.ResetIndexeColumns();

            return newCol;
        }

        /// <summary>
        /// Removes all columns and cells; rows and header rows stay in place with no cells.
        /// </summary>
        public void ClearColumns()
        {
            this.columns.Clear();
            this.columnsRelations.Clear();
            this.cells.Clear();
            this.cellsRelations.Clear();
        }

        public ReportTableRow AddRow()
        {
            ReportTableRow newRow = new ReportTableRow(this);
            this.rows.Add(newRow);
            // New cells take their column type's default value.
            this.AddCells(new[] { newRow }, this.Columns);
            return newRow;
        }

        public ReportTableRow AddRowEmpty()
        {
            ReportTableRow newRow = new ReportTableRow(this);
            this.rows.Add(newRow);
            // Only the cells created for this row are returned by AddCells, and each is
            // overwritten with an empty string.
            foreach (ReportTableCell cell in this.AddCells(new[] { newRow }, this.Columns))
            {
                cell.Value = string.Empty;
            }

            return newRow;
        }

        public ReportTableRow AddRowHeader()
        {
            // Header rows can be added only while every existing row is a header row; for example,
            // after two header rows and one normal row this throws.
            if (this.rows.Exists(x => !this.RowHeaders.Contains(x)))
            {
                throw new InvalidOperationException("Es existieren bereits Standardzeilen, Überschriftenzeilen nur möglich wenn noch keine Standardzeilen existieren.");
            }

            ReportTableRow newRow = this.AddRowEmpty();
            this.rowHeaders.Add(newRow);
            return newRow;
        }

        public ReportTableRow InsertRowEmpty(int index)
        {
            if (index < 0)
            {
                throw new ArgumentException("Der Index darf nicht kleiner 0 sein.", nameof(index));
            }

            // An index equal to the row count is valid and places the row at the end; the check
            // happens before the new row is added.
            if (index > this.rows.Count)
            {
                throw new ArgumentException("Der Index darf nicht größer als die akt. Anzahl Zeilen der Tabelle sein sein.", nameof(index));
            }

            // The row is appended, which creates its empty cells, and then moved to the requested
            // position.
            ReportTableRow newRow = this.AddRowEmpty();
            this.rows.Remove(newRow);
            this.rows.Insert(index, newRow);
            this.ResetIndexeRows();
            return newRow;
        }

        public void RemoveRow(ReportTableRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            this.RemoveRows(new[] { row });
        }

        public void RemoveRows(IEnumerable<ReportTableRow> remList)
        {
            if (remList == null)
            {
                throw new ArgumentNullException(nameof(remList));
            }

            // An empty sequence returns at once without resetting any row indexes.
            if (!remList.Any())
            {
                return;
            }

            bool rowsRemoved = false;
            // Works on a copy of the sequence, so a sequence built from this table's own Rows is
            // not changed while it is being enumerated.
            foreach (ReportTableRow row in remList.ToList())
            {
                // Rows that do not belong to this table are skipped, because List.Remove returns
                // false for them.
                if (this.rows.Remove(row))
                {
                    this.rowHeaders.Remove(row);
                    foreach (ReportTableColumn col in this.columns)
                    {
                        // Every column holds a cell for this row, because AddCells creates one for
                        // each (column, row) pair.
                        ReportTableCell delCell = this.cellsRelations[(col, row)];
                        // Clears the cell's font name, size and style, which the cell reads from
                        // and writes to the parent list, before the cell is dropped.
                        this.ParentList.SetFontName(delCell, string.Empty);
                        this.ParentList.SetFontSize(delCell, 0f);
                        this.ParentList.SetFontStyle(delCell, FontStyle.Regular);
                        this.cells.Remove(delCell);

                        this.cellsRelations.Remove((col, row));
                    }

                    rowsRemoved = true;
                }
            }

            // Row indexes are reset only when at least one row was actually removed.
            if (rowsRemoved)
            {
                this.ResetIndexeRows();
            }
        }

        /// <summary>
        /// Creates cells only for (column, row) pairs that do not have one yet, and returns just
        /// those new cells. AddRowEmpty relies on this to blank only its own cells.
        /// </summary>
        private List<ReportTableCell> AddCells(IEnumerable<ReportTableRow> rows, IEnumerable<ReportTableColumn> cols)
        {
            List<ReportTableCell> retList = new List<ReportTableCell>();
            // neue Zellen einfügen, wenn neue Zeilen
            foreach (ReportTableRow row in rows)
            {
                foreach (ReportTableColumn col in cols)
                {
                    if (!this.cellsRelations.ContainsKey((col, row)))
                    {
                        ReportTableCell addCell = new ReportTableCell(row, col);
                        addCell.Value = col.ReportColumn.Type.DefaultValue;
                        this.cells.Add(addCell);
                        this.cellsRelations.Add((col, row), addCell);
                        retList.Add(addCell);
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Gibt die <see cref="ReportTableCell"/> der gewünschten Zeile / Spalte zurück.
        /// </summary>
        /// <param name="row">Zeile.</param>
        /// <param name="col">Spalte.</param>
        /// <returns>Zelle.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="row"/>Ist<see langword="null"/>.
        /// <paramref name="col"/>Ist<see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Die Zeile oder Spalte gehört nicht zu dieser Tabelle.
        /// </exception>
        public ReportTableCell GetCell(ReportTableRow row, ReportTableColumn col)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            if (col == null)
            {
                throw new ArgumentNullException(nameof(col));
            }

            // A row or column from another table, or one already removed, has no entry here and
            // causes an ArgumentException.
            if (!this.cellsRelations.TryGetValue((col, row), out ReportTableCell retCell))
            {
                throw new ArgumentException("Zeile oder Spalte gehört nicht zu dieser Tabelle.");
            }

            return retCell;
        }

        /// <summary>
        /// Findet die Spalte des Berichts mit der übergebenen <see cref="ReportColumn"/> .
        /// </summary>
        /// <param name="column"><see cref="ReportColumn"/> des Berichts nach dem gesucht wird.</param>
        /// <returns>Spalte des Berichts.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="column"/>Ist<see langword="null"/>.
        /// </exception>
        public ReportTableColumn FindColumn(ReportColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            // Returns null when the report column has no column in this table.
            this.columnsRelations.TryGetValue(column, out ReportTableColumn retCol);
            return retCol;
        }

        /// <summary>
        /// Gibt die Breite der Tabelle zurück.
        /// </summary>
        public uint GetWidth()
        {
            // Only visible columns are counted, which matches how AutoSizeExpandablePageColumns
            // works out the claimed width.
            uint width = 0;
            foreach (ReportTableColumn col in this.columns)
            {
                if (col.Visible)
                {
                    width += col.Width;
                }
            }

            return width;
        }

        /// <summary>
        /// Called after rows are inserted or removed, so that each row's index reflects its new
        /// position.
        /// </summary>
        private void ResetIndexeRows()
        {
            foreach (ReportTableRow row in this.rows)
            {
                row.ResetIndex();
            }
        }

        private void ResetIndexeColumns()
        {
            foreach (ReportTableColumn col in this.columns)
            {
                col.ResetIndex();
            }
        }

        #endregion
    }
}
