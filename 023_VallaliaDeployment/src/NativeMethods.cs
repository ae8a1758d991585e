/*
 * P/Invoke declarations for user32 functions that walk top-level windows and read each one's text,
 * class name, owning process, visibility and owner. HandleRef keeps the wrapper object that owns a
 * handle alive for the length of the call. EnumWindows calls the delegate once per top-level
 * window until the delegate returns false.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Vallalia.Deployment
{
    internal static class NativeMethods
    {
        /// <summary>
        /// The delegate instance passed to EnumWindows must stay referenced until that call
        /// returns.
        /// </summary>
        internal delegate bool EnumThreadWindowsCallback(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool EnumWindows(EnumThreadWindowsCallback callback, IntPtr extraData);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern int GetWindowTextLength(HandleRef hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetWindowText(HandleRef hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// The return value is the id of the thread that created the window; the process id comes
        /// back through the out parameter.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern bool IsWindowVisible(HandleRef hWnd);

        /// <summary>
        /// The uCmd value that makes GetWindow return the window's owner; zero comes back when the
        /// window has no owner.
        /// </summary>
        internal const int GW_OWNER = 4;

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr GetWindow(HandleRef hWnd, int uCmd);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern int GetClassName(HandleRef hwnd, StringBuilder lpClassName, int nMaxCount);
    }
}
