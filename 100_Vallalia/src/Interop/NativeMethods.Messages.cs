using System;
using System.Runtime.InteropServices;
using System.Text;
using Vallalia.Win32.NativeTypes;

namespace Vallalia.Interop
{
	/// <summary>
	/// Registered window messages and sending messages between processes (user32).
	/// </summary>
	internal static partial class NativeMethods
	{
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int RegisterWindowMessage(string message);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsWindow(HandleRef hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr SendMessageTimeout(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam, SendMessageTimeoutFlags flags, int timeout, out IntPtr result);

		[DllImport("user32.dll")]
		internal static extern int GetWindowThreadProcessId(IntPtr hWnd, IntPtr processId);

		/// <summary>
		/// The title of a window, empty if it has none or is gone.
		/// </summary>
		internal static string GetWindowText(IntPtr hWnd)
		{
			var h = new HandleRef(null, hWnd);
			var text = new StringBuilder(GetWindowTextLength(h) + 1);
			GetWindowText(h, text, text.Capacity);
			return text.ToString();
		}
	}
}
