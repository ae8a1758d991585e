/*
 * Sequential layout of the Win32 MINMAXINFO structure. Its five points hold a reserved value, the
 * maximized size and position, and the minimum and maximum tracking sizes.
 */
using System.Runtime.InteropServices;
using Point = Vallalia.Common.Ui.InputMonitor.WinApi.Point;

namespace Vallalia.Common.Ui.Utils
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct Minmaxinfo
    {
        public Point ptReserved;
        public Point ptMaxSize;
        public Point ptMaxPosition;
        public Point ptMinTrackSize;
        public Point ptMaxTrackSize;
    };
}
