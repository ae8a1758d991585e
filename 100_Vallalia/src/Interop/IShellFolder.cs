namespace Vallalia.Interop
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// A shell folder (shobjidl.h), its vtable up to BindToObject, the last member OlePreviewExtractor calls.
	/// </summary>
	[ComImport, Guid("000214E6-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellFolder
	{
		[PreserveSig]
		int ParseDisplayName(IntPtr hwnd, IntPtr bindContext, [MarshalAs(UnmanagedType.LPWStr)] string displayName, IntPtr eaten, out IntPtr pidl, IntPtr attributes);

		[PreserveSig]
		int EnumObjects(IntPtr hwnd, int flags, out IntPtr enumIdList);

		[PreserveSig]
		int BindToObject(IntPtr pidl, IntPtr bindContext, ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object obj);
	}
}
