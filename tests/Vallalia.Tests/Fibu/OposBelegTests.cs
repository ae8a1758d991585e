using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Fibu.OPOS;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// 087's open items of the accounting: the grouping of an account's items by document, the cash discount of a
    /// document, and the open items read from the table OffenePosten of a client database on the PostgreSQL server
    /// that VALLALIA_TEST_PG names (a database of its own; without the variable that test does nothing).
    /// </summary>
    public sealed class OposBelegTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_opos_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public OposBelegTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void DocumentsAreSettledByTheirOwnItemsInWhateverOrderTheyCome()
        {
            // invoice, then the payment of R-1, then the payment of R-2
            var col = new OPOSCollection();
            col.Add(Posten(10000, "R-1", 100m, 0m));
            col.Add(Posten(10000, "R-2", 50m, 0m));
            col.Add(Posten(10000, "R-1", 0m, 100m));
            col.Add(Posten(10000, "R-3", 80m, 0m));
            col.Add(Posten(10000, "R-2", 0m, 50m));

            Assert.Equal(new[] { "R-3" }, col.GetOffene(10000).Select(o => o.Belegnummer));
            Assert.Equal(new[] { "R-1", "R-1", "R-2", "R-2" }, col.GetAusgeglichene(10000).Select(o => o.Belegnummer));
        }

        [Fact]
        public void TheStoredDiscountDeadlineGivesTheDiscountNotTheAmountToPay()
        {
            var konto = new PersKonto(10000) { TageSkonto1 = 10, ProzentSkonto1 = 3m };
            var beleg = Posten(10000, "R-1", 1000m, 0m);
            beleg.Belegdatum = new DateTime(2026, 3, 1);
            beleg.SkontoZiel = new DateTime(2026, 3, 14);

            Assert.True(OPOSManager.GetSkontierDatum(beleg, konto, new DateTime(2026, 3, 12), out DateTime datum, out decimal skonto));
            Assert.Equal(new DateTime(2026, 3, 14), datum);
            Assert.Equal(30m, skonto);

            // without a stored deadline the first stage gives the same discount
            beleg.SkontoZiel = DateTime.MinValue;
            Assert.True(OPOSManager.GetSkontierDatum(beleg, konto, new DateTime(2026, 3, 5), out datum, out skonto));
            Assert.Equal(new DateTime(2026, 3, 11), datum);
            Assert.Equal(30m, skonto);
        }

        [Fact]
        public void RequestedDocumentsAreFoundWhateverTheCaseOfTheirNumbers()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString,
                "CREATE TABLE offeneposten (kontonummer bigint, belegnummer varchar(20), betrageurosoll numeric, betrageurohaben numeric, " +
                "belegdatum timestamp, skontoziel timestamp, skontomaxbetrageuro numeric, fälligkeitsdatum timestamp, mahnsperre smallint, mahnzähler smallint);" +
                "INSERT INTO offeneposten VALUES (10000, 'RE-4711', 1190, 0, '2026-02-01', NULL, 0, '2026-03-01', 0, 0)," +
                " (10000, 'RE-4711', 0, 190, '2026-02-20', NULL, 0, '2026-03-01', 0, 0), (10000, 're-4712', 500, 0, '2026-02-05', NULL, 0, '2026-03-05', 0, 0)," +
                " (10000, 'RE-4713', 80, 0, '2026-02-07', NULL, 0, '2026-03-07', 0, 0)");

            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                var belege = new Dictionary<ulong, List<string>> { { 10000, new List<string> { "RE-4711", "RE-4712" } } };
                OPOSCollection col = OPOSManager.GetOpos(con, belege, new DateTime(2026, 3, 31));

                Assert.Equal(new[] { "RE-4711", "re-4712" }, col.Select(o => o.Belegnummer));
                Assert.Equal(new[] { 1000m, 500m }, col.Select(o => o.SaldoEuro));
            }
        }

        private static OPOS Posten(ulong konto, string beleg, decimal soll, decimal haben)
        {
            return new OPOS { Kontonummer = konto, Belegnummer = beleg, BetragEuroSoll = soll, BetragEuroHaben = haben };
        }

        public void Dispose()
        {
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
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
