using System;
using System.Linq;
using DrariRia;
using DrariRia.Controls;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// The bank search of the bank selection (OeffEinrichtungListForm): its list control shows the saved banks and the
    /// search text filters them by name or bank code.
    /// </summary>
    public sealed class BankSearchTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_bk_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BankSearchTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void SearchTextFiltersTheBanksByNameAndBankCode()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var control = new OeffEinrichtungenControl())
            {
                BankManager banks = pool.GetManager<BankManager>();
                banks.InsertNew(new Bank { Name = "Förde Sparkasse", BLZ = 21050170, BIC = "NOLADE21KIE" });
                banks.InsertNew(new Bank { Name = "Kieler Volksbank", BLZ = 21090007, BIC = "GENODEF1KIL" });
                var geschlossen = new Bank { Name = "Sparkasse Alt", BLZ = 21050000 };
                banks.InsertNew(geschlossen);
                banks.RemoveExisting(geschlossen);

                control.Display("W:", pool, DateTime.Now, OeffEinrichtungExtendedTypes.Bank);
                Assert.Equal(2, control.BindList.Count);

                control.SetFilter("SPARKASSE");
                Assert.Equal("Förde Sparkasse", Assert.Single(control.BindList.Cast<OeffEinrichtungExtended>()).Name);

                control.SetFilter("2109");
                Bank found = Assert.IsType<Bank>(Assert.Single(control.BindList.Cast<OeffEinrichtungExtended>()).OeffEinrichtung);
                Assert.Equal("GENODEF1KIL", found.BIC);

                control.ResetList();
                Assert.Equal(2, control.BindList.Count);
            }
        }

        [Fact]
        public void TheBankListPaints()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var control = new OeffEinrichtungenControl { Width = 800, Height = 300 })
            {
                pool.GetManager<BankManager>().InsertNew(new Bank { Name = "Förde Sparkasse", BLZ = 21050170, BIC = "NOLADE21KIE" });
                control.Display("W:", pool, DateTime.Now, OeffEinrichtungExtendedTypes.Bank);

                // the list's grid draws its header cells itself (ProfessionalFlexGrid.OnOwnerDrawCell); the kind column has no width
                var grid = control.Controls.OfType<Vallalia.Common.Controls.ProfessionalFlexGrid>().Single();
                using (var bild = new System.Drawing.Bitmap(grid.Width, grid.Height))
                    grid.DrawToBitmap(bild, new System.Drawing.Rectangle(0, 0, grid.Width, grid.Height));
            }
        }

        [Fact]
        public void TheBanksShowInTheGridAfterTheListWasShownWithoutAKind()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var control = new OeffEinrichtungenControl())
            {
                pool.GetManager<BankManager>().InsertNew(new Bank { Name = "Förde Sparkasse", BLZ = 21050170, BIC = "NOLADE21KIE" });

                control.Display("W:", pool, DateTime.Now, OeffEinrichtungExtendedTypes.None);
                control.Display("W:", pool, DateTime.Now, OeffEinrichtungExtendedTypes.Bank);

                var grid = control.Controls.OfType<Vallalia.Common.Controls.ProfessionalFlexGrid>().Single();
                var zeilen = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => grid.Rows[r].DataSource);
                Assert.Equal("Förde Sparkasse", Assert.Single(zeilen.OfType<OeffEinrichtungExtended>()).Name);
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
