using System.Drawing;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain.Dials
{
    /// <summary>
    /// TW_FRAME: a scan area in the units of ICAP_UNITS (left, top, right, bottom).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class TW_FRAME
    {
        public TW_FIX32 Left;
        public TW_FIX32 Top;
        public TW_FIX32 Right;
        public TW_FIX32 Bottom;

        public TW_FRAME()
        {
        }

        public TW_FRAME(RectangleF frame)
        {
            Left = new TW_FIX32(frame.Left);
            Top = new TW_FIX32(frame.Top);
            Right = new TW_FIX32(frame.Right);
            Bottom = new TW_FIX32(frame.Bottom);
        }
    }
}
