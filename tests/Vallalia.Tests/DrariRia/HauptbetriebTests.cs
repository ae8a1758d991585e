using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// A main business's clearing accounts as HauptbetriebOverviewControl loads them, and dissolving the main
    /// (MandantManager.RemoveBetriebe), against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class HauptbetriebTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_hb_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public HauptbetriebTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void DissolvingAMainDetachesItsBusinessesAndDropsTheirClearingAccounts()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager mandanten = pool.GetManager<MandantManager>();
                var haupt = new Mandant { Nummer = 100, Bezeichnung = "Haupt", IsHauptbetrieb = true };
                mandanten.SaveMandant(haupt);
                var betriebA = new Mandant { Nummer = 101, Bezeichnung = "Betrieb A", Hauptbetrieb = haupt };
                var betriebB = new Mandant { Nummer = 102, Bezeichnung = "Betrieb B", Hauptbetrieb = haupt };
                var fremd = new Mandant { Nummer = 200, Bezeichnung = "Fremd" };
                mandanten.SaveMandant(betriebA);
                mandanten.SaveMandant(betriebB);
                mandanten.SaveMandant(fremd);

                var konto = new Sachkonto { Nummer = "1590", MandantId = betriebA.Id };
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { konto });

                VerrechnungskontoZuordnungManager zuordnungen = pool.GetManager<VerrechnungskontoZuordnungManager>();
                zuordnungen.InsertNew(new VerrechnungskontoZuordnung { VerrechnungsMandant = haupt, Mandant = betriebA, Verrechnungskonto = konto });
                zuordnungen.InsertNew(new VerrechnungskontoZuordnung { VerrechnungsMandant = betriebB, Mandant = haupt, Verrechnungskonto = konto });
                zuordnungen.InsertNew(new VerrechnungskontoZuordnung { VerrechnungsMandant = fremd, Mandant = fremd, Verrechnungskonto = konto });

                // What the overview shows for the main: its row names the business it clears with and the account.
                var geladen = Assert.Single(zuordnungen.LoadVerrechnungskontenZuordnungen(haupt));
                zuordnungen.LoadVerrechnungskonto(geladen, false);
                zuordnungen.LoadMandant(geladen, false);
                Assert.Equal(konto.Id, geladen.Verrechnungskonto.Id);
                Assert.Equal("Betrieb A", geladen.Mandant.Bezeichnung);
                Assert.Equal(new[] { 101, 102 }, mandanten.GetBetriebe(haupt).Select(m => m.Nummer).ToArray());

                mandanten.RemoveBetriebe(haupt);

                Assert.Empty(mandanten.GetBetriebe(haupt));
                Assert.Equal(0, mandanten.LoadMandant<Mandant>(betriebB.Id).HauptbetriebId);
                Assert.Empty(zuordnungen.LoadVerrechnungskontenZuordnungen(haupt));
                Assert.Empty(zuordnungen.LoadVerrechnungskontenZuordnungen(betriebB));
                Assert.Single(zuordnungen.LoadVerrechnungskontenZuordnungen(fremd));
            }
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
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
