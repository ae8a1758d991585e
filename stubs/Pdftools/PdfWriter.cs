// Stands in for the outside PDF library the code imports as Vallalia.Pdftools.Tools.Text.Pdf (PdfWriter,
// PdfTemplate, PdfImportedPage). Pages are copied with the served package PdfPig.
using System.IO;

namespace Vallalia.Pdftools.Tools.Text.Pdf
{
    /// <summary>Writes the pages added to a <see cref="Document"/> into a stream when the document is closed.</summary>
    public class PdfWriter
    {
        private PdfWriter(Stream stream) { Stream = stream; }

        internal Stream Stream { get; }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            var writer = new PdfWriter(os);
            document.Writer = writer;
            return writer;
        }

        /// <summary>Page <paramref name="pageNumber"/> (1-based) of <paramref name="reader"/>, to be placed into the document.</summary>
        public PdfImportedPage GetImportedPage(PdfReader reader, int pageNumber) => new PdfImportedPage(reader, pageNumber);
    }

    /// <summary>Content that can be placed on a page.</summary>
    public class PdfTemplate
    {
    }

    /// <summary>A page of another document.</summary>
    public class PdfImportedPage : PdfTemplate
    {
        internal PdfImportedPage(PdfReader reader, int pageNumber)
        {
            Reader = reader;
            PageNumber = pageNumber;
        }

        internal PdfReader Reader { get; }
        internal int PageNumber { get; }
    }
}
