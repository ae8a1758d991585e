using Vallalia.Common.Reporting.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Erstellung mit einem <see cref="XamlReport"/>
    /// </summary>
    public sealed class XamlReportDocumentPaginator : DocumentPaginator, IReportGenerator, IDisposable
    {

        /// <summary>
        /// Privates Report-Feld
        /// </summary>
        readonly XamlReport _report;
        /// <summary>
        /// Filled by FinalizePage while sections render and read by GetPage and PageCount;
        /// CreatePages clears it at the start of each pass.
        /// </summary>
        readonly List<DocumentPage> _pages = new List<DocumentPage>();

        /// <summary>
        /// Initialisiert einen <see cref="XamlReportDocumentPaginator"/>
        /// </summary>
        /// <param name="report"></param>
        public XamlReportDocumentPaginator(XamlReport report)
        {
            _report = report ?? throw new ArgumentNullException(nameof(report));
        }

        /// <summary>
        /// Erstellt die Seiten
        /// </summary>
        public void CreatePages()
        {
            // At most two passes. A first pass that reads the page count cannot know the total
            // yet, so the second pass renders everything again with the count from the first pass.
            for (int i = 0; i < 2; i++)
            {
                // The creator gets the page count of the previous pass before the list is cleared.
                // On the first pass that count is 0, on the second it is the total from the first.
                PageCreator creator = new PageCreator(this, _pages.Count);

                _pages.Clear();

                foreach (XamlReportSectionBase section in _report.Sections)
                {
                    section.Render(creator);
                }

                // The last page is only finalized here, so content left on it after the final
                // section would otherwise be lost.
                if (creator.HasContent)
                {
                    creator.FinalizeCurrentPage(false);
                }

                // With no pages at all, one page is still produced when empty creation is allowed,
                // but only if a page header or footer exists to print on it.
                if (_pages.Count == 0 && _report.AllowEmptyCreation && (_report.PageHeader != null || _report.PageFooter != null))
                {
                    //Wenn noch keine Inhalte auf den Seiten sind, werden die Seiteninhalte eingefügt um Header und / oder Footer aufs Blatt zu bringen

                    creator.RequestCurrentPage();
                    creator.FinalizeCurrentPage(true);
                }

                //The second pass only runs if the page count was requested during the first one.
                if (i == 0 && !creator.WasPageCountRequested)
                {
                    // Without a page count request, the first pass already gives the final result.
                    break;
                }
            }
        }

        /// <summary>
        /// Erstellt eine Seite aus einem XPS Grid heraus
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        DocumentPage CreatePage(Grid grid)
        {
            // The grid is measured and arranged at the full page size, so the bleed box and
            // content box both equal the page rectangle.
            Rect size = SizingPageGrid(grid);

            return new DocumentPage(grid, PageSize, size, size);
        }

        #region IReportGenerator Interface

        /// <summary>
        /// <see cref="XamlReport.SbNumber"/>
        /// </summary>
        int IReportGenerator.SbNumber
        {
            get => _report.SbNumber;
        }

        /// <summary>
        /// <see cref="XamlReport.SbName"/>
        /// </summary>
        string IReportGenerator.SbName
        {
            get => _report.SbName;
        }

        /// <summary>
        /// Erstellt das PageLayout Grid
        /// </summary>
        /// <param name="creator"></param>
        /// <param name="reservedHeight"></param>
        /// <returns></returns>
        Grid IReportGenerator.CreatePageLayout(PageCreator creator, out double reservedHeight)
        {
            if (creator == null)
            {
                throw new ArgumentNullException(nameof(creator));
            }

            // Heights of the page header and footer, taken from their DesiredSize once they are
            // measured at the page width inside the margins, so the caller can take them away from
            // the usable content height.
            reservedHeight = 0;

            Grid grid = new Grid();

            // The fixed 50 unit margin on every side is not counted in reservedHeight.
            grid.Margin = new Thickness(50);
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }); //Header
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) }); //Content
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }); //unused
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }); //Footer

            // The grid is sized before any children are added; it is sized again in CreatePage
            // once the sections are in place.
            SizingPageGrid(grid);

            ValueParser parser = new ValueParser(creator.GetValueParseProviders().ToArray());

            UIElement header = _report.PageHeader?.GetContent(parser);

            if (header != null)
            {
                // The header stays in row 0 because Grid.Row defaults to 0 and is not set here.
                header.Measure(new Size(PageSize.Width - grid.Margin.Left - grid.Margin.Right, double.PositiveInfinity));
                reservedHeight += header.DesiredSize.Height;

                grid.Children.Add(header);
            }

            UIElement footer = _report.PageFooter?.GetContent(parser);

            if (footer != null)
            {
                footer.Measure(new Size(PageSize.Width - grid.Margin.Left - grid.Margin.Right, double.PositiveInfinity));
                reservedHeight += footer.DesiredSize.Height;

                grid.Children.Add(footer);

                // The footer goes in the last row. Row 2 stays empty and Auto, so it takes no
                // height.
                Grid.SetRow(footer, 3);
            }

            return grid;
        }

        /// <summary>
        /// Seite generieren
        /// </summary>
        /// <param name="creator"></param>
        /// <param name="layoutGrid"></param>
        void IReportGenerator.FinalizePage(PageCreator creator, Grid layoutGrid)
        {
            _pages.Add(CreatePage(layoutGrid));
        }

        /// <summary>
        /// Gibt alle verfügbaren Provider für die Datenverarbeitung zurück
        /// </summary>
        /// <returns>Datenverarbeitungsprovider</returns>
        IEnumerable<IValueParseProvider> IReportGenerator.GetValueParseProviders()
        {
            return _report.GetValueParseProviders();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Richtet das Grid auf die Seitengröße aus
        /// </summary>
        /// <param name="grid"></param>
        /// <returns>Seitenbereich</returns>
        Rect SizingPageGrid(Grid grid)
        {
            Rect r = new Rect(new Point(0, 0), PageSize);

            // The grid is laid out first, then measured and arranged again at the page size, so it
            // reports page sized bounds before it is printed.
            grid.InvalidateArrange();
            grid.UpdateLayout();
            grid.Measure(PageSize);
            grid.Arrange(r);

            return r;
        }

        #endregion

        #region DocumentPaginator

        /// <summary>
        /// Returns the DocumentPage for the specified pageNumber.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            if (pageNumber < 0)
            {
                //Reject negative pageNumbers
                throw new ArgumentException("Die angeforderte Seitennummer darf nicht kleiner als 0 sein.");
            }
            else if (pageNumber < _pages.Count)
            {
                //Return the already created page
                return _pages[pageNumber];
            }
            else
            {
                //Tell the caller that there is no more page.
                return DocumentPage.Missing;
            }
        }

        /// <summary>
        /// IsPageCountValid
        /// </summary>
        public override bool IsPageCountValid
        {
            // The list is created with the object and never replaced, so this is always true, even
            // before CreatePages has run.
            get => _pages != null;
        }

        /// <summary>
        /// The number of pages currently formatted.
        /// </summary>
        public override int PageCount
        {
            get => _pages?.Count ?? 0;
        }

        /// <summary>
        /// Page size
        /// </summary>
        public override Size PageSize { get; set; }

        /// <summary>
        /// There is no source document, so null is returned
        /// </summary>
        public override IDocumentPaginatorSource Source
        {
            get => null;
        }


        #endregion

        /// <summary>
        /// Gibt die erstellten Seiten frei
        /// </summary>
        public void Dispose()
        {
            if (_pages == null)
            {
                return;
            }

            // Each page is disposed and the list cleared, so a second Dispose call finds no pages
            // and does nothing.
            foreach (DocumentPage page in _pages)
            {
                page.Dispose();
            }

            _pages.Clear();
        }

    }
}
