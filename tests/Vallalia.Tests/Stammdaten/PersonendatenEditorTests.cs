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
    /// The person data editor (EditPersonendatenControl) opened on a stored person: it loads the person's dated data
    /// with the spouse; a name changed in the editor's view of the data is saved and loaded back.
    /// </summary>
    public sealed class PersonendatenEditorTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_pd_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PersonendatenEditorTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void EditorLoadsThePersonWithItsSpouseAndItsChangeIsSaved()
        {
            if (adminConnectionString == null)
                return;

            long personId;
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new EditManager(pool))
            {
                var ehegatte = new NatuerlichePerson();
                ehegatte.Daten.Eigenschaft.Name1 = "Kraft";
                ehegatte.Daten.Eigenschaft.Vorname1 = "Bernd";
                manager.SavePersonSimple(ehegatte);
                var person = new NatuerlichePerson();
                person.Daten.Eigenschaft.Name1 = "Kraft";
                person.Daten.Eigenschaft.Vorname1 = "Anna";
                person.Daten.Eigenschaft.Ehegatte = ehegatte;
                manager.SavePersonSimple(person);
                personId = person.Id;
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var manager = new EditManager(pool))
            {
                // The editor's load step (SetPersonendaten without the control: Mono's WinForms layout of the control's
                // AutoScroll with AutoSize GrowAndShrink overflows the stack), then its editable view of the data.
                var person = (NatuerlichePerson)pool.GetManager<NatuerlichePersonManager>().LoadPerson(personId);
                EditPersonendatenControl.LoadPersonendatendaten(person, "W:", con, null, true, out bool isEinzelunternehmen);
                var editable = new EditablePerson(person) { IsEinzelunternehmen = isEinzelunternehmen };

                Assert.False(isEinzelunternehmen);
                Assert.Single(person.DatenAll);
                Assert.Equal("Bernd", person.Daten.Eigenschaft.Ehegatte.Daten.Eigenschaft.Vorname1);

                editable.DatenList[0].Name1 = "Kraft-Lenz";
                manager.SavePersonSimple(person);
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Assert.Equal("Kraft-Lenz", ((NatuerlichePerson)pool.GetManager<NatuerlichePersonManager>().LoadPerson(personId)).Name1);
            }
        }

        [Fact]
        public void ASpouseRemovedFromANewVersionIsAlsoRemovedFromTheOldSpousesDataFromThatDateOn()
        {
            // two stored spouses, each with the data of the other, as the editor holds them after loading them
            // (LoadPersonendatendaten with the spouses' data)
            var anna = new NatuerlichePerson { Id = 1 };
            var bernd = new NatuerlichePerson { Id = 2 };
            anna.SetDatenAll(Array.Empty<StichtagZuordnung<NatPersDaten>>());
            bernd.SetDatenAll(Array.Empty<StichtagZuordnung<NatPersDaten>>());
            anna.Daten.Eigenschaft.Ehegatte = bernd;
            bernd.Daten.Eigenschaft.Ehegatte = anna;

            // a new version of Anna's data from 01.01.2024 on, whose spouse the user removes (NatEhegatteRemoveStripBn)
            var editable = new EditablePerson(anna);
            var ab2024 = editable.DatenAdd(anna.Daten.Eigenschaft, new DateTime(2024, 1, 1));
            editable.ChangeOldEhegatte(ab2024, null);

            Assert.Null(ab2024.NatEhegatte);
            NatPersDaten BerndAm(DateTime tag) => bernd.DatenAll.Single(d => !d.Geloescht && d.GueltigAb <= tag && d.GueltigBis >= tag).Eigenschaft;
            Assert.Same(anna, BerndAm(new DateTime(2023, 6, 1)).Ehegatte);
            Assert.Null(BerndAm(new DateTime(2024, 6, 1)).Ehegatte);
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
