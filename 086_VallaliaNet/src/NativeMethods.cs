using System;
using System.Runtime.InteropServices;

namespace Vallalia.Net
{
    /// <summary>
    /// The session side of the virtual channels (wtsapi32). Where the setting VALLALIA_RDS_CHANNELS is "local"
    /// the calls go to the local channel stand-in (stubs/RemoteDesktop) instead of a remote-desktop host.
    /// </summary>
    internal static class NativeMethods
    {
        internal static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        internal const UInt32 CHANNEL_CHUNK_LENGTH = 1600;
        internal const UInt32 PDU_HEADER_LENGTH = 8;
        internal const UInt32 CHANNEL_PDU_LENGTH = CHANNEL_CHUNK_LENGTH + PDU_HEADER_LENGTH;

        private static bool UseLocalChannels
        {
            get { return String.Equals(Environment.GetEnvironmentVariable("VALLALIA_RDS_CHANNELS"), "local", StringComparison.OrdinalIgnoreCase); }
        }

        internal static IntPtr WTSVirtualChannelOpen(IntPtr hServer, Int32 sessionId, String virtualName)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelOpen(hServer, sessionId, virtualName) : Wtsapi32.WTSVirtualChannelOpen(hServer, sessionId, virtualName);
        }

        internal static Boolean WTSVirtualChannelQuery(IntPtr hChannelHandle, WTS_VIRTUAL_CLASS virtualClass, ref IntPtr buffer, ref Int32 bytesReturned)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelQuery(hChannelHandle, (int)virtualClass, ref buffer, ref bytesReturned) : Wtsapi32.WTSVirtualChannelQuery(hChannelHandle, virtualClass, ref buffer, ref bytesReturned);
        }

        internal static void WTSFreeMemory(IntPtr memory)
        {
            if (UseLocalChannels) RemoteDesktop.WtsApi32.WTSFreeMemory(memory); else Wtsapi32.WTSFreeMemory(memory);
        }

        internal static Boolean WTSVirtualChannelClose(IntPtr hChannelHandle)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelClose(hChannelHandle) : Wtsapi32.WTSVirtualChannelClose(hChannelHandle);
        }

        internal static Boolean WTSVirtualChannelWrite(IntPtr hChannelHandle, Byte[] buffer, Int32 length, ref Int32 bytesWritten)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelWrite(hChannelHandle, buffer, length, ref bytesWritten) : Wtsapi32.WTSVirtualChannelWrite(hChannelHandle, buffer, length, ref bytesWritten);
        }

        internal static Boolean WTSVirtualChannelRead(IntPtr hChannelHandle, UInt32 timeOut, Byte[] buffer, Int32 bufferSize, ref Int32 bytesRead)
        {
            return UseLocalChannels ? RemoteDesktop.WtsApi32.WTSVirtualChannelRead(hChannelHandle, timeOut, buffer, bufferSize, ref bytesRead) : Wtsapi32.WTSVirtualChannelRead(hChannelHandle, timeOut, buffer, bufferSize, ref bytesRead);
        }

        private static class Wtsapi32
        {
            [DllImport("Wtsapi32.dll", SetLastError = true)]
            internal static extern IntPtr WTSVirtualChannelOpen(IntPtr hServer, Int32 sessionId, [MarshalAs(UnmanagedType.LPStr)] String virtualName);

            [DllImport("Wtsapi32.dll", SetLastError = true)]
            internal static extern Boolean WTSVirtualChannelQuery(IntPtr hChannelHandle, WTS_VIRTUAL_CLASS virtualClass, ref IntPtr buffer, ref Int32 bytesReturned);

            [DllImport("Wtsapi32.dll")]
            internal static extern void WTSFreeMemory(IntPtr memory);

            [DllImport("Wtsapi32.dll", SetLastError = true)]
            internal static extern Boolean WTSVirtualChannelClose(IntPtr hChannelHandle);

            [DllImport("Wtsapi32.dll", SetLastError = true)]
            internal static extern Boolean WTSVirtualChannelWrite(IntPtr hChannelHandle, Byte[] buffer, Int32 length, ref Int32 bytesWritten);

            [DllImport("Wtsapi32.dll", SetLastError = true)]
            internal static extern Boolean WTSVirtualChannelRead(IntPtr hChannelHandle, UInt32 timeOut, Byte[] buffer, Int32 bufferSize, ref Int32 bytesRead);
        }
    }
}
