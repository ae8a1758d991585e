// Stands in for TX Text Control .NET for Windows Forms: TXTextControl.Selection, the selected text of a control
// and its character format.
using System.Drawing;

namespace TXTextControl
{
    public class Selection
    {
        private readonly TextControlCore core;

        internal Selection(TextControlCore core) { this.core = core; }

        public int Start { get => core.Box.SelectionStart; set => core.Box.SelectionStart = value; }
        public int Length { get => core.Box.SelectionLength; set => core.Box.SelectionLength = value; }

        /// <summary>The selected text; setting it replaces the selection.</summary>
        public string Text { get => core.Box.SelectedText; set => core.Box.SelectedText = value ?? string.Empty; }

        private Font Current => core.Box.SelectionFont ?? core.Box.Font;

        private void SetStyle(FontStyle style, bool on)
            => core.Box.SelectionFont = new Font(Current, on ? Current.Style | style : Current.Style & ~style);

        public string FontName { get => Current.Name; set => core.Box.SelectionFont = new Font(value, Current.Size, Current.Style); }

        /// <summary>The font size in twips (a twentieth of a point).</summary>
        public int FontSize { get => (int)(Current.SizeInPoints * 20); set => core.Box.SelectionFont = new Font(Current.FontFamily, value / 20f, Current.Style); }

        public bool Bold { get => Current.Bold; set => SetStyle(FontStyle.Bold, value); }
        public bool Italic { get => Current.Italic; set => SetStyle(FontStyle.Italic, value); }
        public bool Strikeout { get => Current.Strikeout; set => SetStyle(FontStyle.Strikeout, value); }

        public void Load(string data, StringStreamType type)
        {
            if (type == StringStreamType.RichTextFormat) core.Box.SelectedRtf = data;
            else core.Box.SelectedText = data ?? string.Empty;
        }

        public void Save(out string data, StringStreamType type)
            => data = type == StringStreamType.RichTextFormat ? core.Box.SelectedRtf : core.Box.SelectedText;
    }
}
