using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vallalia.Interop
{
	/// <summary>
	/// Fensterfunktionen, die UserAgent, VbWindow und UserLoginDialog aufrufen (aus den Aufrufern geschrieben).
	/// </summary>
	internal static partial class NativeMethods
	{
		[DllImport("user32.dll")]
		internal static extern IntPtr GetActiveWindow();

		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		internal static extern int GetWindowThreadProcessId(IntPtr hWnd, out int processId);

		[DllImport("kernel32.dll")]
		internal static extern int GetCurrentProcessId();

		[DllImport("kernel32.dll")]
		internal static extern int GetCurrentThreadId();

		[DllImport("user32.dll")]
		internal static extern void PostQuitMessage(int exitCode);

		/// <summary>
		/// Ohne Besitzerfenster erscheint ein Dialog in der Taskleiste und mittig auf dem Bildschirm,
		/// sonst mittig über dem Besitzer.
		/// </summary>
		internal static void CheckOwner(IWin32Window parent, out bool showInTaskbar, out FormStartPosition startPosition)
		{
			showInTaskbar = parent == null;
			startPosition = parent == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
		}
	}
}
