using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// Meldungen an eine Terminaldienste-Sitzung (wtsapi32).
	/// </summary>
	internal static partial class NativeMethods
	{
		[DllImport("wtsapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool WTSSendMessage(IntPtr server, int sessionId, string title, int titleLength, string message, int messageLength, int style, int timeout, out WTSSendMessageResponse response, [MarshalAs(UnmanagedType.Bool)] bool wait);
	}

	/// <summary>
	/// The answer of WTSSendMessage: the button pressed, or that the message timed out or was not waited for.
	/// </summary>
	internal enum WTSSendMessageResponse
	{
		IDOK = 1,
		IDCANCEL = 2,
		IDABORT = 3,
		IDRETRY = 4,
		IDIGNORE = 5,
		IDYES = 6,
		IDNO = 7,
		IDTIMEOUT = 32000,
		IDASYNC = 32001,
	}
}
