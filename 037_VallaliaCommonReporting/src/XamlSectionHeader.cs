using System.Windows.Documents;

namespace Vallalia.Common.Reporting
{

    /// <summary>
    /// Section Header
    /// </summary>
    public class XamlSectionHeader : XamlSectionBase
    {

        /// <summary>
        /// Initialisiert einen <see cref="XamlSectionHeader"/>
        /// </summary>
        public XamlSectionHeader(XamlReport report) : base(report)
        {

        }

    }
}
