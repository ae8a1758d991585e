using System;
using System.Linq;
using DrariRia;
using DrariRia.Controls.Edit;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Stammdaten
{
    /// <summary>
    /// What the person editor (EditPersonControl) saves besides the person: its firm releases (PersonFirmenManager.Save,
    /// PersonManager.LoadFirmen) and the sync lock of its import link (PersonManager.SaveImportinformation/LoadImportinformation).
    /// </summary>
    public sealed class PersonFirmenUndImportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_pf_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PersonFirmenUndImportTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        /// <summary>The releases are saved with the person and load back with their firms; one taken off the list is deleted.</summary>
        [Fact]
        public void FirmReleasesAreSavedAndARemovedOneIsDeleted()
        {
            if (adminConnectionString == null)
                return;

            long personId, hauptsitzId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var hauptsitz = new Firma { Nummer = 1, Bezeichnung = "Hauptsitz" };
                var filiale = new Firma { Nummer = 2, Bezeichnung = "Filiale" };
                pool.GetManager<FirmaManager>().Save(hauptsitz);
                pool.GetManager<FirmaManager>().Save(filiale);
                hauptsitzId = hauptsitz.Id;

                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Berger";
                using (var editManager = new EditManager(pool))
                    editManager.SavePersonSimple(person);
                personId = person.Id;
                person.Firmen.Add(new PersonFirmen { Person = person, Firma = hauptsitz, Aktiv = true });
                person.Firmen.Add(new PersonFirmen { Person = person, Firma = filiale, Aktiv = true });
                pool.GetManager<PersonFirmenManager>().Save(person);

                // The user takes the branch off the list.
                person.Firmen.Remove(filiale.Id);
                pool.GetManager<PersonFirmenManager>().Save(person);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Person person = pool.GetManager<PersonManager>().LoadPerson(personId);
                pool.GetManager<PersonManager>().LoadFirmen(person);
                PersonFirmen freigabe = Assert.Single(person.Firmen);
                Assert.Equal(hauptsitzId, freigabe.FirmaId);
                Assert.Equal("Hauptsitz", freigabe.FirmenName);
                Assert.True(freigabe.Aktiv);
                Assert.True(person.FirmenLoaded);
            }
        }

        /// <summary>The sync lock (a deleted import link) is saved, loads back with the link and can be lifted again.</summary>
        [Fact]
        public void TheSyncLockOfTheImportLinkIsSavedAndLifted()
        {
            if (adminConnectionString == null)
                return;

            long personId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Berger";
                using (var editManager = new EditManager(pool))
                    editManager.SavePersonSimple(person);
                personId = person.Id;
                person.ImportInformation = new AdresseToPerson { Adresscode = "BERGER", ImportFirmaId = 7 };
                pool.GetManager<PersonManager>().SaveImportinformation(person);
                person.ImportInformation.Geloescht = true;
                pool.GetManager<PersonManager>().SaveImportinformation(person);
            }

            Assert.True(LoadImportinformation(personId).Geloescht);

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Person person = pool.GetManager<PersonManager>().LoadPerson(personId);
                pool.GetManager<PersonManager>().LoadImportinformation(person);
                person.ImportInformation.Geloescht = false;
                pool.GetManager<PersonManager>().SaveImportinformation(person);
            }

            AdresseToPerson geladen = LoadImportinformation(personId);
            Assert.False(geladen.Geloescht);
            Assert.Equal("BERGER", geladen.Adresscode);
            Assert.Equal(7L, geladen.ImportFirmaId);
        }

        private AdresseToPerson LoadImportinformation(long personId)
        {
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Person person = pool.GetManager<PersonManager>().LoadPerson(personId);
                pool.GetManager<PersonManager>().LoadImportinformation(person, true);
                Assert.True(person.ImportInformationLoaded);
                return Assert.IsType<AdresseToPerson>(person.ImportInformation);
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
