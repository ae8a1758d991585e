/*
 * Declares the WIA 2.0 item interface through which a device, its folders and its image items are
 * created, enumerated, looked up and sent device commands. The interface is imported with IUnknown
 * layout, so each method is bound to a vtable slot by its position; members must stay in this
 * order. Methods without PreserveSig turn a failing HRESULT into an exception and return the last
 * out value.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.WIA
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("6CBA0075-1287-407d-9B77-CF0E030435CC")]
	internal interface IWiaItem2
	{
		IWiaItem2 CreateChildItem([In] int lFlags, [In] int lCreationFlags, [In][MarshalAs(UnmanagedType.BStr)] string bstrItemName);

		void DeleteItem([In] int lFlags);

		IEnumWiaItem2 EnumChildItems(IntPtr pCategoryGUID);

		[return: MarshalAs(UnmanagedType.Interface)]
		IWiaItem2 FindItemByName([In] int lFlags, [In][MarshalAs(UnmanagedType.BStr)] string strFullItemName);

		Guid GetItemCategory();

		[return: MarshalAs(UnmanagedType.I4)]
		WiaItemType GetItemType();

		/// <summary>
		/// PreserveSig makes the raw HRESULT the int result, so the caller must check it rather
		/// than catch an exception.
		/// </summary>
		[PreserveSig]
		[Obsolete("FALSCH!!!")]
		int DeviceDlg([In] int lFlags, [In] IntPtr hwndParent, [In][MarshalAs(UnmanagedType.BStr)] string bstrFoldername, [In][MarshalAs(UnmanagedType.BStr)] string bstrFilename, ref int plNumFiles, out IntPtr ppbstrFilePaths, [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] IWiaItem2[] ppIWiaItem2);

		[return: MarshalAs(UnmanagedType.Interface)]
		IWiaItem2 DeviceCommand([In] int lFlags, [In] ref Guid cmdGuid);

		[return: MarshalAs(UnmanagedType.Interface)]
		object EnumDeviceCapabilities([In] int lFlags);

		bool CheckExtension(int lFlags, [MarshalAs(UnmanagedType.BStr)] string bstrName, ref Guid riidExtensionInterface);

		[return: MarshalAs(UnmanagedType.Interface)]
		object GetExtension(int lFlags, [MarshalAs(UnmanagedType.BStr)] string bstrName, ref Guid riidExtensionInterface);

		[return: MarshalAs(UnmanagedType.Interface)]
		object GetParentItem();

		[return: MarshalAs(UnmanagedType.Interface)]
		object GetRootItem();

		[return: MarshalAs(UnmanagedType.Interface)]
		object GetPreviewComponent(int lFlags);

		void EnumRegisterEventInfo([In] int lFlags, [In] ref Guid eventGuid, [MarshalAs(UnmanagedType.Interface)] out object iEnum);

		void Diagnostic([In] int nSize, [In] byte[] buffer);
	}
}
