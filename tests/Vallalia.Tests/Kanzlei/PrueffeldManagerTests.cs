using System;
using System.Linq;
using Npgsql;
using DrariRia;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// Check fields (Prüffelder) with their clerks saved, changed and removed through PrueffeldManager, as
    /// PrueffelderForm does, against a fresh PostgreSQL database on the server that VALLALIA_TEST_PG names;
    /// without it the test does nothing.
    /// </summary>
    public sealed class PrueffeldManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PrueffeldManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void CheckFieldKeepsItsClerksAcrossSaveAndRemove()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var anna = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "AH" };
                var bernd = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "BK" };
                pool.GetManager<SbBaseManager>().InsertNew(anna);
                pool.GetManager<SbBaseManager>().InsertNew(bernd);

                PrueffeldManager manager = pool.GetManager<PrueffeldManager>();
                var feld = new Prueffeld { Nummer = 7, Bezeichnung = "Umsatzerlöse" };
                feld.Sachbearbeiter.Add(anna);
                feld.Sachbearbeiter.Add(bernd);
                feld.SachbearbeiterLoaded = true;
                manager.SavePrueffeld(feld);
                Assert.Equal(feld.Id, manager.ExistsNummer(7));
                Assert.Equal(0, manager.ExistsNummer(8));

                Prueffeld geladen = manager.LoadPrueffeld(feld.Id);
                manager.LoadPrueffeldSachbearbeiter(new[] { geladen });
                Assert.Equal(new[] { "AH", "BK" }, geladen.Sachbearbeiter.Select(s => s.Initialen).OrderBy(i => i).ToArray());
                Assert.False(geladen.ChangedSachbearbeiter);

                geladen.Sachbearbeiter.Remove(geladen.Sachbearbeiter.First(s => s.Initialen == "AH"));
                manager.SavePrueffeld(geladen);
                Prueffeld wieder = manager.LoadPrueffelder()[feld.Id];
                manager.LoadPrueffeldSachbearbeiter(new[] { wieder });
                Assert.Equal("BK", Assert.Single(wieder.Sachbearbeiter).Initialen);

                Assert.True(manager.IsDeletable(feld.Id));
                manager.RemovePrueffeld(wieder);
                Assert.Empty(manager.LoadPrueffelder());
                Assert.Equal(0, manager.ExistsNummer(7));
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
