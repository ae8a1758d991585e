using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Steuerabgrenzungen;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// 088's posting calculation and 089's accrual generator, as 088 ExternBuchungManager joins it, on a new, empty
    /// PostgreSQL database (VALLALIA_TEST_PG; without it the tests do nothing): the client's accounts copied from the
    /// archive (033 SachkontenManager.CopyKonten), the tax keys as 098 KontenImporter.SaveSteuerschluessel stores them
    /// (archive mark Vallalia): 3 output tax 19 % onto 1776, 9 input tax 19 % onto 1576, 99 the tax block.
    /// </summary>
    public sealed class BuchungscodeKeineTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_codes_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BuchungscodeKeineTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void APlainInputTaxPostingGetsItsAccrualPostings()
        {
            if (adminConnectionString == null)
                return;

            using (var pool = Pool())
            {
                Kontenplan plan = Archiv(pool);
                var (mandant, wj, konten) = Mandant(pool, plan, 1001, Versteuerungsart.Soll);
                var kreditor = new Kreditor { Nummer = "70000", MandantId = mandant.Id };
                kreditor.AddDaten(new DateTime(2024, 1, 1)).SammelKontoId = konten.Single(k => k.Nummer == "1600").Id;
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(kreditor);

                // the supplier's invoice of 119 for a service of 20.03., received 06.04.
                var buchung = new BuchungBilanz
                {
                    MandantId = mandant.Id, WirtschaftsjahrId = wj.Id, Wirtschaftsjahr = wj, Belegdatum = new DateTime(2024, 4, 6), Betrag = 119m,
                    SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                    KontoId = konten.Single(k => k.Nummer == "4930").Id, GKontoId = kreditor.Id,
                    Leistungsdatum = new DateTime(2024, 3, 20), Rechnungseingang = new DateTime(2024, 4, 6),
                    Steuerschluessel = pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(ArchivKennzeichnen.Vallalia)[9],
                };
                var manager = pool.GetManager<BuchungBilanzManager>();
                Assert.Empty(manager.Validate(buchung, buchung.Belegdatum));

                using (var generator = new AbgrGeneratorInternal(manager))
                {
                    generator.DoAbgrenzungsbuchungen(new[] { (buchung, false) }, out _, out Dictionary<BuchungBilanzBase, List<BuchungBilanz>> speichern, out Dictionary<BuchungBilanzBase, string> errors);

                    Assert.Empty(errors);
                    // the tax leaves the service's month and comes back in the month of receipt
                    BuchungBilanz[] abgrenzung = Assert.Single(speichern).Value.OrderBy(b => b.Belegdatum).ToArray();
                    Assert.Equal(new[] { Buchungscodes.SteuerabgrenzungAusbuchung, Buchungscodes.SteuerabgrenzungEinbuchung }, abgrenzung.Select(b => b.Buchungscode).ToArray());
                    Assert.Equal(new[] { new DateTime(2024, 3, 20), new DateTime(2024, 4, 6) }, abgrenzung.Select(b => b.Belegdatum).ToArray());
                    Assert.All(abgrenzung, b => Assert.Equal(19m, b.Betrag));
                }
            }
        }

        [Fact]
        public void AYearChangingToCashTaxationTakesAServiceDateBeforeItsSwitchDate()
        {
            if (adminConnectionString == null)
                return;

            using (var pool = Pool())
            {
                Kontenplan plan = Archiv(pool);
                var (mandant, wj, konten) = Mandant(pool, plan, 1001, Versteuerungsart.SollIst);
                wj.VersteuerungAb = new DateTime(2024, 7, 1);
                var kreditor = new Kreditor { Nummer = "70000", MandantId = mandant.Id };
                kreditor.AddDaten(new DateTime(2024, 1, 1)).SammelKontoId = konten.Single(k => k.Nummer == "1600").Id;
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(kreditor);

                // the supplier's invoice of 06.04. for a service of 20.03., before the switch on 01.07.
                BuchungBilanz buchung = Buchung(pool, mandant.Id, wj, konten, "4930", null, 119m, 9);
                (buchung.GKontoId, buchung.Leistungsdatum) = (kreditor.Id, new DateTime(2024, 3, 20));

                Assert.Empty(pool.GetManager<BuchungBilanzManager>().Validate(buchung, buchung.Belegdatum));
            }
        }

        [Fact]
        public void AnEnteredKeyGivesWayToTheTaxBlockForATaxExemptClientAndBetweenAccountsOfTheSameAutomaticKey()
        {
            if (adminConnectionString == null)
                return;

            using (var pool = Pool())
            {
                Kontenplan plan = Archiv(pool);
                var manager = pool.GetManager<BuchungBilanzManager>();
                var infos = new List<string>();
                manager.BerechnungInfo += (sender, e) => infos.Add(e.InfoText);
                // a plain client's input tax; two accounts with automatic key 3; a tax-exempt client
                int nummer = 1001;
                foreach (var (art, konto, gkonto, steuer, sts) in new[] { (Versteuerungsart.Soll, "4930", "1200", (decimal?)19m, 9),
                    (Versteuerungsart.Soll, "8400", "8401", null, 99), (Versteuerungsart.frei, "4930", "1200", null, 99) })
                {
                    infos.Clear();
                    var (mandant, wj, konten) = Mandant(pool, plan, nummer++, art);
                    BuchungBilanz buchung = Buchung(pool, mandant.Id, wj, konten, konto, gkonto, 119m, 9);
                    Assert.Equal(BuchungBilanzManager.BerechnungResults.None, manager.Berechnung(buchung, buchung.Belegdatum));
                    Assert.Equal((steuer, sts), (buchung.ZusatzBetraege[BuchungBilZusatzBetraege.Steuer]?.Betrag, buchung.Steuerschluessel?.Nummer));
                    Assert.Equal(sts == 99, infos.Contains("Der eingegebene Steuerschlüssel wird durch eine Steuersperre ersetzt."));
                }
            }
        }

        [Fact]
        public void ACustomersPaymentWithDiscountPostsTheDiscountAndItsTaxCorrection()
        {
            if (adminConnectionString == null)
                return;

            using (var pool = Pool())
            {
                Kontenplan plan = Archiv(pool);
                var (mandant, wj, konten) = Mandant(pool, plan, 1001, Versteuerungsart.Soll);
                var debitor = new Debitor { Nummer = "10000", MandantId = mandant.Id };
                debitor.AddDaten(new DateTime(2024, 1, 1)).SammelKontoId = konten.Single(k => k.Nummer == "1400").Id;
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(debitor);

                // 1200 an 10000 of 98,00 with 2,00 discount as the mask enters it: amount, discount account 8736, key 3
                BuchungBilanz buchung = Buchung(pool, mandant.Id, wj, konten, "1200", null, 98m, 0);
                buchung.GKontoId = debitor.Id;
                BuchungBilanzZusatzBetr skonto = buchung.ZusatzBetraege.GetOrCreateZusatz(BuchungBilZusatzBetraege.SkontoRichtig);
                (skonto.Betrag, skonto.KontoId, skonto.SteuerschluesselId) = (2m, konten.Single(k => k.Nummer == "8736").Id, pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(ArchivKennzeichnen.Vallalia)[3].Id);
                var manager = pool.GetManager<BuchungBilanzManager>();

                Assert.Equal(BuchungBilanzManager.BerechnungResults.None, manager.Berechnung(buchung, buchung.Belegdatum));
                Assert.Equal(BuchungBilanzManager.BerechnungResults.None, manager.Berechnung(buchung, buchung.Belegdatum));
                var zeilen = BuchungBilanzSeperated.CreateFrom(buchung, false);
                decimal Saldo(string nummer) => zeilen.Where(z => z.KontoId == konten.Single(k => k.Nummer == nummer).Id).Sum(z => z.SollHaben == SollHabenKennzeichen.Soll ? z.Betrag : -z.Betrag);
                Assert.Equal((98m, 1.68m, 0.32m, -100m), (Saldo("1200"), Saldo("8736"), Saldo("1776"), zeilen.Where(z => z.KontoId == debitor.Id).Sum(z => z.SollHaben == SollHabenKennzeichen.Soll ? z.Betrag : -z.Betrag)));
            }
        }

        [Fact]
        public void AnAccountsNetAndInputTaxTransfersArePosted()
        {
            if (adminConnectionString == null)
                return;

            using (var pool = Pool())
            {
                Kontenplan plan = Archiv(pool);
                var (mandant, wj, konten) = Mandant(pool, plan, 1001, Versteuerungsart.Soll);
                var manager = pool.GetManager<BuchungBilanzManager>();
                // 4940 transfers half of the net amount onto 4945, 4950 half of the input tax
                foreach (var (konto, umbuchung) in new[] { ("4940", 50m), ("4950", 9.5m) })
                {
                    BuchungBilanz buchung = Buchung(pool, mandant.Id, wj, konten, konto, "1200", 119m, 9);
                    Assert.Equal(BuchungBilanzManager.BerechnungResults.None, manager.Berechnung(buchung, buchung.Belegdatum));
                    var zeilen = BuchungBilanzSeperated.CreateFrom(buchung, false);
                    Assert.Equal(umbuchung, zeilen.Where(z => z.KontoId == konten.Single(k => k.Nummer == "4945").Id).Sum(z => z.SollHaben == SollHabenKennzeichen.Soll ? z.Betrag : -z.Betrag));
                }
            }
        }

        private ManagerPool Pool()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new ManagerPool("W:", new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database));
        }

        /// <summary>The archive's accounts, and the keys with their accounts set as 098 sets them; 8400 and 8401 carry key 3, 4940 and 4950 a transfer of 50 % onto 4945.</summary>
        private static Kontenplan Archiv(ManagerPool pool)
        {
            var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
            pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
            Sachkonto[] archiv = new[] { "1200", "1400", "1576", "1600", "1776", "1778", "4930", "4940", "4945", "4950", "8400", "8401", "8736" }.Select(nummer =>
            {
                var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia,
                    Funktion = nummer == "1200" ? Kontenfunktionen.Bank : nummer == "1778" ? Kontenfunktionen.VStAbgrenzung : Kontenfunktionen.Undefiniert };
                konto.SetKontonummer(plan, nummer);
                konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = nummer;
                return konto;
            }).ToArray();
            var sachkonten = pool.GetManager<SachkontenManager>();
            sachkonten.SaveSachkonten(archiv);
            Sachkonto Konto(string nummer) => archiv.Single(k => k.Nummer == nummer);

            Steuerschluessel Schluessel(int nummer, Steuerbereiche bereich, string konto)
            {
                var sts = new Steuerschluessel { Nummer = (short)nummer, ArchivKz = ArchivKennzeichnen.Vallalia };
                Steuerschluesseldaten daten = sts.AddDaten(new DateTime(2020, 1, 1));
                (daten.Steuerbereich, daten.Steuersatz) = (bereich, konto == null ? 0m : 19m);
                daten.KontoFaellig = konto == null ? null : Konto(konto);
                return sts;
            }
            Steuerschluessel ust = Schluessel(3, Steuerbereiche.UST, "1776");
            pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { ust, Schluessel(9, Steuerbereiche.VST, "1576"), Schluessel(99, Steuerbereiche.Steuersperre, null) });

            foreach (string nummer in new[] { "8400", "8401" })
                Konto(nummer).Daten.Single().SteuerschluesselId = ust.Id;
            foreach (var (nummer, typ) in new[] { ("4940", SachkontoUmbKontotyp.Netto), ("4950", SachkontoUmbKontotyp.Vorsteuer) })
                (Konto(nummer).Daten.Single().UmbKontoId, Konto(nummer).Daten.Single().UmbKontoTyp, Konto(nummer).Daten.Single().UmbKontoProzent) = (Konto("4945").Id, typ, 50m);
            sachkonten.SaveSachkonten(archiv);
            return plan;
        }

        /// <summary>A balance-sheet client with its fiscal year 2024 taxed as given, the new VAT return active, and the archive's accounts.</summary>
        private static (Mandant, Wirtschaftsjahr, Sachkonten) Mandant(ManagerPool pool, Kontenplan plan, int nummer, Versteuerungsart art)
        {
            var wj = new Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31), Status = WirtschaftsjahrStatus.Aktuell,
                Versteuerungsart = art, Gewinnermittlung = RechtsformGewinnermittlung.Para4Abs1 };
            var mandant = new Mandant { Nummer = nummer, Bezeichnung = "Müller GmbH", Person = new JuristischePerson() };
            mandant.Wirtschaftsjahre.Add(wj);
            mandant.WirtschaftsjahreLoaded = true;
            pool.GetManager<MandantManager>().SaveMandant(mandant);
            pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = mandant.Id, WirtschaftsjahrNiedrigstId = wj.Id });
            pool.GetManager<UStVASecondManager>().Save(new UStVASecond { MandantId = mandant.Id, AbJahr = 2024, UStVASecondIsActive = true });
            pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
            return (mandant, wj, pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Id));
        }

        private static BuchungBilanz Buchung(ManagerPool pool, long mandantId, Wirtschaftsjahr wj, Sachkonten konten, string konto, string gkonto, decimal betrag, int sts) => new BuchungBilanz
        {
            MandantId = mandantId, WirtschaftsjahrId = wj.Id, Wirtschaftsjahr = wj, Belegdatum = new DateTime(2024, 4, 6), Betrag = betrag,
            SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
            KontoId = konten.Single(k => k.Nummer == konto).Id, GKontoId = gkonto == null ? 0 : konten.Single(k => k.Nummer == gkonto).Id,
            SteuerschluesselId = sts == 0 ? 0 : pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(ArchivKennzeichnen.Vallalia)[sts].Id,
        };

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
