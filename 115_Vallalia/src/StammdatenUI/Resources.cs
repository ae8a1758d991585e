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
    }
}
