/*
 * Declares a dispatch-only COM event interface with two parameterless callbacks, OnError at
 * dispatch id 1 and OnMessage at id 2. IAxPdf7 exposes events with the same names.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Common.Controls
{
	[ComImport]
	[Guid("E790E1D1-9DE8-4853-8AC6-933D4FD9C927"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	internal interface IPdfEvents7
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1), PreserveSig]
		void OnError();
		[MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(2)]
		void OnMessage();
	}
}
