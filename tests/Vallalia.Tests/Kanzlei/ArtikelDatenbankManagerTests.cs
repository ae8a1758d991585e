using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.ArtikelManager;
using Vallalia.Warenwirtschaft;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The article database manager sums an article's stored stock rows per transfer kind, against a fresh PostgreSQL
    /// database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class ArtikelDatenbankManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public ArtikelDatenbankManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AvailableStockLeavesOutRentedDeletedAndOtherArticles()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var bestaende = pool.GetManager<ArtikelBestandManager>();
                Action<long, ArtikelBestandTransfer, int> buche = (artikelId, art, menge) =>
                    bestaende.InsertNew(new ArtikelBestand { ArtikelId = artikelId, BestandTransfer = art, Menge = menge });
                buche(7, ArtikelBestandTransfer.LieferantZugang, 10);
                buche(7, ArtikelBestandTransfer.LieferantAbgang, 2);
                buche(7, ArtikelBestandTransfer.KundeAbgang, 5);
                buche(7, ArtikelBestandTransfer.KundeZugang, 3);
                buche(8, ArtikelBestandTransfer.LieferantZugang, 100);
                var geloescht = new ArtikelBestand { ArtikelId = 7, BestandTransfer = ArtikelBestandTransfer.LieferantZugang, Menge = 50 };
                bestaende.InsertNew(geloescht);
                bestaende.RemoveExisting(geloescht);

                Assert.Equal(6, new DatenbankManager(pool).GetVerfuegbarenBestand(7));
            }
        }

        [Fact]
        public void ArticlesWithStockAreSavedAndListedAgain()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = new DatenbankManager(pool);
                var hauptgruppe = new Hauptgruppe { Nummer = "1", Bezeichnung = "Software" };
                manager.SaveGruppe(hauptgruppe);
                var gruppe = new Gruppe { Nummer = "10", Bezeichnung = "Lizenzen", Hauptgruppe = hauptgruppe };
                manager.SaveGruppe(gruppe);
                var artikel = new Artikel { Nummer = "4711", Bezeichnung = "Belegscanner", Gruppe = gruppe };
                artikel.Bestaende.Add(new ArtikelBestand { BestandTransfer = ArtikelBestandTransfer.LieferantZugang, Menge = 10 });
                artikel.Bestaende.Add(new ArtikelBestand { BestandTransfer = ArtikelBestandTransfer.KundeAbgang, Menge = 3 });
                manager.SaveArtikel(artikel);

                var neu = new DatenbankManager(pool);
                Artikel geladen = Assert.Single(neu.LoadArtikel(false).Values);
                Assert.Equal("Belegscanner", geladen.Bezeichnung);
                Assert.Equal(2, geladen.Bestaende.Count);
                Assert.Equal(7, neu.GetVerfuegbarenBestand(geladen.Id));
                Assert.Same(neu.LoadHauptgruppen()[hauptgruppe.Id], Assert.Single(neu.LoadGruppen().Values).Hauptgruppe);
            }
        }

        [Fact]
        public void TheCustomersOfTheMerchandiseManagementAreLoadedAsTheirPersons()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // a person who is no customer, then the customer as PersonImporter links it
                var andere = new DrariRia.JuristischePerson();
                andere.Daten.Eigenschaft.Name1 = "Lieferant GmbH";
                pool.GetManager<DrariRia.PersonManager>().SavePerson(andere);
                var kunde = new DrariRia.JuristischePerson();
                kunde.Daten.Eigenschaft.Name1 = "Schmidt GmbH";
                pool.GetManager<DrariRia.PersonManager>().SavePerson(kunde);
                pool.GetManager<WaKriKundeManager>().InsertNew(new WaKriKunde { KundeId = kunde.Id });

                DrariRia.JuristischePerson person = Assert.Single(new DatenbankManager(pool).LoadWarenwirtschaftPersonen<DrariRia.JuristischePerson>());
                Assert.Equal(kunde.Id, person.Id);
            }
        }

        public void Dispose()
        {
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
