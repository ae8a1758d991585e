/*
 * Hook procedure signature: an int code, an int wParam and an IntPtr lParam pointing to native
 * data, returning an int.
 */
using System;

namespace Vallalia.Common.Ui.InputMonitor.WinApi
{
    public delegate int HookCallback(int nCode, int wParam, IntPtr lParam);
}
