// Stand-in for QuestPDF's document generation (QuestPDF.Fluent.GenerateExtensions), which no registry here serves:
// composes an IDocument's pages, lays them out (Elements.cs) and hands the drawing on to PDFsharp. Header and footer are
// drawn on every page of a page set, the content flows over as many pages as it needs; page numbers count through the
// whole document.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using QuestPDF.Elements;
using QuestPDF.Infrastructure;

namespace QuestPDF.Fluent
{
    internal sealed class DocumentContainer : IDocumentContainer
    {
        public readonly List<PageDescriptor> Pages = new List<PageDescriptor>();
    }

    public static class DocumentContainerExtensions
    {
        public static void Page(this IDocumentContainer container, Action<PageDescriptor> handler)
        {
            var page = new PageDescriptor();
            handler(page);
            ((DocumentContainer)container).Pages.Add(page);
        }
    }

    public static class GenerateExtensions
    {
        public static byte[] GeneratePdf(this IDocument document)
        {
            using (var stream = new MemoryStream())
            {
                GeneratePdf(document, stream);
                return stream.ToArray();
            }
        }

        public static void GeneratePdf(this IDocument document, string filePath)
        {
            using (var stream = File.Create(filePath))
                GeneratePdf(document, stream);
        }

        public static void GeneratePdf(this IDocument document, Stream stream)
        {
            Fonts.Install();
            var metadata = document.GetMetadata();
            var container = new DocumentContainer();
            document.Compose(container);

            var measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
            var pages = new List<(PageDescriptor Set, Block Header, Block Footer, List<(Block Block, double Y)> Blocks)>();
            foreach (var set in container.Pages)
            {
                var ctx = new LayoutContext { Measure = measure, Style = set.Style };
                float width = set.PageSize.Width - 2 * set.PageMargin;
                var header = Whole(set.HeaderSlot, ctx, width);
                var footer = Whole(set.FooterSlot, ctx, width);
                var blocks = new List<Block>();
                set.ContentSlot.Layout(ctx, width, blocks);

                double top = set.PageMargin + header.Height;
                double bottom = set.PageSize.Height - set.PageMargin - footer.Height;
                var current = new List<(Block, double)>();
                pages.Add((set, header, footer, current));
                double y = top;
                foreach (var block in blocks)
                {
                    if (y + block.Height > bottom && y > top)
                    {
                        if (pages.Count >= metadata.DocumentLayoutExceptionThreshold)
                            throw new InvalidOperationException("The document needs more than " + metadata.DocumentLayoutExceptionThreshold + " pages.");
                        current = new List<(Block, double)>();
                        pages.Add((set, header, footer, current));
                        y = top;
                        if (block.Header != null && !block.Header.Contains(block))
                        {
                            foreach (var h in block.Header)
                            {
                                current.Add((h, y));
                                y += h.Height;
                            }
                        }
                    }
                    current.Add((block, y));
                    y += block.Height;
                }
            }

            using (var pdf = new PdfDocument())
            {
                for (int i = 0; i < pages.Count; i++)
                {
                    var (set, header, footer, blocks) = pages[i];
                    var page = pdf.AddPage();
                    page.Width = XUnit.FromPoint(set.PageSize.Width);
                    page.Height = XUnit.FromPoint(set.PageSize.Height);
                    using (var gfx = XGraphics.FromPdfPage(page))
                    {
                        var dc = new DrawContext { Gfx = gfx, Page = i + 1, TotalPages = pages.Count };
                        double x = set.PageMargin;
                        header.Draw(dc, x, set.PageMargin, header.Height);
                        foreach (var (block, y) in blocks)
                            block.Draw(dc, x, y, block.Height);
                        footer.Draw(dc, x, set.PageSize.Height - set.PageMargin - footer.Height, footer.Height);
                    }
                }
                pdf.Save(stream, false);
            }
        }

        private static Block Whole(Slot slot, LayoutContext ctx, float width)
        {
            var blocks = new List<Block>();
            slot.Layout(ctx, width, blocks);
            return blocks.Count == 0 ? new Block { Height = 0, Draw = (dc, x, y, h) => { } } : Block.Merge(blocks);
        }
    }
}

namespace QuestPDF.Elements
{
    /// <summary>Fonts for the text styles, read from the fonts of this machine (Arial, else Liberation Sans, else DejaVu Sans).</summary>
    internal sealed class Fonts : IFontResolver
    {
        private static readonly string[] Regular =
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf"),
            "/usr/share/fonts/truetype/msttcorefonts/Arial.ttf",
            "/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf",
            "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
        };

        private static readonly string[] Bold =
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arialbd.ttf"),
            "/usr/share/fonts/truetype/msttcorefonts/Arial_Bold.ttf",
            "/usr/share/fonts/truetype/liberation/LiberationSans-Bold.ttf",
            "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf",
        };

        private static readonly Dictionary<string, XFont> Cache = new Dictionary<string, XFont>();

        public static void Install()
        {
            lock (Cache)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new Fonts();
            }
        }

        public static XFont Get(TextStyle style)
        {
            string family = style.Family ?? "Arial";
            double size = style.Size ?? 12;
            bool bold = style.Bold ?? false;
            string key = family + "|" + size + "|" + bold;
            lock (Cache)
            {
                if (!Cache.TryGetValue(key, out var font))
                    Cache[key] = font = new XFont(family, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
                return font;
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "questpdf-stand-in-bold" : "questpdf-stand-in-regular");
        }

        public byte[] GetFont(string faceName)
        {
            foreach (var path in faceName.EndsWith("bold", StringComparison.Ordinal) ? Bold : Regular)
            {
                if (File.Exists(path))
                    return File.ReadAllBytes(path);
            }
            return null;
        }
    }
}
