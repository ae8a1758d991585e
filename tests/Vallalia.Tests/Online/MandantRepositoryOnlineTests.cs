using System;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Online.Repositories;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The online client repository (051) reads a client, its number and name through the Stamm service from the client manager;
    /// the stand-in's client line on another start keeps what the program stored, and a client the program saves later gets its own id.
    /// </summary>
    public class MandantRepositoryOnlineTests : IDisposable
    {
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();

        public MandantRepositoryOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(1, 10012, "Bäckerei Korn");
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void ClientIsFoundByNumberAndNamedKeepsItsDataOnAnotherStartAndOneSavedLaterGetsItsOwnId()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var factory = new OnlineDataFactory(DefaultApplicationModel.Register(ApplicationScenario.Online), environment))
            using (var repository = new MandantRepository(factory))
            {
                var id = repository.GetIdByNumber(10012);
                Assert.Equal(1, id);
                Assert.Equal("10012 Bäckerei Korn", repository.GetName(id, true));
                Assert.Equal("Bäckerei Korn", repository.GetName(id, false));
                Assert.Equal(0, repository.GetIdByNumber(99999));
                Assert.Equal("Bäckerei Korn", repository.GetMandant(id).Bezeichnung);

                var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
                using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
                {
                    var mandanten = pool.GetManager<MandantManager>();
                    var korn = mandanten.LoadMandant<Mandant>(id);
                    korn.UStId = "DE123456789";
                    mandanten.SaveMandant(korn);
                    _server.AddMandant(1, 10012, "Bäckerei Korn");
                    var blatt = new Mandant { Nummer = 10013, Bezeichnung = "Gärtnerei Blatt", Person = new JuristischePerson() };
                    mandanten.SaveMandant(blatt);
                    Assert.Equal(blatt.Id, repository.GetIdByNumber(10013));
                }
                Assert.Equal("DE123456789", repository.GetMandant(id).UStId);
            }
        }
    }
}
