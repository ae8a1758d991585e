/*
 * Holds the font family, size and style for one kind of text in an evaluation position, and turns
 * them into a System.Drawing Font on demand. FromStyle adds a size offset on every call, so the
 * stored size stays the base size, and the caller owns and must dispose the returned Font.
 */
using System;
using System.Drawing;

namespace Vallalia.Bilanz.Auswertung
{
    [Serializable()]
    public class AuswertungPositionStyle
    {
        private string familyName;
        private float size;
        private FontStyle fontStyle;

        public AuswertungPositionStyle(string familyName, float size, FontStyle fontStyle)
        {
            this.familyName = familyName;
            this.size = size;
            this.fontStyle = fontStyle;
        }

        /// <summary>
        /// From a stored outline font; PositionFontStyle numbers Underline and Strikeout the other way round.
        /// </summary>
        public AuswertungPositionStyle(string familyName, float size, Vallalia.Stamm.Gliederungen.PositionFontStyle style)
            : this(familyName, size, FontStyle.Regular)
        {
            // Starts from Regular and ORs in one FontStyle flag for each of the four
            // PositionFontStyle flags, matched by name. For example, Bold plus Underline gives
            // FontStyle.Bold | FontStyle.Underline; any other bits in style are ignored.
            if ((style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Bold) != 0) this.fontStyle |= FontStyle.Bold;
            if ((style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Italic) != 0) this.fontStyle |= FontStyle.Italic;
            if ((style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Underline) != 0) this.fontStyle |= FontStyle.Underline;
            if ((style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Strikeout) != 0) this.fontStyle |= FontStyle.Strikeout;
        }

        public string FamilyName
        {
            get { return this.familyName; }
            set { this.familyName = value; }
        }

        public float Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        public FontStyle FontStyle
        {
            get { return this.fontStyle; }
            set { this.fontStyle = value; }
        }

        /// <summary>
        /// The size is in points, the Font constructor's default unit. Example: Size 8 with offset
        /// 2 yields a 10-point font. A null style throws before any Font is created.
        /// </summary>
        internal static Font FromStyle(AuswertungPositionStyle style, int offset)
        {
            return new Font(style.FamilyName, style.Size + offset, style.FontStyle);
        }
    }
}
