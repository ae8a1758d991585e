using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    /// <summary>
    /// An evaluation over bookings: 087's GliederungCalculator (as 078's Baustein and GegenstandswerteBilanzManager use it)
    /// sums the postings of the accounts assigned to an outline position, against the PostgreSQL server that
    /// VALLALIA_TEST_PG names (a database of its own; without the variable the test does nothing).
    /// </summary>
    public sealed class GliederungCalculatorTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_glc_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public GliederungCalculatorTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void APositionSumsThePostingsOfItsAccountsInThePeriod()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // the client with fiscal year 2026 and the accounts rent 4210, heating 4230 and bank 1200
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new DrariRia.Wirtschaftsjahr { KontenplanId = plan.Id, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var mandant = new DrariRia.Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new DrariRia.JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<DrariRia.MandantManager>().SaveMandant(mandant);
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "4210", "4230", "1200" }.Select(n => Archivkonto(plan, n)).ToArray());
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
                Sachkonten konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Id);
                Sachkonto miete = konten.Single(k => k.Nummer == "4210"), heizung = konten.Single(k => k.Nummer == "4230"), bank = konten.Single(k => k.Nummer == "1200");

                // two balance postings in February and one in March, each against the bank; saving them computes the account values
                var buchungen = new[] { (miete, 1000m, new DateTime(2026, 2, 10)), (heizung, 250m, new DateTime(2026, 2, 20)), (miete, 999m, new DateTime(2026, 3, 20)) }
                    .Select(b => new BuchungBilanz
                    {
                        MandantId = mandant.Id, WirtschaftsjahrId = wj.Id, Belegdatum = b.Item3, Betrag = b.Item2,
                        SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Bilanz,
                        BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = b.Item1.Id, GKontoId = bank.Id,
                    }).ToArray();
                pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(buchungen, BuchungBilanzManager.CalculationActions.CalcKontenwerte);

                // the outline: in its GuV part one position with both expense accounts assigned
                var gliederung = new Gliederung { Nummer = 20, Bezeichnung = "Bilanz", MandantId = mandant.Id };
                gliederung.AddPosition(10).AddDaten(new DateTime(2026, 1, 1)).Positionstyp = GliederungPositionstyp.BeginnGuV;
                GliederungPosition position = gliederung.AddPosition(100);
                GliederungPositionDaten daten = position.AddDaten(new DateTime(2026, 1, 1));
                daten.Kontenzuordnung = true;
                daten.AddKonto(miete);
                daten.AddKonto(heizung);

                // the balance values from the start of the fiscal year to the end of February
                DateTime stichtag = new DateTime(2026, 2, 28);
                var zeitraum = new GliederungCalculator.CalcZeitraum(wj.Beginndatum, stichtag, KontenwertArt.Bilanz, GliederungCalculator.Kontenwert.SaldoMitEB);
                using (var calc = new GliederungCalculator("W:", gliederung, mandant))
                {
                    calc.Load(zeitraum, pool, stichtag);
                    Assert.Equal(1250m, calc.GetWert(stichtag, zeitraum, position));
                }
            }
        }

        [Fact]
        public void TwoAccountsOfOneArchiveAccountAreLoadedAndSummed()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // the client's rent 4210 taken from the archive, and rent for storage 4211 made from the same archive account
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new DrariRia.Wirtschaftsjahr { KontenplanId = plan.Id, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var mandant = new DrariRia.Mandant { Nummer = 1002, Bezeichnung = "Schmidt KG", Person = new DrariRia.JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<DrariRia.MandantManager>().SaveMandant(mandant);
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "4210", "1200" }.Select(n => Archivkonto(plan, n)).ToArray());
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
                Sachkonten konten = pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Id);
                Sachkonto miete = konten.Single(k => k.Nummer == "4210"), bank = konten.Single(k => k.Nummer == "1200");
                var lager = new Sachkonto { Nummer = "4211", MandantId = mandant.Id, ArchivKontoId = miete.ArchivKontoId };
                lager.SetKontonummer(plan, "4211");
                lager.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = "4211";
                pool.GetManager<SachkontenManager>().SaveSachkonto(lager);

                var buchungen = new[] { (miete, 1000m), (lager, 300m) }
                    .Select(b => new BuchungBilanz
                    {
                        MandantId = mandant.Id, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2026, 2, 10), Betrag = b.Item2,
                        SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Bilanz,
                        BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = b.Item1.Id, GKontoId = bank.Id,
                    }).ToArray();
                pool.GetManager<BuchungBilanzManager>().SaveBuchungBilanz(buchungen, BuchungBilanzManager.CalculationActions.CalcKontenwerte);

                var gliederung = new Gliederung { Nummer = 20, Bezeichnung = "Bilanz", MandantId = mandant.Id };
                gliederung.AddPosition(10).AddDaten(new DateTime(2026, 1, 1)).Positionstyp = GliederungPositionstyp.BeginnGuV;
                GliederungPosition position = gliederung.AddPosition(100);
                GliederungPositionDaten daten = position.AddDaten(new DateTime(2026, 1, 1));
                daten.Kontenzuordnung = true;
                daten.AddKonto(miete);
                daten.AddKonto(lager);

                DateTime stichtag = new DateTime(2026, 2, 28);
                var zeitraum = new GliederungCalculator.CalcZeitraum(wj.Beginndatum, stichtag, KontenwertArt.Bilanz, GliederungCalculator.Kontenwert.SaldoMitEB);
                using (var calc = new GliederungCalculator("W:", gliederung, mandant))
                {
                    calc.Load(zeitraum, pool, stichtag);
                    Assert.Equal(1300m, calc.GetWert(stichtag, zeitraum, position));
                }
            }
        }

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia };
            konto.SetKontonummer(plan, nummer);
            konto.AddDaten(new DateTime(2025, 1, 1)).BezeichnungFibu = nummer;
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
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
