// Stands in for SpreadsheetGear for .NET: a worksheet of the stand-in workbook, holding its cells, merged areas,
// row heights, column widths, page setup and window settings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SpreadsheetGear.Implementation
{
    internal sealed class Worksheet : IWorksheet, IPageSetup, IWorksheetWindowInfo
    {
        internal const int MaxRows = 1048576, MaxColumns = 16384;
        internal const double DefaultRowHeight = 12.75, DefaultColumnWidth = 8.43;

        internal readonly Dictionary<long, Cell> CellMap = new Dictionary<long, Cell>();
        internal readonly List<Rectangle> Merges = new List<Rectangle>();
        internal readonly Dictionary<int, double> RowHeights = new Dictionary<int, double>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();

        internal Worksheet(Workbook workbook, string name)
        {
            Book = workbook;
            Name = name;
        }

        internal Workbook Book { get; }

        public string Name { get; set; }
        public int Index => Book.Sheets.IndexOf(this);
        public IWorkbook Workbook => Book;
        public IRange Cells => new Range(this, 0, 0, MaxRows - 1, MaxColumns - 1);
        public IRange Range => Cells;
        public IPageSetup PageSetup => this;
        public IWorksheetWindowInfo WindowInfo => this;

        public IRange UsedRange
        {
            get
            {
                var used = CellMap.Where(kv => !kv.Value.IsEmpty).Select(kv => kv.Key).ToList();
                if (used.Count == 0) return new Range(this, 0, 0, 0, 0);
                int lastRow = used.Max(k => (int)(k >> 16)), lastCol = used.Max(k => (int)(k & 0xFFFF));
                foreach (var m in Merges) { lastRow = Math.Max(lastRow, m.Bottom - 1); lastCol = Math.Max(lastCol, m.Right - 1); }
                return new Range(this, 0, 0, lastRow, lastCol);
            }
        }

        internal static long Key(int row, int column) => ((long)row << 16) | (uint)column;

        internal Cell Get(int row, int column) => CellMap.TryGetValue(Key(row, column), out var cell) ? cell : null;

        internal Cell GetOrAdd(int row, int column)
        {
            long key = Key(row, column);
            if (!CellMap.TryGetValue(key, out var cell)) CellMap[key] = cell = new Cell();
            return cell;
        }

        /// <summary>Inserts (insert) or removes the block's cells: the cells of the block's columns from its first row on
        /// move down or up by its row count (vertical), else those of its rows from its first column on move right or
        /// left by its column count. Cells pushed past the sheet's end are dropped; formulas are not rewritten.</summary>
        internal void Shift(int row1, int col1, int row2, int col2, bool vertical, bool insert)
        {
            int start = vertical ? row1 : col1, count = vertical ? row2 - row1 + 1 : col2 - col1 + 1;
            int low = vertical ? col1 : row1, high = vertical ? col2 : row2, max = vertical ? MaxRows : MaxColumns;
            var moved = new List<KeyValuePair<long, Cell>>();
            foreach (var kv in CellMap.ToList())
            {
                int r = (int)(kv.Key >> 16), c = (int)(kv.Key & 0xFFFF);
                int along = vertical ? r : c, across = vertical ? c : r;
                if (across < low || across > high || along < start) continue;
                CellMap.Remove(kv.Key);
                if (!insert && along < start + count) continue;
                int to = insert ? along + count : along - count;
                if (to < max) moved.Add(new KeyValuePair<long, Cell>(vertical ? Key(to, c) : Key(r, to), kv.Value));
            }
            foreach (var kv in moved) CellMap[kv.Key] = kv.Value;
            Book.Dirty = true;
        }

        public object EvaluateValue(string formula) => Calculator.Evaluate(this, formula);

        public void Select() => ActiveSheetSelected?.Invoke(this);

        /// <summary>Raised by Select; a workbook view listens to show the sheet.</summary>
        internal event Action<Worksheet> ActiveSheetSelected;

        public void Delete() => Book.Sheets.Remove(this);

        // IPageSetup (margins in points)
        public string PrintArea { get; set; } = string.Empty;
        public PageOrientation Orientation { get; set; } = PageOrientation.Portrait;
        public PaperSize PaperSize { get; set; } = PaperSize.A4;
        public double LeftMargin { get; set; } = 54;
        public double RightMargin { get; set; } = 54;
        public double TopMargin { get; set; } = 72;
        public double BottomMargin { get; set; } = 72;
        public double HeaderMargin { get; set; } = 36;
        public double FooterMargin { get; set; } = 36;
        public string LeftHeader { get; set; } = string.Empty;
        public string CenterHeader { get; set; } = string.Empty;
        public string RightHeader { get; set; } = string.Empty;
        public string LeftFooter { get; set; } = string.Empty;
        public string CenterFooter { get; set; } = string.Empty;
        public string RightFooter { get; set; } = string.Empty;

        // IWorksheetWindowInfo
        public int Zoom { get; set; } = 100;
        public bool DisplayGridlines { get; set; } = true;
        public bool DisplayHeadings { get; set; } = true;
        public bool DisplayZeros { get; set; } = true;
        public bool DisplayFormulas { get; set; }
        public bool DisplayOutline { get; set; } = true;
        public Color GridlineColor { get; set; } = Color.FromArgb(192, 192, 192);
        public int GridlineColorIndex { get; set; } = -1;
        public bool FreezePanes { get; set; }
        public int SplitRows { get; set; }
        public int SplitColumns { get; set; }
    }
}
