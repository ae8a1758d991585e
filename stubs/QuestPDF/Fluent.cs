// Stand-in for QuestPDF's fluent API (QuestPDF.Fluent), which no registry here serves: the calls the 074 print
// documents make (see Infrastructure.cs), each filling the container's slot with an element of Elements.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using PdfSharp.Drawing;
using QuestPDF.Elements;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace QuestPDF.Fluent
{
    public interface ITableCellContainer : IContainer
    {
    }

    public static class ContainerExtensions
    {
        /// <summary>The slot a container fills (a table cell's container fills the cell's inner slot).</summary>
        internal static Slot SlotOf(IContainer container)
        {
            return container is CellSlot cell ? cell.Cell.Inner : (Slot)container;
        }

        internal static IContainer Wrap(IContainer container, Decorator element)
        {
            SlotOf(container).Child = element;
            return element.Inner;
        }

        internal static T Put<T>(IContainer container, T element) where T : Element
        {
            SlotOf(container).Child = element;
            return element;
        }

        public static IContainer Element(this IContainer container, Func<IContainer, IContainer> handler)
        {
            return handler(container);
        }

        public static void Element(this IContainer container, Action<IContainer> handler)
        {
            handler(container);
        }

        public static void Text(this IContainer container, string text)
        {
            Put(container, new TextElement()).Spans.Add(dc => text);
        }

        public static void Text(this IContainer container, object text)
        {
            Text(container, Convert.ToString(text, CultureInfo.CurrentCulture));
        }

        public static void Text(this IContainer container, Action<TextDescriptor> content)
        {
            content(new TextDescriptor(Put(container, new TextElement())));
        }

        public static void Table(this IContainer container, Action<TableDescriptor> handler)
        {
            handler(new TableDescriptor(Put(container, new TableElement())));
        }

        public static void Column(this IContainer container, Action<ColumnDescriptor> handler)
        {
            handler(new ColumnDescriptor(Put(container, new ColumnElement())));
        }

        public static void Row(this IContainer container, Action<RowDescriptor> handler)
        {
            handler(new RowDescriptor(Put(container, new RowElement())));
        }

        public static void Decoration(this IContainer container, Action<DecorationDescriptor> handler)
        {
            handler(new DecorationDescriptor(Put(container, new DecorationElement())));
        }

        public static IContainer Padding(this IContainer container, float value) => Pad(container, value, value, value, value);
        public static IContainer PaddingVertical(this IContainer container, float value) => Pad(container, 0, value, 0, value);
        public static IContainer PaddingHorizontal(this IContainer container, float value) => Pad(container, value, 0, value, 0);
        public static IContainer PaddingTop(this IContainer container, float value) => Pad(container, 0, value, 0, 0);
        public static IContainer PaddingRight(this IContainer container, float value) => Pad(container, 0, 0, value, 0);

        private static IContainer Pad(IContainer container, float left, float top, float right, float bottom)
        {
            return Wrap(container, new PaddingElement { Left = left, Top = top, Right = right, Bottom = bottom });
        }

        public static IContainer Border(this IContainer container, float value) => Line(container, value, value, value, value);
        public static IContainer BorderTop(this IContainer container, float value) => Line(container, 0, value, 0, 0);
        public static IContainer BorderBottom(this IContainer container, float value) => Line(container, 0, 0, 0, value);

        private static IContainer Line(IContainer container, float left, float top, float right, float bottom)
        {
            return Wrap(container, new BorderElement { Left = left, Top = top, Right = right, Bottom = bottom });
        }

        /// <summary>Colours the border just set on this container ("#rrggbb").</summary>
        public static IContainer BorderColor(this IContainer container, string color)
        {
            if (SlotOf(container).Owner is BorderElement border)
            {
                int rgb = int.Parse(color.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                border.Color = XColor.FromArgb((rgb >> 16) & 0xff, (rgb >> 8) & 0xff, rgb & 0xff);
            }
            return container;
        }

        public static IContainer DefaultTextStyle(this IContainer container, TextStyle style)
        {
            return Wrap(container, new StyleElement { Style = style });
        }

        public static IContainer AlignLeft(this IContainer container) => Wrap(container, new AlignElement { Horizontal = XStringAlignment.Near });
        public static IContainer AlignCenter(this IContainer container) => Wrap(container, new AlignElement { Horizontal = XStringAlignment.Center });
        public static IContainer AlignRight(this IContainer container) => Wrap(container, new AlignElement { Horizontal = XStringAlignment.Far });
        public static IContainer AlignBottom(this IContainer container) => Wrap(container, new AlignElement { Bottom = true });

        /// <summary>Draws the content only when the condition holds (in a table the cell keeps its place).</summary>
        public static IContainer ShowIf(this IContainer container, bool condition)
        {
            return Wrap(container, new ShowIfElement { Show = condition });
        }

        /// <summary>Takes the height its row gives (the stand-in does not stretch rows to the page end).</summary>
        public static IContainer ExtendVertical(this IContainer container) => Wrap(container, new Decorator());

        /// <summary>A label for layout errors; the stand-in reports none, so it only passes through.</summary>
        public static IContainer DebugPointer(this IContainer container, string label) => Wrap(container, new Decorator());

        public static ITableCellContainer ColumnSpan(this ITableCellContainer cell, uint columns)
        {
            ((CellSlot)cell).Cell.ColumnSpan = columns;
            return cell;
        }

        /// <summary>Puts the cell into the given body row (1 = the first row after the header).</summary>
        public static ITableCellContainer Row(this ITableCellContainer cell, uint row)
        {
            ((CellSlot)cell).Cell.Row = row;
            return cell;
        }
    }

    /// <summary>The container of a table cell: fills the cell's slot and carries its span and row.</summary>
    internal sealed class CellSlot : ITableCellContainer
    {
        public CellSlot(TableCell cell)
        {
            Cell = cell;
        }

        public TableCell Cell { get; }
    }

    public static class TextStyleExtensions
    {
        public static TextStyle FontSize(this TextStyle style, float size) => style.With(size: size);
        public static TextStyle FontFamily(this TextStyle style, string family) => style.With(family: family);
        public static TextStyle SemiBold(this TextStyle style) => style.With(bold: true);
        public static TextStyle NormalWeight(this TextStyle style) => style.With(bold: false);
    }

    public sealed class TextDescriptor
    {
        private readonly TextElement _text;

        internal TextDescriptor(TextElement text)
        {
            _text = text;
        }

        public void Span(string text) => _text.Spans.Add(dc => text);
        public void CurrentPageNumber() => _text.Spans.Add(dc => dc.Page.ToString(CultureInfo.CurrentCulture));
        public void TotalPages() => _text.Spans.Add(dc => dc.TotalPages.ToString(CultureInfo.CurrentCulture));
    }

    public sealed class ColumnDescriptor
    {
        private readonly ColumnElement _column;

        internal ColumnDescriptor(ColumnElement column)
        {
            _column = column;
        }

        public IContainer Item()
        {
            var slot = new Slot();
            _column.Items.Add(slot);
            return slot;
        }
    }

    public sealed class RowDescriptor
    {
        private readonly RowElement _row;

        internal RowDescriptor(RowElement row)
        {
            _row = row;
        }

        public IContainer RelativeItem(float size = 1)
        {
            var slot = new Slot();
            _row.Items.Add((size, slot));
            return slot;
        }
    }

    public sealed class DecorationDescriptor
    {
        private readonly DecorationElement _decoration;

        internal DecorationDescriptor(DecorationElement decoration)
        {
            _decoration = decoration;
        }

        public IContainer Before() => _decoration.Before;
        public IContainer Content() => _decoration.Content;
    }

    public sealed class TableColumnsDefinitionDescriptor
    {
        private readonly TableElement _table;

        internal TableColumnsDefinitionDescriptor(TableElement table)
        {
            _table = table;
        }

        public void ConstantColumn(float width) => _table.Columns.Add((false, width));
        public void RelativeColumn(float size = 1) => _table.Columns.Add((true, size));
    }

    public sealed class TableCellDescriptor
    {
        private readonly List<TableCell> _cells;

        internal TableCellDescriptor(List<TableCell> cells)
        {
            _cells = cells;
        }

        public ITableCellContainer Cell()
        {
            var cell = new TableCell();
            _cells.Add(cell);
            return new CellSlot(cell);
        }
    }

    public sealed class TableDescriptor
    {
        private readonly TableElement _table;

        internal TableDescriptor(TableElement table)
        {
            _table = table;
        }

        public void ColumnsDefinition(Action<TableColumnsDefinitionDescriptor> handler) => handler(new TableColumnsDefinitionDescriptor(_table));
        public void Header(Action<TableCellDescriptor> handler) => handler(new TableCellDescriptor(_table.HeaderCells));
        public ITableCellContainer Cell() => new TableCellDescriptor(_table.Cells).Cell();
    }

    public sealed class PageDescriptor
    {
        internal readonly Slot HeaderSlot = new Slot();
        internal readonly Slot ContentSlot = new Slot();
        internal readonly Slot FooterSlot = new Slot();
        internal TextStyle Style = TextStyle.Default;
        internal PageSize PageSize = PageSizes.A4;
        internal float PageMargin;

        public void DefaultTextStyle(Func<TextStyle, TextStyle> handler) => Style = handler(Style);
        public void Size(PageSize size) => PageSize = size;
        public void Margin(float value) => PageMargin = value;
        public IContainer Header() => HeaderSlot;
        public IContainer Content() => ContentSlot;
        public IContainer Footer() => FooterSlot;
    }
}
