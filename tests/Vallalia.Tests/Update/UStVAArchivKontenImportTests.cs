using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DrariRia.Update.Kontenzuordnungen;
using DrariRia.Update.UStVAKontenzuordnungen;
using DrariRia.Update.UStVAVerbuchung;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Steuern;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The master-data update reads the UStVA account-assignment file (UStVAArchivKontenFile) and imports it
    /// (UStVAArchivKontenImporter): each box gets an assignment in both archives, the second pointing at the first, with the
    /// archive account of the number; a later import replaces the assignments it found.
    /// </summary>
    public sealed class UStVAArchivKontenImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_uk_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".upd");

        public UStVAArchivKontenImportTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheFileIsImportedIntoBothArchivesAndReplacedByTheNextImport()
        {
            if (adminConnectionString == null)
                return;

            var datas = new UStVAArchivKontoZuordnungen();
            var box = new UStVAArchivKontenZuordnungData(ArchivKennzeichnen.Vallalia, 2024, KontenzuordnungProgram.UmsatzsteuerVoranmeldung, 81);
            box.AddKonto("8400");
            datas.Add(box);
            using (var writer = new UStVAArchivKontenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var konto = new Sachkonto { Nummer = "8400", ArchivKz = ArchivKennzeichnen.Vallalia };
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { konto });
                pool.GetManager<KontenzuordnungNetManager>().LoadList(new long[0]);
                pool.GetManager<KontenzuordnungKontoManager>().LoadList(new long[0]);

                for (int i = 0; i < 2; i++)
                    using (var reader = new UStVAArchivKontenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                        reader.ImportKontenzuordnungen(pool);

                var manager = pool.GetManager<KontenzuordnungNetManager>();
                var programme = new[] { KontenzuordnungProgram.UmsatzsteuerVoranmeldung };
                var echt = manager.LoadArchivKontenzuordnungen(new int[0], programme, ArchivKennzeichnen.Echt).Where(z => !z.Geloescht).ToList();
                var test = manager.LoadArchivKontenzuordnungen(new int[0], programme, ArchivKennzeichnen.Test).Where(z => !z.Geloescht).ToList();

                Assert.Single(echt);
                Assert.Single(test);
                Assert.Equal(81, test[0].Kennung);
                Assert.Equal(2024, test[0].Jahr);
                Assert.Equal(echt[0].Id, test[0].ArchivKontenzuordnungId);
                Assert.Equal(konto.Id, test[0].Konten.EnumerateValid.Single().KontoId);
            }
        }

        [Fact]
        public void ThePostingAccountsFileIsImportedIntoBothArchives()
        {
            if (adminConnectionString == null)
                return;

            var datas = new UStVAVerbuchung();
            datas.Add(new UStVAVerbuchungData(ArchivKennzeichnen.Test, "1545", "1780", "1789", "1791"));
            using (var writer = new UStVAVerbuchungFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var forderung = new Sachkonto { Nummer = "1545", ArchivKz = ArchivKennzeichnen.Kanzlei };
                var gegenkonto = new Sachkonto { Nummer = "1789", ArchivKz = ArchivKennzeichnen.Kanzlei };
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { forderung, gegenkonto });
                pool.GetManager<UStVAKontenManager>().LoadList(new long[0]);

                using (var reader = new UStVAVerbuchungFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    reader.ImportVerbuchung(pool);

                UStVAKonten echt = pool.GetManager<UStVAWerteManager>().LoadArchivVerbuchung(ArchivKennzeichnen.Echt);
                UStVAKonten test = pool.GetManager<UStVAWerteManager>().LoadArchivVerbuchung(ArchivKennzeichnen.Test);
                Assert.Equal(forderung.Id, echt.KontoForderungId);
                Assert.Equal(gegenkonto.Id, echt.GegenkontoId);
                Assert.Equal(0, echt.KontoVerbindlichkeitId);
                Assert.NotEqual(0, test.Id);
                Assert.Equal(forderung.Id, test.KontoForderungId);
            }
        }

        [Fact]
        public void AFileHoldingAnotherTypeIsRefused()
        {
            using (var writer = new UStVAArchivKontenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new UStVAArchivKontenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.LoadArchivKontenZuordnungen());
            // the posting accounts file and the tax programs' assignment file carry the same file kind
            using (var reader = new UStVAVerbuchungFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.LoadArchivKontenZuordnungen());
            using (var reader = new ArchivKontenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.LoadArchivKontenZuordnungen());
        }

        [Fact]
        public void TheTaxProgramsAssignmentFileReadsTheAssignmentsTheUStVAFileWrote()
        {
            var datas = new UStVAArchivKontoZuordnungen();
            var box = new UStVAArchivKontenZuordnungData(ArchivKennzeichnen.Vallalia, 2024, KontenzuordnungProgram.UmsatzsteuerVoranmeldung, 81);
            box.AddKonto("8400");
            datas.Add(box);
            using (var writer = new UStVAArchivKontenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);

            using (var reader = new ArchivKontenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal(new[] { "8400" }, reader.LoadArchivKontenZuordnungen().GetZuordnungen().Single().KontenIndexe);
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
