using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Vallalia.Common.Reporting
{

    /// <summary>
    /// Basis-Section-Klasse
    /// </summary>
    public abstract class XamlReportSectionBase : XamlSectionBase
    {

        /// <summary>
        /// Rendert die Section
        /// </summary>
        /// <param name="creator"></param>
        public abstract void Render(PageCreator creator);

        /// <summary>
        /// Initialisiert einen <see cref="XamlReportSectionBase"/>
        /// </summary>
        protected XamlReportSectionBase(XamlReport report) : base(report)
        {

        }

        /// <summary>
        /// Der Section-Header
        /// </summary>
        public XamlSectionHeader Header { get; set; }

        /// <summary>
        /// Der Section-Footer
        /// </summary>
        public XamlSectionFooter Footer { get; set; }

        /// <summary>
        /// Zeilen zusammenhalten
        /// </summary>
        public bool KeepTogether { get; set; }

        /// <summary>
        /// Seitenumbruch vor der Section
        /// </summary>
        public bool PageBreakBefore { get; set; }

        /// <summary>
        /// Seitenumbruch nach der Section
        /// </summary>
        public bool PageBreakAfter { get; set; }

        /// <summary>
        /// Erstellt ein <see cref="Grid"/> für die Section mit Header und Inhaltszeile
        /// </summary>
        /// <returns>Grid</returns>
        protected virtual Grid CreateSectionGrid(PageCreator creator, bool createHeader)
        {
            if (creator == null)
            {
                throw new ArgumentNullException(nameof(creator));
            }

            Grid grid = new Grid();

            grid.Margin = new Thickness(0);
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }); //Header
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }); //Content
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }); //Footer

            //Grid resizing
            Rect r = new Rect(new Point(0, 0), new Size(creator.PageSize.Width, creator.RemainingHeight));

            grid.InvalidateArrange();
            grid.UpdateLayout();
            grid.Measure(r.Size);
            grid.Arrange(r);

            if (createHeader)
            {
                // Section level providers are added on top of the creator's providers, which gives
                // the header access to the values of this section.
                var parser = new ValueParser(creator.GetValueParseProviders().ToArray());
                parser.RegisterValueProvider(ValueParseProviders.ToArray());

                // A grid created for a continuation page passes createHeader false, so the section
                // header shows only on the first page of the section.
                UIElement h = Header?.GetContent(parser);
                if (h != null)
                {
                    grid.Children.Add(h);
                }
            }

            return grid;
        }


        /// <summary>
        /// Fügt den Footer ein
        /// </summary>
        /// <param name="creator"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        protected virtual UIElement AddFooter(PageCreator creator, Grid grid)
        {
            if (creator == null)
            {
                throw new ArgumentNullException(nameof(creator));
            }

            // The parser is built the same way as the one for the header, so the footer sees the
            // same values.
            var parser = new ValueParser(creator.GetValueParseProviders().ToArray());
            parser.RegisterValueProvider(ValueParseProviders.ToArray());

            UIElement footer = Footer?.GetContent(parser);
            if (footer != null)
            {
                grid.Children.Add(footer);
                // The footer goes in row 2. Table sections also use row 2 for the empty data text.
                Grid.SetRow(footer, 2);
            }

            // The footer is returned so the caller can remove it again if it does not fit on the
            // page.
            return footer;
        }
    }
}
