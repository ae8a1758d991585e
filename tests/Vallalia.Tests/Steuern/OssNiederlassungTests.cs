using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using DrariRia;
using Npgsql;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Data.Rechnungswesen.Online.Repositories;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Online.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Environments.Builders.Online;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.Sondermeldungen;
using Vallalia.Rechnungswesen.Sondermeldungen.ViewModels;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Tests.Online;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Steuern
{
    /// <summary>
    /// The OSS revenue kinds that take a fixed branch or a goods supplier (033 BuchungZusatzInfoSondermeldungOSS: kind 3
    /// a branch, kind 4 a goods supplier), on a client with the branch "Filiale Wien" and the goods supplier "Lager Lyon"
    /// (against the PostgreSQL server that VALLALIA_TEST_PG names; without the variable the tests do nothing): 089
    /// OSSGenerator's check of a posting's OSS data as 088's validation calls it; through the online stand-in, with the
    /// online data factory registered as the program's start registers it and 049's and 051's repositories added as the
    /// tests add repositories, 090's branch list of the OSS mask and the booking mask's OSS step of a changed posting
    /// (090 OSSHandler's generator; its window is WPF and does not run here); and a second client's branch and goods supplier
    /// entered in the client editor's OSS dialog (095 MandantOssNiederlWarenlForm) and stored by MandantManager.SaveMandant.
    /// </summary>
    public sealed class OssNiederlassungTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly DrariRia.Mandant _mandant;
        private readonly Land _oesterreich;
        private readonly OssNiederlWarenl _filiale = new OssNiederlWarenl { Nummer = 1, Handelsname = "Filiale Wien", Art = SonderMeldungOSSArtNiederWarenl.FesteNiederlassung };
        private readonly OssNiederlWarenl _lager = new OssNiederlWarenl { Nummer = 2, Handelsname = "Lager Lyon", Art = SonderMeldungOSSArtNiederWarenl.Warenlieferer };
        private readonly long _buchungId;
        private bool _registered;

        public OssNiederlassungTests()
        {
            if (_database.ConnectionString == null)
                return;
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
            {
                // a client with a VAT id taking part in the OSS in 2026 (SKR 03): bank 1200, 8338 revenue of services of fixed
                // branches in the OSS tax area, the tax key 40 of the OSS with its tax onto 1767
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31),
                    Status = WirtschaftsjahrStatus.Aktuell, Versteuerungsart = Versteuerungsart.Soll, OSSTeilnahme = true };
                _mandant = new DrariRia.Mandant { Nummer = 2001, Bezeichnung = "Handel GmbH", Person = new JuristischePerson(), UStId = "DE123456789" };
                _mandant.Wirtschaftsjahre.Add(wj);
                _mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(_mandant);
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = _mandant.Id, WirtschaftsjahrNiedrigstId = wj.Id });
                _oesterreich = new Land { Name = "Österreich", ISOCode2 = "AT", EULand = true };
                pool.GetManager<LandManager>().InsertNew(_oesterreich);
                _filiale.MandantId = _lager.MandantId = _mandant.Id;
                pool.GetManager<OssNiederlWarenlManager>().InsertNew(_filiale);
                pool.GetManager<OssNiederlWarenlManager>().InsertNew(_lager);
                var archiv = new[] { ("1200", Kontenfunktionen.Bank), ("8338", Kontenfunktionen.SondermeldungDienstleistungenFesteNiederlassungen), ("1767", default(Kontenfunktionen)) }.Select(k =>
                {
                    var konto = new Sachkonto { Nummer = k.Item1, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = k.Item2 };
                    konto.SetKontonummer(plan, k.Item1);
                    var daten = konto.AddDaten(new DateTime(2020, 1, 1));
                    daten.BezeichnungFibu = k.Item1;
                    if (k.Item1 == "8338")
                        daten.Steuerbereich = Steuerbereiche.OSS;
                    return konto;
                }).ToArray();
                pool.GetManager<SachkontenManager>().SaveSachkonten(archiv);
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(_mandant.Id);
                var konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(_mandant.Id);
                var oss = new Steuerschluessel { Nummer = 40, ArchivKz = ArchivKennzeichnen.Vallalia };
                var ossDaten = oss.AddDaten(new DateTime(2020, 1, 1));
                ossDaten.Steuerbereich = Steuerbereiche.OSS;
                ossDaten.KontoFaellig = archiv[2];
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { oss });
                // a service of the branch in Vienna, 100,00 plus 20 % Austrian VAT, with its OSS data as the OSS window fills and
                // calculates them; 088's save stores its first report
                var buchung = new BuchungBilanz
                {
                    MandantId = _mandant.Id, WirtschaftsjahrId = wj.Id, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                    KontoId = konten.Single(k => k.Nummer == "1200").Id, GKontoId = konten.Single(k => k.Nummer == "8338").Id, SteuerschluesselId = oss.Id,
                    Belegdatum = new DateTime(2026, 8, 3), Betrag = 120m, SollHaben = SollHabenKennzeichen.Soll, Zusatztext = "Wartung"
                };
                buchung.ZusatzInfo.SondermeldungOSS = new BuchungZusatzInfoSondermeldungOSS(SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen)
                    { FuerLand = SonderMeldungOSSFor.Bestimmungsland, BestimmungslandId = _oesterreich.Id, BestimmungslandSteuersatzEx = 20m, NiederWarenlObjId = _filiale.Id };
                pool.GetManager<BuchungBilanzManager>().Berechnung(buchung, buchung.Belegdatum);
                pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(buchung);
                _buchungId = buchung.Id;
            }
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddPrivileges(4711, "anna", _mandant.Id, "StartFibu", "FibuErfassen");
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

        private AspEnvironment Environment() => new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");

        /// <summary>The online data factory as the program's start registers it (once per process), pointed at this server, with the repositories of the OSS step.</summary>
        private void RegisterFactory()
        {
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
            factory.AddRepository(typeof(ISteuerschluesselRepository), typeof(SteuerschluesselRepository));
            factory.AddRepository(typeof(ILandRepository), typeof(LandRepository));
            factory.AddRepository(typeof(IMandantRepository), typeof(MandantRepository));
        }

        [Fact]
        public void KindThreeTakesTheBranchAndKindFourTheGoodsSupplier()
        {
            if (_server == null)
                return;
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
            using (var generator = new OSSGeneratorInternal(pool.GetManager<BuchungBilanzManager>()))
            {
                List<string> Pruefen(SondermeldungOSSUmsatzArten art, long niederlWarenlId)
                {
                    var buchung = new BuchungBilanz { MandantId = _mandant.Id, Belegdatum = new DateTime(2026, 8, 3), Typ = BuchungBilanzTypen.Finanzbuchhaltung };
                    buchung.ZusatzInfo.SondermeldungOSS = new BuchungZusatzInfoSondermeldungOSS(art)
                        { FuerLand = SonderMeldungOSSFor.Bestimmungsland, BestimmungslandId = _oesterreich.Id, BestimmungslandSteuersatzEx = 20m, NiederWarenlObjId = niederlWarenlId };
                    generator.ValidateOSSDaten(buchung, false, false, out var errors);
                    return errors.SelectMany(e => e.text).ToList();
                }

                Assert.Empty(Pruefen(SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, _filiale.Id));
                Assert.Empty(Pruefen(SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten, _lager.Id));
                Assert.Equal(new[] { "Der Warenlieferer 'Lager Lyon ()', bei den OSS (One-Stop-Shop) Daten, ist bei der Umsatzart 'Umsätze der festen Niederlassungen – Dienstleistungen' unzulässig." },
                             Pruefen(SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, _lager.Id));
                Assert.Equal(new[] { "Es wurde Niederlassung bei den OSS (One-Stop-Shop) Daten für 'Umsätze der festen Niederlassungen – Dienstleistungen' nicht angegeben." },
                             Pruefen(SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, 0));
            }

            // 090's list, loaded by kind through the online repository
            RegisterFactory();
            var helper = new OSSMaskeNiederlWarenlHelper();
            using (var rep = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>())
                foreach (var art in new[] { SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten })
                    helper.Initialize(rep, _mandant.Id, art);
            Assert.Equal(new[] { " ", "Filiale Wien ()" },
                         helper.GetListReadOnly(_mandant.Id, SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen).Select(x => x.HandelsnameLand));
            Assert.Equal(new[] { " ", "Filiale Wien ()", "Lager Lyon ()" },
                         helper.GetListReadOnly(_mandant.Id, SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten).Select(x => x.HandelsnameLand));
        }

        [Fact]
        public void BranchesEnteredInTheEditorsOssDialogAreSavedWithTheClientAndKindThreeOffersTheBranch()
        {
            if (_server == null)
                return;
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            var mandant = new DrariRia.Mandant { Nummer = 2002, Bezeichnung = "Versand GmbH", Person = new JuristischePerson(), UStId = "DE987654321" };
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
            {
                var manager = pool.GetManager<MandantManager>();
                var frankreich = new Land { Name = "Frankreich", ISOCode2 = "FR", EULand = true };
                pool.GetManager<LandManager>().InsertNew(frankreich);
                // the editor's load and save of a client, its OSS dialog's "new" between them (the dialog's load and checks
                // open the signed-in clerk's pool, which refuses here), each entry filled as the dialog's fields bind it
                manager.SaveMandant(mandant);
                manager.LoadOSSNiederlWarenl(mandant);
                using (var dialog = new DrariRia.Design.MandantOssNiederlWarenlForm("W:", mandant, mandant.UStId, false))
                    foreach (var (art, name, ort, land) in new[] { (SonderMeldungOSSArtNiederWarenl.FesteNiederlassung, "Filiale Wien", "Wien", _oesterreich),
                                                                   (SonderMeldungOSSArtNiederWarenl.Warenlieferer, "Lager Lyon", "Lyon", frankreich) })
                    {
                        dialog.GetType().GetMethod("NewStripBn_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                        var eintrag = mandant.OSSNiederlWarenl.Last();
                        (eintrag.Art, eintrag.Handelsname, eintrag.StNr, eintrag.Anschrift.Ort, eintrag.Anschrift.Land) = (art, name, "12/345", ort, land);
                    }
                manager.SaveMandant(mandant);

                DrariRia.Mandant Geladen()
                {
                    var geladen = manager.LoadMandant<DrariRia.Mandant>(mandant.Id);
                    manager.LoadOSSNiederlWarenl(geladen);
                    return geladen;
                }
                var wieder = Geladen();
                Assert.Equal(new[] { ("Filiale Wien", "Wien", _oesterreich.Id, "Österreich"), ("Lager Lyon", "Lyon", frankreich.Id, "Frankreich") },
                             wieder.OSSNiederlWarenl.Select(x => (x.Handelsname, x.Anschrift.Ort, x.Anschrift.LandId, x.Anschrift.Land?.Name)));
                // removed as the dialog removes a stored entry (marked deleted; its checks before open the clerk's pool) and saved
                wieder.OSSNiederlWarenl[1].Geloescht = true;
                manager.SaveMandant(wieder);
                Assert.Equal(new[] { "Filiale Wien" }, Geladen().OSSNiederlWarenl.Select(x => x.Handelsname));
            }

            // the OSS window's branch list for a posting of kind 3, through the online stand-in
            RegisterFactory();
            var helper = new OSSMaskeNiederlWarenlHelper();
            using (var rep = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>())
                helper.Initialize(rep, mandant.Id, SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen);
            Assert.Equal(new[] { " ", "Filiale Wien (Österreich)" },
                         helper.GetListReadOnly(mandant.Id, SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen).Select(x => x.HandelsnameLand));
        }

        [Fact]
        public void TheMasksOssStepOfAChangedPostingTakesItsStoredOssDataAndChecksItsBranch()
        {
            if (_server == null)
                return;
            RegisterFactory();
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandant.Id, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                // the stored posting changed in the mask, and the OSS step's generator as OSSHandler.CheckShowDialogOSS makes it
                var buchung = management.LoadBuchung(_buchungId);
                buchung.Zusatztext = "Wartung Juli";
                var generatorType = typeof(OSSHandler).GetNestedType("OwnOSSGenerator", BindingFlags.NonPublic);
                using (var oss = (OSSGenerator)Activator.CreateInstance(generatorType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { management }, null))
                {
                    oss.CheckIsOSSBuchung(new[] { (buchung, false) }, out var ossBuchungen, out var fehler);
                    Assert.Empty(fehler);
                    Assert.Equal(new BuchungBilanzBase[] { buchung }, ossBuchungen);
                    oss.CreatePreAllocation(ossBuchungen);
                    var daten = buchung.ZusatzInfo.SondermeldungOSS;
                    Assert.Equal((SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, _oesterreich.Id, (decimal?)20m, _filiale.Id),
                                 (daten.Umsatzart, daten.BestimmungslandId, daten.BestimmungslandSteuersatzEx, daten.NiederWarenlObjId));
                    Assert.True(oss.ValidateOSSDaten(buchung, false, false, out _));
                    // the goods supplier chosen for the branch's services
                    daten.NiederWarenlObjId = _lager.Id;
                    Assert.False(oss.ValidateOSSDaten(buchung, false, false, out var errors));
                    Assert.Equal(new[] { "Der Warenlieferer 'Lager Lyon ()', bei den OSS (One-Stop-Shop) Daten, ist bei der Umsatzart 'Umsätze der festen Niederlassungen – Dienstleistungen' unzulässig." },
                                 errors.SelectMany(e => e.text));
                }
                // the OSS corrections window's list of the posting's reports
                using (var rep = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>())
                    Assert.Equal(new[] { _filiale.Id }, rep.LoadListSondermeldungOSS(new[] { _buchungId })[_buchungId].Select(m => m.NiederWarenlObjId));
            }
        }

        [Fact]
        public void TheSaveStoresThePostingsOssReportAndAChangeWritesItsReversalAndCorrection()
        {
            if (_server == null)
                return;
            RegisterFactory();
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            using (var rep = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>())
            {
                (SondermeldungOSSKorrekturstatuse, int, decimal, decimal)[] Meldungen() => rep.LoadListSondermeldungOSS(new[] { _buchungId })[_buchungId]
                    .Select(m => (m.Korrekturstatus, m.Zaehler, m.UmsatzNetto, m.BestimmungslandSteuerbetrag)).ToArray();
                // the saved posting's report (revenue on the credit side, so negative)
                Assert.Equal(new[] { (SondermeldungOSSKorrekturstatuse.None, 0, -100m, -20m) }, Meldungen());
                // changed to 240,00 in the mask: its OSS step and the OSS window's calculation, then the save
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandant.Id, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                BuchungBilanzBase buchung = management.LoadBuchung(_buchungId);
                buchung.Betrag = 240m;
                var generatorType = typeof(OSSHandler).GetNestedType("OwnOSSGenerator", BindingFlags.NonPublic);
                using (var oss = (OSSGenerator)Activator.CreateInstance(generatorType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { management }, null))
                {
                    oss.CreatePreAllocation(new[] { buchung });
                    Assert.True(oss.CalcBuchung(ref buchung, out _));
                }
                fibu.SaveBuchung(_mandant.Id, (BuchungBilanz)buchung);
                Assert.Equal(new[] { (SondermeldungOSSKorrekturstatuse.None, 0, -100m, -20m), (SondermeldungOSSKorrekturstatuse.Storno, 1, 100m, 20m),
                                     (SondermeldungOSSKorrekturstatuse.Korrektur, 2, -200m, -40m) }, Meldungen());
            }
        }

        [Fact]
        public void ClearedOssDataAndARemovalWriteOnlyTheReversalOfTheLastReportOnce()
        {
            if (_server == null)
                return;
            RegisterFactory();
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            using (var rep = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>())
            {
                (SondermeldungOSSKorrekturstatuse, int, decimal, decimal)[] Meldungen(long id) => rep.LoadListSondermeldungOSS(new[] { id }).TryGetValue(id, out var m)
                    ? m.Select(x => (x.Korrekturstatus, x.Zaehler, x.UmsatzNetto, x.BestimmungslandSteuerbetrag)).ToArray() : new (SondermeldungOSSKorrekturstatuse, int, decimal, decimal)[0];
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandant.Id, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                BuchungMaskeManagement Maske(BuchungBilanzBase b) => (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), b);
                // removed as the mask removes it (090 BuchungMaskeControl.RemoveBuchung): reloaded, marked, removed
                void Entfernen(long id)
                {
                    var maske = Maske(management.LoadBuchung(id));
                    maske.BuchungHaupt.Geloescht = true;
                    maske.RemoveBuchung();
                }
                BuchungBilanzBase buchung = management.LoadBuchung(_buchungId);
                var generatorType = typeof(OSSHandler).GetNestedType("OwnOSSGenerator", BindingFlags.NonPublic);
                using (var oss = (OSSGenerator)Activator.CreateInstance(generatorType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { management }, null))
                {
                    // the tax key taken off: the OSS step finds no OSS posting and leaves it without OSS data; the save reverses the report
                    var steuerschluesselId = buchung.SteuerschluesselId;
                    buchung.SteuerschluesselId = 0;
                    oss.CheckIsOSSBuchung(new[] { ((BuchungBilanz)buchung, false) }, out var ossBuchungen, out _);
                    Assert.Empty(ossBuchungen);
                    Maske(buchung).SaveBuchung();
                    Assert.Equal(new[] { (SondermeldungOSSKorrekturstatuse.None, 0, -100m, -20m), (SondermeldungOSSKorrekturstatuse.Storno, 1, 100m, 20m) }, Meldungen(_buchungId));
                    // the key put back: the OSS step takes the stored data over, the save writes them as a correction
                    buchung = management.LoadBuchung(_buchungId);
                    buchung.SteuerschluesselId = steuerschluesselId;
                    oss.CreatePreAllocation(new[] { buchung });
                    Assert.True(oss.CalcBuchung(ref buchung, out _));
                    Maske(buchung).SaveBuchung();
                }
                // removed twice: the reversal of the correction, once
                Entfernen(_buchungId);
                Entfernen(_buchungId);
                Assert.Equal(new[] { (SondermeldungOSSKorrekturstatuse.None, 0, -100m, -20m), (SondermeldungOSSKorrekturstatuse.Storno, 1, 100m, 20m),
                                     (SondermeldungOSSKorrekturstatuse.Korrektur, 2, -100m, -20m), (SondermeldungOSSKorrekturstatuse.Storno, 3, 100m, 20m) }, Meldungen(_buchungId));
                // a posting without OSS data, saved and removed through the mask: no report
                var ohne = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                (ohne.KontoId, ohne.GKontoId, ohne.Betrag, ohne.Belegdatum) = (buchung.KontoId, buchung.GKontoId, 50m, new DateTime(2026, 8, 4));
                var maskeOhne = Maske(ohne);
                maskeOhne.SaveBuchung();
                Entfernen(maskeOhne.BuchungHaupt.Id);
                Assert.Empty(Meldungen(maskeOhne.BuchungHaupt.Id));
            }
        }
    }
}
