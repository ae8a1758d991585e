using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The service types (LEA) of an office area are read from its task database with their groups resolved, on a fresh
    /// PostgreSQL database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class LeaDefinitionLoaderTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public LeaDefinitionLoaderTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ServiceTypesAreLoadedWithTheirGroups()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                Assert.Empty(LeaManager.LoadAll(vorg).Leistungen);
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO leagruppen (id, bezeichnung, parentid) VALUES (1, 'Beratung', 0)");
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO lea (id, bezeichnung, gruppeid, mengeerforderlich) VALUES (10, 'Besprechung', 1, TRUE)");

                Assert.True(LeaManager.LoadAll(vorg).TryGetLea(10, out Leistungstyp lea));
                Assert.Equal("Beratung", lea.Parent.Bezeichnung);
                Assert.True(lea.MengeErforderlich);
                Assert.Null(LeaManager.LoadLeistungstypWOArtikel(vorg, 11));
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
