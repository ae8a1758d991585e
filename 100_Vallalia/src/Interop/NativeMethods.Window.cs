using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Vallalia.Interop
{
	/// <summary>
	/// Fenstertext, Fensterzustand, Speicher und Bibliotheken (user32, kernel32).
	/// </summary>
	internal static partial class NativeMethods
	{
		internal enum ShowWindowCommands
		{
			Hide = 0,
			Normal = 1,
			ShowMinimized = 2,
			Maximize = 3,
			ShowNoActivate = 4,
			Show = 5,
			Minimize = 6,
			ShowMinNoActive = 7,
			ShowNA = 8,
			Restore = 9,
			ShowDefault = 10,
			ForceMinimize = 11
		}

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool ShowWindow(IntPtr hWnd, ShowWindowCommands nCmdShow);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int GetWindowTextLength(HandleRef hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int GetWindowText(HandleRef hWnd, StringBuilder text, int maxCount);

		/// <summary>
		/// Liest den Fenstertext in einen nicht verwalteten Puffer (UTF-16), ohne eine verwaltete Zeichenfolge zu erzeugen.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int GetWindowText(HandleRef hWnd, IntPtr buffer, int maxCount);

		/// <summary>
		/// Setzt den Fenstertext aus einem nicht verwalteten Puffer (UTF-16, mit 0 abgeschlossen).
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetWindowText(HandleRef hWnd, IntPtr text);

		[DllImport("kernel32.dll", EntryPoint = "RtlZeroMemory")]
		internal static extern void ZeroMemory(IntPtr destination, uint length);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr LoadLibrary(string fileName);
	}
}
