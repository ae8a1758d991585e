namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.Win32.SafeHandles;
	using ComTypes = System.Runtime.InteropServices.ComTypes;

	/// <summary>
	/// OLE clipboard, HGLOBAL memory and structured storage calls of ClipboardHelper and FileDescriptorGroup.
	/// </summary>
	internal static partial class NativeMethods
	{
		internal const int S_OK = 0;
		internal const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
		internal const int DV_E_FORMATETC = unchecked((int)0x80040064);
		internal const int DV_E_LINDEX = unchecked((int)0x80040068);
		internal const int DV_E_TYMED = unchecked((int)0x80040069);

		[DllImport("ole32.dll")]
		internal static extern int OleSetClipboard(ComTypes.IDataObject dataObject);

		[DllImport("ole32.dll")]
		internal static extern int OleIsCurrentClipboard(ComTypes.IDataObject dataObject);

		[DllImport("ole32.dll")]
		internal static extern void ReleaseStgMedium(ref ComTypes.STGMEDIUM medium);

		[DllImport("ole32.dll", PreserveSig = false)]
		internal static extern ComTypes.IStream CreateStreamOnHGlobal(IntPtr hGlobal, [MarshalAs(UnmanagedType.Bool)] bool deleteOnRelease);

		[DllImport("ole32.dll", CharSet = CharSet.Unicode)]
		internal static extern int StgCreateStorageEx(string name, STGMFlags mode, STGFMT format, int attributes, IntPtr options, IntPtr securityDescriptor, ref Guid riid, out IStorage storage);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr GlobalAlloc(int flags, int bytes);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr GlobalFree(HandleRef hMem);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern IntPtr GlobalLock(HandleRef hMem);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GlobalUnlock(HandleRef hMem);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool WriteFile(SafeFileHandle file, IntPtr buffer, int bytesToWrite, out int bytesWritten, IntPtr overlapped);
	}
}
