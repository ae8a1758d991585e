using System.Drawing;

namespace Vallalia.StammdatenUI
{
    /// <summary>
    /// Images of the master data controls. The first commit holds no image files for this folder:
    /// each is a blank placeholder of the size the controls expect (16 px tool images).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap zoomHS;

        /// <summary>Search (magnifier) image of the search buttons.</summary>
        internal static Bitmap ZoomHS
        {
            get { return zoomHS ?? (zoomHS = new Bitmap(16, 16)); }
        }

        private static Bitmap rechenzeileImage, textzeileImage, leerzeileImage;

        /// <summary>Icon of a BWA calculation line (text ID assignment).</summary>
        internal static Bitmap rechenzeile
        {
            get { return rechenzeileImage ?? (rechenzeileImage = new Bitmap(16, 16)); }
        }

        /// <summary>Icon of a BWA text line (text ID assignment).</summary>
        internal static Bitmap textzeile
        {
            get { return textzeileImage ?? (textzeileImage = new Bitmap(16, 16)); }
        }

        /// <summary>Icon of a BWA empty line (text ID assignment).</summary>
        internal static Bitmap leerzeile
        {
            get { return leerzeileImage ?? (leerzeileImage = new Bitmap(16, 16)); }
        }
    }
}
