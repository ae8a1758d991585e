namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;

	// RichEdit structures (richedit.h, commctrl.h) of PrintableRichTextBox: printing (EM_FORMATRANGE) and link clicks
	// (EN_LINK, EM_GETTEXTRANGE).

	[StructLayout(LayoutKind.Sequential)]
	internal struct CHARRANGE
	{
		public int cpMin;
		public int cpMax;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct FORMATRANGE
	{
		public IntPtr hdc;
		public IntPtr hdcTarget;
		public RECT rc;
		public RECT rcPage;
		public CHARRANGE chrg;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct NMHDR
	{
		public IntPtr hwndFrom;
		public IntPtr idFrom;
		public int code;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct ENLINK
	{
		public NMHDR nmhdr;
		public int msg;
		public IntPtr wParam;
		public IntPtr lParam;
		public CHARRANGE charrange;
	}

	/// <summary>ENLINK as a 64-bit process receives it, read as raw bytes (the fields lie at 4-byte packed offsets).</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ENLINK64
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 56)]
		public byte[] contents;
	}

	/// <summary>A class, so SendMessage passes a pointer to it.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal sealed class TEXTRANGE
	{
		public CHARRANGE chrg;
		public IntPtr lpstrText;
	}

	internal static partial class NativeMethods
	{
		/// <summary>WM_NOTIFY reflected back to the control (WM_REFLECT + WM_NOTIFY).</summary>
		internal const int WM_REFLECT_NOTIFY = 0x2000 + 0x004E;

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, [In, Out] TEXTRANGE lParam);
	}
}
