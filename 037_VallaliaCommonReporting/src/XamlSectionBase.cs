using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Abstrakte Basis-Section
    /// </summary>
    public abstract class XamlSectionBase : SectionBase, IXamlSection
    {

        /// <summary>
        /// Initialisiert einen <see cref="XamlSectionBase"/>
        /// </summary>
        protected XamlSectionBase(XamlReport report) : base(report)
        {

        }

        /// <summary>
        /// Das Template des Inhalts in xaml/xml
        /// </summary>
        public virtual string XamlContentTemplate { get; set; }

        /// <summary>
        /// Parsed den Contentstring, erstellt ein UIElement und gibt es zurück
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public virtual UIElement GetContent(ValueParser parser, int rowIndex = -1)
        {
            // A blank template gives null rather than an exception, so a header or footer that is
            // not set is simply left out.
            if (string.IsNullOrWhiteSpace(XamlContentTemplate))
            {
                return null;
            }

            // Placeholders are replaced before XamlReader.Parse is called. rowIndex -1 means no
            // data row.
            object resultObject = XamlReader.Parse(parser.Parse(XamlContentTemplate, rowIndex, ValueParseProviders.ToArray()));

            UIElement content;

            if (resultObject is FlowDocument doc)
            {
                // A FlowDocument is not a UIElement, so it is wrapped in a viewer with scrollbars
                // turned off, which lets the full content height count in layout.
                content = new FlowDocumentScrollViewer()
                {
                    Document = doc,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Disabled
                };
            }
            else if (resultObject is UIElement uie)
            {
                content = uie;
            }
            else
            {
                throw new ReportingException("Das geparste Element muss vom Typ FlowDocument bzw. UIElement sein: " + resultObject?.GetType().FullName);
            }

            // The element is measured with no size limit, so DesiredSize gives its natural height.
            // The page layout measures its header and footer again at the page width.
            var max = new Size(double.PositiveInfinity, double.PositiveInfinity);
            content.Measure(max);
            return content;
        }

    }
}
