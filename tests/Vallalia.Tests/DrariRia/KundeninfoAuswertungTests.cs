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
    /// Customer-info reports with their columns as the ZIS report designer (ZisAuswertungenDesignerForm) saves, reloads and
    /// removes them, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class KundeninfoAuswertungTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_kia_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public KundeninfoAuswertungTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ReportColumnsAreSavedInOrderAndRemovedColumnsAndReportsStayAway()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var gruppe = new KundeninfoGruppe { Bezeichnung = "Betrieb" };
                var umsatz = new KundeninfoWert { KundeninfoGruppe = gruppe, Bezeichnung = "Umsatz", Datentyp = KundeninfoDatentyp.Numerisch };
                var branche = new KundeninfoWert { KundeninfoGruppe = gruppe, Bezeichnung = "Branche", Datentyp = KundeninfoDatentyp.Text, Sortindex = 1 };
                gruppe.Values.Add(umsatz);
                gruppe.Values.Add(branche);
                pool.GetManager<KundeninfoGruppeManager>().Save(gruppe);

                KundeninfoAuswertungManager manager = pool.GetManager<KundeninfoAuswertungManager>();
                var auswertung = new KundeninfoAuswertung { Bezeichnung = "Umsätze" };
                auswertung.Cols.AddNew(umsatz).Summenanzeige = true;
                auswertung.Cols.AddNew(branche);
                Assert.True(auswertung.Cols.ItemMoveUp(auswertung.Cols[1]));
                manager.Save(new[] { auswertung });

                KundeninfoAuswertung geladen = manager.LoadAuswertungen<KundeninfoAuswertung>().Single();
                Assert.False(geladen.ColsLoaded);
                manager.LoadCols(geladen);
                Assert.Equal(new[] { "Branche", "Umsatz" }, geladen.Cols.Select(c => c.Wert.Bezeichnung));
                Assert.True(geladen.Cols[1].Summenanzeige);
                Assert.False(geladen.Changed);

                geladen.Cols.Remove(geladen.Cols[0]);
                manager.Save(new[] { geladen });
                KundeninfoAuswertung neu = manager.LoadAuswertungen<KundeninfoAuswertung>().Single();
                manager.LoadCols(neu);
                Assert.Equal("Umsatz", neu.Cols.Single().Wert.Bezeichnung);

                manager.Remove(new[] { neu });
                Assert.Empty(manager.LoadAuswertungen<KundeninfoAuswertung>());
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
