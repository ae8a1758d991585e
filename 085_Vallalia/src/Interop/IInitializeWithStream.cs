using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Vallalia.Interop
{
	/// <summary>Initializes a preview handler with a stream (propsys.h).</summary>
	[ComImport, Guid("b824b49d-22ac-4161-ac8a-9916e8fa3f7f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IInitializeWithStream
	{
		void Initialize(IStream stream, STGMFlags mode);
	}
}
