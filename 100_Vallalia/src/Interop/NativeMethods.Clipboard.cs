using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// The clipboard viewer chain and message-only windows (user32).
	/// </summary>
	internal static partial class NativeMethods
	{
		/// <summary>The parent that makes a window message-only.</summary>
		internal static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr SetClipboardViewer(HandleRef hWndNewViewer);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool ChangeClipboardChain(HandleRef hWndRemove, IntPtr hWndNewNext);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
