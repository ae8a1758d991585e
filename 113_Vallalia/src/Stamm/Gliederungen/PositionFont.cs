/*
 * Describes a font by family name, point size and PositionFontStyle, with the style either given
 * directly or translated from a System.Drawing FontStyle. Size and Style are fixed at
 * construction, and only FamilyName can change afterwards.
 */
using System;
using System.Drawing;
namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Ein Objekt einer Schriftart.
    /// </summary>
    [Serializable]
    public class PositionFont
    {
        private string familyName;
        public string FamilyName
        {
            get { return familyName; }
            set { familyName = value; }
        }

        private readonly float size;
        public float Size
        {
            get { return size; }
        }

        private readonly PositionFontStyle style;
        public PositionFontStyle Style
        {
            get { return style; }
        }

        public PositionFont(string familyName, float size, PositionFontStyle style)
        {
            this.familyName = familyName;
            this.size = size;
            this.style = style;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PositionFont(string familyName, float size, FontStyle style)
        {
            this.familyName = familyName;
            this.size = size;
            // Starts from Regular and ORs in each matching flag found by the loop below.
            this.style = PositionFontStyle.Regular;

            // Enum.GetValues yields each defined FontStyle member, so a combined input is split
            // into single flags; e.g. Bold | Underline sets PositionFontStyle.Bold and Underline.
            foreach (FontStyle fs in Enum.GetValues(typeof(FontStyle)))
            {
                // Regular is zero, so masking with it never tests anything and it is skipped.
                if (fs != FontStyle.Regular && (style & fs) != 0)
                {
                    switch (fs)
                    {
                        case FontStyle.Bold | FontStyle.Italic:
                            break;
                        case FontStyle.Bold:
                            this.style |= PositionFontStyle.Bold;
                            break;
                        case FontStyle.Italic:
                            this.style |= PositionFontStyle.Italic;
                            break;
                        case FontStyle.Underline:
                            this.style |= PositionFontStyle.Underline;
                            break;
                        case FontStyle.Strikeout:
                            this.style |= PositionFontStyle.Strikeout;
                            break;
                    }
                }
            }
        }
    }
}
