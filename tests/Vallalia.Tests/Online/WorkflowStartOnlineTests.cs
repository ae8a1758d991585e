using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using Vallalia.Lizenzen;
using Vallalia.Security;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Vallalia.Workflow;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The calls of the workflow client's start (108 Program.Run and DataModel) through WorkflowServiceClient against the
    /// online stand-in's workflow service (MTOM): the account's workflow rights per client, the search licence (refused),
    /// and the client list with the signed-in user and the firms, from the project's managers on the server's database.
    /// The user (WorkflowUser) needs WPF's PresentationCore; without it (Mono) the list comes back as a fault saying so.
    /// </summary>
    public sealed class WorkflowStartOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _annaId;

        public WorkflowStartOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _annaId = _server.AddAccount(4711, "anna", "geheim");
            _server.AddFirma(3, 1, "Kanzlei Korn");
            _server.AddMandant(12, 10012, "Bäckerei Korn", 3);
            _server.AddMandant(13, 10013, "Gärtnerei Blatt", 3);
            _server.AddPrivileges(4711, "anna", 12, "Start", "Erfassen");
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void StartGetsRightsLicenceAndTheClientsWithTheWorkflowRight()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var client = WorkflowServiceClient.Create(environment, true))
            {
                Assert.True(client.LoadMandantPrivileges(AccountType.WebUser, _annaId, 12).Erfassen);
                Assert.False(client.LoadMandantPrivileges(AccountType.WebUser, _annaId, 12).Dokumente);
                Assert.False(client.LoadMandantPrivileges(AccountType.WebUser, _annaId, 13).Start);
                Assert.NotEqual(LicenseCheckResult.Ok, client.CheckLicense(WebFeatureId.Search, 12));
                if (Type.GetType("System.Windows.Media.Brush, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                {
                    Assert.Contains("PresentationCore", Assert.Throws<FaultException>(() => client.LoadMandanten(out _)).Message);
                    return;
                }
                var mandanten = client.LoadMandanten(out IWorkflowUser user);
                Assert.Equal("Bäckerei Korn", Assert.Single(mandanten).Bezeichnung);
                Assert.True(mandanten[0].Firmen.IsAktiv(3));
                Assert.True(user.IsCurrentUser);
                Assert.Equal("Kanzlei Korn", Assert.Single(user.Firmen).Name);
            }
        }
    }
}
