/*
 * Page footer section of a report, adding nothing to its section base.
 */
namespace Vallalia.Common.Reporting
{
    public class XamlPageFooter : XamlSectionBase
    {
        public XamlPageFooter(XamlReport report)
            : base(report)
        {
        }
    }

}
