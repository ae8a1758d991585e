// Stand-in for the remote-desktop client (the program that loads a virtual channel plug-in and hands it the
// CHANNEL_ENTRY_POINTS table: VirtualChannelInit, Open, Write, Close). The table's functions are real function
// pointers; the channels they open are the client ends of LocalChannel socket pairs, so the session side
// (WtsApi32) and the plug-in talk through the same local socket.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace RemoteDesktop
{
    public sealed class RdpClient : IDisposable
    {
        // cchannel.h values
        private const uint RcOk = 0, RcAlreadyInitialized = 1, RcNotInitialized = 2, RcNotConnected = 4, RcTooManyChannels = 5,
            RcBadChannel = 6, RcBadChannelHandle = 7, RcBadInitHandle = 9, RcNotOpen = 10, RcUnknownChannelName = 13, RcAlreadyOpen = 14,
            RcNullData = 16, RcZeroLength = 17;
        private const int EventInitialized = 0, EventConnected = 1, EventDisconnected = 3, EventTerminated = 4,
            EventDataReceived = 10, EventWriteComplete = 11;
        private const int ChannelDefSize = 12;
        private const int MaxChannels = 30;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint InitFn(ref IntPtr initHandle, IntPtr channels, int channelCount, uint versionRequested, IntPtr initEventProc);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint OpenFn(IntPtr initHandle, ref int openHandle, IntPtr channelName, IntPtr openEventProc);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint CloseFn(int openHandle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint WriteFn(int openHandle, IntPtr data, uint dataLength, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void InitEventFn(IntPtr initHandle, int channelEvent, IntPtr data, uint dataLength);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void OpenEventFn(int openHandle, int channelEvent, IntPtr data, uint dataLength, uint totalLength, uint dataFlags);

        private sealed class Open
        {
            internal LocalChannel Channel;
            internal OpenEventFn Callback;
            internal Thread Reader;
        }

        private readonly InitFn init;
        private readonly OpenFn open;
        private readonly CloseFn close;
        private readonly WriteFn write;
        private readonly IntPtr entryPoints;
        private readonly List<string> registered = new List<string>();
        private readonly Dictionary<int, Open> opens = new Dictionary<int, Open>();
        private readonly IntPtr initHandle = new IntPtr(0x4C43);
        private InitEventFn initEvent;
        private int nextOpenHandle = 1;
        private bool connected;

        public RdpClient()
        {
            init = Init;
            open = OpenChannel;
            close = CloseChannel;
            write = Write;
            // CHANNEL_ENTRY_POINTS: cbSize, protocolVersion, Init, Open, Close, Write
            entryPoints = Marshal.AllocHGlobal(8 + 4 * IntPtr.Size);
            Marshal.WriteInt32(entryPoints, 0, 8 + 4 * IntPtr.Size);
            Marshal.WriteInt32(entryPoints, 4, 1);
            Marshal.WriteIntPtr(entryPoints, 8, NativeThunk.To(init));
            Marshal.WriteIntPtr(entryPoints, 8 + IntPtr.Size, NativeThunk.To(open));
            Marshal.WriteIntPtr(entryPoints, 8 + 2 * IntPtr.Size, NativeThunk.To(close));
            Marshal.WriteIntPtr(entryPoints, 8 + 3 * IntPtr.Size, NativeThunk.To(write));
        }

        /// <summary>The table a plug-in's VirtualChannelEntry receives.</summary>
        public IntPtr EntryPoints { get { return entryPoints; } }

        /// <summary>The channel names the plug-in registered through VirtualChannelInit.</summary>
        public IList<string> RegisteredChannels { get { return registered.AsReadOnly(); } }

        /// <summary>Connects to the "server": the plug-in's init callback gets CONNECTED with the server name.</summary>
        public void Connect(string serverName)
        {
            if (initEvent == null)
                throw new InvalidOperationException("No plug-in called VirtualChannelInit.");
            connected = true;
            IntPtr name = Marshal.StringToHGlobalUni(serverName);
            try
            {
                initEvent(initHandle, EventConnected, name, (uint)((serverName.Length + 1) * 2));
            }
            finally
            {
                Marshal.FreeHGlobal(name);
            }
        }

        public void Disconnect()
        {
            if (!connected)
                return;
            connected = false;
            initEvent?.Invoke(initHandle, EventDisconnected, IntPtr.Zero, 0);
            List<int> handles;
            lock (opens) handles = new List<int>(opens.Keys);
            foreach (int h in handles)
                CloseChannel(h);
        }

        public void Dispose()
        {
            Disconnect();
            initEvent?.Invoke(initHandle, EventTerminated, IntPtr.Zero, 0);
            initEvent = null;
            Marshal.FreeHGlobal(entryPoints);
        }

        private uint Init(ref IntPtr handle, IntPtr channels, int channelCount, uint versionRequested, IntPtr initEventProc)
        {
            if (initEvent != null)
                return RcAlreadyInitialized;
            if (channelCount <= 0 || channelCount > MaxChannels)
                return RcTooManyChannels;
            for (int i = 0; i < channelCount; i++)
            {
                byte[] raw = new byte[8];
                Marshal.Copy(channels + i * ChannelDefSize, raw, 0, 8);
                int end = Array.IndexOf(raw, (byte)0);
                if (end <= 0)
                    return RcBadChannel;
                registered.Add(Encoding.ASCII.GetString(raw, 0, end));
            }
            handle = initHandle;
            initEvent = NativeThunk.Delegate<InitEventFn>(initEventProc);
            ThreadPool.QueueUserWorkItem(_ => initEvent?.Invoke(initHandle, EventInitialized, IntPtr.Zero, 0));
            return RcOk;
        }

        private uint OpenChannel(IntPtr handle, ref int openHandle, IntPtr channelName, IntPtr openEventProc)
        {
            if (handle != initHandle)
                return RcBadInitHandle;
            if (!connected)
                return RcNotConnected;
            string name = Marshal.PtrToStringAnsi(channelName);
            if (!registered.Contains(name))
                return RcUnknownChannelName;
            LocalChannel channel = LocalChannel.Get(name);
            Open o;
            lock (opens)
            {
                if (channel.ClientOpen)
                    return RcAlreadyOpen;
                channel.ClientOpen = true;
                openHandle = nextOpenHandle++;
                o = new Open { Channel = channel, Callback = NativeThunk.Delegate<OpenEventFn>(openEventProc) };
                opens.Add(openHandle, o);
            }
            int h = openHandle;
            o.Reader = new Thread(() => ReadLoop(h, o)) { IsBackground = true, Name = "RdpClient " + name };
            o.Reader.Start();
            return RcOk;
        }

        /// <summary>Each message the session end wrote arrives at the plug-in in chunks of 1600 bytes with First/Last flags.</summary>
        private void ReadLoop(int handle, Open o)
        {
            while (o.Channel.ClientOpen)
            {
                byte[] message = LocalChannel.ReadPacket(o.Channel.ClientFd, 200);
                if (message == null)
                    continue;
                int offset = 0;
                while (offset < message.Length)
                {
                    int len = Math.Min(LocalChannel.ChunkLength, message.Length - offset);
                    uint flags = 0;
                    if (offset == 0) flags |= LocalChannel.FlagFirst;
                    if (offset + len == message.Length) flags |= LocalChannel.FlagLast;
                    IntPtr chunk = Marshal.AllocHGlobal(len);
                    try
                    {
                        Marshal.Copy(message, offset, chunk, len);
                        o.Callback(handle, EventDataReceived, chunk, (uint)len, (uint)message.Length, flags);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(chunk);
                    }
                    offset += len;
                }
            }
        }

        private uint CloseChannel(int openHandle)
        {
            Open o;
            lock (opens)
            {
                if (!opens.TryGetValue(openHandle, out o))
                    return RcBadChannelHandle;
                opens.Remove(openHandle);
                o.Channel.ClientOpen = false;
            }
            if (o.Reader != null && o.Reader != Thread.CurrentThread)
                o.Reader.Join(1000);
            o.Channel.Release();
            return RcOk;
        }

        private uint Write(int openHandle, IntPtr data, uint dataLength, IntPtr userData)
        {
            if (!connected)
                return RcNotConnected;
            if (data == IntPtr.Zero)
                return RcNullData;
            if (dataLength == 0)
                return RcZeroLength;
            Open o;
            lock (opens)
            {
                if (!opens.TryGetValue(openHandle, out o))
                    return RcNotOpen;
            }
            byte[] buffer = new byte[dataLength];
            Marshal.Copy(data, buffer, 0, (int)dataLength);
            if (!o.Channel.WriteFromClient(buffer))
                return RcNotConnected;
            // The buffer belongs to the plug-in until WRITE_COMPLETE hands its user data back.
            ThreadPool.QueueUserWorkItem(_ => o.Callback(openHandle, EventWriteComplete, userData, 0, 0, 0));
            return RcOk;
        }
    }
}
