// Stand-in for ComponentOne C1PrintDocument (C1.C1Preview), written from the callers. The document keeps its body of
// render objects, page layouts and, once generated, its pages with the objects placed on each. Paging follows the
// page breaks and layout changes the objects ask for and their measured heights; no drawing engine stands behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using C1.C1Preview.Export;

namespace C1.C1Preview
{
    public enum BusyStateEnum { None, Ready, Generating, Printing, Exporting }
    public enum MeasurementDeviceEnum { Printer, Screen, AdvancedMetafile }

    public class DocumentInfo
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Company { get; set; }
        public string Creator { get; set; }
        public string Producer { get; set; }
        public string Keywords { get; set; }
    }

    public class DocumentBody : RenderArea
    {
        internal DocumentBody(C1PrintDocument document) { Document = document; }
    }

    public class C1PageSettings
    {
        public C1PageSettings() { }

        public C1PageSettings(PageSettings ps)
        {
            Landscape = ps.Landscape;
            PaperKind = ps.PaperSize?.Kind ?? PaperKind.A4;
            LeftMargin = new Unit(ps.Margins.Left, UnitTypeEnum.InHs);
            TopMargin = new Unit(ps.Margins.Top, UnitTypeEnum.InHs);
            RightMargin = new Unit(ps.Margins.Right, UnitTypeEnum.InHs);
            BottomMargin = new Unit(ps.Margins.Bottom, UnitTypeEnum.InHs);
        }

        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public Unit LeftMargin { get; set; } = new Unit(20, UnitTypeEnum.Mm);
        public Unit TopMargin { get; set; } = new Unit(20, UnitTypeEnum.Mm);
        public Unit RightMargin { get; set; } = new Unit(20, UnitTypeEnum.Mm);
        public Unit BottomMargin { get; set; } = new Unit(20, UnitTypeEnum.Mm);

        /// <summary>The paper width and height (A4 unless a custom size is set), turned by Landscape.</summary>
        public Unit Width { get => Landscape ? PaperHeight : PaperWidth; set => PaperWidth = value; }
        public Unit Height { get => Landscape ? PaperWidth : PaperHeight; set => PaperHeight = value; }
        Unit PaperWidth { get; set; } = new Unit(210, UnitTypeEnum.Mm);
        Unit PaperHeight { get; set; } = new Unit(297, UnitTypeEnum.Mm);

        public PageSettings ToPageSettings()
        {
            return new PageSettings
            {
                Landscape = Landscape,
                Margins = new Margins((int)LeftMargin.ConvertUnit(UnitTypeEnum.InHs), (int)RightMargin.ConvertUnit(UnitTypeEnum.InHs),
                    (int)TopMargin.ConvertUnit(UnitTypeEnum.InHs), (int)BottomMargin.ConvertUnit(UnitTypeEnum.InHs)),
            };
        }
    }

    public class PageLayout
    {
        public PageLayout() { }
        public PageLayout(C1PageSettings pageSettings) { PageSettings = pageSettings; }

        public C1PageSettings PageSettings { get; set; } = new C1PageSettings();
        public RenderObject PageHeader { get; set; }
        public RenderObject PageFooter { get; set; }
        public RenderObject Watermark { get; set; }
        public RenderObject Overlay { get; set; }
        public int Columns { get; set; } = 1;

        public PageLayout Clone() => (PageLayout)MemberwiseClone();
    }

    public class PageLayouts
    {
        public PageLayout Default { get; set; } = new PageLayout();
        public PageLayout FirstPage { get; set; }
        public PageLayout EvenPages { get; set; }
        public PageLayout OddPages { get; set; }
        public PageLayout LastPage { get; set; }
    }

    /// <summary>A render object as placed on a page.</summary>
    public class RenderFragment
    {
        internal RenderFragment(RenderObject ro, Page page, double top, SizeD size)
        {
            RenderObject = ro; Page = page; Top = top; Size = size;
            FirstRow = 0; RowCount = -1;
        }

        /// <summary>For a table split over pages: the rows on this page (header rows repeat besides).</summary>
        internal int FirstRow { get; set; }
        internal int RowCount { get; set; }

        internal string Text()
        {
            if (RenderObject is RenderTable t && RowCount >= 0) return t.RowsText(FirstRow, RowCount);
            return RenderObject.ContentTextForExport();
        }

        public RenderObject RenderObject { get; }
        public Page Page { get; }
        public double Top { get; }
        public SizeD Size { get; }
    }

    public class Page
    {
        internal Page(C1PrintDocument document, int pageNo) { Document = document; PageNo = pageNo; }

        public C1PrintDocument Document { get; }
        public int PageNo { get; set; }
        public PageLayout PageLayout { get; internal set; }
        public List<RenderFragment> Fragments { get; } = new List<RenderFragment>();
        public bool HasFragments => Fragments.Count > 0;
    }

    public class C1PageCollection : IEnumerable<Page>
    {
        internal readonly List<Page> items = new List<Page>();
        public int Count => items.Count;
        public Page this[int index] => items[index];
        public IEnumerator<Page> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class C1PrintDocument : Component
    {
        readonly C1PageCollection pages = new C1PageCollection();
        Page directPage;

        public C1PrintDocument()
        {
            Style = new Style();
            Body = new DocumentBody(this);
        }

        /// <summary>Whether new documents take their page size from the default printer (process-wide).</summary>
        public static bool UsePrinterForDefaultPageSettings { get; set; } = true;
        public static MeasurementDeviceEnum MeasurementDevice { get; set; } = MeasurementDeviceEnum.Printer;
        public static float MeasurementDpi { get; set; } = 96;

        public Style Style { get; }
        public DocumentBody Body { get; }
        public DocumentInfo DocumentInfo { get; } = new DocumentInfo();
        public PageLayouts PageLayouts { get; } = new PageLayouts();
        public PageLayout PageLayout { get => PageLayouts.Default; set => PageLayouts.Default = value; }
        public C1PageCollection Pages => pages;
        public bool AllowNonReflowableDocs { get; set; }
        /// <summary>The resolution the document was made for (kept with it).</summary>
        public float CreationDpi { get; set; } = 96;
        /// <summary>A warning from loading the document; null when there is none.</summary>
        public string WarningText { get; private set; }
        public UnitTypeEnum DefaultUnit { get; set; } = UnitTypeEnum.Document;
        public UnitTypeEnum ResolvedUnit { get; set; } = UnitTypeEnum.Document;
        public string TagOpenParen { get; set; } = "[";
        public string TagCloseParen { get; set; } = "]";
        public BusyStateEnum BusyState { get; private set; }
        public bool IsGenerating => BusyState == BusyStateEnum.Generating;

        public event EventHandler BusyStateChanged;
        public event EventHandler DocumentStarting;
        public event EventHandler DocumentEnded;

        protected virtual void OnBusyStateChanged() => BusyStateChanged?.Invoke(this, EventArgs.Empty);
        protected virtual void OnDocumentStarting() => DocumentStarting?.Invoke(this, EventArgs.Empty);
        protected virtual void OnDocumentEnded() => DocumentEnded?.Invoke(this, EventArgs.Empty);

        /// <summary>The layout of a page: the first/even/odd layouts where set, else the default.</summary>
        protected virtual PageLayout OnPageConfigure(Page page)
        {
            if (page.PageNo == 1 && PageLayouts.FirstPage != null) return PageLayouts.FirstPage;
            if (page.PageNo % 2 == 0 && PageLayouts.EvenPages != null) return PageLayouts.EvenPages;
            if (page.PageNo % 2 == 1 && PageLayouts.OddPages != null) return PageLayouts.OddPages;
            return null;
        }

        void SetBusy(BusyStateEnum state)
        {
            BusyState = state;
            OnBusyStateChanged();
        }

        /// <summary>Removes the body, the pages and the layouts.</summary>
        public void Clear()
        {
            Body.Children.Clear();
            pages.items.Clear();
            directPage = null;
        }

        /// <summary>Lays the body out on pages: a page ends where an object asks for a break or a new page layout,
        /// or where the next object would pass the bottom margin.</summary>
        public void Generate()
        {
            SetBusy(BusyStateEnum.Generating);
            OnDocumentStarting();
            pages.items.Clear();
            var layout = PageLayout;
            Page page = null;
            double y = 0;
            bool breakNext = true;
            foreach (var ro in Body.Children)
            {
                if (!ro.Visible) continue;
                bool newPage = breakNext || ro.BreakBefore == BreakEnum.Page || ro.LayoutChangeBefore is LayoutChangeNewPage;
                if (ro.LayoutChangeBefore?.PageLayout != null) layout = ro.LayoutChangeBefore.PageLayout;
                var size = ro.CalcSize(Unit.Auto, ro.Height);
                double usable = Usable(layout);
                if (ro is RenderTable table && table.SplitVertBehavior != SplitBehaviorEnum.Never && size.Height > usable - y)
                {
                    // a table taller than the room left goes on row by row, repeating its page header rows
                    if (newPage || page == null) { page = AddPage(layout); y = 0; }
                    var heights = table.RowHeights();
                    var header = table.RowGroups.GetPageHeader();
                    double headerHeight = 0;
                    if (header != null)
                        for (int r = header.StartIndex; r < header.StartIndex + header.Count && r < heights.Length; r++) headerHeight += heights[r];
                    int first = 0;
                    double h = 0;
                    for (int r = 0; r <= heights.Length; r++)
                    {
                        bool end = r == heights.Length;
                        if (!end && (h + heights[r] <= usable - y || r == first))
                        {
                            h += heights[r];
                            continue;
                        }
                        page.Fragments.Add(new RenderFragment(ro, page, y, new SizeD(size.Width, h)) { FirstRow = first, RowCount = r - first });
                        if (end) { y += h; break; }
                        page = AddPage(layout);
                        y = 0;
                        first = r;
                        h = heights[r] + (header != null && r > header.StartIndex ? headerHeight : 0);
                    }
                }
                else
                {
                    if (!newPage && page != null && y + size.Height > usable && page.HasFragments) newPage = true;
                    if (newPage || page == null)
                    {
                        page = AddPage(layout);
                        y = 0;
                    }
                    page.Fragments.Add(new RenderFragment(ro, page, y, size));
                    y += size.Height;
                }
                breakNext = ro.BreakAfter == BreakEnum.Page || ro.LayoutChangeAfter is LayoutChangeNewPage;
                if (ro.LayoutChangeAfter?.PageLayout != null) layout = ro.LayoutChangeAfter.PageLayout;
            }
            if (page == null) AddPage(layout);
            SetBusy(BusyStateEnum.Ready);
            OnDocumentEnded();
        }

        Page AddPage(PageLayout layout)
        {
            var page = new Page(this, pages.Count + 1);
            pages.items.Add(page);
            page.PageLayout = OnPageConfigure(page) ?? layout;
            return page;
        }

        static double Usable(PageLayout layout)
        {
            var ps = (layout ?? new PageLayout()).PageSettings ?? new C1PageSettings();
            return ps.Height.ConvertUnit(UnitTypeEnum.Document) - ps.TopMargin.ConvertUnit(UnitTypeEnum.Document) - ps.BottomMargin.ConvertUnit(UnitTypeEnum.Document);
        }

        // ----- direct rendering -----

        public void StartDoc()
        {
            pages.items.Clear();
            SetBusy(BusyStateEnum.Generating);
            OnDocumentStarting();
            directPage = AddPage(PageLayout);
        }

        public void NewPage() => directPage = AddPage(PageLayout);

        public void EndDoc()
        {
            directPage = null;
            SetBusy(BusyStateEnum.Ready);
            OnDocumentEnded();
        }

        public void RenderDirect(Unit x, Unit y, RenderObject ro) => RenderDirect(x, y, ro, Unit.Auto, Unit.Auto);

        public void RenderDirect(Unit x, Unit y, RenderObject ro, Unit width, Unit height)
        {
            if (directPage == null) throw new InvalidOperationException("StartDoc was not called.");
            ro.X = x; ro.Y = y; ro.Width = width; ro.Height = height;
            ro.Document = this;
            directPage.Fragments.Add(new RenderFragment(ro, directPage, y.ConvertUnit(UnitTypeEnum.Document), ro.CalcSize(width, height)));
        }

        public void RenderDirect(Unit x, Unit y, Image image, Unit width, Unit height) => RenderDirect(x, y, new RenderImage(image), width, height);

        public void RenderDirectText(Unit x, Unit y, string text, Unit width, Font font, Color color, AlignHorzEnum align)
        {
            var rt = new RenderText(text, font, color, align);
            RenderDirect(x, y, rt, width, Unit.Auto);
        }

        public void RenderDirectText(Unit x, Unit y, string text, Unit width, Unit height, Style style)
        {
            var rt = new RenderText(text);
            if (style != null) { rt.Style.Font = style.Font; rt.Style.TextColor = style.TextColor; rt.Style.TextAlignHorz = style.TextAlignHorz; }
            RenderDirect(x, y, rt, width, height);
        }

        public void RenderDirectText(Unit x, Unit y, string text, Unit width, Font font, Color color) => RenderDirectText(x, y, text, width, font, color, AlignHorzEnum.Left);

        // ----- export and load -----

        /// <summary>Exports through the provider chosen by the file's extension.</summary>
        public void Export(string fileName) => Export(fileName, ExportProviders.ByExtension(Path.GetExtension(fileName)), null, false);
        public void Export(string fileName, bool showOptions) => Export(fileName, ExportProviders.ByExtension(Path.GetExtension(fileName)), null, showOptions);

        public void Export(string fileName, ExportProvider provider, OutputRange range, bool showOptions)
        {
            var exporter = provider.NewExporter();
            exporter.Document = this;
            exporter.ShowOptions = showOptions;
            exporter.Export(fileName);
        }

        /// <summary>Saves the document as its Load reads it back: the text of the generated pages, line by line.</summary>
        public void Save(Stream stream)
        {
            if (pages.Count == 0) Generate();
            var writer = new StreamWriter(stream);
            foreach (var page in pages)
                foreach (var f in page.Fragments)
                    writer.WriteLine(f.Text());
            writer.Flush();
        }

        /// <summary>Loads a document saved as C1D (this stand-in's RTF form is not readable back): the text becomes the body.</summary>
        public void Load(Stream stream)
        {
            Clear();
            using (var reader = new StreamReader(stream))
                Body.Children.Add(new RenderText(reader.ReadToEnd()));
        }

        public void Load(byte[] data) => Load(new MemoryStream(data ?? new byte[0]));

        public void Load(string fileName)
        {
            using (var fs = File.OpenRead(fileName)) Load(fs);
        }

        public void Print() => Print(null);

        /// <summary>Sends the generated pages' text to the printer through a plain PrintDocument.</summary>
        public void Print(PrinterSettings printerSettings)
        {
            if (pages.Count == 0) Generate();
            using (var pd = new PrintDocument())
            {
                if (printerSettings != null) pd.PrinterSettings = printerSettings;
                int index = 0;
                pd.PrintPage += (s, e) =>
                {
                    var page = pages[index++];
                    float top = e.MarginBounds.Top;
                    foreach (var f in page.Fragments)
                    {
                        var text = f.Text();
                        e.Graphics.DrawString(text, f.RenderObject.Style.Font, Brushes.Black, new RectangleF(e.MarginBounds.Left, top, e.MarginBounds.Width, e.MarginBounds.Bottom - top));
                        top += (float)f.Size.Height;
                    }
                    e.HasMorePages = index < pages.Count;
                };
                pd.Print();
            }
        }
    }

    public class OutputRange
    {
        public OutputRange() { }
        public OutputRange(int from, int to) { From = from; To = to; }
        public int From { get; set; }
        public int To { get; set; }
    }
}
