using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	/// <summary>Initializes a preview handler with a file path (propsys.h).</summary>
	[ComImport, Guid("b7d14566-0509-4cce-a71f-0a554233bd9b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IInitializeWithFile
	{
		void Initialize([MarshalAs(UnmanagedType.LPWStr)] string filePath, STGMFlags mode);
	}
}
