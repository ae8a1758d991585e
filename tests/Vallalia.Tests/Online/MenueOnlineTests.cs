using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.UI;
using Vallalia.Rechnungswesen.UStVA;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The booking window's menus and the mask's side paths (068 BuchungManagement, FibuJahreswechselManagement over
    /// FibuClientService) against the online stand-in, called as their callers call them: the year change (090
    /// FibuJahreswechselModel, BuchungForm), the VAT reduction of the booking list's menu (090 BuchungenListControl), an
    /// account the client lacks (068 BuchungMaskeManagement.WriteIncompleteKontoNeu, 090 KontoImportArchivToMandantForm),
    /// the split dialog's group and the booking window's totals; the list's VAT-reduction filter and the account sheet of the
    /// commercial balance incl. the bookkeeping (068 KontoblattDataModel) over the bookkeeping's postings.
    /// </summary>
    public sealed class MenueOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly Kontenplan _plan;
        private readonly long _jahrId, _naechstesId, _bankId, _erloeseId, _archivId, _ustId, _landId, _debitorId;

        public MenueOnlineTests()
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
                var plan = _plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                long Jahr(int jahr, WirtschaftsjahrStatus status)
                {
                    var wj = new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(jahr, 1, 1), Endedatum = new DateTime(jahr, 12, 31), Kontenplan = plan, StatusFiBu = status };
                    pool.GetManager<WirtschaftsjahrManager>().InsertNew(wj);
                    return wj.Id;
                }
                _jahrId = Jahr(2026, WirtschaftsjahrStatus.Aktuell);
                _naechstesId = Jahr(2027, WirtschaftsjahrStatus.Unbekannt);
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = 12, WirtschaftsjahrNiedrigstId = _jahrId });
                long Archivkonto(string nummer, Kontenzuordnung zuordnung)
                {
                    var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia };
                    konto.SetKontonummer(plan, nummer);
                    var daten = konto.AddDaten(new DateTime(2020, 1, 1));
                    daten.BezeichnungFibu = nummer;
                    daten.BilanzGuv = zuordnung;
                    pool.GetManager<SachkontenManager>().SaveSachkonto(konto);
                    return konto.Id;
                }
                var sachkonten = pool.GetManager<SachkontenManager>();
                var uebernommen = sachkonten.ImportSachkontenMandant(12, new[] { Archivkonto("1200", Kontenzuordnung.Bilanz), Archivkonto("8400", Kontenzuordnung.GuV) });
                _bankId = uebernommen[0];
                _erloeseId = uebernommen[1];
                _archivId = Archivkonto("4930", Kontenzuordnung.GuV);
                var ust = new Steuerschluessel { Nummer = 3, ArchivKz = ArchivKennzeichnen.Vallalia };
                ust.AddDaten(new DateTime(2020, 1, 1)).Steuerbereich = Steuerbereiche.UST;
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { ust });
                _ustId = ust.Id;
                var land = new Land { Name = "Schweiz", ISOCode2 = "CH", Waehrung = "CHF" };
                pool.GetManager<LandManager>().InsertNew(land);
                _landId = land.Id;
                var debitor = new Debitor { Nummer = "10000", MandantId = 12 };
                pool.GetManager<PersonenkontenManager>().Save(debitor);
                _debitorId = debitor.Id;
            }
            _server.Start();
        }

        public void Dispose()
        {
            _server?.Dispose();
            _database.Dispose();
        }

        private FibuClientService Fibu() =>
            FibuClientService.Create(new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1"));

        private BuchungManagement Management(FibuClientService fibu)
        {
            Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            return new BuchungManagement(fibu, OposClientService.Create(environment), new DocumentClient(environment), mandant, jahre.Single(j => j.Id == _jahrId), (status, buchung) => { });
        }

        private BuchungBilanz Buchen(FibuClientService fibu, decimal betrag, BuchungswertKennzeichen art = BuchungswertKennzeichen.JVZ) =>
            fibu.SaveBuchung(0, new BuchungBilanz
            {
                MandantId = 12, WirtschaftsjahrId = _jahrId, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = art, KontoId = _bankId, GKontoId = _erloeseId,
                Belegdatum = new DateTime(2026, 3, 2), Betrag = betrag, SollHaben = SollHabenKennzeichen.Soll, SteuerschluesselId = _ustId
            });

        [Fact]
        public void TheYearChangeLoadsTheNextYearSavesTheSelectionAnswersTheManagersRefusalAndMarksTheYearCurrent()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var jw = new FibuJahreswechselManagement(fibu, _jahrId);
                Assert.True(jw.LoadJahreswechselInfos(out var current, out var next, out var bilanzkonten, out _, out _, out _, out _, out var fehler), fehler);
                Assert.Equal(_naechstesId, next.Id);
                var bank = bilanzkonten.Keys.Single(k => k.Kontonummer == "1200");
                Assert.False(bilanzkonten[bank]);
                jw.SaveJahreswechselKontenSelection(12, next.Beginndatum, new Dictionary<long, bool> { { bank.Id, true } });
                jw.LoadJahreswechselInfos(out _, out _, out bilanzkonten, out _, out _, out _, out _, out _);
                Assert.True(bilanzkonten.Single(k => k.Key.Kontonummer == "1200").Value);

                // the change itself: the project's manager refuses it on the server, where no clerk signs in
                Assert.False(jw.DoJahreswechsel(new FibuJahreswechselSettings { CurrentWirtschaftsjahr = current, NextWirtschaftsjahr = next }, out fehler));
                Assert.Equal("Sie haben keine Berechtigung Fibu Buchungen zu erfassen.", fehler);

                // BuchungForm after a change into an existing year
                fibu.SetStatusAktuell(12, next.Id, 0);
                Assert.Equal(WirtschaftsjahrStatus.Aktuell, fibu.LoadMandantWirtschaftsjahre(12).Single(j => j.Id == _naechstesId).StatusFiBu);
            }
        }

        [Fact]
        public void AVatReductionIsOfferedSavedAndRemovedAsTheListsMenuDoesIt()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var management = Management(fibu);
                var buchung = management.LoadBuchung(Buchen(fibu, 119m).Id);
                Assert.True(UStVAMinderungUtils.CanCheckUStVAMinderung(buchung));
                Assert.Equal(50, management.IstUStVAMinderungMoeglich(buchung, out var minderungFuer));
                Assert.Equal(0, management.IstUStVAMinderungGesetzt(buchung.Id));
                management.SpeichernUStVAMinderung(buchung, 50, minderungFuer, 0L);
                Assert.Equal(50, management.IstUStVAMinderungGesetzt(buchung.Id));
                management.LoeschenUStVAMinderung(buchung.Id);
                Assert.Equal(0, management.IstUStVAMinderungGesetzt(buchung.Id));
            }
        }

        [Fact]
        public void TheListsVatReductionIsStoredForTheSideHoldingTheLedgerAccount()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var management = Management(fibu);
                // reloaded by id as the list's menu reloads it, the posting holds only the account ids; read back through the list's load
                UStVAMinderungKonten Markieren(long kontoId, long gkontoId)
                {
                    var buchung = management.LoadBuchung(fibu.SaveBuchung(0, new BuchungBilanz
                    {
                        MandantId = 12, WirtschaftsjahrId = _jahrId, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = kontoId,
                        GKontoId = gkontoId, Belegdatum = new DateTime(2026, 3, 2), Betrag = 119m, SollHaben = SollHabenKennzeichen.Soll, SteuerschluesselId = _ustId
                    }).Id);
                    Assert.Equal(50, management.IstUStVAMinderungMoeglich(buchung, out var minderungFuer));
                    management.SpeichernUStVAMinderung(buchung, 50, minderungFuer, 0L);
                    return fibu.LoadBuchungenWithWj(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung, new[] { BuchungswertKennzeichen.JVZ }, true, new List<long>(),
                        new BuchungListFilter { BuchungSearchDate = BuchungSearchDates.Default, ListeBuchungDescending = true })[buchung.Id].UStVAMinderung.MinderungFuer;
                }
                Assert.Equal(UStVAMinderungKonten.Konto, Markieren(_erloeseId, _bankId));
                Assert.Equal(UStVAMinderungKonten.Gegenkonto, Markieren(_debitorId, _erloeseId));
            }
        }

        [Fact]
        public void TheBookkeepingsPostingsShowOnTheCommercialBalancesSheetAndTheListsVatReductionFilterFindsTheReducedOne()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            using (var sheet = new KontoblattDataModel(fibu, new Mandant { Id = 12 }, 0, ""))
            {
                var management = Management(fibu);
                var gemindert = management.LoadBuchung(Buchen(fibu, 119m).Id);
                management.IstUStVAMinderungMoeglich(gemindert, out var minderungFuer);
                management.SpeichernUStVAMinderung(gemindert, 50, minderungFuer, 0L);
                Buchen(fibu, 100m);
                fibu.SaveBuchung(0, new BuchungBilanz
                {
                    MandantId = 12, WirtschaftsjahrId = _jahrId, Typ = BuchungBilanzTypen.Handelsbilanz, BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = _bankId,
                    GKontoId = _erloeseId, Belegdatum = new DateTime(2026, 12, 31), Betrag = 7m, SollHaben = SollHabenKennzeichen.Soll
                });

                // the list with the reduction filter, as BuchungenListExControl sets it
                var filter = new BuchungListFilter { BuchungSearchDate = BuchungSearchDates.Default, ListeBuchungDescending = true, ListeBuchungSearchUStVAMinderungKz = 50 };
                Assert.Equal(gemindert.Id, Assert.Single(fibu.LoadBuchungenWithWj(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung,
                    new[] { BuchungswertKennzeichen.JVZ }, true, new List<long>(), filter).Values).Id);
                // the account sheet of the commercial balance incl. the bookkeeping (074 KontoDisplayModel)
                Assert.Equal(new[] { 7m, 100m, 119m }, sheet.GetBilanzBuchungen(_bankId, new Wirtschaftsjahr(), new DateTime(2026, 1, 1), new DateTime(2026, 12, 31),
                    BuchungBilanzTypen.Handelsbilanz, true, false).Select(z => z.BuchungBilanzSeperated.Betrag).OrderBy(b => b));
            }
        }

        [Fact]
        public void AnAccountTheClientLacksIsFoundInTheArchiveShownAndTakenOver()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var management = Management(fibu);
                // the booking window's year with its chart (the stand-in's years come without it)
                management.Wirtschaftsjahr.Kontenplan = _plan;
                Assert.Equal(_archivId, management.FindImportableArchivKontoForMandant(management.Wirtschaftsjahr, "4930", out var hauptkonto));
                Assert.False(hauptkonto);
                Assert.Equal("4930", management.LoadSachkonten(new[] { _archivId }, true)[_archivId].GetKontonummer(3));
                var kontoId = management.CopyArchivKontoToMandant(12, _archivId);
                Assert.Equal("4930", management.CheckLoadKonten(new[] { kontoId }, true)[kontoId].Nummer);
                Assert.Equal(0, management.FindImportableArchivKontoForMandant(management.Wirtschaftsjahr, "4930", out _));

                // the VAT-id dialog's save of the posting's personal account
                var debitor = (Personenkonto)management.CheckLoadKonten(new[] { _debitorId }, true)[_debitorId];
                debitor.IDNummer = "CHE123456789";
                Assert.Equal("CHE123456789", management.SavePersonenkonto(debitor).IDNummer);
            }
        }

        [Fact]
        public void TheSplitDialogsGroupAndTheWindowsTotalsComeFromTheStoredPostings()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var management = Management(fibu);
                var haupt = Buchen(fibu, 119m);
                var teil = Buchen(fibu, 2m);
                teil.HauptbuchungSplitt = haupt;
                fibu.SaveBuchungen(0, new[] { haupt, teil });
                Buchen(fibu, 30m, BuchungswertKennzeichen.UMB);

                var verbund = management.IsSplittVerbund(12, _jahrId, BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, new[] { teil.Id });
                Assert.Equal(haupt.Id, verbund[teil.Id].Key);
                Assert.Equal(new[] { teil.Id }, verbund[teil.Id].Value);
                Assert.Equal(121m, fibu.LoadSummeBuchungsart(12, _jahrId, new[] { BuchungBilanzTypen.Finanzbuchhaltung }, new[] { BuchungswertKennzeichen.JVZ })[BuchungBilanzTypen.Finanzbuchhaltung]);
                Assert.Empty(fibu.LoadSummeErgebnis(12, _jahrId, new[] { BuchungBilanzTypen.Handelsbilanz }));
                Assert.Equal("anna", fibu.GetCurrentWebUserName());
            }
        }

        [Fact]
        public void AForeignCurrencyPostingsAndAnotherClientsLookupsAnswerFromTheStoredData()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var management = Management(fibu);
                Assert.Equal("CHF", management.CheckLoadLaender(new[] { _landId })[_landId].Waehrung);
                Assert.Empty(management.CheckLoadEuroUmrechnungskurse("CHF"));
                Assert.Equal("Bäckerei Korn", management.CheckLoadMandanten(new[] { 12L })[12].Bezeichnung);
                var buchung = Buchen(fibu, 50m);
                Assert.Equal(buchung.Id, fibu.CheckMultiBuchungVerrechnungKonten(buchung).Id);
            }
        }

        [Fact]
        public void TheSettingsWindowsOptionPairsKeepOneBoxTickedAndStoreWhatTheMaskReads()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var management = Management(fibu);
                using (var form = new Vallalia.Rechnungswesen.Maske.BuchungMaskeSettingsForm(management, BuchungBilanzTypen.Finanzbuchhaltung))
                {
                    form.Show();
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.CheckBox Box(string name) => (System.Windows.Forms.CheckBox)form.Controls.Find(name, true).Single();
                    var gleicheUndAndereTage = Box("settingsCheckOposBelegnummerChk");
                    var andereTage = Box("settingsCheckOposBelegnummerDiffDatesChk");

                    // the document number is checked on any day by default (BuchungUtils: not False, no date)
                    Assert.True(gleicheUndAndereTage.Checked);
                    andereTage.Checked = true;
                    Assert.Equal(BooleanDefaultable.True, management.MaskeSettings.CheckOposBelegnummer);
                    Assert.False(gleicheUndAndereTage.Checked);
                    gleicheUndAndereTage.Checked = true;
                    Assert.Equal(BooleanDefaultable.Default, management.MaskeSettings.CheckOposBelegnummer);
                    Assert.False(andereTage.Checked);
                    gleicheUndAndereTage.Checked = false;
                    Assert.Equal(BooleanDefaultable.False, management.MaskeSettings.CheckOposBelegnummer);
                }
            }
        }

        [Fact]
        public void TheSettingsWindowsCounterAccountOptionFiltersTheListByTheCounterAccount()
        {
            if (_server == null)
                return;
            using (var fibu = Fibu())
            {
                var management = Management(fibu);
                using (var form = new Vallalia.Rechnungswesen.Maske.BuchungMaskeSettingsForm(management, BuchungBilanzTypen.Finanzbuchhaltung))
                {
                    form.Show();
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.CheckBox Box(string name) => (System.Windows.Forms.CheckBox)form.Controls.Find(name, true).Single();

                    // BuchungForm filters a new posting's list by its Konto for True, by its GKonto for False, not at all for Default
                    Box("showInListKontoGegenkontoChk").Checked = true;
                    Assert.Equal(BooleanDefaultable.False, management.MaskeSettings.ShowInListeBuchungKonto);
                    form.Init(BuchungBilanzTypen.Finanzbuchhaltung);
                    Assert.True(Box("showInListKontoGegenkontoChk").Checked);
                    Assert.False(Box("showInListKontoKontoChk").Checked);
                    Box("showInListKontoGegenkontoChk").Checked = false;
                    Assert.Equal(BooleanDefaultable.Default, management.MaskeSettings.ShowInListeBuchungKonto);
                }
            }
        }
    }
}
