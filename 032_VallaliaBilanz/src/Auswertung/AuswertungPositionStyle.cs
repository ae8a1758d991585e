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

        internal static Font FromStyle(AuswertungPositionStyle style, int offset)
        {
            return new Font(style.FamilyName, style.Size + offset, style.FontStyle);
        }
    }
}
