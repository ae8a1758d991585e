/*
 * Imports the user32 function that returns the system double-click interval in milliseconds.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Common.Ui.InputMonitor.WinApi
{
    internal static class Mouse
    {
        [DllImport("user32")]
        internal static extern int GetDoubleClickTime();
    }
}
