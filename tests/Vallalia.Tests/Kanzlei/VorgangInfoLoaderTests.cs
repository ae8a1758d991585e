using System;
using System.Collections.Generic;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The extra data of a task (table VorgInfo) read through VorgangManager.LoadVorgangInfo against a fresh PostgreSQL
    /// database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class VorgangInfoLoaderTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public VorgangInfoLoaderTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void InfoRowIsLoadedWithOffshoreFlagAndNoPassengers()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                VallaliaDataConnector.ExecuteNonQuery(con, "CREATE TABLE VorgInfo (VorgangID integer, Offshore integer, Zusatztaetigkeit varchar(100), " +
                    "FahrtID integer, UebernachtungID integer, MitfahrerIDs bytea)");
                VallaliaDataConnector.ExecuteNonQuery(con, "INSERT INTO VorgInfo VALUES (7, 1, 'Messe', 0, 0, NULL)");

                List<VorgangInfo> infos = VorgangManager.LoadVorgangInfo(con, new[] { 7, 8 });

                VorgangInfo info = Assert.Single(infos);
                Assert.Equal(7, info.VorgangId);
                Assert.True(info.Offshore);
                Assert.Equal("Messe", info.Zusatztaetigkeit);
                Assert.Empty(info.VorgangMitfahrerIds);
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
