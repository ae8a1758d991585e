/*
 * Stores a report font as plain family name, size and style so that it can be serialized, and
 * builds a GDI+ Font from it only when needed, shifted by a size offset.
 */
using System;
using System.Drawing;

namespace Vallalia.Bilanz.Auswertung2
{
    [Serializable]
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
 
        public string FamilyName
        {
            get { return familyName; }
            set { familyName = value; }
        }

        public float Size
        {
            get { return size; }
            set { size = value; }
        }

        public FontStyle FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }


        /// <summary>
        /// The size is in points, so size 10 with offset 2 gives a 12-point font; each call creates
        /// a new Font owned by the caller, and a result size of zero or below makes the Font
        /// constructor throw.
        /// </summary>
        internal static Font FromStyle(AuswertungPositionStyle style, int offset)
        {
            return new Font(style.FamilyName, style.Size + offset, style.FontStyle);
        }
    }
}
