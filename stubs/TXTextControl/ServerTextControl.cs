// Stands in for TX Text Control .NET Server: TXTextControl.ServerTextControl, the text control without a window.
// Its document lives in a RichTextBox that is never shown.
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace TXTextControl
{
    [DesignerCategory("code")]
    public class ServerTextControl : Component
    {
        private readonly RichTextBox box = new RichTextBox();
        private readonly TextControlCore core;

        public ServerTextControl()
        {
            core = new TextControlCore(box);
            Selection = new Selection(core);
        }

        /// <summary>Prepares the control for use; call it before anything else.</summary>
        public bool Create() => true;

        public string Text { get => box.Text; set => box.Text = value; }
        public Selection Selection { get; }
        public TextFieldCollection TextFields => core.TextFields;

        /// <summary>The printer whose metrics format the document ("Display" for the screen).</summary>
        public string FormattingPrinter { get; set; } = "Display";
        public MeasuringUnit PageUnit { get; set; } = MeasuringUnit.Twips;
        public PageSize PageSize { get; set; } = new PageSize(11906, 16838);

        public int Find(string text, int start, FindOptions options) => core.Find(text, start, options | FindOptions.NoMessageBox);

        public void Load(string data, StringStreamType type) => core.Load(data, type);
        public void Save(out string data, StringStreamType type) => core.Save(out data, type);
        public void Load(Stream stream, StreamType type) => core.Load(stream, type);
        public void Save(Stream stream, StreamType type) => core.Save(stream, type);

        protected override void Dispose(bool disposing)
        {
            if (disposing) box.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A page size in the control's PageUnit.</summary>
    public class PageSize
    {
        public PageSize(float width, float height) { Width = width; Height = height; }

        public float Width { get; set; }
        public float Height { get; set; }
    }
}
