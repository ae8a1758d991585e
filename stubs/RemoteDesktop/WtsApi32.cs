// Stand-in for the session-host side of wtsapi32.dll's virtual channel functions (WTSVirtualChannelOpen, Query,
// Read, Write, PurgeInput, Close, WTSFreeMemory). The channel is a local socket pair (LocalChannel) whose other end the
// RdpClient stand-in serves; reads through the file handle yield one PDU (header + chunk) each, as on a host.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace RemoteDesktop
{
    public static class WtsApi32
    {
        private static readonly Dictionary<IntPtr, LocalChannel> opened = new Dictionary<IntPtr, LocalChannel>();
        private static readonly Dictionary<IntPtr, byte[]> pending = new Dictionary<IntPtr, byte[]>();
        private static int nextHandle = 0x100;

        public static IntPtr WTSVirtualChannelOpen(IntPtr server, int sessionId, string virtualName)
        {
            if (string.IsNullOrEmpty(virtualName) || Encoding.ASCII.GetByteCount(virtualName) > 7)
                return IntPtr.Zero;
            LocalChannel channel = LocalChannel.Get(virtualName);
            lock (opened)
            {
                if (channel.SessionOpen)
                    return IntPtr.Zero;
                channel.SessionOpen = true;
                IntPtr handle = (IntPtr)(nextHandle++);
                opened.Add(handle, channel);
                return handle;
            }
        }

        /// <summary>Class 1 (file handle): returns memory holding a handle the runtime's FileStream can wrap.</summary>
        public static bool WTSVirtualChannelQuery(IntPtr channelHandle, int virtualClass, ref IntPtr buffer, ref int bytesReturned)
        {
            LocalChannel channel = Find(channelHandle);
            if (channel == null || virtualClass != 1)
                return false;
            buffer = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(buffer, (IntPtr)channel.SessionFd);
            bytesReturned = IntPtr.Size;
            return true;
        }

        public static void WTSFreeMemory(IntPtr memory)
        {
            Marshal.FreeHGlobal(memory);
        }

        /// <summary>Writes raw data; the client end receives it as one message.</summary>
        public static bool WTSVirtualChannelWrite(IntPtr channelHandle, byte[] buffer, int length, ref int bytesWritten)
        {
            LocalChannel channel = Find(channelHandle);
            if (channel == null || buffer == null || length <= 0)
                return false;
            long written = (long)Libc.write(channel.SessionFd, buffer, (IntPtr)length);
            bytesWritten = written > 0 ? (int)written : 0;
            return written == length;
        }

        /// <summary>Reads the data of the next PDUs without their headers, at most bufferSize bytes a call.</summary>
        public static bool WTSVirtualChannelRead(IntPtr channelHandle, uint timeout, byte[] buffer, int bufferSize, ref int bytesRead)
        {
            bytesRead = 0;
            LocalChannel channel = Find(channelHandle);
            if (channel == null)
                return false;
            byte[] data;
            lock (pending)
            {
                pending.TryGetValue(channelHandle, out data);
                pending.Remove(channelHandle);
            }
            if (data == null)
            {
                byte[] pdu = LocalChannel.ReadPacket(channel.SessionFd, timeout == uint.MaxValue ? -1 : (int)Math.Min(timeout, int.MaxValue));
                if (pdu == null)
                    return timeout != uint.MaxValue && channel.SessionOpen;
                data = new byte[pdu.Length - LocalChannel.HeaderLength];
                Array.Copy(pdu, LocalChannel.HeaderLength, data, 0, data.Length);
            }
            int count = Math.Min(bufferSize, data.Length);
            Array.Copy(data, 0, buffer, 0, count);
            bytesRead = count;
            if (count < data.Length)
            {
                byte[] rest = new byte[data.Length - count];
                Array.Copy(data, count, rest, 0, rest.Length);
                lock (pending) pending[channelHandle] = rest;
            }
            return true;
        }

        /// <summary>Drops what the client end has sent and the session end has not read yet.</summary>
        public static bool WTSVirtualChannelPurgeInput(IntPtr channelHandle)
        {
            LocalChannel channel = Find(channelHandle);
            if (channel == null)
                return false;
            lock (pending) pending.Remove(channelHandle);
            while (LocalChannel.ReadPacket(channel.SessionFd, 0) != null) { }
            return true;
        }

        public static bool WTSVirtualChannelClose(IntPtr channelHandle)
        {
            LocalChannel channel;
            lock (opened)
            {
                if (!opened.TryGetValue(channelHandle, out channel))
                    return false;
                opened.Remove(channelHandle);
                channel.SessionOpen = false;
            }
            lock (pending) pending.Remove(channelHandle);
            Libc.shutdown(channel.SessionFd, 2);
            channel.Release();
            return true;
        }

        private static LocalChannel Find(IntPtr handle)
        {
            lock (opened)
            {
                LocalChannel channel;
                return opened.TryGetValue(handle, out channel) ? channel : null;
            }
        }
    }
}
