// Stands in for SpreadsheetGear for .NET: a rectangular block of cells of the stand-in worksheet. Reading gives
// the first cell's content or format; writing sets every cell of the block.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace SpreadsheetGear.Implementation
{
    internal sealed class Range : IRange, IFont, IInterior, IBorders
    {
        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            Sheet = sheet;
            Row = row1; Column = col1;
            LastRow = Math.Min(row2, Implementation.Worksheet.MaxRows - 1);
            LastColumn = Math.Min(col2, Implementation.Worksheet.MaxColumns - 1);
        }

        internal Worksheet Sheet { get; }
        internal int LastRow { get; }
        internal int LastColumn { get; }

        public IWorksheet Worksheet => Sheet;
        public int Row { get; }
        public int Column { get; }
        public int RowCount => LastRow - Row + 1;
        public int ColumnCount => LastColumn - Column + 1;

        /// <summary>Offsets are relative to this range's first cell.</summary>
        public IRange this[int row, int column] => new Range(Sheet, Row + row, Column + column, Row + row, Column + column);
        public IRange this[int row1, int column1, int row2, int column2] => new Range(Sheet, Row + row1, Column + column1, Row + row2, Column + column2);
        public IRange this[string address]
        {
            get
            {
                Implementation.Address.Parse(address, out int r1, out int c1, out int r2, out int c2);
                return new Range(Sheet, Row + r1, Column + c1, Row + r2, Column + c2);
            }
        }

        /// <summary>Set on the ranges returned by Rows (1) and Columns (2); AutoFit sizes rows or columns by it.</summary>
        private int axis;

        public IRange Rows => new Range(Sheet, Row, Column, LastRow, LastColumn) { axis = 1 };
        public IRange Columns => new Range(Sheet, Row, Column, LastRow, LastColumn) { axis = 2 };

        /// <summary>Sizes the columns to their longest shown text (in characters), or the rows to their number of text lines.</summary>
        public void AutoFit()
        {
            var cells = Sheet.CellMap.Where(kv => !kv.Value.IsEmpty).Select(kv => new { Row = (int)(kv.Key >> 16), Col = (int)(kv.Key & 0xFFFF) })
                .Where(x => x.Row >= Row && x.Row <= LastRow && x.Col >= Column && x.Col <= LastColumn).ToList();
            if (axis == 1)
                foreach (var g in cells.GroupBy(x => x.Row))
                    Sheet.RowHeights[g.Key] = Implementation.Worksheet.DefaultRowHeight * g.Max(x => Math.Max(1, this[x.Row - Row, x.Col - Column].Text.Split('\n').Length));
            else
                foreach (var g in cells.GroupBy(x => x.Col))
                    Sheet.ColumnWidths[g.Key] = g.Max(x => this[x.Row - Row, x.Col - Column].Text.Split('\n').Max(l => l.Length)) + 1;
        }
        public IRange Cells => this;

        public IRange EntireRow => new Range(Sheet, Row, 0, LastRow, Implementation.Worksheet.MaxColumns - 1);
        public IRange EntireColumn => new Range(Sheet, 0, Column, Implementation.Worksheet.MaxRows - 1, LastColumn);

        public void Insert(InsertShiftDirection shift) => Sheet.Shift(Row, Column, LastRow, LastColumn, shift == InsertShiftDirection.Down, true);
        public void Delete(DeleteShiftDirection shift) => Sheet.Shift(Row, Column, LastRow, LastColumn, shift == DeleteShiftDirection.Up, false);

        public string Address => RowCount == 1 && ColumnCount == 1
            ? Implementation.Address.Cell(Row, Column, true)
            : Implementation.Address.Cell(Row, Column, true) + ":" + Implementation.Address.Cell(LastRow, LastColumn, true);

        private IEnumerable<Cell> Existing()
        {
            // Walk the stored cells when the block is large, so a whole-sheet range stays cheap.
            if ((long)RowCount * ColumnCount > Sheet.CellMap.Count)
            {
                foreach (var kv in Sheet.CellMap.ToList())
                {
                    int r = (int)(kv.Key >> 16), c = (int)(kv.Key & 0xFFFF);
                    if (r >= Row && r <= LastRow && c >= Column && c <= LastColumn) yield return kv.Value;
                }
            }
            else
            {
                for (int r = Row; r <= LastRow; r++)
                    for (int c = Column; c <= LastColumn; c++)
                    {
                        var cell = Sheet.Get(r, c);
                        if (cell != null) yield return cell;
                    }
            }
        }

        private IEnumerable<Cell> All()
        {
            for (int r = Row; r <= LastRow; r++)
                for (int c = Column; c <= LastColumn; c++)
                    yield return Sheet.GetOrAdd(r, c);
        }

        private Cell First => Sheet.Get(Row, Column) ?? new Cell();

        private void Set(Action<Cell> change)
        {
            foreach (var cell in All()) change(cell);
        }

        private bool Same<T>(Func<Cell, T> read)
        {
            var first = read(First);
            return All().All(c => Equals(read(c), first));
        }

        public object Value
        {
            get
            {
                var cell = First;
                if (cell.Formula != null && Sheet.Book.Dirty && Sheet.Book.Set.Calculation == Calculation.Automatic) Sheet.Book.Calculate();
                return First.Value;
            }
            set
            {
                object v = value is string s && s.Length == 0 ? null : Normalize(value);
                Set(c => { c.Value = v; c.Formula = null; });
                Sheet.Book.Dirty = true;
            }
        }

        private static object Normalize(object value)
        {
            switch (value)
            {
                case null: return null;
                case string _: case bool _: case double _: case ValueError _: return value;
                case DateTime d: return d.ToOADate();
                case IConvertible conv: return conv.ToDouble(CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        public string Formula
        {
            get
            {
                var cell = First;
                if (cell.Formula != null) return "=" + cell.Formula;
                return Convert.ToString(cell.Value, Sheet.Book.Set.Culture) ?? string.Empty;
            }
            set
            {
                if (value != null && value.StartsWith("=") && value.Length > 1)
                {
                    string f = value.Substring(1);
                    Set(c => { c.Formula = f; c.Value = null; });
                    Sheet.Book.Dirty = true;
                }
                else Value = value;
            }
        }

        public string Text
        {
            get
            {
                var v = Value;
                switch (v)
                {
                    case null: return string.Empty;
                    case double d: return Format(d, First.NumberFormat, Sheet.Book.Set.Culture);
                    case bool b: return b ? "TRUE" : "FALSE";
                    case ValueError e: return ErrorText(e);
                    default: return v.ToString();
                }
            }
        }

        internal static string ErrorText(ValueError e)
        {
            switch (e)
            {
                case ValueError.Div0: return "#DIV/0!";
                case ValueError.NA: return "#N/A";
                case ValueError.Null: return "#NULL!";
                default: return "#" + e.ToString().ToUpperInvariant() + (e == ValueError.Name ? "?" : "!");
            }
        }

        private static string Format(double d, string numberFormat, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(numberFormat) || numberFormat == "General") return d.ToString(culture);
            try { return d.ToString(numberFormat.Split(';')[0].Replace("\"", string.Empty), culture); }
            catch (FormatException) { return d.ToString(culture); }
        }

        public ValueType ValueType
        {
            get
            {
                switch (Value)
                {
                    case null: return ValueType.Empty;
                    case double _: return ValueType.Number;
                    case bool _: return ValueType.Logical;
                    case ValueError _: return ValueType.Error;
                    default: return ValueType.Text;
                }
            }
        }

        public string NumberFormat { get => First.NumberFormat; set => Set(c => c.NumberFormat = value); }

        public NumberFormatType NumberFormatType
        {
            get
            {
                var f = NumberFormat ?? string.Empty;
                if (f == "General" || f.Length == 0) return NumberFormatType.General;
                if (f == "@") return NumberFormatType.Text;
                if (f.Contains("%")) return NumberFormatType.Percent;
                if (f.Contains("E+") || f.Contains("E-")) return NumberFormatType.Scientific;
                if (f.Contains("€") || f.Contains("$")) return NumberFormatType.Currency;
                bool date = f.IndexOfAny(new[] { 'd', 'y' }) >= 0 || f.Contains("mm") && !f.Contains(":");
                bool time = f.Contains("h") || f.Contains(":");
                if (date && time) return NumberFormatType.DateTime;
                if (date) return NumberFormatType.Date;
                if (time) return NumberFormatType.Time;
                return NumberFormatType.Number;
            }
        }

        public IFont Font => this;
        public IInterior Interior => this;
        public IBorders Borders => this;

        public HAlign HorizontalAlignment { get => First.HorizontalAlignment; set => Set(c => c.HorizontalAlignment = value); }
        public VAlign VerticalAlignment { get => First.VerticalAlignment; set => Set(c => c.VerticalAlignment = value); }
        public bool WrapText { get => First.WrapText; set => Set(c => c.WrapText = value); }

        private Rectangle Bounds => new Rectangle(Column, Row, ColumnCount, RowCount);

        public bool MergeCells
        {
            get => Sheet.Merges.Any(m => m.Contains(Column, Row));
            set { if (value) Merge(); else UnMerge(); }
        }

        public void Merge()
        {
            Sheet.Merges.RemoveAll(m => m.IntersectsWith(Bounds));
            if (RowCount > 1 || ColumnCount > 1) Sheet.Merges.Add(Bounds);
        }

        public void UnMerge() => Sheet.Merges.RemoveAll(m => m.IntersectsWith(Bounds));

        /// <summary>The merged area holding the first cell, or that cell alone.</summary>
        public IRange MergeArea
        {
            get
            {
                foreach (var m in Sheet.Merges)
                    if (m.Contains(Column, Row)) return new Range(Sheet, m.Top, m.Left, m.Bottom - 1, m.Right - 1);
                return new Range(Sheet, Row, Column, Row, Column);
            }
        }

        /// <summary>This range grown by every merged area it touches.</summary>
        public IRange EntireMergeArea
        {
            get
            {
                var b = Bounds;
                foreach (var m in Sheet.Merges) if (m.IntersectsWith(b)) b = Rectangle.Union(b, m);
                return new Range(Sheet, b.Top, b.Left, b.Bottom - 1, b.Right - 1);
            }
        }

        public double RowHeight
        {
            get => Sheet.RowHeights.TryGetValue(Row, out var h) ? h : Implementation.Worksheet.DefaultRowHeight;
            set { for (int r = Row; r <= LastRow; r++) Sheet.RowHeights[r] = value; }
        }

        public double ColumnWidth
        {
            get => Sheet.ColumnWidths.TryGetValue(Column, out var w) ? w : Implementation.Worksheet.DefaultColumnWidth;
            set { for (int c = Column; c <= LastColumn; c++) Sheet.ColumnWidths[c] = value; }
        }

        /// <summary>Width in points: a column width counts characters of the standard font, taken here as 7 pixels at 96 dpi plus 5 pixels padding.</summary>
        public double Width
        {
            get
            {
                double points = 0;
                for (int c = Column; c <= LastColumn; c++)
                {
                    double chars = Sheet.ColumnWidths.TryGetValue(c, out var w) ? w : Implementation.Worksheet.DefaultColumnWidth;
                    points += (chars * 7 + 5) * 72.0 / 96.0;
                }
                return points;
            }
        }

        /// <summary>Height of the range in points.</summary>
        public double Height
        {
            get
            {
                double points = 0;
                for (int r = Row; r <= LastRow; r++)
                    points += Sheet.RowHeights.TryGetValue(r, out var h) ? h : Implementation.Worksheet.DefaultRowHeight;
                return points;
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int r = Row; r <= LastRow; r++)
                for (int c = Column; c <= LastColumn; c++)
                    yield return this[r - Row, c - Column];
        }

        // IFont
        string IFont.Name { get => First.FontName; set => Set(c => c.FontName = value); }
        public double Size { get => First.FontSize; set => Set(c => c.FontSize = value); }
        public bool Bold { get => First.Bold; set => Set(c => c.Bold = value); }
        public bool Italic { get => First.Italic; set => Set(c => c.Italic = value); }
        public bool Strikethrough { get => First.Strikethrough; set => Set(c => c.Strikethrough = value); }
        public UnderlineStyle Underline { get => First.Underline; set => Set(c => c.Underline = value); }
        Color IFont.Color { get => First.FontColor; set => Set(c => c.FontColor = value); }
        public bool NameDefined => Same(c => c.FontName);
        public bool SizeDefined => Same(c => c.FontSize);
        public bool BoldDefined => Same(c => c.Bold);
        public bool ItalicDefined => Same(c => c.Italic);
        public bool StrikethroughDefined => Same(c => c.Strikethrough);
        public bool UnderlineDefined => Same(c => c.Underline);
        bool IFont.ColorDefined => Same(c => c.FontColor);

        // IInterior
        Color IInterior.Color { get => First.InteriorColor; set => Set(c => { c.InteriorColor = value; if (c.Pattern == Pattern.None) c.Pattern = Pattern.Solid; }); }
        public Color PatternColor { get => First.PatternColor; set => Set(c => c.PatternColor = value); }
        public Pattern Pattern { get => First.Pattern; set => Set(c => c.Pattern = value); }
        bool IInterior.ColorDefined => Same(c => c.InteriorColor);

        // IBorders: the four outer edges of the range
        public IBorder this[BordersIndex index] => new Edge(this, index);

        private IEnumerable<Edge> Outer => new[] { BordersIndex.EdgeLeft, BordersIndex.EdgeTop, BordersIndex.EdgeBottom, BordersIndex.EdgeRight }.Select(i => new Edge(this, i));

        LineStyle IBorder.LineStyle { get => Outer.First().LineStyle; set { foreach (var e in Outer) e.LineStyle = value; } }
        BorderWeight IBorder.Weight { get => Outer.First().Weight; set { foreach (var e in Outer) e.Weight = value; } }
        Color IBorder.Color { get => Outer.First().Color; set { foreach (var e in Outer) e.Color = value; } }

        /// <summary>One edge of a range: the cells along that side carry it.</summary>
        private sealed class Edge : IBorder
        {
            private readonly Range range;
            private readonly BordersIndex index;

            internal Edge(Range range, BordersIndex index) { this.range = range; this.index = index; }

            private int Slot => index >= BordersIndex.EdgeLeft && index <= BordersIndex.EdgeRight ? (int)index - (int)BordersIndex.EdgeLeft : -1;

            private IEnumerable<Cell> Cells(bool create)
            {
                int r1 = range.Row, r2 = range.LastRow, c1 = range.Column, c2 = range.LastColumn;
                switch (index)
                {
                    case BordersIndex.EdgeLeft: c2 = c1; break;
                    case BordersIndex.EdgeRight: c1 = c2; break;
                    case BordersIndex.EdgeTop: r2 = r1; break;
                    case BordersIndex.EdgeBottom: r1 = r2; break;
                    case BordersIndex.InsideVertical: if (c1 == c2) yield break; c1++; break;
                    case BordersIndex.InsideHorizontal: if (r1 == r2) yield break; r1++; break;
                    default: yield break;
                }
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2; c++)
                    {
                        var cell = create ? range.Sheet.GetOrAdd(r, c) : range.Sheet.Get(r, c);
                        if (cell != null) yield return cell;
                    }
            }

            private int TargetSlot => index == BordersIndex.InsideVertical ? 0 : index == BordersIndex.InsideHorizontal ? 1 : Slot;

            private BorderData Read() => TargetSlot < 0 ? new BorderData() : (Cells(false).FirstOrDefault()?.Edges[TargetSlot] ?? new BorderData());

            private void Write(Action<BorderData> change)
            {
                if (TargetSlot < 0) return;
                foreach (var cell in Cells(true)) change(cell.Edges[TargetSlot]);
            }

            public LineStyle LineStyle { get => Read().LineStyle; set => Write(b => b.LineStyle = value); }
            public BorderWeight Weight { get => Read().Weight; set => Write(b => b.Weight = value); }
            public Color Color { get => Read().Color; set => Write(b => b.Color = value); }
        }
    }
}
