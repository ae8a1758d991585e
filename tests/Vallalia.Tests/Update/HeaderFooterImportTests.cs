using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DrariRia;
using DrariRia.Update.HeaderFooter;
using Npgsql;
using Vallalia.Data;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The update's header/footer file: HeaderFooterExporter writes the header/footers that 077's editor stores in the
    /// vallalia archive, and the update reads the file (HeaderFooterFile) and imports it (HeaderFooterImporter): a header
    /// with the same Kenner is overwritten with its language texts, not added a second time.
    /// </summary>
    public sealed class HeaderFooterImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_hf_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".upd");

        public HeaderFooterImportTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheExportCarriesTheStoredHeaderAndItsFileOverwritesTheHeaderWithTheSameKenner()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // stored as 077's HeaderFooterEditorForm saves it in the archive it edits
                var manager = pool.GetManager<HeaderFooterManager>();
                var hf = new HeaderFooter { Bezeichnung = "Briefkopf neu", Kenner = Guid.NewGuid(), ArchivKz = ArchivKennzeichnen.Vallalia };
                hf.GetLanguage(new CultureInfo("de-DE"), true).BoxLeft = "links neu";
                manager.SaveHeaderFooter(hf);

                // The exporter opens its own pool on the drive, whose password the signature check keeps here; it
                // starts behind that check on a connection of its own.
                HeaderFooterFileDatas datas;
                using (var exporter = new HeaderFooterExporter("W:"))
                {
                    typeof(ManagerPool).GetField("connection", BindingFlags.Instance | BindingFlags.NonPublic)
                        .SetValue(exporter.Pool, new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database));
                    datas = exporter.StartExport();
                }
                using (var writer = new HeaderFooterFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                    writer.Save(datas);

                hf.Bezeichnung = "Briefkopf alt";
                hf.GetLanguage(new CultureInfo("de-DE"), false).BoxLeft = "links alt";
                manager.SaveHeaderFooter(hf);

                using (var reader = new HeaderFooterFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    pool.GetManager<HeaderFooterImporter>().StartImport(reader.GetContentData());

                var stored = manager.LoadHeaderFooter(ArchivKennzeichnen.Vallalia).Values.Where(h => !h.Geloescht).ToList();
                manager.LoadHeaderFooterLanguages(stored, true);
                Assert.Single(stored);
                Assert.Equal(hf.Id, stored[0].Id);
                Assert.Equal("Briefkopf neu", stored[0].Bezeichnung);
                Assert.Equal("links neu", stored[0].GetAllLanguages().Single(l => !l.Geloescht).BoxLeft);
            }
        }

        [Fact]
        public void AFileHoldingAnotherTypeIsRefused()
        {
            using (var writer = new HeaderFooterFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new HeaderFooterFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.GetContentData());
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
