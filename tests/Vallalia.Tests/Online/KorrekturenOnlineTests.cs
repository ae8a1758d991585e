using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// A posting's corrections as the corrections window (090 BuchungKorrekturenForm through 068 BuchungManagement) and the
    /// account sheet's dialog ask them (FibuClientService.LoadBuchungKorrekturen) against the online stand-in, which hands on to
    /// 088 BuchungBilanzManager.LoadKorrekturen: the earlier versions its save keeps in the history; the posting's entry data
    /// (LoadBuchungDetail) and a firm user's name (UserNameFrom).
    /// </summary>
    public sealed class KorrekturenOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _jahrId;

        public KorrekturenOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "StartFibu", "FibuErfassen");
            using (var pool = Pool(out var con))
            using (con)
            {
                var jahr = new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(jahr);
                _jahrId = jahr.Id;
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        private ManagerPool Pool(out VallaliaDbConnection con)
        {
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database);
            return new ManagerPool("W:", con);
        }

        private BuchungBilanz Buchung(decimal betrag) => new BuchungBilanz
        {
            MandantId = 12, WirtschaftsjahrId = _jahrId, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
            KontoId = 1200, GKontoId = 8400, Belegdatum = new DateTime(2026, 3, 2), Betrag = betrag, SollHaben = SollHabenKennzeichen.Soll
        };

        private FibuClientService Fibu() =>
            FibuClientService.Create(new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1"));

        [Fact]
        public void APostingChangedTwiceListsItsTwoEarlierVersions()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var buchung = fibu.SaveBuchung(0, Buchung(100m));
                foreach (var betrag in new[] { 110m, 120m })
                {
                    var geladen = fibu.LoadBuchung(buchung.Id);
                    geladen.Betrag = betrag;
                    fibu.SaveBuchung(0, geladen);
                }

                var aktuell = Assert.Single(fibu.LoadBuchungKorrekturen(12, BuchungBilanzTypen.Finanzbuchhaltung, new[] { buchung.Id }, false).Values);
                Assert.Equal("120:2", aktuell.Betrag + ":" + aktuell.KorrekturZaehler);
                Assert.Equal(new[] { "110:1", "100:0" }, aktuell.HistoryList.Select(k => k.Betrag + ":" + k.KorrekturZaehler));
            }
        }

        [Fact]
        public void AnEarlierVersionShowsTheChangeThatMadeIt()
        {
            if (_database.ConnectionString == null)
                return;
            using (var pool = Pool(out var con))
            using (con)
            {
                var manager = pool.GetManager<BuchungBilanzManager>();
                var buchung = Buchung(100m);
                manager.SaveBuchungBilanz(buchung);
                var erstellt = manager.LoadBuchungBilanz(buchung.Id);
                erstellt.Betrag = 110m;
                manager.SaveBuchungBilanz(erstellt);
                var geaendert = manager.LoadBuchungBilanz(buchung.Id);
                geaendert.Betrag = 120m;
                manager.SaveBuchungBilanz(geaendert);

                var fassungen = manager.LoadKorrekturen<BuchungKorrektur>(12, BuchungBilanzTypen.Finanzbuchhaltung, new[] { buchung.Id }, false)[buchung.Id].HistoryList;
                // the version of 110 came with the first change (during its save), the first version with the posting's entry
                Assert.InRange(fassungen[0].GeaendertAm, erstellt.ErstelltAm.AddTicks(1), geaendert.GeaendertAm);
                Assert.Equal(erstellt.ErstelltAm, fassungen[1].GeaendertAm);
            }
        }

        [Fact]
        public void TheEntryDataAndTheFirmUsersName()
        {
            if (_server == null)
                return;
            using (var pool = Pool(out var con))
            using (con)
            {
                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Korn";
                person.Daten.Eigenschaft.Vorname1 = "Anna";
                pool.GetManager<PersonManager>().SavePerson(person);
                pool.GetManager<SbBaseManager>().InsertNew(new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0)
                    { Initialen = "AK", Person = person, MyVallaliaBerater = 4711, MyVallaliaBenutzer = "anna" });
            }
            using (var fibu = Fibu())
            {
                var buchung = fibu.SaveBuchung(0, Buchung(100m));
                var detail = fibu.LoadBuchungDetail(buchung.Id);
                Assert.Equal(buchung.Id + " 12 1 " + buchung.ErstelltVon, detail.BuchungId + " " + detail.MandantId + " " + detail.Nummer + " " + detail.ErstelltVon);
                Assert.Equal(buchung.ErstelltAm, detail.ErstelltAm);

                Assert.Equal("Korn Anna", fibu.UserNameFrom(12, "anna"));
                Assert.Null(fibu.UserNameFrom(12, "otto"));
            }
        }
    }
}
