using System.Runtime.InteropServices;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// call back interface of the version 4 viewer; the same two events as IPdfEvents7.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	interface IPdfEvents4
	{
		[DispId(1), PreserveSig]
		void OnError();
		[DispId(2), PreserveSig]
		void OnMessage();
	}
}
