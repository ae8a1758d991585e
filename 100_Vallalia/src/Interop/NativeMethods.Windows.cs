using System;
using System.Runtime.InteropServices;
using Vallalia.Win32;

namespace Vallalia.Interop
{
	/// <summary>
	/// Fensterfunktionen der Win32-API (user32.dll, gdi32.dll).
	/// </summary>
	internal static partial class NativeMethods
	{
		internal static readonly HandleRef HWND_TOPMOST = new HandleRef(null, new IntPtr(-1));
		internal static readonly HandleRef HWND_NOTOPMOST = new HandleRef(null, new IntPtr(-2));

		internal const int SWP_NOSIZE = 0x0001;
		internal const int SWP_NOMOVE = 0x0002;
		internal const int SWP_NOACTIVATE = 0x0010;

		[StructLayout(LayoutKind.Sequential)]
		internal struct WINDOWPLACEMENT
		{
			public int length;
			public int flags;
			public int showCmd;
			public int ptMinPosition_x;
			public int ptMinPosition_y;
			public int ptMaxPosition_x;
			public int ptMaxPosition_y;
			public int rcNormalPosition_left;
			public int rcNormalPosition_top;
			public int rcNormalPosition_right;
			public int rcNormalPosition_bottom;
		}

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetWindowPos(HandleRef hWnd, HandleRef hWndInsertAfter, int x, int y, int cx, int cy, int flags);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool ShowWindow(HandleRef hWnd, int nCmdShow);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool AnimateWindow(HandleRef hWnd, int dwTime, AnimateWindowFlags dwFlags);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetWindowPlacement(HandleRef hWnd, ref WINDOWPLACEMENT lpwndpl);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool DeleteObject(IntPtr hObject);
	}
}
