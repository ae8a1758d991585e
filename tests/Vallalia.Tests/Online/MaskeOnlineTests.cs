using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Rechnungswesen.Online.Repositories;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Online.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Environments.Builders.Online;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.UStVA;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The booking mask's checks around its save and removal (090 BuchungMaskeControl.SaveBuchung, RemoveBuchung; their
    /// WinForms and WPF dialogs do not run in a test, so it makes the control's calls in its order), the VAT steps window
    /// its save opens (090 UStVAFirst_ContainerForm through 068's CheckUStVA, its 13b buttons clicked) and the statement
    /// manager's booking (076 ApplicationModel.Buchen: KontoauszugsmanagerDataModel.CheckShowDialogUStVA13b, then BookMany)
    /// and the reversal of a VAT reduction that the filed return reported (089 UStVAMinderungChecker through 090
    /// UStVAMinderungHandler's checker and its load) and the booking list's VAT-correction filter against the online
    /// stand-in; 2026 under the first advance VAT return with January filed, 2027 under the second.
    /// </summary>
    public sealed class MaskeOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly Dictionary<string, long> _konten = new Dictionary<string, long>();
        private bool _registered;

        public MaskeOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "StartFibu", "FibuErfassen", "KontoauszugmanagerBankbewegungenBuchen");
            using (var pool = Pool())
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var jahre = new[] { 2026, 2027 }.Select(j => new Wirtschaftsjahr { MandantId = 12, Kontenplan = plan, Beginndatum = new DateTime(j, 1, 1), Endedatum = new DateTime(j, 12, 31), OposDebitoren = true, UStVARhythmus = UStVARhythmus.Monat }).ToList();
                jahre.ForEach(pool.GetManager<WirtschaftsjahrManager>().InsertNew);
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = 12, WirtschaftsjahrNiedrigstId = jahre[0].Id, WirtschaftsjahrHoechstId = jahre[1].Id });
                pool.GetManager<UStVASecondManager>().InsertNew(new UStVASecond { MandantId = 12, UStVASecondIsActive = true, AbJahr = 2027 });
                pool.GetManager<UStVAAbgabeManager>().InsertNew(new UStVAAbgabe { MandantId = 12, Zeitraum = 202601, Abgabeintervall = UStVARhythmus.Monat, Abgabeart = UStVAAbgabeart.ELSTER, Formularart = UStVAFormularArt.UStVADeutschland, Datum = new DateTime(2026, 2, 10) });
                foreach (var (nummer, funktion) in new[] { ("1200", Kontenfunktionen.Undefiniert), ("8400", Kontenfunktionen.Undefiniert), ("0420", Kontenfunktionen.Anlagevermoegen) })
                {
                    var konto = new Sachkonto { MandantId = 12, Nummer = nummer, Funktion = funktion };
                    konto.AddDaten(new DateTime(2026, 1, 1)).BezeichnungFibu = nummer;
                    pool.GetManager<SachkontenManager>().SaveSachkonto(konto);
                    _konten[nummer] = konto.Id;
                }
                var debitor = new Debitor { Nummer = "10000", MandantId = 12, AnzeigeOpos = true };
                debitor.AddDaten(new DateTime(2026, 1, 1)).BezeichnungFibu = "Mueller GmbH";
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);
                _konten["10000"] = debitor.Id;
            }
            _server.Start();
        }

        public void Dispose()
        {
            // a factory this test registered goes again, so that a later start in the process registers its own
            if (_registered)
                typeof(DataFactoryRegistrar).GetMethod("Unregister", Type.EmptyTypes).Invoke(null, null);
            _server?.Dispose();
            _database.Dispose();
        }

        private ManagerPool Pool()
        {
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            return new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database));
        }

        private AspEnvironment Environment() => new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");

        [Fact]
        public void TheMasksSaveAndRemovalGetTheirVatAssetAndOpenItemChecksAnswered()
        {
            if (_server == null)
                return;
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                BuchungManagement Management(int jahr) => new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(j => j.Beginndatum.Year == jahr), (s, b) => { });
                // SaveBuchung from its open-item checks on (ValidateBuchung and CheckBerechnung resolve repositories this build does not find)
                BuchungMaskeManagement Speichern(BuchungManagement management, string konto, string gkonto, DateTime datum, BuchungBilanzTypen typ = BuchungBilanzTypen.Finanzbuchhaltung)
                {
                    var neu = management.CreateNew(typ, BuchungswertKennzeichen.JVZ, null, false, false);
                    (neu.KontoId, neu.GKontoId, neu.Betrag, neu.Belegdatum, neu.Belegnummer) = (_konten[konto], _konten[gkonto], 119m, datum, "R-1");
                    var maske = (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);
                    // the accounts dated as 088 CheckBerechnung leaves them
                    management.CheckLoadKonten(new[] { neu.KontoId, neu.GKontoId }, false).Values.OfType<Sachkonto>().ToList().ForEach(k => k.Auswertungsdatum = datum);
                    Assert.True(BuchungUtils.CheckShowDialogMaskeHinweise(null, maske, neu));
                    Assert.Equal(Pool().GetManager<BuchungBilanzManager>().GetKontenZuweisungOpos(neu, false), (Vallalia.Rechnungswesen.BuchungKontenzuweisungen)management.GetKontenZuweisung(neu, false, true));
                    using (var gen = management.CreateUStVAGenerator())
                    {
                        var pruefen = new Dictionary<BuchungBilanz, (bool, BuchungBilanz)> { { neu, (false, null) } };
                        var (geprueft, _, zweites) = gen.CheckBuchungenForUStVASecond(pruefen);
                        Assert.True(geprueft && gen.CheckZM(null, zweites, pruefen, true) && gen.CheckUStVA(null, zweites, pruefen) && gen.Check13B(null, zweites, pruefen, true)
                                    && gen.CheckUStVA_CheckDelPool(null, zweites));
                        gen.CheckUStVA_DoFirstUpdates(zweites);
                        maske.SaveBuchung();
                        if (typ == BuchungBilanzTypen.Handelsbilanz)
                            Assert.True(fibu.NeedAnlagValidWizard(maske.BuchungHaupt, false));
                        else
                        {
                            Assert.False(fibu.NeedAnlagValidWizard(maske.BuchungHaupt, false));
                            Assert.Equal(BooleanDefaultable.Default, maske.CheckShowDialogAnlag(maske.BuchungHaupt, false));
                        }
                        gen.CheckUStVA_DoLastUpdates(zweites, new[] { maske.BuchungHaupt });
                    }
                    return maske;
                }
                Speichern(Management(2026), "10000", "8400", new DateTime(2026, 3, 2));
                // on the asset account a bookkeeping posting is saved without the wizard, a commercial-balance one needs it
                Assert.Equal(2, Speichern(Management(2026), "0420", "1200", new DateTime(2026, 3, 5)).BuchungHaupt.Nummer);
                Speichern(Management(2026), "0420", "1200", new DateTime(2026, 3, 6), BuchungBilanzTypen.Handelsbilanz);
                var zweites = Speichern(Management(2027), "1200", "8400", new DateTime(2027, 4, 1));
                Assert.Equal(1, zweites.BuchungHaupt.Nummer);

                // a posting into the filed January asks for the correction; its dialog (UStVAFirst_ContainerForm) writes it after the save
                var januar = Management(2026).CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                (januar.KontoId, januar.GKontoId, januar.Betrag, januar.Belegdatum) = (_konten["1200"], _konten["8400"], 50m, new DateTime(2026, 1, 20));
                var check = fibu.UStVAFirst_CheckUStVA(new Dictionary<BuchungBilanz, (bool, BuchungBilanz)> { { januar, (false, null) } });
                Assert.Equal(UStVABuchungsZusatz.Korrektur, check.Ustvadialoge[januar.TemporaryGuid]);
                Assert.Equal((new DateTime(2026, 1, 31), 202601, UStVARhythmus.Monat, true), (check.LetzteUStVAAbgabe[2026], check.UStVAAbgabeliste[2026].Single().Zeitraum, check.UStVARhytmusliste[2026][202601], check.IsVASent[(2026, 1)]));
                januar.ZusatzInfo.IgnoreUStVAKorrektur = true; // as BuchungMaskeControl marks it before its save
                januar = fibu.SaveBuchung(0, januar);
                fibu.UStVAFirst_WriteUSTVAKorrektur(januar, null, UStVAKorrektur.KeineVerrechnungDatum);
                Assert.Equal(new[] { 50m, -50m }.OrderBy(x => x), Pool().GetManager<UStVAAbgabeManager>().GetKorrekturenzuBuchungen(new[] { januar.Id }).Select(k => k.SollHaben == SollHabenKennzeichen.Soll ? k.Betrag : -k.Betrag).OrderBy(x => x));
                Assert.Equal(januar.Id, fibu.LoadBuchungen(new[] { januar.Id }, false, false)[januar.Id].Id);

                // RemoveBuchung: reloaded, its checks, then the removal
                var entfernen = (BuchungMaskeManagement)Management(2027).CreateMaskeManagement(null, new BuchungMaskeKeys(), zweites.Management.LoadBuchung(zweites.BuchungHaupt.Id));
                Assert.True(BuchungMaskeBaseManagement.Removeable(entfernen.Management, entfernen.BuchungHaupt, out var warum), warum);
                using (var gen = entfernen.Management.CreateUStVAGenerator())
                {
                    var pruefen = new Dictionary<BuchungBilanz, (bool, BuchungBilanz)> { { entfernen.BuchungHaupt, (true, null) } };
                    var (geprueft, _, zweitesVerfahren) = gen.CheckBuchungenForUStVASecond(pruefen);
                    Assert.True(geprueft && zweitesVerfahren && gen.CheckZM(null, true, pruefen, true) && gen.CheckUStVA(null, true, pruefen) && gen.Check13B(null, true, pruefen, true)
                                && gen.CheckUStVA_CheckDelPool(null, true));
                    gen.CheckUStVA_DoLastUpdates(true, null);
                    entfernen.Buchung.Geloescht = true;
                    Assert.Equal(BooleanDefaultable.Default, entfernen.CheckShowDialogAnlag(entfernen.BuchungHaupt, true));
                    entfernen.RemoveBuchungen(new List<BuchungBilanz> { entfernen.BuchungHaupt }, false);
                }
                Assert.True(fibu.LoadBuchung(zweites.BuchungHaupt.Id).Geloescht);
            }
        }

        [Fact]
        public void TheVatStepsWindowOffersThe13bChoiceOnlyForThePostingThatNeedsIt()
        {
            if (_server == null)
                return;
            var steuer = new Dictionary<Steuerbereiche, long>();
            using (var pool = Pool())
                foreach (var (nummer, bereich) in new[] { (3, Steuerbereiche.UST), (94, Steuerbereiche.B13mVST) })
                {
                    var schluessel = new Steuerschluessel { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia };
                    var daten = schluessel.AddDaten(new DateTime(2020, 1, 1));
                    (daten.Steuerbereich, daten.Steuersatz) = (bereich, 19m);
                    pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { schluessel });
                    steuer[bereich] = schluessel.Id;
                }
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(j => j.Beginndatum.Year == 2026), (s, b) => { });
                BuchungBilanz Neu(string konto, string gkonto, Steuerbereiche bereich, DateTime datum)
                {
                    var neu = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                    (neu.KontoId, neu.GKontoId, neu.SteuerschluesselId, neu.Betrag, neu.Belegdatum) = (_konten[konto], _konten[gkonto], steuer[bereich], 119m, datum);
                    return neu;
                }
                // an ordinary 19 % posting into the filed January needs only the correction step, a §13b one in March only the 13b step
                var normal = Neu("1200", "8400", Steuerbereiche.UST, new DateTime(2026, 1, 20));
                var bau = Neu("0420", "1200", Steuerbereiche.B13mVST, new DateTime(2026, 3, 2));
                var pruefen = new Dictionary<BuchungBilanz, (bool, BuchungBilanz)> { { normal, (false, null) }, { bau, (false, null) } };
                var gewaehlt = new Dictionary<BuchungBilanz, bool>();
                var geklickt = false;
                var ende = DateTime.Now.AddMinutes(3);
                // the timer below ticks among this thread's messages, which the context's control makes
                System.Threading.SynchronizationContext.SetSynchronizationContext(new Vallalia.Tests.Scan.ScanClientTests.ThisThreadsContext());
                using (var gen = management.CreateUStVAGenerator())
                using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) =>
                    {
                        System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                        var fenster = System.Windows.Forms.Application.OpenForms.OfType<UStVAFirst_ContainerForm>().SingleOrDefault();
                        // a question on closing is answered yes, so that the test ends whatever the load
                        foreach (var frage in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != fenster && f.Modal).ToList())
                            frage.DialogResult = System.Windows.Forms.DialogResult.Yes;
                        if (fenster == null)
                            return;
                        if (!geklickt && (fenster.MdiChildren.Length > 0 || DateTime.Now > ende))
                        {
                            geklickt = true;
                            // a click on each posting's 13b button (the grid's CellButtonClick); the choice opens as a dialog of the window;
                            // clicked outside the tick too, so that the timer answers a question the click may ask
                            fenster.BeginInvoke((Action)(() =>
                            {
                                var grid = (global::C1.Win.C1FlexGrid.C1FlexGridBase)typeof(UStVAFirst_ContainerForm).GetField("grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fenster);
                                BuchungBilanzBase Buchung(object zeile) => (BuchungBilanzBase)zeile?.GetType().GetProperty("Buchung").GetValue(zeile);
                                foreach (var buchung in new[] { normal, bau })
                                {
                                    int row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => Buchung(grid.Rows[r].DataSource) == buchung);
                                    var zelle = grid.GetCellRect(row, grid.Cols["Button13B"].Index);
                                    var klick = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, zelle.Right - 5, zelle.Top + zelle.Height / 2, 0);
                                    foreach (string maus in new[] { "OnMouseDown", "OnMouseUp" })
                                        typeof(System.Windows.Forms.Control).GetMethod(maus, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { klick });
                                    gewaehlt[buchung] = fenster.MdiChildren.OfType<UStVAFirst_13bDialog>().Any(d => Buchung(d.Tag) == buchung);
                                }
                            }));
                        }
                        // the window aborted outside the tick, so that the timer answers its questions
                        if (geklickt && fenster.IsHandleCreated)
                            fenster.BeginInvoke((Action)(() => { if (!fenster.IsDisposed) fenster.DialogResult = System.Windows.Forms.DialogResult.Abort; }));
                    };
                    timer.Start();
                    var (_, _, zweites) = gen.CheckBuchungenForUStVASecond(pruefen);
                    Assert.False(gen.CheckUStVA(null, zweites, pruefen));
                }
                // the ordinary posting's 13b cell shows no button (BeforeEdit refuses it), so its click opens nothing
                Assert.False(gewaehlt[normal]);
                Assert.True(gewaehlt[bau]);
            }
        }

        [Fact]
        public void AReductionReportedInTheFiledReturnIsReversedByANewPosting()
        {
            if (_server == null)
                return;
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(j => j.Beginndatum.Year == 2026), (s, b) => { });
                // the online data factory as the program's start registers it (once per process), with the repositories the checker resolves
                var factory = (OnlineDataFactory)DataFactoryRegistrar.GetDataFactory(DataAccessType.Online);
                if (factory == null)
                {
                    var configuration = new VallaliaOnlineBuilderConfiguration { IgnoreUiConfigurations = true };
                    var context = new VallaliaOnlineApplicationBuilderContext(configuration, Environment());
                    new VallaliaOnlineApplicationBuilder(configuration, context).ConfigureOnlineDataFactory(context);
                    factory = (OnlineDataFactory)DataFactoryRegistrar.GetDataFactory(DataAccessType.Online);
                    _registered = true;
                }
                else
                {
                    factory.Environment = Environment();
                    foreach (var service in new OnlineWebServiceCreator(factory.Environment).GetWebservices())
                        factory.RegisterWebservice(service);
                }
                factory.AddRepository(typeof(IFibuDatenRepository), typeof(FibuDatenRepository));
                factory.AddRepository(typeof(IFibuStammRepository), typeof(FibuStammRepository));
                // a posting as the booking window stores it, in January with its period as the filing of the return sets it, its
                // reduction of the base (KZ 50) marked as the list's menu marks it (090 BuchungenListControl)
                var minderung = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                (minderung.KontoId, minderung.GKontoId, minderung.Betrag, minderung.Belegdatum, minderung.Zusatztext, minderung.UStVAZeitraum) =
                    (_konten["8400"], _konten["1200"], 100m, new DateTime(2026, 1, 20), "Minderung", 202601);
                minderung = fibu.SaveBuchung(0, minderung);
                management.SpeichernUStVAMinderung(minderung, 50, UStVAMinderungKonten.Konto, 0L);

                // 090 UStVAMinderungHandler's checker with its own load (through the stand-in); its question is answered yes
                // (its message box does not run in a test): the reversal made and saved
                var checkerTyp = typeof(UStVAMinderungHandler).GetNestedType("OwnUStVAMinderungChecker", BindingFlags.NonPublic);
                using (var checker = (UStVAMinderungChecker)Activator.CreateInstance(checkerTyp, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null, management }, null))
                {
                    BuchungBilanz Laden(long id) => (BuchungBilanz)checkerTyp.GetMethod("LoadBuchung", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(checker, new object[] { id });
                    var quelle = Laden(minderung.Id);
                    Assert.Equal(UStVAMinderungUtils.ValidationResults.ErrorStornoSavePossible, UStVAMinderungUtils.ValidateBuchungInfoUStVAMinderung(quelle, false, out _));
                    var argumente = new object[] { quelle, null };
                    var storno = (BuchungBilanz)typeof(UStVAMinderungChecker).GetMethod("CreateStornoBuchung", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(checker, argumente);
                    Assert.True(storno != null, (string)argumente[1]);
                    checkerTyp.GetMethod("SaveStornobuchung", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(checker, new object[] { storno });

                    quelle = Laden(minderung.Id);
                    Assert.Equal((minderung.Nummer, 100m, "Minderung"), (quelle.Nummer, quelle.Betrag, quelle.Zusatztext));
                    var umkehr = Laden(Assert.Single(Pool().GetManager<BuchungBilanzManager>().LoadList(null).Values, b => !b.Geloescht && b.Id != minderung.Id).Id);
                    Assert.Equal((-100m, "Storno zu Buchung " + minderung.Nummer + " Minderung Bemessung KZ 50 nach Abgabe der UStVA"), (umkehr.Betrag, umkehr.Zusatztext));
                    Assert.NotEqual(minderung.Nummer, umkehr.Nummer);
                    // the original loads as reversed by it, so a second check refuses (asking nothing); the reversal may only be deleted
                    Assert.Equal((UStVAMinderungUtils.ValidationResults.Error, "Diese Buchung wurde bereits mit der Buchung " + umkehr.Nummer + " storniert und kann daher nicht korrigiert oder gelöscht werden!"),
                        (UStVAMinderungUtils.ValidateBuchungInfoUStVAMinderung(quelle, false, out var warum), warum));
                    Assert.False(checker.CheckUStVAMinderung(quelle, false, out var erledigt, out _) || erledigt);
                    Assert.Equal(UStVAMinderungUtils.ValidationResults.ErrorStornoDeletePossible, UStVAMinderungUtils.ValidateBuchungInfoUStVAMinderung(umkehr, false, out _));
                }
            }
        }

        [Fact]
        public void TheListsVatCorrectionFilterTellsThePostingsWithAStoredCorrectionFromTheOthers()
        {
            if (_server == null)
                return;
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var jahr = jahre.Single(j => j.Beginndatum.Year == 2026);
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahr, (s, b) => { });
                BuchungBilanz Neu(DateTime datum)
                {
                    var neu = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                    (neu.KontoId, neu.GKontoId, neu.Betrag, neu.Belegdatum) = (_konten["1200"], _konten["8400"], 119m, datum);
                    return neu;
                }
                var maerz = fibu.SaveBuchung(0, Neu(new DateTime(2026, 3, 2)));
                // into the filed January: the correction dialog's choice on the posting, saved as the mask saves it, then its correction written
                var januar = Neu(new DateTime(2026, 1, 20));
                januar.UStVAKorrekturStatus = UStVAKorrektur.OriginalMonat;
                januar.ZusatzInfo.IgnoreUStVAKorrektur = true;
                januar = fibu.SaveBuchung(0, januar);
                fibu.UStVAFirst_WriteUSTVAKorrektur(januar, null, UStVAKorrektur.OriginalMonat);

                // the list with the filter as BuchungenListExControl hands it on
                long[] Liste(bool mitKorrekturen) => fibu.LoadBuchungenWithWj(12, jahr.Id, BuchungBilanzTypen.Finanzbuchhaltung, new[] { BuchungswertKennzeichen.JVZ, BuchungswertKennzeichen.UMB },
                    true, new List<long>(), new BuchungListFilter { BuchungSearchDate = BuchungSearchDates.Default, ListeBuchungDescending = true, ListeBuchungSearchUStVAKorrekturen = mitKorrekturen }).Keys.ToArray();
                Assert.Equal(new[] { januar.Id }, Liste(true));
                Assert.Equal(new[] { maerz.Id }, Liste(false));
            }
        }

        [Fact]
        public void TheStatementManagersBuchenBooksTwoLines()
        {
            if (_server == null)
                return;
            var datei = Path.Combine(Path.GetTempPath(), "kam-" + Guid.NewGuid().ToString("N") + ".sta");
            using (var pool = Pool())
            {
                var hausbank = new Bankverbindung { IBAN = "DE89370400440532013000" };
                pool.GetManager<BankverbindungManager>().Save(hausbank);
                pool.GetManager<KAMSachkontoManager>().InsertNew(new KAMSachkonto { SachkontoId = _konten["1200"], BankverbindungId = hausbank.Id, UseKontoauszugManager = true });
            }
            File.WriteAllLines(datei, new[]
            {
                ":20:STARTUMS", ":25:COBADEFFXXX/DE89370400440532013000EUR", ":28C:245/1", ":60F:C260311EUR1000,00",
                ":61:2603120312CR119,00NTRFNONREF", ":86:166?00GUTSCHRIFT?20Brot", ":61:2603120312CR238,00NTRFNONREF", ":86:166?00GUTSCHRIFT?20Kuchen", ":62F:C260312EUR1357,00"
            }, KamClearingFile.CharEncoding);
            using (var fibu = FibuClientService.Create(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var jahr = jahre.Single(j => j.Beginndatum.Year == 2026);
                Assert.True(fibu.Kam.UploadStaFile(12, Path.GetFileName(datei), File.ReadAllBytes(datei).Box()));
                File.Delete(datei);
                var zeilen = Pool().GetManager<KAMBuchungManager>().LoadList(null).Values.OrderBy(z => z.Id).ToList();
                // each line's chosen booking (bank against revenue), then ApplicationModel.Buchen's two steps
                var buchungen = zeilen.ToDictionary(z => z.Id, z => new BuchungBilanzModel(null)
                {
                    MandantId = 12, WirtschaftsjahrId = jahr.Id, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ, UStVA13B = 1,
                    KontoId = _konten["1200"], GKontoId = _konten["8400"], Betrag = z.Betrag, SollHaben = SollHabenKennzeichen.Soll, Belegdatum = new DateTime(2026, 3, 12)
                });
                // KontoauszugsmanagerDataModel does not load under Mono (WPF types): its CheckShowDialogUStVA13b's and BookMany's calls
                foreach (var b in buchungen.Values)
                    if (!(fibu.UStVASecond_CheckUStVADialoge(new (BuchungBilanz, bool)[] { (b, false) }).TryGetValue(b.TemporaryGuid, out var zusatz) && zusatz.HasFlag(UStVABuchungsZusatz.UStVA13b)))
                        b.UStVA13B = 0;
                Assert.All(buchungen.Values, b => Assert.Equal(0, b.UStVA13B));
                var gebucht = fibu.Kam.BookKamBuchungen(12, buchungen.Box(), out var fehler).UnBox<Dictionary<long, List<ExternBuchung>>>();
                Assert.Empty(fehler.UnBox<Dictionary<long, List<string>>>());
                Assert.Equal(new[] { 119m, 238m }, gebucht.OrderBy(g => g.Key).Select(g => g.Value.Single().Betrag));
                Assert.Equal(0, fibu.Kam.OffeneKamBuchungen(jahr.Id, jahr.Endedatum, out _));
            }
        }
    }
}
