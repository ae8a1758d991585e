using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// The Windows MSG structure that TWAIN reads through EventMessage.WindowsMessagePointer,
    /// written from InternalTwainController.PassMessage.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WindowsMsg
    {
        public IntPtr hwnd;
        public int message;
        public IntPtr wParam;
        public IntPtr lParam;
        public int time;
        public int pt_x;
        public int pt_y;
    }
}
