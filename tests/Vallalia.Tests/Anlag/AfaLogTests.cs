using System;
using System.IO;
using System.Text;
using Npgsql;
using Vallalia.Anlag.Lib;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// The log of a data takeover saved through 015's AfaAfaLogManager with the log file and the source file as documents,
    /// and loaded back per client, against the PostgreSQL server that VALLALIA_TEST_PG names (a database of its own;
    /// without the variable the test does nothing).
    /// </summary>
    public sealed class AfaLogTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string verzeichnis = Path.Combine(Path.GetTempPath(), "afalog_" + Guid.NewGuid().ToString("N"));

        public AfaLogTests()
        {
            Directory.CreateDirectory(verzeichnis);
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TakeoverLogIsStoredWithItsDocumentsAndTheLocalLogFileIsRemoved()
        {
            if (adminConnectionString == null)
                return;

            string logPfad = Path.Combine(verzeichnis, "uebernahme.log");
            string quellPfad = Path.Combine(verzeichnis, "anlagen.csv");
            File.WriteAllText(logPfad, "3 Wirtschaftsgüter übernommen", new UTF8Encoding(false));
            File.WriteAllText(quellPfad, "Nr;Bezeichnung\n1;PKW", Encoding.UTF8);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var log = new AfaAfaLog("W:") { MandantId = 42, UebernahmeOk = true, Bemerkung = "Übernahme" };
                AfaAfaLogManager.SaveLog(pool, logPfad, quellPfad, log);

                Assert.False(File.Exists(logPfad));
                Assert.True(File.Exists(quellPfad));

                var geladen = Assert.Single(pool.GetManager<AfaAfaLogManager>().LoadMandantenAfaLogs<AfaAfaLog>(42, false, true));
                Assert.Equal(log.Id, geladen.Id);
                Assert.Equal("uebernahme.log", geladen.AfaDok.Dateiname);
                Assert.Equal("3 Wirtschaftsgüter übernommen", Encoding.UTF8.GetString(geladen.AfaDok.Chunks));
                Assert.Equal(DokumentHerkunft.Ohne, geladen.AfaDok.Herkunft);
                Assert.Equal("anlagen.csv", geladen.QuellDatei.Dateiname);
                Assert.Empty(pool.GetManager<AfaAfaLogManager>().LoadMandantenAfaLogs<AfaAfaLog>(43, false, true));
            }
        }

        public void Dispose()
        {
            Directory.Delete(verzeichnis, true);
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
