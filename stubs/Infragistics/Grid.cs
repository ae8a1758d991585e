// Stands in for Infragistics UltraWinGrid (namespace Infragistics.Win.UltraWinGrid) and its appearance objects in
// Infragistics.Win. The grid keeps its data source and builds bands, columns and rows from it: a DataTable or
// DataSet (child bands from relations) or a list (columns from the item type's properties, a child band from
// the first list-valued property). It draws a plain WinForms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
    }

    /// <summary>Colours, gradient, alignment and font of a grid element.</summary>
    public class Appearance
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public HAlign TextHAlign { get; set; }
        public string TextHAlignAsString { get => TextHAlign.ToString(); set => TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); }
        public TextTrimming TextTrimming { get; set; }
        public FontData FontData { get; } = new FontData();
    }

    public enum DefaultableBoolean { Default, True, False }
    public enum GradientAlignment { Default, Element, Client, Form }
    public enum GradientStyle { Default, None, Horizontal, Vertical }
    public enum HAlign { Default, Left, Center, Right }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand, XPThemed }
    public enum TextTrimming { Default, None, EllipsisCharacter }
    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Rounded1, RoundedSoft }

    /// <summary>The editor that shows a cell's value as a check box.</summary>
    public class CheckEditor { }

    /// <summary>A part of a control on screen; for a grid, a cell's area.</summary>
    public class UIElement
    {
        private readonly Func<Point, object> hitTest;
        private readonly object context;

        internal UIElement(Func<Point, object> hitTest, object context = null) { this.hitTest = hitTest; this.context = context; }

        /// <summary>The element under a point of the control, or null.</summary>
        public UIElement ElementFromPoint(Point point)
        {
            var found = hitTest?.Invoke(point);
            return found == null ? null : new UIElement(null, found);
        }

        /// <summary>The object of the given type this element shows, or null.</summary>
        public object GetContext(Type type) => context != null && type.IsInstanceOfType(context) ? context : null;
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect, CellSelect }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum HeaderPlacement { Default, FixedOnTop, RepeatOnBreak }
    public enum NewBandLoadStyle { Show, Hide }
    public enum NewColumnLoadStyle { Show, Hide }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Default, Immediate, Deferred }
    public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }
    public enum FilterLogicalOperator { And, Or }

    public enum FilterComparisionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, StartsWith, Contains }

    /// <summary>One condition of a column filter, e.g. "Konto > 1000".</summary>
    public class FilterCondition
    {
        public FilterCondition(UltraGridColumn column, FilterComparisionOperator comparisionOperator, object compareValue)
        {
            Column = column;
            ComparisionOperator = comparisionOperator;
            CompareValue = compareValue;
        }

        public UltraGridColumn Column { get; }
        public FilterComparisionOperator ComparisionOperator { get; set; }
        public object CompareValue { get; set; }

        public override string ToString()
        {
            string op;
            switch (ComparisionOperator)
            {
                case FilterComparisionOperator.Equals: op = "="; break;
                case FilterComparisionOperator.NotEquals: op = "<>"; break;
                case FilterComparisionOperator.LessThan: op = "<"; break;
                case FilterComparisionOperator.LessThanOrEqualTo: op = "<="; break;
                case FilterComparisionOperator.GreaterThan: op = ">"; break;
                case FilterComparisionOperator.GreaterThanOrEqualTo: op = ">="; break;
                default: op = ComparisionOperator.ToString(); break;
            }
            return (Column?.Header.Caption ?? string.Empty) + " " + op + " " + CompareValue;
        }
    }

    /// <summary>The filter of one column: its conditions joined by LogicalOperator.</summary>
    public class ColumnFilter
    {
        internal ColumnFilter(UltraGridColumn column) { Column = column; }

        public UltraGridColumn Column { get; }
        public List<FilterCondition> FilterConditions { get; } = new List<FilterCondition>();
        public FilterLogicalOperator LogicalOperator { get; set; }
    }

    /// <summary>The filters of a band's columns, one per column.</summary>
    public class ColumnFiltersCollection : IEnumerable
    {
        private readonly UltraGridBand band;
        private readonly Dictionary<UltraGridColumn, ColumnFilter> filters = new Dictionary<UltraGridColumn, ColumnFilter>();

        internal ColumnFiltersCollection(UltraGridBand band) { this.band = band; }

        public ColumnFilter this[UltraGridColumn column] => filters.TryGetValue(column, out var f) ? f : filters[column] = new ColumnFilter(column);

        public ColumnFilter this[string key] => this[band.Columns[key]];

        public IEnumerator GetEnumerator() => filters.Values.ToList().GetEnumerator();
    }

    public class ColumnHeader
    {
        public string Caption { get; set; }
        public int VisiblePosition { get; set; }
    }

    public class UltraGridOverride
    {
        public CellClickAction CellClickAction { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderPlacement HeaderPlacement { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public int CellPadding { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance RowAppearance { get; set; } = new Appearance();
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        public Appearance GroupByRowAppearance { get; set; } = new Appearance();
        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();
    }

    /// <summary>The box above a grid into which columns are dragged to group by them.</summary>
    public class GroupByBox
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        public Appearance PromptAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle BorderStyle { get; set; }
    }

    public class UltraGridColumn
    {
        public UltraGridColumn(string key) { Key = key; Header = new ColumnHeader { Caption = key }; }

        public string Key { get; }
        public UltraGridBand Band { get; internal set; }
        public int Index => Band?.Columns.IndexOf(this) ?? -1;
        public Type DataType { get; internal set; } = typeof(object);
        public ColumnHeader Header { get; }
        public bool Hidden { get; set; }
        public int Width { get; set; } = 100;
        public int ColSpan { get; set; } = 1;
        public string Format { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public Appearance CellAppearance { get; } = new Appearance();
        /// <summary>The editor of the column's cells; a check box for bool columns.</summary>
        public object Editor => DataType == typeof(bool) ? new CheckEditor() : null;
    }

    public class ColumnsCollection : List<UltraGridColumn>
    {
        private readonly UltraGridBand band;

        internal ColumnsCollection(UltraGridBand band) { this.band = band; }

        public UltraGridColumn this[string key] => this.FirstOrDefault(c => c.Key == key) ?? throw new ArgumentException("Keine Spalte " + key);

        /// <summary>Adds the columns a designer lists (objects that are UltraGridColumns).</summary>
        public void AddRange(object[] columns) { foreach (var c in columns.OfType<UltraGridColumn>()) Add(c); }

        public new void Add(UltraGridColumn column) { column.Band = band; base.Add(column); }
    }

    public class UltraGridBand
    {
        public UltraGridBand(string key, int parentIndex) { Key = key; ParentIndex = parentIndex; Columns = new ColumnsCollection(this); ColumnFilters = new ColumnFiltersCollection(this); }

        public string Key { get; }
        public int ParentIndex { get; }
        public int Index { get; internal set; }
        public ColumnsCollection Columns { get; }
        public bool ColHeadersVisible { get; set; } = true;
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public ColumnFiltersCollection ColumnFilters { get; private set; }
    }

    public class BandsCollection : List<UltraGridBand>
    {
        public UltraGridBand this[string key] => this.FirstOrDefault(b => b.Key == key);
    }

    public class UltraGridLayout
    {
        internal UltraGridLayout(UltraGrid grid) { UIElement = new UIElement(p => grid.CellFromPoint(p)); }

        public BandsCollection Bands { get; } = new BandsCollection();
        /// <summary>The bands a designer lays out before the data source is bound; binding keeps their columns' settings.</summary>
        public BandsCollection BandsSerializer => Bands;
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public Appearance Appearance { get; set; } = new Appearance();
        public AutoFitStyle AutoFitStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
        public NewBandLoadStyle NewBandLoadStyle { get; set; }
        public NewColumnLoadStyle NewColumnLoadStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public UIElement UIElement { get; }
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { Row = row; Column = column; }

        public UltraGridRow Row { get; }
        public UltraGridColumn Column { get; }

        public object Value
        {
            get => Row.GetValue(Column.Key);
            set => Row.SetValue(Column.Key, value);
        }

        public string Text => Value == null ? string.Empty : (Value is IFormattable f && Column.Format != null ? f.ToString(Column.Format, null) : Value.ToString());
    }

    public class UltraGridRow
    {
        internal UltraGridRow(UltraGridBand band, object listObject, int index)
        {
            Band = band;
            ListObject = listObject;
            Index = index;
        }

        public UltraGridBand Band { get; }
        public int Index { get; }
        /// <summary>The data item the row shows (a DataRowView or a list item).</summary>
        public object ListObject { get; }
        public int Height { get; set; } = 20;
        public bool Expanded { get; set; }
        public RowsCollection ChildRows { get; internal set; }

        internal UltraGridCell GetCell(string key) => new UltraGridCell(this, Band.Columns[key]);

        /// <summary>The row's cells by column index or key.</summary>
        public CellsCollection Cells => new CellsCollection(this);

        internal object GetValue(string key)
        {
            if (ListObject is DataRowView view) return view.Row.Table.Columns.Contains(key) ? view[key] : null;
            return ListObject?.GetType().GetProperty(key)?.GetValue(ListObject);
        }

        internal void SetValue(string key, object value)
        {
            if (ListObject is DataRowView view) { view[key] = value ?? DBNull.Value; return; }
            ListObject?.GetType().GetProperty(key)?.SetValue(ListObject, value);
        }
    }

    public class CellsCollection
    {
        private readonly UltraGridRow row;

        internal CellsCollection(UltraGridRow row) { this.row = row; }

        public int Count => row.Band.Columns.Count;
        public UltraGridCell this[int index] => new UltraGridCell(row, row.Band.Columns[index]);
        public UltraGridCell this[string key] => new UltraGridCell(row, row.Band.Columns[key]);
    }

    public class RowsCollection : List<UltraGridRow>
    {
        /// <summary>Expands every row, and the rows below them when <paramref name="recursive"/> is set.</summary>
        public void ExpandAll(bool recursive)
        {
            foreach (var row in this)
            {
                row.Expanded = true;
                if (recursive) row.ChildRows?.ExpandAll(true);
            }
        }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }
    }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    public class SelectedRowsCollection : List<UltraGridRow> { }

    public class Selected
    {
        public SelectedRowsCollection Rows { get; } = new SelectedRowsCollection();
    }

    [DesignerCategory("code")]
    public abstract class UltraGridBase : Control, System.ComponentModel.ISupportInitialize
    {
        public UltraGridLayout DisplayLayout { get; protected set; }

        // The designer code brackets its settings with BeginInit/EndInit; nothing is deferred here.
        public void BeginInit() { }
        public void EndInit() { }
    }

    [DesignerCategory("code")]
    public class UltraGrid : UltraGridBase
    {
        private object dataSource;

        public UltraGrid() { DisplayLayout = new UltraGridLayout(this); }

        public event InitializeLayoutEventHandler InitializeLayout;
        public RowsCollection Rows { get; private set; } = new RowsCollection();
        public Selected Selected { get; } = new Selected();

        /// <summary>Setting the data source builds bands, columns and rows from it and raises InitializeLayout.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                Bind();
                InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
                Invalidate();
            }
        }

        private void Bind()
        {
            var bands = DisplayLayout.Bands;
            var designed = bands.ToList();
            bands.Clear();
            Rows = new RowsCollection();
            object source = dataSource is BindingSource bs ? bs.List : dataSource;
            if (source is DataSet set) source = set.Tables.Count > 0 ? set.Tables[0] : null;
            if (source is DataTable table) Rows = BindTable(table, -1, designed);
            else if (source is IEnumerable list) Rows = BindList(list, ItemType(list), -1, designed);
        }

        private UltraGridBand AddBand(string key, int parent, List<UltraGridBand> designed)
        {
            var band = designed.FirstOrDefault(b => b.Key == key) ?? new UltraGridBand(key, parent);
            band.Index = DisplayLayout.Bands.Count;
            DisplayLayout.Bands.Add(band);
            return band;
        }

        private static void EnsureColumn(UltraGridBand band, string key, Type type)
        {
            var column = band.Columns.FirstOrDefault(c => c.Key == key);
            if (column == null) band.Columns.Add(column = new UltraGridColumn(key));
            column.DataType = type;
        }

        private RowsCollection BindTable(DataTable table, int parent, List<UltraGridBand> designed)
        {
            var band = AddBand(table.TableName, parent, designed);
            foreach (DataColumn c in table.Columns) EnsureColumn(band, c.ColumnName, c.DataType);
            var rows = new RowsCollection();
            var childBands = table.ChildRelations.Cast<DataRelation>().ToList();
            int i = 0;
            foreach (DataRowView view in table.DefaultView)
            {
                var row = new UltraGridRow(band, view, i++);
                foreach (var relation in childBands.Take(1))
                {
                    var childTable = relation.ChildTable.Clone();
                    foreach (var child in view.Row.GetChildRows(relation)) childTable.ImportRow(child);
                    row.ChildRows = BindTable(childTable, band.Index, designed);
                }
                rows.Add(row);
            }
            return rows;
        }

        private RowsCollection BindList(IEnumerable list, Type itemType, int parent, List<UltraGridBand> designed)
        {
            var band = DisplayLayout.Bands.FirstOrDefault(b => b.Key == itemType.Name) ?? AddBand(itemType.Name, parent, designed);
            var properties = TypeDescriptor.GetProperties(itemType).Cast<PropertyDescriptor>().ToList();
            var childProperty = properties.FirstOrDefault(p => p.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(p.PropertyType));
            foreach (var p in properties.Where(p => p != childProperty)) EnsureColumn(band, p.Name, p.PropertyType);
            var rows = new RowsCollection();
            int i = 0;
            foreach (var item in list)
            {
                var row = new UltraGridRow(band, item, i++);
                if (childProperty != null && childProperty.GetValue(item) is IEnumerable children)
                    row.ChildRows = BindList(children, ItemType(children), band.Index, designed);
                rows.Add(row);
            }
            return rows;
        }

        private static Type ItemType(IEnumerable list)
        {
            var generic = list.GetType().GetInterfaces().Concat(new[] { list.GetType() })
                .FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return generic?.GetGenericArguments()[0] ?? list.Cast<object>().FirstOrDefault()?.GetType() ?? typeof(object);
        }

        /// <summary>The cell under a point: rows are laid out top-down at their Height, columns left to right at their Width.</summary>
        internal UltraGridCell CellFromPoint(Point point)
        {
            int y = 0;
            foreach (var row in Rows)
            {
                if (point.Y >= y && point.Y < y + row.Height)
                {
                    int x = 0;
                    foreach (var column in row.Band.Columns.Where(c => !c.Hidden))
                    {
                        if (point.X >= x && point.X < x + column.Width) return new UltraGridCell(row, column);
                        x += column.Width;
                    }
                    return null;
                }
                y += row.Height;
            }
            return null;
        }
    }

    /// <summary>Text at the left, centre and right of a page's header or footer. "[Page #]" is replaced by the page
    /// number and "[Date Printed]" by the date when printed.</summary>
    public class HeaderFooterText
    {
        public string TextLeft { get; set; } = string.Empty;
        public string TextCenter { get; set; } = string.Empty;
        public string TextRight { get; set; } = string.Empty;

        internal void Draw(Graphics g, Font font, RectangleF line, int page, DateTime printed)
        {
            string Fill(string t) => (t ?? string.Empty).Replace("[Page #]", page.ToString()).Replace("[Date Printed]", printed.ToShortDateString());
            using (var left = new StringFormat { Alignment = StringAlignment.Near })
            using (var center = new StringFormat { Alignment = StringAlignment.Center })
            using (var right = new StringFormat { Alignment = StringAlignment.Far })
            {
                g.DrawString(Fill(TextLeft), font, Brushes.Black, line, left);
                g.DrawString(Fill(TextCenter), font, Brushes.Black, line, center);
                g.DrawString(Fill(TextRight), font, Brushes.Black, line, right);
            }
        }
    }

    /// <summary>Prints a grid's rows: the visible columns of the first band, one line a row.</summary>
    [DesignerCategory("code")]
    public class UltraGridPrintDocument : PrintDocument
    {
        private int nextRow, page;
        private DateTime printed;

        public UltraGridPrintDocument() { }

        public UltraGridPrintDocument(IContainer container) { container?.Add(this); }

        public UltraGridBase Grid { get; set; }
        public HeaderFooterText Header { get; } = new HeaderFooterText();
        public HeaderFooterText Footer { get; } = new HeaderFooterText();

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            nextRow = 0;
            page = 0;
            printed = DateTime.Now;
            base.OnBeginPrint(e);
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            var grid = Grid as UltraGrid;
            var font = grid?.Font ?? SystemFonts.DefaultFont;
            float lineHeight = font.GetHeight(e.Graphics);
            page++;
            Header.Draw(e.Graphics, font, new RectangleF(e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width, lineHeight), page, printed);
            float y = e.MarginBounds.Top + lineHeight * 2;
            while (grid != null && nextRow < grid.Rows.Count && y + lineHeight < e.MarginBounds.Bottom - lineHeight)
            {
                var row = grid.Rows[nextRow++];
                var text = string.Join("\t", row.Band.Columns.Where(c => !c.Hidden).Select(c => row.GetCell(c.Key).Text));
                e.Graphics.DrawString(text, font, Brushes.Black, e.MarginBounds.Left, y);
                y += lineHeight;
            }
            Footer.Draw(e.Graphics, font, new RectangleF(e.MarginBounds.Left, e.MarginBounds.Bottom - lineHeight, e.MarginBounds.Width, lineHeight), page, printed);
            e.HasMorePages = grid != null && nextRow < grid.Rows.Count;
        }

        protected override void OnEndPrint(PrintEventArgs e)
        {
            base.OnEndPrint(e);
            OnPrintEnded();
        }

        /// <summary>Called after the last page.</summary>
        protected virtual void OnPrintEnded() { }
    }
}
