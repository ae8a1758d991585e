using System.Runtime.InteropServices;

namespace Vallalia.Common.Ui.InputMonitor.WinApi
{
    /// <summary>
    /// The native POINT record: screen coordinates in pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Point
    {
        public int X;
        public int Y;
    }
}
