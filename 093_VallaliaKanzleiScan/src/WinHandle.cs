/*
 * Wraps a raw window handle given as an int in IWin32Window, so it can be passed as an owner
 * window.
 */
using System;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan {
    internal class WinHandle : IWin32Window {

        private IntPtr hWnd = IntPtr.Zero;

        public WinHandle(int hWnd) {
            this.hWnd = new IntPtr(hWnd);
        }

        public IntPtr Handle {
            get {
                return this.hWnd;
            }
        }
    }
}
