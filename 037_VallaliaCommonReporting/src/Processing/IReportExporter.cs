using System.Windows.Documents;

namespace Vallalia.Common.Reporting.Processing
{
    /// <summary>
    /// Name labels the exporter for callers. Author is file metadata, as PdfReportExporter writes
    /// it.
    /// </summary>
    public interface IReportExporter
    {
        /// <summary>
        /// Name which describes this exporter
        /// </summary>
        string Name { get; }

        string Author { get; set; }

        void Export(DocumentPaginator paginator, string exportPath);
    }
}
