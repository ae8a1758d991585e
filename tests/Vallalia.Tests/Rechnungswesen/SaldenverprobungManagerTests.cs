using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// A client's balance check at a cutoff date through SaldenverprobungManager, against the PostgreSQL server that
    /// VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class SaldenverprobungManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_sv_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public SaldenverprobungManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheGeneralLedgerBalancesToZeroAndTheCashAccountKeepsItsSaldo()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var wj = new Wirtschaftsjahr { Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH", Person = new JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);

                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { Archivkonto(plan, "1000", Kontenfunktionen.Kasse), Archivkonto(plan, "1200", Kontenfunktionen.Bank) });
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id);
                var konten = pool.GetManager<SachkontenManager>().LoadSachkontenSimpleMandant(mandant.Id, 3, wj.Endedatum, System.Threading.CancellationToken.None).Values.ToList();
                long kasse = konten.Single(k => k.DisplayNummer == "1000").Id, bank = konten.Single(k => k.DisplayNummer == "1200").Id;
                pool.GetManager<BuchungBilanzZusatzBetrManager>().LoadList(new long[0]);
                DateTime von = default, bis = default;
                pool.GetManager<KostenstellenBuchungManager>().LoadDatumMinMax(0, 0, ref von, ref bis);
                pool.GetManager<BuchungBilanzManager>().Save(new BuchungBilanz
                {
                    MandantId = mandant.Id, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2026, 3, 2), Betrag = 100m,
                    SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung,
                    BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = kasse, GKontoId = bank,
                });

                using (var manager = new SaldenverprobungManager(pool))
                {
                    // a cutoff in mid-month sums the postings themselves
                    var sv = manager.CreateVerprobung(mandant.Id, BuchungBilanzTypen.Finanzbuchhaltung, new DateTime(2026, 3, 15), false);
                    manager.CalculateVerprobung(sv, new[] { SaldenverprobungManager.LoadingTypes.SaldenSachkonten, SaldenverprobungManager.LoadingTypes.SaldenSachkontenKasse }, false);

                    Assert.Empty(sv.ErrorsLoadingCalculation);
                    Assert.Equal(0m, sv.SaldenSachkonten);
                    Assert.Equal(100m, sv.SaldenSachkontenKasse);
                }
            }
        }

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer, Kontenfunktionen funktion)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = funktion };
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
