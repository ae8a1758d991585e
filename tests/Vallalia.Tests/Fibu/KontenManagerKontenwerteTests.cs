using System;
using System.Collections.Generic;
using Npgsql;
using Vallalia.Data;
using Vallalia.Fibu;
using Vallalia.Util;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// The account values a Baustein reads per area (KontenManager.GetKontenwerte, called by 078 ObjectManager and
    /// BausteinKuerzelAfaNet): the commercial balance from KontenwerteBilanz, the tax balance from KontenwerteBilanzSt.
    /// </summary>
    public sealed class KontenManagerKontenwerteTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_kw_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public KontenManagerKontenwerteTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void BilanzAndSteuerbilanzSumTheirOwnTableForTheListedAccountsInThePeriod()
        {
            if (adminConnectionString == null)
                return;

            var db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            foreach (string table in new[] { "kontenwertebilanz", "kontenwertebilanzst" })
                Execute(db, "CREATE TABLE " + table + " (kontonummer double precision, wirtschaftsjahr integer, monat integer, ebwert numeric, "
                    + "pvzsoll numeric, pvzhaben numeric, umbuchungsoll numeric, umbuchunghaben numeric)");
            // January and February count; March lies after the period, account 1000 is not asked for
            Execute(db, "INSERT INTO kontenwertebilanz VALUES (200, 2025, 1, 1000, 500, 200, 10, 4), (200, 2025, 2, 0, 300, 100, 5, 0), "
                + "(200, 2025, 3, 0, 999, 0, 0, 0), (1000, 2025, 1, 50, 0, 0, 0, 0)");
            Execute(db, "INSERT INTO kontenwertebilanzst VALUES (200, 2025, 1, 900, 40, 0, 0, 7)");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                var konten = new ulong[] { 200 };
                SortedDictionary<ulong, KontoWert> handel = KontenManager.GetKontenwerte<KontoWert>(con, VallaliaErfBereich.Bilanz,
                    new DateTime(2025, 1, 1), new DateTime(2025, 2, 28), konten);
                KontoWert hb = Assert.Single(handel.Values);
                Assert.Equal(200UL, hb.Konto);
                Assert.Equal(1000m, hb.EBWert);
                Assert.Equal(800m, hb.Soll);
                Assert.Equal(300m, hb.Haben);
                Assert.Equal(15m, hb.UmbuchungSoll);
                Assert.Equal(4m, hb.UmbuchungHaben);

                KontoWert st = Assert.Single(KontenManager.GetKontenwerte<KontoWert>(con, VallaliaErfBereich.Steuerbilanz,
                    new DateTime(2025, 1, 1), new DateTime(2025, 2, 28), konten).Values);
                Assert.Equal(900m, st.EBWert);
                Assert.Equal(7m, st.UmbuchungHaben);

                // the JVZ area has no account value table here
                Assert.Throws<ArgumentException>(() => KontenManager.GetKontenwerte<KontoWert>(con, VallaliaErfBereich.JVZ,
                    new DateTime(2025, 1, 1), new DateTime(2025, 2, 28), konten));
            }
        }

        public void Dispose()
        {
            if (adminConnectionString != null)
            {
                NpgsqlConnection.ClearAllPools();
                Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            }
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
