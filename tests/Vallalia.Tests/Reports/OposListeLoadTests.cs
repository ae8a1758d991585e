using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Reports
{
    /// <summary>
    /// The open-item list of the report calculator (025 ReportDataManager.FibuOpos) loads its accounts through 088's
    /// OposZahlungsplanManager.GetZahlungsbelege, against the PostgreSQL server that VALLALIA_TEST_PG names (a database of
    /// its own; without the variable the test does nothing).
    /// </summary>
    public sealed class OposListeLoadTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public OposListeLoadTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void OpenItemsOfTheKeyDateAreLoadedPerAccountAndSettledOnesLeftOut()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var kunde = new Debitor { MandantId = 7, Nummer = "10010", Typ = KontenTypen.Debitor };
                pool.GetManager<PersonenkontenManager>().Save(kunde);
                pool.GetManager<PersonenkontodatenManager>().Save(new Personenkontodaten { KontoId = kunde.Id, GueltigAb = new DateTime(2020, 1, 1), BezeichnungFibu = "Müller GmbH" });

                // invoice 1190, paid 500 before the key date and 690 after it; R-2: invoice 300, paid in full
                AddBeleg(pool, kunde.Id, "R-1", new DateTime(2024, 3, 1), (new DateTime(2024, 3, 1), 1190m, 0m), (new DateTime(2024, 4, 10), 0m, 500m), (new DateTime(2024, 7, 1), 0m, 690m));
                AddBeleg(pool, kunde.Id, "R-2", new DateTime(2024, 2, 1), (new DateTime(2024, 2, 1), 300m, 0m), (new DateTime(2024, 2, 20), 0m, 300m));

                var param = new ZahlungsbelegSearchParameters { KontoTypen = new[] { KontenTypen.Debitor }, Stichtag = new DateTime(2024, 6, 30), LimitResultCount = 0 };
                var konten = pool.GetManager<OposZahlungsplanManager>().GetZahlungsbelege(7, 1, param, true, true);

                OposKonto konto = Assert.Single(konten.Values);
                Assert.Equal("10010", konto.Nummer);
                Assert.Equal("Müller GmbH", konto.Name);
                OposZahlungsbeleg beleg = Assert.Single(konto.Zahlungsbelege);
                Assert.Equal("R-1", beleg.Belegnummer);
                Assert.Equal(690m, beleg.SummeOffen);
                Assert.Equal(2, beleg.OposBuchungen.Count);

                param.PaymentState = OposPaymentState.All;
                konto = pool.GetManager<OposZahlungsplanManager>().GetZahlungsbelege(7, 1, param, true, false).Values.Single();
                Assert.Equal(new[] { "R-1", "R-2" }, konto.Zahlungsbelege.Select(b => b.Belegnummer).OrderBy(n => n));
                Assert.Equal(690m, konto.SummeOffen);
                Assert.Empty(pool.GetManager<OposZahlungsplanManager>().GetZahlungsbelege(8, 1, param, true, false));
            }
        }

        private static void AddBeleg(ManagerPool pool, long kontoId, string nummer, DateTime datum, params (DateTime Datum, decimal Rechnung, decimal Zahlung)[] buchungen)
        {
            var beleg = new OposBeleg { MandantId = 7, KontoId = kontoId, Belegnummer = nummer };
            pool.GetManager<OposBelegManager>().Save(beleg);
            var plan = new OposZahlungsplan { OposBelegId = beleg.Id, Rechnungsdatum = datum, Faelligkeitsdatum = datum.AddDays(30) };
            pool.GetManager<OposZahlungsplanManager>().Save(plan);
            foreach (var b in buchungen)
                pool.GetManager<OposBuchungManager>().Save(new OposBuchung { OposZahlungsplanId = plan.Id, Belegdatum = b.Datum, Rechnungsbetrag = b.Rechnung, Zahlungsbetrag = b.Zahlung });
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
