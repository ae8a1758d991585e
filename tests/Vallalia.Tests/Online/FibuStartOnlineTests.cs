using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The first calls of the bookkeeping start's window (068 MainForm) through FibuClientService against the online
    /// stand-in: the licence list grants nothing, so the client's own check refuses; the clients, and a client with its
    /// fiscal years, come from the project's managers on the server's database.
    /// </summary>
    public sealed class FibuStartOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;

        public FibuStartOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddMandant(13, 10013, "Gärtnerei Blatt");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                var jahre = pool.GetManager<WirtschaftsjahrManager>();
                jahre.InsertNew(new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2025, 1, 1), Endedatum = new DateTime(2025, 12, 31) });
                jahre.InsertNew(new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
                jahre.InsertNew(new Wirtschaftsjahr { MandantId = 13, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void LicenceGrantsNothingAndClientsComeWithTheirYears()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            {
                var lizenzen = fibu.GetLizenzen();
                Assert.Equal(LicenseState.Empty, lizenzen.State);
                Assert.NotEqual(LicenseCheckResult.Lizensiert, lizenzen.CheckLizenz(WebFeatureId.OnlineFibu, 12, 0));

                Assert.Equal(new[] { "Bäckerei Korn", "Gärtnerei Blatt" }, fibu.LoadAllowedMandanten().Values.OrderBy(m => m.Nummer).Select(m => m.Bezeichnung));
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                Assert.Equal(10012, mandant.Nummer);
                Assert.Equal(new[] { 2025, 2026 }, jahre.Select(j => j.Beginndatum.Year).OrderBy(y => y));
            }
        }
    }
}
