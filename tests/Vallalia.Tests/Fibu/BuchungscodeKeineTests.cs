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
    /// A plain posting (its code never set, as the booking mask makes it) on a new, empty PostgreSQL database
    /// (VALLALIA_TEST_PG; without it the test does nothing): 089's accrual generator, as 088 ExternBuchungManager joins
    /// it, defers the input tax of a service of 20.03. invoiced on 06.04.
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

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // a balance-sheet client taxed on agreed charges, the new VAT return active
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2024, 1, 1), Endedatum = new DateTime(2024, 12, 31), Status = WirtschaftsjahrStatus.Aktuell,
                    Versteuerungsart = Versteuerungsart.Soll, Gewinnermittlung = RechtsformGewinnermittlung.Para4Abs1 };
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                pool.GetManager<MandantFibuAktivManager>().InsertNew(new MandantFibuAktiv { MandantId = mandant.Id, WirtschaftsjahrNiedrigstId = wj.Id });
                pool.GetManager<UStVASecondManager>().Save(new UStVASecond { MandantId = mandant.Id, AbJahr = 2024, UStVASecondIsActive = true });

                Sachkonto[] archiv = { Archivkonto(plan, "1576", Kontenfunktionen.Undefiniert), Archivkonto(plan, "1600", Kontenfunktionen.Undefiniert),
                    Archivkonto(plan, "1778", Kontenfunktionen.UStAbgrenzung), Archivkonto(plan, "4930", Kontenfunktionen.Undefiniert) };
                var sachkonten = pool.GetManager<SachkontenManager>();
                sachkonten.SaveSachkonten(archiv);
                sachkonten.ImportSachkontenMandant(mandant.Id);
                Sachkonten konten = sachkonten.LoadSachkontenMandant(mandant.Id);
                var kreditor = new Kreditor { Nummer = "70000", MandantId = mandant.Id };
                kreditor.AddDaten(new DateTime(2024, 1, 1)).SammelKontoId = konten.Single(k => k.Nummer == "1600").Id;
                pool.GetManager<PersonenkontenManager>().SavePersonenkonto(kreditor);

                // input tax 19 % onto 1576 (the first commit's input-tax area), and the tax block 99
                var vorsteuer = new Steuerschluessel { Nummer = 9, ArchivKz = ArchivKennzeichnen.Kanzlei };
                Steuerschluesseldaten daten = vorsteuer.AddDaten(new DateTime(2020, 1, 1));
                daten.Steuerbereich = Steuerbereiche.VST;
                daten.Steuersatz = 19m;
                daten.KontoFaellig = archiv[0];
                var sperre = new Steuerschluessel { Nummer = 99, ArchivKz = ArchivKennzeichnen.Kanzlei };
                sperre.AddDaten(new DateTime(2020, 1, 1)).Steuerbereich = Steuerbereiche.Steuersperre;
                pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(new[] { vorsteuer, sperre });

                // the supplier's invoice of 119 for a service of 20.03., received 06.04.
                var buchung = new BuchungBilanz
                {
                    MandantId = mandant.Id, WirtschaftsjahrId = wj.Id, Wirtschaftsjahr = wj, Belegdatum = new DateTime(2024, 4, 6), Betrag = 119m,
                    SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung, BetragTyp = BuchungswertKennzeichen.JVZ,
                    KontoId = konten.Single(k => k.Nummer == "4930").Id, GKontoId = kreditor.Id,
                    Leistungsdatum = new DateTime(2024, 3, 20), Rechnungseingang = new DateTime(2024, 4, 6),
                    Steuerschluessel = pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(ArchivKennzeichnen.Kanzlei)[9],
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

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer, Kontenfunktionen funktion)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = funktion };
            konto.SetKontonummer(plan, nummer);
            konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = nummer;
            return konto;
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
