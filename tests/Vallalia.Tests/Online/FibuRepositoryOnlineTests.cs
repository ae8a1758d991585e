using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using Vallalia.FakturaLib;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The article editors' account and tax-key lookups (062 RuntimeEnvironment.GetSachkonto/GetSteuerschluessel) resolve
    /// 045 IFibuRepository from the registered online data factory: 046 FibuRepository answers them through the online
    /// stand-in from the stored account and tax key.
    /// </summary>
    public sealed class FibuRepositoryOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _kontoId;
        private bool _registered;

        public FibuRepositoryOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
            {
                // the revenue account 8400 of SKR 03 with the tax key 3 in its data
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var ust19 = new Steuerschluessel { Nummer = 3, ArchivKz = ArchivKennzeichnen.Kanzlei };
                ust19.AddDaten(new DateTime(2020, 1, 1)).Steuersatz = 19m;
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { ust19 });
                var konto = new Sachkonto { Nummer = "8400", ArchivKz = ArchivKennzeichnen.Vallalia };
                konto.SetKontonummer(plan, "8400");
                var daten = konto.AddDaten(DateTime.MinValue); // the first data, as the account editors lay them out
                (daten.BezeichnungFibu, daten.SteuerschluesselId) = ("Erlöse 19 % USt", ust19.Id);
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { konto });
                _kontoId = konto.Id;
            }
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.Start();
        }

        public void Dispose()
        {
            // a factory this test registered goes again, so that a later start in the process registers its own
            if (_registered)
                typeof(DataFactoryRegistrar).GetMethod("Unregister", Type.EmptyTypes).Invoke(null, null);
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void TheArticleEditorsLookupsGetTheStoredAccountAndItsTaxKey()
        {
            if (_server == null)
                return;
            // the online data factory as the program registers it (once per process), with 046's repository added as the
            // signature check finds none by itself
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            var factory = (OnlineDataFactory)DataFactoryRegistrar.GetDataFactory(DataAccessType.Online);
            if (factory == null)
            {
                (factory = new OnlineDataFactory(DefaultApplicationModel.CurrentInstance ?? DefaultApplicationModel.Register(ApplicationScenario.Online), environment)).Register();
                _registered = true;
            }
            else
            {
                factory.Environment = environment;
                foreach (var service in new OnlineWebServiceCreator(environment).GetWebservices())
                    factory.RegisterWebservice(service);
            }
            factory.AddRepository(typeof(IFibuRepository), typeof(FibuRepository));

            using (var umgebung = new RuntimeEnvironment(new Mandant { Id = 12, Nummer = 10012 }, 1, null, null, new FakturaPrivilege(), Modus.Online, null))
            {
                var konto = umgebung.GetSachkonto(_kontoId);
                Assert.Equal("8400", konto.Nummer);
                Assert.Equal(3, umgebung.GetSteuerschluessel(konto.CurrentDaten.SteuerschluesselId).Nummer);
                Assert.Null(umgebung.GetSteuerschluessel(_kontoId + 1000));
            }
        }
    }
}
