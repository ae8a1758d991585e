// Stand-in for QuestPDF's layout engine (see Infrastructure.cs): the elements the fluent calls build, laid out into
// blocks (pieces that stay on one page) and drawn with PDFsharp.
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using QuestPDF.Infrastructure;

namespace QuestPDF.Elements
{
    internal sealed class LayoutContext
    {
        public XGraphics Measure;
        public TextStyle Style;
        public XStringAlignment HAlign = XStringAlignment.Near;

        public LayoutContext With(TextStyle style = null, XStringAlignment? align = null)
        {
            return new LayoutContext { Measure = Measure, Style = style ?? Style, HAlign = align ?? HAlign };
        }
    }

    internal sealed class DrawContext
    {
        public XGraphics Gfx;
        public int Page;
        public int TotalPages;
    }

    /// <summary>A piece that stays on one page: its height and how it draws at x, y within the height given.</summary>
    internal sealed class Block
    {
        public float Height;
        public Action<DrawContext, double, double, double> Draw;
        /// <summary>The table header drawn first when this block starts a page.</summary>
        public List<Block> Header;

        /// <summary>All blocks as one (for cells and row items, which stay whole).</summary>
        public static Block Merge(List<Block> blocks)
        {
            if (blocks.Count == 1)
                return blocks[0];
            return new Block
            {
                Height = blocks.Sum(b => b.Height),
                Draw = (dc, x, y, h) =>
                {
                    foreach (var b in blocks)
                    {
                        b.Draw(dc, x, y, b.Height);
                        y += b.Height;
                    }
                },
            };
        }
    }

    internal abstract class Element
    {
        public abstract void Layout(LayoutContext ctx, float width, List<Block> blocks);

        public Block LayoutWhole(LayoutContext ctx, float width)
        {
            var blocks = new List<Block>();
            Layout(ctx, width, blocks);
            return Block.Merge(blocks);
        }
    }

    /// <summary>The slot an IContainer stands for; Owner is the element whose child it is.</summary>
    internal sealed class Slot : IContainer
    {
        public Slot(Element owner = null)
        {
            Owner = owner;
        }

        public Element Owner { get; }
        public Element Child { get; set; }

