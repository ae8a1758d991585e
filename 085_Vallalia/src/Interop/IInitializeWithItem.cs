using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>Initializes a preview handler with a shell item (shobjidl.h).</summary>
	[ComImport, Guid("7f73be3f-fb79-493c-a6c7-7ee14e245841"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IInitializeWithItem
	{
		[PreserveSig]
		int Initialize(IShellItem item, STGMFlags mode);
	}
}
