using System;
using System.Runtime.InteropServices;

namespace Vallalia.Net
{
    /// <summary>
    /// The functions of the remote-desktop client that a channel plug-in calls (from CHANNEL_ENTRY_POINTS).
    /// </summary>
    [CLSCompliant(false)]
    public sealed class VirtualChannelEntryPoints
    {
        internal VirtualChannelEntryPoints(IntPtr init, IntPtr open, IntPtr write, IntPtr close)
        {
            Init = (VirtualChannelInitDelegate)Marshal.GetDelegateForFunctionPointer(init, typeof(VirtualChannelInitDelegate));
            Open = (VirtualChannelOpenDelegate)Marshal.GetDelegateForFunctionPointer(open, typeof(VirtualChannelOpenDelegate));
            Write = (VirtualChannelWriteDelegate)Marshal.GetDelegateForFunctionPointer(write, typeof(VirtualChannelWriteDelegate));
            Close = (VirtualChannelCloseDelegate)Marshal.GetDelegateForFunctionPointer(close, typeof(VirtualChannelCloseDelegate));
        }

        public VirtualChannelInitDelegate Init { get; }
        public VirtualChannelOpenDelegate Open { get; }
        public VirtualChannelWriteDelegate Write { get; }
        public VirtualChannelCloseDelegate Close { get; }
    }
}
