using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Kontoauszugsmanager;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The bank statement manager's data model (068 KontoauszugsmanagerDataModel, as KontoauszugsmanagerWindowManager
    /// builds it; its WPF window does not run under Mono, so the test makes the calls 076 ApplicationModel makes on
    /// opening and on booking) against the online stand-in: an MT940 file is uploaded and a CSV file imported, the bank
    /// account's lines get the open item of the customer as proposal, the client's scoring chooses it, and its booking pays it;
    /// the bank account's balances (LoadKontenwerte) are those of its postings; the account sheet's data model (068
    /// KontoblattDataModel) gets the balance of an earlier year.
    /// </summary>
    public sealed class KontoauszugsmanagerOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly string _file = Path.Combine(Path.GetTempPath(), "kam-" + Guid.NewGuid().ToString("N") + ".sta");
        private readonly long _bankId;
        private readonly long _debitorId;

        public KontoauszugsmanagerOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "KontoauszugmanagerBankbewegungenBuchen");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
                var bank = new Sachkonto { MandantId = 12, Nummer = "1200" };
                pool.GetManager<SachkontenManager>().InsertNew(bank);
                _bankId = bank.Id;
                var hausbank = new Bankverbindung { IBAN = "DE89370400440532013000" };
                pool.GetManager<BankverbindungManager>().Save(hausbank);
                pool.GetManager<KAMSachkontoManager>().InsertNew(new KAMSachkonto { SachkontoId = bank.Id, BankverbindungId = hausbank.Id, UseKontoauszugManager = true });

                var kundenbank = new Bankverbindung { IBAN = "DE02120300000000202051" };
                pool.GetManager<BankverbindungManager>().Save(kundenbank);
                var debitor = new Debitor { Nummer = "10000", MandantId = 12 };
                var daten = debitor.AddDaten(new DateTime(2026, 1, 1));
                daten.BezeichnungFibu = "Mueller GmbH";
                daten.Bankverbindung1Id = kundenbank.Id;
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);
                _debitorId = debitor.Id;
                // The invoice's open item, as the booking mask's open-items entry saves it.
                pool.GetManager<OposBuchungManager>().SaveOposBuchungBelege(new[]
                {
                    new OposBuchungBeleg { MandantId = 12, KontoId = debitor.Id, Belegnummer = "RE-4711", Rechnungsdatum = new DateTime(2026, 12, 1), Belegdatum = new DateTime(2026, 12, 1), Rechnungsbetrag = 1000.50m }
                }, true, false);
            }
            File.WriteAllLines(_file, new[]
            {
                ":20:STARTUMS", ":25:COBADEFFXXX/DE89370400440532013000EUR", ":28C:245/1", ":60F:C261211EUR1000,00",
                ":61:2612121212CR1000,50NTRFNONREF//B1", ":86:166?00GUTSCHRIFT?20RE-4711 vom 01.12.?31DE02120300000000202051?32Mueller GmbH",
                ":61:2612121212DR120,00NMSCNONREF", ":86:005?00LASTSCHRIFT?20Miete Dezember", ":62F:C261212EUR1880,50"
            }, KamClearingFile.CharEncoding);
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
            File.Delete(_file);
            File.Delete(_file + ".csv");
        }

        [Fact]
        public void UploadedStatementGetsTheOpenItemProposedAndItsBookingShowsOnTheBankAccount()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            long buchungId;
            using (var fibu = FibuClientService.Create(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var jahr = jahre.Single();
                var kam = fibu.Kam;

                // The upload of a local statement file (KontoauszugsmanagerDataModel.UploadStaFile); a second upload adds nothing.
                Assert.True(kam.UploadStaFile(12, Path.GetFileName(_file), File.ReadAllBytes(_file).Box()));
                Assert.True(kam.UploadStaFile(12, Path.GetFileName(_file), File.ReadAllBytes(_file).Box()));
                Assert.Equal(2, kam.OffeneKamBuchungen(jahr.Id, jahr.Endedatum, out _));

                // Opening: the bank accounts, then the lines of the first one with their proposals (ApplicationModel.LoadKonten,
                // LoadBelege over the data model's LoadKamData, Konten and LoadAuszuegeAndOrdneZu).
                var konto = kam.LoadKamData(jahr.Id, jahr.Endedatum, 0, false).UnBox<List<KamClearingKonto>>().Single();
                var konten = kam.LoadNamedKonten(jahr.Id, new List<long> { konto.KamSachkonto.SachkontoId }.Box()).UnBox<List<NamedKonto>>().ToDictionary(k => k.Id);
                var bank = new BankKonto(konto, konten[konto.KamSachkonto.SachkontoId]);
                Assert.Equal("1200", bank.NamedKonto.Nummer);

                // The CSV import of the window (CsvImportModel): settings saved and loaded again, the file read by the client, its lines saved.
                var einstellung = new KamCsvImportSettings(12) { Schluessel = "Hausbank", TrennzeichenDatensatz = ';', ZeilennummerBeginn = 2 };
                einstellung[KamCsvImportColumnTyp.Valutadatum].Nummer = 1;
                einstellung[KamCsvImportColumnTyp.Betrag].Nummer = 2;
                einstellung[KamCsvImportColumnTyp.Verwendungszweck].Nummer = 3;
                einstellung.UpdateWert();
                kam.SaveCsvImportSettings(new[] { einstellung }.Box());
                einstellung = kam.LoadCsvImportSettings(12).UnBox<List<KamCsvImportSettings>>().Single();
                File.WriteAllLines(_file + ".csv", new[] { "Datum;Betrag;Text", "13.12.2026;-40;Kontogebuehren" });
                Assert.Equal(1, KamCsvImporter.ImportCsv(_file + ".csv", jahr, false, false, konto, einstellung, out _));
                kam.SaveImportedData(jahr.Id, new[] { konto }.Box(), null, DateTime.MinValue, null);
                Assert.Equal(3, kam.OffeneKamBuchungen(jahr.Id, jahr.Endedatum, out _));
                var belege = new List<AuszugBuchung>();
                var oposBelege = new Dictionary<long, OposBeleg>();
                using (var s = kam.LoadAuszuegeAndOrdneZu(jahr.Id, jahr.Endedatum, konto.KamSachkonto.Id, konto.KamSachkonto.SachkontoId, false, false))
                    while (s.ReadType(out var typ) && typ != StreamSurprises.Finish)
                        switch (typ)
                        {
                            case StreamSurprises.Start:
                                break;
                            case StreamSurprises.TotalCount:
                            case StreamSurprises.Counter:
                                s.ReadLong();
                                break;
                            case StreamSurprises.KamClearingUmsatz:
                                s.ReadLong();
                                belege.Add(new AuszugBuchung(bank, s.ReadBox<KamClearingUmsatz>(), belege.Count + 1));
                                Assert.False(s.ReadBool());
                                break;
                            case StreamSurprises.NamedKonto:
                                var named = s.ReadBox<NamedKonto>();
                                konten[named.Id] = named;
                                break;
                            case StreamSurprises.OposBeleg:
                                var op = s.ReadBox<OposBeleg>();
                                oposBelege[op.Id] = op;
                                break;
                            case StreamSurprises.TupleLongKamZuordnungOpos:
                            case StreamSurprises.TupleLongKamZuordnungKonto:
                            case StreamSurprises.TupleLongKamZuordnungVerweis:
                                var id = s.ReadLong();
                                var beleg = belege.Single(b => b.Id == id);
                                var zuordnung = s.ReadBox<KamZuordnung>();
                                (zuordnung as KamZuordnungOpos)?.OposBelegeFromCache(oposBelege, new Dictionary<long, OposZahlungsplan>());
                                beleg.Zuordnungen.Add(new MoeglicheZuordnung(beleg, zuordnung, konten[zuordnung.KontoId]));
                                break;
                            case StreamSurprises.TupleLongIntBuchungBilanzModelSaveInfoTypeListErrors:
                                var kamBuchungId = s.ReadLong();
                                var lfdNr = s.ReadInt();
                                var vorschlag = belege.Single(b => b.Id == kamBuchungId).Zuordnungen.Single(z => z.LfdNr == lfdNr);
                                vorschlag.Buchung = s.ReadBox<BuchungBilanzModel>();
                                vorschlag.SaveInfo = (SaveInfoType)s.ReadInt();
                                Assert.Empty(s.ReadBox<List<string>>());
                                break;
                            default:
                                throw new InvalidDataException(typ.ToString());
                        }
                var scores = Newtonsoft.Json.JsonConvert.DeserializeObject<MatchScoreModel>(kam.LoadMatchScore(12, true, Newtonsoft.Json.JsonConvert.SerializeObject(new MatchScoreModel(true))));
                foreach (var b in belege)
                    b.Classify(scores);

                Assert.Equal(new[] { 1000.50m, 120m, 40m }, belege.Select(b => b.Umsatz.Betrag));
                var eingang = belege[0];
                Assert.Equal(ZuordnungsTyp.OposZuordnung, eingang.SelectedZuordnung.Typ);
                Assert.Equal(_debitorId, eingang.GegenKonto.Id);
                Assert.Equal("RE-4711", ((KamZuordnungOpos)eingang.SelectedZuordnung.KamZuordnung).OposBelegnummer);
                Assert.Equal(MatchReason.OposBelegnummer | MatchReason.OposBelegBetragExact | MatchReason.OposIban | MatchReason.OposName, eingang.SelectedZuordnung.Reason);
                Assert.Null(belege[1].SelectedZuordnung);

                // Booking on its own (ApplicationModel.Buchen over the data model's BookMany): the chosen proposal's booking is saved.
                var gebuchte = kam.BookKamBuchungen(12, new Dictionary<long, BuchungBilanzModel> { { eingang.Id, eingang.SelectedZuordnung.Buchung } }.Box(), out var fehler)
                    .UnBox<Dictionary<long, List<ExternBuchung>>>();
                Assert.Empty(fehler.UnBox<Dictionary<long, List<string>>>());
                buchungId = Assert.Single(gebuchte[eingang.Id]).Id;
                // The line is marked as booked: the other two are left open.
                Assert.Equal(2, kam.OffeneKamBuchungen(jahr.Id, jahr.Endedatum, out _));
            }

            // The booking is the project's own, on the bank account against the customer, and it paid the open item.
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                var gespeichert = pool.GetManager<BuchungBilanzManager>().LoadList(null).Values.Single();
                Assert.Equal(buchungId, gespeichert.Id);
                Assert.Equal((_bankId, _debitorId, 1000.50m, SollHabenKennzeichen.Soll, "RE-4711", 1L),
                    (gespeichert.KontoId, gespeichert.GKontoId, gespeichert.Betrag, gespeichert.SollHaben, gespeichert.Belegnummer, gespeichert.Nummer));
                Assert.Empty(pool.GetManager<OposZahlungsplanManager>().GetZahlungsbelege(12, 0, new ZahlungsbelegSearchParameters(), true, false));
            }
        }

        [Fact]
        public void AStatementAnswerCutOffInsideAMarkerOrNumberEndsTheReadWithAnError()
        {
            // the reads of the data model's LoadAuszuegeAndOrdneZu on an answer whose connection ended early
            Assert.IsType<EndOfStreamException>(ReadCutOff(new byte[] { 7, 0 }, s => s.ReadType(out _)));
            Assert.IsType<EndOfStreamException>(ReadCutOff(new byte[] { 7, 0 }, s => s.ReadInt()));
            Assert.IsType<EndOfStreamException>(ReadCutOff(new byte[] { 7, 0, 0, 0 }, s => s.ReadLong()));
            Assert.IsType<EndOfStreamException>(ReadCutOff(new byte[0], s => s.ReadBool()));
        }

        [Fact]
        public void AStatementAnswerCutOffInsideABoxEndsTheReadWithAnError()
        {
            // a box announced with 10 bytes of which 3 arrived
            Assert.IsType<EndOfStreamException>(ReadCutOff(BitConverter.GetBytes(10).Concat(new byte[] { 1, 2, 3 }).ToArray(), s => s.ReadBox<List<string>>()));
        }

        /// <summary>The exception of the read on the bytes, or a failure when it has not ended after ten seconds.</summary>
        private static Exception ReadCutOff(byte[] bytes, Action<Stream> read)
        {
            var ende = System.Threading.Tasks.Task.Run(() => Record.Exception(() => read(new MemoryStream(bytes))));
            Assert.True(ende.Wait(TimeSpan.FromSeconds(10)), "the read is still waiting for bytes that never come");
            return ende.Result;
        }

        [Fact]
        public void BankAccountsBalancesAreThoseOfItsPostingsUpToTheDateAndForTheYear()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out _, out var jahre));
                var jahr = jahre.Single();
                // the bookkeeping's postings and a year-end posting of the commercial balance
                foreach (var (typ, datum, betrag, sh) in new[] { (BuchungBilanzTypen.Finanzbuchhaltung, new DateTime(2026, 3, 2), 119m, SollHabenKennzeichen.Soll),
                             (BuchungBilanzTypen.Finanzbuchhaltung, new DateTime(2026, 5, 10), 50m, SollHabenKennzeichen.Haben),
                             (BuchungBilanzTypen.Handelsbilanz, new DateTime(2026, 3, 10), 10m, SollHabenKennzeichen.Haben) })
                    fibu.SaveBuchung(0, new BuchungBilanz
                    {
                        MandantId = 12, WirtschaftsjahrId = jahr.Id, Typ = typ, BetragTyp = BuchungswertKennzeichen.JVZ,
                        KontoId = _bankId, GKontoId = _debitorId, Belegdatum = datum, Betrag = betrag, SollHaben = sh
                    });

                // The calls of KontoauszugsmanagerDataModel.LoadKontenwerte: a date before the year's end, then the year's end.
                var stichtag = fibu.LoadKontenwerteStichtag(new[] { _bankId, _debitorId }, 12, jahr.Beginndatum, new DateTime(2026, 3, 31), BuchungBilanzTypen.Finanzbuchhaltung);
                Assert.Equal((119m, -119m), (stichtag[_bankId].Saldo, stichtag[_debitorId].Saldo));
                var jahreswerte = fibu.LoadKontenwerteKumuliert(new[] { _bankId, _debitorId }, 12, jahr.Id, KontenwertArt.Fibu);
                Assert.Equal((69m, -69m), (jahreswerte[_bankId].Saldo, jahreswerte[_debitorId].Saldo));
                // the commercial balance takes the year-end posting in, to the date and for the year
                stichtag = fibu.LoadKontenwerteStichtag(new[] { _bankId }, 12, jahr.Beginndatum, jahr.Endedatum, BuchungBilanzTypen.Handelsbilanz);
                jahreswerte = fibu.LoadKontenwerteKumuliert(new[] { _bankId }, 12, jahr.Id, KontenwertArt.Bilanz);
                Assert.Equal((59m, 59m), (stichtag[_bankId].Saldo, jahreswerte[_bankId].Saldo));
            }
        }

        [Fact]
        public void TheAccountSheetGetsTheBalanceOfAnEarlierYear()
        {
            if (_server == null)
                return;
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            var vorjahr = new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2025, 1, 1), Endedatum = new DateTime(2025, 12, 31) };
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(vorjahr);
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var model = new KontoblattDataModel(fibu, new DrariRia.Mandant { Id = 12 }, 0, ""))
            {
                fibu.SaveBuchung(0, new BuchungBilanz
                {
                    MandantId = 12, WirtschaftsjahrId = vorjahr.Id, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                    KontoId = _bankId, GKontoId = _debitorId, Belegdatum = new DateTime(2025, 11, 3), Betrag = 80m, SollHaben = SollHabenKennzeichen.Soll
                });

                // the balance the account sheet shows for the end of the year before (074 KontoDisplayModel's ObenVorjahrEnde)
                Assert.Equal(80m, model.LoadKontenwert(_bankId, vorjahr, BuchungBilanzTypen.Finanzbuchhaltung).Saldo);
            }
        }
    }
}
