using System;
using System.IO;
using System.Runtime.InteropServices;
using RemoteDesktop;
using Vallalia.Net;
using Vallalia.Net.Messages;
using Xunit;

namespace Vallalia.Tests.Dts
{
    /// <summary>
    /// The channel ends read through the thread pool; run alone, so other tests cannot starve it.
    /// </summary>
    [CollectionDefinition("RemoteDesktopChannels", DisableParallelization = true)]
    public class RemoteDesktopChannelsCollection
    {
    }

    /// <summary>
    /// Requests and replies between the session side (ServerVirtualChannel) and the client plug-in channels
    /// (ClientVirtualChannel), over the local channel stand-in (stubs/RemoteDesktop).
    /// </summary>
    [Collection("RemoteDesktopChannels")]
    public class VirtualChannelTests
    {
        private sealed class EchoClientChannel : ClientVirtualChannel
        {
            public EchoClientChannel() : base("VTEST", ChannelOption.CHANNEL_OPTION_ENCRYPT_RDP | ChannelOption.CHANNEL_OPTION_COMPRESS) { }
        }

        /// <summary>
        /// What the plug-in's entry and channel manager do: publish the client's entry points, register the channel,
        /// open it on connect and hand it the data that arrives.
        /// </summary>
        private sealed class PluginHost : IDisposable
        {
            private readonly RdpClient rdp = new RdpClient();
            private VirtualChannelOpenEventHandler onOpen;
            private VirtualChannelInitEventHandler onInit;
            private ClientVirtualChannel channel;

            public T Load<T>(Func<T> create) where T : ClientVirtualChannel
            {
                Environment.SetEnvironmentVariable("VALLALIA_RDS_CHANNELS", "local");
                IntPtr ep = rdp.EntryPoints;
                int size = IntPtr.Size;
                AppDomain.CurrentDomain.SetData("vallalia.RDS.Client.EntryPoints", new[] {
                    Marshal.ReadIntPtr(ep, 8), Marshal.ReadIntPtr(ep, 8 + size), Marshal.ReadIntPtr(ep, 8 + 3 * size), Marshal.ReadIntPtr(ep, 8 + 2 * size) });
                var entry = VirtualChannelManager.EntryPoints;
                T client = create();
                channel = client;
                IntPtr init = IntPtr.Zero;
                onOpen = (h, e, data, len, total, flags) =>
                {
                    if (e == ChannelEvent.CHANNEL_EVENT_DATA_RECEIVED)
                    {
                        var buf = new byte[len];
                        Marshal.Copy(data, buf, 0, (int)len);
                        client.ProcessIncomingData(buf, total, (DataFlag)((uint)flags & 3));
                    }
                    else
                        client.FreeWriteBuffer(data, e);
                };
                onInit = (h, e, data, len) =>
                {
                    if (e == ChannelEvent.CHANNEL_EVENT_CONNECTED)
                        Assert.Equal(ChannelReturnCode.Ok, entry.Open(init, ref client.channelHandle, client.Name, onOpen));
                };
                Assert.Equal(ChannelReturnCode.Ok, entry.Init(ref init, new[] { client.ChannelDefinition }, 1, 1, onInit));
                rdp.Connect("session-host");
                return client;
            }

            public void Dispose()
            {
                channel?.Dispose();
                rdp.Dispose();
            }
        }

        [Fact]
        public void ServerChannelGetsClientInfoReplyFromPlugin()
        {
            using (var host = new PluginHost())
            {
                host.Load(() => new EchoClientChannel());
                using (var server = new ServerVirtualChannel("VTEST", null))
                {
                    Assert.True(server.WaitForClientInfo(30000));
                    Assert.Equal(Environment.MachineName, server.ClientName);
                }
            }
        }

        /// <summary>
        /// The plug-in as the remote-desktop client loads it (058 Main, 056 ClientVirtualChannelManager): the session asks
        /// the direct-scan channel for the client's scanners; a scan on a scanner the list did not give ends at once.
        /// </summary>
        [Fact]
        public void SessionGetsScannerListThroughDirectScanChannel()
        {
            Environment.SetEnvironmentVariable("VALLALIA_RDS_CHANNELS", "local");
            using (var rdp = new RdpClient())
            {
                Assert.True(Vallalia.Net.Main.VirtualChannelEntry(rdp.EntryPoints));
                Assert.Equal(new[] { "VL.DCC", "VL.DSC" }, rdp.RegisteredChannels);
                rdp.Connect("session-host");
                using (var server = new ServerVirtualChannel("VL.DSC", null))
                {
                    Assert.True(server.WaitForClientInfo(30000));
                    var list = new DsGetSourceRequest();
                    server.SendRequest(list);
                    Assert.True(list.WaitForReply(60000));
                    // No scanner driver (TWAIN, WIA, remote) answers on this machine.
                    Assert.Empty(Assert.IsType<DsScannerSourcesReply>(list.Reply).Sources);

                    var scan = new DsScanRequest(new ScannerSource(Guid.NewGuid(), "Fremd", true, false, true, true, false,
                        false, false, false, false, false, true, false, 0, 0, 300, 0));
                    server.SendRequest(scan);
                    Assert.True(scan.WaitForReply(30000));
                    Assert.IsType<DsScanFinishedReply>(scan.Reply);
                }
            }
        }

