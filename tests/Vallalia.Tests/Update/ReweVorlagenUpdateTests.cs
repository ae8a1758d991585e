using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DrariRia.Update.Vorlagen;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The update carries the archived accounting templates (dunning letters) with their documents from one database into
    /// another: VorlagenUpdateFile.ExportReweVorlagen writes those of the vallalia archive, where 077's editor stores them,
    /// ImportReweVorlagen creates them with their content, and 077's template selection lists them.
    /// </summary>
    public sealed class ReweVorlagenUpdateTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string quelle = "vallalia_rvq_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string ziel = "vallalia_rvz_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".upd");

        public ReweVorlagenUpdateTests()
        {
            if (adminConnectionString == null)
                return;
            Execute("CREATE DATABASE " + quelle);
            Execute("CREATE DATABASE " + ziel);
        }

        [Fact]
        public void TheTemplatesAndTheirDocumentsArriveAndAreListedByTheSelection()
        {
            if (adminConnectionString == null)
                return;

            byte[] inhalt = { 1, 2, 3, 4, 5 };
            var vorlagenGuid = Guid.NewGuid();
            using (var pool = Open(quelle))
            {
                var doc = pool.GetManager<DokumentManager>().CreateDokument(new MemoryStream(inhalt), "mahnung.docx", Guid.NewGuid(), DateTime.Today,
                    DokumentHerkunft.KanzleiSoftware, null, null);
                pool.GetManager<ReweVorlagenManager>().InsertNew(new ReweVorlagen
                {
                    VorlagenGuid = vorlagenGuid, Archiv = ArchivKennzeichnen.Vallalia, Typ = ReweVorlagenTypen.Mahnbrief, Bezeichnung = "Mahnung 1", Vorlage = doc,
                });
                using (var writer = new VorlagenUpdateFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                    writer.ExportReweVorlagen(pool, ReweVorlagenTypen.Mahnbrief);
            }

            using (var pool = Open(ziel))
            {
                using (var reader = new VorlagenUpdateFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    reader.ImportReweVorlagen(pool);

                // the selection's query (ReweVorlagenTxtSelectionForm.OnShown) over the archives 077's editor offers
                var manager = pool.GetManager<ReweVorlagenManager>();
                var vorlage = Assert.Single(new[] { ArchivKennzeichnen.Vallalia, ArchivKennzeichnen.Kanzlei }.SelectMany(a => manager.LoadVorlagenArchiv(a, ReweVorlagenTypen.Mahnbrief, false).Values));
                Assert.Equal(vorlagenGuid, vorlage.VorlagenGuid);
                Assert.Equal("Mahnung 1", vorlage.Bezeichnung);
                using (var stream = DokumentManager.OpenStream(pool, manager.LoadVorlage(vorlage.Id, true).Vorlage))
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    Assert.Equal(inhalt, ms.ToArray());
                }
            }
        }

        private ManagerPool Open(string database)
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
            return new ManagerPool("W:", con);
        }

        [Fact]
        public void AFileHoldingAnotherTypeIsRefused()
        {
            using (var writer = new VorlagenUpdateFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new VorlagenUpdateFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.LoadReweVorlagen("W:"));
        }

        public void Dispose()
        {
            File.Delete(file);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + quelle + " WITH (FORCE)");
            Execute("DROP DATABASE IF EXISTS " + ziel + " WITH (FORCE)");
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
