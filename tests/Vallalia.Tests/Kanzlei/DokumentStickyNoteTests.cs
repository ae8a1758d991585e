using System;
using System.IO;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// A sticky note written in the note window (077 Korrespondenz.CreateStickyNote/OpenStickyNote) is stored as a
    /// document of its own, hung on the document and updated from the note file, through DokumentManager on a fresh
    /// PostgreSQL database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class DokumentStickyNoteTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string noteFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rtf");

        public DokumentStickyNoteTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void NoteIsStoredOnTheDocumentAndUpdatedFromItsFile()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<DokumentManager>();
                Dokument brief = manager.CreateDokument(new MemoryStream(new byte[] { 1, 2, 3 }), "brief.pdf", Guid.NewGuid(), DateTime.Today,
                    DokumentHerkunft.KanzleiSoftware, null, null);

                File.WriteAllText(noteFile, "Rückruf am Montag");
                DokumentStickyNote note = manager.CreateStickyNote(brief, "Rückruf", noteFile, true, null, null);

                Assert.Same(note, Assert.Single(brief.StickyNotes));
                Assert.Equal("Rückruf", note.Name);
                Assert.True(note.Readonly);
                Assert.Equal(1, VallaliaDataConnector.ExecuteScalarInt(con,
                    "SELECT COUNT(*) FROM dokstickybase WHERE dokumentid = @DokumentId AND stickyid = @StickyId", brief.Id, note.Sticky.Id));

                File.WriteAllText(noteFile, "Rückruf erledigt");
                Assert.True(manager.UpdateStickyNote(note, noteFile, null, null));
                Assert.Equal("Rückruf erledigt", File.ReadAllText(manager.SaveToTempFile(note.Sticky.Id)));
            }
        }

        public void Dispose()
        {
            if (File.Exists(noteFile))
                File.Delete(noteFile);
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
