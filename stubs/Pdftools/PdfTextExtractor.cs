// Stands in for the outside PDF library the code imports as Vallalia.Pdftools.Tools.Text.Pdf.Parser (PdfTextExtractor).
// The text is read by the served package PdfPig, in content order.
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace Vallalia.Pdftools.Tools.Text.Pdf.Parser
{
    public static class PdfTextExtractor
    {
        /// <summary>The text of page <paramref name="pageNumber"/> (1-based).</summary>
        public static string GetTextFromPage(PdfReader reader, int pageNumber)
        {
            return ContentOrderTextExtractor.GetText(reader.Document.GetPage(pageNumber), true);
        }
    }
}
