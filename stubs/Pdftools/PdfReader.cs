// Stands in for the outside PDF library the code imports as Vallalia.Pdftools.Tools.Text.Pdf (its PdfReader).
// The reading is handed on to the served package PdfPig.
using System;
using UglyToad.PdfPig;

namespace Vallalia.Pdftools.Tools.Text.Pdf
{
    /// <summary>Opens a PDF file for reading; pages are numbered from 1.</summary>
    public class PdfReader : IDisposable
    {
        /// <summary>When set, a document opened with a password is read even if its permissions would forbid it.</summary>
        public static bool unethicalreading;

        internal PdfDocument Document { get; private set; }

        public PdfReader(string fileName) : this(fileName, null) { }

        public PdfReader(string fileName, byte[] ownerPassword)
        {
            var options = new ParsingOptions();
            if (ownerPassword != null) options.Password = System.Text.Encoding.ASCII.GetString(ownerPassword);
            Document = PdfDocument.Open(fileName, options);
        }

        public int NumberOfPages => Document.NumberOfPages;

        /// <summary>The dictionary of page <paramref name="pageNum"/> (1-based).</summary>
        public PdfDictionary GetPageN(int pageNum) => new PdfDictionary(Document.GetPage(pageNum));

        public void Close()
        {
            Document?.Dispose();
            Document = null;
        }

        public void Dispose() => Close();
    }
}
