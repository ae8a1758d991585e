using System;
using System.Linq;
using System.Reflection;
using C1.Win.C1FlexGrid;
using DrariRia;
using DrariRia.Controls.Edit;
using Npgsql;
using Vallalia.Data;
using Vallalia.Steuern;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// The person editor's "Steuern" tab: 095 EditPersonControl hosts EditPersonSteuernControl with the tax kind its designer
    /// sets (Unbekannt: every kind the tab lists) and hands it the person as PersonForm loads it, on a database made for the
    /// run on the server that VALLALIA_TEST_PG names (without the variable the test does nothing). The editor itself asks the
    /// licence in its constructor (VallaliaLizenz.IstETLLizenz, through hmdmenue.dll); that check stays, so the test starts
    /// behind it with the tab's control.
    /// </summary>
    public sealed class PersonSteuernTabTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_pst_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PersonSteuernTabTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheTabShowsTheStoredLiabilitiesOfAPersonAndOfACompany()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new ExtendedDbManager(pool))
            {
                var anna = new NatuerlichePerson();
                anna.Daten.Eigenschaft.Name1 = "Berger";
                var gmbh = new JuristischePerson();
                gmbh.Daten.Eigenschaft.Name1 = "Muster GmbH";
                pool.GetManager<PersonManager>().SavePerson(anna);
                pool.GetManager<PersonManager>().SavePerson(gmbh);
                long est = Pflicht(pool, anna, Steuerarten.Einkommensteuer);
                long ust = Pflicht(pool, anna, Steuerarten.Umsatzsteuer);
                long kst = Pflicht(pool, gmbh, Steuerarten.Koerperschaftsteuer);

                // as EditPersonControl's designer sets the tab's control
                using (var tab = new EditPersonSteuernControl { SteuerArt = Steuerarten.Unbekannt })
                {
                    tab.Init("W:", null, con);

                    tab.SetPerson(manager.LoadPersonen(new[] { anna.Id }, DateTime.MinValue)[0].Person, con);
                    Assert.Equal(Steuerarten.Einkommensteuer, Shown(tab, est));
                    Assert.Equal(Steuerarten.Umsatzsteuer, Shown(tab, ust));

                    tab.SetPerson(manager.LoadPersonen(new[] { gmbh.Id }, DateTime.MinValue)[0].Person, con);
                    Assert.Equal(Steuerarten.Koerperschaftsteuer, Shown(tab, kst));
                }
            }
        }

        [Fact]
        public void ALiabilityTakenFromThePersonAndGivenBackIsStillStoredAfterSaving()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new ExtendedDbManager(pool))
            {
                var anna = new NatuerlichePerson();
                anna.Daten.Eigenschaft.Name1 = "Berger";
                pool.GetManager<PersonManager>().SavePerson(anna);
                long est = Pflicht(pool, anna, Steuerarten.Einkommensteuer);

                using (var tab = new EditPersonSteuernControl { SteuerArt = Steuerarten.Unbekannt })
                {
                    tab.Init("W:", null, con);
                    tab.SetPerson(manager.LoadPersonen(new[] { anna.Id }, DateTime.MinValue)[0].Person, con);

                    // in the row's "Zuordnung" drop-down the user picks nobody, then the person again, and saves
                    C1FlexGridBase grid = Grid(tab);
                    int row = Row(grid, tab, est);
                    grid[row, "Zuordnung"] = "None";
                    grid[row, "Zuordnung"] = "Person";
                    tab.Save(con);
                }

                var gespeichert = pool.GetManager<PersonManager>().LoadAllSteuerpflichten(anna.Id, DateTime.Today).Where(z => z.Eigenschaft.Id == est).ToList();
                Assert.False(Assert.Single(gespeichert).Eigenschaft.Geloescht);
            }
        }

        [Fact]
        public void APeriodThatEndsBeforeItBeginsIsRefused()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new ExtendedDbManager(pool))
            {
                var anna = new NatuerlichePerson();
                anna.Daten.Eigenschaft.Name1 = "Berger";
                pool.GetManager<PersonManager>().SavePerson(anna);
                long est = Pflicht(pool, anna, Steuerarten.Einkommensteuer);

                using (var tab = new EditPersonSteuernControl { SteuerArt = Steuerarten.Unbekannt })
                {
                    tab.Init("W:", null, con);
                    tab.SetPerson(manager.LoadPersonen(new[] { anna.Id }, DateTime.MinValue)[0].Person, con);
                    C1FlexGridBase grid = Grid(tab);
                    int row = Row(grid, tab, est);
                    // the tax office as its cell button's choice sets it; the stored row from 01.01.2020 on is then complete
                    grid[row, "FA"] = new Finanzamt { Name = "Finanzamt Musterstadt" };
                    Assert.True(tab.ValidSettings());

                    grid[row, "GueltigBis"] = new DateTime(2019, 12, 31);
                    Assert.False(tab.ValidSettings());
                }
            }
        }

        /// <summary>The tab's grid of liabilities.</summary>
        private static C1FlexGridBase Grid(EditPersonSteuernControl tab) =>
            (C1FlexGridBase)typeof(EditPersonSteuernControl).GetField("steuerpflichtenGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab);

        /// <summary>The grid row the tab selects for the liability with this id.</summary>
        private static int Row(C1FlexGridBase grid, EditPersonSteuernControl tab, long steuerpflichtId)
        {
            tab.SelectedSteuerpflichtId = steuerpflichtId;
            Assert.Equal(steuerpflichtId, tab.SelectedSteuerpflicht.Id);
            return grid.Row;
        }

        /// <summary>The kind of the liability the tab selects for this id (null: no row shows it).</summary>
        private static Steuerarten? Shown(EditPersonSteuernControl tab, long steuerpflichtId)
        {
            tab.SelectedSteuerpflichtId = steuerpflichtId;
            Steuerpflicht selected = tab.SelectedSteuerpflicht;
            return selected != null && selected.Id == steuerpflichtId ? selected.Steuerart : (Steuerarten?)null;
        }

        private static long Pflicht(ManagerPool pool, Person person, Steuerarten art)
        {
            var steuerpflicht = new Steuerpflicht { Steuerart = art, StNr = "12/345/67890" };
            pool.GetManager<SteuerpflichtManager>().InsertNew(steuerpflicht);
            pool.GetManager<PersonManager>().AddSteuerpflichten(new DateTime(2020, 1, 1), DateTime.MaxValue, person.Id, steuerpflicht.Id);
            return steuerpflicht.Id;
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
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
