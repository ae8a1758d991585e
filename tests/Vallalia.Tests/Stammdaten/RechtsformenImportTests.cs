using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DrariRia;
using DrariRia.Update.Rechtsformen;
using Npgsql;
using Vallalia.Data;
using Vallalia.Tests.Update;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// The update's import of the legal forms (DrariRia.Update MainForm, menu "Rechtsformen"): the file is read and its
    /// forms saved through RechtsformenImporter; a second import updates the forms it already holds.
    /// </summary>
    public sealed class RechtsformenImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_rf_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), "rechtsformen-" + Guid.NewGuid().ToString("N") + ".dat");

        public RechtsformenImportTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ImportSavesTheFormsOfTheFileAndASecondImportUpdatesThem()
        {
            if (adminConnectionString == null)
                return;

            Import(new Rechtsform { RF = Vallalia.Rechtsformen.GmbH, Bezeichnung = "GmbH" },
                   new Rechtsform { RF = Vallalia.Rechtsformen.OHG, Bezeichnung = "OHG" });
            Import(new Rechtsform { RF = Vallalia.Rechtsformen.GmbH, Bezeichnung = "Gesellschaft mit beschränkter Haftung", Id = 4711 });

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var formen = pool.GetManager<RechtsformManager>().LoadRechtsformen().Values.OrderBy(r => r.RF).ToList();
                Assert.Equal(new[] { Vallalia.Rechtsformen.OHG, Vallalia.Rechtsformen.GmbH }, formen.Select(r => r.RF).ToArray());
                Assert.Equal("Gesellschaft mit beschränkter Haftung", formen[1].Bezeichnung);
            }
        }

        [Fact]
        public void AFileHoldingAnotherTypeIsRefused()
        {
            using (var writer = new RechtsformenFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new RechtsformenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.GetContentData());
        }

        private void Import(params Rechtsform[] formen)
        {
            var datas = new RechtsformDatas();
            datas.Rechtsformen.AddRange(formen);
            using (var rf = new RechtsformenFile(file, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                rf.Save(datas);
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var rf = new RechtsformenFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                pool.GetManager<RechtsformenImporter>().StartImport(rf.GetContentData());
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        public void Dispose()
        {
            if (File.Exists(file))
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
