using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Vallalia.Applications;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Online.Repositories;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>A ledger account is saved through the online account repository (051) and loaded back.</summary>
    public class KontoRepositoryOnlineTests : IDisposable
    {
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();

        public KontoRepositoryOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void LedgerAccountIsSavedAndLoadedBack()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var factory = new OnlineDataFactory(DefaultApplicationModel.Register(ApplicationScenario.Online), environment))
            using (var repository = new KontoRepository(factory))
            {
                var konto = new Sachkonto { MandantId = 12, Nummer = "4400" };
                Assert.True(repository.SaveSachkonto(konto));
                Assert.NotEqual(0, konto.Id);

                konto.Nummer = "4401";
                repository.SaveSachkonto(konto);
                var loaded = repository.GetSachkonto(konto.Id);
                Assert.Equal("4401", loaded.Nummer);
                Assert.Equal(12, loaded.MandantId);
                Assert.Null(repository.GetSachkonto(konto.Id + 1));
                repository.SaveSachkonto(new Sachkonto { MandantId = 13, Nummer = "4400" });
                Assert.Equal(new[] { konto.Id }, repository.GetSachkonten(12).Select(k => k.Id));
            }
        }
    }
}
