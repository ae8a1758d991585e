/*
 * Writes the paginated document to exportPath as XPS, reads that file back through the PDFsharp
 * XPS converter, and then overwrites the same path with the PDF. Between these steps the file
 * holds XPS. The PDF metadata comes from the XPS core properties, except Author, which is the
 * value the caller set.
 */
using System.Linq;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Xps;

namespace Vallalia.Common.Reporting.Processing
{
    /// <summary>
    /// Exporter to generate a PDF file
    /// </summary>
    public class PdfReportExporter : IReportExporter
    {
        /// <summary>
        /// Name which describes this exporter
        /// </summary>
        public string Name
        {
            get { return "Pdf Export"; }
        }

        public string Author
        {
            get; set;
        }

        public void Export(System.Windows.Documents.DocumentPaginator paginator, string exportPath)
        {
            var xpsDocument = new XpsDocument(exportPath, System.IO.FileAccess.ReadWrite);

            var writer = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
            writer.Write(paginator);

            using (var pdf = new PdfDocument())
            {
                pdf.Info.Author = Author;
                // Falls back to the current time when the XPS package records no creation date.
                pdf.Info.CreationDate = xpsDocument.CoreDocumentProperties.Created ?? System.DateTime.Now;
                pdf.Info.Creator = xpsDocument.CoreDocumentProperties.Creator;
                pdf.Info.Keywords = xpsDocument.CoreDocumentProperties.Keywords;
                pdf.Info.Title = xpsDocument.CoreDocumentProperties.Title;

                // Closing flushes the package, so the written pages are on disk before the same
                // path is reopened for conversion.
                xpsDocument.Close();

                var doc = PdfSharp.Xps.XpsModel.XpsDocument.Open(exportPath);
                var conv = new XpsConverter(pdf, doc);

                int pageNumber = 0;

                foreach (var xpsDoc in doc.Documents)
                {
                    for (int i = 0; i < xpsDoc.PageCount; i++)
                    {
                        var xPage = xpsDoc.Pages.Skip(i).FirstOrDefault();
                        // A missing page, or one strictly taller than it is wide, becomes
                        // portrait; equal width and height gives landscape.
                        var orientation = xPage == null || xPage.Width < xPage.Height ? PageOrientation.Portrait : PageOrientation.Landscape;
                        var page = pdf.AddPage();
                        page.Orientation = orientation;

                        // pageNumber keeps counting across all documents in the sequence, so the
                        // converter receives a running page index, not one that restarts for each
                        // document.
                        conv.RenderPage(page, pageNumber);
                        pageNumber++;
                    }
                }

                doc.Close();

                pdf.Save(exportPath);
            }
        }
    }
}
