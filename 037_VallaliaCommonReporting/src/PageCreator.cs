/*
 * Tracks the page being filled while a report is laid out and supplies page-level placeholder
 * values. RequestCurrentPage builds a page through the generator and puts a StackPanel in the
 * grid's second row. AddContent stacks section grids into that panel and lowers RemainingHeight,
 * and RequestNewPage hands a non-empty page to the generator's FinalizePage before starting the
 * next one. AddContent never checks the height itself, so callers compare RemainingHeight with the
 * next content. As a parse provider it answers built-in names such as the date, page numbers and
 * row index, and it lists itself ahead of the generator's providers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Reporting
{
    public class PageCreator : IValueParseProvider
    {
        private readonly IReportGenerator _generator;

        /// <summary>
        /// Null between finalizing one page and requesting the next; RequestCurrentPage uses it to
        /// tell whether a page already exists.
        /// </summary>
        private Grid _pageGrid;

        private StackPanel _panel;

        public Size PageSize { get; set; }

        public double RemainingHeight { get; set; }

        /// <summary>
        /// Before any page exists _panel is null, the lifted comparison yields false, and
        /// HasContent is false.
        /// </summary>
        public bool HasContent => this._panel?.Children.Count > 0;

        public int CurrentPageNumber { get; private set; }

        public int PageCount { get; }

        public bool WasPageCountRequested { get; private set; }

        public PageCreator(IReportGenerator generator, int pageCount)
        {
            if (generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }
            this._generator = generator;
            PageCount = pageCount;
        }

        /// <summary>
        /// Does nothing while a page is open, so repeated calls neither add pages nor advance
        /// CurrentPageNumber.
        /// </summary>
        public void RequestCurrentPage()
        {
            if (this._pageGrid != null)
            {
                return;
            }
            PageSize = this._generator.PageSize;
            CurrentPageNumber++;
            this._pageGrid = this._generator.CreatePageLayout(this, out double footerHeight);
            _panel = new StackPanel();
            this._pageGrid.Children.Add(this._panel);
            Grid.SetRow(this._panel, 1);
            // Example: an A4 page is about 1122.5 units high; with a 100-unit footer and 40-unit
            // top and bottom margins, 942.5 units remain for content.
            RemainingHeight = PageSize.Height - footerHeight - this._pageGrid.Margin.Top - this._pageGrid.Margin.Bottom;
            if (RemainingHeight <= 0.0)
            {
                throw new ReportingException("Die verbleibende Bereich für das Rendering muss positiv sein: " + RemainingHeight);
            }
        }

        public bool RequestNewPage()
        {
            // An empty page is kept and not finalized, so no blank page is emitted; false tells
            // the caller that nothing moved to a new page.
            if (!HasContent)
            {
                RequestCurrentPage();
                return false;
            }
            this._generator.FinalizePage(this, this._pageGrid!);
            // The grid must be cleared first, otherwise RequestCurrentPage would return early and
            // keep filling the finalized page.
            this._pageGrid = null;
            RequestCurrentPage();
            return true;
        }

        /// <summary>
        /// Unlike RequestNewPage it keeps the page grid and panel in place; forceCreation lets an
        /// empty page be finalized as well.
        /// </summary>
        public void FinalizeCurrentPage(bool forceCreation)
        {
            if (HasContent || forceCreation)
            {
                this._generator.FinalizePage(this, this._pageGrid!);
            }
        }

        public void AddContent(Grid content)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }
            // Needs an open page from RequestCurrentPage, since _panel is null before that. Layout
            // is forced so that DesiredSize is measured before subtracting: a grid 120 high with
            // margins of 5 and 5 lowers RemainingHeight by 130.
            this._panel.Children.Add(content);
            content.InvalidateArrange();
            content.UpdateLayout();
            RemainingHeight -= content.DesiredSize.Height + content.Margin.Top + content.Margin.Bottom;
        }

        /// <summary>
        /// Lists this creator before the generator's providers, so a consumer asking in order meets
        /// the built-in names here first.
        /// </summary>
        public IEnumerable<IValueParseProvider> GetValueParseProviders()
        {
            yield return this;
            foreach (IValueParseProvider parseProvider in this._generator.GetValueParseProviders())
            {
                yield return parseProvider;
            }
        }

        public bool ParseVariable(string variable, string format, int rowIndex, int colIndex, out string formatted)
        {
            formatted = null;
            string format2 = (string.IsNullOrWhiteSpace(format) ? "{0}" : ("{0:" + format + "}"));
            // Lowering the name makes matching ignore case; a null name falls to default and
            // returns false.
            switch (variable?.ToLowerInvariant())
            {
                case "heute":
                    formatted = string.Format(format2, DateTime.Today);
                    return true;
                case "jetzt":
                    formatted = string.Format(format2, DateTime.Now);
                    return true;
                case "seite":
                    formatted = string.Format(format2, CurrentPageNumber);
                    return true;
                case "seiten":
                    formatted = string.Format(format2, PageCount);
                    // Records that a template printed the total page count given to the
                    // constructor.
                    WasPageCountRequested = true;
                    return true;
                case "sachbearbeiternummer":
                    formatted = string.Format(format2, this._generator.SbNumber);
                    return true;
                case "sachbearbeitername":
                    formatted = string.Format(format2, this._generator.SbName);
                    return true;
                case "rowindex":
                    formatted = string.Format(format2, rowIndex);
                    // Outside a data row the index is -1, so false is returned and the parser
                    // ignores the text; in row 0 rowindex shows "0" and rownumber shows "1".
                    return rowIndex >= 0;
                case "rownumber":
                    formatted = string.Format(format2, rowIndex + 1);
                    return rowIndex >= 0;
                case "templateimage":
                    {
                        // The format segment carries the file name: %templateimage:logo.png%
                        // resolves to logo.png in the Templates folder two levels above the
                        // assembly's directory. The placeholder regex allows no slashes in that
                        // segment, so only a plain file name fits.
                        if (string.IsNullOrWhiteSpace(format))
                        {
                            return false;
                        }
                        FileInfo executingFile = new FileInfo(Assembly.GetExecutingAssembly().Location ?? string.Empty);
                        string templatesFolderPath = Path.Combine(executingFile.DirectoryName ?? string.Empty, "..", "..", "Templates");
                        formatted = Path.Combine(templatesFolderPath, format);
                        return true;
                    }
                default:
                    return false;
            }
        }

        public bool ParseAggregateVariable(string variable, string format, string aggreate, out string formatted)
        {
            formatted = null;
            return false;
        }

        public bool ParsePredicate(string predicate, out bool result)
        {
            result = false;
            return false;
        }
    }
}
