/*
 * Lets a handler supply a Font, which stays null unless set.
 */
using System;
using System.Drawing;

namespace Vallalia.Beratung
{
    [Serializable()]
    public class FontNeededEventArgs : EventArgs
    {
        Font font;

        public FontNeededEventArgs()
        {
        }

        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        /// <summary>
        /// Builds a new 10-point Arial Font on every access, so each caller owns its own instance
        /// and should dispose it.
        /// </summary>
        public static Font DefaultFont
        {
            get { return new System.Drawing.Font("Arial", 10f); }
        }
    }
}
