using System;
using System.IO;
using Vallalia.Kanzlei.Portal;
using Vallalia.Stubs.Portal;
using Xunit;
using PortalSettings = Vallalia.Kanzlei.Scan.Portal.Connection.Properties.Settings;
using ServerInformation = Vallalia.Portal.Connection.ServerInformation;

namespace Vallalia.Tests.Payments
{
    /// <summary>
    /// The exporters' portal upload as PortalUpload runs it: an office client signs in (LoginRequest) and its
    /// export file goes up through DTSUploadManager, against the portal stand-in.
    /// </summary>
    public class PortalUploadLoginTests : IDisposable
    {
        private readonly PortalServer _portal;
        private readonly Guid _kanzlei = Guid.NewGuid();

        public PortalUploadLoginTests()
        {
            _portal = new PortalServer(Path.Combine(Path.GetTempPath(), "vallalia-portal-" + Guid.NewGuid().ToString("N")));
            _portal.AddAccount(new PortalAccount { Portal = _kanzlei.ToString(), User = "42", Password = string.Empty, Mandant = "42" });
            PortalSettings.Default.PortalServer = _portal.ScriptAddress;
            ServerInformation.PortalServer = "http://127.0.0.1:" + _portal.Port;
        }

        public void Dispose() => _portal.Dispose();

        [Fact]
        public void OfficeClientSignsInAndUploadsTheExportFile()
        {
            var auth = new LoginRequest(new AuthInfo(_kanzlei, 42)).StartLoginSync();
            Assert.False(string.IsNullOrEmpty(auth.SessionID));

            var file = Path.Combine(Path.GetTempPath(), "sepa-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<Document/>");
            new DTSUploadManager(auth).UploadMandantDocumentSync(new DTSUploadDokument(DTSKategorie.Dtaus, file));

            var upload = Assert.Single(_portal.Uploads);
            Assert.Equal(Path.GetFileName(file), upload.FileName);
            Assert.Equal("42", upload.User);
        }

        [Fact]
        public void UnknownClientIsRefused()
        {
            Assert.Throws<InvalidOperationException>(() => new LoginRequest(new AuthInfo(_kanzlei, 7)).StartLoginSync());
        }
    }
}
