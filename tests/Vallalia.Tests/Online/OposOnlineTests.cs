using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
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
using Vallalia.Fibu.Payments.UI.Services;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The open-items search (068 MainForm's OPOS button: 066 OposBelegSucheStarter, OposBelegSearchViewModel; the mask's
    /// search by number, OposSearchService) through 049's OposBelegRepository against the online stand-in, on a client with
    /// three open debtor items and two open creditor items. The search window and its view model are WPF (its base class
    /// holds a WPF window) and do not load under Mono, so the test makes the view model's repository calls in its way. The
    /// booking mask's open-item steps (090 BuchungUtils) on postings held as the mask holds them, by ids, and its clearing of
    /// payments with discount on invoices it posted itself, whose tax keys name (or don't name) the discount account.
    /// </summary>
    public sealed class OposOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly Wirtschaftsjahr _jahr;
        private readonly long _debitorId, _ust19, _ust7;
        private readonly Dictionary<string, Sachkonto> _sachkonten = new Dictionary<string, Sachkonto>();
        private bool _registered;

        public OposOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "StartFibu", "FibuErfassen");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
            {
                // the program's archive as 098 stores it: SKR 03's accounts, tax key 3 (19 % onto 1776, discount onto 8736) and 2
                // (7 % onto 1771, no discount account); the client's accounts copied from it (033 CopyKonten)
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var archiv = new[] { ("1200", "Bank"), ("1771", "USt 7 %"), ("1776", "USt 19 %"), ("8736", "Gewährte Skonti"), ("8400", "Erlöse 19 % USt") }.Select(k =>
                {
                    var konto = new Sachkonto { Nummer = k.Item1, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = k.Item1 == "1200" ? Kontenfunktionen.Bank : Kontenfunktionen.Undefiniert };
                    konto.SetKontonummer(plan, k.Item1);
                    konto.AddDaten(DateTime.MinValue).BezeichnungFibu = k.Item2; // the first data, as the account editors lay them out
                    return konto;
                }).ToDictionary(k => k.Nummer);
                pool.GetManager<SachkontenManager>().SaveSachkonten(archiv.Values);
                Steuerschluessel Schluessel(short nummer, decimal satz, string konto, string skonto)
                {
                    var sts = new Steuerschluessel { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia };
                    var daten = sts.AddDaten(new DateTime(2020, 1, 1));
                    (daten.Steuerbereich, daten.Steuersatz, daten.KontoFaellig, daten.KontoSkonti) = (Steuerbereiche.UST, satz, archiv[konto], skonto == null ? null : archiv[skonto]);
                    return sts;
                }
                var schluessel = new[] { Schluessel(3, 19m, "1776", "8736"), Schluessel(2, 7m, "1771", null) };
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(schluessel);
                (_ust19, _ust7) = (schluessel[0].Id, schluessel[1].Id);
                _jahr = new Wirtschaftsjahr { MandantId = 12, Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31),
                    Versteuerungsart = Versteuerungsart.Soll, OposDebitoren = true, OposKreditoren = true };
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(_jahr);
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = 12, WirtschaftsjahrNiedrigstId = _jahr.Id, WirtschaftsjahrHoechstId = _jahr.Id });
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(12);
                foreach (var konto in pool.GetManager<SachkontenManager>().LoadSachkontenMandant(12))
                    _sachkonten[konto.Nummer] = konto;
                var debitor = new Debitor { Nummer = "10000", MandantId = 12, AnzeigeOpos = true };
                var daten = debitor.AddDaten(new DateTime(2026, 1, 1));
                (daten.BezeichnungFibu, daten.Selektion) = ("Mueller GmbH", "Stammkunde");
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);
                _debitorId = debitor.Id;
                var kreditor = new Kreditor { Nummer = "70000", MandantId = 12, AnzeigeOpos = true };
                kreditor.AddDaten(new DateTime(2026, 1, 1)).BezeichnungFibu = "Holzhandel Eiche";
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(kreditor);
                // the invoices' open items, as the booking mask's open-items entry saves them
                OposBuchungBeleg Posten(long kontoId, string nummer, decimal betrag, int tag) =>
                    new OposBuchungBeleg { MandantId = 12, KontoId = kontoId, Belegnummer = nummer, Rechnungsdatum = new DateTime(2026, 3, tag), Belegdatum = new DateTime(2026, 3, tag), Rechnungsbetrag = betrag };
                pool.GetManager<OposBuchungManager>().SaveOposBuchungBelege(new[]
                {
                    Posten(debitor.Id, "RE-1", 119m, 2), Posten(debitor.Id, "RE-2", 250m, 3), Posten(debitor.Id, "RE-3", 47.5m, 4),
                    Posten(kreditor.Id, "ER-1", 300m, 5), Posten(kreditor.Id, "ER-2", 65m, 6)
                }, true, false);
            }
            _server.Start();
        }

        public void Dispose()
        {
            // A factory this test registered goes again, so that a later start in the process registers its own (one per
            // access type); the registrar's Unregister is marked for no use in code.
            if (_registered)
                typeof(DataFactoryRegistrar).GetMethod("Unregister", Type.EmptyTypes).Invoke(null, null);
            _server?.Dispose();
            _database.Dispose();
        }

        /// <summary>
        /// The online data factory the program registers once per process (060 ConfigureOnlineDataFactory, 090 BuchungUtils),
        /// pointed at this test's server, with 049's repository registered as the signature check finds none by itself.
        /// </summary>
        private void RegisterFactory()
        {
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            var factory = (OnlineDataFactory)DataFactoryRegistrar.GetDataFactory(DataAccessType.Online);
            if (factory == null)
            {
                (factory = new OnlineDataFactory(DefaultApplicationModel.CurrentInstance ?? DefaultApplicationModel.Register(ApplicationScenario.Online), environment)).Register();
                _registered = true;
            }
            else
            {
                factory.Environment = environment;
                foreach (var service in new OnlineWebServiceCreator(environment).GetWebservices())
                    factory.RegisterWebservice(service);
            }
            factory.AddRepository(typeof(IOposBelegRepository), typeof(OposBelegRepository));
            factory.AddRepository(typeof(IOposRepository), typeof(OposRepository));
            factory.AddRepository(typeof(IKontoRepository), typeof(KontoRepository));
            factory.AddRepository(typeof(IFibuStammRepository), typeof(FibuStammRepository));
            factory.AddRepository(typeof(IFibuDatenRepository), typeof(FibuDatenRepository));
        }

        private AspEnvironment Environment() => new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");

        /// <summary>The mask's posting as it holds it after its fields are typed: the accounts and the year by their ids only.</summary>
        private static BuchungMaskeManagement Maske(BuchungManagement management, long kontoId, long gkontoId, decimal betrag, string belegnummer)
        {
            var neu = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
            (neu.KontoId, neu.GKontoId, neu.Betrag, neu.Belegdatum, neu.Belegnummer) = (kontoId, gkontoId, betrag, new DateTime(2026, 3, 20), belegnummer);
            return (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(), neu);
        }

        /// <summary>The search's parameters as OposBelegSearchViewModel.CreateBaseSearchParameters makes them, all rights given.</summary>
        private static ZahlungsbelegSearchParameters Grundsuche() =>
            new ZahlungsbelegSearchParameters { PaymentState = OposPaymentState.OnlyOpen, LoadErfassungsText = false, LimitResultCount = 0 };

        [Fact]
        public void TheOpenItemsSearchFindsByNumberExactAmountAndPercentageAndAllWithoutCriterion()
        {
            if (_server == null)
                return;
            RegisterFactory();
            // the view model's searches (Search with an empty field, LoadingData with the dialog's fields; the defaults of
            // its amount type and percentage are Exact and 3) through the repository it resolves
            string[] Suchen(Action<ZahlungsbelegSearchParameters> felder)
            {
                var parameter = Grundsuche();
                parameter.BetragType = ZahlungsbelegSearchBetragType.Exact;
                parameter.BetragDiscrepancyInPercentage = 3;
                felder(parameter);
                using (var repository = DataFactoryRegistrar.ResolveRepository<IOposBelegRepository>())
                    return repository.GetZahlungsbelege(_jahr.MandantId, _jahr.KontenplanId, parameter).Select(b => b.Belegnummer).ToArray();
            }
            using (var repository = DataFactoryRegistrar.ResolveRepository<IOposBelegRepository>())
            {
                var alle = repository.GetZahlungsbelege(_jahr.MandantId, _jahr.KontenplanId, Grundsuche());
                Assert.Equal(new[] { "ER-1", "ER-2", "RE-1", "RE-2", "RE-3" }, alle.Select(b => b.Belegnummer).OrderBy(x => x));
                var re2 = alle.Single(b => b.Belegnummer == "RE-2");
                Assert.Equal((250m, _debitorId, "Mueller GmbH", KontenTypen.Debitor), (re2.SummeOffen, re2.KontoId, re2.KontoName, re2.KontoTyp));
            }
            Assert.Equal(new[] { "RE-2" }, Suchen(p => p.BelegnummerExact = "RE-2"));
            Assert.Equal(new[] { "RE-1" }, Suchen(p => p.Betrag = 119m));
            Assert.Equal(new[] { "RE-1" }, Suchen(p => (p.Betrag, p.BetragType, p.BetragDiscrepancyInPercentage) = (100m, ZahlungsbelegSearchBetragType.DiscrepancyInPercentage, 20)));
            // the account selection is a search mask
            Assert.Equal(new[] { "RE-1", "RE-2", "RE-3" }, Suchen(p => p.Selektion = "stamm*"));

            // an empty field starts no search: the dialog searches at its start and the mask's search (066 OposSearchService,
            // WPF-bound) at all only when the parameters hold a criterion (HasSearchParameters)
            var leer = Grundsuche();
            leer.BelegnummerExact = " ";
            Assert.False(leer.HasSearchParameters);
        }

        [Fact]
        public void TheBookingWindowsOpenSumOfAnAccountIsTheRestOfItsItems()
        {
            if (_server == null)
                return;
            // 100,00 paid on RE-2, as the open-items entry saves a payment
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var pool = new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database)))
                pool.GetManager<OposBuchungManager>().SaveOposBuchungBelege(new[]
                    { new OposBuchungBeleg { MandantId = 12, KontoId = _debitorId, Belegnummer = "RE-2", Rechnungsdatum = new DateTime(2026, 3, 3), Belegdatum = new DateTime(2026, 3, 10), Zahlungsbetrag = 100m } }, true, false);
            using (var opos = OposClientService.Create(Environment()))
            {
                // as 068 BuchungForm's value timer asks for an account shown with its open items
                decimal? Summe(long kontoId) => opos.LoadOposKontoSumByKontenIds(12, null, new DateTime(2026, 12, 31), new[] { kontoId }.ToDictionary(x => x, x => new List<string>()), false, 0L)
                    .ToDictionary(x => x.Key, x => x.Value.Belege.Sum(y => y.Value.Rest)).TryGetValue(kontoId, out var summe) ? summe : (decimal?)null;
                Assert.Equal(119m + 150m + 47.5m, Summe(_debitorId));
                Assert.Null(Summe(_sachkonten["1200"].Id));
            }
        }

        [Fact]
        public void TheAssignmentsFlagsOfferTheManualDiscountOnAPaymentAndCheckAnInvoicesDocumentNumber()
        {
            if (_server == null)
                return;
            RegisterFactory();
            // an online call made under the WinForms synchronization context may not return under Mono (README)
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(null);
            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                // the windows the mask's steps open, closed as a user would leave them: the discount unconfirmed, the question with No
                var geoeffnet = new List<string>();
                // windows an earlier test left open (a scan notice) are not the steps'
                var vorher = Application.OpenForms.Cast<Form>().ToList();
                timer.Tick += (o, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.DialogResult == DialogResult.None).Except(vorher).ToList())
                    {
                        geoeffnet.Add(form.Text);
                        form.DialogResult = form is BuchungSkontiManuellForm ? DialogResult.Cancel : DialogResult.No;
                    }
                };
                timer.Start();

                // F6 on a payment 1200 an 10000: the discount assignment names its account (no open items), the dialog opens
                var zahlung = Maske(management, _sachkonten["1200"].Id, _debitorId, 116.62m, "RE-9");
                Assert.False(BuchungUtils.ShowDialogSkontiManuell(null, zahlung, zahlung.BuchungHaupt, false));
                Assert.Equal(new[] { "Skonto manuell" }, geoeffnet);
                // an invoice 10000 an 8400 whose account carries it as an invoice, numbered as the open item RE-2: the save asks
                var rechnung = Maske(management, _debitorId, _sachkonten["8400"].Id, 250m, "RE-2");
                Assert.False(BuchungUtils.CheckShowDialogMaskeHinweise(null, rechnung, rechnung.BuchungHaupt));
                Assert.Equal(new[] { "Skonto manuell", "Belegnummer verwenden?" }, geoeffnet);
            }
        }

        [Fact]
        public void TheMasksSaveClearsPaymentsWithDiscountOnItsOwnInvoicesAndSettlesTheItems()
        {
            if (_server == null)
                return;
            RegisterFactory();
            ZahlungsbelegSearchParameters Nummer(string belegnummer, OposPaymentState state)
            {
                var p = Grundsuche();
                (p.BelegnummerExact, p.PaymentState) = (belegnummer, state);
                return p;
            }
            OposZahlungsbeleg Beleg(string belegnummer, OposPaymentState state)
            {
                using (var repository = DataFactoryRegistrar.ResolveRepository<IOposBelegRepository>())
                    return repository.GetZahlungsbelege(12, _jahr.KontenplanId, Nummer(belegnummer, state)).SingleOrDefault();
            }

            using (var fibu = FibuClientService.Create(Environment()))
            using (var opos = OposClientService.Create(Environment()))
            using (var documents = new DocumentClient(Environment()))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (s, b) => { });
                // key 3 names the discount account; key 2 has none, so the payment's own account (entered in the dialog) stays
                foreach (var (belegnummer, sts, skontokontoId) in new[] { ("RE-5", _ust19, 0L), ("RE-6", _ust7, _sachkonten["8736"].Id) })
                {
                    // the invoice 10000 an 8400 of 119,00 with the key, calculated and saved as the mask saves it, makes the open item
                    var rechnung = Maske(management, _debitorId, _sachkonten["8400"].Id, 119m, belegnummer);
                    rechnung.BuchungHaupt.SteuerschluesselId = sts;
                    rechnung.CheckBerechnung();
                    rechnung.SaveBuchung();
                    var beleg = Beleg(belegnummer, OposPaymentState.OnlyOpen);
                    Assert.Equal(119m, beleg.SummeOffen);

                    // its payment less 2 % discount, 1200 an 10000, with the item as the open-items search adds it
                    var zahlung = Maske(management, _sachkonten["1200"].Id, _debitorId, 116.62m, belegnummer);
                    zahlung.BuchungHaupt.ZusatzInfo.OposListAdd(new BuchungZusatzinfoOpos { ZahlungsplanId = beleg.ZahlungsplanId, Zahlungsbetrag = 116.62m, Skontobetrag = 2.38m, SkontokontoId = skontokontoId });
                    // BuchungUtils.CheckShowDialogOposAusgleich on save (its signature names WPF types, so Mono does not run it): the
                    // contra account carries the item, the server's check (the invoice's key asks for its discount account), then CreateOposBuchungen
                    Assert.Equal(BuchungKontenzuweisungen.GKontoZahlung, management.GetKontenZuweisung(zahlung.BuchungHaupt, false, true));
                    var pruefung = new OposAusgleichService().Validate(zahlung.BuchungHaupt);
                    Assert.True(pruefung.HasSucceeded, pruefung.Message);
                    var service = new OposAusgleichService();
                    Assert.True(service.Generate(zahlung.BuchungHaupt, out var fehler), fehler);
                    Assert.Equal(new[] { zahlung.BuchungHaupt }, service.GetBuchungen());
                    // one item without a split: the discount goes on the booking itself, on the client's 8736
                    var skonto = zahlung.BuchungHaupt.ZusatzBetraege[BuchungBilZusatzBetraege.SkontoRichtig];
                    Assert.Equal((_sachkonten["8736"].Id, 2.38m), (skonto.KontoId, skonto.Betrag));

                    // the mask calculates and saves the bookings; their open-item postings settle the item
                    foreach (var buchung in service.GetBuchungen())
                        fibu.SaveBuchung(0, (BuchungBilanz)zahlung.CheckBerechnung(buchung, out _));
                    Assert.Null(Beleg(belegnummer, OposPaymentState.OnlyOpen));
                    var bezahlt = Beleg(belegnummer, OposPaymentState.OnlyPaid);
                    Assert.Equal((119m, 116.62m, 2.38m, 0m), (bezahlt.SummeRechnungsbetrag, bezahlt.SummeZahlungsbetrag, bezahlt.SummeSkontobetrag, bezahlt.SummeOffen));
                }
            }
        }
    }
}
