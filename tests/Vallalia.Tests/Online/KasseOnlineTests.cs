using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Kassenbuch;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The online cash book as FibuWindowManager.ShowKassenbuch opens it (068 KasseManagement over FibuClientService)
    /// against the online stand-in: the client's cash account comes from its ledger accounts, the licence check refuses,
    /// and behind it the settings and two entries are saved and give the day's receipts, expenses and next document number.
    /// </summary>
    public sealed class KasseOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private long _kasseId;

        public KasseOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "StartKasse", "StartKassenbuch");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
                var kasse = new Sachkonto { MandantId = 12, Nummer = "1000", Funktion = Kontenfunktionen.Kasse };
                pool.GetManager<SachkontenManager>().InsertNew(kasse);
                _kasseId = kasse.Id;
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void CashEntriesAreSavedBehindTheLicenceCheckAndGiveTheDaysTotals()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            var tag = new DateTime(2026, 3, 2);
            using (var fibu = FibuClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var kasse = new KasseManagement(fibu, documents, mandant, jahre, null, null);
                kasse.ReloadSachkonten();
                Assert.Equal(KassePrivilegeEnum.StartKasse, kasse.GetKassePrivilegeInt());
                Assert.False(kasse.CheckLicenceNewKassenkontoInt(12, out var refused));
                Assert.NotEqual(LicenseCheckResult.Lizensiert, refused);

                // The cash accounts the choice offers (AuswahlKassenkonto).
                var kassenkonto = kasse.Sachkonten.Values.Single(k => k.Funktion == Kontenfunktionen.Kasse);
                Assert.Equal(_kasseId, kassenkonto.Id);
                kasse.BelegenBuchungsgrundlagenKassenkonto(kassenkonto);
                Assert.False(kasse.EinstellungenInitialized);
                kasse.SaveKasseEinstellungenInt(false);
                kasse.Datum = tag;
                foreach (var (betrag, einnahme, text) in new[] { (250m, true, "Tageseinnahme"), (11.90m, false, "Porto") })
                    kasse.SaveKasseBuchungInt(new KassenBuchung
                    {
                        MandantId = 12, KontoId = _kasseId, Datum = tag, Beleg = kasse.GetNaechsteBelegnummer(tag), Betrag = betrag, Einnahme = einnahme, Buchungstext = text
                    }, false);

                var wieder = new KasseManagement(fibu, documents, mandant, jahre, null, null);
                wieder.ReloadSachkonten();
                wieder.BelegenBuchungsgrundlagenKassenkonto(wieder.Sachkonten[_kasseId]);
                Assert.True(wieder.EinstellungenInitialized);
                wieder.Datum = tag;
                wieder.BelegenBuchungsgrundlagenZuDatum();
                Assert.Equal(250m, wieder.Einnahmen);
                Assert.Equal(11.90m, wieder.Ausgaben);
                Assert.Equal(new[] { "Tageseinnahme", "Porto" }, wieder.GetBuchungenFuerDatum(tag).Select(b => b.Buchungstext));
                Assert.Equal(3, wieder.GetNaechsteBelegnummer(tag));
                Assert.Equal(new[] { tag }, wieder.GetBebuchteTage());
            }
        }
    }
}
