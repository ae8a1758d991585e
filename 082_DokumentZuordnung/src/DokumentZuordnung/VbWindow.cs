/*
 * Wraps a raw 32-bit window handle from a COM caller as an IWin32Window so it can act as the owner
 * of WinForms windows.
 */
using System;

namespace DokumentZuordnung
{
    internal class VbWindow : System.Windows.Forms.IWin32Window
    {
        private IntPtr handle;

        internal VbWindow(int hwnd)
        {
            this.handle = new System.IntPtr(hwnd);
        }

        IntPtr System.Windows.Forms.IWin32Window.Handle
        {
            get
            {
                return handle;
            }
        }
    }
}
