using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Fibu;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// The clearing search rules of the older database (table clearingsucheneu) loaded as main rules with their
    /// sub-rules and imported as KAMSuche rows of a client, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class ClearingSucheTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_cs_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public ClearingSucheTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void RulesAreLoadedWithTheirSubRulesAndImportedWithPlaceholders()
        {
            if (adminConnectionString == null)
                return;

            string dbConnectionString = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(dbConnectionString,
                "CREATE TABLE clearingsucheneu (Art integer, Beleg text, Betrag numeric, Buchungstext text, GueltigBis timestamp, " +
                "Kostenstelle integer, Kostentraeger integer, KZSollHaben text, Steuerschluessel smallint, Gegenkonto integer, " +
                "Idx integer, Suchtext text, zuIdx integer);" +
                "INSERT INTO clearingsucheneu VALUES (1, '*.*.1', 500, 'Miete |am|', '2030-12-31', 0, 0, 'S', 0, 4210, 5, 'MIETE', 0);" +
                "INSERT INTO clearingsucheneu VALUES (1, '', 100, '', '2030-12-31', 0, 0, 'H', 0, 1200, 5, 'NEBENKOSTEN', 1);" +
                "INSERT INTO clearingsucheneu VALUES (1, '', 0, '', '2030-12-31', 0, 0, 'X', 0, 1300, 9, 'OHNE HAUPTREGEL', 1);");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                Dictionary<int, ClearingSuche> suchen = ClearingSucheManager.LoadClearingSuche<ClearingSuche>(con);

                ClearingSuche miete = Assert.Single(suchen.Values);
                Assert.Equal(5, suchen.Keys.Single());
                Assert.Equal(Vallalia.SollHabenKennzeichen.Soll, miete.KzSollHaben);
                Assert.Equal("NEBENKOSTEN", Assert.Single(miete.Unterkonten).Suchtext);

                ClearingSucheManager.ImportToPSQL(7, 3, suchen.Values, pool);
            }

            var zeilen = new List<(long Id, string Suchtext, string Buchungstext, long HauptbuchungId)>();
            using (var con = new NpgsqlConnection(dbConnectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand("SELECT id, suchtext, buchungstext, hauptbuchungid FROM kamsuche WHERE mandantid = 7 ORDER BY id", con))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        zeilen.Add((reader.GetInt64(0), reader.GetString(1), reader.IsDBNull(2) ? null : reader.GetString(2), reader.IsDBNull(3) ? 0 : reader.GetInt64(3)));
                }
            }

            Assert.Equal(2, zeilen.Count);
            Assert.Equal("MIETE", zeilen[0].Suchtext);
            Assert.Equal("[{\"Id\":301, \"Cn\":\"CT\", \"Value\":\"Miete \"},{\"Id\":206, \"Cn\":\"V\", \"Format\":\"MM.yyyy\"}]", zeilen[0].Buchungstext);
            Assert.Equal("NEBENKOSTEN", zeilen[1].Suchtext);
            Assert.Null(zeilen[1].Buchungstext);
            Assert.Equal(zeilen[0].Id, zeilen[1].HauptbuchungId);
        }

        [Fact]
        public void ATextWithOnlyUnknownTagsIsImportedAsOneFreeTextElement()
        {
            if (adminConnectionString == null)
                return;

            string dbConnectionString = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database }.ConnectionString;
            Execute(dbConnectionString,
                "CREATE TABLE clearingsucheneu (Art integer, Beleg text, Betrag numeric, Buchungstext text, GueltigBis timestamp, " +
                "Kostenstelle integer, Kostentraeger integer, KZSollHaben text, Steuerschluessel smallint, Gegenkonto integer, " +
                "Idx integer, Suchtext text, zuIdx integer);" +
                "INSERT INTO clearingsucheneu VALUES (1, '', 50, 'Abschlag |xy|', '2030-12-31', 0, 0, 'S', 0, 4210, 1, 'ABSCHLAG', 0);");

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
                ClearingSucheManager.ImportToPSQL(7, 3, ClearingSucheManager.LoadClearingSuche<ClearingSuche>(con).Values, pool);

            using (var con = new NpgsqlConnection(dbConnectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand("SELECT buchungstext FROM kamsuche WHERE mandantid = 7", con))
                    Assert.Equal("[{\"Id\":301, \"Cn\":\"CT\", \"Value\":\"Abschlag |xy|\"}]", cmd.ExecuteScalar());
            }
        }

        public void Dispose()
        {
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
