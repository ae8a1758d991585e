using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DrariRia.Update.Gliederungen;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The master-data update imports delivered layouts (GliederungenImporter) into the Vallalia archive and copies them into
    /// the Kanzlei archive, except the numbers the exporter keeps out of it; a file copy that is not newer is skipped, a newer
    /// one replaces the Vallalia archive's copy.
    /// </summary>
    public sealed class GliederungenImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_gi_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public GliederungenImportTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void DeliveredLayoutsGoIntoBothArchivesAndOnlyANewerVersionReplacesThem()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var importer = pool.GetManager<GliederungenImporter>();
                importer.StartImport(Datei(Layout(79010, 1, "Bilanz"), Layout(79021, 1, "Nur Vallalia")));

                Assert.Equal(new[] { 79010, 79021 }, Nummern(importer, ArchivKennzeichnen.Vallalia));
                Assert.Equal(new[] { 79010 }, Nummern(importer, ArchivKennzeichnen.Kanzlei));
                long erste = importer.ExistsGliederung(79010, ArchivKennzeichnen.Vallalia);

                // The same version again changes nothing.
                importer.StartImport(Datei(Layout(79010, 1, "Bilanz alt")));
                Assert.Equal(erste, importer.ExistsGliederung(79010, ArchivKennzeichnen.Vallalia));

                // A newer version replaces the Vallalia archive's copy; the Kanzlei copy stays.
                long kanzlei = importer.ExistsGliederung(79010, ArchivKennzeichnen.Kanzlei);
                importer.StartImport(Datei(Layout(79010, 3, "Bilanz neu")));
                long neue = importer.ExistsGliederung(79010, ArchivKennzeichnen.Vallalia);
                Assert.NotEqual(erste, neue);
                Assert.Equal("Bilanz neu", importer.LoadGliederung(neue).Bezeichnung);
                Assert.Null(importer.LoadGliederung(erste));
                Assert.Equal(kanzlei, importer.ExistsGliederung(79010, ArchivKennzeichnen.Kanzlei));
            }
        }

        [Fact]
        public void TheLayoutFileReadsItsLayoutsAndRefusesAnotherType()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".upd");
            try
            {
                Gliederung bilanz = Layout(79010, 1, "Bilanz");
                bilanz.AddPosition(100).AddDaten(new DateTime(2020, 1, 1)).Gliederungstext = "Anlagevermögen";
                using (var writer = new GliederungenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                    writer.Save(Datei(bilanz));
                using (var reader = new GliederungenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    Assert.Equal("Anlagevermögen", reader.GetContentData().Gliederungen.Single().FindPosition(100).Gliederungstext);

                using (var writer = new GliederungenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                    ForeignContentFile.Write(writer, new Uri("http://localhost/"));
                using (var reader = new GliederungenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    Assert.Throws<SerializationException>(() => reader.GetContentData());
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static Gliederung Layout(int nummer, int version, string bezeichnung)
        {
            return new Gliederung { Nummer = nummer, Bezeichnung = bezeichnung, Typ = Gliederungstyp.Bilanz, VersionZaehler = version };
        }

        private static GliederungenFileDatas Datei(params Gliederung[] gliederungen)
        {
            var daten = new GliederungenFileDatas();
            daten.Gliederungen.AddRange(gliederungen);
            return daten;
        }

        private static int[] Nummern(GliederungManager manager, ArchivKennzeichnen archiv)
        {
            return manager.LoadListArchiv(archiv).Values.Select(g => g.Nummer).OrderBy(n => n).ToArray();
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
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
