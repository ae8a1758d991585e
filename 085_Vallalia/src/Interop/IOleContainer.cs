using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Vallalia.Interop
{
	/// <summary>The OLE container interface (oleidl.h; IParseDisplayName first), in vtable order.</summary>
	[ComImport, Guid("0000011B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IOleContainer
	{
		[PreserveSig]
		int ParseDisplayName(IBindCtx pbc, [MarshalAs(UnmanagedType.LPWStr)] string displayName, out int eaten, out IMoniker moniker);

		[PreserveSig]
		int EnumObjects(uint flags, out IntPtr enumUnknown);

		[PreserveSig]
		int LockContainer([MarshalAs(UnmanagedType.Bool)] bool fLock);
	}
}
