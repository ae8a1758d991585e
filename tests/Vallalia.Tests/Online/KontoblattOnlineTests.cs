using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The booking window's opening (068 BuchungForm.Reload), the account sheet's opening, reconciliation and texts
    /// (068 KontoblattDataModel as 074 SystemModel and AbstimmModel call it, BuchungManagement for the mask's text list)
    /// and the account search of the statement manager and the sheet, against the online stand-in on a client with a chart
    /// of accounts, an asset, a cost centre, a settlement account and two postings.
    /// </summary>
    public sealed class KontoblattOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _bankId, _erloeseId, _debitorId, _kostenstelleId, _regalId, _broetchenId, _mehlId;

        public KontoblattOnlineTests()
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
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var jahr = new Wirtschaftsjahr { MandantId = 12, KontenplanId = plan.Id, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(jahr);
                long Sachkonto(string nummer, string name)
                {
                    var konto = new Sachkonto { MandantId = 12, Nummer = nummer };
                    konto.AddDaten(DateTime.MinValue).BezeichnungFibu = name; // the first data, as the account editors lay them out
                    konto.SetKontonummer(plan, nummer);
                    pool.GetManager<SachkontenManager>().SaveSachkonto(konto);
                    return konto.Id;
                }
                _erloeseId = Sachkonto("8400", "Erlöse 19 %");
                _bankId = Sachkonto("1200", "Bank");
                var debitor = new Debitor { Nummer = "10000", MandantId = 12 };
                debitor.AddDaten(DateTime.MinValue).BezeichnungFibu = "Mueller GmbH";
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);
                _debitorId = debitor.Id;
                // client 13 settles with the bakery on its bank account
                pool.GetManager<VerrechnungskontoZuordnungManager>().InsertNew(new VerrechnungskontoZuordnung { VerrechnungsMandantId = 12, MandantId = 13, VerrechnungskontoId = _bankId });
                var kostenstelle = new Kostenstelle { MandantId = 12, Nummer = 100, Bezeichnung = "Backstube" };
                pool.GetManager<KostenstelleManager>().SaveKostenstelleTraeger(kostenstelle);
                _kostenstelleId = kostenstelle.Id;
                // the asset "Regal" in a position of the client's asset accounting, as 015 lays them out
                DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31);
                var position = new AfaWgPosition { MandantId = 12, MandId = 12, Bezeichnung = "BGA", PositionsTyp = AfaPositionsTyp.BGAusstattung };
                pool.GetManager<AfaPositionenManager>().InsertNew(position);
                var wgKonto = new AfaWgKonto { Kontonummer = 490 };
                pool.GetManager<WgKontoManager>().InsertNew(wgKonto);
                pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, position.Id, wgKonto.Id);
                var regal = new AfaWirtschaftsgut { Nummer = 7, Bezeichnung = "Regal", Anschaffungsdatum = new DateTime(2026, 4, 15) };
                pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(regal);
                pool.GetManager<WgKontoManager>().AddWgListe(von, bis, wgKonto.Id, regal.Id);
                _regalId = regal.Id;
                long Buchung(long gKontoId, DateTime datum, string text, long kostenstelleId)
                {
                    var buchung = new BuchungBilanz
                    {
                        MandantId = 12, WirtschaftsjahrId = jahr.Id, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = _bankId,
                        GKontoId = gKontoId, Belegdatum = datum, Betrag = 119m, SollHaben = SollHabenKennzeichen.Soll, Zusatztext = text, KostenstelleId = kostenstelleId
                    };
                    pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(buchung);
                    return buchung.Id;
                }
                _broetchenId = Buchung(_erloeseId, new DateTime(2026, 3, 2), "Brötchen", _kostenstelleId);
                _mehlId = Buchung(_debitorId, new DateTime(2026, 4, 1), "Mehl", 0);
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        private FibuClientService Fibu(out Mandant mandant, out Wirtschaftsjahr jahr)
        {
            var fibu = FibuClientService.Create(new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1"));
            Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out mandant, out var jahre));
            jahr = jahre.Single();
            return fibu;
        }

        [Fact]
        public void TheBookingWindowAndTheAccountSheetOpenWithTheClientsData()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = Fibu(out var mandant, out var jahr))
            using (var opos = OposClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            using (var model = new KontoblattDataModel(fibu, mandant, 0, ""))
            {
                // BuchungForm.Reload: the settlement accounts' flag, then the assets by number and name
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahr, (status, buchung) => { });
                Assert.True(fibu.HasVerrechnungskontenzuordnung(12));
                management.ReloadWirtschaftsgueter();
                Assert.Equal("7 Regal", management.GetDisplayWirtschaftsgut(_regalId, false) + " " + management.GetDisplayWirtschaftsgut(_regalId, true));

                // SystemModel.LoadKonten: the posted accounts, their reconciliation states and accounts; a row with a cost centre
                var bebucht = model.LoadBebuchteKonten(jahr, true, true, true);
                Assert.Equal(new[] { _bankId, _debitorId, _erloeseId }.OrderBy(i => i), bebucht.OrderBy(i => i));
                Assert.Equal(new[] { "10000 Mueller GmbH", "1200 Bank", "8400 Erlöse 19 %" }, model.Konten(jahr, bebucht).Values.Select(k => k.Number + " " + k.Name).OrderBy(k => k));
                Assert.Empty(model.LoadAbtimmStatusse(jahr.Id));
                var kostenstelle = model.SearchKostenstelleById(jahr, _kostenstelleId);
                Assert.Equal(("100", "Backstube"), (kostenstelle.Number, kostenstelle.Name));
            }
        }

        [Fact]
        public void AReconciliationAndAnAccountsStateAreSavedReadAndRemovedAsTheSheetDoesIt()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = Fibu(out var mandant, out var jahr))
            using (var model = new KontoblattDataModel(fibu, mandant, 0, ""))
            {
                // AbstimmModel.Save: both postings of the bank account in group 1
                var marks = new[] { _broetchenId, _mehlId }.Select(id => new KontenAbstimmung
                {
                    MandantId = 12, KontoId = _bankId, WirtschaftsjahrId = jahr.Id, BuchungId = id, Kennzeichen = 1, Kommentar = "März/April",
                    Typ = BuchungBilanzTypen.Finanzbuchhaltung, AbstimmHerkunft = BuchungBilanzTypen.Finanzbuchhaltung, Quelle = Buchungsquellen.Kontoblatt
                }).ToList();
                model.SaveAbstimmungen(marks);
                Assert.All(marks, m => Assert.NotEqual(0, m.Id));
                // AbstimmModel.LoadAbstimmKreise: the marks of the account, none of the other
                var geladen = model.LoadAbstimmungen(jahr, _bankId).Values.ToList();
                Assert.Equal(new[] { _broetchenId, _mehlId }, geladen.Select(a => a.BuchungId).OrderBy(i => i));
                Assert.Empty(model.LoadAbstimmungen(jahr, _erloeseId));
                model.DeleteAbstimmungen(geladen);
                Assert.Empty(model.LoadAbstimmungen(jahr, _bankId));

                // SystemModel.SaveAbstimmStatus / DeleteAbstimmStatus, read back as SystemModel.LoadKonten reads them
                var status = new KontenAbstimmStatus { MandantId = 12, KontoId = _bankId, WirtschaftsjahrId = jahr.Id, Status = AbstimmStatus.Abgestimmt, Quelle = Buchungsquellen.Kontoblatt };
                model.SaveAbstimmStatus(status);
                Assert.Equal(AbstimmStatus.Abgestimmt, model.LoadAbtimmStatusse(jahr.Id)[status.Id].Status);
                model.DeleteAbstimmStatus(status);
                Assert.Empty(model.LoadAbtimmStatusse(jahr.Id));

                // the mask's list of earlier texts (ListeBuchungstexteForm): the bank account's, newest first
                using (var opos = OposClientService.Create(environment))
                using (var documents = new DocumentClient(environment))
                {
                    var management = new BuchungManagement(fibu, opos, documents, mandant, jahr, (s, b) => { });
                    Assert.Equal(new[] { "Mehl", "Brötchen" }, management.LoadLastBuchungstexte(jahr.Endedatum, BuchungBilanzTypen.Finanzbuchhaltung,
                        BuchungswertKennzeichen.JVZ, _bankId, 30).Select(t => t.Value));
                }
            }
        }

        [Fact]
        public void TheStatementManagersAndTheSheetsSearchFindTheAccounts()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu(out var mandant, out var jahr))
            using (var model = new KontoblattDataModel(fibu, mandant, 0, ""))
            {
                // 076 ApplicationModel.SearchKonto through KontoauszugsmanagerDataModel.SearchKonto (a WPF model Mono does not
                // load), its call: by name and by number
                Dictionary<long, KontoSearchResult> Suche(string text, int max) => fibu.Search(jahr.Id, text, max,
                    new KontoSearchParameters { Stichtag = jahr.Endedatum, IncludeDebitoren = true, IncludeKreditoren = true });
                Assert.Equal(new[] { "10000 Mueller GmbH" }, Suche("mue", 10).Values.Select(k => k.Number + " " + k.Name));
                Assert.Equal(new[] { "10000", "1200", "8400" }, Suche("", 10).Values.Select(k => k.Number));
                Assert.Equal("Bank", Suche("1200", 2).Values.Single().Name);
                // the sheet: an account by its number, and its field's search among the ledger accounts only
                Assert.Equal(_erloeseId, model.KontoByNummer(jahr, "8400").Id);
                Assert.Equal(new[] { _erloeseId }, model.SearchKonto(jahr, "erl", 10, true, false, false).Select(k => k.Id));
            }
        }
    }
}
