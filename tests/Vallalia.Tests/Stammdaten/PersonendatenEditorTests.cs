using System;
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
