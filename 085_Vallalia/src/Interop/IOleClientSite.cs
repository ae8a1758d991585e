/*
 * Declares the OLE client-site interface a container gives to an embedded object. Through it the
 * object asks to be saved, shown or laid out again, and asks for monikers or the container. Every
 * method returns its HRESULT as an int, so failures arrive as codes, not exceptions.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Vallalia.Interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00000118-0000-0000-C000-000000000046")]
	internal interface IOleClientSite {
		[PreserveSig]
		int SaveObject();
		
		[PreserveSig]
		int GetMoniker([In, MarshalAs(UnmanagedType.U4)] int dwAssign, [In, MarshalAs(UnmanagedType.U4)] int dwWhichMoniker, [MarshalAs(UnmanagedType.Interface)] out IMoniker moniker);

		[PreserveSig]
		int GetContainer([MarshalAs(UnmanagedType.Interface)] out IOleContainer container);

		[PreserveSig]
		int ShowObject();

		[PreserveSig]
		int OnShowWindow(int fShow);

		[PreserveSig]
		int RequestNewObjectLayout();
	}
}
