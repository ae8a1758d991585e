using System.Windows;
using System.Windows.Documents;

namespace Vallalia.Common.Reporting.Processing
{
    /// <summary>
    /// Vertrag für den Print-Weg
    /// </summary>
    public interface IReportPrinter
    {
        /// <summary>
        /// defaultPrinter only preselects a queue, and the user may still pick another.
        /// </summary>
        void Print(Window owner, DocumentPaginator document, string defaultPrinter);
    }
}
