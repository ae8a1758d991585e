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
    /// What the department editor (095 EditFachbereichControl and its text-block editor) loads: the area list it picks
    /// from and the text blocks that no department template holds, on a fresh PostgreSQL database on the server that
    /// VALLALIA_TEST_PG names; without it the tests do nothing.
    /// </summary>
    public sealed class FachbereichEditorTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public FachbereichEditorTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AreaListFindsTheAreasOfTheCentralDatabaseByNumber()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                VallaliaDataConnector.ExecuteNonQuery(con, "CREATE TABLE VorgangsBereiche (ID integer, Bezeichnung varchar(50), Laufwerk varchar(5), ZentralLaufwerk varchar(5))");
                VallaliaDataConnector.ExecuteNonQuery(con, "INSERT INTO VorgangsBereiche VALUES (2, 'Lohn', 'L', 'W'), (1, 'Fibu', 'K', 'W')");

                BereichList bereiche = BereichManager.LoadBereichList(con, 0);

                Assert.Equal(new[] { 1, 2 }, bereiche.ConvertAll(b => b.Nummer));
                Assert.True(bereiche.TryGetBereich(2, out Bereich lohn));
                Assert.Equal("Lohn", lohn.Name);
                Assert.False(bereiche.Contains(3));
            }
        }

        [Fact]
        public void UnassignedTextBlocksAreThoseOfNoLiveTemplateAndRemovedOnesDrop()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<FBVorlagenGruppeManager>().LoadList(new[] { 0L });
                pool.GetManager<FBVorlageBMTabelleManager>().LoadList(new[] { 0L });
                pool.GetManager<FBKorrBausteinManager>().LoadList(new[] { 0L });

                var bausteine = pool.GetManager<KorrBausteinManager>();
                var zugeordnet = new KorrBaustein { Bezeichnung = "Anschreiben" };
                var frei = new KorrBaustein { Bezeichnung = "Gruss" };
                var entfernt = new KorrBaustein { Bezeichnung = "Alt" };
                bausteine.InsertNew(zugeordnet);
                bausteine.InsertNew(frei);
                bausteine.InsertNew(entfernt);

                var fb = new Fachbereich { Bezeichnung = "Steuern", FachGuid = Guid.NewGuid() };
                var briefe = new FBVorlagenGruppeKorrBaustein { Bezeichnung = "Briefe", Fachbereich = fb };
                briefe.KorrBausteine.Add(new FBKorrBaustein { Gruppe = briefe, Baustein = zugeordnet });
                var alteZuordnung = new FBKorrBaustein { Gruppe = briefe, Baustein = entfernt };
                briefe.KorrBausteine.Add(alteZuordnung);
                fb.VorlagenKorrBausteine.Add(briefe);
                pool.GetManager<FachbereichManager>().Save(fb);
                // A deleted assignment no longer holds its block.
                pool.GetManager<FBKorrBausteinManager>().RemoveExisting(alteZuordnung.Id);

                Assert.Equal(new[] { "Alt", "Gruss" }, bausteine.LoadUnassignedBausteine().Select(b => b.Bezeichnung).OrderBy(n => n));

                bausteine.RemoveBausteine(new[] { entfernt });
                Assert.Equal("Gruss", Assert.Single(bausteine.LoadUnassignedBausteine()).Bezeichnung);
            }
        }

        [Fact]
        public void AnAreaLoadedWithItsStaffBringsTheStaffAssignedToItInTheirOrder()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<FBVorlagenGruppeManager>().LoadList(new[] { 0L });
                pool.GetManager<FBVorlageBMTabelleManager>().LoadList(new[] { 0L });
                pool.GetManager<FBKorrBausteinManager>().LoadList(new[] { 0L });

                var anna = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "AH" };
                var bernd = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "BK" };
                pool.GetManager<SbBaseManager>().InsertNew(anna);
                pool.GetManager<SbBaseManager>().InsertNew(bernd);

                var fb = new Fachbereich { Bezeichnung = "Steuern", FachGuid = Guid.NewGuid() };
                fb.Sachbearbeiter.Add(bernd);
                fb.Sachbearbeiter.Add(anna);
                fb.SachbearbeiterLoaded = true;
                var manager = pool.GetManager<FachbereichManager>();
                manager.Save(fb);

                Fachbereich loaded = manager.LoadFachbereich(fb.Id, true, false);

                Assert.True(loaded.SachbearbeiterLoaded);
                Assert.Equal(new[] { "BK", "AH" }, loaded.Sachbearbeiter.Select(s => s.Initialen).ToArray());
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
