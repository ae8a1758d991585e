// Stands in for TX Text Control .NET for Windows Forms: TXTextControl.TextField, a named field over a stretch of
// the document's text. Its text is kept here and written into the document it belongs to.
using System.Drawing;

namespace TXTextControl
{
    public class TextField
    {
        private string text = string.Empty;

        public TextField() { }

        public TextField(string text) { this.text = text ?? string.Empty; }

        /// <summary>The document the field was added to, or null.</summary>
        internal TextControlCore Owner { get; set; }

        public string Name { get; set; } = string.Empty;
        public int ID { get; set; }
        public bool Editable { get; set; } = true;
        public bool Deleteable { get; set; } = true;
        public bool ShowActivated { get; set; }
        public bool DoubledInputPosition { get; set; }
        public bool IsSpellCheckingEnabled { get; set; } = true;

        /// <summary>Character index of the field's first character in the document (0-based).</summary>
        public int Start { get; internal set; }

        public int Length => text.Length;

        /// <summary>Where the field's first character is shown in its control (empty when not in a shown document).</summary>
        public Rectangle Bounds
        {
            get
            {
                if (Owner == null || !Owner.Box.IsHandleCreated) return Rectangle.Empty;
                var p = Owner.Box.GetPositionFromCharIndex(Start);
                return new Rectangle(p, new Size(0, Owner.Box.Font.Height));
            }
        }

        public string Text
        {
            get => text;
            set
            {
                value = value ?? string.Empty;
                // The later fields are moved and the field takes its new length before the document changes, so that
                // the control, which drops fields lying past the new text's end, finds every field where it now is.
                string old = text;
                Owner?.Shift(this, value.Length - old.Length);
                text = value;
                Owner?.ReplaceRange(Start, old.Length, value);
            }
        }

        /// <summary>Scrolls the field into view and puts the input position at its start.</summary>
        public bool ScrollTo()
        {
            if (Owner == null) return false;
            Owner.Box.Select(Start, 0);
            Owner.Box.ScrollToCaret();
            return true;
        }
    }
}
