using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Kontoauszugsmanager;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The bank statement manager's calls (068 KontoauszugsmanagerDataModel over FibuClientService.Kam) against the online
    /// stand-in: an STA file made for the run is uploaded and read into the client's bank
    /// account, its line gets the account its text names as a proposal with a booking, and the booked proposal shows on
    /// the account while the line no longer comes as open.
    /// </summary>
    public sealed class KamOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly string _file = Path.Combine(Path.GetTempPath(), "kam_" + Guid.NewGuid().ToString("N") + ".sta");
        private long _bankId, _erloesId, _debitorId;

        public KamOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
                var konten = pool.GetManager<SachkontenManager>();
                Sachkonto Konto(string nummer, string name, Kontenfunktionen funktion)
                {
                    var konto = new Sachkonto { MandantId = 12, Nummer = nummer, Funktion = funktion };
                    konto.AddDaten(new DateTime(2026, 1, 1)).BezeichnungFibu = name;
                    konten.SaveSachkonto(konto);
                    return konto;
                }
                _bankId = Konto("1200", "Bank", Kontenfunktionen.Bank).Id;
                _erloesId = Konto("8400", "Gartenbau Blatt", Kontenfunktionen.Undefiniert).Id;
                Konto("4210", "Miete", Kontenfunktionen.Undefiniert);
                var institut = new Bank { BLZ = 10020030 };
                pool.GetManager<BankManager>().InsertNew(institut);
                var bank = new Bankverbindung { BankId = institut.Id, Kontonummer = "123456" };
                pool.GetManager<BankverbindungManager>().InsertNew(bank);
                var kundenbank = new Bankverbindung { IBAN = "DE12500105170648489890" };
                pool.GetManager<BankverbindungManager>().InsertNew(kundenbank);
                var debitor = new Debitor { Nummer = "10000", MandantId = 12 };
                var daten = debitor.AddDaten(new DateTime(2026, 1, 1));
                daten.BezeichnungFibu = "Kunde Zehntausend";
                daten.Bankverbindung1Id = kundenbank.Id;
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);
                _debitorId = debitor.Id;
                pool.GetManager<KAMSachkontoManager>().InsertNew(new KAMSachkonto { SachkontoId = _bankId, BankverbindungId = bank.Id, UseKontoauszugManager = true, UseZahlungsverkehr = false, Kontotyp = KamSachkontoTyp.Bankkonto });
            }
            File.WriteAllText(_file, string.Join("\r\n", ":20:STARTUMS", ":25:10020030/123456", ":28C:1/1", ":60F:C260301EUR1000,00",
                ":61:2603020302CR150,00NTRFNONREF", ":86:166?00GUTSCHRIFT?20RE 2026-17?31DE12500105170648489890?32Gartenbau Blatt", ":62F:C260302EUR1150,00", "-") + "\r\n",
                Encoding.GetEncoding(1252));
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
            File.Delete(_file);
        }

        [Fact]
        public void StatementIsReadMatchedAndItsProposalBooked()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                // KontoauszugsmanagerDataModel's calls (its IDataModel names WPF types, so Mono can't load the class).
                var jahr = jahre.Single();
                Assert.True(fibu.Kam.UploadStaFile(12, Path.GetFileName(_file), TransportCompressor.Box(File.ReadAllBytes(_file))));

                var konto = Assert.Single(TransportCompressor.UnBox<List<KamClearingKonto>>(fibu.Kam.LoadKamData(jahr.Id, jahr.Endedatum, 0, false)));
                Assert.Equal(_bankId, konto.KamSachkonto.SachkontoId);
                var umsatz = Assert.Single(Assert.Single(konto.Auszuege).Umsaetze);
                Assert.Equal(150m, umsatz.Betrag);

                var (umsaetze, zuordnungen, vorschlaege) = OrdneZu(fibu, jahr, konto.KamSachkonto.Id);
                Assert.Equal(new[] { umsatz.Id }, umsaetze);
                // The account its text names and the debtor whose bank details hold its IBAN.
                Assert.Equal(new[] { (_debitorId, MatchReason.Iban), (_erloesId, MatchReason.Name) }, zuordnungen.Select(z => (z.KontoId, z.Reason)).OrderBy(z => z.Item2));
                var vorschlag = vorschlaege[(umsatz.Id, zuordnungen.Single(z => z.KontoId == _erloesId).LfdNr)];
                Assert.Equal((_bankId, _erloesId, 150m), (vorschlag.KontoId, vorschlag.GKontoId, vorschlag.Betrag));

                var gebucht = TransportCompressor.UnBox<Dictionary<long, List<ExternBuchung>>>(fibu.Kam.BookKamBuchungen(12, TransportCompressor.Box(new Dictionary<long, BuchungBilanzModel> { [umsatz.Id] = vorschlag }), out var fehler));
                Assert.Empty(TransportCompressor.UnBox<Dictionary<long, List<string>>>(fehler));
                Assert.NotEqual(0, Assert.Single(gebucht[umsatz.Id]).Id);
                Assert.Empty(OrdneZu(fibu, jahr, konto.KamSachkonto.Id).Item1);
                Assert.Single(fibu.LoadBuchungenSeparat(12, jahr.Beginndatum, jahr.Endedatum, BuchungBilanzTypen.Finanzbuchhaltung,
                    new BuchungswertKennzeichen[0], new[] { _erloesId }, false, false)[_erloesId]);
            }
        }

        /// <summary>The open lines, proposals and proposed bookings of LoadAuszuegeAndOrdneZu, read as the data model reads them.</summary>
        private static (List<long>, List<KamZuordnung>, Dictionary<(long, int), BuchungBilanzModel>) OrdneZu(FibuClientService fibu, Wirtschaftsjahr jahr, long kamSachkontoId)
        {
            var result = (new List<long>(), new List<KamZuordnung>(), new Dictionary<(long, int), BuchungBilanzModel>());
            using (var s = fibu.Kam.LoadAuszuegeAndOrdneZu(jahr.Id, jahr.Endedatum, kamSachkontoId, 0, false, false))
                while (s.ReadType(out var typ) && typ != StreamSurprises.Finish)
                    switch (typ)
                    {
                        case StreamSurprises.TotalCount:
                        case StreamSurprises.Counter:
                            s.ReadLong();
                            break;
                        case StreamSurprises.KamClearingUmsatz:
                            s.ReadLong();
                            result.Item1.Add(s.ReadBox<KamClearingUmsatz>().Id);
                            s.ReadBool();
                            break;
                        case StreamSurprises.NamedKonto:
                            s.ReadBox<NamedKonto>();
                            break;
                        case StreamSurprises.TupleLongKamZuordnungKonto:
                            s.ReadLong();
                            result.Item2.Add(s.ReadBox<KamZuordnungKonto>());
                            break;
                        case StreamSurprises.TupleLongIntBuchungBilanzModelSaveInfoTypeListErrors:
                            var id = s.ReadLong();
                            result.Item3[(id, s.ReadInt())] = s.ReadBox<BuchungBilanzModel>();
                            s.ReadInt();
                            s.ReadBox<List<string>>();
                            break;
                    }
            return result;
        }
    }
}
