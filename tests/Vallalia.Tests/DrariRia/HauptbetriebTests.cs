using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using DrariRia.Design;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// A main business's clearing accounts as HauptbetriebOverviewControl loads them, dissolving the main
    /// (MandantManager.RemoveBetriebe) and the clearing-account window it opens (VerrechnungskontenForm), against the PostgreSQL server that VALLALIA_TEST_PG names.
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

        [Fact]
        public void TheClearingAccountIsNotTypedInButItsCellButtonOpensTheAccountChoice()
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
                mandanten.SaveMandant(betriebA);
                mandanten.SaveMandant(betriebB);
                var konto = new Sachkonto { Nummer = "1590", MandantId = betriebA.Id };
                pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { konto });
                VerrechnungskontoZuordnungManager zuordnungen = pool.GetManager<VerrechnungskontoZuordnungManager>();
                zuordnungen.InsertNew(new VerrechnungskontoZuordnung { VerrechnungsMandant = haupt, Mandant = betriebA, Verrechnungskonto = konto });

                // as HauptbetriebOverviewControl loads the main's rows and offers the main and its businesses
                List<VerrechnungskontoZuordnung> geladen = zuordnungen.LoadVerrechnungskontenZuordnungen(haupt);
                foreach (VerrechnungskontoZuordnung zuordnung in geladen)
                {
                    zuordnungen.LoadVerrechnungskonto(zuordnung, false);
                    zuordnungen.LoadMandant(zuordnung, false);
                }
                var angeboten = new List<Mandant> { haupt };
                angeboten.AddRange(mandanten.GetBetriebe(haupt));

                using (var form = new VerrechnungskontenForm("W:", haupt, geladen, angeboten, true))
                using (var schliessen = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    // a window the click opens is closed, so that the test ends
                    schliessen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
                    schliessen.Start();
                    form.Show();
                    Application.DoEvents();
                    var grid = (C1FlexGridBase)typeof(VerrechnungskontenForm).GetField("vkzGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    int col = grid.Cols["Verrechnungskonto"].Index;
                    int row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                        .Single(r => ((VerrechnungskontoZuordnung)grid.Rows[r].DataSource).Mandant.Id == betriebB.Id);

                    // the account is not typed in: vkzGrid_StartEdit cancels the edit, and no editor opens
                    Assert.False(grid.StartEditing(row, col));
                    Assert.Null(grid.Editor);

                    // a click on the button at the right edge of the (last, stretched) account cell
                    grid.Select(row, col);
                    System.Drawing.Rectangle zelle = grid.GetCellRect(row, col);
                    var klick = new MouseEventArgs(MouseButtons.Left, 1, grid.ClientSize.Width - 5, zelle.Top + zelle.Height / 2, 0);
                    string auswahl = null;
                    // Mono's thread state of the message loops, whose context the stopped choice leaves behind (see below)
                    object thread = typeof(Application).GetNestedType("MWFThread", BindingFlags.NonPublic).GetProperty("Current").GetValue(null);
                    PropertyInfo context = thread.GetType().GetProperty("Context");
                    object vorher = context.GetValue(thread);
                    try
                    {
                        foreach (string maus in new[] { "OnMouseDown", "OnMouseUp" })
                            typeof(Control).GetMethod(maus, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { klick });
                    }
                    catch (TargetInvocationException x) when (x.InnerException is InvalidOperationException)
                    {
                        auswahl = x.InnerException.StackTrace;
                    }
                    // Mono leaves the end of the stopped choice's modal loop pending, which would end the next dialog opened; it is taken here.
                    // Its loop's context, with the disposed choice as main form, stays the thread's: later drop-downs and dialogs would use it
                    Application.DoEvents();
                    context.SetValue(thread, vorher);
                    // the click opens the account choice through vkzGrid_CellButtonClick; the choice loads the accounts through a
                    // ManagerPool(laufwerk) of its own, which does not connect here
                    Assert.Contains("VerrechnungskontenForm.vkzGrid_CellButtonClick", auswahl);
                    Assert.Contains("SachkontenAuswahlEx.LoadSachkonten", auswahl);
                }
            }
        }

        [Fact]
        public void AnAccountChosenInTheCancelledWindowLeavesTheCallersEntryAsItWas()
        {
            var haupt = new Mandant { Id = 1, Nummer = 100, Bezeichnung = "Haupt", IsHauptbetrieb = true };
            var betriebA = new Mandant { Id = 2, Nummer = 101, Bezeichnung = "Betrieb A" };
            var alt = new Sachkonto { Id = 10, Nummer = "1590", MandantId = 2 };
            var geladen = new List<VerrechnungskontoZuordnung> { new VerrechnungskontoZuordnung { VerrechnungsMandant = haupt, Mandant = betriebA, Verrechnungskonto = alt } };

            using (var form = new VerrechnungskontenForm("W:", haupt, geladen, new List<Mandant> { haupt, betriebA }, true))
            {
                form.Show();
                Application.DoEvents();
                // the account choice sets the row's account (SetVerrechnungskonto), then the user cancels
                form.EditVerrechnungskonten.Single(v => v.MandantId == betriebA.Id).Verrechnungskonto = new Sachkonto { Id = 11, Nummer = "1591", MandantId = 2 };
                form.CancelButton.PerformClick();
            }

            Assert.Same(alt, geladen[0].Verrechnungskonto);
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
