using System;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Data
{
    /// <summary>
    /// The referential rules the 033 entities declare, applied when ManagerBase&lt;T&gt;.RemoveExisting marks an object deleted,
    /// against the PostgreSQL server that VALLALIA_TEST_PG names (a database of its own; without the variable the tests do nothing).
    /// </summary>
    public sealed class ReferentialRulesTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public ReferentialRulesTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
        }

        [Fact]
        public void DeletingADepartmentDeletesItsCascadeReferrersAndClearsItsSetNullReferences()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var fachbereiche = pool.GetManager<FachbereicheManager>();
                var lohn = new Fachbereiche { Nummer = 1, Bezeichnung = "Lohn" };
                var fibu = new Fachbereiche { Nummer = 2, Bezeichnung = "Fibu" };
                fachbereiche.InsertNew(lohn);
                fachbereiche.InsertNew(fibu);
                var leaSel = pool.GetManager<FBLeaSelManager>();
                var lohnSel = new FBLeaSel { FachbereichId = lohn.Id };
                var fibuSel = new FBLeaSel { FachbereichId = fibu.Id };
                leaSel.InsertNew(lohnSel);
                leaSel.InsertNew(fibuSel);
                var gruppen = pool.GetManager<FBVorlagenGruppeManager>();
                var gruppe = new FBVorlagenGruppe { Bezeichnung = "Briefe", FachbereichId = lohn.Id };
                gruppen.InsertNew(gruppe);

                Assert.True(fachbereiche.RemoveExisting(lohn.Id));

                // FBLeaSel.Fachbereich: OnReferredDeleted(Cascade); FBVorlagenGruppe.Fachbereich: OnReferredDeleted(SetNull).
                Assert.True(leaSel.LoadList(new[] { lohnSel.Id })[lohnSel.Id].Geloescht);
                Assert.False(leaSel.LoadList(new[] { fibuSel.Id })[fibuSel.Id].Geloescht);
                FBVorlagenGruppe geladen = gruppen.LoadList(new[] { gruppe.Id })[gruppe.Id];
                Assert.False(geladen.Geloescht);
                Assert.Equal(0, geladen.FachbereichId);
            }
        }

        [Fact]
        public void ATemplateDocumentIsDeletedWithTheLastTemplateThatRefersToIt()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var dokumente = pool.GetManager<DokBaseManager>();
                var dok = new DokBase { Dateiname = "mahnbrief.docx" };
                dokumente.InsertNew(dok);
                var vorlagen = pool.GetManager<ReweVorlagenManager>();
                var erste = new ReweVorlagen { Bezeichnung = "Mahnung 1", VorlageId = dok.Id };
                var zweite = new ReweVorlagen { Bezeichnung = "Mahnung 2", VorlageId = dok.Id };
                vorlagen.InsertNew(erste);
                vorlagen.InsertNew(zweite);

                // ReweVorlagen.Vorlage: OnReferrerDeleted(CascadeOrphaned).
                Assert.True(vorlagen.RemoveExisting(erste.Id));
                Assert.False(dokumente.LoadList(new[] { dok.Id })[dok.Id].Geloescht);
                Assert.True(vorlagen.RemoveExisting(zweite.Id));
                Assert.True(dokumente.LoadList(new[] { dok.Id })[dok.Id].Geloescht);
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
