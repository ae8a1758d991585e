using System.Windows.Documents;

namespace Vallalia.Common.Reporting
{

    /// <summary>
    /// Section Footer
    /// </summary>
    public class XamlSectionFooter : XamlSectionBase
    {

        /// <summary>
        /// Initialisiert einen <see cref="XamlSectionFooter"/>
        /// </summary>
        public XamlSectionFooter(XamlReport report) : base(report)
        {
        }

    }
}
