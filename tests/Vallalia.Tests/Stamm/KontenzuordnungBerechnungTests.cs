using System;
using Npgsql;
using Vallalia.Archiv.Kontenzuordnung;
using Vallalia.Data;
using Vallalia.Util;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// A form cell linked to all bookings of an account is calculated from the client's account values:
    /// the opening values of the months in the range count unless the cell ignores them.
    /// </summary>
    public sealed class KontenzuordnungBerechnungTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ktz_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public KontenzuordnungBerechnungTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void AllBookingsCellTakesTheOpeningValueOfTheRange()
        {
            if (adminConnectionString == null)
                return;

            var db = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(db, "CREATE TABLE kontenwerte (kontonummer double precision, wirtschaftsjahr smallint, monat smallint, ebwert numeric, pvzsoll numeric, pvzhaben numeric)");
            Execute(db, "INSERT INTO kontenwerte VALUES (1200, 2025, 1, 500, 0, 0), (1200, 2024, 12, 999, 0, 0), (1000, 2025, 1, 77, 0, 0)");

            var ktz = new Vallalia.Archiv.Kontenzuordnung.Kontenzuordnung();
            ktz.KontenListe.Add(new KontenzuordnungKonto(1200));
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
                KontenzuordnungManager.CalcKontenzuordnung(con, 7, new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), ktz, VallaliaErfBereich.Fibu);

            Assert.Equal(500m, ktz.GetValue());
            ktz.IgnoreEbWert = true;
            Assert.Equal(0m, ktz.GetValue());
        }

        public void Dispose()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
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
