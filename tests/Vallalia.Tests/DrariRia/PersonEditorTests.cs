using System;
using System.Drawing;
using System.Linq;
using C1.Win.C1FlexGrid;
using DrariRia;
using DrariRia.Controls.Edit;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// A person's editor (Editor.ShowDialogPerson opens PersonForm, which hosts EditPersonControl) on a database made for
    /// the run on the server that VALLALIA_TEST_PG names. The control's constructor asks the licence (VallaliaLizenz.IstETLLizenz,
    /// through hmdmenue.dll) and the form and Save open their pool with the signed-in clerk's credentials: both checks stay,
    /// so the test starts behind them, with what the form loads (ExtendedDbManager.LoadPersonen, as PersonForm.OnShown) and
    /// what Save writes (PersonManager.SavePerson) on the run's connection.
    /// </summary>
    public sealed class PersonEditorTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_pe_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PersonEditorTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheEditedNameIsSavedAndReloaded()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new ExtendedDbManager(pool))
            {
                var anna = new NatuerlichePerson();
                anna.Daten.Eigenschaft.Name1 = "Müller";
                anna.Daten.Eigenschaft.Vorname1 = "Anna";
                pool.GetManager<PersonManager>().SavePerson(anna);

                var person = (NatuerlichePerson)manager.LoadPersonen(new[] { anna.Id }, DateTime.MinValue)[0].Person;
                // The field the editor binds to the name box (EditPersonendatenControl: "Name1" of the person's data).
                person.Daten.Eigenschaft.Name1 = "Meier";
                pool.GetManager<PersonManager>().SavePerson(person);

                var geladen = (NatuerlichePerson)manager.LoadPersonen(new[] { anna.Id }, DateTime.MinValue)[0].Person;
                Assert.Equal("Meier", geladen.Daten.Eigenschaft.Name1);
                Assert.Equal("Anna", geladen.Daten.Eigenschaft.Vorname1);
            }
        }

        [Fact]
        public void TwoBankAccountsWithOneIbanShowTheirRowsErrorSignOnceRefused()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new ExtendedDbManager(pool))
            using (var control = new EditPersonBankverbindungenControl { Size = new Size(900, 600) })
            {
                var anna = new NatuerlichePerson();
                anna.AddBankverbindungen(new Bankverbindung { IBAN = "DE02120300000000202051" }, DateTime.MinValue, DateTime.MaxValue);
                anna.AddBankverbindungen(new Bankverbindung { IBAN = "DE02120300000000202051" }, DateTime.MinValue, DateTime.MaxValue);
                pool.GetManager<PersonManager>().SavePerson(anna);

                // the bank account tab as EditPersonControl sets it up (Init, SetPerson) and its save checks it (ValidateSettings)
                control.Init("W:", null, con);
                control.SetPerson(manager.LoadPersonen(new[] { anna.Id }, DateTime.MinValue)[0].Person, con);
                Assert.False(control.ValidSettings());

                // each row's text (bankverbindungenGrid_GetRowErrorInfo) is drawn as a red sign in its error cell
                var grid = (C1FlexGridBase)control.Controls.Find("bankverbindungenGrid", true).Single();
                using (var bild = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(bild, new Rectangle(0, 0, grid.Width, grid.Height));
                    foreach (int row in new[] { grid.Rows.Fixed, grid.Rows.Fixed + 1 })
                    {
                        Rectangle zelle = grid.GetCellRect(row, grid.Cols["Error"].Index);
                        Assert.Contains(Enumerable.Range(zelle.Left, zelle.Width).SelectMany(x => Enumerable.Range(zelle.Top, zelle.Height).Select(y => bild.GetPixel(x, y))),
                            c => c.R > 200 && c.G < 60 && c.B < 60);
                    }
                }
            }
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
