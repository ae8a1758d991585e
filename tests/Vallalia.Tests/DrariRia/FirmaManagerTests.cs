using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The company list (FirmenControl) loads the companies through FirmaManager.LoadFirmen, deleted ones only when asked,
    /// against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class FirmaManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_fi_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public FirmaManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void DeletedCompaniesAreListedOnlyWhenAsked()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                FirmaManager manager = pool.GetManager<FirmaManager>();
                var kept = new Firma { Nummer = 1, Bezeichnung = "Hauptsitz" };
                var closed = new Firma { Nummer = 2, Bezeichnung = "Filiale" };
                manager.Save(kept);
                manager.Save(closed);
                manager.RemoveExisting(closed);

                Assert.Equal(new[] { kept.Id }, manager.LoadFirmen(false).Select(f => f.Id).ToArray());
                Assert.Equal(new[] { kept.Id, closed.Id }, manager.LoadFirmen(true).Select(f => f.Id).ToArray());
                Assert.True(manager.LoadFirmen(true).Single(f => f.Id == closed.Id).Geloescht);
            }
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        public void Dispose()
        {
            if (adminConnectionString != null)
            {
                NpgsqlConnection.ClearAllPools();
                Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
            }
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
