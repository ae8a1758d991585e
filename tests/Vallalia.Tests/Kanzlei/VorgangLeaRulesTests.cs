using System;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Stamm;
using Vallalia.Stamm.Kanzlei;
using Xunit;
using Sachbearbeiter = Vallalia.Stamm.Sachbearbeiter.Sachbearbeiter;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// A task entry is refused by the rules of its service type as LeaManager reads them (article, required time), on a
    /// fresh PostgreSQL database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class VorgangLeaRulesTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public VorgangLeaRulesTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void EntryIsRefusedForUnknownArticleAndMissingTime()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var vorg = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                LeaManager.LoadAll(vorg);
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO lea (id, bezeichnung, artikelnr) VALUES (20, 'Gutachten', 'X1')");
                VallaliaDataConnector.ExecuteNonQuery(vorg, "INSERT INTO lea (id, bezeichnung, zeiteingabe, zeiterforderlich) VALUES (21, 'Beratung', TRUE, TRUE)");
                LeaDefinition definition = LeaManager.LoadAll(vorg);
                Assert.True(definition.TryGetLea(20, out Leistungstyp gutachten));
                Assert.True(definition.TryGetLea(21, out Leistungstyp beratung));

                // Invalid master data reaches the caller wrapped, argument errors unwrapped.
                Assert.IsType<InvalidStammdatenException>(Assert.Throws<ApplicationException>(() => Create(vorg, gutachten)).InnerException);
                Assert.Throws<VorgangArgumentException>(() => Create(vorg, beratung));
            }
        }

        private static LeaErfassungBase Create(VallaliaDbConnection vorg, Leistungstyp lea)
        {
            VorgangStatus status = VorgangStatus.Offen;
            return VorgangManager.CreateVorgang<LeaErfassungBase>(vorg, new Adresse(), new Sachbearbeiter(), lea, DateTime.Today,
                TimeSpan.Zero, 0m, null, null, MonatJahr.Empty, ref status, null, null, 0m, default(Zehntel), 0m, 0, false, false, out bool _, laufwerk: null);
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
