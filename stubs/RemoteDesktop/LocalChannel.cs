// Stand-in for the transport of remote-desktop static virtual channels (the RDP connection between the
// session host and the remote-desktop client). There is no remote-desktop host here: both ends of a channel
// are the two ends of a local Unix SEQPACKET socket pair, so each packet keeps its boundaries like a channel PDU.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RemoteDesktop
{
    /// <summary>One virtual channel: the session end and the client end of a local socket pair.</summary>
    internal sealed class LocalChannel
    {
        internal const int ChunkLength = 1600;
        internal const int HeaderLength = 8;
        internal const uint FlagFirst = 0x01;
        internal const uint FlagLast = 0x02;

        private static readonly Dictionary<string, LocalChannel> channels = new Dictionary<string, LocalChannel>(StringComparer.OrdinalIgnoreCase);

        internal readonly string Name;
        internal readonly int SessionFd;
        internal readonly int ClientFd;
        /// <summary>A FileStream the runtime knows, whose descriptor now is the session end (handed out as "file handle").</summary>
        internal FileStream SessionFile;
        internal bool SessionOpen;
        internal bool ClientOpen;

        private LocalChannel(string name)
        {
            Name = name;
            int[] fds = new int[2];
            if (Libc.socketpair(Libc.AF_UNIX, Libc.SOCK_SEQPACKET, 0, fds) != 0)
                throw new IOException("socketpair failed: " + Marshal.GetLastWin32Error());
            foreach (int fd in fds)
            {
                int size = 8 * 1024 * 1024;
                Libc.setsockopt(fd, Libc.SOL_SOCKET, Libc.SO_SNDBUF, ref size, 4);
                Libc.setsockopt(fd, Libc.SOL_SOCKET, Libc.SO_RCVBUF, ref size, 4);
            }
            // The runtime only wraps descriptors it opened itself: open one, then put the session end under its number.
            // Shared, so that a plug-in's several channels can be open at once.
            SessionFile = new FileStream("/dev/null", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            SessionFd = (int)SessionFile.SafeFileHandle.DangerousGetHandle();
            Libc.dup2(fds[0], SessionFd);
            Libc.close(fds[0]);
            ClientFd = fds[1];
        }

        /// <summary>Returns the channel of that name, creating the socket pair when neither end has it yet.</summary>
        internal static LocalChannel Get(string name)
        {
            lock (channels)
            {
                LocalChannel channel;
                if (!channels.TryGetValue(name, out channel))
                {
                    channel = new LocalChannel(name);
                    channels.Add(name, channel);
                }
                return channel;
            }
        }

        /// <summary>Called when one end closes; the pair goes away once both ends are closed.</summary>
        internal void Release()
        {
            lock (channels)
            {
                if (SessionOpen || ClientOpen)
                    return;
                channels.Remove(Name);
                Libc.shutdown(ClientFd, 2);
                Libc.close(ClientFd);
                SessionFile.Dispose();
            }
        }

        /// <summary>Sends one message from the client end as channel PDUs (8-byte header: total length, flags).</summary>
        internal bool WriteFromClient(byte[] data)
        {
            int offset = 0;
            do
            {
                int len = Math.Min(ChunkLength, data.Length - offset);
                uint flags = 0;
                if (offset == 0) flags |= FlagFirst;
                if (offset + len == data.Length) flags |= FlagLast;
                byte[] pdu = new byte[HeaderLength + len];
                BitConverter.GetBytes((uint)data.Length).CopyTo(pdu, 0);
                BitConverter.GetBytes(flags).CopyTo(pdu, 4);
                Array.Copy(data, offset, pdu, HeaderLength, len);
                if ((long)Libc.write(ClientFd, pdu, (IntPtr)pdu.Length) != pdu.Length)
                    return false;
                offset += len;
            } while (offset < data.Length);
            return true;
        }

        /// <summary>Waits up to timeout ms (negative: forever) for a packet on the descriptor and reads it; null on timeout or close.</summary>
        internal static byte[] ReadPacket(int fd, int timeout)
        {
            Libc.PollFd[] pfd = { new Libc.PollFd { fd = fd, events = Libc.POLLIN } };
            if (Libc.poll(pfd, 1, timeout) <= 0)
                return null;
            byte[] buffer = new byte[8 * 1024 * 1024];
            long read = (long)Libc.read(fd, buffer, (IntPtr)buffer.Length);
            if (read <= 0)
                return null;
            Array.Resize(ref buffer, (int)read);
            return buffer;
        }
    }

    internal static class Libc
    {
        internal const int AF_UNIX = 1, SOCK_SEQPACKET = 5, SOL_SOCKET = 1, SO_SNDBUF = 7, SO_RCVBUF = 8;
        internal const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        internal struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] internal static extern int socketpair(int domain, int type, int protocol, int[] sv);
        [DllImport("libc", SetLastError = true)] internal static extern int setsockopt(int fd, int level, int name, ref int value, int len);
        [DllImport("libc", SetLastError = true)] internal static extern int dup2(int oldfd, int newfd);
        [DllImport("libc", SetLastError = true)] internal static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] internal static extern int shutdown(int fd, int how);
        [DllImport("libc", SetLastError = true)] internal static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] internal static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] internal static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);
    }
}
