using System;
using Npgsql;
using DrariRia;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// An office area saved with a group of correspondence templates, a subgroup and a text block, and loaded again
    /// through FachbereichManager, against a fresh PostgreSQL database on the server that VALLALIA_TEST_PG names;
    /// without it the test does nothing.
    /// </summary>
    public sealed class FachbereichVorlagenTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public FachbereichVorlagenTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TemplateGroupsComeBackAsMainGroupWithSubgroupAndBlock()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // The area's save reads the template tables before it writes them; the managers create a table on
                // first use, as the office's database already holds them.
                pool.GetManager<FBVorlagenGruppeManager>().LoadList(new[] { 0L });
                pool.GetManager<FBVorlageBMTabelleManager>().LoadList(new[] { 0L });
                pool.GetManager<FBKorrBausteinManager>().LoadList(new[] { 0L });

                var baustein = new KorrBaustein { Bezeichnung = "Anschreiben" };
                pool.GetManager<KorrBausteinManager>().InsertNew(baustein);

                var fb = new Fachbereich { Bezeichnung = "Steuern", FachGuid = Guid.NewGuid() };
                var briefe = new FBVorlagenGruppeKorrBaustein { Bezeichnung = "Briefe", Fachbereich = fb };
                var mahnungen = new FBVorlagenGruppeKorrBaustein { Bezeichnung = "Mahnungen", Fachbereich = fb, Hauptgruppe = briefe };
                briefe.Untergruppen.Add(mahnungen);
                mahnungen.KorrBausteine.Add(new FBKorrBaustein { Gruppe = mahnungen, Baustein = baustein });
                fb.VorlagenKorrBausteine.Add(briefe);

                var manager = pool.GetManager<FachbereichManager>();
                manager.Save(fb);

                Fachbereich loaded = manager.LoadFachbereich(fb.Id, false, false);
                manager.LoadVorlagenKorrBausteine(loaded);

                FBVorlagenGruppeKorrBaustein hauptgruppe = Assert.Single(loaded.VorlagenKorrBausteine);
                Assert.Equal("Briefe", hauptgruppe.Bezeichnung);
                FBVorlagenGruppeKorrBaustein untergruppe = Assert.Single(hauptgruppe.Untergruppen);
                Assert.Equal("Mahnungen", untergruppe.Bezeichnung);
                Assert.Equal("Anschreiben", Assert.Single(untergruppe.KorrBausteine).Baustein.Bezeichnung);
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
