/*
 * Win32 message identifiers for mouse and keyboard input. The mouse messages occupy 0x0200 through
 * 0x020D. The key messages are 0x0100, 0x0101, 0x0104 and 0x0105, where the Sys variants are sent
 * for system keys or key strokes made with Alt held down.
 */
namespace Vallalia.Common.Ui.InputMonitor.WinApi
{
    internal static class Messages
    {
        public const int WmMousemove = 0x0200;
        public const int WmLbuttondown = 0x0201;
        public const int WmRbuttondown = 0x0204;
        public const int WmMbuttondown = 0x0207;
        public const int WmLbuttonup = 0x0202;
        public const int WmRbuttonup = 0x0205;
        public const int WmMbuttonup = 0x0208;
        public const int WmLbuttondblclk = 0x0203;
        public const int WmRbuttondblclk = 0x0206;
        public const int WmMbuttondblclk = 0x0209;
        public const int WmMousewheel = 0x020A;
        public const int WmXbuttondown = 0x020B;
        public const int WmXbuttonup = 0x020C;
        public const int WmXbuttondblclk = 0x020D;
        /// <summary>
        /// The keyboard messages form their own block below the mouse range, so a single message
        /// value never matches both groups.
        /// </summary>
        public const int WmKeydown = 0x0100;
        public const int WmKeyup = 0x0101;
        public const int WmSyskeydown = 0x0104;
        public const int WmSyskeyup = 0x0105;
    }
}
