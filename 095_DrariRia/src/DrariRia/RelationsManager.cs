using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia.Firmenfreigabe;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Determines the web of relations of a person for the firm release (<see cref="Relation"/>, <see cref="Relations"/>):
    /// its relationships, parents and children (person to person), the clients whose person it is (person to client; if the
    /// client is the Fibu client of a firm, "Firma-Fibu Mandant"), the clerks that it is (person to clerk),
    /// and from each client its person again (client to person); from each person reached it goes on until no new one
    /// is added. Each relation carries the active firm releases of its person, its client or its clerk.
    /// </summary>
    public static class RelationsManager
    {
        /// <summary>
        /// Loads the relations of the person with the Id; the root returned (<see cref="Relation.IsRoot"/>, type person to
        /// person) is the person itself, and its relations are returned by <see cref="Relation.GetPersonRelations"/>.
        /// </summary>
        public static Relation LoadRelationsFromPersonId(ManagerPool pool, long personId)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));
            if (personId <= 0)
                throw new ArgumentException("Keine PersonId angegeben.", nameof(personId));

            var loader = new Loader(pool);
            var relations = new Relations();
            var root = new Relation(personId, 0, 0, RelationTyp.PersonToPerson, "Person", true, relations);
            loader.FillPerson(root);

            var personen = new Queue<long>(new[] { personId });
            var besuchtePersonen = new HashSet<long> { personId };
            var besuchteMandanten = new HashSet<long>();
            while (personen.Count > 0)
            {
                long id = personen.Dequeue();
                var mandanten = new List<long>();

                relations.InitPersonToPersonReleations(id);
                foreach (KeyValuePair<long, string> ziel in loader.LoadPersonToPerson(id))
                {
                    var relation = new Relation(ziel.Key, 0, 0, RelationTyp.PersonToPerson, ziel.Value, false, relations);
                    loader.FillPerson(relation);
                    relations.AddPersonToPersonRelation(id, relation);
                    if (besuchtePersonen.Add(ziel.Key))
                        personen.Enqueue(ziel.Key);
                }

                relations.InitPersonToMandantReleations(id);
                foreach (Mandant mandant in loader.LoadMandanten(id))
                {
                    string bezeichnung = pool.Firmen.Any(f => f.FibuMandantId == mandant.Id) ? "Firma-Fibu Mandant" : "Mandant";
                    var relation = new Relation(id, mandant.Id, 0, RelationTyp.PersonToMandant, bezeichnung, false, relations);
                    loader.FillPerson(relation);
                    loader.FillMandant(relation, mandant);
                    relations.AddPersonToMandantRelation(id, relation);
                    if (besuchteMandanten.Add(mandant.Id))
                        mandanten.Add(mandant.Id);
                }

                relations.InitPersonToSachbearbeiterReleations(id);
                foreach (SbBase sachbearbeiter in loader.LoadSachbearbeiter(id))
                {
                    var relation = new Relation(id, 0, sachbearbeiter.Id, RelationTyp.PersonToSachbearbeiter, "Sachbearbeiter", false, relations);
                    loader.FillPerson(relation);
                    loader.FillSachbearbeiter(relation, sachbearbeiter);
                    relations.AddPersonToSachbearbeiterRelation(id, relation);
                }

                foreach (long mandantId in mandanten)
                {
                    relations.InitMandantToPersonReleations(mandantId);
                    Mandant mandant = loader.Mandant(mandantId);
                    var relation = new Relation(mandant.PersonId, mandantId, 0, RelationTyp.MandantToPerson, "Person des Mandanten", false, relations);
                    loader.FillPerson(relation);
                    loader.FillMandant(relation, mandant);
                    relations.AddMandantToPersonRelation(mandantId, relation);
                    if (mandant.PersonId > 0 && besuchtePersonen.Add(mandant.PersonId))
                        personen.Enqueue(mandant.PersonId);
                }
            }

            return root;
        }

        /// <summary>Loads and keeps the persons, clients and releases that the web needs.</summary>
        private sealed class Loader
        {
            private readonly ManagerPool _pool;
            private readonly Dictionary<long, Person> _personen = new Dictionary<long, Person>();
            private readonly Dictionary<long, Mandant> _mandanten = new Dictionary<long, Mandant>();

            internal Loader(ManagerPool pool)
            {
                _pool = pool;
            }

            /// <summary>The targets of the person's relationships, parents and children, with their label.</summary>
            internal List<KeyValuePair<long, string>> LoadPersonToPerson(long personId)
            {
                var ziele = new List<KeyValuePair<long, string>>();
                Person person = Person(personId);
                if (person == null)
                    return ziele;

                _pool.GetManager<PersonManager>().LoadBeziehungen(person, false);
                foreach (StichtagZuordnung<Beziehung> zuordnung in person.Beziehungen.Cast<StichtagZuordnung<Beziehung>>().Where(z => !z.Geloescht))
                {
                    Beziehung beziehung = zuordnung.Eigenschaft;
                    if (beziehung == null)
                        continue;
                    _pool.GetManager<BeziehungManager>().LoadArt(beziehung);
                    if (beziehung.PersonId > 0)
                        ziele.Add(new KeyValuePair<long, string>(beziehung.PersonId, beziehung.Art?.Bezeichnung ?? "Beziehung"));
                }

                foreach (long elternId in _pool.GetManager<KindManager>().LoadEltern(personId).Keys)
                    ziele.Add(new KeyValuePair<long, string>(elternId, "Eltern"));

                if (person is NatuerlichePerson natuerlich)
                {
                    _pool.GetManager<NatuerlichePersonManager>().LoadKinder(natuerlich, false);
                    foreach (StichtagZuordnung<Kind> zuordnung in natuerlich.Kinder.Cast<StichtagZuordnung<Kind>>().Where(z => !z.Geloescht))
                    {
                        if (zuordnung.Eigenschaft != null && zuordnung.Eigenschaft.PersonId > 0)
                            ziele.Add(new KeyValuePair<long, string>(zuordnung.Eigenschaft.PersonId, "Kind"));
                    }
                }

                return ziele;
            }

            internal List<Mandant> LoadMandanten(long personId)
            {
                List<Mandant> mandanten = new Abfrage<Mandant>(_pool).Where("personid = @personid", personId);
                foreach (Mandant mandant in mandanten)
                    _mandanten[mandant.Id] = mandant;
                return mandanten;
            }

            internal List<SbBase> LoadSachbearbeiter(long personId)
            {
                return new Abfrage<SbBase>(_pool).Where("personid = @personid", personId);
            }

            internal Mandant Mandant(long mandantId)
            {
                return _mandanten[mandantId];
            }

            internal Person Person(long personId)
            {
                if (!_personen.TryGetValue(personId, out Person person))
                {
                    person = personId > 0 ? _pool.GetManager<PersonManager>().LoadPerson(personId) : null;
                    _personen.Add(personId, person);
                }
                return person;
            }

            /// <summary>Sets the relation's person and the firms it is released for.</summary>
            internal void FillPerson(Relation relation)
            {
                relation.Person = Person(relation.PersonId);
                if (relation.PersonId <= 0)
                    return;
                foreach (PersonFirmen freigabe in _pool.GetManager<PersonFirmenManager>().LoadByPerson(relation.PersonId).Where(f => f.Aktiv))
                    AddFirma(relation.PersonActiveFirms, freigabe.FirmaId);
            }

            internal void FillMandant(Relation relation, Mandant mandant)
            {
                relation.Mandant = mandant;
                foreach (MandantFirmen freigabe in _pool.GetManager<MandantFirmenManager>().LoadByMandant(mandant.Id).Where(f => f.Aktiv))
                    AddFirma(relation.MandantActiveFirms, freigabe.FirmaId);
            }

            internal void FillSachbearbeiter(Relation relation, SbBase sachbearbeiter)
            {
                relation.Sachbearbeiter = sachbearbeiter;
                foreach (SBFirmen firma in new Abfrage<SBFirmen>(_pool).Where("sachbearbeiterid = @sachbearbeiterid", sachbearbeiter.Id))
                    AddFirma(relation.SachbearbeiterActiveFirms, firma.FirmaId);
            }

            private void AddFirma(Dictionary<long, Firma> firmen, long firmaId)
            {
                if (!firmen.ContainsKey(firmaId) && _pool.Firmen.TryGetValue(firmaId, out Firma firma))
                    firmen.Add(firmaId, firma);
            }
        }

        /// <summary>The not deleted records of a table for a condition, by Id.</summary>
        private sealed class Abfrage<T> : ManagerBase<T> where T : BaseObject, new()
        {
            public Abfrage(ManagerPool pool)
                : base(pool)
            {
            }

            internal List<T> Where(string condition, params object[] values)
            {
                return LoadWhere(condition, values).Values.OrderBy(x => x.Id).ToList();
            }
        }
    }
}
