/*
 * Holds Win32 window-message codes and flags for focus, clipboard, mouse wheel, mouse click and
 * painting messages.
 */
namespace Vallalia.Kanzlei.Text.Tx20
{
    internal static class NativeMethods
    {
        internal const int WM_MOUSEHWHEEL = 0x20A;
        internal const int WHEEL_DELTA = 120; // Value for rolling one detent
        internal const int WM_SETFOCUS = 0x0007;
        internal const int WM_KILLFOCUS = 0x0008;

        internal const int WM_PASTE = 0x0302;
        internal const int WM_CUT = 0x0300;

        internal const int WM_LBUTTONDOWN = 0x201;
        /// <summary>
        /// Bit set in a mouse message's wParam while the Ctrl key is down; test it with a bitwise
        /// AND.
        /// </summary>
        internal const int MK_CONTROL = 0x0008;

        internal const int WM_PAINT = 0x000F;
        internal const int WM_NCPAINT = 0x0085;
    }
}
