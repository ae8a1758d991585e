using System;
using DrariRia;
using DrariRia.Controls.Edit;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The person lookup of PersonImporter.FindPerson for an address code with no link: its selection dialog
    /// (PersonImportSelectionForm) offers the persons with the address's name, first name and birth date.
    /// </summary>
    public sealed class PersonImportSelectionTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_pis_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PersonImportSelectionTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AnExistingPersonIsFoundByNameAndBirthDate()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                long gesucht = Save(pool, "Berger", "Anna", new DateTime(1970, 3, 1));
                Save(pool, "Berger", "Anna", new DateTime(1980, 1, 1));
                Save(pool, "Huber", "Anna", new DateTime(1970, 3, 1));

                var manager = pool.GetManager<NatuerlichePersonManager>();
                NatuerlichePerson gefunden = Assert.Single(manager.FindPersonen("BERGER", "Anna", new DateTime(1970, 3, 1)));
                Assert.Equal(gesucht, gefunden.Id);

                // Without a birth date every person of that name is offered.
                Assert.Equal(2, manager.FindPersonen("Berger", "Anna", DateTime.MinValue).Count);
            }
        }

        private static long Save(ManagerPool pool, string name, string vorname, DateTime geburtsdatum)
        {
            var person = new NatuerlichePerson { Geburtsdatum = geburtsdatum };
            person.Daten.Eigenschaft.Name1 = name;
            person.Daten.Eigenschaft.Vorname1 = vorname;
            using (var editManager = new EditManager(pool))
                editManager.SavePersonSimple(person);
            return person.Id;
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
