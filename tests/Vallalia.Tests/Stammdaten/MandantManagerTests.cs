using System;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// Clients with their person and fiscal years saved and loaded through the master-data managers, as the client list
    /// (MandantenControl) and the client editor do, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class MandantManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_md_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public MandantManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void MandantWithItsPersonAndFiscalYearIsSavedAndLoaded()
        {
            if (adminConnectionString == null)
                return;

            long mandantId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Müller";
                person.Daten.Eigenschaft.Vorname1 = "Anna";
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller, Anna", Person = person };
                mandant.Wirtschaftsjahre.Add(new Wirtschaftsjahr { Beginndatum = new DateTime(2025, 1, 1), Endedatum = new DateTime(2025, 12, 31), Status = WirtschaftsjahrStatus.Aktuell });
                mandant.WirtschaftsjahreLoaded = true;

                pool.GetManager<MandantManager>().SaveMandant(mandant);
                mandantId = mandant.Id;
                Assert.NotEqual(0, person.Id);
                Assert.Equal(person.Id, mandant.PersonId);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                MandantManager manager = pool.GetManager<MandantManager>();
                Assert.Equal(mandantId, manager.FindMandant(1001));
                Assert.Equal(0, manager.FindMandant(1002));

                Mandant mandant = manager.LoadMandanten<Mandant>().Single();
                Assert.Equal(mandantId, mandant.Id);
                manager.LoadPerson(mandant);
                var person = Assert.IsType<NatuerlichePerson>(mandant.Person);
                Assert.Equal("Müller", person.Name1);
                Assert.Equal("Anna", person.Vorname1);

                manager.LoadWirtschaftsjahre(mandant);
                Assert.Equal(new DateTime(2025, 1, 1), mandant.AktuellesWirtschaftsjahr.Beginndatum);
                Assert.Same(mandant, mandant.AktuellesWirtschaftsjahr.Mandant);
                Assert.Equal(new[] { mandant.AktuellesWirtschaftsjahr.Id },
                    pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, new DateTime(2025, 6, 1), new DateTime(2026, 6, 1)));
                Assert.Empty(pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, new DateTime(2026, 1, 1), new DateTime(2026, 6, 1)));

                // The reconciliation number is the deviating one once it is set.
                Assert.Equal(1001, manager.FindAbgleichVbMandant(mandantId));
                mandant.AbwVBMandantNr = 77;
                person.Daten.Eigenschaft.Name1 = "Müller-Lüdenscheidt";
                manager.SaveMandant(mandant);
                Assert.Equal(77, manager.FindAbgleichVbMandant(mandantId));
                Assert.Equal(1001, manager.FindVbMandant(mandantId));

                // Loaded again, the client brings its person (with the changed name) along.
                Mandant again = manager.LoadMandant<Mandant>(mandantId);
                manager.LoadPerson(again);
                Assert.Equal("Müller-Lüdenscheidt", Assert.IsType<NatuerlichePerson>(again.Person).Name1);
            }
        }

        [Fact]
        public void PersonsAreLoadedAsTheKindTheyWereSavedAs()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var firma = new JuristischePerson();
                firma.Daten.Eigenschaft.Name1 = "Schmidt GmbH";
                var mensch = new NatuerlichePerson();
                mensch.Daten.Eigenschaft.Name1 = "Schmidt";
                PersonManager manager = pool.GetManager<PersonManager>();
                manager.SavePerson(firma);
                manager.SavePerson(mensch);

                var personen = manager.LoadPersonen(new[] { firma.Id, mensch.Id }, false);
                Assert.Equal("Schmidt GmbH", Assert.IsType<JuristischePerson>(personen[firma.Id]).Name1);
                Assert.Equal("Schmidt", Assert.IsType<NatuerlichePerson>(personen[mensch.Id]).Name1);
                Assert.False(manager.IsPersonIdNatuerlich(firma.Id));
                Assert.True(manager.IsPersonIdNatuerlich(mensch.Id));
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
