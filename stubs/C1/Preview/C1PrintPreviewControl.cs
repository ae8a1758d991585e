// Stand-in for ComponentOne's preview control (C1.Win.C1Preview), written from the callers: a panel with plain ToolStrip
// tool bars and a pane that shows the text of the document's generated pages. It renders no page images.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using C1.C1Preview;

namespace C1.Win.C1Preview
{
    [Flags]
    public enum C1PreviewActionFlags { None = 0, All = -1 }

    [Flags]
    public enum HideMarginsFlags { None = 0, Top = 1, Bottom = 2, Left = 4, Right = 8, All = 15 }

    public enum ZoomModeEnum { Custom, ActualSize, PageWidth, WholePage, PageHeight }

    /// <summary>The resources the preview's texts come from.</summary>
    public static class Strings
    {
        public static ResourceManager ResourceManager { get; set; }
    }

    public class ExporterOptions
    {
        public ExporterOptions(string formatKey, string optionsFormClassName, bool canExportRange, bool canShowOptions, bool showOptions)
        {
            FormatKey = formatKey; OptionsFormClassName = optionsFormClassName;
            CanExportRange = canExportRange; CanShowOptions = canShowOptions; ShowOptions = showOptions;
        }

        public string FormatKey { get; }
        public string OptionsFormClassName { get; }
        public bool CanExportRange { get; }
        public bool CanShowOptions { get; }
        public bool ShowOptions { get; set; }
    }

    public class ExportOptionsCollection
    {
        public ExporterOptions[] Content { get; set; } = new ExporterOptions[0];
    }

    /// <summary>Shows the text of each generated page of a C1PrintDocument, pages divided by a rule.</summary>
    public class C1PreviewPane : Panel, System.ComponentModel.ISupportInitialize
    {
        readonly TextBox view = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };
        object document;

        public C1PreviewPane() { Controls.Add(view); }

        public object Document
        {
            get => document;
            set
            {
                document = value;
                ShowDocument();
            }
        }

        public double ZoomFactor { get; set; } = 1;
        public ZoomModeEnum ZoomMode { get; set; }
        public HideMarginsFlags HideMargins { get; set; }
        public ExportOptionsCollection ExportOptions { get; } = new ExportOptionsCollection();
        public PrinterSettings PrinterSettings { get; set; } = new PrinterSettings();
        public bool IntegrateExternalTools { get; set; }
        public bool Busy => document is C1PrintDocument d && d.IsGenerating;

        void ShowDocument()
        {
            if (!(document is C1PrintDocument doc)) { view.Text = ""; return; }
            if (doc.Pages.Count == 0 && doc.Body.Children.Count > 0) doc.Generate();
            var sb = new StringBuilder();
            foreach (var page in doc.Pages)
            {
                if (page.PageNo > 1) sb.Append("\r\n").Append('-', 60).Append("\r\n");
                foreach (var f in page.Fragments) sb.Append(f.Text()).Append("\r\n");
            }
            view.Text = sb.ToString().Replace("\n", "\r\n").Replace("\r\r\n", "\r\n");
        }

        public void Print()
        {
            if (document is C1PrintDocument doc) doc.Print(PrinterSettings);
        }

        /// <summary>The designer code's initialisation brackets: the layout waits until the pane is set up.</summary>
        public void BeginInit() => SuspendLayout();

