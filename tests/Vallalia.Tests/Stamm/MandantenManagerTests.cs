using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// A client is loaded from the client master (Mandanten with its accounting rows) of the organisation database.
    /// </summary>
    public sealed class MandantenManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_mdt_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantenManagerTests()
        {
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        [Fact]
        public void ClientIsLoadedWithItsAccountingSettings()
        {
            if (adminConnectionString == null)
                return;

            // the organisation database of a drive, whose connection creates the client master's tables
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey("M:", VallaliaDbTypEnum.Org, 0, true), new VallaliaConnectionString(ServerTypes.PostgreSQL,
                server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, database));
            using (var org = new VallaliaDbConnection("M:", VallaliaDbTypEnum.Org, false))
            {
                VallaliaDataConnector.ExecuteNonQuery(org, "INSERT INTO mandanten (mandantennummer, mandantenname, suchname) VALUES (7, 'Muster GmbH', 'MUSTER'), (8, 'Andere KG', 'ANDERE')");
                VallaliaDataConnector.ExecuteNonQuery(org, "INSERT INTO mandantenrew (mandantennummer, zeitraumfibu, ustzeitraum) VALUES (7, 3, 'V')");
                MandantBase mandant = MandantenManager.LoadMandant(org, 7);
                Assert.Equal(7u, mandant.Nummer);
                Assert.Equal("Muster GmbH", mandant.Name);
                Assert.Equal(3u, mandant.Rechnungswesen.ZeitraumFibu);
                Assert.Equal(UStVaIntervall.Vierteljaehrlich, mandant.Rechnungswesen.UStVaIntervall);
                Assert.Null(MandantenManager.LoadMandant(org, 9));
            }
        }

        public void Dispose()
        {
            ConnectionStringCache.Clear();
            if (adminConnectionString != null)
                Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
