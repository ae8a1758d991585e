using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Fibu;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// The stored dunning prints of a client's accounting database, read through 087's MahnungManager against the
    /// PostgreSQL server that VALLALIA_TEST_PG names (a database of its own; without the variable the test does nothing).
    /// </summary>
    public sealed class MahnungManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MahnungManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void DunningPrintsComeGroupedByAccountDocumentAndLevel()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString,
                "CREATE TABLE mahnungsdruck (kontonummer bigint, belegnummer varchar(20), letztemahnung timestamp, mahnzaehler integer);" +
                "INSERT INTO mahnungsdruck VALUES (70001, 'R-2', '2026-03-01', 2), (10002, 'R-9', '2026-02-01', 1)," +
                " (70001, 'R-2', '2026-02-15', 1), (70001, 'R-1', '2026-02-10', 1)");

            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                var drucke = MahnungManager.LoadMahnungsdrucke<Mahnungsdruck>(con);

                Assert.Equal(4, drucke.Count);
                Assert.Equal(new ulong[] { 10002, 70001, 70001, 70001 }, drucke.ConvertAll(d => d.Kontonummer).ToArray());
                Assert.Equal(new[] { "R-9", "R-1", "R-2", "R-2" }, drucke.ConvertAll(d => d.Belegnummer).ToArray());
                Assert.Equal(new[] { 1, 1, 1, 2 }, drucke.ConvertAll(d => d.Mahnzaehler).ToArray());
                Assert.Equal(new DateTime(2026, 3, 1), drucke[3].MahnDatum);
            }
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
