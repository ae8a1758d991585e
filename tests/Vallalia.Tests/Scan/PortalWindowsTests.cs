using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Stubs.Portal;
using Xunit;
using PortalSettings = Vallalia.Kanzlei.Scan.Portal.Connection.Properties.Settings;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The portal connection's windows as they are made from their designer resources: the download dialog lists the
    /// signed-in client's documents from the portal stand-in; the update window, the proxy settings (as the sign-in's
    /// proxy button opens them) and 101's item list and preview are made; the proxy settings file keeps its password.
    /// </summary>
    public class PortalWindowsTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "vallalia-portalwindows-" + Guid.NewGuid().ToString("N"));
        private readonly PortalServer _portal;

        public PortalWindowsTests()
        {
            _portal = new PortalServer(Path.Combine(_root, "portal"));
            _portal.AddAccount(new PortalAccount { Portal = "kanzlei1", User = "mueller", Password = "geheim", Mandant = "10042", FullName = "Erika Müller", Dts = true });
            PortalSettings.Default.PortalServer = _portal.ScriptAddress;
            Vallalia.Portal.Connection.ServerInformation.PortalServer = "http://127.0.0.1:" + _portal.Port;
        }

        public void Dispose()
        {
            _portal.Dispose();
            Directory.Delete(_root, true);
        }

        [Fact]
        public void TheDownloadDialogListsTheClientsDocumentsAndTheOtherWindowsAreMade()
        {
            var folder = Directory.CreateDirectory(Path.Combine(_root, "documents", "5")).FullName;
            File.WriteAllText(Path.Combine(folder, "bescheid.txt"), "Bescheid 2025");
            _portal.AddDocuments("kanzlei1", "10042", Path.GetDirectoryName(folder));
            var manager = new AuthManager();
            PortalLoginTests.SignIn(manager, "geheim");

            using (var dialog = new Vallalia.Portal.Connection.TransferDownloadDialog(manager.AuthenticationData, doc => { }))
            {
                dialog.Show();
                var grid = (global::C1.Win.C1FlexGrid.C1FlexGrid)dialog.Controls.Find("_c1Flex", true).Single();
                // the designer's empty row stands until the list arrives
                for (var i = 0; i < 400 && grid.Rows[1].UserData == null; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(25);
                }
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal(true, grid[1, 0]);
                Assert.EndsWith(": bescheid.txt", (string)grid[1, 1]);
            }
            using (new Vallalia.Portal.Connection.UpdateForm("http://127.0.0.1:" + _portal.Port + "/setup.msi"))
            using (new Vallalia.Portal.Proxy.ProxySettings())
            using (new Vallalia.Kanzlei.DTS.ItemsViewControl())
            using (new Vallalia.Kanzlei.DTS.ItemPreviewControl())
            {
            }
        }

        /// <summary>
        /// The proxy settings (Settings.cfg in the user's application data) keep the password protected for the user,
        /// and read it back; a file an earlier version wrote, with the password in plain text, still reads.
        /// </summary>
        [Fact]
        public void TheProxyPasswordIsStoredProtectedAndAFileWrittenBeforeStillReads()
        {
            var settings = typeof(Vallalia.Portal.Proxy.Settings);
            var config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_root, "config"));
            try
            {
                var file = Path.Combine(_root, "config", "vallalia", "ASP.Client", "Settings.cfg");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file, new[] { "[Proxy]", "Password=geheim", "Port=3128", "Server=proxy.kanzlei.example", "UseIESettings=False", "UsePassword=True", "UseProxy=True", "User=mueller" });
                settings.TypeInitializer.Invoke(null, null);
                Assert.Equal("geheim", Vallalia.Portal.Proxy.Settings.Password);

                Vallalia.Portal.Proxy.Settings.Save();
                Assert.DoesNotContain("geheim", File.ReadAllText(file));
                settings.TypeInitializer.Invoke(null, null);
                Assert.Equal("geheim", Vallalia.Portal.Proxy.Settings.Password);
                Assert.Equal("mueller", Vallalia.Portal.Proxy.Settings.User);
                Assert.Equal(3128, Vallalia.Portal.Proxy.Settings.Port);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
                settings.TypeInitializer.Invoke(null, null);
            }
        }
    }
}
