using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// A posting's documents (090 BuchungDokumenteForm over 068 BuchungManagement), its comments (090 KommentareForm) and
    /// the text blocks (068 TextbausteineForm, the mask's save) through FibuClientService against the online stand-in.
    /// </summary>
    public sealed class TexteOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _bankId, _mietenId;

        public TexteOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "StartFibu", "FibuErfassen");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
                long Konto(string nummer, string name)
                {
                    var konto = new Sachkonto { MandantId = 12, Nummer = nummer };
                    konto.AddDaten(new DateTime(2026, 1, 1)).BezeichnungFibu = name;
                    pool.GetManager<SachkontenManager>().SaveSachkonto(konto);
                    return konto.Id;
                }
                _bankId = Konto("1200", "Bank");
                _mietenId = Konto("4210", "Mieten");
                pool.GetManager<BuchungTextbausteinManager>().SaveBaustein(new BuchungTextbaustein { Suchname = "miete", Bausteintext = "Miete #901(NEIN, 0, 0, \"MM.yyyy\")# #903(0)# #902#" });
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        private BuchungBilanz Buchung(string belegnummer) => new BuchungBilanz
        {
            MandantId = 12, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = _bankId, GKontoId = _mietenId,
            Belegdatum = new DateTime(2026, 3, 2), Betrag = 800m, SollHaben = SollHabenKennzeichen.Haben, Belegnummer = belegnummer
        };

        private void Run(Action<FibuClientService, BuchungManagement, BuchungBilanz> job)
        {
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var opos = OposClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var buchung = Buchung("R-7");
                buchung.WirtschaftsjahrId = jahre.Single().Id;
                job(fibu, new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (status, b) => { }), fibu.SaveBuchung(0, buchung));
            }
        }

        [Fact]
        public void ADocumentLinkedToAPostingIsListedReadAndRemoved()
        {
            if (_server == null)
                return;
            Run((fibu, management, buchung) =>
            {
                var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
                File.WriteAllText(file, "Mietvertrag");
                try
                {
                    // as the booking list's "document from disk" (SaveFilesToBuchung) and the documents window (DisplayDokumente, LoadAsync, delete)
                    management.SaveBuchungBilanzDokument(buchung, file, DokumentHerkunft.Pc);
                    var dokument = Assert.Single(management.LoadBuchungDokumente(buchung.Id).Values);
                    Assert.Equal(Path.GetFileName(file), dokument.Dateiname);
                    string inhalt = null;
                    using (var gelesen = new ManualResetEvent(false))
                    {
                        management.AsyncLoadDokumentContent(dokument.Id, (stream, state) => { inhalt = new StreamReader(stream).ReadToEnd(); gelesen.Set(); }, dokument);
                        Assert.True(gelesen.WaitOne(10000));
                    }
                    Assert.Equal("Mietvertrag", inhalt);
                    management.RemoveBuchungBilanzDokument(buchung.Id, dokument.Id, "falscher Beleg");
                    Assert.Empty(management.LoadBuchungDokumente(buchung.Id));
                }
                finally
                {
                    File.Delete(file);
                }
            });
        }

        [Fact]
        public void TwoCommentsAreListedAndAChangeKeepsTheEarlierVersion()
        {
            if (_server == null)
                return;
            Run((fibu, management, buchung) =>
            {
                GliederungKontoKommentar Neu(string text)
                {
                    var kommentar = new GliederungKontoKommentar { MandantId = 12, Wirtschaftsjahr = management.Wirtschaftsjahr, Stichtag = management.KommentareStichtag, Kommentar = text };
                    kommentar.SetZuordnung(GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, buchung.Id, null);
                    return kommentar;
                }
                // as KommentareForm saves new comments and lists them (management.SaveKommentare, GetKommentare)
                management.SaveKommentare(Neu("Beleg fehlt"), Neu("Vertrag liegt vor"));
                var liste = management.GetKommentare(management.Wirtschaftsjahr, BuchungSearchDates.Default, GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, buchung.Id)
                    .EnumerateKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, buchung.Id, DateTime.MinValue).ToList();
                Assert.Equal(new[] { "Beleg fehlt", "Vertrag liegt vor" }, liste.Select(k => k.Kommentar).OrderBy(k => k));

                var geaendert = liste.Single(k => k.Kommentar == "Beleg fehlt");
                geaendert.Kommentar = "Beleg nachgereicht";
                management.SaveKommentare(geaendert);
                Assert.Equal("Beleg fehlt", Assert.Single(management.LoadKommentarHistory(geaendert.Id)).Kommentar);
            });
        }

        [Fact]
        public void AnArchiveTextBlockTakenOverIsFoundByItsShortNameAndFilledFromThePosting()
        {
            if (_server == null)
                return;
            Run((fibu, management, buchung) =>
            {
                // as TextbausteineForm takes an archive block over for the client
                var kopie = (BuchungTextbaustein)Assert.Single(fibu.LoadTextbausteineArchiv()).Clone();
                var archivId = kopie.Id;
                kopie.Id = 0;
                kopie.MandantId = 12;
                kopie.ArchivBausteinId = archivId;
                var gespeichert = fibu.SaveTextbaustein(kopie);
                Assert.Equal(archivId, Assert.Single(fibu.LoadTextbausteineMandant(12)).ArchivBausteinId);

                // as the mask's save (BuchungMaskeControlsManagement.CheckTextbaustein) looks the typed text up
                Assert.True(fibu.ParseBuchungTextbausteinTextBySuchname(buchung, "Miete", false, out var text, out var id));
                Assert.Equal(gespeichert.Id, id);
                Assert.Equal("Miete 03.2026 Mieten R-7", text);
                buchung.Belegnummer = "";
                Assert.True(fibu.ParseBuchungTextbausteinTextBySuchname(buchung, "miete", true, out text, out id));
                Assert.Equal("Miete 03.2026 Mieten #902#", text);
                Assert.False(fibu.ParseBuchungTextbausteinTextBySuchname(buchung, "pacht", false, out text, out id));
            });
        }
    }
}
