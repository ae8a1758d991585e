using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The booking window's start as BuchungForm.OnShown runs it (068 BuchungManagement over FibuClientService) against
    /// the online stand-in: its licence check refuses; behind it a posting saved as the mask saves it
    /// (BuchungMaskeManagement.SaveBuchung) is numbered by the project's booking manager and shows on its account; the
    /// booking list's calls (068 BuchungenListExControl, BuchungManagement.LoadBuchungen, BuchungForm's search by number)
    /// list it, filtered, find it by its number and, once removed, among the deleted postings; removed as the mask removes
    /// it (090 BuchungMaskeControl.RemoveBuchung, 068 BuchungMaskeManagement), a posting and a split group leave the list.
    /// </summary>
    public sealed class BuchungOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _jahrId;
        private readonly long _kasseId;
        private readonly long _bankId;
        private readonly long _erloeseId;

        public BuchungOnlineTests()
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
                var jahr = new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(jahr);
                _jahrId = jahr.Id;
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = 12, WirtschaftsjahrNiedrigstId = jahr.Id, WirtschaftsjahrHoechstId = jahr.Id });
                long Konto(string nummer)
                {
                    var konto = new Sachkonto { MandantId = 12, Nummer = nummer };
                    pool.GetManager<SachkontenManager>().InsertNew(konto);
                    return konto.Id;
                }
                _kasseId = Konto("1000");
                _bankId = Konto("1200");
                _erloeseId = Konto("8400");
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        [Fact]
        public void PostingSavedBehindTheLicenceCheckShowsOnItsAccount()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var opos = OposClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantPrivileges(12).StartFibu);
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (status, buchung) => { });
                Assert.True(management.IsFibuMaskeAktiv);
                Assert.NotEqual(LicenseCheckResult.Lizensiert, fibu.CheckLicenceNewErfassung(12, new DateTime(2026, 3, 2)));

                var gespeichert = fibu.SaveBuchung(management.ActiveFirmaId, new BuchungBilanz
                {
                    MandantId = 12, WirtschaftsjahrId = _jahrId, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                    KontoId = 1200, GKontoId = 8400, Belegdatum = new DateTime(2026, 3, 2), Betrag = 119m, SollHaben = SollHabenKennzeichen.Soll, Belegnummer = "R-17"
                });
                Assert.NotEqual(0, gespeichert.Id);
                Assert.Equal(1, gespeichert.Nummer);

                var zeilen = fibu.LoadBuchungenSeparat(12, jahre.Single().Beginndatum, jahre.Single().Endedatum, BuchungBilanzTypen.Finanzbuchhaltung,
                    new BuchungswertKennzeichen[0], new long[] { 1200 }, false, false);
                Assert.Equal("R-17", Assert.Single(zeilen[1200]).Belegnummer);
            }
        }

        [Fact]
        public void TheListsAmountSearchListsThePostingsOfTheTypedAmount()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            {
                foreach (var betrag in new[] { 100m, 119m, 150m })
                    fibu.SaveBuchung(0, new BuchungBilanz
                    {
                        MandantId = 12, WirtschaftsjahrId = _jahrId, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                        KontoId = _bankId, GKontoId = _erloeseId, Belegdatum = new DateTime(2026, 3, 2), Betrag = betrag, SollHaben = SollHabenKennzeichen.Soll
                    });
                // "119,00", "<119,00" and ">119,00" as BuchungenListExControl.LoadAndDisplayAsync sends them: the text cleared, the amount and its comparison set
                decimal[] Betraege(BooleanDefaultable vergleich) => fibu.LoadBuchungenWithWj(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung,
                    new[] { BuchungswertKennzeichen.JVZ, BuchungswertKennzeichen.UMB }, true, new List<long>(), new BuchungListFilter
                    {
                        BuchungSearchDate = BuchungSearchDates.Default, ListeBuchungDescending = true, ListeBuchungResultCount = 2000,
                        ListeBuchungOrderBy = BuchungListeOrderBy.Nummer, ListeBuchungQuellen = BuchungListeQuellen.None, ListeBuchungSearchText = "",
                        ListeBuchungSearchBeleg = "", ListeBuchungSearchBetrag = 119m, ListeBuchungSearchBetragEqual = vergleich,
                        ListeBuchungSearchBetragSHKz = SollHabenKennzeichen.Unbekannt
                    }).Values.Select(b => b.Betrag).ToArray();

                Assert.Equal(new[] { 119m }, Betraege(BooleanDefaultable.Default));
                Assert.Equal(new[] { 150m }, Betraege(BooleanDefaultable.True));
                Assert.Equal(new[] { 100m }, Betraege(BooleanDefaultable.False));
            }
        }

        [Fact]
        public void TheListsCallsListTheSavedPostingFilteredFindItByNumberAndAsRemoved()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var opos = OposClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (status, buchung) => { });
                // new postings as the booking window makes and saves them
                BuchungBilanz Speichern(long kontoId, DateTime datum, string text)
                {
                    BuchungBilanz neu = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                    neu.KontoId = kontoId;
                    neu.GKontoId = _erloeseId;
                    neu.Betrag = 119m;
                    neu.Belegdatum = datum;
                    neu.Zusatztext = text;
                    var maske = (BuchungMaskeBaseManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);
                    maske.SaveBuchung();
                    return maske.BuchungHaupt;
                }
                Speichern(_kasseId, new DateTime(2026, 3, 2), "Brötchen");
                var juni = Speichern(_bankId, new DateTime(2026, 6, 15), "Mehl");
                Speichern(_bankId, new DateTime(2026, 9, 1), "Zucker");

                // the list's filter and kinds as BuchungenListExControl.LoadAndDisplayAsync makes them (first page, no other filter)
                BuchungListFilter Filter(string text) => new BuchungListFilter
                {
                    LoadUStVAKorrekturZeitraumKorrektur = true, LoadVorprogrammKorrekturZaehler = true, LoadSondermeldungOSS = true,
                    BuchungSearchDate = BuchungSearchDates.Default, ListeBuchungDescending = true, ListeBuchungStartNr = 0, ListeBuchungEndNr = 0,
                    ListeBuchungResultOffset = 0, ListeBuchungResultCount = 2000, ListeBuchungOrderBy = BuchungListeOrderBy.Nummer,
                    ListeBuchungOrderByDescending = false, ListeBuchungQuellen = BuchungListeQuellen.None, ListeBuchungOnlyWithKorrektur = false,
                    ListeBuchungSearchText = text, ListeBuchungSearchBeleg = "", ListeBuchungSearchBetrag = 0m, ListeBuchungSearchBetragEqual = BooleanDefaultable.Default,
                    ListeBuchungSearchBetragSHKz = SollHabenKennzeichen.Unbekannt, ListeBuchungSearchDirectKontoGKonto = false
                };
                var arten = new[] { BuchungswertKennzeichen.JVZ, BuchungswertKennzeichen.UMB };
                string Texte(Dictionary<long, BuchungBilanz> liste) => string.Join(" ", liste.Values.OrderBy(b => b.Nummer).Select(b => b.Nummer + ":" + b.Zusatztext));

                Assert.Equal("1:Brötchen 2:Mehl 3:Zucker", Texte(fibu.LoadBuchungenWithWj(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung, arten, true, new List<long>(), Filter(null))));
                Assert.Equal("2:Mehl", Texte(fibu.LoadBuchungenWithDates(12, new DateTime(2026, 6, 1), new DateTime(2026, 6, 30), BuchungBilanzTypen.Finanzbuchhaltung, arten, true, new List<long>(), Filter(null))));
                Assert.Equal("3:Zucker", Texte(fibu.LoadBuchungenWithWj(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung, arten, true, new List<long>(), Filter("zuck"))));
                Assert.Equal("2:Mehl 3:Zucker", Texte(fibu.LoadBuchungenWithWj(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung, arten, true, new List<long> { _bankId }, Filter(null))));
                Assert.Equal("1:Brötchen", Texte(management.LoadBuchungen(12, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), arten, true, null)));

                Assert.Equal(juni.Id, fibu.LoadBuchungByNr(12, _jahrId, 2, BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ).Id);
                Assert.Null(fibu.LoadBuchungByNr(12, _jahrId, 4, BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ));
                // a posting's account by its id, as the mask and the cash book ask it (BuchungManagement.CheckLoadKonten)
                Assert.Equal("1200", management.CheckLoadKonten(new[] { _bankId })[_bankId].Nummer);

                // removed by the project's booking manager, the posting leaves the list and is among the deleted ones
                var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
                using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
                using (var pool = new ManagerPool("W:", con))
                    pool.GetManager<BuchungBilanzManager>().RemoveBuchungBilanz(pool.GetManager<BuchungBilanzManager>().LoadBuchungBilanz(juni.Id));
                Assert.Equal("1:Brötchen 3:Zucker", Texte(fibu.LoadBuchungenWithWj(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung, arten, true, new List<long>(), Filter(null))));
                var geloescht = fibu.LoadDeletedFibuBuchungenSimple(12, _jahrId, new BuchungListFilter { BuchungSearchDate = BuchungSearchDates.Default, ListeBuchungDescending = true, ListeBuchungStartNr = 0, ListeBuchungEndNr = 0 });
                Assert.Equal(2, Assert.Single(geloescht.Values).Nummer);
            }
        }

        [Fact]
        public void APostingRemovedAsTheMaskRemovesItAndASplitGroupLeaveTheList()
        {
            if (_server == null)
                return;
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            using (var fibu = FibuClientService.Create(environment))
            using (var opos = OposClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (status, buchung) => { });
                BuchungBilanz Neu(long kontoId, string text)
                {
                    BuchungBilanz neu = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                    neu.KontoId = kontoId;
                    neu.GKontoId = _erloeseId;
                    neu.Betrag = 119m;
                    neu.Belegdatum = new DateTime(2026, 3, 2);
                    neu.Zusatztext = text;
                    return neu;
                }
                BuchungMaskeManagement Maske(BuchungBilanz buchung) => (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), buchung);
                var einzeln = Maske(Neu(_kasseId, "Brötchen"));
                einzeln.SaveBuchung();
                Maske(Neu(_kasseId, "Zucker")).SaveBuchung();
                // a split group as the mask saves one (BuchungMaskeControl.SaveBuchungenInternal): the main posting first, then
                // the posting it produced, linked by HauptbuchungSplitt, with it
                var gruppe = Maske(Neu(_bankId, "Mehl"));
                gruppe.SaveBuchung();
                var skonto = Neu(_bankId, "Skonto");
                skonto.HauptbuchungSplitt = gruppe.BuchungHaupt;
                gruppe.SaveBuchungen(new[] { gruppe.BuchungHaupt, skonto });

                // the mask's checks before it removes (removable, no reconciliation, no split group, not the second UStVA),
                // then, behind its question, its removal
                var buchung = einzeln.BuchungHaupt;
                Assert.True(BuchungMaskeBaseManagement.Removeable(management, buchung, out var warumNicht), warumNicht);
                Assert.Empty(management.LoadAbstimmungen(_jahrId, new[] { buchung.Id }));
                Assert.Equal(BooleanDefaultable.Default, BuchungMaskeManagement.IsSplittVerbund(null, einzeln, buchung, true));
                using (var generator = management.CreateUStVAGenerator())
                    Assert.False(generator.IsActiveUStVASecond(2026));
                buchung.Geloescht = true;
                einzeln.RemoveBuchung();

                // the main posting of the group: with its produced posting, each removable, as BuchungMaskeManagement
                // .IsSplittVerbund removes them behind its question
                Assert.True(management.IsSplittVerbund(gruppe.BuchungHaupt, out var haupt, out var erzeugt));
                erzeugt.Add(haupt);
                Assert.All(erzeugt, b => Assert.True(BuchungMaskeBaseManagement.Removeable(management, b, out var nicht), nicht));
                gruppe.RemoveBuchungen(erzeugt, false);

                var arten = new[] { BuchungswertKennzeichen.JVZ, BuchungswertKennzeichen.UMB };
                var filter = new BuchungListFilter { BuchungSearchDate = BuchungSearchDates.Default, ListeBuchungDescending = true, ListeBuchungStartNr = 0, ListeBuchungEndNr = 0 };
                Assert.Equal("Zucker", Assert.Single(fibu.LoadBuchungenWithWj(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung, arten, true, new List<long>(), filter).Values).Zusatztext);
                Assert.Equal("1 3 4", string.Join(" ", fibu.LoadDeletedFibuBuchungenSimple(12, _jahrId, filter).Values.Select(b => b.Nummer).OrderBy(n => n)));
                Assert.True(fibu.LoadBuchung(buchung.Id).Geloescht);
            }
        }
    }
}
