using System;
using DrariRia;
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
