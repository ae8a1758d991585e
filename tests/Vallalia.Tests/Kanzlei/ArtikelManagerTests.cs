using System;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The articles of an area as the ZIS person values show their names (ArtikelManager.LoadArtikelList over the area's
    /// database), against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class ArtikelManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_art_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public ArtikelManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheArticlesOfAnAreaAreListedByNumber()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                Assert.Empty(ArtikelManager.LoadArtikelList(vorg));
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO artikel (nummer, bezeichnung, art) VALUES (@N1, @B1, @A1), (@N2, @B2, @A2)",
                    "100", "Beratung", (int)GebuehrenArten.Zeit, "200", "Altartikel", 99);

                ArtikelList list = ArtikelManager.LoadArtikelList(vorg);
                Assert.True(list.TryGetArtikel("100", out ArtikelBase beratung));
                Assert.IsType<ZeitGebuehr>(beratung);
                Assert.Equal("Beratung", beratung.Bezeichnung);
                Assert.IsType<InvalidArtikel>(list.Single(a => a.Nummer == "200"));
            }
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
