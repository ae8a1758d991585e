using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using Npgsql;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Online.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Rechnungswesen;
using Vallalia.Fibu.Clearing;
using Vallalia.Rechnungswesen.Anlag;
using Vallalia.Rechnungswesen.Dauerbuchungen;
using Vallalia.Rechnungswesen.Gew;
using Vallalia.Rechnungswesen.Kassenbuch;
using Vallalia.Rechnungswesen.KKE;
using Vallalia.Rechnungswesen.Mahnwesen;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.Rechnungsabgrenzungen;
using Vallalia.Rechnungswesen.Xbrl.BVV;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The windows of the online cash book (090: corrections overview, an entry's and the account's documents, the Torderel
    /// export, the entry and turnover overviews, the cash-report overviews, the part-movement dialog and the transfer-mark
    /// control), the asset wizard (068 AfaBuchungMainForm) and the mask's choice list (090 SelectionSimpleForm) made as their callers make them, on managers the online
    /// stand-in serves: their designers read their resources. The entry and turnover overviews list an entry without a tax key.
    /// Likewise 026's report lists and filter forms, 063's clearing runs, 090's standing-posting, deferral, profit-distribution,
    /// capital-account, dunning and XBRL windows and the VAT correction dialog; the account choice and the dialog's months show their rows.
    /// </summary>
    public sealed class FensterOnlineTests : IDisposable
    {
        private readonly OnlineServerDatabase _database = new OnlineServerDatabase();
        private readonly OnlineServer _server;
        private readonly X509Certificate2 _certificate;
        private readonly long _kasseId;
        private readonly long _ustId;
        private bool _registered;

        public FensterOnlineTests()
        {
            if (_database.ConnectionString == null)
                return;
            _certificate = OnlineServer.CreateCertificate("127.0.0.1");
            _server = new OnlineServer(_certificate, _database.ConnectionString);
            _server.AddAccount(4711, "anna", "geheim");
            _server.AddMandant(12, 10012, "Bäckerei Korn");
            _server.AddPrivileges(4711, "anna", 12, "StartKasse", "StartKassenbuch");
            var db = new NpgsqlConnectionStringBuilder(_database.ConnectionString);
            using (var con = new VallaliaDbConnection(db.Host, db.Port, db.Username, db.Password ?? "", db.Database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<WirtschaftsjahrManager>().InsertNew(new Wirtschaftsjahr { MandantId = 12, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) });
                var kasse = new Sachkonto { MandantId = 12, Nummer = "1000", Funktion = Kontenfunktionen.Kasse };
                pool.GetManager<SachkontenManager>().InsertNew(kasse);
                _kasseId = kasse.Id;
                var ust = new Steuerschluessel { Nummer = 3, ArchivKz = ArchivKennzeichnen.Vallalia };
                ust.AddDaten(new DateTime(2020, 1, 1)).Bezeichnung = "USt 19 %";
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { ust });
                _ustId = ust.Id;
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

        [Fact]
        public void TheCashBooksWindowsAndTheAssetWizardAreMade()
        {
            if (_server == null)
                return;
            var environment = Register();
            using (var fibu = FibuClientService.Create(environment))
            using (var opos = OposClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var kasse = new KasseManagement(fibu, documents, mandant, jahre, null, null);
                kasse.ReloadSachkonten();
                kasse.BelegenBuchungsgrundlagenKassenkonto(kasse.Sachkonten[_kasseId]);
                var tag = new DateTime(2026, 3, 2);
                kasse.Datum = tag;
                var buchung = kasse.SaveKasseBuchungInt(new KassenBuchung { MandantId = 12, KontoId = _kasseId, Datum = tag, Beleg = 1, Betrag = 11.90m, Buchungstext = "Porto" }, false);
                kasse.SaveKasseBuchungInt(new KassenBuchung { MandantId = 12, KontoId = _kasseId, Datum = tag, Beleg = 2, Betrag = 250m, Einnahme = true, SteuerschluesselId = _ustId, Buchungstext = "Tageseinnahme" }, false);
                var bericht = kasse.SaveKassenBerichtInt(new KassenBericht { MandantId = 12, KontoId = _kasseId, WirtschaftsjahrId = kasse.Wirtschaftsjahr.Id, Datum = tag, Schein50 = 4 });
                // BuchungMaskeManagement.CheckShowDialogAnlag's wizard for a posting of the mask
                var bewegung = new KassenBerichtBewegung { KassenberichtId = bericht.Id, Zaehler = 1, Art = KassenberichtBewegung.Betriebsausgaben, Betrag = 11.90m, Bewegungstext = "Porto" };
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahre.Single(), (status, b) => { });
                var maske = (BuchungMaskeManagement)management.CreateMaskeManagement(null, new BuchungMaskeKeys(),
                    management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false));

                using (var korrekturen = new KorrekturuebersichtDialog(kasse, buchung))
                using (var berichtKorrekturen = new KorrekturuebersichtDialog(kasse, bericht))
                using (var dokumente = new KassenbuchungDokumenteForm(kasse))
                using (var kasseDokumente = new KasseDokumenteDialog(kasse))
                using (var export = new TorderelExportDialog(kasse))
                using (var anlage = new AfaBuchungMainForm(maske))
                using (var auswahl = new SelectionSimpleForm(new List<SelectionSimpleForm.Selectable> { new SelectionSimpleForm.Selectable("100", "Kostenträger Nord", null) }, null, "Kostenträger"))
                using (var erfassungen = new ErfassungsUebersichtForm(kasse))
                using (var umsaetze = new UmsatzUebersichtForm(kasse))
                using (var berichte = new KassenberichtUebersichtForm(kasse))
                using (var bewegungen = new KassenberichtBewegungsUebersichtForm(kasse, bericht, new List<KassenBerichtBewegung> { bewegung }))
                using (var teilbewegungen = new TeilbewegungenDialog(kasse, bericht, bewegung))
                using (var uebernahme = new UebernahmeKennzeichenControl())
                {
                    // KassenHauptForm's entry and turnover overviews, shown (no online call waits under the WinForms context)
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    System.Threading.SynchronizationContext.SetSynchronizationContext(null);
                    erfassungen.Show();
                    umsaetze.Show();
                    object[] Steuerschluessel(Form form) =>
                        Enumerable.Range(1, ((C1FlexGrid)form.Controls.Find("grid", true).Single()).Rows.Count - 1)
                            .Select(r => ((C1FlexGrid)form.Controls.Find("grid", true).Single())[r, "StSchl"]).ToArray();
                    Assert.Equal(new object[] { (short)0, (short)3 }, Steuerschluessel(erfassungen));
                    // the turnover overview between its balance lines
                    Assert.Equal(new object[] { null, (short)0, (short)3, null }, Steuerschluessel(umsaetze));
                    dokumente.ShowDokumente(buchung);
                    Assert.Equal("Dokumente - Buchung 1 vom " + tag.ToShortDateString(), dokumente.Text);
                    Assert.StartsWith("Dokumente - 1000 ", kasseDokumente.Text);
                    Assert.Equal("vallalia.onlineanlag: 10012 - Bäckerei Korn", anlage.Text);
                    Assert.Equal("Kostenträger", auswahl.Text);
                }
            }
        }

        private AspEnvironment Register()
        {
            var environment = new AspEnvironment(4711, "anna", "geheim", _server.Port, _certificate.GetCertHashString(), "127.0.0.1");
            // the online data factory as the program registers it (once per process), with 051's tax-key repository, which
            // the cash book's keys go through, added as the signature check finds none by itself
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
            factory.AddRepository(typeof(ISteuerschluesselRepository), typeof(SteuerschluesselRepository));
            return environment;
        }

        [Fact]
        public void TheBookkeepingWindowsAreMade()
        {
            if (_server == null)
                return;
            var environment = Register();
            using (var fibu = FibuClientService.Create(environment))
            using (var opos = OposClientService.Create(environment))
            using (var documents = new DocumentClient(environment))
            {
                Assert.True(fibu.LoadMandantAndWirtschaftsjahre(12, out var mandant, out var jahre));
                var tag = new DateTime(2026, 3, 2);
                var jahr = jahre.Single();
                var management = new BuchungManagement(fibu, opos, documents, mandant, jahr, (status, b) => { });
                var konten = new List<IKontoSimple> { new SachkontoSimple { Id = _kasseId, Kontonummer = "1000", BezeichnungFibu = "Kasse" } };

                // FilterKontenControl's choice of accounts, 063's clearing runs, the reports' filters and lists, the standing postings,
                // deferrals, profit distribution, capital accounts, dunning and XBRL windows
                using (var kontenForm = new FilterKontenSelectionForm(konten, "Konten"))
                using (var clearings = new FormClearings())
                using (var bwa = new FilterBwaPositionenColumnsForm(null, ""))
                using (var ktr = new FilterSolmerexKtrSelectionForm("Kostenstellen", new List<(Kostenstellengruppe, List<Kostenstelle>)>(), ""))
                using (var dauerbuchungen = new DauerbuchungenAktivierenDialog(management, tag))
                using (var aktiviert = new DauerbuchungenAktiviertDialog(management))
                using (var abgrenzungen = new RechnungsabgrenzungenAktivierenDialog(management, tag))
                using (var zuordnen = new AktivierungZuordnenDialog(management, new[] { new AktivierungZuordnenDialog.IntervallListItem(new DauerbuchungBilanz(mandant) { Nummer = 1 }, new DateTime(2026, 2, 1), new DateTime(2026, 2, 28)) }))
                using (var gewKonten = new GewinnverteilungKontenForm(new GewMandant(mandant, jahr, tag, BuchungBilanzTypen.Finanzbuchhaltung)))
                using (var kkeKonten = new KKEKontenForm(new KKEMandant(mandant, jahr, tag, BuchungBilanzTypen.Finanzbuchhaltung)))
                using (var quoten = new KKEVerteilungQuoteForm(new KKEMandant(mandant, jahr, tag, BuchungBilanzTypen.Finanzbuchhaltung)))
                using (var druckspalten = new MahnungenListPrintColumnsForm(default(MahnungenListPrintManager.PrintColumns)))
                using (var zuruecksetzen = new MahnungenZuruecksetzenForm(new MahnungManagement(fibu, opos, documents, mandant), "", "", ""))
                {
                    foreach (Control control in new Control[] { new FileReportListControl(), new FileReportListViewControl(), new ReportListViewControl(), new GewinnverteilungControl(),
                        new KKEEigenkapitalControl(), new KKEFremdkapitalControl(), new RechnungsabgrenzungAktiviertControl(), new XbrlBVVControl() })
                        control.Dispose();
                    Assert.Equal(new object[] { "1000", "Kasse" }, Cells(kontenForm, "grid", "Nummer", "Bezeichnung"));
                }
                // UStVAHandler's correction of a posting's VAT period: the year's months with their filings, then cancelled
                object[] monate = null;
                var buchung = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                buchung.Belegdatum = tag;
                // a thread timer posts to the dialog, which ticks whatever the modal loop does; it cancels once the months are
                // listed, or after a minute in any case
                var start = DateTime.Now;
                using (new System.Threading.Timer(_ =>
                {
                    foreach (var form in Application.OpenForms.OfType<UStVAKorrekturDialog>().ToList())
                        form.BeginInvoke((Action)(() =>
                        {
                            if (((C1FlexGrid)form.Controls.Find("abgabeGrid", true).Single()).Rows.Count == 13)
                                monate = Cells(form, "abgabeGrid", "Monat", "Abgabe");
                            else if (DateTime.Now - start < TimeSpan.FromMinutes(1))
                                return;
                            form.DialogResult = DialogResult.Cancel;
                        }));
                }, null, 200, 200))
                    Assert.False(UStVAKorrekturDialog.ShowDialog(null, buchung, new List<UStVAAbgabe> { new UStVAAbgabe { Abgabeart = UStVAAbgabeart.Undefiniert } }, out _));
                Assert.Equal(new object[] { new DateTime(2026, 12, 1).ToString("MMMM yyyy"), "Keine Abgabe" }, monate);
            }
        }

        /// <summary>The last row's cells of a window's grid, the columns by name.</summary>
        private static object[] Cells(Form form, string grid, params string[] cols)
        {
            var g = (C1FlexGrid)form.Controls.Find(grid, true).Single();
            return cols.Select(c => g[g.Rows.Count - 1, c]).ToArray();
        }
    }
}
