using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DrariRia;
using DrariRia.Update.Laender;
using Npgsql;
using Vallalia.Data;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Update
{
    /// <summary>
    /// The master-data update of the countries (LaenderFile read, LaenderImporter with church tax), as MainForm runs it: the
    /// country, its states with their church-tax rates and the country table of the organisation database are written; a
    /// second file updates them in place and drops the state it no longer holds.
    /// </summary>
    public sealed class LaenderImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_land_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "land_" + Guid.NewGuid().ToString("N"));

        public LaenderImportTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        private string Datei(string name, params LandFileDataBl[] bundeslaender)
        {
            var datas = new LandFileDatas();
            var land = new LandFileData("DE", name, true, "0049", "00000", "EUR", (int)KnownLand.Deutschland, "deutsch", "Euro", 276, "DE", new DateTime(1958, 1, 1), null);
            foreach (LandFileDataBl bl in bundeslaender)
                land.Bundeslaender.Add(bl.Kuerzel, bl);
            land.UmsatzsteuerList.Add(new UmsatzsteuerLandFileData(new DateTime(2007, 1, 1), 19m, 0m, 7m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, false));
            datas.Laender.Add(name, land);
            string file = Path.Combine(laufwerk, Guid.NewGuid().ToString("N") + ".hbf");
            using (var writer = new LaenderFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                writer.Save(datas);
            return file;
        }

        private static void Import(ManagerPool pool, string file)
        {
            LandFileDatas lfd;
            using (var reader = new LaenderFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                lfd = reader.GetContentData();
            pool.GetManager<LaenderImporter>().StartImport(lfd, true);
        }

        [Fact]
        public void TheFileWritesCountryStatesAndChurchTaxAndUpdatesThemAgain()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            Execute(server.ConnectionString, "CREATE TABLE laender (laenderkennung varchar(3), landesbezeichnung varchar(60), landesvorwahl varchar(10), waehrungkuerzel varchar(5), kennzeichenegland boolean)");
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Org, 0, true),
                new VallaliaConnectionString(ServerTypes.PostgreSQL, server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, database));

            var bw = new LandFileDataBl(8, "BW", "Baden-Württemberg");
            bw.Kirchensteuer.Add(new LandFileDataKs(new DateTime(2020, 1, 1), DateTime.MaxValue, Konfessionen.RoemischKatholisch, 8m, 0m, 0m));
            string erste = Datei("Deutschland", bw, new LandFileDataBl(9, "BY", "Bayern"));
            string zweite = Datei("Deutschland", new LandFileDataBl(8, "BW", "Baden-Wuerttemberg"));

            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool(laufwerk, con))
            {
                Import(pool, erste);
                Land land = pool.GetManager<LandManager>().LoadLand("DE", false);
                Assert.Equal("0049", land.Vorwahl);
                Assert.Equal(KnownLand.Deutschland, land.Kennung);
                Assert.Equal(new[] { "Baden-Württemberg", "Bayern" }, land.Bundeslaender.Cast<StichtagZuordnung<Bundesland>>().Select(z => z.Eigenschaft.Name).OrderBy(n => n));
                var satz = Assert.Single(land.Bundeslaender.Cast<StichtagZuordnung<Bundesland>>().Single(z => z.Eigenschaft.Kuerzel == "BW").Eigenschaft.Kirchensteuer.Cast<StichtagZuordnung<Vallalia.Steuern.Kirchensteuer>>());
                Assert.Equal(8m, satz.Eigenschaft.Steuersatz);
                Assert.Equal(Konfessionen.RoemischKatholisch, satz.Eigenschaft.Konfession);
                Assert.Equal("49", VallaliaDataConnector.ExecuteScalar(con, "SELECT landesvorwahl FROM laender WHERE laenderkennung = @k", "DE"));

                // Der zweite Lauf ändert das Land an Ort und Stelle: kein zweites Baden-Württemberg, Bayern fällt weg.
                Import(pool, zweite);
                land = pool.GetManager<LandManager>().LoadLand("DE", false);
                var bundesland = Assert.Single(land.Bundeslaender.Cast<StichtagZuordnung<Bundesland>>());
                Assert.Equal("Baden-Wuerttemberg", bundesland.Eigenschaft.Name);
                Assert.Equal(0, bundesland.Eigenschaft.Kirchensteuer.Count);
                Assert.Equal(1L, VallaliaDataConnector.ExecuteScalarLong(con, "SELECT COUNT(*) FROM land"));
                pool.GetManager<LandManager>().LoadUmsatzsteuerList(land);
                Assert.Equal(19m, Assert.Single(land.UmsatzsteuerCollection.Cast<UmsatzsteuerLand>()).Prozentsatz);
            }
        }

        [Fact]
        public void AFileHoldingAnotherTypeIsRefused()
        {
            string file = Path.Combine(laufwerk, "fremd.hbf");
            using (var writer = new LaenderFile(file, FileMode.Create, FileAccess.Write, FileShare.None))
                ForeignContentFile.Write(writer, new Uri("http://localhost/"));
            using (var reader = new LaenderFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Throws<SerializationException>(() => reader.GetContentData());
        }

        public void Dispose()
        {
            ConnectionStringCache.Clear();
            Directory.Delete(laufwerk, true);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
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
