using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Data;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Opos;
using Vallalia.Rechnungswesen.UStVA;
using Vallalia.Steuern;
using Vallalia.Stubs.OnlineServer;
using Vallalia.Web;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// Bookkeeping on a new, empty PostgreSQL database (VALLALIA_TEST_PG): one client with an activated fiscal year, a few
    /// accounts and a debtor, postings saved with their account ids only through BuchungBilanzManager, as the online
    /// stand-in's SaveBuchung saves the booking mask's postings, or through the online stand-in itself on the same database.
    /// Only the program's own code creates the tables.
    /// </summary>
    public sealed class FreshDatabaseBookkeepingTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_fresh_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private VallaliaDbConnection connection;
        private ManagerPool pool;
        private DrariRia.Mandant mandant;
        private DrariRia.Wirtschaftsjahr wj;
        private Sachkonto[] archiv;
        private Sachkonten konten;
        private Debitor debitor;

        public FreshDatabaseBookkeepingTests()
        {
            if (adminConnectionString == null)
                return;
            Execute("CREATE DATABASE " + database);
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            connection = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
            pool = new ManagerPool("W:", connection);

            var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
            pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
            wj = new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31),
                Status = WirtschaftsjahrStatus.Aktuell, OposDebitoren = true, Versteuerungsart = Versteuerungsart.Soll };
            mandant = new DrariRia.Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new DrariRia.JuristischePerson() };
            mandant.Wirtschaftsjahre.Add(wj);
            mandant.WirtschaftsjahreLoaded = true;
            pool.GetManager<DrariRia.MandantManager>().SaveMandant(mandant);
            pool.GetManager<DrariRia.MandantFibuAktivManager>().InsertNew(new DrariRia.MandantFibuAktiv { MandantId = mandant.Id, WirtschaftsjahrNiedrigstId = wj.Id });
            archiv = new[] { "0800", "1200", "1400", "1776", "4210", "8400" }.Select(n => Archivkonto(plan, n)).ToArray();
            pool.GetManager<SachkontenManager>().SaveSachkonten(archiv);
            pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
            konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Id);
            debitor = new Debitor { Nummer = "10000", MandantId = mandant.Id, AnzeigeOpos = true };
            debitor.AddDaten(new DateTime(2024, 1, 1)).SammelKontoId = Konto("1400").Id;
            pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);
        }

        private Sachkonto Konto(string nummer) => konten.Single(k => k.Nummer == nummer);

        private BuchungBilanz Buchung(Konto konto, Konto gegenkonto, decimal betrag, DateTime datum, string beleg = null) => new BuchungBilanz
        {
            MandantId = mandant.Id, WirtschaftsjahrId = wj.Id, Belegdatum = datum, Belegnummer = beleg, Betrag = betrag,
            SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
            KontoId = konto.Id, GKontoId = gegenkonto.Id,
        };

        [Fact]
        public void APostingSavedOnAFreshDatabaseShowsOnItsAccountWithItsTotals()
        {
            if (adminConnectionString == null)
                return;

            var manager = pool.GetManager<BuchungBilanzManager>();
            manager.SaveBuchungBilanz(new[] { Buchung(Konto("4210"), Konto("1200"), 1000m, new DateTime(2024, 2, 10)) });

            var zeilen = manager.LoadBuchungenSeparat(mandant.Id, wj.Id, BuchungBilanzTypen.Finanzbuchhaltung, null, new[] { Konto("4210").Id });
            Assert.Equal(1000m, Assert.Single(zeilen[Konto("4210").Id]).Betrag);
            Dictionary<long, Kontowert> werte = pool.GetManager<KontenwertManager>().LoadKontenwerte(null, mandant.Id, wj.Id, KontenwertArt.Bilanz);
            Assert.Equal(1000m, werte[Konto("4210").Id].JvzSoll);
            Assert.Equal(1000m, werte[Konto("1200").Id].JvzHaben);
            // the tax balance's values, as the evaluations read them
            werte = pool.GetManager<KontenwertManager>().LoadKontenwerte(null, mandant.Id, wj.Id, KontenwertArt.BilanzST);
            Assert.Equal(1000m, werte[Konto("4210").Id].JvzSoll);
        }

        [Fact]
        public void TheBookkeepingsStoredValuesAgreeWithItsPostingsBesideAYearEndPosting()
        {
            if (adminConnectionString == null)
                return;

            // a bookkeeping posting and a year-end posting of the commercial balance on the same account
            var manager = pool.GetManager<BuchungBilanzManager>();
            manager.SaveBuchungBilanz(new[] { Buchung(Konto("4210"), Konto("1200"), 700m, new DateTime(2024, 12, 10)) });
            BuchungBilanz abschluss = Buchung(Konto("4210"), Konto("0800"), 300m, new DateTime(2024, 12, 31));
            abschluss.Typ = BuchungBilanzTypen.Handelsbilanz;
            manager.SaveBuchungBilanz(new[] { abschluss });

            Assert.True(manager.PruefKontenwerte(mandant.Id, wj.Id, BuchungBilanzTypen.Finanzbuchhaltung, null, null));
            Assert.True(manager.PruefKontenwerte(mandant.Id, wj.Id, BuchungBilanzTypen.Finanzbuchhaltung, (2024, 12), null));

            // a stored value that no posting gives
            pool.GetManager<KontenwertManager>().InsertNew(new KontenwertBase { MandantId = mandant.Id, WirtschaftsjahrId = wj.Id, KontoId = Konto("4210").Id,
                Jahr = 2024, Monat = 12, Art = KontenwertArt.Fibu, Soll = 1m });
            Assert.False(manager.PruefKontenwerte(mandant.Id, wj.Id, BuchungBilanzTypen.Finanzbuchhaltung, null, null));
        }

        [Fact]
        public void APostingsTAccountsShowInTheTAccountWindow()
        {
            if (adminConnectionString == null)
                return;

            var manager = pool.GetManager<BuchungBilanzManager>();
            BuchungBilanz buchung = Buchung(Konto("4210"), Konto("1200"), 1000m, new DateTime(2024, 2, 10));
            manager.SaveBuchungBilanz(new[] { buchung });

            using (var form = new BuchungTKontenForm())
            {
                form.DisplayTKonten(manager.LoadBuchungTKonten(buchung.Id));
                string angezeigt = string.Concat(Texte(form));
                Assert.Contains("4210", angezeigt);
                Assert.Contains("1200", angezeigt);
            }
        }

        private static IEnumerable<string> Texte(System.Windows.Forms.Control control) =>
            control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(Texte).Prepend(control.Text);

        [Fact]
        public void AnInvoicePostedOnADebtorWithOpenItemsIsAnOpenItem()
        {
            if (adminConnectionString == null)
                return;

            // the invoice in two postings (goods and freight) under one document number
            var manager = pool.GetManager<BuchungBilanzManager>();
            manager.SaveBuchungBilanz(new[] { Buchung(debitor, Konto("8400"), 100m, new DateTime(2024, 3, 5), "RE-1"),
                Buchung(debitor, Konto("8400"), 19m, new DateTime(2024, 3, 5), "RE-1") });

            using (var opos = new OposManager(pool))
            {
                var offen = opos.LoadOposeByKontenIds(mandant.Id, KontenTypen.Debitor, new DateTime(2024, 12, 31), new Dictionary<long, List<string>>(), true, 0);
                Assert.Equal(119m, Assert.Single(offen[debitor.Id].Belege.Values).Rechnung);

                // the customer pays the invoice into the bank: the item is settled
                manager.SaveBuchungBilanz(new[] { Buchung(Konto("1200"), debitor, 119m, new DateTime(2024, 4, 2), "RE-1") });
                Assert.False(opos.LoadOposeByKontenIds(mandant.Id, KontenTypen.Debitor, new DateTime(2024, 12, 31), new Dictionary<long, List<string>>(), true, 0).ContainsKey(debitor.Id));
                var alle = opos.LoadOposeByKontenIds(mandant.Id, KontenTypen.Debitor, new DateTime(2024, 12, 31), new Dictionary<long, List<string>>(), false, 0);
                Assert.Equal(119m, Assert.Single(alle[debitor.Id].Belege.Values).Zahlung);
            }
        }

        [Fact]
        public void OpenItemsOfADebtorAskedWithoutDocumentNumbersStayBesideOnesAskedByNumber()
        {
            if (adminConnectionString == null)
                return;

            var zweiter = new Debitor { Nummer = "10001", MandantId = mandant.Id, AnzeigeOpos = true };
            zweiter.AddDaten(new DateTime(2024, 1, 1)).SammelKontoId = Konto("1400").Id;
            pool.GetManager<PersonenkontenManager>().SavePersonenkonto(zweiter);
            pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new[] { Buchung(debitor, Konto("8400"), 100m, new DateTime(2024, 3, 5), "RE-1"),
                Buchung(debitor, Konto("8400"), 200m, new DateTime(2024, 3, 6), "RE-2"), Buchung(zweiter, Konto("8400"), 300m, new DateTime(2024, 3, 7), "RE-3") });

            // the first debtor with its invoice RE-1 only, the second with all of its documents
            var auswahl = new Dictionary<long, List<string>> { { debitor.Id, new List<string> { "RE-1" } }, { zweiter.Id, new List<string>() } };
            using (var opos = new OposManager(pool))
            {
                var offen = opos.LoadOposeByKontenIds(mandant.Id, KontenTypen.Debitor, new DateTime(2024, 12, 31), auswahl, true, 0);
                Assert.Equal("RE-1", Assert.Single(offen[debitor.Id].Belege.Values).Belegnummer);
                Assert.Equal(300m, Assert.Single(offen[zweiter.Id].Belege.Values).Rechnung);
            }
        }

        [Fact]
        public void TheLastChangeOfAYearWhosePostingsWereNeverChangedIsTheirCreation()
        {
            if (adminConnectionString == null)
                return;

            var manager = pool.GetManager<BuchungBilanzManager>();
            BuchungBilanz buchung = Buchung(Konto("4210"), Konto("1200"), 1000m, new DateTime(2024, 2, 10));
            manager.SaveBuchungBilanz(new[] { buchung });

            Assert.Equal(manager.LoadFull<BuchungBilanzBase>(buchung.Id).ErstelltAm, manager.LoadLastChangedDate(mandant.Id, wj.Id));
        }

        [Fact]
        public void ARevenuePostingWithATaxKeyWritesItsVatEntry()
        {
            if (adminConnectionString == null)
                return;

            // the VAT returns of 2024 are active, the tax key 3 books 19 % onto 1776, and its tax account 1776 is assigned to code 81
            pool.GetManager<UStVASecondManager>().Save(new UStVASecond { MandantId = mandant.Id, AbJahr = 2024, UStVASecondIsActive = true });
            var ust19 = new Steuerschluessel { Nummer = 3, ArchivKz = ArchivKennzeichnen.Vallalia };
            Steuerschluesseldaten daten = ust19.AddDaten(new DateTime(2020, 1, 1));
            daten.Steuerbereich = Steuerbereiche.UST;
            daten.Steuersatz = 19m;
            daten.KontoFaellig = archiv.Single(k => k.Nummer == "1776");
            pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { ust19 });
            var kz81 = new KontenzuordnungNet { MandantId = mandant.Id, Program = KontenzuordnungProgram.UmsatzsteuerVoranmeldung, Jahr = 2024, Kennung = 81 };
            kz81.Konten.Add(new KontenzuordnungKonto { KontoId = Konto("1776").Id });
            pool.GetManager<KontenzuordnungNetManager>().Save(kz81);

            // the invoice of 119 (100 + 19 % VAT) as the booking mask computes and saves it
            var manager = pool.GetManager<BuchungBilanzManager>();
            BuchungBilanz rechnung = Buchung(debitor, Konto("8400"), 119m, new DateTime(2024, 3, 5), "RE-2");
            rechnung.Steuerschluessel = ust19;
            Assert.Equal(BuchungBilanzManager.BerechnungResults.None, manager.Berechnung(rechnung, rechnung.Belegdatum));
            manager.SaveBuchungBilanz(new[] { rechnung });

            // its VAT entry: the tax of 19 on the base of 100, unreported
            UStVASecondBuchung eintrag = pool.GetManager<UStVASecondBuchungManager>().LoadLastUStVABuchungen(new[] { rechnung.Id })[rechnung.Id];
            Assert.False(eintrag.IstGemeldetUStVA);
            UStVASecondBuchungZusatz steuer = Assert.Single(eintrag.Zusaetze);
            Assert.Equal(-19m, steuer.Betrag);
            Assert.Equal(-100m, steuer.Bemessungsgrundlage);
        }

        [Fact]
        public void TheBookingWindowsNewPostingIsSavedAndListedInTheJournal()
        {
            if (adminConnectionString == null)
                return;

            // the online booking window (068 BuchungForm) over the online stand-in on this database: its new posting as
            // DisplayNewBuchung makes it (a bookkeeping posting of the kind JVZ), saved as the mask saves it
            var certificate = OnlineServer.CreateCertificate("127.0.0.1");
            using (var server = new OnlineServer(certificate, new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString))
            {
                server.AddAccount(4711, "anna", "geheim");
                server.Start();
                var environment = new AspEnvironment(4711, "anna", "geheim", server.Port, certificate.GetCertHashString(), "127.0.0.1");
                using (var fibu = FibuClientService.Create(environment))
                using (var opos = OposClientService.Create(environment))
                using (var documents = new DocumentClient(environment))
                {
                    Assert.True(fibu.LoadMandantAndWirtschaftsjahre(mandant.Id, out var online, out var jahre));
                    var management = new BuchungManagement(fibu, opos, documents, online, jahre.Single(), (status, b) => { });
                    BuchungBilanz buchung = management.CreateNew(BuchungBilanzTypen.Finanzbuchhaltung, BuchungswertKennzeichen.JVZ, null, false, false);
                    buchung.Quelle = Buchungsquellen.DialogerfassungOnline;
                    buchung.KontoId = Konto("4210").Id;
                    buchung.GKontoId = Konto("1200").Id;
                    buchung.Betrag = 1000m;
                    buchung.Belegdatum = new DateTime(2024, 2, 10);
                    BuchungBilanz gespeichert = fibu.SaveBuchung(management.ActiveFirmaId, buchung);
                    Assert.Equal(1, gespeichert.Nummer);
                    // each prints its own name
                    Assert.Equal("Finanzbuchhaltung JVZ", $"{gespeichert.Typ} {gespeichert.BetragTyp}");
                }
            }

            Assert.Equal(new[] { $"4210 1200 {1000m:N2}" },
                Fibuliste(ReportFibuTypes.Erfassungsliste, new DateTime(2024, 3, 31), ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.Betrag));
        }

        [Fact]
        public void TheJournalListsEachPosting()
        {
            if (adminConnectionString == null)
                return;

            pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new[] { Buchung(Konto("4210"), Konto("1200"), 1000m, new DateTime(2024, 2, 10)),
                Buchung(Konto("1200"), Konto("8400"), 500m, new DateTime(2024, 3, 5)) });

            Assert.Equal(new[] { $"1200 8400 {500m:N2}", $"4210 1200 {1000m:N2}" },
                Fibuliste(ReportFibuTypes.Erfassungsliste, new DateTime(2024, 3, 31), ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.Betrag).OrderBy(z => z));
        }

        [Fact]
        public void TheJournalsTaxKeyFilterFindsAKeyAsTheProgramStoresIt()
        {
            if (adminConnectionString == null)
                return;

            // key 3 in the vallalia archive, as 098 KontenImporter stores the program's keys; one of two postings carries it
            var sts3 = new Steuerschluessel { Nummer = 3, ArchivKz = ArchivKennzeichnen.Vallalia };
            sts3.AddDaten(new DateTime(2020, 1, 1));
            pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { sts3 });
            BuchungBilanz mitSchluessel = Buchung(Konto("1200"), Konto("8400"), 500m, new DateTime(2024, 3, 5));
            mitSchluessel.SteuerschluesselId = sts3.Id;
            pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new[] { Buchung(Konto("4210"), Konto("1200"), 1000m, new DateTime(2024, 2, 10)), mitSchluessel });

            Assert.Equal(new[] { $"1200 8400 {500m:N2}" }, Fibuliste(pool, mandant, wj, ReportFibuTypes.Erfassungsliste, new DateTime(2024, 3, 31),
                s => s.ListeErf.Steuerschluessel = "3", ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.Betrag));
        }

        [Fact]
        public void TheTotalsListShowsEachAccountsTotalsForAWholeAndAPartMonth()
        {
            if (adminConnectionString == null)
                return;

            pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new[] { Buchung(Konto("4210"), Konto("1200"), 1000m, new DateTime(2024, 2, 10)),
                Buchung(Konto("1200"), Konto("8400"), 500m, new DateTime(2024, 3, 5)) });
            // a year-end posting of the commercial balance, which the bookkeeping's list leaves out
            BuchungBilanz abschluss = Buchung(Konto("4210"), Konto("0800"), 300m, new DateTime(2024, 3, 3));
            abschluss.Typ = BuchungBilanzTypen.Handelsbilanz;
            pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new[] { abschluss });

            // up to the end of March from the stored values of whole months, up to 4 March summed from the postings
            Assert.Equal(new[] { $"1200 {500m:N2} {1000m:N2}", $"4210 {1000m:N2} {0m:N2}", $"8400 {0m:N2} {500m:N2}" },
                Fibuliste(ReportFibuTypes.Kontenliste, new DateTime(2024, 3, 31), ReportColumnType.KontoNr, ReportColumnType.JvzSoll, ReportColumnType.JvzHaben));
            Assert.Equal(new[] { $"1200 {0m:N2} {1000m:N2}", $"4210 {1000m:N2} {0m:N2}" },
                Fibuliste(ReportFibuTypes.Kontenliste, new DateTime(2024, 3, 4), ReportColumnType.KontoNr, ReportColumnType.JvzSoll, ReportColumnType.JvzHaben));
        }

        [Fact]
        public void APriorMonthColumnAtTheEndOfAThirtyDayMonthTakesThePriorMonthsLastDay()
        {
            if (adminConnectionString == null)
                return;

            pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(new[] { Buchung(Konto("1200"), Konto("8400"), 500m, new DateTime(2024, 3, 31)) });
            // key date 30 April; the debit column shows the month before it
            var report = new ReportFibu { FibuType = ReportFibuTypes.Kontenliste };
            report.AddColumn(ReportColumnType.KontoNr);
            report.AddColumn(ReportColumnType.JvzSoll).Time.Type = ReportTimeTypes.Month;
            report.Columns.Last().Time.RangeMonth = -1;
            var settings = (ReportSettingsFibu)ReportManager.CreateSettings(report);
            settings.ListeKto.Kontentyp = ReportKontenTypenExtended.Sachkonten;
            using (var daten = new ReportDataManager(96f, pool))
            {
                var liste = new ReportTableList(report, settings, mandant, wj, new DateTime(2024, 4, 30), null);
                using (var kto = new ReportDataManager.FibuKto(daten, liste, report, settings))
                    kto.Calculate();
                Assert.Contains($"1200 {500m:N2}", liste.Tables.SelectMany(t => t.Rows.Select(r => string.Join(" ", t.Columns.Select(c => t.GetCell(r, c).Value)))));
            }
        }

        private string[] Fibuliste(ReportFibuTypes typ, DateTime stichtag, params ReportColumnType[] spalten) => Fibuliste(pool, mandant, wj, typ, stichtag, spalten);

        /// <summary>
        /// The client's Fibu list up to the key date, calculated as ReportDataManager.CalculateReport does behind its permission
        /// check; the period columns run from the start of the fiscal year to the key date. Its rows with an account number, as
        /// the cells' texts.
        /// </summary>
        internal static string[] Fibuliste(ManagerPool pool, DrariRia.Mandant mandant, DrariRia.Wirtschaftsjahr wj, ReportFibuTypes typ, DateTime stichtag, params ReportColumnType[] spalten)
            => Fibuliste(pool, mandant, wj, typ, stichtag, null, spalten);

        /// <summary>The list with the user's filter settings (<paramref name="filter"/>).</summary>
        internal static string[] Fibuliste(ManagerPool pool, DrariRia.Mandant mandant, DrariRia.Wirtschaftsjahr wj, ReportFibuTypes typ, DateTime stichtag, Action<ReportSettingsFibu> filter, params ReportColumnType[] spalten)
        {
            var report = new ReportFibu { FibuType = typ };
            foreach (ReportColumnType spalte in spalten)
            {
                report.AddColumn(spalte).Time.Type = ReportTimeTypes.Year;
                report.Columns.Last().Time.BisStichtag = true;
            }
            var settings = (ReportSettingsFibu)ReportManager.CreateSettings(report);
            settings.ListeKto.Kontentyp = ReportKontenTypenExtended.Sachkonten;
            filter?.Invoke(settings);
            using (var daten = new ReportDataManager(96f, pool))
            {
                var liste = new ReportTableList(report, settings, mandant, wj, stichtag, null);
                if (typ == ReportFibuTypes.Kontenliste)
                    using (var kto = new ReportDataManager.FibuKto(daten, liste, report, settings))
                        kto.Calculate();
                else
                    using (var erf = new ReportDataManager.FibuErf(daten, liste, report, settings))
                        erf.Calculate();
                return liste.Tables.SelectMany(t => t.Rows.Select(r => t.Columns.Select(c => t.GetCell(r, c).Value).ToArray()))
                    .Where(z => !string.IsNullOrEmpty(z[0]?.Trim())).Select(z => string.Join(" ", z)).ToArray();
            }
        }

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = nummer == "1200" ? Kontenfunktionen.Bank : default };
            konto.SetKontonummer(plan, nummer);
            konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = nummer;
            return konto;
        }

        public void Dispose()
        {
            if (adminConnectionString == null)
                return;
            pool.Dispose();
            connection.Dispose();
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
