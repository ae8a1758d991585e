using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>
	/// Funktionen des Desktop Window Managers (dwmapi.dll, ab Windows 7).
	/// </summary>
	static partial class UnsafeNativeMethods
	{
		[DllImport("dwmapi.dll")]
		internal static extern int DwmSetIconicThumbnail(IntPtr hwnd, IntPtr hbitmap, uint flags);

		[DllImport("dwmapi.dll")]
		internal static extern int DwmSetIconicLivePreviewBitmap(IntPtr hwnd, IntPtr hbitmap, ref NativePoint ptClient, uint flags);

		[DllImport("dwmapi.dll")]
		internal static extern int DwmSetWindowAttribute(IntPtr hwnd, DWMWINDOWATTRIBUTE attribute, IntPtr attributeValue, int attributeSize);

		[DllImport("dwmapi.dll")]
		internal static extern int DwmInvalidateIconicBitmaps(IntPtr hwnd);
	}
}
