using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Search;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The full-text state of an attachment (table tmp.mdbfts) read through MdbFTSManager.LoadFTSInfo: duration, lexemes
    /// and the indexing status it gives; against a fresh PostgreSQL database on the server that VALLALIA_TEST_PG names,
    /// without it the test does nothing.
    /// </summary>
    public sealed class MdbFTSManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MdbFTSManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void IndexedAttachmentIsLoadedWithDurationAndLexemes()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                VallaliaDataConnector.ExecuteNonQuery(con, "CREATE SCHEMA tmp; CREATE TABLE tmp.mdbfts (id bigint, erstelltam timestamp, duration interval, "
                    + "mdbid integer, attid integer, atttimestamp timestamp, attsize integer, attcrc integer, attname text, attextension text, "
                    + "state smallint, retries smallint, filterid uuid, ffversion text, fpversion text, msg text, dokvector tsvector)");
                VallaliaDataConnector.ExecuteNonQuery(con, "INSERT INTO tmp.mdbfts VALUES (1, '2026-03-02 10:00', '1.25 seconds', 2, 5, '2026-03-01 09:00', "
                    + "4096, 77, 'Bescheid', '.pdf', 1, 0, NULL, '1.2.0.0', NULL, NULL, to_tsvector('simple', 'Bescheid Steuer Bescheid'))");

                var manager = new MdbFTSManager(pool);
                var info = new AttachmentFTSInfo { MdbId = 2, AttachmentId = 5 };
                Assert.True(manager.LoadFTSInfo(info, true));
                Assert.Equal(1250L, info.Duration);
                Assert.Equal(2, info.LexemeCount);
                Assert.Equal(new Version(1, 2, 0, 0), info.FilterFileVersion);
                Assert.Equal(DokumentIndexingStatus.Indexed, info.Status);
                Assert.Contains("steuer", info.Lexemes);

                Assert.False(manager.LoadFTSInfo(new AttachmentFTSInfo { MdbId = 2, AttachmentId = 6 }, false));
            }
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
