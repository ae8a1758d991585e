using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The due flat fees of a client's selected orders, counted by AuftragSelection over the Pauschale table of a task
    /// database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class AuftragSelectionTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public AuftragSelectionTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void OnlyDueFeesOfTheSelectedOrdersAreCounted()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                VallaliaDataConnector.ExecuteNonQuery(vorg, "CREATE TABLE Pauschale (ID integer PRIMARY KEY, Adresscode varchar(20), Auftrag varchar(20), "
                    + "NaechsterTermin timestamp, EndeDatum timestamp)");
                DateTime gestern = DateTime.Today.AddDays(-1);
                Insert(vorg, 1, "est", gestern, null);                    // due
                Insert(vorg, 2, "ust", gestern, gestern.AddYears(-1));    // ended before its next date
                Insert(vorg, 3, "lohn", gestern, null);                   // order not selected
                Insert(vorg, 4, "est", DateTime.Today.AddDays(5), null);  // not yet due

                var selection = new AuftragSelection(new[]
                {
                    new Mandantenauftrag { Adresscode = "m100", Auftragscode = "est" },
                    new Mandantenauftrag { Adresscode = "m100", Auftragscode = "ust" },
                });
                selection.LoadPauschalen(vorg);

                Assert.Equal(1, selection.PauschalenCount);
            }
        }

        private static void Insert(VallaliaDbConnection vorg, int id, string auftrag, DateTime naechsterTermin, DateTime? ende)
        {
            VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO Pauschale (ID, Adresscode, Auftrag, NaechsterTermin, EndeDatum) VALUES (@id, @adr, @auftrag, @termin, @ende)",
                id, "m100", auftrag, naechsterTermin, ende.HasValue ? (object)ende.Value : DBNull.Value);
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

        public void Dispose()
        {
            if (adminConnectionString != null)
            {
                NpgsqlConnection.ClearAllPools();
                Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            }
        }
    }
}
