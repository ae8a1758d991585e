using System;
using System.Linq;
using DrariRia;
using DrariRia.Controls.Edit;
using Npgsql;
using Vallalia;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// Customer-info main groups with their fields (ZisHauptgruppenSelectionForm, ZisForm), a company's default releases
    /// (EditFirmenfreigabeControl), a person's parents (EditPersonAnschriftenControl) and relations
    /// (EditPersonBeziehungenControl), against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class KundeninfoUndFreigabeTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ki_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public KundeninfoUndFreigabeTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void MainGroupsLoadWithTheirSubgroupsOnlyWhenComplete()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                KundeninfoGruppeManager manager = pool.GetManager<KundeninfoGruppeManager>();
                var haupt = new KundeninfoGruppe { Bezeichnung = "Betrieb" };
                var unter = new KundeninfoGruppe { Bezeichnung = "Fahrzeuge" };
                haupt.Childs.Add(unter);
                manager.Save(haupt);

                KundeninfoGruppe flach = manager.LoadHauptgruppen(false).Single();
                Assert.Equal("Betrieb", flach.Bezeichnung);
                Assert.False(flach.ChildsLoaded);

                KundeninfoGruppe voll = manager.LoadHauptgruppen(true).Single();
                KundeninfoGruppe geladeneUnter = voll.Childs.Single();
                Assert.Equal("Fahrzeuge", geladeneUnter.Bezeichnung);
                Assert.Same(voll, geladeneUnter.Parent);
                Assert.False(voll.Changed);
                Assert.True(manager.Exists("Betrieb"));
            }
        }

        [Fact]
        public void TheFieldsOfTheGroupsAreSavedAndLoadedWithThem()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                KundeninfoGruppeManager manager = pool.GetManager<KundeninfoGruppeManager>();
                var haupt = new KundeninfoGruppe { Bezeichnung = "Betrieb" };
                var unter = new KundeninfoGruppe { Bezeichnung = "Inhaber" };
                haupt.Childs.Add(unter);
                var branche = new KundeninfoWert { KundeninfoGruppe = haupt, Bezeichnung = "Branche", Datentyp = KundeninfoDatentyp.Auswahl, AuswahlAngaben = "Handel|Handwerk" };
                var name = new KundeninfoWert { KundeninfoGruppe = unter, Bezeichnung = "Name", Datentyp = KundeninfoDatentyp.EigenePerson, Sortindex = 1 };
                haupt.Values.Add(branche);
                unter.Values.Add(name);
                manager.Save(haupt);

                KundeninfoGruppe geladen = manager.LoadFull(haupt.Id);
                KundeninfoWert geladeneBranche = geladen.Values.Single();
                Assert.Equal("Handel|Handwerk", geladeneBranche.AuswahlAngaben);
                Assert.Same(geladen, geladeneBranche.KundeninfoGruppe);
                Assert.Equal(KundeninfoDatentyp.EigenePerson, geladen.Childs.Single().Values.Single().Datentyp);
                Assert.False(geladen.Changed);

                // A field deleted in the designer is gone after the save.
                geladeneBranche.Geloescht = true;
                manager.Save(geladen);
                Assert.Empty(manager.LoadFull(haupt.Id).Values);
            }
        }

        [Fact]
        public void DefinedFirmsReleaseTheEditedCompanyAndCommitCopiesItBack()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                FirmaManager manager = pool.GetManager<FirmaManager>();
                var firma = new Firma { Nummer = 1, Bezeichnung = "Hauptsitz" };
                var filiale = new Firma { Nummer = 2, Bezeichnung = "Filiale" };
                manager.Save(firma);
                manager.Save(filiale);

                var model = new EditFirmenfreigabeControl.ViewModel();
                model.Load(pool, firma);
                Assert.True(model.IsGlobal);
                Assert.Equal(new[] { firma.Id, filiale.Id }, model.Freigaben.Select(f => f.FreizugebendeFirmaId).OrderBy(id => id).ToArray());

                model.HasDefinedFirms = true;
                model.Commit();

                Assert.Equal(new[] { firma.Id }, firma.StandardFirmafreigaben.GetAktive().Select(f => f.FreizugebendeFirmaId).ToArray());
            }
        }

        [Fact]
        public void TickingDefinedFirmsWithNoCompanyShownKeepsTheReleasesGlobal()
        {
            // The company editor shows no company (EditFirmenfreigabeControl.Display(pool, null)); the user then ticks
            // the defined-companies option.
            using (var pool = new ManagerPool("W:"))
            {
                var model = new EditFirmenfreigabeControl.ViewModel();
                model.Load(pool, null);

                model.HasDefinedFirms = true;

                Assert.True(model.IsGlobal);
                Assert.False(model.HasChanges);
            }
        }

        [Fact]
        public void AChildSavedWithItsParentFindsTheParent()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                NatuerlichePersonManager personen = pool.GetManager<NatuerlichePersonManager>();
                var kindPerson = new NatuerlichePerson();
                personen.SavePerson(kindPerson);
                var mutter = new NatuerlichePerson { KinderLoaded = true };
                mutter.AddKinder(new Kind { Person = kindPerson, Verhaeltnis = Kindesverhaeltnisse.LeiblichesKind }, DateTime.MinValue, DateTime.MaxValue);
                personen.SavePerson(mutter);

                Assert.Equal(new[] { mutter.Id }, pool.GetManager<KindManager>().LoadEltern(kindPerson).Keys.ToArray());

                var geladen = new NatuerlichePerson { Id = mutter.Id };
                personen.LoadKinder(geladen, false);
                Kind kind = geladen.Kinder.Cast<StichtagZuordnung<Kind>>().Single().Eigenschaft;
                pool.GetManager<KindManager>().LoadPerson(kind, false);
                Assert.Equal(kindPerson.Id, kind.Person.Id);
            }
        }

        [Fact]
        public void ARelationSavedAsTheRelationsControlDoesLoadsWithKindAndPerson()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            {
                var art = new Beziehungsart { Bezeichnung = "Steuerberater" };
                pool.GetManager<BeziehungsartManager>().Save(art);
                var berater = new JuristischePerson();
                var person = new NatuerlichePerson();
                PersonManager personen = pool.GetManager<PersonManager>();
                personen.SavePerson(berater);
                personen.SavePerson(person);
                var beziehung = new Beziehung { Art = art, Person = berater };
                pool.GetManager<BeziehungManager>().InsertNew(beziehung);
                personen.AddBeziehungen(DateTime.MinValue, DateTime.MaxValue, person.Id, beziehung.Id);

                var geladen = new NatuerlichePerson { Id = person.Id };
                personen.LoadBeziehungen(geladen, false);
                Beziehung item = geladen.Beziehungen.Cast<StichtagZuordnung<Beziehung>>().Single().Eigenschaft;
                pool.GetManager<BeziehungManager>().LoadArt(item);
                pool.GetManager<BeziehungManager>().LoadPerson(item);
                Assert.Equal("Steuerberater", item.Art.Bezeichnung);
                Assert.Equal(berater.Id, item.Person.Id);
            }
        }

        [Fact]
        public void ARelationTakenFromThePersonAndSavedThenGivenBackIsStoredAgain()
        {
            if (adminConnectionString == null)
                return;

            using (VallaliaDbConnection con = Open())
            using (var pool = new ManagerPool("W:", con))
            using (var control = new EditPersonBeziehungenControl())
            {
                var art = new Beziehungsart { Bezeichnung = "Steuerberater" };
                pool.GetManager<BeziehungsartManager>().Save(art);
                var berater = new JuristischePerson();
                var person = new NatuerlichePerson();
                PersonManager personen = pool.GetManager<PersonManager>();
                personen.SavePerson(berater);
                personen.SavePerson(person);
                var beziehung = new Beziehung { Art = art, Person = berater };
                pool.GetManager<BeziehungManager>().InsertNew(beziehung);
                personen.AddBeziehungen(DateTime.MinValue, DateTime.MaxValue, person.Id, beziehung.Id);

                // the relations tab as EditPersonControl sets it up (Init, SetPerson); the row's Zuordnung cell emptied and the
                // person's save, then the person chosen in it again and saved once more
                control.Init("W:", null, con);
                control.SetPerson(personen.LoadPerson(person.Id), con);
                var zeilen = (System.Collections.IList)typeof(EditPersonBeziehungenControl)
                    .GetField("bindList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
                object zeile = Assert.Single(zeilen.Cast<object>());
                System.Reflection.PropertyInfo zuordnung = zeile.GetType().GetProperty("Zuordnung");
                zuordnung.SetValue(zeile, Enum.Parse(zuordnung.PropertyType, "None"));
                control.Save(con);
                zuordnung.SetValue(zeile, Enum.Parse(zuordnung.PropertyType, "Person"));
                control.Save(con);

                var geladen = new NatuerlichePerson { Id = person.Id };
                personen.LoadBeziehungen(geladen, false);
                StichtagZuordnung<Beziehung> link = Assert.Single(geladen.Beziehungen.Cast<StichtagZuordnung<Beziehung>>().Where(z => !z.Geloescht));
                Assert.Equal(beziehung.Id, link.Eigenschaft.Id);
            }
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
