using System;
using System.IO;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// A DiFin participation declaration saved with its pending document and found again among the client's declarations
    /// (DiFinTeilnahmeManager, as EditPersonBankverbindungenControl and DiFinTeilnahmeErklaerungForm use it), then its document
    /// removed, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class DiFinTeilnahmeManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_difin_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.GetTempFileName();

        public DiFinTeilnahmeManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ADeclarationIsSavedWithItsDocumentAndLoadedForItsClient()
        {
            if (adminConnectionString == null)
                return;
            File.WriteAllText(file, "Teilnahmeerklärung");

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var teilnahme = new DiFinTeilnahme { MandantId = 7, BankverbindungId = 5, NimmtTeil = true, TemporaryDbSaveFile = file };
                pool.GetManager<DiFinTeilnahmeManager>().SaveTeilnahme(teilnahme);
                Assert.Null(teilnahme.TemporaryDbSaveFile);
                pool.GetManager<DiFinTeilnahmeManager>().SaveTeilnahme(new DiFinTeilnahme { MandantId = 8, BankverbindungId = 5 });
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<DiFinTeilnahmeManager>();
                DiFinTeilnahme teilnahme = manager.LoadTeilnahmen(7, new long[] { }, false).Single();
                Assert.True(teilnahme.NimmtTeil);
                Assert.Equal(5, teilnahme.BankverbindungId);
                long dokumentId = teilnahme.DokumentTeilnahmeId;
                Dokument dokument = pool.GetManager<DokumentManager>().LoadList<Dokument>(new[] { dokumentId })[dokumentId];
                Assert.Equal("Teilnahmeerklärung", System.Text.Encoding.UTF8.GetString(dokument.Chunks));
                Assert.Equal(7, dokument.MandantId);

                teilnahme.TemporaryDbRemoveFile = true;
                manager.SaveTeilnahme(teilnahme);
                Assert.Equal(0, manager.LoadTeilnahmen(7, new long[] { }, false).Single().DokumentTeilnahmeId);
                Assert.True(pool.GetManager<DokumentManager>().LoadList<Dokument>(new[] { dokumentId })[dokumentId].Geloescht);
            }
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        public void Dispose()
        {
            File.Delete(file);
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
