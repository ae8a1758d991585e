using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// When the ZIS designer (095 EditKundeninfoControl) changes the choices of a selection field, the persons' values
    /// that the field no longer offers are reset (KundeninfoWertPersonManager.ResetAuswahl), against the PostgreSQL
    /// server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class KundeninfoAuswahlResetTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_kar_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public KundeninfoAuswahlResetTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ChoicesTheFieldNoLongerOffersAreReset()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<KundeninfoWertPersonManager>();
                var mehrfach = new KundeninfoWert { Id = 3, Datentyp = KundeninfoDatentyp.Mehrfachauswahl, AuswahlAngaben = "A|B" };
                var einfach = new KundeninfoWert { Id = 4, Datentyp = KundeninfoDatentyp.Auswahl, AuswahlAngaben = "A|B" };
                manager.Save(new KundeninfoWertPerson { PersonId = 1, KundeninfoWertId = 3, WertText = "A|X|B" });
                manager.Save(new KundeninfoWertPerson { PersonId = 1, KundeninfoWertId = 4, WertText = "X" });
                manager.Save(new KundeninfoWertPerson { PersonId = 2, KundeninfoWertId = 4, WertText = "B" });
                manager.Save(new KundeninfoWertPerson { PersonId = 3, KundeninfoWertId = 4 });

                manager.ResetAuswahl(mehrfach);
                manager.ResetAuswahl(einfach);

                Assert.Equal("A|B", manager.LoadPersonWerte(1, new[] { 3L }).Values.Single().WertText);
                Assert.Equal(string.Empty, manager.LoadPersonWerte(1, new[] { 4L }).Values.Single().WertText ?? string.Empty);
                Assert.Equal("B", manager.LoadPersonWerte(2, new[] { 4L }).Values.Single().WertText);
            }
        }

        [Fact]
        public void AFreshMultipleSelectionValueReadsEmpty()
        {
            var wert = new KundeninfoWertPerson { KundeninfoWert = new KundeninfoWert { Datentyp = KundeninfoDatentyp.Mehrfachauswahl, AuswahlAngaben = "A|B" } };

            Assert.True(string.IsNullOrEmpty(wert.Wert));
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
