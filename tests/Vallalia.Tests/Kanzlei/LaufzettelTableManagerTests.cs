using System;
using System.Linq;
using Npgsql;
using DrariRia;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Laufzettel;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// A checklist template (Laufzettel-Vorlage) saved and loaded through the LaufzettelTableManager against a fresh
    /// PostgreSQL database on the server that VALLALIA_TEST_PG names; without it the tests do nothing.
    /// </summary>
    public sealed class LaufzettelTableManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public LaufzettelTableManagerTests()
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
        public void ChecklistIsSavedAndLoadedWithRowsCellsSettingsAndPermissions()
        {
            if (adminConnectionString == null)
                return;

            long laufzettelId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var sb = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "AH" };
                pool.GetManager<SbBaseManager>().InsertNew(sb);
                var gruppe = new LaufzettelSbGruppe { Bezeichnung = "Buchhaltung" };
                gruppe.ResetSachbearbeiter(new[] { sb });
                pool.GetManager<LaufzettelSbGruppeManager>().SaveGruppe(gruppe);

                var desc = new LaufzettelDataDescription { Bezeichnung = "Konto", Funktion = LaufzettelFunction.AuswahlKonto };
                pool.GetManager<LaufzettelDataDescManager>().InsertNew(desc);

                var table = new LaufzettelTable { Bezeichnung = "Eingangsrechnung" };
                table.AddColumn();
                table.AddColumn().Width = 120;
                LaufzettelRow kopf = table.AddRow();
                LaufzettelRow pruefung = table.AddRow();
                table[0, 0].Displaytext = "Rechnung";
                table[1, 1].DataDesc = desc;
                pruefung.ResetSbGruppen(new[] { gruppe });

                var manager = pool.GetManager<LaufzettelTableManager>();
                manager.SaveLaufzettel(table);
                laufzettelId = table.LaufzettelId;
                Assert.True(laufzettelId > 0);
                Assert.Equal(pruefung.Settings.Id, table.Laufzettel.FirstPermissionRowId);

                // A removed row goes with its cells and settings on the next save.
                table.RemoveRow(kopf);
                table.AddRow();
                table[1, 0].Displaytext = "erledigt";
                manager.SaveLaufzettel(table);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<LaufzettelTableManager>();
                Assert.Equal("Eingangsrechnung", manager.LoadListTabellen(new long[0])[laufzettelId].Bezeichnung);

                LaufzettelTable loaded = manager.LoadFullLaufzettel<LaufzettelTable>(laufzettelId);
                Assert.Equal("Eingangsrechnung", loaded.Bezeichnung);
                Assert.Equal(2, loaded.RowCount);
                Assert.Equal(120, loaded.Columns[1].Width);
                Assert.Equal("erledigt", loaded[1, 0].Displaytext);
                Assert.Equal("Konto", loaded[0, 1].DataDesc.Bezeichnung);
                Assert.True(loaded.Rows[0].Statuszeile);
                Assert.Equal("Buchhaltung", loaded.Rows[0].SbGruppen.Single().Bezeichnung);
                Assert.Equal("AH", loaded.Rows[0].SbGruppen.Single().Sachbearbeiter.Single().Initialen);
                Assert.Same(loaded.Rows[0].Settings, loaded.Laufzettel.FirstPermissionRow);
                Assert.False(loaded.ChangedTable);

                manager.RemoveLaufzettel(loaded);
                Assert.False(manager.LoadListTabellen(new long[0]).ContainsKey(laufzettelId));
            }
        }

        [Fact]
        public void ClerkGroupKeepsOneLinkPerClerkWhenAClerkIsRemovedAndAddedAgain()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var sbManager = pool.GetManager<SbBaseManager>();
                var anna = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "AH" };
                var bernd = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "BK" };
                sbManager.InsertNew(anna);
                sbManager.InsertNew(bernd);

                var manager = pool.GetManager<LaufzettelSbGruppeManager>();
                var gruppe = new LaufzettelSbGruppe { Bezeichnung = "Lohn" };
                gruppe.ResetSachbearbeiter(new[] { anna, bernd });
                manager.SaveGruppe(gruppe);

                gruppe.ResetSachbearbeiter(new[] { anna });
                manager.SaveGruppe(gruppe);
                Assert.Equal(new[] { "AH" }, manager.LoadGruppen<LaufzettelSbGruppe>(new[] { gruppe.Id })[gruppe.Id].Sachbearbeiter.Select(sb => sb.Initialen));

                gruppe.ResetSachbearbeiter(new[] { anna, bernd });
                manager.SaveGruppe(gruppe);
                var loaded = manager.LoadGruppen<LaufzettelSbGruppe>()[gruppe.Id];
                Assert.Equal(new[] { "AH", "BK" }, loaded.Sachbearbeiter.Select(sb => sb.Initialen).OrderBy(i => i));
                // The removed link was restored, not inserted a second time.
                Assert.Equal(2, VallaliaDataConnector.ExecuteScalarInt(con, "SELECT COUNT(*) FROM laufzettelsb WHERE sbgruppeid = @Id", gruppe.Id));
            }
        }

        [Fact]
        public void ClerkGroupWithAClerkListedTwiceIsSavedAgainWithOneLink()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var anna = new Sachbearbeiter(new FirmaCollection(new Firma[0]), 0) { Initialen = "AH" };
                pool.GetManager<SbBaseManager>().InsertNew(anna);

                var manager = pool.GetManager<LaufzettelSbGruppeManager>();
                var gruppe = new LaufzettelSbGruppe { Bezeichnung = "Lohn" };
                gruppe.ResetSachbearbeiter(new[] { anna, anna });
                manager.SaveGruppe(gruppe);
                manager.SaveGruppe(gruppe);

                Assert.Equal(1, VallaliaDataConnector.ExecuteScalarInt(con, "SELECT COUNT(*) FROM laufzettelsb WHERE sbgruppeid = @Id", gruppe.Id));
            }
        }

        [Fact]
        public void RemovingTheTemplateOfARepeatedRowRemovesItsFirstCopy()
        {
            var table = new LaufzettelTable { Bezeichnung = "Eingangsrechnung" };
            table.AddColumn();
            LaufzettelRow vorlage = table.AddRow();
            vorlage.Wiederholungsbereich = true;
            table.AddRow();
            var laufzettel = new Laufzettel { Tabelle = table };
            laufzettel.InsertDynamicRow(vorlage);
            LaufzettelRow zweite = laufzettel.InsertDynamicRow(vorlage);

            laufzettel.RemoveDynamicRow(vorlage);

            Assert.Equal(3, table.RowCount);
            Assert.Same(vorlage, table.Rows[0]);
            Assert.Same(zweite, table.Rows[1]);
            Assert.Same(vorlage, zweite.ZeileOriginal);
        }

        [Fact]
        public void RemovingASavedChecklistReportsSuccess()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var table = new LaufzettelTable { Bezeichnung = "Ausgangsrechnung" };
                table.AddColumn();
                table.AddRow();
                table[0, 0].Displaytext = "Rechnung";
                var manager = pool.GetManager<LaufzettelTableManager>();
                manager.SaveLaufzettel(table);

                Assert.True(manager.RemoveLaufzettel(table.LaufzettelId));
                Assert.False(manager.LoadListTabellen(new long[0]).ContainsKey(table.LaufzettelId));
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
