// Stands in for TX Text Control .NET for Windows Forms: TXTextControl.TextField, a named field over a stretch of
// the document's text. Its text is kept here and written into the control it belongs to.
namespace TXTextControl
{
    public class TextField
    {
        private string text = string.Empty;

        public TextField() { }

        public TextField(string text) { this.text = text ?? string.Empty; }

        /// <summary>The control the field was added to, or null.</summary>
        internal TextControlCore Owner { get; set; }

        public string Name { get; set; } = string.Empty;
        public int ID { get; set; }
        public bool Editable { get; set; } = true;
        public bool Deleteable { get; set; } = true;
        public bool ShowActivated { get; set; }

        /// <summary>Character index of the field's first character in the document (0-based).</summary>
        public int Start { get; internal set; }

        public int Length => text.Length;

        public string Text
        {
            get => text;
            set
            {
                value = value ?? string.Empty;
                Owner?.ReplaceRange(Start, text.Length, value);
                Owner?.Shift(this, value.Length - text.Length);
                text = value;
            }
        }
    }
}
