// Stands in for TX Text Control .NET for Windows Forms: TXTextControl.Selection, the selected text of a document
// part and its character format. A Selection made with (start, length) is applied when assigned to a control.
using System.Drawing;

namespace TXTextControl
{
    public class Selection
    {
        /// <summary>The outcome of a dialog about the selection.</summary>
        public enum DialogResult { OK, Cancelled }

        private readonly TextControlCore core;
        private readonly int start, length;

        internal Selection(TextControlCore core) { this.core = core; }

        public Selection(int start, int length)
        {
            this.start = start;
            this.length = length;
        }

        /// <summary>Selects the range of <paramref name="value"/> in this selection's document.</summary>
        internal void Apply(Selection value)
        {
            if (value == null || core == null) return;
            if (value.core == null) core.Box.Select(value.start, value.length);
            else core.Box.Select(value.Start, value.Length);
        }

        public int Start { get => core?.Box.SelectionStart ?? start; set { if (core != null) core.Box.SelectionStart = value; } }
        public int Length { get => core?.Box.SelectionLength ?? length; set { if (core != null) core.Box.SelectionLength = value; } }

        /// <summary>The selected text; setting it replaces the selection.</summary>
        public string Text
        {
            get => core?.Box.SelectedText ?? string.Empty;
            set { if (core != null) core.ReplaceRange(core.Box.SelectionStart, core.Box.SelectionLength, value); }
        }

        private Font Current => core.Box.SelectionFont ?? core.Box.Font;

        private void SetStyle(FontStyle style, bool on)
            => core.Box.SelectionFont = new Font(Current, on ? Current.Style | style : Current.Style & ~style);

        public string FontName { get => Current.Name; set => core.Box.SelectionFont = new Font(value, Current.Size, Current.Style); }

        /// <summary>The font size in twips (a twentieth of a point).</summary>
        public int FontSize { get => (int)(Current.SizeInPoints * 20); set => core.Box.SelectionFont = new Font(Current.FontFamily, value / 20f, Current.Style); }

        public bool Bold { get => Current.Bold; set => SetStyle(FontStyle.Bold, value); }
        public bool Italic { get => Current.Italic; set => SetStyle(FontStyle.Italic, value); }
        public bool Strikeout { get => Current.Strikeout; set => SetStyle(FontStyle.Strikeout, value); }

        /// <summary>Any underline style is shown as a single underline.</summary>
        public FontUnderlineStyle Underline
        {
            get => Current.Underline ? FontUnderlineStyle.Single : FontUnderlineStyle.None;
            set => SetStyle(FontStyle.Underline, value != FontUnderlineStyle.None);
        }

        public Color ForeColor { get => core.Box.SelectionColor; set => core.Box.SelectionColor = value; }
        public Color TextBackColor { get => core.Box.SelectionBackColor; set => core.Box.SelectionBackColor = value; }
        public string FormattingStyle { get; set; } = string.Empty;
        public ParagraphFormat ParagraphFormat { get => core.ParagraphFormat; set => core.ParagraphFormat.CopyFrom(value); }

        public void Load(string data, StringStreamType type)
        {
            if (type == StringStreamType.RichTextFormat && data != null && data.TrimStart().StartsWith("{\\rtf")) core.Box.SelectedRtf = data;
            else core.Box.SelectedText = data ?? string.Empty;
        }

        public void Load(string fileName, StreamType type)
        {
            using (var stream = System.IO.File.OpenRead(fileName))
            using (var reader = new System.IO.StreamReader(stream))
                Load(reader.ReadToEnd(), type == StreamType.PlainText ? StringStreamType.PlainText : StringStreamType.RichTextFormat);
        }

        public void Load(System.IO.Stream stream, StreamType type)
        {
            using (var reader = new System.IO.StreamReader(stream))
                Load(reader.ReadToEnd(), type == StreamType.PlainText ? StringStreamType.PlainText : StringStreamType.RichTextFormat);
        }

        public void Save(System.IO.Stream stream, StreamType type)
        {
            if (PdfText.IsPdf(type))
            {
                PdfText.Write(stream, core.Box.SelectedText);
                return;
            }
            Save(out string text, type == StreamType.PlainText ? StringStreamType.PlainText : StringStreamType.RichTextFormat);
            var bytes = System.Text.Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Load(byte[] data, BinaryStreamType type) => Load(System.Text.Encoding.UTF8.GetString(data), StringStreamType.RichTextFormat);

        public void Save(string fileName, StreamType type)
        {
            if (PdfText.IsPdf(type))
            {
                using (var stream = System.IO.File.Create(fileName)) Save(stream, type);
                return;
            }
            Save(out string text, type == StreamType.PlainText ? StringStreamType.PlainText : StringStreamType.RichTextFormat);
            System.IO.File.WriteAllText(fileName, text);
        }

        public void Save(out byte[] data, BinaryStreamType type)
        {
            Save(out string text, StringStreamType.RichTextFormat);
            data = System.Text.Encoding.UTF8.GetBytes(text);
        }

        public void Save(out string data, StringStreamType type)
            => data = type == StringStreamType.RichTextFormat ? core.Box.SelectedRtf : core.Box.SelectedText;
    }
}
