using System;
using System.IO;
using System.Linq;
using Npgsql;
using DrariRia;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// A task record (Vorgang) that gets a clerk and an attached file through the NotizManager, loaded back against a
    /// fresh PostgreSQL database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class NotizManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), "bescheid_" + Guid.NewGuid().ToString("N") + ".txt");

        public NotizManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        [Fact]
        public void ClerkAndDocumentAddedToARecordAreLoadedBack()
        {
            if (adminConnectionString == null)
                return;
            File.WriteAllText(file, "Einkommensteuerbescheid 2025");

            long notizId;
            long sbId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var sb = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "AH" };
                pool.GetManager<SbBaseManager>().InsertNew(sb);
                sbId = sb.Id;

                var manager = new NotizManager(pool, (VallaliaConnectionPool)null);
                var notiz = new Notiz { Betreff = "Bescheid prüfen", Status = NotizStatus.Offen };
                manager.InsertNew(notiz);
                notizId = notiz.Id;

                Assert.True(manager.AddBeteiligterSB(notizId, sbId));
                // The clerk takes part once: a second add finds the row and writes nothing.
                Assert.False(manager.AddBeteiligterSB(notizId, sbId));
                manager.AddAttachment(notizId, file, "Bescheid.txt", false);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = new NotizManager(pool, (VallaliaConnectionPool)null);
                Notiz loaded = manager.LoadNotizen(new[] { notizId }, false, false, true)[notizId];
                Assert.Equal("Bescheid prüfen", loaded.Betreff);
                Assert.Equal(NotizStatus.Offen, loaded.Status);
                Assert.Equal(sbId, loaded.Sachbearbeiter.Single().SachbearbeiterId);

                var dokManager = pool.GetManager<NotizDokumentManager>();
                NotizDokument anhang = dokManager.LoadList(new long[0]).Values.Single(d => d.NotizId == notizId);
                dokManager.LoadDokument<Dokument>(new[] { anhang }, null);
                var dokument = (Dokument)anhang.Dokument;
                Assert.Equal("Bescheid.txt", dokument.Dateibezeichnung);
                Assert.Equal("Einkommensteuerbescheid 2025", System.Text.Encoding.UTF8.GetString(dokument.Chunks));
            }
        }

        [Fact]
        public void ASavedNoteIsLoadedBackWithItsComment()
        {
            if (adminConnectionString == null)
                return;

            long notizId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var notiz = new Notiz { Betreff = "Bescheid prüfen", Status = NotizStatus.Offen };
                var kommentar = new NotizKommentar(notiz) { Typ = NotizKommentarTyp.Manuell };
                kommentar.SetText(Vallalia.Text.Rtf.AddRtfHeader("Frist bis Freitag"), "Frist bis Freitag");
                notiz.Kommentare.Add(kommentar);
                // The note is stored and committed; the broadcast that follows refuses W:, which holds no installation
                // (080 BroadcasterManager.RegisterClient checks the drive before it looks at throwOnError).
                Assert.Throws<InvalidInstallDriveException>(() => new NotizManager(pool, (VallaliaConnectionPool)null).SaveNotiz(notiz, null, null));
                notizId = notiz.Id;
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = new NotizManager(pool, (VallaliaConnectionPool)null);
                Notiz loaded = manager.LoadNotizen(new[] { notizId }, false, false, true)[notizId];
                manager.LoadKommentare(loaded);
                Assert.Equal("Bescheid prüfen", loaded.Betreff);
                NotizKommentar geladen = Assert.Single(loaded.Kommentare.OfType<NotizKommentar>(), k => k.Typ == NotizKommentarTyp.Manuell);
                Assert.Contains("Frist bis Freitag", geladen.Kommentar);
            }
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            if (File.Exists(file))
                File.Delete(file);
            if (adminConnectionString != null)
            {
                NpgsqlConnection.ClearAllPools();
                Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            }
        }
    }
}
