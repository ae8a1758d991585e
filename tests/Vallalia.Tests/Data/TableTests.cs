using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Data
{
    /// <summary>
    /// The table behind the routing slips (Table, which LaufzettelTable derives from): rows inserted in a repeat area
    /// get their cells and the following rows move down; removing a row takes its cells and closes the gap.
    /// </summary>
    public class TableTests
    {
        [Fact]
        public void InsertedRowsGetACellPerColumnAndRowsStayNumberedByPosition()
        {
            var table = new Table<TableRow, TableColumn, TableCell>();
            table.AddColumn();
            table.AddColumn();
            TableRow first = table.AddRow();
            TableRow last = table.AddRow();
            table[1, 1].Displaytext = "Ende";
            int raised = 0;
            table.RowColChanged += (s, e) => raised++;

            TableRow inserted = table.InsertRow(1);

            Assert.Equal(3, table.RowCount);
            Assert.Equal(2, last.Reihenfolge);
            Assert.Same(inserted, table.Rows[1]);
            Assert.Equal(2, table.GetCells(inserted).Count);
            Assert.Equal("Ende", table[2, 1].Displaytext);
            Assert.Equal(1, raised);

            Assert.True(table.RemoveRow(inserted));
            Assert.Equal(4, table.Cells.Count);
            Assert.Equal(1, last.Reihenfolge);
            Assert.False(table.MoveRow(first, true));
            Assert.True(table.MoveRow(first, false));
            Assert.Same(first, table.Rows[1]);
            Assert.True(table.ChangedTable);
        }

        [Fact]
        public void ACellSpanningOthersIsTheStartOfTheirMergedRange()
        {
            ITable table = new Table<TableRow, TableColumn, TableCell>();
            table.AddRowRange(0, 3);
            table.AddColumnRange(0, 3);
            table[0, 1].ColSpan = 2;
            table[0, 1].RowSpan = 2;

            Assert.True(table.IsMergedCell(table[1, 2], out ITableCell start, out ITableCell end));
            Assert.Same(table[0, 1], start);
            Assert.Same(table[1, 2], end);
            Assert.False(table.IsMergedCell(table[2, 1], out start, out end));
            Assert.Null(start);
        }
    }
}
