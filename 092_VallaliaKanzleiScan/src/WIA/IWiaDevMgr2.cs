using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.WIA
{
	/// <summary>
	/// The WIA 2 device manager (its class is created from CLSID B6C292BC-...). Calls go by position
	/// in the COM table, so the slots before GetImageDlg stay declared in their order.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("79C07CF1-CBDD-41ee-8EC3-F00080CADA7A")]
	internal interface IWiaDevMgr2
	{
		[PreserveSig] int EnumDeviceInfo(int lFlags, out IntPtr ppIEnum);

		[PreserveSig] int CreateDevice(int lFlags, [MarshalAs(UnmanagedType.BStr)] string bstrDeviceID, out IntPtr ppWiaItem2Root);

		[PreserveSig] int SelectDeviceDlg(IntPtr hwndParent, int lDeviceType, int lFlags, [MarshalAs(UnmanagedType.BStr)] ref string pbstrDeviceID, out IntPtr ppItemRoot);

		[PreserveSig] int SelectDeviceDlgID(IntPtr hwndParent, int lDeviceType, int lFlags, [MarshalAs(UnmanagedType.BStr)] out string pbstrDeviceID);

		[PreserveSig] int RegisterEventCallbackInterface(int lFlags, [MarshalAs(UnmanagedType.BStr)] string bstrDeviceID, ref Guid pEventGUID, IntPtr pIWiaEventCallback, out IntPtr pEventObject);

		[PreserveSig] int RegisterEventCallbackProgram(int lFlags, [MarshalAs(UnmanagedType.BStr)] string bstrDeviceID, ref Guid pEventGUID, [MarshalAs(UnmanagedType.BStr)] string bstrFullAppName, [MarshalAs(UnmanagedType.BStr)] string bstrCommandLineArg, [MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.BStr)] string bstrDescription, [MarshalAs(UnmanagedType.BStr)] string bstrIcon);

		[PreserveSig] int RegisterEventCallbackCLSID(int lFlags, [MarshalAs(UnmanagedType.BStr)] string bstrDeviceID, ref Guid pEventGUID, ref Guid pClsID, [MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.BStr)] string bstrDescription, [MarshalAs(UnmanagedType.BStr)] string bstrIcon);

		/// <summary>
		/// Shows the device's scan dialog; the pages are saved as files in the folder and come back
		/// as an array of BSTR paths (plNumFiles, ppbstrFilePaths), which the caller frees.
		/// </summary>
		IWiaItem2 GetImageDlg(int lFlags, [MarshalAs(UnmanagedType.BStr)] string bstrDeviceID, IntPtr hwndParent, [MarshalAs(UnmanagedType.BStr)] string bstrFolderName, [MarshalAs(UnmanagedType.BStr)] string bstrFilename, ref int plNumFiles, out IntPtr ppbstrFilePaths);
	}
}
