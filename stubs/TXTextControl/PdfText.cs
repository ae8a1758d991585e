// Stands in for TX Text Control .NET for Windows Forms: its PDF export (StreamType.AdobePDF/AdobePDFA). The document's
// plain text is set on A4 pages, paragraph by paragraph with word wrap, and written by PDFsharp (fonts as the QuestPDF
// stand-in finds them on this machine). Character formats, tables and images are not drawn.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace TXTextControl
{
    internal static class PdfText
    {
        internal static bool IsPdf(StreamType type) => type == StreamType.AdobePDF || type == StreamType.AdobePDFA;

        internal static void Write(Stream stream, string text)
        {
            QuestPDF.Elements.Fonts.Install();
            var font = QuestPDF.Elements.Fonts.Get(QuestPDF.Infrastructure.TextStyle.Default);
            const double margin = 56, width = 595, height = 842;
            double line = font.GetHeight();
            using (var measure = XGraphics.CreateMeasureContext(new XSize(width, height), XGraphicsUnit.Point, XPageDirection.Downwards))
            using (var pdf = new PdfDocument())
            {
                PdfPage page = null;
                XGraphics gfx = null;
                double y = height;
                foreach (var paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
                    foreach (var row in Wrap(measure, font, paragraph, width - 2 * margin))
                    {
                        if (y + line > height - margin)
                        {
                            gfx?.Dispose();
                            page = pdf.AddPage();
                            page.Width = XUnit.FromPoint(width);
                            page.Height = XUnit.FromPoint(height);
                            gfx = XGraphics.FromPdfPage(page);
                            y = margin;
                        }
                        gfx.DrawString(row, font, XBrushes.Black, new XRect(margin, y, width - 2 * margin, line), XStringFormats.TopLeft);
                        y += line;
                    }
                if (page == null) pdf.AddPage();
                gfx?.Dispose();
                pdf.Save(stream, false);
            }
        }

        private static IEnumerable<string> Wrap(XGraphics measure, XFont font, string paragraph, double width)
        {
            string current = string.Empty;
            foreach (var word in paragraph.Split(' '))
            {
                string next = current.Length == 0 ? word : current + " " + word;
                if (current.Length > 0 && measure.MeasureString(next, font).Width > width)
                {
                    yield return current;
                    current = word;
                }
                else current = next;
            }
            yield return current;
        }
    }
}
