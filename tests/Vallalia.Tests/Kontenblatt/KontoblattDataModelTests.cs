using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Kontenblatt
{
    /// <summary>
    /// The account sheet's data model (068 KontoblattDataModel, as KontoblattWindowManager opens it) loads the bookings of
    /// one account through the WebFibu client (FibuClientService) from the online stand-in: a booking on the account and
    /// one on its counter account both become rows of the account, from the account's side, in entry-number order.
    /// Accounts its loader thread fetches while the sheet looks up the cache all arrive.
    /// </summary>
    public sealed class KontoblattDataModelTests : IDisposable
    {
        private readonly Online.OnlineServerDatabase _database = new Online.OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;

        public KontoblattDataModelTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            var db = new Npgsql.NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new Vallalia.Data.VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new Vallalia.ManagerPool("W:", con))
            {
                var jahr = new DrariRia.Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2025, 1, 1), Endedatum = new DateTime(2025, 12, 31) };
                pool.GetManager<DrariRia.WirtschaftsjahrManager>().InsertNew(jahr);
                // The project's booking manager numbers them in the order they are saved.
                foreach (var (kontoId, gKontoId, datum, betrag, beleg) in new[]
                         {
                             (1200L, 4400L, new DateTime(2025, 2, 1), 50m, "R-1"), (1000L, 1200L, new DateTime(2025, 2, 15), 30m, "K-2"),
                             (1200L, 8400L, new DateTime(2025, 3, 1), 119m, "R-3"), (1000L, 8400L, new DateTime(2025, 4, 1), 10m, "K-4")
                         })
                    pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new BuchungBilanz
                    {
                        MandantId = 12, WirtschaftsjahrId = jahr.Id, BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = kontoId, GKontoId = gKontoId, Belegdatum = datum,
                        Betrag = betrag, SollHaben = SollHabenKennzeichen.Soll, Belegnummer = beleg, Typ = BuchungBilanzTypen.Finanzbuchhaltung
                    });
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void AccountSheetListsTheAccountsBookingsFromItsSideInEntryOrder()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");

            using (var fibu = FibuClientService.Create(environment))
            using (var model = new KontoblattDataModel(fibu, new DrariRia.Mandant { Id = 12 }, 0, ""))
            {
                var zeilen = model.GetBilanzBuchungen(1200, new DrariRia.Wirtschaftsjahr(), new DateTime(2025, 1, 1), new DateTime(2025, 12, 31),
                    BuchungBilanzTypen.Finanzbuchhaltung, false, false);

                Assert.Equal(new long[] { 1, 2, 3 }, zeilen.Select(z => z.ErfassungsNummer));
                Assert.Equal(new[] { "R-1", "K-2", "R-3" }, zeilen.Select(z => z.BelegNummer));
                Assert.Equal(new[] { "Soll", "Haben", "Soll" }, zeilen.Select(z => z.BuchungBilanzSeperated.SollHaben.ToString()));
                Assert.Equal(1000, zeilen[1].BuchungBilanzSeperated.GKontoId);
            }
        }

        [Fact]
        public void AccountsTheLoaderFetchesWhileTheSheetLooksUpAccountsAllArrive()
        {
            if (_server == null)
                return;
            var kontoIds = new List<long>();
            var db = new Npgsql.NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new Vallalia.Data.VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new Vallalia.ManagerPool("W:", con))
                for (var nr = 10000; nr < 10300; nr++)
                {
                    var konto = new Sachkonto { MandantId = 12, Nummer = nr.ToString() };
                    pool.GetManager<SachkontenManager>().InsertNew(konto);
                    kontoIds.Add(konto.Id);
                }
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");

            using (var fibu = FibuClientService.Create(environment))
            using (var model = new KontoblattDataModel(fibu, new DrariRia.Mandant { Id = 12 }, 0, ""))
            {
                var jahr = new DrariRia.Wirtschaftsjahr();
                var geladen = 0;
                foreach (var id in kontoIds)
                    Assert.Null(model.LazyKonto(jahr, id, k => Interlocked.Increment(ref geladen)));
                // the sheet's own look-ups in the cache while the loader thread fills it
                var bis = DateTime.Now.AddMinutes(1);
                while (Volatile.Read(ref geladen) < kontoIds.Count && DateTime.Now < bis)
                    model.SearchKontoById(jahr, 0);

                Assert.Equal(kontoIds.Count, geladen);
                Assert.NotNull(model.SearchKontoById(jahr, kontoIds.Last()));
            }
        }
    }
}
