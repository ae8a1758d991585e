using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// The periods (fiscal years) of a client read from its period table by ZeitraumManager, as the account
    /// assignment and the client import read them, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class ZeitraumManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_zr_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public ZeitraumManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void PeriodsOfAClientAreReadInOrderAndFoundByDate()
        {
            if (adminConnectionString == null)
                return;

            var builder = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            // The client's period table with the columns the manager reads; two fiscal years, the later one first.
            Execute(builder.ConnectionString,
                "CREATE TABLE Zeitraumsdaten (Zeitraumsnummer integer, BeginnWirtschaftsjahr timestamp, EndeWirtschaftsjahr timestamp, " +
                "waehrung text, bilanzUebernommenST boolean, bilanzUebernommen boolean, versteuerung smallint, istVersteuerungAb numeric, " +
                "bilMoG boolean, buchungsZeitraum timestamp, letzterKontendruck timestamp, SperrKzFibu boolean, SperrKzAfa boolean, " +
                "SperrKzBilanz boolean, SperrKzAfaSb smallint, SperrKzBilanzSb smallint, SperrKzFibuSb smallint, " +
                "LetzteAenderungBilKontenwerte timestamp, LetzteAenderungBilKontenwerteST timestamp, LetzteAenderungBilKontenwerteFIBU timestamp, " +
                "anzahlErfassungen integer, anzahlBilanzErfassungen integer, anzahlBilanzErfassungenST integer);" +
                "INSERT INTO Zeitraumsdaten VALUES (2, '2025-07-01', '2026-06-30', 'EUR', false, false, NULL, NULL, true, NULL, NULL, " +
                "true, false, false, NULL, 1, NULL, NULL, NULL, NULL, 12, 0, 0);" +
                "INSERT INTO Zeitraumsdaten VALUES (1, '2024-07-01', '2025-06-30', 'EUR', true, true, NULL, NULL, true, NULL, NULL, " +
                "false, false, false, NULL, NULL, NULL, NULL, NULL, NULL, 40, 3, 1)");

            using (var con = new VallaliaDbConnection(builder.Host, builder.Port, builder.Username, builder.Password ?? string.Empty, database))
            {
                Zeitraeume zeitraeume = ZeitraumManager.GetZeitraeume(con);

                Assert.Equal(2, zeitraeume.Count);
                Assert.Equal(new DateTime(2024, 7, 1), zeitraeume[0].Beginn);
                Assert.True(zeitraeume[0].BilanzUebernommen);
                Assert.Equal(40, zeitraeume[0].AnzahlErfassungen);
                Zeitraum zweiter = zeitraeume.GetZeitraumByDate(new DateTime(2026, 1, 15));
                Assert.Equal(2u, zweiter.Nummer);
                Assert.True(zweiter.SperrKzFibu);
                Assert.Equal(1, zweiter.SperrKzBilanzSb);
                Assert.Equal(0, zweiter.SperrKzAfASb);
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
