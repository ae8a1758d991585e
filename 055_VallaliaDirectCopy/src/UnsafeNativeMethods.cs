/*
 * Declares P/Invoke signatures for the virtual channel functions of Wtsapi32.dll: open a named
 * channel, write, read with a timeout, and close, plus session logoff. With SetLastError, callers
 * can get the Win32 error code through Marshal.GetLastWin32Error after a failed call.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.DirectCopy {
    internal class UnsafeNativeMethods {
        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern IntPtr WTSVirtualChannelOpen(IntPtr hServer, int SessionId, [MarshalAs(UnmanagedType.LPStr)] string VirtualName);

        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSVirtualChannelWrite(IntPtr hChannelHandle, byte[] Buffer, int Length, ref int pBytesWritten);

        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSVirtualChannelClose(IntPtr hChannelHandle);

        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSVirtualChannelRead(IntPtr hChannelHandle, uint TimeOut, byte[] Buffer, int BufferSize, ref int BytesRead);

        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSLogoffSession(IntPtr hServer, int SessionId, bool bWait);
    }
}
