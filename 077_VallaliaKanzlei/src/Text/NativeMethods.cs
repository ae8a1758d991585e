/*
 * Holds Win32 window-message and mouse-key constants as internal values for this namespace's
 * message handling.
 */
namespace Vallalia.Kanzlei.Text
{
    static class NativeMethods
    {
        // Fields
        internal const int MK_CONTROL = 8;


        internal const int WM_CUT = 0x0300;
        internal const int WM_MOUSEHWHEEL = 0x020A;

        internal const int WM_NCPAINT = 0x0085;
        internal const int WM_PAINT = 0x000F;
        internal const int WM_PASTE = 0x0302;
        internal const int WM_SETFOCUS = 7;
        /// <summary>
        /// 120 is one wheel notch; wheel deltas come in multiples or fractions of it.
        /// </summary>
        internal const int WHEEL_DELTA = 0x0078;
    }
}
