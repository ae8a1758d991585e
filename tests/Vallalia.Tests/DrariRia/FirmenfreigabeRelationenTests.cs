using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DrariRia;
using DrariRia.Firmenfreigabe;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The company release of a person (PersonFirmenfreigabeDialog, ImportinformationenViewModel): RelationsManager builds
    /// the person's relation graph, the root relation works out the tasks and FirmReleaseTasksManager carries them out,
    /// against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class FirmenfreigabeRelationenTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ff_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public FirmenfreigabeRelationenTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void AReleaseOfAPersonReachesItsRelatedPersonAndItsClient()
        {
            if (adminConnectionString == null)
                return;

            var haupt = new Firma { Nummer = 1, Bezeichnung = "Hauptsitz" };
            var filiale = new Firma { Nummer = 2, Bezeichnung = "Filiale" };
            var person = new NatuerlichePerson();
            var berater = new JuristischePerson();
            var mandant = new Mandant { Nummer = 4711 };
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                pool.GetManager<FirmaManager>().Save(haupt);
                pool.GetManager<FirmaManager>().Save(filiale);
                PersonManager personen = pool.GetManager<PersonManager>();
                personen.SavePerson(person);
                personen.SavePerson(berater);
                var art = new Beziehungsart { Bezeichnung = "Steuerberater" };
                pool.GetManager<BeziehungsartManager>().Save(art);
                var beziehung = new Beziehung { Art = art, Person = berater };
                pool.GetManager<BeziehungManager>().InsertNew(beziehung);
                personen.AddBeziehungen(DateTime.MinValue, DateTime.MaxValue, person.Id, beziehung.Id);
                mandant.PersonId = person.Id;
                pool.GetManager<MandantManager>().Save(mandant);
                pool.GetManager<PersonFirmenManager>().Save(new PersonFirmen { PersonId = person.Id, FirmaId = haupt.Id, Aktiv = true });
                pool.GetManager<MandantFirmenManager>().Save(new MandantFirmen { MandantId = mandant.Id, FirmaId = haupt.Id, Aktiv = true });
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                Relation root = RelationsManager.LoadRelationsFromPersonId(pool, person.Id);
                Assert.True(root.IsRoot);
                Assert.Equal(FirmReleaseStatus.Local, root.HasFirmaIdAlrdyFirmsRelease(haupt.Id));
                Relation zumBerater = root.GetPersonRelations().Single(r => r.Typ == RelationTyp.PersonToPerson);
                Assert.Equal(berater.Id, zumBerater.PersonId);
                Assert.Equal("Steuerberater", zumBerater.RelationsBezeichnung);
                Relation zumMandanten = root.GetPersonRelations().Single(r => r.Typ == RelationTyp.PersonToMandant);
                Assert.Equal(4711, zumMandanten.Mandant.Nummer);
                // The client leads back to its person, the root.
                Assert.Equal(person.Id, zumMandanten.GetMandantRelations().Single().PersonId);

                // Released to the branch only: the related adviser gets it, the head office is taken from the client.
                FirmReleaseTasks tasks = root.DetermineFirmsRelease(new[] { filiale.Id });
                pool.GetManager<FirmReleaseTasksManager>().ExecuteTasks(tasks);

                Assert.Equal(new[] { filiale.Id }, pool.GetManager<PersonFirmenManager>().LoadByPerson(berater.Id).Where(f => f.Aktiv).Select(f => f.FirmaId).ToArray());
                Assert.Equal(new[] { filiale.Id }, pool.GetManager<PersonFirmenManager>().LoadByPerson(person.Id).Where(f => f.Aktiv).Select(f => f.FirmaId).ToArray());
                Assert.Empty(pool.GetManager<MandantFirmenManager>().LoadByMandant(mandant.Id).Where(f => f.Aktiv));
            }
        }

        /// <summary>
        /// The relations tree of the dialog (PersonRelationsControl, filled as OnShown fills it): a click on a person's glyph
        /// opens the node, and its BeforeCollapse handler adds the person's relations, also below the first level.
        /// </summary>
        [Fact]
        public void AClickOnAPersonsGlyphShowsItsRelations()
        {
            if (adminConnectionString == null)
                return;

            var personen = new Person[3];
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                PersonManager manager = pool.GetManager<PersonManager>();
                string[] namen = { "Anna", "Berta", "Clara" };
                for (int i = 0; i < 3; i++)
                {
                    var p = new NatuerlichePerson();
                    p.Daten.Eigenschaft.Name1 = namen[i];
                    manager.SavePerson(p);
                    personen[i] = p;
                }
                var art = new Beziehungsart { Bezeichnung = "Steuerberater" };
                pool.GetManager<BeziehungsartManager>().Save(art);
                for (int i = 0; i < 2; i++)
                {
                    var beziehung = new Beziehung { Art = art, Person = personen[i + 1] };
                    pool.GetManager<BeziehungManager>().InsertNew(beziehung);
                    manager.AddBeziehungen(DateTime.MinValue, DateTime.MaxValue, personen[i].Id, beziehung.Id);
                }
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var control = new DrariRia.Design.PersonRelationsControl())
            {
                control.DisplayRelation(RelationsManager.LoadRelationsFromPersonId(pool, personen[0].Id), null, pool.Firmen,
                    new List<RelationTyp> { RelationTyp.PersonToPerson, RelationTyp.MandantToPerson });
                var grid = (C1FlexGridBase)control.Controls[0];
                Func<string[]> shown = () => grid.Rows.Cast<Row>().Where(r => r.Index >= grid.Rows.Fixed && r.Visible)
                    .Select(r => r.Node.Level + " " + r[0]).ToArray();
                Action<string> click = text =>
                {
                    Row row = grid.Rows.Cast<Row>().Single(r => r.Visible && (r[0] as string)?.Contains(text) == true);
                    var rc = grid.GetCellRect(row.Index, 0);
                    var down = new MouseEventArgs(MouseButtons.Left, 1,
                        rc.X + row.Node.Level * grid.Tree.Indent + grid.Tree.Indent / 2, rc.Y + rc.Height / 2, 0);
                    typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(grid, new object[] { down });
                };
                Assert.Equal(new[] { "0 Person: Anna" }, shown());

                click("Anna");
                Assert.Equal(new[] { "0 Person: Anna", "1 Steuerberater: Berta" }, shown());
                click("Berta");
                Assert.Equal(new[] { "0 Person: Anna", "1 Steuerberater: Berta", "2 Steuerberater: Clara" }, shown());
                click("Anna");
                Assert.Equal(new[] { "0 Person: Anna" }, shown());
            }
        }

        /// <summary>
        /// The relations tree below a client's relation to its person (Anna, client 4711): Anna's adviser Berta, who has
        /// no relations of her own, is shown as a leaf, without a glyph that would open onto nothing.
        /// </summary>
        [Fact]
        public void APersonWithoutRelationsBelowAClientsPersonIsALeaf()
        {
            if (adminConnectionString == null)
                return;

            var anna = new NatuerlichePerson();
            anna.Daten.Eigenschaft.Name1 = "Anna";
            var berta = new NatuerlichePerson();
            berta.Daten.Eigenschaft.Name1 = "Berta";
            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                PersonManager personen = pool.GetManager<PersonManager>();
                personen.SavePerson(anna);
                personen.SavePerson(berta);
                var art = new Beziehungsart { Bezeichnung = "Steuerberater" };
                pool.GetManager<BeziehungsartManager>().Save(art);
                var beziehung = new Beziehung { Art = art, Person = berta };
                pool.GetManager<BeziehungManager>().InsertNew(beziehung);
                personen.AddBeziehungen(DateTime.MinValue, DateTime.MaxValue, anna.Id, beziehung.Id);
                pool.GetManager<MandantManager>().Save(new Mandant { Nummer = 4711, PersonId = anna.Id });
            }

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var control = new DrariRia.Design.PersonRelationsControl())
            {
                control.DisplayRelation(RelationsManager.LoadRelationsFromPersonId(pool, anna.Id), null, pool.Firmen,
                    new List<RelationTyp> { RelationTyp.PersonToPerson, RelationTyp.MandantToPerson });
                var grid = (C1FlexGridBase)control.Controls[0];
                Action<Row> click = row =>
                {
                    var rc = grid.GetCellRect(row.Index, 0);
                    var down = new MouseEventArgs(MouseButtons.Left, 1,
                        rc.X + row.Node.Level * grid.Tree.Indent + grid.Tree.Indent / 2, rc.Y + rc.Height / 2, 0);
                    typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(grid, new object[] { down });
                };
                Func<RelationTyp, Row> shownRow = typ => grid.Rows.Cast<Row>().Single(r => r.Visible && (r.UserData as Relation)?.Typ == typ);

                click(grid.Rows[grid.Rows.Fixed]);
                click(shownRow(RelationTyp.PersonToMandant));
                click(shownRow(RelationTyp.MandantToPerson));

                Row bertaRow = grid.Rows.Cast<Row>().Single(r => r.Visible && r.Node.Level == 3 && (r[0] as string)?.Contains("Berta") == true);
                Assert.False(bertaRow.Index + 1 < grid.Rows.Count && grid.Rows[bertaRow.Index + 1].Node.Level > bertaRow.Node.Level);
            }
        }

        /// <summary>
        /// PersonRelationsControl asks each shown relation, also a client's relation to a person, whether a removal takes
        /// away all of its firms; that relation answers from the person's firms.
        /// </summary>
        [Fact]
        public void AClientsRelationToAPersonIsCheckedAgainstThePersonsFirms()
        {
            var relation = new Relation(1, 2, 0, RelationTyp.MandantToPerson, "Inhaber", false, null);
            relation.PersonActiveFirms.Add(7, new Firma { Nummer = 1 });

            Assert.True(relation.CheckFullRelease(new List<long> { 7 }));
            Assert.False(relation.CheckFullRelease(new List<long> { 8 }));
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
