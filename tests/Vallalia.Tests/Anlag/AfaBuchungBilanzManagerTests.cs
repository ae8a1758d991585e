using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using C1.C1Preview;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The year-end depreciation posting of 015's AfaBuchungBilanzManager.GenerateAbschreibung (one year, declining balance
    /// year after year, a second run, the tax run over two years) and a full disposal through AfaCalculator.BuchenAbschreibung and the run, against the PostgreSQL
    /// server that VALLALIA_TEST_PG names (a database of its own; without the variable the test does nothing).
    /// </summary>
    public sealed class AfaBuchungBilanzManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public AfaBuchungBilanzManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AKeyDateOutsideTheFiscalYearsIsRefusedOnceTaxKey99IsFound()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // tables that loading the positions reads with its own SQL (a manager creates its table on first use)
                pool.GetManager<WgFoerdermittelManager>().LoadList(new long[0]);
                pool.GetManager<AfaGesetzManager>().LoadList(new long[0]);
                pool.GetManager<AfaAfaWirtschaftsgutIabManager>().LoadList(new long[0]);
                pool.GetManager<AfaWgFremdkapitalzinsenManager>().LoadList(new long[0]);
                // tax key 99 (depreciation postings) as the program's own archive holds it
                pool.GetManager<SteuerschluesselManager>().InsertNew(new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Vallalia });

                var wj = new DrariRia.Wirtschaftsjahr { MandantId = 7, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                var mandant = new AfaMandant { Id = 7 };
                mandant.Sachkonten.Add(new Sachkonto { Id = 4830 });
                mandant.AddAfaZeitraum(new AfaZeitraum(wj, false, false, false, false, false), false);

                // the posting looks for tax key 99 among the keys of all archives, then for the fiscal year of the key date
                var ex = Assert.Throws<Exception>(() => pool.GetManager<AfaBuchungBilanzManager>()
                    .GenerateAbschreibung("W:", mandant, 3, new DateTime(2027, 12, 31), null, null));
                Assert.Contains("Stichtag", ex.Message);
            }
        }

        [Fact]
        public void TheYearEndRunDepreciatesTheAssetAndPostsTheYearsAfaAgainstTheDepreciationAccount()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var (stamm, wj, mandant, wg, sts99, anlage, afaKonto) = CreateAsset(pool);

                // commercial balance (buchungsart 3): April to December, 9 months of 200
                decimal[] r = pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);

                Assert.Equal(1800m, r[0]);
                var afa = Assert.Single(pool.GetManager<AfaBuchungManager>().LoadList(new long[0]).Values, b => b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung);
                Assert.Equal(new DateTime(2026, 12, 31), afa.Buchungsdatum);
                Assert.Equal(1800m, afa.AfaLaufend);
                Assert.Equal(10200m, afa.BuchwertAktuell);
                // the posting: the asset account against the depreciation account at the end of the fiscal year, tax key 99
                var buchung = Assert.Single(pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values);
                Assert.Equal(1800m, buchung.Betrag);
                Assert.Equal(anlage, buchung.KontoId);
                Assert.Equal(afaKonto, buchung.GKontoId);
                Assert.Equal(new DateTime(2026, 12, 31), buchung.Belegdatum);
                Assert.Equal(sts99.Id, buchung.SteuerschluesselId);
                Assert.Equal(wj.Id, buchung.WirtschaftsjahrId);
                // the posting loaders find it as a main posting, by its type and amount kind and by its code
                var loader = pool.GetManager<BuchungBilanzManager>();
                Assert.Contains(buchung.Id, loader.LoadBuchungenBilanz(stamm.Id, wj.Beginndatum, wj.Endedatum, buchung.Typ, new[] { buchung.BetragTyp }, false, false).Keys);
                Assert.Contains(buchung.Id, loader.LoadBuchungenWithBuchungscode(stamm.Id, wj.Id, buchung.Typ, new System.Collections.Generic.List<Buchungscodes> { buchung.Buchungscode }).Keys);
            }
        }

        [Fact]
        public void AFullDisposalDepreciatesTheMonthsBeforeItAndTheYearEndRunPostsTheRest()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var (_, _, mandant, neu, _, anlage, afaKonto) = CreateAsset(pool);

                // the bookkeeping hands in the disposal (sold for 9,000 net on 30.09.2026) as AfaOnlineManager does: Abgang
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                var wg = positionen.FindWirtschaftsgut(neu.Id);
                var abgang = new AfaAccessFibuBuchung { AfaWgBuchungsart = AfaWgBuchungsart.Abgang, BuchungHbSb = BetrachtungBilanz.Handelsbilanz, Datum = new DateTime(2026, 9, 30), NettoBetrag = 9000m, ErfText = "Verkauf Regal" };
                AfaCalculator.BuchenAbschreibung(pool, mandant, positionen, wg, abgang);

                // the whole cost leaves; April to August are depreciated (5 x 200, the month of the disposal not included),
                // the book value of 11,000 left goes out as the rest
                var b = Assert.Single(pool.GetManager<AfaBuchungManager>().LoadList(new long[0]).Values, x => x.AfaBuchungsart == AfaWgBuchungsart.Abgang);
                Assert.Equal(new DateTime(2026, 9, 30), b.Buchungsdatum);
                Assert.Equal(12000m, b.Abgang);
                Assert.Equal(1000m, b.AfaLaufend);
                Assert.Equal(0m, b.BuchwertAktuell);
                Assert.Equal(11000m, b.AbgangRestbuchwert);
                Assert.Equal(9000m, b.AufwandErtrag);
                Assert.Equal(wg.Id, abgang.WgId);

                // the year-end run finds the disposal: the year's AfA takes over the 1,000 depreciated up to it and posts
                // it against the depreciation account, and the residual value goes against the account for book losses
                // on disposals (sold below the book value)
                decimal[] r = pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);
                Assert.Equal(1000m, r[0]);
                var afa = Assert.Single(pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values, x => x.GKontoId == afaKonto);
                Assert.Equal(1000m, afa.Betrag);
                Assert.Equal(anlage, afa.KontoId);
                var rbw = Assert.Single(pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values, x => x.GKontoId == KontoId(mandant, "2310"));
                Assert.Equal(11000m, rbw.Betrag);
                Assert.Equal(anlage, rbw.KontoId);
                Assert.Equal(new DateTime(2026, 12, 31), rbw.Belegdatum);
            }
        }

        [Fact]
        public void AYearEndRunWithADisposalTakesTheMissingLossAccountOverFromTheOfficesArchive()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var (stamm, _, mandant, neu, _, anlage, _) = CreateAsset(pool, verlustkontoNurImArchiv: true);
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                AfaCalculator.BuchenAbschreibung(pool, mandant, positionen, positionen.FindWirtschaftsgut(neu.Id), new AfaAccessFibuBuchung { AfaWgBuchungsart = AfaWgBuchungsart.Abgang, BuchungHbSb = BetrachtungBilanz.Handelsbilanz, Datum = new DateTime(2026, 9, 30), NettoBetrag = 9000m, ErfText = "Verkauf Regal" });

                pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);

                // the client had no account for book losses: the run takes the office's over and posts the residual value on it
                var verlust = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(stamm.Id).Single(k => k.Nummer == "2310");
                Assert.Equal(ArchivKennzeichnen.Kanzlei, pool.GetManager<SachkontenManager>().LoadSachkonten(new[] { verlust.ArchivKontoId }).Values.Single().ArchivKz);
                var rbw = Assert.Single(pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values, x => x.GKontoId == verlust.Id);
                Assert.Equal((11000m, anlage), (rbw.Betrag, rbw.KontoId));
            }
        }

        [Fact]
        public void AfterTheYearEndRunOfADisposalYearTheAssetIsCreditedAndTheExpenseDebitedInTheStoredAndTheComputedValues()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var (stamm, wj, mandant, neu, _, anlage, afaKonto) = CreateAsset(pool);
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                AfaCalculator.BuchenAbschreibung(pool, mandant, positionen, positionen.FindWirtschaftsgut(neu.Id), new AfaAccessFibuBuchung { AfaWgBuchungsart = AfaWgBuchungsart.Abgang, BuchungHbSb = BetrachtungBilanz.Handelsbilanz, Datum = new DateTime(2026, 9, 30), NettoBetrag = 9000m, ErfText = "Verkauf Regal" });
                pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);

                // the year's AfA (1,000, kind Vorsteuer, flag SollHaben) and the residual value (11,000, kind absolut):
                // the asset credited, the depreciation and the book-loss account debited, in the commercial balance's
                // stored values and in the values summed from the postings
                var gespeichert = pool.GetManager<KontenwertManager>().LoadKontenwerte(null, stamm.Id, wj.Id, KontenwertArt.Bilanz);
                var berechnet = pool.GetManager<BuchungBilanzManager>().LoadKontenwerte(new long[0], stamm.Id, wj.Id, BuchungBilanzTypen.Handelsbilanz);
                long verlust = KontoId(mandant, "2310");
                Assert.Equal((0m, 12000m), (gespeichert[anlage].JvzSoll, gespeichert[anlage].JvzHaben));
                Assert.Equal((0m, 12000m), (berechnet[anlage].JvzSoll, berechnet[anlage].JvzHaben));
                Assert.Equal((1000m, 0m), (gespeichert[afaKonto].JvzSoll, gespeichert[afaKonto].JvzHaben));
                Assert.Equal((1000m, 0m), (berechnet[afaKonto].JvzSoll, berechnet[afaKonto].JvzHaben));
                Assert.Equal((11000m, 0m), (gespeichert[verlust].JvzSoll, gespeichert[verlust].JvzHaben));
                Assert.Equal((11000m, 0m), (berechnet[verlust].JvzSoll, berechnet[verlust].JvzHaben));
                // the residual value is a bookkeeping posting: its stored values agree with it
                Assert.True(pool.GetManager<BuchungBilanzManager>().PruefKontenwerte(stamm.Id, wj.Id, BuchungBilanzTypen.Finanzbuchhaltung, null, null));
            }
        }

        [Fact]
        public void ASecondRunLeavesTheUsersOwnPostingsOnTheAssetAndExpenseAccountsAlone()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var (stamm, wj, mandant, _, _, anlage, afaKonto) = CreateAsset(pool);
                // the user's own depreciation posting of 300 in the bookkeeping (4830 to 0490)
                var manager = pool.GetManager<BuchungBilanzManager>();
                var eigene = new BuchungBilanz { MandantId = stamm.Id, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2026, 6, 30), Betrag = 300m,
                    SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = afaKonto, GKontoId = anlage };
                manager.SaveBuchungBilanz(new[] { eigene });

                pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);
                pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);

                // the user's posting stays, beside the run's one posting of the year's AfA (1,800); both count once
                var buchungen = pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values.Where(b => !b.Geloescht).ToList();
                Assert.Equal(new[] { 300m, 1800m }, buchungen.OrderBy(b => b.Betrag).Select(b => b.Betrag));
                Assert.Contains(buchungen, b => b.Id == eigene.Id && b.BetragTyp == BuchungswertKennzeichen.JVZ);
                var gespeichert = pool.GetManager<KontenwertManager>().LoadKontenwerte(null, stamm.Id, wj.Id, KontenwertArt.Bilanz);
                var berechnet = manager.LoadKontenwerte(new long[0], stamm.Id, wj.Id, BuchungBilanzTypen.Handelsbilanz);
                Assert.Equal((0m, 2100m), (gespeichert[anlage].JvzSoll, gespeichert[anlage].JvzHaben));
                Assert.Equal((0m, 2100m), (berechnet[anlage].JvzSoll, berechnet[anlage].JvzHaben));
                Assert.Equal((2100m, 0m), (gespeichert[afaKonto].JvzSoll, gespeichert[afaKonto].JvzHaben));
                Assert.Equal((2100m, 0m), (berechnet[afaKonto].JvzSoll, berechnet[afaKonto].JvzHaben));
            }
        }

        [Fact]
        public void TheAssetHistoryPrintsTheYearsAfaByItsOwnKindAndOrigin()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var (_, _, mandant, wg, _, _, _) = CreateAsset(pool);
                pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);

                var history = pool.GetManager<AfaWirtschaftsgutManager>().LoadHistory(wg.Id, mandant);
                var printer = new AfaVerlaufWirtschaftsgutPrinter("W:", mandant);
                // the page header names the installation's licence holder, which is refused here (no installation drive, no
                // native licence library); the body is built behind it as CreatePrintDocument builds it
                Assert.ThrowsAny<Exception>(() => printer.CreatePrintDocument(history));
                var doc = new C1PrintDocument();
                typeof(AfaVerlaufWirtschaftsgutPrinter).GetMethod("CreateVerlaufsDruck", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(printer, new object[] { doc, history });

                // the commercial bookings: the acquisition, then the year's AfA of the run with its origin (commercial balance)
                var hb = doc.Body.Children.OfType<RenderTable>().Single(t => (t.Cells[0, 0].RenderObject as RenderText)?.Text == "Buchungen Handelsrecht");
                var zeilen = Enumerable.Range(2, hb.Rows.Count - 2).Select(r => (hb.Cells[r, 6].Text, hb.Cells[r, 7].Text, hb.Cells[r, 8].Text)).ToList();
                Assert.Contains(("Handelsbilanz", new DateTime(2026, 12, 31).ToShortDateString(), "Abschreibung"), zeilen);
                Assert.Contains(zeilen, z => z.Item3 == "Anschaffung");
            }
        }

        [Fact]
        public void DecliningBalanceRunsYearAfterYearOnTheBookValueThePreviousRunLeft()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // 10 years, 2.5 times the straight-line 10 % capped at 25 %, fiscal years 2026 to 2028
                var hgb = new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 120, Folgejahre = ArtenAfa.Degressiv, Satz = 2.5m, DegAfaMaxProzent = 25m };
                var (_, _, mandant, _, _, _, _) = CreateAsset(pool, hgb, 3);

                // each year's run books before the next one reads its book value
                for (int jahr = 2026; jahr <= 2028; jahr++)
                {
                    mandant.SetAktuellesWirtschafsjahr(new DateTime(jahr, 12, 31));
                    pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(jahr, 12, 31), null, null);
                }

                // 25 % of 12,000 for April to December, then 25 % of 9,750 and of 7,312
                var afa = pool.GetManager<AfaBuchungManager>().LoadList(new long[0]).Values.Where(b => b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung).OrderBy(b => b.Buchungsdatum).ToList();
                Assert.Equal(new[] { 2250m, 2438m, 1828m }, afa.Select(b => b.AfaLaufend));
                Assert.Equal(new[] { 9750m, 7312m, 5484m }, afa.Select(b => b.BuchwertAktuell));
                Assert.Equal(new[] { 2250m, 2438m, 1828m }, pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values.OrderBy(b => b.Belegdatum).Select(b => b.Betrag));
            }
        }

        [Fact]
        public void ASecondRunForTheSameYearReplacesItsPostingInsteadOfAddingOne()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var (_, _, mandant, _, _, _, _) = CreateAsset(pool);

                pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);
                decimal[] r = pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 3, new DateTime(2026, 12, 31), null, null);

                // the run finds the year's AfA by its origin and corrects it, and loads its posting back by type and code:
                // one of each, linked
                Assert.Equal(1800m, r[0]);
                var buchung = Assert.Single(pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values);
                Assert.Equal(1800m, buchung.Betrag);
                var afa = Assert.Single(pool.GetManager<AfaBuchungManager>().LoadList(new long[0]).Values, b => b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung);
                Assert.Equal(1800m, afa.AfaLaufend);
                Assert.Equal(buchung.Id, afa.BilanzBuchungId);
            }
        }

        [Fact]
        public void AFullDisposalInTheTaxViewReachesTheTaxDisposal()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var estg = new AfaBerechnungEStG { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Linear };
                var (_, _, mandant, neu, _, _, _) = CreateAsset(pool, estg: estg);

                // the same disposal as the commercial one, handed in for the tax view: CreateVollabgangSB books it
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                var wg = positionen.FindWirtschaftsgut(neu.Id);
                var abgang = new AfaAccessFibuBuchung { AfaWgBuchungsart = AfaWgBuchungsart.Abgang, BuchungHbSb = BetrachtungBilanz.Steuerbilanz, Datum = new DateTime(2026, 9, 30), NettoBetrag = 9000m, ErfText = "Verkauf Regal" };
                AfaCalculator.BuchenAbschreibung(pool, mandant, positionen, wg, abgang);

                // as in the commercial view: April to August depreciated (5 x 200), the book value of 11,000 left goes out as the rest
                var b = Assert.Single(pool.GetManager<AfaBuchungEStGManager>().LoadList(new long[0]).Values, x => x.AfaBuchungsart == AfaWgBuchungsart.Abgang);
                Assert.Equal(new DateTime(2026, 9, 30), b.Buchungsdatum);
                Assert.Equal(12000m, b.Abgang);
                Assert.Equal(1000m, b.AfaLaufend);
                Assert.Equal(11000m, b.AbgangRestbuchwert);
                Assert.Equal(0m, b.BuchwertAktuell);
                Assert.Equal(9000m, b.AufwandErtrag);
                Assert.Equal(wg.Id, abgang.WgId);
            }
        }

        [Fact]
        public void APartialDisposalInTheTaxViewReachesTheTaxPartialDisposal()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var estg = new AfaBerechnungEStG { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Linear };
                var (_, _, mandant, neu, _, _, _) = CreateAsset(pool, estg: estg);

                // a quarter of the asset (3,000 of the cost) leaves on 30.09.2026, handed in for the tax view as the commercial
                // switch names it: CreateTeilabgangSB books it
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                var wg = positionen.FindWirtschaftsgut(neu.Id);
                var abgang = new AfaAccessFibuBuchung { AfaWgBuchungsart = AfaWgBuchungsart.Teilabgang, BuchungHbSb = BetrachtungBilanz.Steuerbilanz, Datum = new DateTime(2026, 9, 30), KontoBetrag = 3000m, NettoBetrag = 2500m, ErfText = "Teilverkauf Regal" };
                AfaCalculator.BuchenAbschreibung(pool, mandant, positionen, wg, abgang);

                // April to August depreciated on the whole (1,000); a quarter of the cost leaves with its share of the
                // book value (3,000 less a quarter of the 1,000 depreciated), 8,250 stay
                var b = Assert.Single(pool.GetManager<AfaBuchungEStGManager>().LoadList(new long[0]).Values, x => x.AfaBuchungsart == AfaWgBuchungsart.Teilabgang);
                Assert.Equal(3000m, b.Abgang);
                Assert.Equal(9000m, b.AHK);
                Assert.Equal(1000m, b.AfaLaufend);
                Assert.Equal(2750m, b.AbgangRestbuchwert);
                Assert.Equal(8250m, b.BuchwertAktuell);
            }
        }

        [Fact]
        public void TheTaxYearEndRunBooksTheTaxDepreciationOfTheAcquisitionYearAndTheNext()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var estg = new AfaBerechnungEStG { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Linear };
                var (_, _, mandant, neu, _, _, _) = CreateAsset(pool, jahre: 2, estg: estg, anschaffungSb: false);

                // AfaCalculator shows a failed tax posting in a message box: it is traced first, and fails the test here
                var fehler = new FailOnTracedError();
                Trace.Listeners.Add(fehler);
                try
                {
                    // the new asset handed in for the tax view as the bookkeeping hands it in, then each year's tax run
                    var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                    var wg = positionen.FindWirtschaftsgut(neu.Id);
                    AfaCalculator.BuchenAbschreibung(pool, mandant, positionen, wg, new AfaAccessFibuBuchung { AfaWgBuchungsart = AfaWgBuchungsart.AnschaffungOhneAfa, BuchungHbSb = BetrachtungBilanz.Steuerbilanz, Datum = new DateTime(2026, 4, 15), NettoBetrag = 12000m, ErfText = "Regal" });
                    for (int jahr = 2026; jahr <= 2027; jahr++)
                    {
                        mandant.SetAktuellesWirtschafsjahr(new DateTime(jahr, 12, 31));
                        pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 5, new DateTime(jahr, 12, 31), null, null);
                        // a second run for the same year corrects the year's tax depreciation instead of adding one beside it
                        if (jahr == 2026)
                            pool.GetManager<AfaBuchungBilanzManager>().GenerateAbschreibung("W:", mandant, 5, new DateTime(jahr, 12, 31), null, null);
                    }
                }
                finally
                {
                    Trace.Listeners.Remove(fehler);
                }

                // 200 a month: April to December, then the whole next year
                var afa = pool.GetManager<AfaBuchungEStGManager>().LoadList(new long[0]).Values.Where(b => b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung).OrderBy(b => b.Buchungsdatum).ToList();
                Assert.Equal(new[] { 1800m, 2400m }, afa.Select(b => b.AfaLaufend));
                Assert.Equal(new[] { 10200m, 7800m }, afa.Select(b => b.BuchwertAktuell));
            }
        }

        [Fact]
        public void DeletingTheExportFromJulyFinishesAndStoresTheEndOfJuneAsTheLastExportDate()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // a client with no last export date stored yet
                var (stamm, _, mandant, _, _, _, _) = CreateAsset(pool);
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);

                Assert.True(pool.GetManager<AfaBuchungBilanzFibuManager>().RemoveAfaFibu(mandant, positionen, new DateTime(2026, 7, 1), null, null));

                var datum = pool.GetManager<AfaAfaWerteSpeicherManager>().LoadWerteSpeicher(stamm.Id, AfaWerteSpeicherWerteTyp.ExportToFibuLetzteDatum);
                Assert.Equal(new DateTime(2026, 6, 30).ToShortDateString(), datum.WertString);
            }
        }

        [Fact]
        public void MovingTheStartOfDepreciationReversesTheEarlierMonthsOnlyWhenTheReversalCanBeBooked()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var (_, _, mandant, neu, _, anlage, afaKonto) = CreateAsset(pool);
                // the direct AfA of April and May (200 each) in the commercial and in the tax view
                var hbMgr = pool.GetManager<AfaBuchungManager>();
                var sbMgr = pool.GetManager<AfaBuchungEStGManager>();
                foreach (var monatsende in new[] { new DateTime(2026, 4, 30), new DateTime(2026, 5, 31) })
                {
                    hbMgr.InsertNew(new AfaBuchung { WirtschaftsgutId = neu.Id, AfaBuchungsart = AfaWgBuchungsart.AfaLaufendDirekt, Buchungsherkunft = Buchungsarten.Handelsbilanz, Buchungsdatum = monatsende, AHK = 12000m, AfaLaufend = 200m, AfaGebucht = 200m });
                    sbMgr.InsertNew(new AfaBuchungEStG { WirtschaftsgutId = neu.Id, AfaBuchungsart = AfaWgBuchungsart.ABSCHREIBUNG_DIREKT, Buchungsherkunft = Buchungsarten.Manuell, Buchungsdatum = monatsende, AHK = 12000m, AfaLaufend = 200m, AfaGebucht = 200m });
                }

                // the start of depreciation moves to June while the client has no account for running AfA set: no
                // reversal can be calculated, so both views keep the two months
                mandant.KZLaufendeAfAId = 0;
                var positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                var wg = positionen.FindWirtschaftsgut(neu.Id);
                wg.BeginnAbschreibung = new DateTime(2026, 6, 15);
                pool.GetManager<AfaBuchungBilanzFibuManager>().HandleAbgeschriebenesWgBeginnAfaChangedHb(positionen, wg, positionen.Konten.Single());
                pool.GetManager<AfaBuchungBilanzFibuManager>().HandleAbgeschriebenesWgBeginnAfaChangedSb(positionen, wg, positionen.Konten.Single());

                Assert.Equal(2, hbMgr.LoadList(new long[0]).Values.Count(b => b.AfaBuchungsart == AfaWgBuchungsart.AfaLaufendDirekt && !b.Geloescht));
                Assert.Equal(2, sbMgr.LoadList(new long[0]).Values.Count(b => b.AfaBuchungsart == AfaWgBuchungsart.ABSCHREIBUNG_DIREKT && !b.Geloescht));
                Assert.Empty(pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values.Where(b => !b.Geloescht));

                // with the account set, each month is reversed on the asset account against the AfA account (the commercial
                // view at the end of the new start month, the tax view in the month itself) and leaves the asset
                mandant.KZLaufendeAfAId = afaKonto;
                positionen = pool.GetManager<AfaPositionenManager>().GetPositionen(mandant, GliederungsdatenEnum.Wirtschaftsgut);
                wg = positionen.FindWirtschaftsgut(neu.Id);
                wg.BeginnAbschreibung = new DateTime(2026, 6, 15);
                pool.GetManager<AfaBuchungBilanzFibuManager>().HandleAbgeschriebenesWgBeginnAfaChangedHb(positionen, wg, positionen.Konten.Single());
                pool.GetManager<AfaBuchungBilanzFibuManager>().HandleAbgeschriebenesWgBeginnAfaChangedSb(positionen, wg, positionen.Konten.Single());

                Assert.DoesNotContain(hbMgr.LoadList(new long[0]).Values, b => b.AfaBuchungsart == AfaWgBuchungsart.AfaLaufendDirekt && !b.Geloescht);
                Assert.DoesNotContain(sbMgr.LoadList(new long[0]).Values, b => b.AfaBuchungsart == AfaWgBuchungsart.ABSCHREIBUNG_DIREKT && !b.Geloescht);
                var storno = pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]).Values.Where(b => !b.Geloescht).ToList();
                Assert.All(storno, b => Assert.Equal((-200m, anlage, afaKonto), (b.Betrag, b.KontoId, b.GKontoId)));
                Assert.Equal(new[] { new DateTime(2026, 4, 30), new DateTime(2026, 5, 31), new DateTime(2026, 6, 30), new DateTime(2026, 6, 30) }, storno.Select(b => b.Belegdatum).OrderBy(d => d));
            }
        }

        private sealed class FailOnTracedError : TraceListener
        {
            public override void Write(string message) { }

            public override void WriteLine(string message) { }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            {
                if (eventType == TraceEventType.Error)
                    throw new InvalidOperationException(message);
            }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
            {
                TraceEvent(eventCache, source, eventType, id, args == null ? format : string.Format(format, args));
            }
        }

        // the client with fiscal years from 2026 and one asset bought on 15.04.2026 for 12,000, by default linear over
        // 60 months (HGB); with estg the same kind also holds the tax calculation, and the asset its tax acquisition
        internal static (DrariRia.Mandant, DrariRia.Wirtschaftsjahr, AfaMandant, AfaWirtschaftsgut, Steuerschluessel, long, long) CreateAsset(ManagerPool pool, AfaBerechnungHGB hgb = null, int jahre = 1, AfaBerechnungEStG estg = null, bool anschaffungSb = true, bool verlustkontoNurImArchiv = false, bool bilmog = false)
        {
            CreateTables(pool);
            // tax key 99 of the program's own archive, with its data since 2000
            var sts99 = new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Vallalia };
            sts99.AddDaten(new DateTime(2000, 1, 1));
            pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { sts99 });

            // the client with fiscal year 2026 and its accounts: asset 0490, depreciation 4830, special AfA 4850,
            // AHK reduction 4860, book loss on disposals 2310, a second asset account 0480
            var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
            pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
            var wjs = Enumerable.Range(2026, jahre).Select(j => new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(j, 1, 1), Endedatum = new DateTime(j, 12, 31), Status = WirtschaftsjahrStatus.Aktuell }).ToList();
            var wj = wjs[0];
            var stamm = new DrariRia.Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new DrariRia.JuristischePerson() };
            wjs.ForEach(stamm.Wirtschaftsjahre.Add);
            stamm.WirtschaftsjahreLoaded = true;
            pool.GetManager<DrariRia.MandantManager>().SaveMandant(stamm);
            pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "0490", "4830", "4850", "4860", "2310" }.Take(verlustkontoNurImArchiv ? 4 : 5).Concat(new[] { "0480" }).Select(n => Archivkonto(plan, n)).ToArray());
            pool.GetManager<SachkontenManager>().ImportSachkontenMandant(stamm.Id);
            if (verlustkontoNurImArchiv)
            {
                // the loss account only in the archive: the product's, and its copy in the office's, as an update links it
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { Archivkonto(plan, "2310") });
                pool.GetManager<SachkontenManager>().ImportSachkontenKanzlei();
            }

            var mandant = new AfaMandant { Id = stamm.Id };
            wjs.ForEach(w => mandant.AddAfaZeitraum(new AfaZeitraum(w, false, bilmog, false, false, false), false));
            mandant.SetAktuellesWirtschafsjahr(new DateTime(2026, 12, 31));
            pool.GetManager<AfaMandantManager>().LoadMandantenSachkonten(mandant);
            long anlage = KontoId(mandant, "0490"), afaKonto = KontoId(mandant, "4830");
            mandant.KZLaufendeAfAId = afaKonto;
            mandant.KZSonderafaId = KontoId(mandant, "4850");
            mandant.KZAhkMinderungOhneKfzId = KontoId(mandant, "4860");

            // linear over 60 months (HGB), time-proportional in the first year
            DateTime von = new DateTime(2000, 1, 1), bis = new DateTime(2099, 12, 31);
            hgb = hgb ?? new AfaBerechnungHGB { ErstesJahr = AfaErstesJahr.Zeitanteilig, Abschreibungsdauer = 60, Folgejahre = ArtenAfa.Linear };
            pool.GetManager<AfaBerechnungHGBManager>().InsertNew(hgb);
            if (estg != null)
                pool.GetManager<AfaBerechnungEStGManager>().InsertNew(estg);
            var gueltigkeit = new AfaArtGueltigkeit { AfaArtGueltigVon = von, AfaArtGueltigBis = bis, BerechnungHGB = hgb, BerechnungEStG = estg };
            pool.GetManager<AfaArtGueltigkeitManager>().InsertNew(gueltigkeit);
            var art = new AfaArt { Bezeichnung = "linear" };
            pool.GetManager<AfaArtManager>().InsertNew(art);
            pool.GetManager<AfaArtManager>().AddGueltigkeiten(von, bis, art.Id, gueltigkeit.Id);
            var gesetz = new AfaGesetz { Paragraph = "§ 253 HGB" };
            pool.GetManager<AfaGesetzManager>().InsertNew(gesetz);
            pool.GetManager<AfaGesetzManager>().AddGesetzAfaArten(von, bis, gesetz.Id, art.Id);

            // one asset bought on 15.04.2026 for 12,000 on account 0490
            var pos = new AfaWgPosition { MandantId = stamm.Id, MandId = stamm.Id, Bezeichnung = "BGA", PositionsTyp = AfaPositionsTyp.Immateriell };
            pool.GetManager<AfaPositionenManager>().InsertNew(pos);
            var konto = new AfaWgKonto { Kontonummer = 490, SachkontoId = anlage };
            pool.GetManager<WgKontoManager>().InsertNew(konto);
            pool.GetManager<AfaPositionenManager>().AddWgKonten(von, bis, pos.Id, konto.Id);
            var wg = new AfaWirtschaftsgut { AfaArtHGBId = art.Id, ErinnerungswertHGB = AfaErinnerungswert.man1Eur, Nummer = 1, Bezeichnung = "Regal", AfaMonateHGB = hgb.Abschreibungsdauer, BeginnAbschreibung = new DateTime(2026, 4, 15), Anschaffungsdatum = new DateTime(2026, 4, 15) };
            if (estg != null)
            {
                // the same kind in the tax view (EStG)
                wg.AfaArtId = art.Id;
                wg.AfaMonate = estg.Abschreibungsdauer;
                wg.Erinnerungswert = AfaErinnerungswert.man1Eur;
            }
            pool.GetManager<AfaWirtschaftsgutManager>().InsertNew(wg);
            pool.GetManager<WgKontoManager>().AddWgListe(von, bis, konto.Id, wg.Id);
            if (estg != null && anschaffungSb)
                pool.GetManager<AfaBuchungEStGManager>().InsertNew(new AfaBuchungEStG { WirtschaftsgutId = wg.Id, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = new DateTime(2026, 4, 15), AHK = 12000m, AHKUrspruenglich = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = estg.Abschreibungsdauer, ZeitraumEst = 2026 });
            pool.GetManager<AfaBuchungManager>().InsertNew(new AfaBuchung { WirtschaftsgutId = wg.Id, AfaBuchungsart = AfaWgBuchungsart.Anschaffung, Buchungsdatum = new DateTime(2026, 4, 15), AHK = 12000m, AHKUrspruenglich = 12000m, BuchwertAktuell = 12000m, MonateRestnutzung = hgb.Abschreibungsdauer });
            return (stamm, wj, mandant, wg, sts99, anlage, afaKonto);
        }

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = nummer == "2310" ? Kontenfunktionen.AbgangBuchVerlust : Kontenfunktionen.Undefiniert };
            konto.SetKontonummer(plan, nummer);
            konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = nummer;
            return konto;
        }

        private static long KontoId(AfaMandant mandant, string nummer) => mandant.Sachkonten.Single(k => k.Nummer == nummer).Id;

        // tables that the loaders read with their own SQL (a manager creates its table on first use)
        internal static void CreateTables(ManagerPool pool)
        {
            pool.GetManager<WgFoerdermittelManager>().LoadList(new long[0]);
            pool.GetManager<AfaGesetzManager>().LoadList(new long[0]);
            pool.GetManager<AfaAfaWirtschaftsgutIabManager>().LoadList(new long[0]);
            pool.GetManager<AfaWgFremdkapitalzinsenManager>().LoadList(new long[0]);
            pool.GetManager<BuchungBilanzBaseManager>().LoadList(new long[0]);
            pool.GetManager<WgPositionAfaArtManager>().LoadList(new long[0]);
            pool.GetManager<WgDokumentManager>().LoadList(new long[0]);
            pool.GetManager<WgEstBereichManager>().LoadList(new long[0]);
            pool.GetManager<WgFoerdermittelDatenManager>().LoadList(new long[0]);
            pool.GetManager<WgGebDatenManager>().LoadList(new long[0]);
            pool.GetManager<WgGrStueckDatenManager>().LoadList(new long[0]);
            pool.GetManager<WgKfzDatenManager>().LoadList(new long[0]);
            pool.GetManager<AfaArtErlaubteSAfaManager>().LoadList(new long[0]);
            pool.GetManager<AfaBerechnungEStGManager>().LoadList(new long[0]);
            pool.GetManager<AfaBerechnungZyklusManager>().LoadList(new long[0]);
            pool.GetManager<AfaBuchEStGErfassungManager>().LoadList(new long[0]);
            pool.GetManager<AfaBuchErfassungManager>().LoadList(new long[0]);
            pool.GetManager<AfaBuchungAkhMinderungManager>().LoadList(new long[0]);
            pool.GetManager<AfaBuchungEStGManager>().LoadList(new long[0]);
            pool.GetManager<AfaIabBuchungManager>().LoadList(new long[0]);
            pool.GetManager<AfaIabManager>().LoadList(new long[0]);
            pool.GetManager<AfaLogManager>().LoadList(new long[0]);
            pool.GetManager<AfaStandortManager>().LoadList(new long[0]);
            pool.GetManager<AfaWerteSpeicherManager>().LoadList(new long[0]);
            pool.GetManager<WirtschaftsgutChangesManager>().LoadList(new long[0]);
            pool.GetManager<BuchungBilanzZusatzBetrManager>().LoadList(new long[0]);
            pool.GetManager<KontenAbstimmungManager>().LoadList(new long[0]);
            pool.GetManager<BuchungBilanzDokumentManager>().LoadList(new long[0]);
            pool.GetManager<Vallalia.Kanzlei.DokumentManager>().LoadList(new long[0]);
            pool.GetManager<BuchungMultiBaseManager>().LoadList(new long[0]);
            pool.GetManager<GliederungKontoKommentarManager>().LoadList(new long[0]);
            pool.GetManager<UStVAMinderungenManager>().LoadList(new long[0]);
            pool.GetManager<UStVAKorrekturenManager>().LoadList(new long[0]);
            pool.GetManager<UStVASecondBuchungManager>().LoadList(new long[0]);
            pool.GetManager<UStVASecondMeldungBuchungManager>().LoadList(new long[0]);
            pool.GetManager<UStVASecondMeldungManager>().LoadList(new long[0]);
            pool.GetManager<BuchungSondermeldungOSSManager>().LoadList(new long[0]);
            DateTime v0 = default, b0 = default;
            pool.GetManager<KostenstellenBuchungManager>().LoadDatumMinMax(0, 0, ref v0, ref b0);
        }

        public void Dispose()
        {
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
