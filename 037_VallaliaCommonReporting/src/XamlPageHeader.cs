/*
 * Page header section of a report, adding nothing to its section base.
 */
namespace Vallalia.Common.Reporting
{
    public class XamlPageHeader : XamlSectionBase
    {
        public XamlPageHeader(XamlReport report)
            : base(report)
        {
        }
    }
}
