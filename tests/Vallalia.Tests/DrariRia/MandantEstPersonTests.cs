using System;
using DrariRia;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The client's income-tax person as the client editor's dialog (EstPersonAuswahlDialog) stores it through
    /// MandantManager.SaveEstPerson: a later choice replaces the earlier one, and "none" clears it, against the PostgreSQL
    /// server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class MandantEstPersonTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ep_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantEstPersonTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ALaterChoiceReplacesTheIncomeTaxPersonAndNoneClearsIt()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager manager = pool.GetManager<MandantManager>();
                NatuerlichePerson anna = Person("Anna"), bernd = Person("Bernd");
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller, Anna", Person = anna };
                manager.SaveMandant(mandant);
                manager.SaveMandant(new Mandant { Nummer = 1002, Bezeichnung = "Müller, Bernd", Person = bernd });

                manager.LoadEstPerson(mandant, false);
                Assert.Null(mandant.EstPerson.Eigenschaft);

                manager.SaveEstPerson(mandant, anna, new DateTime(2024, 1, 1));
                manager.SaveEstPerson(mandant, bernd, new DateTime(2025, 1, 1));

                var geladen = manager.LoadFull<Mandant>(mandant.Id);
                manager.LoadEstPerson(geladen, new DateTime(2025, 6, 30));
                Assert.Equal(bernd.Id, geladen.EstPerson.Eigenschaft.Id);
                Assert.Equal(new DateTime(2025, 1, 1), geladen.EstPerson.GueltigAb);
                // The earlier choice is gone, not merely ended.
                manager.LoadEstPerson(geladen, new DateTime(2024, 6, 30));
                Assert.Null(geladen.EstPerson.Eigenschaft);

                manager.LoadEstPerson(geladen, new DateTime(2025, 6, 30));
                manager.SaveEstPerson(geladen, null, new DateTime(2025, 6, 30));
                manager.LoadEstPerson(geladen, true);
                Assert.Null(geladen.EstPerson.Eigenschaft);
                Assert.Equal(0, geladen.EstPerson.Id);
            }
        }

        private static NatuerlichePerson Person(string vorname)
        {
            var person = new NatuerlichePerson();
            person.Daten.Eigenschaft.Name1 = "Müller";
            person.Daten.Eigenschaft.Vorname1 = vorname;
            return person;
        }

        private VallaliaDbConnection Open()
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database);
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