        public void EndInit() => ResumeLayout();
    }

    public class C1PrintPreviewControl : Panel
    {
        /// <summary>A tool bar of the preview: a plain ToolStrip.</summary>
        public class PreviewToolBar
        {
            internal PreviewToolBar(ToolStrip strip) { ToolStrip = strip; }
            public ToolStrip ToolStrip { get; }

            internal static ToolStripButton Button(ToolStrip strip, string name)
            {
                var b = new ToolStripButton(name) { Name = name };
                strip.Items.Add(b);
                return b;
            }
        }

        public class FileToolBar : PreviewToolBar
        {
            internal FileToolBar(ToolStrip s) : base(s)
            {
                Open = Button(s, "Open"); Save = Button(s, "Save"); Print = Button(s, "Print"); PageSetup = Button(s, "PageSetup"); Reflow = Button(s, "Reflow");
            }
            public ToolStripButton Open { get; }
            public ToolStripButton Save { get; }
            public ToolStripButton Print { get; }
            public ToolStripButton PageSetup { get; }
            public ToolStripButton Reflow { get; }
        }

        public class NavigationToolBar : PreviewToolBar
        {
            internal NavigationToolBar(ToolStrip s) : base(s)
            {
                GoFirst = Button(s, "GoFirst"); GoPrev = Button(s, "GoPrev");
                LblPage = new ToolStripLabel("Page") { Name = "LblPage" }; s.Items.Add(LblPage);
                LblOfPages = new ToolStripLabel("of") { Name = "LblOfPages" }; s.Items.Add(LblOfPages);
                GoNext = Button(s, "GoNext"); GoLast = Button(s, "GoLast");
                HistoryPrev = Button(s, "HistoryPrev"); HistoryNext = Button(s, "HistoryNext");
            }
            public ToolStripButton GoFirst { get; }
            public ToolStripButton GoPrev { get; }
            public ToolStripButton GoNext { get; }
            public ToolStripButton GoLast { get; }
            public ToolStripButton HistoryPrev { get; }
            public ToolStripButton HistoryNext { get; }
            public ToolStripLabel LblPage { get; }
            public ToolStripLabel LblOfPages { get; }
        }

        public class PageToolBar : PreviewToolBar
        {
            internal PageToolBar(ToolStrip s) : base(s)
            {
                Single = Button(s, "Single"); Continuous = Button(s, "Continuous"); Facing = Button(s, "Facing"); FacingContinuous = Button(s, "FacingContinuous");
            }
            public ToolStripButton Single { get; }
            public ToolStripButton Continuous { get; }
            public ToolStripButton Facing { get; }
            public ToolStripButton FacingContinuous { get; }
        }

        public class TextToolBar : PreviewToolBar
        {
            internal TextToolBar(ToolStrip s) : base(s)
            {
                Hand = Button(s, "Hand"); SelectText = Button(s, "SelectText"); Find = Button(s, "Find");
            }
            public ToolStripButton Hand { get; }
            public ToolStripButton SelectText { get; }
            public ToolStripButton Find { get; }
        }

        public class ZoomToolBar : PreviewToolBar
        {
            internal ZoomToolBar(ToolStrip s) : base(s)
            {
                ZoomOut = Button(s, "ZoomOut"); ZoomIn = Button(s, "ZoomIn");
                ZoomTool = new ToolStripDropDownButton("Zoom") { Name = "ZoomTool" }; s.Items.Add(ZoomTool);
                ZoomInTool = Button(s, "ZoomInTool"); ZoomOutTool = Button(s, "ZoomOutTool");
            }
            public ToolStripButton ZoomIn { get; }
            public ToolStripButton ZoomOut { get; }
            public ToolStripDropDownButton ZoomTool { get; }
            public ToolStripButton ZoomInTool { get; }
            public ToolStripButton ZoomOutTool { get; }
        }

        public class ToolBarsCollection
        {
            internal ToolBarsCollection(ToolStrip strip)
            {
                File = new FileToolBar(strip); Navigation = new NavigationToolBar(strip); Page = new PageToolBar(strip);
                Text = new TextToolBar(strip); Zoom = new ZoomToolBar(strip);
            }
            public FileToolBar File { get; }
            public NavigationToolBar Navigation { get; }
            public PageToolBar Page { get; }
            public TextToolBar Text { get; }
            public ZoomToolBar Zoom { get; }
        }

        readonly ToolStrip strip = new ToolStrip { Dock = DockStyle.Top };
        readonly StatusStrip status = new StatusStrip();

        public C1PrintPreviewControl()
        {
            PreviewPane = new C1PreviewPane { Dock = DockStyle.Fill };
            PreviewOutlineView = new TreeView { Dock = DockStyle.Left, Visible = false };
            PreviewThumbnailView = new C1PreviewThumbnailView { Dock = DockStyle.Left, Visible = false };
            PreviewTextSearchPanel = new Panel { Dock = DockStyle.Right, Visible = false };
            ToolBars = new ToolBarsCollection(strip);
            Controls.Add(PreviewPane);
            Controls.Add(PreviewOutlineView);
            Controls.Add(PreviewThumbnailView);
            Controls.Add(PreviewTextSearchPanel);
            Controls.Add(strip);
            Controls.Add(status);
            ToolBars.File.Print.Click += (s, e) => PreviewPane.Print();
        }

        public object Document { get => PreviewPane.Document; set => PreviewPane.Document = value; }
        public ToolBarsCollection ToolBars { get; }
        public C1PreviewPane PreviewPane { get; }
        public TreeView PreviewOutlineView { get; }
        public C1PreviewThumbnailView PreviewThumbnailView { get; }
        public Panel PreviewTextSearchPanel { get; }
        public C1PreviewActionFlags AvailablePreviewActions { get; set; } = C1PreviewActionFlags.All;
        public bool NavigationPanelVisible { get => PreviewOutlineView.Visible; set => PreviewOutlineView.Visible = value; }
        public bool StatusBarVisible { get => status.Visible; set => status.Visible = value; }
    }

    public class C1PreviewThumbnailView : ListView
    {
        public bool UseImageAsThumbnail { get; set; }
        public Size ThumbnailSize { get; set; } = new Size(96, 128);
    }
}
