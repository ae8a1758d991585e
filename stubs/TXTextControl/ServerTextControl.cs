// Stands in for TX Text Control .NET Server: TXTextControl.ServerTextControl, the text control without a window.
// Its document lives in a RichTextBox that is never shown (see TextControlCore).
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TXTextControl
{
    [DesignerCategory("code")]
    public class ServerTextControl : Component, IFormattedText
    {
        private readonly RichTextBox box = new RichTextBox();
        private readonly TextControlCore core;

        public ServerTextControl()
        {
            core = new TextControlCore(box);
            Sections = new SectionCollection(core);
        }

        internal TextControlCore Core => core;

        /// <summary>Prepares the control for use; call it before anything else.</summary>
        public bool Create() => true;

        public string Text { get => box.Text; set => box.Text = value; }
        public Font Font { get => box.Font; set => box.Font = value; }
        public Selection Selection { get => core.Selection; set => core.Selection.Apply(value); }
        public TextFieldCollection TextFields => core.TextFields;
        public DocumentTargetCollection DocumentTargets => core.DocumentTargets;
        public DocumentLinkCollection DocumentLinks => core.DocumentLinks;
        public PageNumberFieldCollection PageNumberFields => core.PageNumberFields;
        public TableCollection Tables => core.Tables;
        public ImageCollection Images => core.Images;
        public TextFrameCollection TextFrames => core.TextFrames;
        public SectionCollection Sections { get; }
        public LineCollection Lines => new LineCollection(core);
        public TextCharCollection TextChars => new TextCharCollection(core);
        public HeaderFooterCollection HeadersAndFooters => Sections.GetItem().HeadersAndFooters;
        public ParagraphFormat ParagraphFormat { get => core.ParagraphFormat; set => core.ParagraphFormat.CopyFrom(value); }

        public InputPosition InputPosition
        {
            get => new InputPosition(core);
            set { if (value != null) box.Select(value.Resolve(core), 0); }
        }

        /// <summary>The printer whose metrics format the document ("Display" for the screen).</summary>
        public string FormattingPrinter { get; set; } = "Display";
        public MeasuringUnit PageUnit { get; set; } = MeasuringUnit.Twips;
        public PageSize PageSize { get => Sections.GetItem().Format.PageSize; set => Sections.GetItem().Format.PageSize = value; }
        public PageMargins PageMargins { get => Sections.GetItem().Format.PageMargins; set => Sections.GetItem().Format.PageMargins = value; }
        public bool Landscape { get => Sections.GetItem().Format.Landscape; set => Sections.GetItem().Format.Landscape = value; }
        public int Pages => GetPages().Count;


        public PageCollection GetPages() => new PageCollection(core, Sections);

        public void Select(int start, int length) => box.Select(start, length);

        public int Find(string text, int start, FindOptions options) => core.Find(text, start, options | FindOptions.NoMessageBox);

        public void Load(string data, StringStreamType type) => core.Load(data, type);
        public void Save(out string data, StringStreamType type) => core.Save(out data, type);
        public void Load(Stream stream, StreamType type) => core.Load(stream, type);
        public void Save(Stream stream, StreamType type) => core.Save(stream, type);
        public void Load(byte[] data, BinaryStreamType type) => core.Load(data, type);
        public void Save(out byte[] data, BinaryStreamType type) => core.Save(out data, type);
        public void Load(string fileName, StreamType type) { using (var s = File.OpenRead(fileName)) core.Load(s, type); }
        public void Save(string fileName, StreamType type) { using (var s = File.Create(fileName)) core.Save(s, type); }
        public void Save(string fileName, StreamType type, SaveSettings settings) => Save(fileName, type);
        public void Save(Stream stream, StreamType type, SaveSettings settings) => Save(stream, type);
        public void Append(string data, StringStreamType type, AppendSettings settings) => core.Append(data, type, settings);
        public void Append(byte[] data, BinaryStreamType type, AppendSettings settings) => core.Append(new MemoryStream(data), StreamType.InternalUnicodeFormat, settings);
        public void Append(string fileName, StreamType type, LoadSettings settings, AppendSettings appendSettings) { using (var s = File.OpenRead(fileName)) core.Append(s, type, appendSettings); }

        public void Print(PrintDocument printDocument) => TextPrinter.Print(core, printDocument);

        protected override void Dispose(bool disposing)
        {
            if (disposing) box.Dispose();
            base.Dispose(disposing);
        }
    }
}
