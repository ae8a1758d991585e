using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Vallalia.Portal.Connection;
using Vallalia.Portal.Connection.Tacho;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// 083's portal requests as they read the portal's replies: the clearing balance, the client list and the
    /// document download, against a listener on 127.0.0.1 that answers each script with a fixed UTF-8 reply.
    /// </summary>
    public class PortalRepliesTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, string> _replies = new Dictionary<string, string>();
        private readonly AuthInfo _auth = new AuthInfo { Kanzlei = "kanzlei1", SessionId = "s1" };

        public PortalRepliesTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            ServerInformation.PortalServer = "http://127.0.0.1:" + port;
        }

        public void Dispose() => _listener.Close();

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                string reply;
                lock (_replies)
                    _replies.TryGetValue(System.IO.Path.GetFileName(context.Request.Url.AbsolutePath), out reply);
                var bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private void Answer(string script, string reply)
        {
            lock (_replies) _replies[script] = reply;
        }

        [Fact]
        public void TheClearingBalanceKeepsItsCentsWhereTheDotIsTheDecimalSeparator()
        {
            Answer("getSaldo.php", "1234.50|0");
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                Assert.Equal(1234.50m, new ClearingManager(_auth).GetSaldo().Saldo);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheClientListReadsUmlautsAndReportsAnEmptyReply()
        {
            Answer("getMandantList.php", "<Mandanten><Mandant><Detail><UserID>mueller</UserID><MandantNr>10042</MandantNr>"
                                         + "<Username>Jörg Weiß</Username><Usermail>buero+steuer@example.org</Usermail></Detail></Mandant></Mandanten>");
            var (status, list, _) = LoadClientList();
            Assert.Equal(DownloadStatusEnum.Finished, status);
            var mandant = Assert.Single(list);
            Assert.Equal(10042, mandant.MandantNr);
            Assert.Equal("Jörg Weiß", mandant.Username);
            Assert.Equal("buero+steuer@example.org", mandant.Useremail);

            Answer("getMandantList.php", string.Empty);
            Assert.Equal(DownloadStatusEnum.Error, LoadClientList().Item1);
        }

        private (DownloadStatusEnum, List<Mandant>, string) LoadClientList()
        {
            var result = default((DownloadStatusEnum, List<Mandant>, string));
            using (var done = new ManualResetEventSlim())
            {
                new MandatenList(_auth, (status, mandanten, message) =>
                {
                    result = (status, mandanten, message);
                    done.Set();
                }).Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the client list reported nothing");
            }
            return result;
        }

        [Fact]
        public void AStoppedDownloadLeavesTheRemainingDocuments()
        {
            Answer("getDownload.php", "Bescheid 2025");
            var list = new DownloadDocumentList();
            for (var i = 1; i <= 3; i++)
                list.Add(new DownloadDocument(i.ToString(), "bescheid" + i + ".txt", DtsCategoryEnum.Steuerbescheide, "0", "3", "10042"));
            Download download = null;
            using (var done = new ManualResetEventSlim())
            {
                download = new Download(_auth, list, (status, doc, message) =>
                {
                    // the user cancels once the first document has arrived
                    if (status == DownloadStatusEnum.FileFinished)
                        download.Stop();
                }, status => done.Set());
                download.Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the download did not end");
            }
            Assert.Equal("Bescheid 2025", Encoding.UTF8.GetString(list[0].Document));
            Assert.Null(list[1].Document);
            Assert.Null(list[2].Document);
        }
    }
}
