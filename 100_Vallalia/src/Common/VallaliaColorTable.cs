using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common
{
    /// <summary>
    /// The colours of the Vallalia forms: the tool strip colours (professional renderer) and the
    /// fixed colours of master-data forms and grids, taken from the system colours so that they
    /// follow the user's scheme.
    /// </summary>
    public class VallaliaColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// False on displays with 256 colours or fewer, where gradients and blends are not drawn.
        /// </summary>
        public bool IsHiColor
        {
            get { return Screen.PrimaryScreen == null || Screen.PrimaryScreen.BitsPerPixel > 8; }
        }

        public static Color StammBackColor
        {
            get { return SystemColors.Control; }
        }

        public static Color StammForeColor
        {
            get { return SystemColors.ControlText; }
        }

        public static Color StammHeadlineBackColor
        {
            get { return SystemColors.ActiveCaption; }
        }

        public static Color StammHeadlineForeColor
        {
            get { return SystemColors.ActiveCaptionText; }
        }

        public static Color GridHeaderGradientBegin
        {
            get { return SystemColors.ControlLightLight; }
        }

        public static Color GridHeaderGradientEnd
        {
            get { return SystemColors.Control; }
        }

        public static Color GridHeaderBorder
        {
            get { return SystemColors.ControlDark; }
        }

        public static Color GridEmptyArea
        {
            get { return SystemColors.AppWorkspace; }
        }

        /// <summary>The back colour of every second grid row: the window colour, a little darker.</summary>
        public static Color GridAlternate
        {
            get
            {
                var w = SystemColors.Window;
                return Color.FromArgb(w.R * 95 / 100, w.G * 95 / 100, w.B * 97 / 100);
            }
        }

        public Color FlexGridHeaderGradientBegin
        {
            get { return GridHeaderGradientBegin; }
        }

        /// <summary>The middle of the grid header gradient: half way between its begin and end.</summary>
        public Color FlexGridHeaderGradientMiddle
        {
            get
            {
                Color a = GridHeaderGradientBegin, b = GridHeaderGradientEnd;
                return Color.FromArgb((a.R + b.R) / 2, (a.G + b.G) / 2, (a.B + b.B) / 2);
            }
        }

        public Color FlexGridHeaderGradientEnd
        {
            get { return GridHeaderGradientEnd; }
        }

        /// <summary>A header under the mouse is drawn like a selected tool strip button.</summary>
        public Color FlexGridHeaderHoverGradientBegin
        {
            get { return ButtonSelectedGradientBegin; }
        }

        public Color FlexGridHeaderHoverGradientMiddle
        {
            get { return ButtonSelectedGradientMiddle; }
        }

        public Color FlexGridHeaderHoverGradientEnd
        {
            get { return ButtonSelectedGradientEnd; }
        }

        public Color FlexGridHeaderBorder
        {
            get { return GridHeaderBorder; }
        }

        public Color FlexGridEmptyArea
        {
            get { return GridEmptyArea; }
        }

        public Color FlexGridAlternate
        {
            get { return GridAlternate; }
        }
    }
}
