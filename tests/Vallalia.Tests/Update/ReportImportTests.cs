using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DrariRia.Update.Report;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using ReportFile = DrariRia.Update.Report.ReportFile;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The master-data update's reports: 098's ReportExporter writes the basis archive's reports of one database, stored as
    /// 025's ReportManager stores them, and the update reads the file (ReportFile) and imports it (ReportImporter), as
    /// MainForm runs it, into an office's database that holds its own report under the same id.
    /// </summary>
    public sealed class ReportImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string quelle = "vallalia_repq_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string kanzlei = "vallalia_repk_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".upd");

        public ReportImportTests()
        {
            if (adminConnectionString == null)
                return;
            Execute("CREATE DATABASE " + quelle);
            Execute("CREATE DATABASE " + kanzlei);
        }

        private VallaliaDbConnection Connect(string database)
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        [Fact]
        public void TheDeliveredReportsArriveOnceAndTheOfficesOwnReportStays()
        {
            if (adminConnectionString == null)
                return;

            long gelieferteId;
            using (var pool = new ManagerPool("W:", Connect(quelle)))
            using (var manager = new ReportManager(pool))
            {
                var basis = new ReportBilanz { Kennung = Guid.NewGuid(), Bezeichnung = "Saldenliste", ArchivKz = ArchivKennzeichnen.Basis, BilanzType = ReportBilanzTypes.Kontenliste };
                manager.SaveReport(basis);
                gelieferteId = basis.Id;
            }
            // The exporter opens its own pool on the drive, whose password the signature check keeps here; it starts
            // behind that check on a connection of its own.
            using (var exporter = new ReportExporter("W:"))
            using (var writer = new ReportFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                typeof(ManagerPool).GetField("connection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(exporter.Pool, Connect(quelle));
                writer.Save(exporter.StartExport());
            }

            using (var pool = new ManagerPool("W:", Connect(kanzlei)))
            using (var manager = new ReportManager(pool))
            {
                var eigener = new ReportBilanz { Kennung = Guid.NewGuid(), Bezeichnung = "Meine Kontenliste", ArchivKz = ArchivKennzeichnen.Kanzlei, BilanzType = ReportBilanzTypes.Umbuchungsliste };
                manager.SaveReport(eigener);
                Assert.Equal(gelieferteId, eigener.Id);

                for (int lauf = 0; lauf < 2; lauf++)
                {
                    using (var reader = new ReportFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var importer = new ReportImporter(pool))
                        importer.StartImport(reader.GetContentData());
                }

                var geliefert = Assert.IsType<ReportBilanz>(Assert.Single(manager.LoadReports(ArchivKennzeichnen.Basis, new ReportTypes[0]).Values));
                Assert.Equal(("Saldenliste", ReportBilanzTypes.Kontenliste), (geliefert.Bezeichnung, geliefert.BilanzType));
                var gespeichert = Assert.IsType<ReportBilanz>(Assert.Single(manager.LoadReports(ArchivKennzeichnen.Kanzlei, new ReportTypes[0]).Values));
                Assert.Equal((eigener.Id, "Meine Kontenliste", ReportBilanzTypes.Umbuchungsliste), (gespeichert.Id, gespeichert.Bezeichnung, gespeichert.BilanzType));
                Assert.Equal(2L, Convert.ToInt64(VallaliaDataConnector.ExecuteScalar(pool.Connection, "SELECT COUNT(*) FROM reportbase")));
            }
        }

        [Fact]
        public void AFileHoldingAnotherTypeIsRefused()
        {
            using (var writer = new ReportFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new ReportFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.GetContentData());
        }

        public void Dispose()
        {
            File.Delete(file);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + quelle + " WITH (FORCE)");
            Execute("DROP DATABASE IF EXISTS " + kanzlei + " WITH (FORCE)");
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
