using System;
using System.Runtime.InteropServices;

namespace Vallalia.Net
{
    /// <summary>
    /// Called by the remote-desktop client for connection events (VirtualChannelInitEvent).
    /// </summary>
    [CLSCompliant(false)]
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void VirtualChannelInitEventHandler(IntPtr initHandle, ChannelEvent channelEvent, IntPtr data, UInt32 dataLength);

    /// <summary>
    /// Called by the remote-desktop client for data and write events of an open channel (VirtualChannelOpenEvent).
    /// </summary>
    [CLSCompliant(false)]
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void VirtualChannelOpenEventHandler(int openHandle, ChannelEvent channelEvent, IntPtr data, UInt32 dataLength, UInt32 totalLength, ChannelFlag dataFlags);

    [CLSCompliant(false)]
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate ChannelReturnCode VirtualChannelInitDelegate(ref IntPtr initHandle, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] ChannelDef[] channels, Int32 channelCount, UInt32 versionRequested, VirtualChannelInitEventHandler initEventProc);

    [CLSCompliant(false)]
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate ChannelReturnCode VirtualChannelOpenDelegate(IntPtr initHandle, ref Int32 openHandle, [MarshalAs(UnmanagedType.LPStr)] String channelName, VirtualChannelOpenEventHandler openEventProc);

    [CLSCompliant(false)]
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate ChannelReturnCode VirtualChannelWriteDelegate(Int32 openHandle, IntPtr data, UInt32 dataLength, IntPtr userData);

    [CLSCompliant(false)]
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate ChannelReturnCode VirtualChannelCloseDelegate(Int32 openHandle);
}
