using System;
using System.Threading;
using RemoteDesktop;
using Vallalia.Net;
using Vallalia.Net.Messages;
using Xunit;

namespace Vallalia.Tests.Dts
{
    /// <summary>
    /// Request and reply between the session side (ServerVirtualChannel) and a client plug-in channel
    /// (ClientVirtualChannel), over the local channel stand-in (stubs/RemoteDesktop).
    /// </summary>
    [Collection("RemoteDesktopChannels")]
    public class VirtualChannelTests
    {
        private sealed class EchoClientChannel : ClientVirtualChannel
        {
            public EchoClientChannel(string name) : base(name, ChannelOption.CHANNEL_OPTION_ENCRYPT_RDP | ChannelOption.CHANNEL_OPTION_COMPRESS) { }
        }

        [Fact]
        public void ServerChannelGetsClientInfoReplyFromPlugin()
        {
            Environment.SetEnvironmentVariable("VALLALIA_RDS_CHANNELS", "local");
            using (var rdp = new RdpClient())
            {
                // What VirtualChannelEntry publishes: Init, Open, Write, Close.
                IntPtr ep = rdp.EntryPoints;
                int size = IntPtr.Size;
                AppDomain.CurrentDomain.SetData("vallalia.RDS.Client.EntryPoints", new[] {
                    System.Runtime.InteropServices.Marshal.ReadIntPtr(ep, 8), System.Runtime.InteropServices.Marshal.ReadIntPtr(ep, 8 + size),
                    System.Runtime.InteropServices.Marshal.ReadIntPtr(ep, 8 + 3 * size), System.Runtime.InteropServices.Marshal.ReadIntPtr(ep, 8 + 2 * size) });
                var entry = VirtualChannelManager.EntryPoints;
                var client = new EchoClientChannel("VTEST");
                IntPtr init = IntPtr.Zero;
                VirtualChannelOpenEventHandler onOpen = (h, e, data, len, total, flags) =>
                {
                    if (e == ChannelEvent.CHANNEL_EVENT_DATA_RECEIVED)
                    {
                        var buf = new byte[len];
                        System.Runtime.InteropServices.Marshal.Copy(data, buf, 0, (int)len);
                        client.ProcessIncomingData(buf, total, (DataFlag)((uint)flags & 3));
                    }
                    else
                        client.FreeWriteBuffer(data, e);
                };
                VirtualChannelInitEventHandler onInit = (h, e, data, len) =>
                {
                    if (e == ChannelEvent.CHANNEL_EVENT_CONNECTED)
                        Assert.Equal(ChannelReturnCode.Ok, entry.Open(init, ref client.channelHandle, client.Name, onOpen));
                };
                Assert.Equal(ChannelReturnCode.Ok, entry.Init(ref init, new[] { client.ChannelDefinition }, 1, 1, onInit));
                rdp.Connect("session-host");

                using (var server = new ServerVirtualChannel("VTEST", null))
                {
                    Assert.True(server.WaitForClientInfo(5000));
                    Assert.Equal(Environment.MachineName, server.ClientName);
                }
                client.Dispose();
                GC.KeepAlive(onOpen);
                GC.KeepAlive(onInit);
            }
        }
    }
}
