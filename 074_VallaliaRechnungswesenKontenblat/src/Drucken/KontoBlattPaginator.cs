/*
 * Lays out printable account sheets as WPF DocumentPages built from XAML print templates. GetPage
 * builds and caches the pages of every KontoDisplayModel on first use, and Reset drops that cache.
 * CreatePages fills each template through a ValueParser that asks this paginator, the model and
 * its Kontoblatt for values. It then adds booking rows to a table until the next row would
 * overflow, and starts a new page. The paginator answers the Seite, Seiten and LastColumn values
 * and the IsDebug predicate from _pageNo, _pageCount and _kontoDisplayModel, which CreatePages
 * keeps current while it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;

[ParsingClass("Druck", "Werte und Prädikate während des Drucks")]
internal sealed class KontoBlattPaginator : DocumentPaginator, IAmParsing
{
    [PublicAPI]
    public sealed class KontoBlattPaginatorUpdateEventArgs : EventArgs
    {
        public KontoBlattPaginatorUpdateEventArgs(int totalCount, int index, KontoDisplayModel model)
        {
            TotalCount = totalCount;
            Index = index;
            Model = model;
        }

        public int TotalCount { get; }
        public int Index { get; }
        public KontoDisplayModel Model { get; }
        /// <summary>
        /// Index is the zero-based position from IndexOf, so with four models PercentageDone is 0
        /// for the first and 75 for the last.
        /// </summary>
        public double PercentageDone => (double)Index / (double)TotalCount * 100.0;
    }

    public event EventHandler<KontoBlattPaginatorUpdateEventArgs> Progressing;
    private readonly IList<KontoDisplayModel> _kontoDisplayModels;
    private readonly Dispatcher _dispatcher;
    private readonly bool _portraitMode;
    private KontoDisplayModel _kontoDisplayModel;
    private List<DocumentPage> _pages;

    private Thickness Margin { get; set; }

    public KontoBlattPaginator(IEnumerable<KontoDisplayModel> kontoDisplayModels, Dispatcher dispatcher, bool portraitMode)
    {
        _kontoDisplayModels = kontoDisplayModels.ToList();
        _dispatcher = dispatcher;
        _portraitMode = portraitMode;
        // A 50-unit margin on every side, so blocks get PageSize.Height minus 100 vertically, and
        // LastColumn subtracts the left and right margins from the width.
        Margin = new Thickness(50);
    }

    /// <summary>
    /// Row 0 holds the page header, row 1 the table header and row 2 the table. Row 3 is a star row
    /// that takes the leftover height and so pushes rows 4 and 5 to the page bottom. Row 4 holds
    /// the TableFooter template and row 5 the PageFooter template.
    /// </summary>
    private Grid SetupGrid()
    {
        return new Grid
        {
            Margin = Margin,
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
            }
        };
    }

    public override DocumentPage GetPage(int pageNumber)
    {
        if (_pages != null)
        {
            // Once built, the cache serves every call with the index clamped into the list: -1
            // returns the first page, and an index past the end returns the last.
            return _pages.Count > 0 ? _pages[Math.Min(_pages.Count - 1, Math.Max(0, pageNumber))] : null;
        }

        // Builds the pages of all models in order into one list, so document page numbers run on
        // across models while Seite and Seiten count per model.
        _pages = new List<DocumentPage>();
        foreach (var kontoDisplayModel in _kontoDisplayModels)
        {
            _pages.AddRange(_dispatcher.Sync(CreatePages, kontoDisplayModel, DispatcherPriority.Background));
        }

        return pageNumber >= 0 && pageNumber < _pages.Count ? _pages[pageNumber] : null;
    }

    private static FlowDocumentScrollViewer LoadBlock(ValueParser parser, string templateXaml)
    {
        // Values are substituted when the block is loaded, so page-dependent values such as Seite
        // take the _pageNo current at this moment.
        var page = XamlReader.Parse(parser.Parse(templateXaml, out _)) as FlowDocument;
        var viewer = new FlowDocumentScrollViewer
        {
            Document = page,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Disabled
        };
        // Measuring against unbounded size makes DesiredSize the block's natural size, which the
        // page-fit checks use.
        var infinitySize = new Size(double.PositiveInfinity, double.PositiveInfinity);
        viewer.Measure(infinitySize);
        return viewer;
    }

    private int _pageCount;
    private int _pageNo;
    /// <summary>
    /// These constants are the variable names this class answers; Parse compares the lowercased
    /// variable against them.
    /// </summary>
    [ParsingValue("Seite", "Die aktuelle Druckseite", "Int, Default D")]
    private const string SeiteS = "seite";
    [ParsingValue("Seiten", "Die Gesamtzehl Druckseiten", "Int, Default D")]
    private const string SeitenS = "seiten";
    [ParsingValue("LastColumn", "Breite einer letzten Spalte: Es werden die Breiten der Spalten 1-n aufaddiert, optional dann fixe Werte", "<n>[,<wert1>[,<wert2>[..]]]")]
    private const string LastColumnS = "lastcolumn";
    [ParsingPrediacte("IsDebug", "True, wenn das Programmmodul mit der Option /DEBUG erstellt wurde")]
    private const string IsDebugS = "isdebug";

    private IEnumerable<DocumentPage> CreatePages(KontoDisplayModel kontoDisplayModel)
    {
        Progressing?.Invoke(this, new KontoBlattPaginatorUpdateEventArgs(_kontoDisplayModels.Count,
            _kontoDisplayModels.IndexOf(kontoDisplayModel), kontoDisplayModel));
        using (new AutoStopwatch(this))
        {
            try
            {
                // Makes the model available to LastColumn while it is printed; the finally block
                // clears it again.
                _kontoDisplayModel = kontoDisplayModel;
                var templates = new List<string>
                {
                    kontoDisplayModel.Kontoblatt.SystemModel.DataModel.GetPrintTemplate("PageHeader", ".xaml", _portraitMode),
                    kontoDisplayModel.Kontoblatt.SystemModel.DataModel.GetPrintTemplate("TableHeader", ".xaml", _portraitMode),
                    kontoDisplayModel.Kontoblatt.SystemModel.DataModel.GetPrintTemplate("Table", ".xaml", _portraitMode),
                    kontoDisplayModel.Kontoblatt.SystemModel.DataModel.GetPrintTemplate("TableFooter", ".xaml", _portraitMode),
                    kontoDisplayModel.Kontoblatt.SystemModel.DataModel.GetPrintTemplate("PageFooter", ".xaml", _portraitMode)
                };
                var pages = new List<DocumentPage>();
                var blockSizes = new Size[templates.Count];
                var parser =
                    new ValueParser(new IAmParsing[] { this, kontoDisplayModel, kontoDisplayModel.Kontoblatt });
                // The blocks loaded here are measured once, and their heights in blockSizes are
                // reused for every page instead of re-measuring.
                _pageNo = 1;
                var headerBlock = LoadBlock(parser, templates[0]);
                blockSizes[0] = headerBlock.DesiredSize;
                var tableHeader = LoadBlock(parser, templates[1]);
                blockSizes[1] = tableHeader.DesiredSize;
                // By the code, footerBlock holds the TableFooter template (index 3) and
                // tableFooter the PageFooter template (index 4).
                var footerBlock = LoadBlock(parser, templates[3]);
                blockSizes[3] = footerBlock.DesiredSize;
                var tableFooter = LoadBlock(parser, templates[4]);
                blockSizes[4] = tableFooter.DesiredSize;
                var list = kontoDisplayModel.Buchungen.OfType<Buchung>().ToList();
                var pageArea = new Rect(new Point(0.0, 0.0), PageSize);
                // Two passes over the same rows: Seiten reads _pageCount, which holds this model's
                // page total only after the first pass ends, so the second pass rebuilds the pages
                // with the right total, and pages.Clear discards those from the first pass.
                for (var k = 0; k < 2; k++)
                {
                    var template = templates[2];
                    // Gruppentemplate holen und Zeilenvorlage für Buchung extrahieren
                    var rowTemlate = parser.ParseBlock(ref template, "dataloop", "endloop").Trim();
                    // What remains of the table template is filled once per pass; InitTable parses
                    // it again into a fresh Table for each page.
                    template = parser.Parse(template, out _);
                    Grid grid = null;
                    TableRow tableRow;
                    bool firstNewPage = true;
                    bool headerOnPage = true;
                    bool tableHeaderOnPage = true;
                    double currentBlockHeight = 0.0;
                    Table table = null;
                    FlowDocumentScrollViewer documentScrollViewer = null;
                    // Opens a page and advances _pageNo before loading the header, so the header's
                    // Seite value is the new page's number. The header and PageFooter heights
                    // count against the page.
                    void StartNewPage()
                    {
                        _pageNo++;
                        currentBlockHeight = 0.0;
                        grid = SetupGrid();
                        headerBlock = LoadBlock(parser, templates[0]);
                        grid.Children.Add(headerBlock);
                        Grid.SetRow(headerBlock, 0);
                        firstNewPage = false;
                        currentBlockHeight += blockSizes[0].Height;
                        tableFooter = LoadBlock(parser, templates[4]);
                        grid.Children.Add(tableFooter);
                        Grid.SetRow(tableFooter, 5);
                        currentBlockHeight += blockSizes[4].Height;
                        grid.Measure(PageSize);
                    }

                    void InitTable()
                    {
                        var resultDocument = XamlReader.Parse(template) as FlowDocument;
                        table = resultDocument!.GetLogicalChild<Table>();
                        documentScrollViewer = new FlowDocumentScrollViewer
                        {
                            Document = resultDocument,
                            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                            VerticalScrollBarVisibility = ScrollBarVisibility.Disabled
                        };
                        grid.Children.Add(documentScrollViewer);
                        Grid.SetRow(documentScrollViewer, 2);
                        return;
                    }

                    pages.Clear();
                    // Starts at 0 so that the first StartNewPage makes it 1.
                    _pageNo = 0;
                    for (var i = 0; i < list.Count; i++)
                    {
                        if (firstNewPage)
                        {
                            StartNewPage();
                        }

                        // headerOnPage is never set back to true, so the TableHeader block appears
                        // only on the first page of each pass; later pages go straight to the
                        // table.
                        if (headerOnPage)
                        {
                            tableHeader = LoadBlock(parser, templates[1]);
                            grid.Children.Add(tableHeader);
                            Grid.SetRow(tableHeader, 1);
                            currentBlockHeight += blockSizes[1].Height;
                            headerOnPage = false;
                        }

                        if (tableHeaderOnPage)
                        {
                            InitTable();
                            tableHeaderOnPage = false;
                        }

                        // Each booking is passed to the parser as row data; a row template that
                        // does not yield a TableRow adds nothing but still runs the fit check.
                        tableRow = XamlReader.Parse(parser.Parse(rowTemlate, out _, list[i])) as TableRow;

                        if (tableRow != null)
                        {
                            table.RowGroups[0].Rows.Add(tableRow);
                        }

                        // Important code e.g. NOT in AdornerLayer for measuring
                        documentScrollViewer.InvalidateArrange();
                        documentScrollViewer.UpdateLayout();

                        // A row fits if the fixed blocks plus the table stay within
                        // PageSize.Height minus 100. A table holding only one row is kept even
                        // when too tall, so an oversized row cannot be retried forever.
                        if (currentBlockHeight + documentScrollViewer.DesiredSize.Height <=
                            PageSize.Height - (Margin.Top + Margin.Bottom) || table.RowGroups[0].Rows.Count <= 1)
                        {
                            continue;
                        }

                        // In case, the row was too high: take it away and add once more on a new page
                        if (tableRow != null)
                        {
                            table.RowGroups[0].Rows.Remove(tableRow);
                        }
                        // Decrementing i makes the loop retry the removed booking on the new page
                        // that firstNewPage opens.
                        i--;
                        grid.Measure(PageSize);
                        grid.Arrange(pageArea);
                        pages.Add(new DocumentPage(grid, PageSize, pageArea, pageArea));
                        firstNewPage = true;
                        tableHeaderOnPage = true;
                    }

                    // firstNewPage is false when the open page holds rows not yet emitted; with no
                    // bookings it stays true, and the model yields no pages.
                    if (!firstNewPage)
                    {
                        // If the TableFooter block does not fit below the table, the current page
                        // is emitted as it is, and the footer goes onto a fresh page with only
                        // header and PageFooter.
                        if (currentBlockHeight + documentScrollViewer.DesiredSize.Height + footerBlock.DesiredSize.Height >
                            PageSize.Height - (Margin.Top + Margin.Bottom))
                        {
                            _pageNo++;
                            grid.Measure(PageSize);
                            grid.Arrange(pageArea);
                            pages.Add(new DocumentPage(grid, PageSize, pageArea, pageArea));
                            grid = SetupGrid();
                            headerBlock = LoadBlock(parser, templates[0]);
                            grid.Children.Add(headerBlock);
                            Grid.SetRow(headerBlock, 0);
                            tableFooter = LoadBlock(parser, templates[4]);
                            grid.Children.Add(tableFooter);
                            Grid.SetRow(tableFooter, 5);
                        }
                        footerBlock = LoadBlock(parser, templates[3]);
                        grid.Children.Add(footerBlock);
                        Grid.SetRow(footerBlock, 4);
                        grid.InvalidateArrange();
                        grid.UpdateLayout();
                        grid.Measure(PageSize);
                        grid.Arrange(pageArea);
                        pages.Add(new DocumentPage(grid, PageSize, pageArea, pageArea));
                    }

                    // Seiten reads this total during the next pass.
                    _pageCount = pages.Count;
                }

                return pages;
            }
            finally
            {
                _kontoDisplayModel = null;
            }
        }
    }

    public override bool IsPageCountValid => _pages != null;
    public override int PageCount => _pages?.Count ?? 0;
    public override Size PageSize { get; set; }
    public override IDocumentPaginatorSource Source => null;

    /// <summary>
    /// Returns true and formatted text for Seite, Seiten and LastColumn; any other name returns
    /// false with null outputs, so it is left unhandled here.
    /// </summary>
    public bool Parse(string variable, string format, int rowIndex, int colIndex, out string formatted, out Type type,
        out bool noEscape)
    {
        noEscape = false;
        switch (variable.ToLower())
        {
            case SeiteS:
                // An empty format falls back to "D", so page 3 gives "3".
                formatted = !string.IsNullOrEmpty(format) ? _pageNo.ToString(format) : _pageNo.ToString("D");
                type = typeof(int);
                return true;
            case SeitenS:
                formatted = !string.IsNullOrEmpty(format) ? _pageCount.ToString(format) : _pageCount.ToString("D");
                type = typeof(int);
                return true;
            case LastColumnS:
                type = typeof(double);
                // Outside CreatePages no model is set, so the width is "0".
                if (_kontoDisplayModel == null)
                {
                    formatted = "0";
                }
                else
                {
                    // The format is "n,v1,v2,…": the widths of columns 1 to n from ColWidth are
                    // summed, each less 10 and not below 0. For example, PageSize.Width 794,
                    // format "2,20", ColWidth[1]=100 and ColWidth[2]=80 give 90+70+20=180, so the
                    // result is 794-100-180=514.
                    var parts = (format ?? "").Split(',');
                    double width = 0;
                    double veryMinWidth = 0;
                    if (parts.Length > 0)
                    {
                        // A first part that is not an integer skips the column sum, but the fixed
                        // values are still added.
                        if (int.TryParse(parts[0], out var index))
                        {
                            for (int i = 1; i <= index; i++)
                            {
                                width += Math.Max(_kontoDisplayModel.ColWidth[i] - 10.0, 0.0);
                            }
                        }

                        if (parts.Length > 1)
                        {
                            for (int i = 1; i < parts.Length; i++)
                            {
                                // Fixed values are read in invariant culture; parts that do not
                                // parse are skipped.
                                if (double.TryParse(parts[i], NumberStyles.Any, CultureInfo.InvariantCulture,
                                        out var value))
                                {
                                    width += value;
                                }
                            }
                        }
                    }

                    // Clamped at 0 and written in invariant culture, so the number always uses a
                    // dot as decimal separator.
                    formatted = Math.Max(veryMinWidth, PageSize.Width - Margin.Left - Margin.Right - width)
                        .ToString(CultureInfo.InvariantCulture);
                }

                return true;
            default:
                formatted = null;
                type = null;
                break;
        }

        return false;
    }

    public bool Parse(string predicate, out bool result, out Type type)
    {
        type = typeof(bool);
        // IsDebug is matched case-insensitively and reported as false; other predicates return
        // false with result false.
        if (predicate.ToLower() == IsDebugS)
        {
            result = false;
            return true;
        }

        result = false;
        return false;
    }
    
    internal void Reset()
    {
        // Drops the cache so the next GetPage rebuilds every page; until then IsPageCountValid is
        // false and PageCount is 0.
        _pages = null;
    }
}