        public void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            Child?.Layout(ctx, width, blocks);
        }
    }

    internal class Decorator : Element
    {
        public readonly Slot Inner;

        public Decorator()
        {
            Inner = new Slot(this);
        }

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            Inner.Layout(ctx, width, blocks);
        }
    }

    internal sealed class PaddingElement : Decorator
    {
        public float Left, Top, Right, Bottom;

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            var inner = new List<Block>();
            Inner.Layout(ctx, Math.Max(0, width - Left - Right), inner);
            if (Top > 0)
                blocks.Add(new Block { Height = Top, Draw = (dc, x, y, h) => { } });
            foreach (var b in inner)
            {
                var block = b;
                blocks.Add(new Block { Height = block.Height, Header = block.Header, Draw = (dc, x, y, h) => block.Draw(dc, x + Left, y, h) });
            }
            if (Bottom > 0)
                blocks.Add(new Block { Height = Bottom, Draw = (dc, x, y, h) => { } });
        }
    }

    internal sealed class BorderElement : Decorator
    {
        public float Left, Top, Right, Bottom;
        public XColor Color = XColors.Black;

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            var inner = LayoutWhole(ctx, width);
            blocks.Add(new Block
            {
                Height = inner.Height,
                Draw = (dc, x, y, h) =>
                {
                    inner.Draw(dc, x, y, h);
                    Line(dc, Top, x, y, x + width, y);
                    Line(dc, Bottom, x, y + h, x + width, y + h);
                    Line(dc, Left, x, y, x, y + h);
                    Line(dc, Right, x + width, y, x + width, y + h);
                },
            });
        }

        private new Block LayoutWhole(LayoutContext ctx, float width)
        {
            var inner = new List<Block>();
            Inner.Layout(ctx, width, inner);
            return inner.Count == 0 ? new Block { Height = 0, Draw = (dc, x, y, h) => { } } : Block.Merge(inner);
        }

        private void Line(DrawContext dc, float thickness, double x1, double y1, double x2, double y2)
        {
            if (thickness > 0)
                dc.Gfx.DrawLine(new XPen(Color, thickness), x1, y1, x2, y2);
        }
    }

    internal sealed class StyleElement : Decorator
    {
        public TextStyle Style;

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            Inner.Layout(ctx.With(Style.Over(ctx.Style)), width, blocks);
        }
    }

    internal sealed class AlignElement : Decorator
    {
        public XStringAlignment? Horizontal;
        public bool Bottom;

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            var inner = new List<Block>();
            Inner.Layout(Horizontal.HasValue ? ctx.With(align: Horizontal) : ctx, width, inner);
            if (!Bottom || inner.Count == 0)
            {
                blocks.AddRange(inner);
                return;
            }
            var whole = Block.Merge(inner);
            blocks.Add(new Block { Height = whole.Height, Draw = (dc, x, y, h) => whole.Draw(dc, x, y + h - whole.Height, whole.Height) });
        }
    }

    internal sealed class ShowIfElement : Decorator
    {
        public bool Show;

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            if (Show)
                base.Layout(ctx, width, blocks);
        }
    }

    /// <summary>Text made of spans; a span may be the page number or the page count, filled in when drawn.</summary>
    internal sealed class TextElement : Element
    {
        public readonly List<Func<DrawContext, string>> Spans = new List<Func<DrawContext, string>>();

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            var style = ctx.Style ?? TextStyle.Default;
            var font = Fonts.Get(style);
            double lineHeight = font.GetHeight();
            var align = ctx.HAlign;
            var sample = new DrawContext { Page = 999, TotalPages = 999 };
            int lines = Wrap(ctx.Measure, font, Text(sample), width).Count;
            blocks.Add(new Block
            {
                Height = (float)(lines * lineHeight),
                Draw = (dc, x, y, h) =>
                {
                    foreach (var line in Wrap(dc.Gfx, font, Text(dc), width))
                    {
                        double w = dc.Gfx.MeasureString(line, font).Width;
                        double left = align == XStringAlignment.Far ? x + width - w : align == XStringAlignment.Center ? x + (width - w) / 2 : x;
                        dc.Gfx.DrawString(line, font, XBrushes.Black, left, y, XStringFormats.TopLeft);
                        y += lineHeight;
                    }
                },
            });
        }

        private string Text(DrawContext dc)
        {
            return string.Concat(Spans.Select(s => s(dc)));
        }

        /// <summary>Breaks the text into lines at blanks (and line breaks) so each line fits the width; an empty text has no line.</summary>
        internal static List<string> Wrap(XGraphics gfx, XFont font, string text, double width)
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                if (paragraph.Length == 0)
                {
                    if (text.Length > 0)
                        lines.Add(string.Empty);
                    continue;
                }
                string line = null;
                foreach (var word in paragraph.Split(' '))
                {
                    string candidate = line == null ? word : line + " " + word;
                    if (line != null && gfx.MeasureString(candidate, font).Width > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                lines.Add(line);
            }
            return lines;
        }
    }

    internal sealed class ColumnElement : Element
    {
        public readonly List<Slot> Items = new List<Slot>();

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            foreach (var item in Items)
                item.Layout(ctx, width, blocks);
        }
    }

    internal sealed class RowElement : Element
    {
        public readonly List<(float Size, Slot Slot)> Items = new List<(float, Slot)>();

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            float total = Items.Sum(i => i.Size);
            var placed = new List<(double X, Block Block)>();
            double x0 = 0;
            foreach (var item in Items)
            {
                float w = total > 0 ? width * item.Size / total : 0;
                var inner = new List<Block>();
                item.Slot.Layout(ctx, w, inner);
                if (inner.Count > 0)
                    placed.Add((x0, Block.Merge(inner)));
                x0 += w;
            }
            float height = placed.Count == 0 ? 0 : placed.Max(p => p.Block.Height);
            blocks.Add(new Block
            {
                Height = height,
                Draw = (dc, x, y, h) =>
                {
                    foreach (var p in placed)
                        p.Block.Draw(dc, x + p.X, y, h);
                },
            });
        }
    }

    internal sealed class DecorationElement : Element
    {
        public readonly Slot Before = new Slot();
        public readonly Slot Content = new Slot();

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            Before.Layout(ctx, width, blocks);
            Content.Layout(ctx, width, blocks);
        }
    }

    internal sealed class TableCell : Decorator
    {
        public uint ColumnSpan = 1;
        public uint? Row;
    }

    internal sealed class TableElement : Element
    {
        public readonly List<(bool Relative, float Size)> Columns = new List<(bool, float)>();
        public readonly List<TableCell> HeaderCells = new List<TableCell>();
        public readonly List<TableCell> Cells = new List<TableCell>();

        public override void Layout(LayoutContext ctx, float width, List<Block> blocks)
        {
            float constant = Columns.Where(c => !c.Relative).Sum(c => c.Size);
            float relative = Columns.Where(c => c.Relative).Sum(c => c.Size);
            var widths = Columns.Select(c => c.Relative ? (relative > 0 ? Math.Max(0, width - constant) * c.Size / relative : 0) : c.Size).ToArray();
            var header = Rows(ctx, widths, HeaderCells);
            blocks.AddRange(header);
            foreach (var row in Rows(ctx, widths, Cells))
            {
                row.Header = header.Count > 0 ? header : null;
                blocks.Add(row);
            }
        }

        /// <summary>Places the cells row by row (a cell that does not fit the rest of the row starts the next one;
        /// a cell with a row number goes to the first free column of that row) and makes one block per row.</summary>
        private static List<Block> Rows(LayoutContext ctx, float[] widths, List<TableCell> cells)
        {
            int columns = widths.Length;
            var used = new SortedDictionary<uint, bool[]>();
            var placed = new SortedDictionary<uint, List<(int Column, TableCell Cell)>>();
            uint row = 1;
            int column = 0;
            foreach (var cell in cells)
            {
                int span = (int)Math.Max(1, Math.Min(cell.ColumnSpan, (uint)Math.Max(1, columns)));
                uint r;
                int c;
                if (cell.Row.HasValue)
                {
                    r = cell.Row.Value;
                    var free = Used(used, r, columns);
                    c = Enumerable.Range(0, Math.Max(1, columns - span + 1)).FirstOrDefault(i => Enumerable.Range(i, span).All(k => k >= columns || !free[k]));
                }
                else
                {
                    while (true)
                    {
                        if (column + span > columns)
                        {
                            row++;
                            column = 0;
                        }
                        var free = Used(used, row, columns);
                        if (Enumerable.Range(column, span).All(k => k >= columns || !free[k]))
                            break;
                        column++;
                    }
                    r = row;
                    c = column;
                    column += span;
                }
                var flags = Used(used, r, columns);
                for (int k = c; k < c + span && k < columns; k++)
                    flags[k] = true;
                if (!placed.TryGetValue(r, out var list))
                    placed[r] = list = new List<(int, TableCell)>();
                list.Add((c, cell));
            }

            var blocks = new List<Block>();
            foreach (var pair in placed)
            {
                var drawn = new List<(double X, Block Block)>();
                foreach (var (c, cell) in pair.Value)
                {
                    double x0 = widths.Take(c).Sum();
                    float w = widths.Skip(c).Take((int)cell.ColumnSpan).Sum();
                    var inner = new List<Block>();
                    cell.Layout(ctx, w, inner);
                    if (inner.Count > 0)
                        drawn.Add((x0, Block.Merge(inner)));
                }
                float height = drawn.Count == 0 ? 0 : drawn.Max(d => d.Block.Height);
                blocks.Add(new Block
                {
                    Height = height,
                    Draw = (dc, x, y, h) =>
                    {
                        foreach (var d in drawn)
                            d.Block.Draw(dc, x + d.X, y, height);
                    },
                });
            }
            return blocks;
        }

        private static bool[] Used(SortedDictionary<uint, bool[]> used, uint row, int columns)
        {
            if (!used.TryGetValue(row, out var flags))
                used[row] = flags = new bool[Math.Max(1, columns)];
            return flags;
        }
    }
}
