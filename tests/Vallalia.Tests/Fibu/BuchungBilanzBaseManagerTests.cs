using System;
using System.Data.Common;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// A posting saved through the pool's BuchungBilanzBaseManager and read back, both by the manager and by the
    /// hand-written queries of the booking managers (StandardFieldList after a marker column, LoadFromReader from the
    /// column after it). Runs against the PostgreSQL server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class BuchungBilanzBaseManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_fibu_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BuchungBilanzBaseManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void APostingIsSavedLoadedByQueryAndDeleted()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<BuchungBilanzBaseManager>();
                var buchung = new BuchungBilanz
                {
                    MandantId = 7,
                    WirtschaftsjahrId = 3,
                    Nummer = 12,
                    Belegnummer = "RE-4711",
                    Belegdatum = new DateTime(2026, 3, 31),
                    Zusatztext = "Miete 'März'",
                    Betrag = 119.00m,
                    SollHaben = SollHabenKennzeichen.Soll,
                    Typ = BuchungBilanzTypen.Finanzbuchhaltung,
                    KontoId = 4210,
                    GKontoId = 1200,
                };
                manager.Save(buchung);
                Assert.True(buchung.Id > 0);
                Assert.False(buchung.Changed);
                manager.Save(new BuchungBilanz { MandantId = 8, Nummer = 1, Betrag = 1m });

                BuchungBilanz geladen = manager.LoadList<BuchungBilanz>(new[] { buchung.Id })[buchung.Id];
                Assert.Equal("RE-4711", geladen.Belegnummer);
                Assert.Equal(119.00m, geladen.Betrag);
                Assert.Equal(SollHabenKennzeichen.Soll, geladen.SollHaben);

                string sql = "SELECT NULL AS startIdxBuchung, " + BuchungBilanzBaseManager.StandardFieldList + " FROM " + BuchungBilanzBaseManager.StandardFromList
                    + " WHERE " + BuchungBilanzBaseManager.StandardFromList + ".mandantid = @MandantId";
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(con, sql, 7L))
                {
                    Assert.True(reader.Read());
                    var gelesen = new BuchungBilanz();
                    BuchungBilanzBaseManager.LoadFromReader(reader, gelesen, 1);
                    Assert.False(reader.Read());
                    Assert.Equal(buchung.Id, gelesen.Id);
                    Assert.Equal(12L, gelesen.Nummer);
                    Assert.Equal(new DateTime(2026, 3, 31), gelesen.Belegdatum);
                    Assert.Equal("Miete 'März'", gelesen.Zusatztext);
                    Assert.Equal(BuchungBilanzTypen.Finanzbuchhaltung, gelesen.Typ);
                    Assert.Equal(4210L, gelesen.KontoId);
                    Assert.Equal(1200L, gelesen.GKontoId);
                    Assert.False(gelesen.Changed);
                }

                Assert.True(manager.RemoveExisting(buchung));
                Assert.False(manager.RemoveExisting(buchung.Id));
                Assert.DoesNotContain(buchung.Id, manager.LoadList<BuchungBilanz>(new long[0]).Keys);
                Assert.True(manager.LoadList<BuchungBilanz>(new[] { buchung.Id })[buchung.Id].Geloescht);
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
