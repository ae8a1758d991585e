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
using Vallalia.Environments.Builders.Online;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.Steuerabgrenzungen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The booking mask's save (090 BuchungMaskeControl.SaveBuchung; the control and its dialogs do not run here, so it makes
    /// the control's calls in its order): the calculation and the validation (068 BuchungMaskeManagement.CheckBerechnung and
    /// ValidateBuchung, FibuClientService's CalculateBuchung/ValidateBuchung through 049's FibuDatenRepository) against the
    /// online stand-in, the online data factory registered as the program's start registers it and 049's repository added
    /// to it as the tests add repositories (044 finds none by itself: its signature check stays).
    /// </summary>
    public sealed class MaskeBerechnungOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _mandantId;
        private readonly Sachkonten _konten;
        private readonly long _ust19;
        private readonly long _vst19;
        private readonly long _kreditorId;
        private readonly long _kanzleiAbgrenzungId;
        private bool _registered;

        public MaskeBerechnungOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
            {
                // a client with its fiscal year 2026 on SKR 03, the accounts 1200, 1776, 8400, 1576, 1600 and 4930, the tax key 3 booking 19 % output tax onto 1776
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31),
                    Status = WirtschaftsjahrStatus.Aktuell, Versteuerungsart = Versteuerungsart.Soll };
                var mandant = new DrariRia.Mandant { Nummer = 10012, Bezeichnung = "Bäckerei Korn", Person = new JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = mandant.Id, WirtschaftsjahrNiedrigstId = wj.Id });
                var archiv = new[] { "1200", "1776", "8400", "1576", "1600", "4930" }.Select(nummer =>
                {
                    var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = nummer == "1200" ? Kontenfunktionen.Bank : default };
                    konto.SetKontonummer(plan, nummer);
                    konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = nummer;
                    return konto;
                }).ToArray();
                pool.GetManager<SachkontenManager>().SaveSachkonten(archiv);
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
                _konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Id);
                var ust19 = new Steuerschluessel { Nummer = 3, ArchivKz = ArchivKennzeichnen.Vallalia };
                var daten = ust19.AddDaten(new DateTime(2020, 1, 1));
                daten.Steuerbereich = Steuerbereiche.UST;
                daten.Steuersatz = 19m;
                daten.KontoFaellig = archiv[1];
                // the tax key 9 booking 19 % input tax onto 1576, the key 99 the deferral postings carry (tax block), the office archive's
                // deferral account, which the client lacks, and a creditor collected on 1600
                var vst19 = new Steuerschluessel { Nummer = 9, ArchivKz = ArchivKennzeichnen.Vallalia };
                var vstDaten = vst19.AddDaten(new DateTime(2020, 1, 1));
                (vstDaten.Steuerbereich, vstDaten.Steuersatz, vstDaten.KontoFaellig) = (Steuerbereiche.VST, 19m, archiv[3]);
                var sperre = new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Vallalia };
                sperre.AddDaten(new DateTime(2020, 1, 1)).Steuerbereich = Steuerbereiche.Steuersperre;
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { ust19, vst19, sperre });
                // 098's import keeps a linked copy of the key in the office archive
                var sperreKanzlei = new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Kanzlei, ArchivStsId = sperre.Id };
                sperreKanzlei.AddDaten(new DateTime(2020, 1, 1)).Steuerbereich = Steuerbereiche.Steuersperre;
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { sperreKanzlei });
                var abgrenzung = new Sachkonto { Nummer = "1548", ArchivKz = ArchivKennzeichnen.Kanzlei, Funktion = Kontenfunktionen.VStAbgrenzung };
                abgrenzung.SetKontonummer(plan, "1548");
                abgrenzung.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = "Abgrenzung";
                pool.GetManager<SachkontenManager>().SaveSachkonto(abgrenzung);
                var kreditor = new Kreditor { Nummer = "70000", MandantId = mandant.Id };
                var kreditorDaten = kreditor.AddDaten(new DateTime(2026, 1, 1));
                (kreditorDaten.BezeichnungFibu, kreditorDaten.SammelKontoId) = ("Papier Meyer", _konten.Single(k => k.Nummer == "1600").Id);
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(kreditor);
                (_mandantId, _ust19, _vst19, _kreditorId, _kanzleiAbgrenzungId) = (mandant.Id, ust19.Id, vst19.Id, kreditor.Id, abgrenzung.Id);
            }
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddPrivileges(4711, "anna", _mandantId, "StartFibu", "FibuErfassen");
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

        private long Konto(string nummer) => _konten.Single(k => k.Nummer == nummer).Id;

        /// <summary>The online data factory as the program's start registers it (once per process: a factory already registered is pointed at this server).</summary>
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
            factory.AddRepository(typeof(Vallalia.Data.Stammdaten.Repositories.ISteuerschluesselRepository), typeof(Vallalia.Data.Stammdaten.Online.Repositories.SteuerschluesselRepository));
            factory.AddRepository(typeof(Vallalia.Data.Stammdaten.Repositories.IFibuStammRepository), typeof(Vallalia.Data.Stammdaten.Online.Repositories.FibuStammRepository));
            factory.AddRepository(typeof(Vallalia.Data.Stammdaten.Repositories.IKontoRepository), typeof(Vallalia.Data.Stammdaten.Online.Repositories.KontoRepository));
        }

        [Fact]
        public void TheMasksSaveGetsItsPostingCalculatedAndValidatedAndGoesOn()
        {
            if (_server == null)
                return;
            RegisterFactory();
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandantId, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                BuchungMaskeManagement Maske(long gkontoId)
                {
                    var neu = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                    (neu.KontoId, neu.GKontoId, neu.SteuerschluesselId, neu.Betrag, neu.Belegdatum, neu.Belegnummer) = (Konto("1200"), gkontoId, _ust19, 119m, new DateTime(2026, 3, 2), "R-1");
                    return (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);
                }

                // 1200 an 8400 of 119,00 with the output-tax key: the net amount (on the credit side) and the tax come back, no message
                var maske = Maske(Konto("8400"));
                maske.CheckBerechnung();
                var steuer = maske.BuchungHaupt.ZusatzBetraege[BuchungBilZusatzBetraege.Steuer];
                Assert.Equal((119m, -100m, 19m, Konto("1776")), (maske.BuchungHaupt.BetragKonto, maske.BuchungHaupt.BetragGegenkonto, steuer?.Betrag, steuer?.KontoId));
                Assert.Empty(maske.ValidateBuchung(maske.BuchungHaupt, management.MaskeSettings, management.Wirtschaftsjahr.Endedatum, false, out var feld));
                Assert.Null(feld);
                // the save goes on: its next step (the mask's notes), and at its end the posting saved
                Assert.True(BuchungUtils.CheckShowDialogMaskeHinweise(null, maske, maske.BuchungHaupt));
                maske.SaveBuchung();
                Assert.Equal(1, fibu.LoadBuchung(maske.BuchungHaupt.Id).Nummer);
                // the stored posting changed: its deferral check asks whether it has deferrals (none)
                var geaendert = new List<(BuchungBilanz, bool)> { (fibu.LoadBuchung(maske.BuchungHaupt.Id), false) };
                Assert.True(AbgrHandler.CheckShowDialogAbgrenzungsbuchungen(null, management, geaendert, out var loeschen, out var speichern));
                Assert.Empty(loeschen.Concat(speichern));

                // without a counter account: 088's message on the counter-account field
                var ohne = Maske(0);
                ohne.CheckBerechnung();
                Assert.Equal(new[] { "Kein G-Konto angegeben." }, ohne.ValidateBuchung(ohne.BuchungHaupt, management.MaskeSettings, management.Wirtschaftsjahr.Endedatum, false, out feld));
                Assert.Equal(BuchungMaskeControlFields.GKonto, feld);
            }
        }

        [Fact]
        public void APostingsDeferralUsesTheAccountCopiedFromTheOfficeArchive()
        {
            if (_server == null)
                return;
            RegisterFactory();
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandantId, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                // the booking window's keys, as BuchungForm.Reload hands them to its management
                management.Init(fibu.GetSteuerschluessels(ArchivKennzeichnen.Vallalia).ToDictionary(x => x.Id, x => x), new Dictionary<long, KeyValuePair<long, string>>(), new Dictionary<long, KeyValuePair<long, string>>(), false);
                // 4930 an 70000 of 119,00 with the input-tax key, performed in February, the invoice received in March: calculated as the
                // mask's save does, then its deferral check
                var neu = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                (neu.KontoId, neu.GKontoId, neu.SteuerschluesselId, neu.Betrag, neu.Belegdatum, neu.Leistungsdatum, neu.Rechnungseingang) =
                    (Konto("4930"), _kreditorId, _vst19, 119m, new DateTime(2026, 2, 20), new DateTime(2026, 2, 20), new DateTime(2026, 3, 5));
                var maske = (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);
                maske.CheckBerechnung();
                // 090 AbgrHandler's generator (its message box does not run in a test)
                var generatorTyp = typeof(AbgrHandler).GetNestedType("OwnAbgrGenerator", BindingFlags.NonPublic);
                using (var generator = (AbgrGenerator)Activator.CreateInstance(generatorTyp, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { management }, null))
                {
                    generator.DoAbgrenzungsbuchungen(new[] { (maske.BuchungHaupt, false) }, out _, out var speichern, out var fehler);
                    Assert.Empty(fehler);
                    var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
                    using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
                    {
                        var kopie = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(_mandantId).Single(k => k.Funktion == Kontenfunktionen.VStAbgrenzung);
                        Assert.Equal(_kanzleiAbgrenzungId, kopie.ArchivKontoId);
                        Assert.Equal(new[] { (kopie.Id, Konto("1576")), (Konto("1576"), kopie.Id) }, speichern.Single().Value.Select(b => (b.KontoId, b.GKontoId)));
                        // both carry the tax block 99 the booking window lists, and the account sheet's keys (074 SystemModel.SteuerSchluessel) hold it
                        Assert.Equal(new[] { "99", "99" }, speichern.Single().Value.Select(b => management.GetDisplaySteuerschluessel(b.SteuerschluesselId, false, BuchungBilanz.GetDatumBuchungSteuer(b), management.Wirtschaftsjahr.KontenplanId)));
                        using (var blatt = new KontoblattDataModel(fibu, mandant, 0, ""))
                            Assert.Equal(99, blatt.LoadSteuerSchluessel()[speichern.Single().Value[0].SteuerschluesselId].Single().Nummer);
                    }
                }
            }
        }

        [Fact]
        public void APostingRemovedInTheMaskTakesItsDeferralPostingsWithIt()
        {
            if (_server == null)
                return;
            RegisterFactory();
            // the client's second VAT procedure on, as its migration (088 UStVASecondMigrationManager, not built) stores it
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
                pool.GetManager<UStVASecondManager>().ActivateUStVASecond(_mandantId, 2026);
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(_mandantId, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                var generatorTyp = typeof(AbgrHandler).GetNestedType("OwnAbgrGenerator", BindingFlags.NonPublic);
                AbgrGenerator Generator() => (AbgrGenerator)Activator.CreateInstance(generatorTyp, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { management }, null);
                // 4930 an 70000 with deferrals, saved as the mask saves it: the posting first, then its two deferral postings pointing at it
                var neu = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                (neu.KontoId, neu.GKontoId, neu.SteuerschluesselId, neu.Betrag, neu.Belegdatum, neu.Leistungsdatum, neu.Rechnungseingang) =
                    (Konto("4930"), _kreditorId, _vst19, 119m, new DateTime(2026, 2, 20), new DateTime(2026, 2, 20), new DateTime(2026, 3, 5));
                var maske = (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);
                maske.CheckBerechnung();
                List<BuchungBilanz> abgrenzungen;
                using (var generator = Generator())
                {
                    generator.DoAbgrenzungsbuchungen(new[] { (maske.BuchungHaupt, false) }, out _, out var speichern, out _);
                    abgrenzungen = speichern.Single().Value;
                }
                maske.SaveBuchung();
                abgrenzungen.ForEach(b => b.ZusatzInfo.IsSteuerabgrenzungFor = maske.BuchungHaupt);
                var ids = maske.SaveBuchungen(abgrenzungen).Select(b => b.Id).Prepend(maske.BuchungHaupt.Id).ToList();

                // removed in the mask: its deferral step hands the two deferral postings on to the removal
                var entfernen = (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), management.LoadBuchung(ids[0]));
                using (var generator = Generator())
                {
                    generator.DoAbgrenzungsbuchungen(new[] { (entfernen.BuchungHaupt, true) }, out var loeschen, out _, out _);
                    var alle = loeschen.SelectMany(x => x.Value).Prepend(entfernen.BuchungHaupt).ToList();
                    alle.ForEach(b => b.Geloescht = true);
                    entfernen.RemoveBuchungen(alle, false);
                }
                Assert.All(ids, id => Assert.True(fibu.LoadBuchung(id).Geloescht));
                Assert.Equal(3, ids.Count);
            }
        }
    }
}
