using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Beratung.Tacho;
using Vallalia.Kanzlei.Scan;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Kanzlei.Scan.ScanAndSave.DTS;
using Vallalia.Stubs.Portal;
using Vallalia.Tests.Deployment;
using Xunit;
using PortalSettings = Vallalia.Kanzlei.Scan.Portal.Connection.Properties.Settings;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The scan client behind its sign-in (AuthManager against the portal stand-in), as 001's start opens its windows:
    /// the client window with its dial, the batch scan started from it, the stack tracking, and a clerk's scan and import.
    /// </summary>
    public class ScanClientTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "vallalia-scanclient-" + Guid.NewGuid().ToString("N"));
        private readonly PortalServer _portal;
        private readonly AuthInfo _auth;

        public ScanClientTests()
        {
            _portal = new PortalServer(Path.Combine(_root, "portal"));
            _portal.AddAccount(new PortalAccount { Portal = "kanzlei1", User = "mueller", Password = "geheim", Mandant = "10042", FullName = "Erika Müller", Dts = true });
            PortalSettings.Default.PortalServer = _portal.ScriptAddress;
            // as the scan client's start sets it from the PortalServer setting
            Vallalia.Portal.Connection.ServerInformation.PortalServer = "http://127.0.0.1:" + _portal.Port;
            var manager = new AuthManager();
            PortalLoginTests.SignIn(manager, "geheim");
            _auth = manager.AuthenticationData;
        }

        public void Dispose()
        {
            _portal.Dispose();
            Directory.Delete(_root, true);
        }

        /// <summary>A document for the client on the portal, in the folder of its category number.</summary>
        private string PlaceDocument(int category, string name, Action<string> write)
        {
            var folder = Path.Combine(_root, "documents", category.ToString());
            Directory.CreateDirectory(folder);
            _portal.AddDocuments("kanzlei1", "10042", Path.GetDirectoryName(folder));
            write(Path.Combine(folder, name));
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// Hands the background workers' reports to this thread's messages, as the program's one UI thread gets them:
        /// Mono's WindowsFormsSynchronizationContext posts to the thread that made the first one, an earlier test's.
        /// A window made after it no longer puts Mono's context in its place.
        /// </summary>
        internal sealed class ThisThreadsContext : SynchronizationContext
        {
            private readonly Control _target = new Control();

            public ThisThreadsContext()
            {
                _target.CreateControl();
                WindowsFormsSynchronizationContext.AutoInstall = false;
            }

            public override void Post(SendOrPostCallback d, object state) => _target.BeginInvoke(d, state);

            public override void Send(SendOrPostCallback d, object state) => _target.Invoke(d, state);
        }

        private static void Pump(Func<bool> done)
        {
            for (var i = 0; i < 400 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
            Assert.True(done());
        }

        [Fact]
        public void TheClientWindowShowsTheDialFromTheClientsDashboardFileAndTheCountOfNewDocuments()
        {
            PlaceDocument(15, "bm_20261201090000.bmexz", file =>
            {
                using (var zip = System.IO.Compression.ZipFile.Open(file, System.IO.Compression.ZipArchiveMode.Create))
                using (var w = new StreamWriter(zip.CreateEntry("Tacho Values").Open()))
                    w.Write("[Allg]\r\nS=20261130\r\n[Liqui]\r\nS=-12500\r\nL=40000\r\nD=1\r\n");
            });
            PlaceDocument(5, "bescheid.txt", file => File.WriteAllText(file, "Bescheid 2025"));
            PlaceDocument(2, "kontoauszug.txt", file => File.WriteAllText(file, "Auszug 12/2026"));
            // With the document transfer right the window asks for the count of new documents 5 s after it is shown;
            // the dial has taken its dashboard file by then.
            using (var window = new frm_Mandant(_auth))
            {
                var dial = window.Controls.OfType<TachoControl>().Single();
                window.Show();
                Pump(() => dial.Visible && dial.DisplayAvailable);
                Assert.Equal(new DateTime(2026, 12, 1, 9, 0, 0), dial.ExportDateTime);

                // Mono shows the tray balloon as a window of its own, with the message as its text
                Form Balloon() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "BalloonWindow");
                Pump(() => Balloon() != null);
                Assert.Equal("NewDocAvailableNum 2", Balloon().Text);
                // the balloon outlives the window: closed, so that no later test finds it open
                Balloon().Close();
            }
        }

        [Fact]
        public void TheClientsDocumentsAreListedAndDownloadedAndTheCountFalls()
        {
            PlaceDocument(5, "bescheid.txt", file => File.WriteAllText(file, "Bescheid 2025"));
            int Count()
            {
                var count = -1;
                using (var done = new ManualResetEventSlim())
                {
                    new Vallalia.Portal.Connection.getDownloadCount(_auth, (status, n, message) => { count = n; done.Set(); }).Start();
                    Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
                }
                return count;
            }
            Assert.Equal(1, Count());

            // as the clerk window's download window (DTSDownloadForm) fetches the list and then the ticked documents
            var list = new Vallalia.Portal.Connection.DownloadDocumentList();
            using (var done = new ManualResetEventSlim())
            {
                new Vallalia.Portal.Connection.DownloadList(_auth, (status, docs, message) => { list = docs; done.Set(); }).Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            var doc = Assert.Single(list);
            Assert.Equal("bescheid.txt", doc.Filename);
            Assert.Equal(Vallalia.Portal.Connection.DtsCategoryEnum.Steuerbescheide, doc.Category);
            Assert.False(doc.Archiv);
            using (var done = new ManualResetEventSlim())
            {
                new Vallalia.Portal.Connection.Download(_auth, list, (status, d, message) => { }, status => done.Set()).Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            Assert.Equal("Bescheid 2025", System.Text.Encoding.UTF8.GetString(doc.Document));
            // a downloaded document goes to the archive
            Assert.Equal(0, Count());
        }

        [Fact]
        public void AStoppedDownloadLeavesTheRemainingDocuments()
        {
            for (var i = 1; i <= 3; i++)
                PlaceDocument(5, "bescheid" + i + ".txt", file => File.WriteAllText(file, "Bescheid 2025"));
            var list = new Vallalia.Portal.Connection.DownloadDocumentList();
            using (var done = new ManualResetEventSlim())
            {
                new Vallalia.Portal.Connection.DownloadList(_auth, (status, docs, message) => { list = docs; done.Set(); }).Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            Assert.Equal(3, list.Count);
            Vallalia.Portal.Connection.Download download = null;
            using (var done = new ManualResetEventSlim())
            {
                // the user cancels once the first document has arrived
                download = new Vallalia.Portal.Connection.Download(_auth, list, (status, d, message) =>
                {
                    if (status == Vallalia.Portal.Connection.DownloadStatusEnum.FileFinished)
                        download.Stop();
                }, status => done.Set());
                download.Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            Assert.Single(list, d => d.Document != null);
        }

        [Fact]
        public void TheClerksDownloadWindowListsTheClientsDocumentUnderItsCategory()
        {
            PlaceDocument(5, "bescheid.txt", file => File.WriteAllText(file, "Bescheid 2025"));
            var work = Directory.CreateDirectory(Path.Combine(_root, "work")).FullName;

            // as the clerk window's Download opens it
            using (var window = new DTSDownloadForm(_auth, new DTSProperties(work, _auth.DtsOfficeDocsAktiv)))
            {
                window.Show();
                var grid = (global::C1.Win.C1FlexGrid.C1FlexGrid)window.Controls.Find("downloadGrid", true).Single();
                Pump(() => grid.Rows.Count == 3);
                Assert.Equal(DTSDownloadForm.GetCategoryString(DTSCategoryEnum.Steuerbescheide), grid[0, 0]);
                Assert.Equal("bescheid.txt", grid[1, 3]);
                Assert.Equal(true, grid[1, 1]);
                Assert.Equal("Archiv", grid[2, 0]);
            }
        }

        [Fact]
        public void TheBatchScanStartsForTheSignedInClient()
        {
            var exe = BuiltProgram.CopyToTemp(BuiltProgram.Find("005_VallaliaKanzleiScan", "Vallalia.Stapelscan.exe"));
            StapelscanStartTests.SetDiscovery(exe + ".config", _portal.DiscoveryAddress);
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            var home = Path.Combine(_root, "home");
            var saved = new[] { Environment.CurrentDirectory, Environment.GetEnvironmentVariable("PATH"), Environment.GetEnvironmentVariable("HOME") };
            var apps = new Apps(_auth);
            try
            {
                // Under Mono a program started by its bare name is looked up on the PATH.
                Environment.CurrentDirectory = Path.GetDirectoryName(exe);
                Environment.SetEnvironmentVariable("PATH", Path.GetDirectoryName(exe) + ":" + saved[1]);
                Environment.SetEnvironmentVariable("HOME", home);
                apps.StartStapelscan(null, Path.Combine(_root, "work", "10042"));

                // The batch scan keeps the settings of its client under the client's number.
                var settings = Path.Combine(home, ".config", "vallalia", "Stapelscan", "Settings.cfg");
                var deadline = DateTime.UtcNow.AddSeconds(60);
                while (DateTime.UtcNow < deadline && !(File.Exists(settings) && File.ReadAllText(settings).Contains("[10042]")))
                    Thread.Sleep(250);
                Assert.Contains("[10042]", File.ReadAllText(settings));
                Assert.True(apps.IsProgramActiv, "the batch scan ended instead of opening its window");
            }
            finally
            {
                apps.TerminateAll();
                Environment.CurrentDirectory = saved[0];
                Environment.SetEnvironmentVariable("PATH", saved[1]);
                Environment.SetEnvironmentVariable("HOME", saved[2]);
                Directory.Delete(Path.GetDirectoryName(exe), true);
            }
        }

        [Fact]
        public void TheStackTrackingShowsTheStacksThePortalKeepsForTheClient()
        {
            var stack = _portal.AddStack(new PortalStack { Portal = "kanzlei1", Mandant = "10042", Number = 4711 });
            stack.States.Add(new KeyValuePair<byte, DateTime>(1, DateTime.Now.AddHours(-1)));
            _portal.AddStack(new PortalStack { Portal = "kanzlei1", Mandant = "10043", Number = 4712 }).States.Add(new KeyValuePair<byte, DateTime>(1, DateTime.Now));

            using (var window = new StapelVerfolgung { AuthInfo = _auth })
            {
                window.Show();
                Application.DoEvents();
                var grid = (global::C1.Win.C1FlexGrid.C1FlexGrid)window.Controls.Find("bmStatGrid", true).Single();
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("4711", grid[1, "StapelNr"].ToString());
            }
        }

        [Fact]
        public void TheImportCopiesTheTickedDocumentsIntoTheUploadFolder()
        {
            var work = Directory.CreateDirectory(Path.Combine(_root, "work")).FullName;
            var source = Directory.CreateDirectory(Path.Combine(_root, "import")).FullName;
            File.WriteAllText(Path.Combine(source, "rechnung.pdf"), "%PDF-1.4");
            using (var bmp = new Bitmap(40, 30))
                bmp.Save(Path.Combine(source, "quittung.png"), ImageFormat.Png);
            var properties = new DTSProperties(work, _auth.DtsOfficeDocsAktiv);

            // As the clerk window's "Kopieren" opens it, with the last import folder.
            using (var dialog = new DocumentImportDialog(properties, source))
            {
                var imported = new List<string>();
                dialog.ImportedDocumentsEvent += (s, e) => imported.AddRange(e.ImportedDocuments);
                SynchronizationContext.SetSynchronizationContext(new ThisThreadsContext());
                dialog.Show();
                var grid = (global::C1.Win.C1FlexGrid.C1FlexGrid)dialog.Controls.Find("docImportGrid", true).Single();
                var import = (Button)dialog.Controls.Find("importBn", true).Single();
                Pump(() => grid.Rows.Count == 3 && import.Enabled);
                grid[1, "Selected"] = true;
                grid[2, "Selected"] = true;
                import.PerformClick();
                Pump(() => dialog.IsDisposed);

                Assert.Equal(2, imported.Count);
                Assert.True(File.Exists(Path.Combine(properties.UploadDir, "rechnung.pdf")));
                Assert.True(File.Exists(Path.Combine(properties.UploadDir, "quittung.png")));
                Assert.True(File.Exists(Path.Combine(source, "quittung.png")));
            }
        }

        [Fact]
        public void AClerksScanTakesThePageFromTheScanner()
        {
            Environment.SetEnvironmentVariable("VALLALIA_RDS_CHANNELS", "local");
            try
            {
                using (var owner = new Form())
                using (var controller = new ScanController(owner))
                {
                    var source = ScanController.GetSources(owner, true).Single(s => s.InterfaceType == InterfaceType.WIA && !s.UseCommonDialog);
                    var pages = new List<Image>();
                    controller.ImagesScanned += (s, e) => pages.AddRange(e.Images);
                    controller.Scan(source);

                    Assert.Equal(1754, Assert.Single(pages).Height);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("VALLALIA_RDS_CHANNELS", null);
            }
        }
    }
}
