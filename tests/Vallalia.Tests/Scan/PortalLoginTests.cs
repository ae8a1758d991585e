using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Stubs.Portal;
using Xunit;
using PortalSettings = Vallalia.Kanzlei.Scan.Portal.Connection.Properties.Settings;
using AuthenticationStatusEnum = Vallalia.Portal.Connection.AuthenticationStatusEnum;
using DtsCategoryEnum = Vallalia.Portal.Connection.DtsCategoryEnum;
using DTSCategoryEnum = Vallalia.Portal.Connection.DTSCategoryEnum;
using TransferDocumentDTS = Vallalia.Portal.Connection.TransferDocumentDTS;
using TransferDocuments = Vallalia.Portal.Connection.TransferDocuments;
using TransferStatusEnum = Vallalia.Portal.Connection.TransferStatusEnum;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The scan client's sign-in (AuthManager, as the login dialog starts it) and upload (Transfer, as
    /// DTSUploadForm starts it) against the portal stand-in.
    /// </summary>
    public class PortalLoginTests : IDisposable
    {
        private readonly PortalServer _portal;

        public PortalLoginTests()
        {
            _portal = new PortalServer(Path.Combine(Path.GetTempPath(), "vallalia-portal-" + Guid.NewGuid().ToString("N")));
            _portal.AddAccount(new PortalAccount { Portal = "kanzlei1", User = "mueller", Password = "geheim", Mandant = "10042", UserPerm = "Kunde", FullName = "Erika Müller", MaxStackSize = 50, ColorScanAllowed = true });
            PortalSettings.Default.PortalServer = _portal.ScriptAddress;
        }

        public void Dispose() => _portal.Dispose();

        internal static List<KeyValuePair<AuthenticationStatusEnum, string>> SignIn(AuthManager manager, string password, string user = "mueller")
        {
            var steps = new List<KeyValuePair<AuthenticationStatusEnum, string>>();
            using (var done = new ManualResetEventSlim())
            {
                manager.AuthenticateMandant("kanzlei1", user, password, (status, message) =>
                {
                    lock (steps) steps.Add(new KeyValuePair<AuthenticationStatusEnum, string>(status, message));
                    if (status == AuthenticationStatusEnum.FinishLogin || status == AuthenticationStatusEnum.FinishError)
                        done.Set();
                }, url => done.Set());
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            return steps;
        }

        [Fact]
        public void LoginFillsTheClientsDataAndOpensASession()
        {
            _portal.WebservicePort = 4443;
            _portal.WebserviceCertHash = "AB12";
            var manager = new AuthManager();
            var steps = SignIn(manager, "geheim");

            Assert.Equal(AuthenticationStatusEnum.FinishLogin, steps[steps.Count - 1].Key);
            var auth = manager.AuthenticationData;
            Assert.True(auth.IsLogin);
            // the online server the apps are started against
            Assert.Equal(4443, auth.Webserviceport);
            Assert.Equal("AB12", auth.WebserviceCertHash);
            Assert.Equal("10042", auth.Mandantnummer);
            Assert.Equal("Erika Müller", auth.FullName);
            Assert.False(auth.Sachbearbeiter);
            // the batch scan's settings of the account
            Assert.Equal(50, auth.MaxStackSize);
            Assert.True(auth.ColorScanAllowed);
            Assert.True(AuthManager.IsAuthenticated(auth));
        }

        [Fact]
        public void PasswordChangeRefusesAWrongOldPasswordAndTheNewOneSignsIn()
        {
            var manager = new AuthManager();
            Assert.Equal(AuthenticationStatusEnum.FinishLogin, SignIn(manager, "geheim").Last().Key);
            // as the scan client's start sets it from the PortalServer setting
            Vallalia.Portal.Connection.ServerInformation.PortalServer = "http://127.0.0.1:" + _portal.Port;
            System.ComponentModel.AsyncCompletedEventArgs Change(string oldPassword, string newPassword)
            {
                var change = new Vallalia.Portal.Connection.PasswordChange();
                System.ComponentModel.AsyncCompletedEventArgs result = null;
                using (var done = new ManualResetEventSlim())
                {
                    change.TaskCompleted += (s, e) => { result = e; done.Set(); };
                    var auth = manager.AuthenticationData;
                    change.ChangeAsync(oldPassword, newPassword, auth.Kanzlei, auth.User, auth.SessionId);
                    Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
                }
                return result;
            }

            Assert.IsType<Vallalia.Portal.Connection.PortalException>(Change("falsch", "neuesPasswort").Error);
            var changed = Change("geheim", "neuesPasswort");
            Assert.Null(changed.Error);
            Assert.Equal("Das Passwort wurde geändert.", changed.UserState);

            Assert.Equal(AuthenticationStatusEnum.FinishError, SignIn(new AuthManager(), "geheim").Last().Key);
            Assert.Equal(AuthenticationStatusEnum.FinishLogin, SignIn(new AuthManager(), "neuesPasswort").Last().Key);
        }

        [Fact]
        public void ClerkWindowKeepsTheDtsAndBelegmasterTabsOfTheAccountsRights()
        {
            _portal.AddAccount(new PortalAccount { Portal = "kanzlei1", User = "schmidt", Password = "geheim", Mandant = "0", UserPerm = "Mitarbeiter", FullName = "Hans Schmidt", Belegmaster = true, Dts = true });
            _portal.AddAccount(new PortalAccount { Portal = "kanzlei1", User = "meier", Password = "geheim", Mandant = "0", UserPerm = "Mitarbeiter", FullName = "Jo Meier" });
            string[] Tabs(string user)
            {
                var manager = new AuthManager();
                Assert.Equal(AuthenticationStatusEnum.FinishLogin, SignIn(manager, "geheim", user).Last().Key);
                Assert.True(manager.AuthenticationData.Sachbearbeiter);
                using (var form = new Vallalia.Kanzlei.Scan.frm_ScanAndSave(manager.AuthenticationData))
                    return FindTabControl(form).TabPages.Cast<System.Windows.Forms.TabPage>().Select(p => p.Text).ToArray();
            }

            Assert.Equal(new[] { "DTS", "Belegmaster" }, Tabs("schmidt").Take(2));
            Assert.Empty(Tabs("meier").Intersect(new[] { "DTS", "Belegmaster" }));
        }

        private static System.Windows.Forms.TabControl FindTabControl(System.Windows.Forms.Control control)
        {
            if (control is System.Windows.Forms.TabControl tabs) return tabs;
            return control.Controls.Cast<System.Windows.Forms.Control>().Select(FindTabControl).FirstOrDefault(t => t != null);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var manager = new AuthManager();
            var steps = SignIn(manager, "falsch");

            Assert.Contains(steps, s => s.Key == AuthenticationStatusEnum.Error);
            Assert.Equal(AuthenticationStatusEnum.FinishError, steps[steps.Count - 1].Key);
            Assert.False(manager.AuthenticationData.IsLogin);
            Assert.False(AuthManager.IsAuthenticated(manager.AuthenticationData));
        }

        [Fact]
        public void UploadSendsTheFileToThePortal()
        {
            var manager = new AuthManager();
            var steps = SignIn(manager, "geheim");
            Assert.Equal(AuthenticationStatusEnum.FinishLogin, steps[steps.Count - 1].Key);
            var file = Path.Combine(Path.GetTempPath(), "vallalia-upload-" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllBytes(file, new byte[] { 0x25, 0x50, 0x44, 0x46, 0x00, 0xFF, 0x0D, 0x0A, 0x42 });
            var docs = new TransferDocuments { new TransferDocumentDTS(file, DtsCategoryEnum.Kontoauszüge, "PDF") };
            var statuses = new List<TransferStatusEnum>();
            using (var done = new ManualResetEventSlim())
            {
                new Transfer(manager.AuthenticationData, docs, (doc, status, message) => { lock (statuses) statuses.Add(status); },
                    status => done.Set()).Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            File.Delete(file);

            Assert.Equal(TransferStatusEnum.FileFinished, statuses[statuses.Count - 1]);
            var upload = Assert.Single(_portal.Uploads);
            Assert.Equal("mueller", upload.User);
            Assert.Equal(Path.GetFileName(file), upload.FileName);
            Assert.Equal("2", upload.Fields["art"]);
            Assert.Equal(new byte[] { 0x25, 0x50, 0x44, 0x46, 0x00, 0xFF, 0x0D, 0x0A, 0x42 }, File.ReadAllBytes(upload.StoredPath));
        }

        [Fact]
        public void DtsUploadSendsASepaFileAsItsOwnCategory()
        {
            var manager = new AuthManager();
            Assert.Equal(AuthenticationStatusEnum.FinishLogin, SignIn(manager, "geheim").Last().Key);
            var file = Path.Combine(Path.GetTempPath(), "vallalia-sepa-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<Document/>");
            var item = new DTSItem(file, DTSCategoryEnum.DTAUS, "XML");
            var statuses = new List<TransferStatusEnum>();
            using (var done = new ManualResetEventSlim())
            {
                new DtsDocsTransfer(manager.AuthenticationData, new List<DTSItem> { item }, (doc, status, message) => { lock (statuses) statuses.Add(status); },
                    status => done.Set()).Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            File.Delete(file);

            Assert.Equal(TransferStatusEnum.FileFinished, statuses.Last());
            Assert.Empty(item.Errors);
            var upload = Assert.Single(_portal.Uploads);
            Assert.Equal(Path.GetFileName(file), upload.FileName);
            // a SEPA file of the DTAUS category goes as category 12
            Assert.Equal("12", upload.Fields["art"]);
            Assert.Equal("<Document/>", File.ReadAllText(upload.StoredPath));
        }
    }
}
