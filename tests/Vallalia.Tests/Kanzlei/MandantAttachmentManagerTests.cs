using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Vallalia.ApplicationServices;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The attachments of a client's accounting (table Anlagen), read by ID through MandantAttachmentManager against a
    /// fresh PostgreSQL database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class MandantAttachmentManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantAttachmentManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void AnEmptyListOfIdsReadsAsAnyOtherEmptySequence()
        {
            if (adminConnectionString == null)
                return;
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString, "CREATE TABLE Anlagen (ID integer, Buchungsart integer, Erfassungsnummer bigint, ZR integer, "
                + "Kontonummer bigint, Gegenkonto bigint, WGut integer, SolmeRex integer, BelegNr text, Datum timestamp, Sachbearbeiter integer, "
                + "Dateiname text, ASize integer, Ratio integer, ServTableNr integer, Herkunft integer, CRC32 integer)");
            Execute(server.ConnectionString, "INSERT INTO Anlagen VALUES (7, 0, 0, 1, 1200, 0, 0, 0, '', '2024-05-02', 1, 'Beleg.pdf', 10, 100, 0, 0, 0)");

            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                int fromArray = MandantAttachmentManager.LoadAttachments(con, new int[0]).Count();
                int fromList = MandantAttachmentManager.LoadAttachments(con, new List<int>()).Count();
                Assert.Equal(fromArray, fromList);
            }
        }

        [Fact]
        public void ABookingAttachmentOfAPeriodIsLoadedWithItsBooking()
        {
            if (adminConnectionString == null)
                return;
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString, "CREATE TABLE Anlagen (ID integer, Buchungsart integer, Erfassungsnummer bigint, ZR integer, "
                + "Kontonummer bigint, Gegenkonto bigint, WGut integer, SolmeRex integer, BelegNr text, Datum timestamp, Sachbearbeiter integer, "
                + "Dateiname text, ASize integer, Ratio integer, ServTableNr integer, Herkunft integer, CRC32 integer)");
            Execute(server.ConnectionString, "INSERT INTO Anlagen VALUES (7, 1, 42, 1, 1200, 8400, 0, 0, 'RE-17', '2024-05-02', 1, 'Beleg.pdf', 10, 100, 0, 0, 0)");

            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                FibuAttachment anhang = Assert.Single(MandantAttachmentManager.LoadAttachments(3u, con, new uint[] { 1 }));
                Assert.Equal(FibuAttachment.Erfassungsarten.Normal, anhang.Erfassungsart);
                Assert.Equal("RE-17", anhang.Belegnummer);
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

        public void Dispose()
        {
            if (adminConnectionString != null)
            {
                NpgsqlConnection.ClearAllPools();
                Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            }
        }
    }
}
