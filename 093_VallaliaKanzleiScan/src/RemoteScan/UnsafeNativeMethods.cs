/*
 * Routes the Remote Desktop virtual-channel calls used for remote scanning. Each wrapper reads the
 * environment variable anew on every call. The setting should therefore stay unchanged while a
 * channel handle is open, or later calls on that handle reach the other implementation. Only open,
 * write, read, purge and close are switched. The nested class is private, so other code reaches
 * the native channel functions only through these wrappers.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Vallalia.Kanzlei.Scan.RemoteScan
{
    /// <summary>
    /// P/Invoke declarations for the Remote Desktop virtual channel API; each sets the last Win32
    /// error for failed calls. Where the setting VALLALIA_RDS_CHANNELS is "local" the channel calls go
    /// to the local channel stand-in (stubs/RemoteDesktop) instead of a remote-desktop host.
    /// </summary>
    internal class UnsafeNativeMethods
    {
        private static bool UseLocalChannels
        {
            // Compared ignoring case, so LOCAL also matches. An unset variable gives null, which
            // never matches and keeps the native path.
            get { return String.Equals(Environment.GetEnvironmentVariable("VALLALIA_RDS_CHANNELS"), "local", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Returns IntPtr.Zero on failure; the name goes out as an 8-bit string, per the LPStr
        /// marshalling below.
        /// </summary>
        public static IntPtr WTSVirtualChannelOpen(IntPtr hServer, int SessionId, string VirtualName)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelOpen(hServer, SessionId, VirtualName) : Wtsapi32.WTSVirtualChannelOpen(hServer, SessionId, VirtualName);
        }

        public static bool WTSVirtualChannelWrite(IntPtr hChannelHandle, Byte[] Buffer, int Length, ref int pBytesWritten)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelWrite(hChannelHandle, Buffer, Length, ref pBytesWritten) : Wtsapi32.WTSVirtualChannelWrite(hChannelHandle, Buffer, Length, ref pBytesWritten);
        }

        public static bool WTSVirtualChannelClose(IntPtr hChannelHandle)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelClose(hChannelHandle) : Wtsapi32.WTSVirtualChannelClose(hChannelHandle);
        }

        /// <summary>
        /// Reads at most BufferSize bytes into Buffer and reports the count in BytesRead; TimeOut
        /// is in milliseconds.
        /// </summary>
        public static bool WTSVirtualChannelRead(IntPtr hChannelHandle, uint TimeOut, Byte[] Buffer, int BufferSize, ref int BytesRead)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelRead(hChannelHandle, TimeOut, Buffer, BufferSize, ref BytesRead) : Wtsapi32.WTSVirtualChannelRead(hChannelHandle, TimeOut, Buffer, BufferSize, ref BytesRead);
        }

        /// <summary>
        /// Discards input already queued on the channel without reading it.
        /// </summary>
        public static bool WTSVirtualChannelPurgeInput(IntPtr hChannelHandle)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelPurgeInput(hChannelHandle) : Wtsapi32.WTSVirtualChannelPurgeInput(hChannelHandle);
        }

        /// <summary>
        /// Not switched: this always calls the system Wtsapi32.dll.
        /// </summary>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSLogoffSession", SetLastError = true)]
        public static extern bool WTSLogoffSession(IntPtr hServer, int SessionId, bool bWait);

        private static class Wtsapi32
        {
            /// <summary>
            /// SetLastError keeps the Win32 error code for callers that build a Win32Exception,
            /// such as RemoteScanController.CloseChannel.
            /// </summary>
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

            [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelPurgeInput", SetLastError = true)]
            public static extern bool WTSVirtualChannelPurgeInput(IntPtr hChannelHandle);
        }
    }
}
