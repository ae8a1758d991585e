/*
 * Declares the COM message filter interface and the INTERFACEINFO struct it receives. Through it,
 * a thread decides how to handle incoming calls, rejected outgoing calls and messages that arrive
 * while an outgoing call is pending. PreserveSig makes each method return its int code directly
 * instead of turning it into an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
	[ComImport]
	[ComConversionLoss]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00000016-0000-0000-C000-000000000046")]
	interface IMessageFilter
	{
		[MethodImpl(MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
		int HandleInComingCall([In] UInt32 dwCallType, [In] IntPtr htaskCaller, [In] UInt32 dwTickCount, [MarshalAs(UnmanagedType.LPArray), In] INTERFACEINFO[] lpInterfaceInfo);

		[MethodImpl(MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
		int RetryRejectedCall([In] IntPtr htaskCallee, [In] UInt32 dwTickCount, [In] UInt32 dwRejectType);

		[MethodImpl(MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime)]
		int MessagePending([In] IntPtr htaskCallee, [In] UInt32 dwTickCount, [In] UInt32 dwPendingType);
	}

	/// <summary>
	/// Sequential layout with Pack 4 keeps the fields where the native struct has them, because
	/// HandleInComingCall receives this struct as array elements.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	internal struct INTERFACEINFO
	{
		[MarshalAs(UnmanagedType.IUnknown)]
		public object punk;

		public Guid iid;

		public UInt16 wMethod;
	}
}
