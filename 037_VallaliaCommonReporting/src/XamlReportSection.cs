using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Section-Klasse
    /// </summary>
    public partial class XamlReportSection : XamlReportSectionBase
    {

        /// <summary>
        /// Initialisiert einen <see cref="XamlReportSection"/>
        /// </summary>
        public XamlReportSection(XamlReport report) : base(report)
        {

        }

    }
}
