// Stands in for TX Text Control .NET for Windows Forms: TXTextControl.TextControl, the word-processing control.
// This stand-in is a WinForms RichTextBox (it draws what that control draws) with the text fields, selection,
// search and loading/saving of the real control's interface.
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TXTextControl
{
    [DesignerCategory("code")]
    public class TextControl : RichTextBox
    {
        private readonly TextControlCore core;
        private EditMode editMode = EditMode.Edit;

        public TextControl()
        {
            core = new TextControlCore(this);
            Selection = new Selection(core);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selection Selection { get; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextFieldCollection TextFields => core.TextFields;

        public EditMode EditMode
        {
            get => editMode;
            set { editMode = value; ReadOnly = value != EditMode.Edit; }
        }

        public ViewMode ViewMode { get; set; } = ViewMode.PageView;

        /// <summary>The scroll position of the document in the control.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLocation
        {
            get => GetPositionFromCharIndex(0) is Point p ? new Point(-p.X, -p.Y) : Point.Empty;
            set
            {
                int index = GetCharIndexFromPosition(new Point(0, value.Y - ScrollLocation.Y));
                if (index >= 0) { int keep = SelectionStart, keepLength = SelectionLength; Select(index, 0); ScrollToCaret(); Select(keep, keepLength); }
            }
        }

        public int Find(string text, int start, FindOptions options) => core.Find(text, start, options);

        public void Load(string data, StringStreamType type) => core.Load(data, type);

        public void Save(out string data, StringStreamType type) => core.Save(out data, type);

        public void Load(Stream stream, StreamType type) => core.Load(stream, type);

        public void Save(Stream stream, StreamType type) => core.Save(stream, type);

        public void Load(string fileName, StreamType type)
        {
            using (var stream = File.OpenRead(fileName)) core.Load(stream, type);
        }

        public void Save(string fileName, StreamType type)
        {
            using (var stream = File.Create(fileName)) core.Save(stream, type);
        }
    }
}
