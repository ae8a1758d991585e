using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    /// <summary>
    /// P/Invoke declarations for the Remote Desktop virtual channel API; each sets the last Win32
    /// error for failed calls.
    /// </summary>
    internal class UnsafeNativeMethods
    {
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelOpen", SetLastError = true)]
        public static extern IntPtr WTSVirtualChannelOpen(IntPtr hServer, int SessionId, 
            [MarshalAs(UnmanagedType.LPStr)]string VirtualName);

        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelWrite", SetLastError = true)]
        public static extern bool WTSVirtualChannelWrite(IntPtr hChannelHandle, 
                                                     Byte[] Buffer, int Length, ref int pBytesWritten);

        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelClose", SetLastError = true)]
        public static extern bool WTSVirtualChannelClose(IntPtr hChannelHandle);

        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelRead", SetLastError = true)]
        public static extern bool WTSVirtualChannelRead(IntPtr hChannelHandle, uint TimeOut, Byte[] Buffer, int BufferSize, ref int BytesRead);

        [DllImport("Wtsapi32.dll", EntryPoint = "WTSLogoffSession", SetLastError = true)]
        public static extern bool WTSLogoffSession(IntPtr hServer, int SessionId, bool bWait);

        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelPurgeInput", SetLastError = true)]
        public static extern bool WTSVirtualChannelPurgeInput(IntPtr hChannelHandle);
    }
}
