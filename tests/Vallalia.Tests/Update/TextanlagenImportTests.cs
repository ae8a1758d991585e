using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DrariRia.Update.Textanlagen;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Steuern;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The update imports the text attachments of a tax type (TextanlageFile.ImportTextanlagen) into the base archive: every
    /// attachment of the file becomes an element with its document; a second import updates them instead of adding more.
    /// </summary>
    public sealed class TextanlagenImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ta_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".upd");

        public TextanlagenImportTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void EveryAttachmentOfTheFileIsImportedOnce()
        {
            if (adminConnectionString == null)
                return;

            var aufbau = new TextanlagenAufbau();
            aufbau.AddData(new TextanlageData(Steuerarten.Koerperschaftsteuer, 2024, "Anlage A", "a.rtf", new byte[] { 1, 2 }));
            aufbau.AddData(new TextanlageData(Steuerarten.Koerperschaftsteuer, 2024, "Anlage B", "b.rtf", new byte[] { 3 }));
            using (var writer = new TextanlageFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(aufbau);

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                for (int i = 0; i < 2; i++)
                    using (var reader = new TextanlageFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                        reader.ImportTextanlagen(pool);

                var elemente = pool.GetManager<SteuerBereichElementManager>().LoadTextanlagenArchiv<SteuerBereichElement>(ArchivKennzeichnen.Basis,
                    Steuerarten.Koerperschaftsteuer, 2024, true, false);
                Assert.Equal(new[] { "a.rtf", "b.rtf" }, elemente.Select(e => e.FileName).OrderBy(n => n));
                Assert.Equal(new byte[] { 3 }, ((Dokument)elemente.Single(e => e.FileName == "b.rtf").Dokument).Chunks);
            }
        }

        [Fact]
        public void AFileHoldingAnotherTypeIsRefused()
        {
            using (var writer = new TextanlageFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new TextanlageFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.LoadAufbau());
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