        /// <summary>
        /// A DataReceived handler that fails on one message does not end the session side's reading: the next
        /// request still gets its reply.
        /// </summary>
        [Fact]
        public void ServerChannelKeepsReadingAfterDataHandlerFails()
        {
            using (var host = new PluginHost())
            {
                DirectCopyClientChannel client = host.Load(() => new DirectCopyClientChannel());
                using (var server = new ServerVirtualChannel(client.Name, null))
                {
                    Assert.True(server.WaitForClientInfo(30000));
                    int calls = 0;
                    server.DataReceived += (s, e) =>
                    {
                        if (System.Threading.Interlocked.Increment(ref calls) == 1)
                            throw new InvalidOperationException("Handler failed.");
                    };

                    var first = new LengthFileRequest(4711);
                    server.SendRequest(first);
                    Assert.False(first.WaitForReply(2000));

                    var second = new LengthFileRequest(4712);
                    server.SendRequest(second);
                    Assert.True(second.WaitForReply(15000));
                    Assert.IsType<VirtualChannelErrorMessage>(second.Reply);
                }
            }
        }

        /// <summary>
        /// A reply that arrives after its request was given up and disposed still reaches MessageReceived.
        /// </summary>
        [Fact]
        public void ReplyToDisposedRequestReachesMessageReceived()
        {
            using (var host = new PluginHost())
            {
                DirectCopyClientChannel client = host.Load(() => new DirectCopyClientChannel());
                using (var server = new ServerVirtualChannel(client.Name, null))
                using (var arrived = new System.Threading.ManualResetEvent(false))
                {
                    Assert.True(server.WaitForClientInfo(30000));
                    var request = new LengthFileRequest(4711);
                    VirtualChannelReplyMessage received = null;
                    server.MessageReceived += (s, e) =>
                    {
                        if (e.Message.RequestId == request.Id)
                        {
                            received = e.Message;
                            arrived.Set();
                        }
                    };

                    server.SendRequest(request);
                    request.WaitForReply(0);
                    request.Dispose();

                    Assert.True(arrived.WaitOne(15000));
                    Assert.IsType<VirtualChannelErrorMessage>(received);
                    Assert.Same(received, request.Reply);
                }
            }
        }

        /// <summary>
        /// A reply reads back as the other side wrote it, with the error of its file access; an error that carries a type
        /// the program does not send is refused (the session side's older direct copy alike).
        /// </summary>
        [Fact]
        public void RepliesReadOnlyTheProgramsTypesAndTheirErrors()
        {
            var fremd = new IOException("Fremd");
            fremd.Data["Adresse"] = new Uri("http://example.invalid/");
            VirtualChannelReplyMessage reply;
            using (var stream = new MemoryStream(new VirtualChannelErrorMessage(7, new FileNotFoundException("Nicht gefunden", "beleg.pdf")).Serialize()))
                Assert.True(VirtualChannelMessage.TryDeserialize(stream, out reply));
            Assert.Equal("beleg.pdf", Assert.IsType<FileNotFoundException>(((VirtualChannelErrorMessage)reply).Error).FileName);
            using (var stream = new MemoryStream(new VirtualChannelErrorMessage(8, fremd).Serialize()))
                Assert.False(VirtualChannelMessage.TryDeserialize(stream, out reply));

            var error = Vallalia.DirectCopy.Messages.VirtualChannelMessage.FromCompressedData(
                new Vallalia.DirectCopy.Messages.ErrorMessage(new UnauthorizedAccessException("Zugriff verweigert")).ToCompressedData());
            Assert.IsType<UnauthorizedAccessException>(Assert.IsType<Vallalia.DirectCopy.Messages.ErrorMessage>(error).Exception);
            Assert.Null(Vallalia.DirectCopy.Messages.VirtualChannelMessage.FromCompressedData(
                new Vallalia.DirectCopy.Messages.ErrorMessage(fremd).ToCompressedData()));
        }

        [Fact]
        public void SessionCopiesClientFileThroughDirectCopyChannel()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dcc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var content = new byte[10000];
                new Random(7).NextBytes(content);
                string clientFile = Path.Combine(dir, "beleg.pdf");
                File.WriteAllBytes(clientFile, content);

                using (var host = new PluginHost())
                {
                    DirectCopyClientChannel client = host.Load(() => new DirectCopyClientChannel());
                    using (var server = new ServerVirtualChannel(client.Name, null))
                    using (var copy = new MemoryStream())
                    {
                        Assert.True(server.WaitForClientInfo(30000));
                        var open = new OpenFileRequest(clientFile, FileMode.Open, FileAccess.Read, FileShare.Read, 4096);
                        server.SendRequest(open);
                        Assert.True(open.WaitForReply(30000));
                        Assert.Equal(content.Length, Assert.IsType<OpenFileReply>(open.Reply).Length);

                        while (true)
                        {
                            var read = new ReadFileRequest(open.Id, 0, 4096);
                            server.SendRequest(read);
                            Assert.True(read.WaitForReply(30000));
                            var reply = Assert.IsType<ReadFileReply>(read.Reply);
                            if (reply.BytesRead == 0)
                                break;
                            copy.Write(reply.Buffer, 0, reply.BytesRead);
                        }

                        Assert.Equal(content, copy.ToArray());

                        // A file that is not open answers with an error message.
                        var stray = new LengthFileRequest(open.Id + 1000);
                        server.SendRequest(stray);
                        Assert.True(stray.WaitForReply(30000));
                        Assert.IsType<System.Collections.Generic.KeyNotFoundException>(Assert.IsType<VirtualChannelErrorMessage>(stray.Reply).Error);
                        server.SendRequest(new CloseFileRequest(open.Id));
                    }
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
