using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Vallalia.Applications;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Online;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>An article is saved through the online article repository (046) and loaded back.</summary>
    public class ArtikelRepositoryOnlineTests : IDisposable
    {
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();

        public ArtikelRepositoryOnlineTests()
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
        public void ArticleIsSavedAndLoadedBack()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var factory = new OnlineDataFactory(DefaultApplicationModel.Register(ApplicationScenario.Online), environment))
            using (var repository = new ArtikelRepository(factory))
            {
                var saved = repository.SaveArtikel(new TextArtikel(new FakturaArtikelBase { MandantId = 12, Nummer = "T-1", Bezeichnung = "Hinweistext" }));
                Assert.NotEqual(0, saved.DbData.Id);

                var loaded = Assert.IsType<TextArtikel>(repository.LoadArtikel(saved.DbData.Id));
                Assert.Equal("T-1", loaded.Nummer);
                Assert.Equal(12, loaded.MandantId);
                repository.SaveArtikel(new TextArtikel(new FakturaArtikelBase { MandantId = 13, Nummer = "T-9" }));
                Assert.Equal(new[] { "T-1" }, repository.LoadArtikelCollection(12).GetEnumerable().Select(a => a.DbData.Nummer));

                // An article of no client is refused before the service is called.
                Assert.Throws<ArgumentException>(() => repository.SaveArtikel(new TextArtikel(new FakturaArtikelBase { Nummer = "T-2" })));
            }
        }
    }
}
