using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>A shell namespace item (shobjidl.h), in vtable order.</summary>
	[ComImport, Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IShellItem
	{
		void BindToHandler(IntPtr pbc, [In] ref Guid bhid, [In] ref Guid riid, out IntPtr ppv);
		void GetParent(out IShellItem parent);
		void GetDisplayName(uint sigdnName, out IntPtr name);
		void GetAttributes(uint mask, out uint attributes);
		void Compare(IShellItem other, uint hint, out int order);
	}
}
