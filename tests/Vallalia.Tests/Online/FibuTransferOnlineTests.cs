using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using Npgsql;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.Data.Online;
using Vallalia.FakturaLib;
using Vallalia.FakturaLib.Dialogs;
using Vallalia.Rechnungswesen;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Warenwirtschaft;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// 062's FibuTransferDialog loads the client's final invoices (046 RechnungRepository's filtered LoadRechnungen) and
    /// posts the ticked ones ("Buchen", VerbucheRechnungen) through the online stand-in into the bookkeeping (088
    /// BuchungBilanzManager); an invoice that cannot be posted comes back as its reason in RechnungsfehlerDialog.
    /// </summary>
    public sealed class FibuTransferOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly DrariRia.Mandant _mandant;
        private readonly long _erloese;
        private readonly long _debitor;
        private readonly long _gruppenErloese;
        private bool _registered;

        public FibuTransferOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            using (var pool = Pool())
            {
                // a client with its fiscal year of this year, the accounts 8400, 1776, 1400, 8300 and 1771, the tax keys 3 booking 19 % onto 1776 and 2 booking 7 % onto 1771, a debtor on 1400
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var jahr = DateTime.Today.Year;
                var wj = new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(jahr, 1, 1), Endedatum = new DateTime(jahr, 12, 31),
                    Status = WirtschaftsjahrStatus.Aktuell, Versteuerungsart = Versteuerungsart.Soll };
                _mandant = new DrariRia.Mandant { Nummer = 10012, Bezeichnung = "Bäckerei Korn", Person = new JuristischePerson() };
                _mandant.Wirtschaftsjahre.Add(wj);
                _mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(_mandant);
                var archiv = new[] { "8400", "1776", "1400", "8300", "1771" }.Select(nummer =>
                {
                    var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia };
                    konto.SetKontonummer(plan, nummer);
                    konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = nummer;
                    return konto;
                }).ToArray();
                pool.GetManager<SachkontenManager>().SaveSachkonten(archiv);
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(_mandant.Id);
                var konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(_mandant.Id);
                var ust19 = new Steuerschluessel { Nummer = 3, ArchivKz = ArchivKennzeichnen.Vallalia };
                var daten = ust19.AddDaten(new DateTime(2020, 1, 1));
                (daten.Steuerbereich, daten.Steuersatz, daten.KontoFaellig) = (Steuerbereiche.UST, 19m, archiv[1]);
                var ust7 = new Steuerschluessel { Nummer = 2, ArchivKz = ArchivKennzeichnen.Vallalia };
                daten = ust7.AddDaten(new DateTime(2020, 1, 1));
                (daten.Steuerbereich, daten.Steuersatz, daten.KontoFaellig) = (Steuerbereiche.UST, 7m, archiv[4]);
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { ust19, ust7 });
                var debitor = new Debitor { Nummer = "10000", Kundennummer = "10000", MandantId = _mandant.Id };
                var debitorDaten = debitor.AddDaten(DateTime.MinValue);
                (debitorDaten.BezeichnungFibu, debitorDaten.SammelKontoId) = ("Korn", konten.Single(k => k.Nummer == "1400").Id);
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);
                (_erloese, _debitor, _gruppenErloese) = (konten.Single(k => k.Nummer == "8400").Id, debitor.Id, konten.Single(k => k.Nummer == "8300").Id);
                (Steuer, Steuer7) = (ust19.Id, ust7.Id);
            }
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.Start();
        }

        private long Steuer { get; }

        private long Steuer7 { get; }

        private ManagerPool Pool()
        {
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            return new ManagerPool("W:", new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database));
        }

        public void Dispose()
        {
            // a factory this test registered goes again, so that a later start in the process registers its own
            if (_registered)
                typeof(DataFactoryRegistrar).GetMethod("Unregister", Type.EmptyTypes).Invoke(null, null);
            _server?.Dispose();
            _database.Dispose();
        }

        /// <summary>The online data factory as the program registers it (once per process), with 046's repositories added.</summary>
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
            factory.AddRepository(typeof(IArtikelRepository), typeof(ArtikelRepository));
            factory.AddRepository(typeof(IKundenRepository), typeof(KundenRepository));
            factory.AddRepository(typeof(IRechnungRepository), typeof(RechnungRepository));
        }

        [Fact]
        public void TheDialogPostsTheTickedFinalInvoicesOnTheArticlesOrTheirGroupsAccountAndShowsTheReasonOfOneWithoutRevenueAccount()
        {
            if (_server == null)
                return;
            RegisterFactory();
            var rechnungen = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>();
            Kunde kunde;
            ArtikelBase beratung, ohneKonto, versand;
            using (var artikel = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            using (var kunden = DataFactoryRegistrar.ResolveRepository<IKundenRepository>())
            {
                artikel.SaveArtikel(new EinheitArtikel(new FakturaArtikelBase { MandantId = _mandant.Id, Nummer = "10", Bezeichnung = "Beratung", ErloeskontoInlandId = _erloese, SteuerschluesselId = Steuer }));
                // articles without an account of their own: in a group with 8300 and the key 2, in a group without an account
                var mitKonto = artikel.SaveArtikelgruppe(new FakturaArtikelgruppeBase { MandantId = _mandant.Id, Nummer = "1", Bezeichnung = "Versand", ErloeskontoInlandId = _gruppenErloese, SteuerschluesselId = Steuer7 });
                var ohne = artikel.SaveArtikelgruppe(new FakturaArtikelgruppeBase { MandantId = _mandant.Id, Nummer = "2", Bezeichnung = "Sonstiges" });
                artikel.SaveArtikel(new EinheitArtikel(new FakturaArtikelBase { MandantId = _mandant.Id, Nummer = "20", Bezeichnung = "Porto", ArtikelgruppeId = ohne.Id }));
                artikel.SaveArtikel(new EinheitArtikel(new FakturaArtikelBase { MandantId = _mandant.Id, Nummer = "30", Bezeichnung = "Kurier", ArtikelgruppeId = mitKonto.Id }));
                // as the position editor finds them by number
                (beratung, ohneKonto, versand) = (artikel.FindArtikel("10", _mandant.Id), artikel.FindArtikel("20", _mandant.Id), artikel.FindArtikel("30", _mandant.Id));
                kunde = kunden.LoadKunden(_mandant.Id).GetEnumerable().Single();
            }
            // two final invoices of 100,00 and of 50,00 plus 30,00 of the group's article net and a provisional one, stored as the invoice editor stores them
            RechnungBase Rechnung(int nummer, bool endgueltig, ArtikelBase artikel, decimal preis, ArtikelBase artikel2 = null, decimal preis2 = 0m)
            {
                var rechnung = new RechnungBase(new FakturaRechnungsBase { MandantId = _mandant.Id, Nummer = nummer, Vorlaeufigenummer = nummer, Datum = DateTime.Today, Endgueltig = endgueltig }, null);
                rechnung.SetKunde(kunde);
                foreach (var (a, p) in new[] { (artikel, preis), (artikel2, preis2) }.Where(z => z.Item1 != null))
                {
                    var position = rechnung.Positionen.CreateNew();
                    (position.Artikel, position.Menge, position.Einzelpreis) = (a, 1m, p);
                    rechnung.Positionen.Add(position);
                }
                rechnung.RecalcRechnungsbetrag();
                return rechnungen.SaveRechnung(rechnung, _mandant.Wirtschaftsjahre.Single());
            }
            Rechnung(1, true, beratung, 100m);
            Assert.Equal(91.60m, Rechnung(2, true, beratung, 50m, versand, 30m).Rechnungsbetrag);
            Rechnung(3, false, beratung, 70m);

            var meldungen = new List<string>();
            var kontext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new Vallalia.Tests.Scan.ScanClientTests.ThisThreadsContext());
            try
            {
                using (var umgebung = new RuntimeEnvironment(_mandant, 1, null, null, new FakturaPrivilege(), Modus.Online, null))
                using (var antworten = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    // message boxes and the error list are noted (the list by its rows) and closed, so that the test ends
                    antworten.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => !(f is FibuTransferDialog)).ToList().ForEach(f =>
                    {
                        var grid = f is RechnungsfehlerDialog ? f.Controls.OfType<C1FlexGrid>().First() : null;
                        meldungen.Add(grid != null ? (string)grid[grid.Rows.Count - 1, "Hinweis"]
                            : (string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f) ?? f.Text);
                        f.Close();
                    });
                    antworten.Start();
                    string[] Buchen(Func<C1FlexGrid, bool> fertig)
                    {
                        using (var dialog = new FibuTransferDialog(umgebung))
                        {
                            var grid = (C1FlexGrid)dialog.Controls.Find("rechnungenGrid", true)[0];
                            var knopf = (Button)dialog.Controls.Find("bookingButton", true)[0];
                            dialog.Show();
                            for (var i = 0; i < 600 && !knopf.Enabled; i++)
                            {
                                Application.DoEvents();
                                Thread.Sleep(50);
                            }
                            var gelistet = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => grid[r, "Rechnungsnummer"] + " " + grid[r, "Selected"]).ToArray();
                            knopf.PerformClick();
                            for (var i = 0; i < 600 && !fertig(grid); i++)
                            {
                                Application.DoEvents();
                                Thread.Sleep(50);
                            }
                            return gelistet;
                        }
                    }

                    // the two final ones listed and ticked; posted, the list is empty after its reload
                    Assert.Equal(new[] { "1 True", "2 True" }, Buchen(g => meldungen.Count > 0 && g.Rows.Count == g.Rows.Fixed));
                    Assert.Equal(new[] { "Die Rechnungen wurden erfolgreich verbucht." }, meldungen);
                    Assert.All(rechnungen.LoadRechnungen(_mandant.Id).Take(2), r => Assert.Equal(DateTime.Today, r.UebergabeFibuAm.Date));
                    using (var pool = Pool())
                    {
                        var buchungen = pool.GetManager<BuchungBilanzManager>().LoadBuchungenBilanz(_mandant.Id, _mandant.Wirtschaftsjahre.Single().Id, BuchungBilanzTypen.Finanzbuchhaltung,
                            new[] { BuchungswertKennzeichen.JVZ }, false, false).Values.OrderBy(b => b.Belegnummer).ThenBy(b => -b.Betrag).ToList();
                        // invoice 2: the article's account and key and the group's, together the invoice's total
                        Assert.Equal(new[] { "1 119,00 19,00", "2 59,50 9,50", "2 32,10 2,10" }, buchungen.Select(b => b.Belegnummer + " " + b.Betrag.ToString("N2", new System.Globalization.CultureInfo("de-DE"))
                            + " " + b.ZusatzBetraege[BuchungBilZusatzBetraege.Steuer]?.Betrag.ToString("N2", new System.Globalization.CultureInfo("de-DE"))));
                        Assert.Equal(new[] { (_erloese, Steuer), (_erloese, Steuer), (_gruppenErloese, Steuer7) }, buchungen.Select(b => (b.GKontoId, b.SteuerschluesselId)));
                        Assert.All(buchungen, b => Assert.Equal((_debitor, SollHabenKennzeichen.Soll), (b.KontoId, b.SollHaben)));
                    }

                    // a final invoice whose article has no revenue account: its reason, no posting; invoice 1 cancelled: its reversal
                    Rechnung(4, true, ohneKonto, 10m);
                    var storniert = rechnungen.LoadRechnungen(_mandant.Id).First();
                    storniert.DbData.Storniert = true;
                    rechnungen.SaveRechnung(storniert, _mandant.Wirtschaftsjahre.Single());
                    meldungen.Clear();
                    Assert.Equal(new[] { "1 True", "4 True" }, Buchen(g => meldungen.Count > 0));
                    Assert.Equal(new[] { "Die Rechnung 4: die Position 1 (Porto) hat kein Erlöskonto (ErloeskontoInland)." + Environment.NewLine }, meldungen);
                    using (var pool = Pool())
                        Assert.Equal(new[] { "1 Soll", "1 Haben", "2 Soll", "2 Soll" }, pool.GetManager<BuchungBilanzManager>().LoadBuchungenBilanz(_mandant.Id, _mandant.Wirtschaftsjahre.Single().Id,
                            BuchungBilanzTypen.Finanzbuchhaltung, new[] { BuchungswertKennzeichen.JVZ }, false, false).Values.OrderBy(b => b.Belegnummer).ThenBy(b => b.Id).Select(b => b.Belegnummer + " " + b.SollHaben));
                    Assert.NotEqual(DateTime.MinValue, rechnungen.LoadRechnungen(_mandant.Id).First().StorniertUebergabeFibuAm);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(kontext);
                rechnungen.Dispose();
            }
        }
    }
}
