using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DrariRia;
using DrariRia.Update.HeaderFooter;
using Npgsql;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The master-data update reads the header/footer file (HeaderFooterFile) and imports it (HeaderFooterImporter):
    /// a header with the same Kenner is overwritten with its language texts, not added a second time.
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
        public void TheFileOverwritesTheHeaderWithTheSameKenner()
        {
            if (adminConnectionString == null)
                return;

            var kenner = Guid.NewGuid();
            var datas = new HeaderFooterFileDatas();
            var hf = new HeaderFooter { Bezeichnung = "Briefkopf neu", Kenner = kenner, ArchivKz = ArchivKennzeichnen.None };
            hf.GetLanguage(new CultureInfo("de-DE"), true).BoxLeft = "links neu";
            datas.HeaderFooters.Add(hf);
            using (var writer = new HeaderFooterFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<HeaderFooterManager>();
                var old = new HeaderFooter { Bezeichnung = "Briefkopf alt", Kenner = kenner, ArchivKz = ArchivKennzeichnen.None };
                old.GetLanguage(new CultureInfo("de-DE"), true).BoxLeft = "links alt";
                manager.SaveHeaderFooter(old);

                using (var reader = new HeaderFooterFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    pool.GetManager<HeaderFooterImporter>().StartImport(reader.GetContentData());

                var stored = manager.LoadHeaderFooter(ArchivKennzeichnen.None).Values.Where(h => !h.Geloescht).ToList();
                manager.LoadHeaderFooterLanguages(stored, true);
                Assert.Single(stored);
                Assert.Equal(old.Id, stored[0].Id);
                Assert.Equal("Briefkopf neu", stored[0].Bezeichnung);
                Assert.Equal("links neu", stored[0].GetAllLanguages().Single(l => !l.Geloescht).BoxLeft);
            }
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
