// Stands in for TX Text Control .NET for Windows Forms: its PDF export (StreamType.AdobePDF/AdobePDFA). The document's
// plain text is set on A4 pages, broken into lines as the QuestPDF stand-in breaks its text, and written by PDFsharp
// (fonts as the QuestPDF stand-in finds them on this machine). Character formats, tables and images are not drawn.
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
                foreach (var row in QuestPDF.Elements.TextElement.Wrap(measure, font, text ?? string.Empty, width - 2 * margin))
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
    }
}
