/*
 * Wraps a raw 32-bit window handle as an IWin32Window for WinForms calls that expect an owner
 * window.
 */
using System;
using System.Windows.Forms;

namespace Vallalia.DirectCopy
{
    class WinHandle : IWin32Window
    {
        private IntPtr hWnd;

        public WinHandle(Int32 hWnd)
        {
            this.hWnd = new IntPtr(hWnd);
        }

        public IntPtr Handle
        {
            get { return hWnd; }

        }
    }
}
