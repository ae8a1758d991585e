using System;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// Key of the measured letter sizes (GetLetterSize): font name, size, style and letter.
        /// Written from its callers (not in the first commit).
        /// </summary>
        private struct FontKey : IEquatable<FontKey>
        {
            private readonly string fontName;
            private readonly float fontSize;
            private readonly FontStyle fontStyle;
            private readonly char letter;

            public FontKey(string fontName, float fontSize, FontStyle fontStyle, char letter)
            {
                this.fontName = fontName;
                this.fontSize = fontSize;
                this.fontStyle = fontStyle;
                this.letter = letter;
            }

            public bool Equals(FontKey other)
            {
                return fontSize == other.fontSize && fontStyle == other.fontStyle && letter == other.letter
                    && string.Equals(fontName, other.fontName, StringComparison.Ordinal);
            }

            public override bool Equals(object obj)
            {
                return obj is FontKey && Equals((FontKey)obj);
            }

            public override int GetHashCode()
            {
                return ((fontName == null ? 0 : fontName.GetHashCode()) * 397 ^ fontSize.GetHashCode()) * 397 ^ ((int)fontStyle << 16 | letter);
            }
        }
    }
}
