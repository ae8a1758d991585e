// Stands in for the outside PDF library the code imports as Vallalia.Pdftools.Tools.Text.Pdf (its PdfDictionary),
// here the dictionary of one page read by PdfPig.
using UglyToad.PdfPig.Content;

namespace Vallalia.Pdftools.Tools.Text.Pdf
{
    public class PdfDictionary
    {
        internal PdfDictionary(Page page) { Page = page; }

        /// <summary>The page this dictionary belongs to.</summary>
        internal Page Page { get; }
    }
}
