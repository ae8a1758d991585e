using System;
using System.Linq;
using System.Windows.Forms;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Stamm.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The area and service picker (115 BereichLeistungSelectionDialog) loads the areas of the central database and
    /// lays out the service types or groups of an area as the LeistungsSelector offers them, on a fresh PostgreSQL
    /// database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class BereichLeistungSelectionTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BereichLeistungSelectionTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AreasAndServicesAreOfferedAsTheSelectorPicksThem()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            {
                VallaliaDataConnector.ExecuteNonQuery(con, "CREATE TABLE VorgangsBereiche (ID integer, Bezeichnung varchar(50), Laufwerk varchar(5), ZentralLaufwerk varchar(5))");
                VallaliaDataConnector.ExecuteNonQuery(con, "INSERT INTO VorgangsBereiche VALUES (2, 'Lohn', 'L', 'W'), (0, 'kaputt', 'K', 'W'), (1, 'Fibu', 'K', 'W')");
                Assert.Equal(new[] { "1 Fibu", "2 Lohn" }, BereichManager.LoadBereiche(con).Select(b => b.Nummer + " " + b.Name));

                LeaManager.LoadAll(con);
                VallaliaDataConnector.ExecuteNonQuery(con, "INSERT INTO leagruppen (id, bezeichnung, parentid) VALUES (1, 'Beratung', 0), (2, 'Gutachten', 1)");
                VallaliaDataConnector.ExecuteNonQuery(con, "INSERT INTO lea (id, bezeichnung, gruppeid) VALUES (10, 'Besprechung', 1), (11, 'Wertgutachten', 2), (12, 'Fahrt', 0)");
                LeaDefinition definition = LeaManager.LoadAll(con);

                // Services: groups nest, each service under its group, one without a group at the top.
                var tree = new TreeView();
                TreeNode found = BereichLeistungSelectionDialog.FillTree(tree.Nodes, definition, BereichLeistungSelectionDialog.Selection.Leistungstyp, 11);
                Assert.Equal(new[] { "Beratung", "Fahrt" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode beratung = tree.Nodes[0];
                Assert.Equal(new[] { "Gutachten", "Besprechung" }, beratung.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(11, ((Leistungstyp)found.Tag).Id);
                Assert.Same(beratung.Nodes[0], found.Parent);

                // Groups: only groups, and a service number is no group number.
                tree = new TreeView();
                Assert.Null(BereichLeistungSelectionDialog.FillTree(tree.Nodes, definition, BereichLeistungSelectionDialog.Selection.Leistungsgruppe, 10));
                Assert.Equal("Gutachten", tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
                Assert.Empty(tree.Nodes[0].Nodes[0].Nodes);
                found = BereichLeistungSelectionDialog.FillTree(new TreeView().Nodes, definition, BereichLeistungSelectionDialog.Selection.Leistungsgruppe, 2);
                Assert.Equal("Gutachten", ((Leistungsgruppe)found.Tag).Bezeichnung);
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
