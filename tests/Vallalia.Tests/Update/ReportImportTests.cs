using System;
using System.IO;
using System.Linq;
using DrariRia.Update.Report;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The master-data update reads the report file (ReportFile) and imports it (ReportImporter), as MainForm runs it:
    /// the file's reports are stored in the basis archive and a basis report that the file no longer holds is removed.
    /// </summary>
    public sealed class ReportImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_rep_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".upd");

        public ReportImportTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheFileReplacesTheBasisReports()
        {
            if (adminConnectionString == null)
                return;

            var datas = new ReportFileDatas();
            datas.Reports.Add(new ReportBilanz { Kennung = Guid.NewGuid(), Bezeichnung = "Saldenliste neu", ArchivKz = ArchivKennzeichnen.Basis, BilanzType = ReportBilanzTypes.Kontenliste });
            using (var writer = new DrariRia.Update.Report.ReportFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // The report SQL reads reportbase before anything writes it: the manager creates its table on first use.
                pool.GetManager<ReportBaseManager>().LoadList(new long[0]);
                var old = new ReportBilanz { Kennung = Guid.NewGuid(), Bezeichnung = "Saldenliste alt", ArchivKz = ArchivKennzeichnen.Basis, BilanzType = ReportBilanzTypes.Kontenliste };
                using (var manager = new ReportManager(pool))
                    manager.SaveReport(old);

                using (var reader = new DrariRia.Update.Report.ReportFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var importer = new ReportImporter(pool))
                    importer.StartImport(reader.GetContentData());

                using (var manager = new ReportManager(pool))
                {
                    var stored = manager.LoadReports(ArchivKennzeichnen.Basis, new ReportTypes[0]).Values.ToList();
                    var report = Assert.IsType<ReportBilanz>(Assert.Single(stored));
                    Assert.Equal("Saldenliste neu", report.Bezeichnung);
                    Assert.Equal(ReportBilanzTypes.Kontenliste, report.BilanzType);
                }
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
