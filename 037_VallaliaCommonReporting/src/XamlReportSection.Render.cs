using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Reporting
{
    public partial class XamlReportSection
    {
        /// <summary>
        /// Rendert die Section: Header, der aus dem Template geparste Inhalt und Footer in einem Grid.
        /// Passt das Grid nicht mehr auf die Seite, kommt es auf eine neue Seite.
        /// </summary>
        public override void Render(PageCreator creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException(nameof(creator));
            }

            if (PageBreakBefore)
            {
                creator.RequestNewPage();
            }
            else
            {
                creator.RequestCurrentPage();
            }

            var parser = new ValueParser(creator.GetValueParseProviders().ToArray());
            parser.RegisterValueProvider(ValueParseProviders.ToArray());

            Grid grid = CreateSectionGrid(creator, true);
            UIElement content = GetContent(parser);
            if (content != null)
            {
                grid.Children.Add(content);
                Grid.SetRow(content, 1);
            }
            AddFooter(creator, grid);

            grid.InvalidateArrange();
            grid.UpdateLayout();
            if (creator.RemainingHeight - grid.DesiredSize.Height <= 0 && creator.HasContent)
            {
                creator.RequestNewPage();
            }

            creator.AddContent(grid);

            if (PageBreakAfter)
            {
                creator.RequestNewPage();
            }
        }
    }
}
