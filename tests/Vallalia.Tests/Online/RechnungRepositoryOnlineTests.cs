using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Vallalia.Applications;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Online;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Warenwirtschaft;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>An invoice with its line is saved through the online invoice repository (046) and read back.</summary>
    public class RechnungRepositoryOnlineTests : IDisposable
    {
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();

        public RechnungRepositoryOnlineTests()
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
        public void InvoiceIsSavedAndReadBackWithItsLines()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            var rechnung = new RechnungBase(new FakturaRechnungsBase { MandantId = 12, Nummer = 1001, Datum = new DateTime(2026, 3, 2) }, null);
            var position = rechnung.Positionen.CreateNew();
            position.DbData.Bezeichnung = "Beratung";
            position.DbData.Menge = 2m;
            position.DbData.Einzelpreis = 150m;
            rechnung.Positionen.Add(position);

            using (var factory = new OnlineDataFactory(DefaultApplicationModel.Register(ApplicationScenario.Online), environment))
            using (var repository = new RechnungRepository(factory))
            {
                var saved = repository.SaveRechnung(rechnung, new Wirtschaftsjahr());
                Assert.NotEqual(0, saved.DbData.Id);

                var listed = Assert.Single(repository.LoadRechnungen(12));
                Assert.Equal(1001, listed.DbData.Nummer);
                var line = Assert.Single(repository.LoadRechnungspositionen(listed).Positionen);
                Assert.Equal("Beratung", line.DbData.Bezeichnung);
                Assert.Equal(new DateTime(2026, 3, 2), line.LeistungsdatumVon);
                Assert.NotEqual(0, line.DbData.Id);
                Assert.Empty(repository.LoadRechnungen(13));
            }
        }

        [Fact]
        public void NewInvoiceTakesTheNextProvisionalNumber()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var factory = new OnlineDataFactory(DefaultApplicationModel.Register(ApplicationScenario.Online), environment))
            using (var repository = new RechnungRepository(factory))
            {
                var first = repository.CreateNewRechnung(12, null, new Wirtschaftsjahr());
                Assert.Equal(0, first.DbData.Id);
                Assert.Equal(1, first.DbData.Vorlaeufigenummer);
                Assert.Equal(DateTime.Today, first.Datum);
                repository.SaveRechnung(first, new Wirtschaftsjahr());
                Assert.Equal(2, repository.CreateNewRechnung(12, null, new Wirtschaftsjahr()).DbData.Vorlaeufigenummer);
                Assert.Equal(1, repository.CreateNewRechnung(13, null, new Wirtschaftsjahr()).DbData.Vorlaeufigenummer);
            }
        }
    }
}
