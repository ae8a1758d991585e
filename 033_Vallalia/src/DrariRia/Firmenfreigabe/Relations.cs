/*
 * Keeps four separate indexes of Relation objects, one per RelationTyp, each a dictionary from a
 * person or mandant id to the list of relations added under that id. The Add methods check the id
 * and the relation's Typ, then append through the shared AddRelation helper. The Init methods
 * create or empty the list for one id. Lookups return lazy iterators over one or several indexes.
 * GetPersonIds, GetMandantIds and GetSachbearbeiterIds scan the stored relations and collect
 * distinct ids read from the relations themselves, not from the dictionary keys. No method removes
 * a key once it has been added.
 */
namespace DrariRia.Firmenfreigabe
{
    using System;
    using System.Collections;
    using System.Collections.Generic; 
   
    using Vallalia.ApplicationServices.Internal;

    public sealed class Relations
    {
        /// <summary>
        /// Keyed by the person id passed to AddPersonToPersonRelation or
        /// InitPersonToPersonReleations; the key is never compared with any id stored inside the
        /// relations.
        /// </summary>
        private readonly Dictionary<long, List<Relation>> _personToPersonRelations;
        private readonly Dictionary<long, List<Relation>> _personToMandantRelations;
        private readonly Dictionary<long, List<Relation>> _personToSachbearbeiterRelations;
        /// <summary>
        /// The only index keyed by mandant id; the other three are keyed by person id.
        /// </summary>
        private readonly Dictionary<long, List<Relation>> _mandantToPersonRelations;

        public Relations()
        {
            _personToPersonRelations = new Dictionary<long, List<Relation>>();
            _personToMandantRelations = new Dictionary<long, List<Relation>>();
            _personToSachbearbeiterRelations = new Dictionary<long, List<Relation>>();
            _mandantToPersonRelations = new Dictionary<long, List<Relation>>();
        }

        public void AddPersonToPersonRelation(long personId, Relation relation)
        {
            // Ids of zero or below are rejected before the type check; unlike the Mandant and
            // Sachbearbeiter variants, none of the relation's own ids is checked here.
            if (personId <= 0) throw new ArgumentException("personId");
            // Because the Typ must match the index, each dictionary filled through these methods
            // holds relations of a single RelationTyp.
            if (relation.Typ != RelationTyp.PersonToPerson) throw new ArgumentException("relation");

            AddRelation(_personToPersonRelations, personId, relation);
        }

        public void AddPersonToMandantRelation(long personId, Relation relation)
        {
            // The message embeds the relation's RelationsBezeichnung so the failing relation can
            // be identified; the second argument names the parameter PersonId.
            if (personId <= 0) throw new ArgumentException("Keine PersonId bei folgender Relationsbezeichnung angegeben: " + "" + relation?.RelationsBezeichnung + "" + ".", "PersonId");
            // For example, personId 12 with a relation whose MandantId is 0 produces a message
            // naming MandantId, the relation's label and PersonId: 12.
            if (relation.MandantId <= 0) throw new ArgumentException(string.Format("Keine {0} bei folgender Relationsbezeichnung angegeben: {1} ({2}: {3})", "MandantId", "" + relation?.RelationsBezeichnung + "", "PersonId", "" + personId + ""), "MandantId");
            if (relation.Typ != RelationTyp.PersonToMandant) throw new ArgumentException("relation");

            AddRelation(_personToMandantRelations, personId, relation);
        }

        public void AddPersonToSachbearbeiterRelation(long personId, Relation relation)
        {
            if (personId <= 0) throw new ArgumentException("PersonId");
            // Requiring a positive Sachbearbeiter id here means GetSachbearbeiterIds only sees ids
            // that were above zero when added.
            if (relation.SachbearbeiterId <= 0) throw new ArgumentException("SachbearbeiterId");
            if (relation.Typ != RelationTyp.PersonToSachbearbeiter) throw new ArgumentException("relation");

            AddRelation(_personToSachbearbeiterRelations, personId, relation);
        }

        public void AddMandantToPersonRelation(long mandantId, Relation relation)
        {
            if (mandantId <= 0) throw new ArgumentException("Keine mandantId bei folgender Relationsbezeichnung angegeben: " + "" + relation?.RelationsBezeichnung + "" + ".", "mandantId");
            // The relation's MandantId must be positive, but it is not compared with mandantId, so
            // the key and the stored MandantId can hold different values.
            if (relation.MandantId <= 0) throw new ArgumentException(string.Format("Keine {0} bei folgender Relationsbezeichnung angegeben: {1} ({2}: {3})", "MandantId", "" + relation?.RelationsBezeichnung + "", "mandantId", "" + mandantId + ""), "MandantId");
            if (relation.Typ != RelationTyp.MandantToPerson) throw new ArgumentException("relation");

            AddRelation(_mandantToPersonRelations, mandantId, relation);
        }


        /// <summary>
        /// Appends to the list stored under id and creates it on first use. Duplicates are not
        /// filtered, so adding the same relation twice makes it appear twice in every lookup and in
        /// GetAllRelations.
        /// </summary>
        private void AddRelation(Dictionary<long, List<Relation>> relations, long id, Relation relation)
        {
            List<Relation> list;
            // A list left empty by an Init method is found here and reused, so relations added
            // after Init go into that same list.
            if (relations.TryGetValue(id, out list))
            {
                list.Add(relation);
            }
            else
            {
                list = new List<Relation>() { relation };
                relations.Add(id, list);
            }
        }

        /// <summary>
        /// True as soon as the key exists, including an empty list left by
        /// InitPersonToPersonReleations, so true does not guarantee that any relation is present.
        /// </summary>
        public bool ContainsPersonToPersonRelation(long personId)
        {
            return _personToPersonRelations.ContainsKey(personId);
        }

        public bool ContainsPersonToMandantRelation(long personId)
        {
            return _personToMandantRelations.ContainsKey(personId);
        }

        public bool ContainsPersonToSachbearbeiterRelation(long personId)
        {
            return _personToSachbearbeiterRelations.ContainsKey(personId);
        }

        public bool ContainsMandantToPersonRelation(long mandantId)
        {
            return _mandantToPersonRelations.ContainsKey(mandantId);
        }

        /// <summary>
        /// As an iterator, the dictionary lookup runs only when enumeration starts, and an unknown
        /// id yields an empty sequence rather than null. Adding to the same id during enumeration
        /// changes the underlying List, and List's enumerator then throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerable<Relation> GetPersonToMandantRelations(long personId)
        {
            var list = default(List<Relation>);
            if (_personToMandantRelations.TryGetValue(personId, out list))
            {
                foreach (var relation in list)
                {
                    yield return relation;
                }
            }
        }

        public IEnumerable<Relation> GetMandantToPersonRelations(long mandantId)
        {
            var list = default(List<Relation>);
            if (_mandantToPersonRelations.TryGetValue(mandantId, out list))
            {
                foreach (var relation in list)
                {
                    yield return relation;
                }
            }
        }

        public IEnumerable<Relation> GetPersonToPersonRelations(long personId)
        {
            var list = default(List<Relation>);
            if (_personToPersonRelations.TryGetValue(personId, out list))
            {
                foreach (var relation in list)
                {
                    yield return relation;
                }
            }
        }

        public IEnumerable<Relation> GetPersonToSachbearbeiterRelations(long personId)
        {
            var list = default(List<Relation>);
            if (_personToSachbearbeiterRelations.TryGetValue(personId, out list))
            {
                foreach (var relation in list)
                {
                    yield return relation;
                }
            }
        }

        /// <summary>
        /// Collects the PersonId property of every stored relation and deduplicates with
        /// List.Contains, so each id appears once, in order of first appearance. Each Contains
        /// scans the whole result, so the cost grows with the square of the number of distinct ids.
        /// For example, PersonIds 4, 9, 4 give 4, 9.
        /// </summary>
        public IEnumerable<long> GetPersonIds()
        {
            var ret = new List<long>();

            foreach (var kvp in _personToPersonRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    if (!ret.Contains(relation.PersonId))
                        ret.Add(relation.PersonId);
                }
            }

            foreach (var kvp in _personToMandantRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    if (!ret.Contains(relation.PersonId))
                        ret.Add(relation.PersonId);
                }
            }

            foreach (var kvp in _personToSachbearbeiterRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    if (!ret.Contains(relation.PersonId))
                        ret.Add(relation.PersonId);
                }
            }

            foreach (var kvp in _mandantToPersonRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    // Only mandant-to-person relations skip a PersonId of 0; in the three
                    // person-keyed indexes a zero PersonId is returned like any other value.
                    if (relation.PersonId != 0)
                        if (!ret.Contains(relation.PersonId))
                            ret.Add(relation.PersonId);
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads MandantId from the two indexes that involve a mandant; both Add methods for those
        /// indexes required a positive MandantId when the relation was added.
        /// </summary>
        public IEnumerable<long> GetMandantIds()
        {
            var ret = new List<long>();

            foreach (var kvp in _personToMandantRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    if (!ret.Contains(relation.MandantId))
                        ret.Add(relation.MandantId);
                }
            }

            foreach (var kvp in _mandantToPersonRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    if (relation.MandantId != 0)
                        if (!ret.Contains(relation.MandantId))
                            ret.Add(relation.MandantId);
                }
            }

            return ret;
        }

        /// <summary>
        /// Only the person-to-Sachbearbeiter index carries Sachbearbeiter ids, so no other index is
        /// scanned.
        /// </summary>
        public IEnumerable<long> GetSachbearbeiterIds()
        {
            var ret = new List<long>();

            foreach (var kvp in _personToSachbearbeiterRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    if (!ret.Contains(relation.SachbearbeiterId))
                        ret.Add(relation.SachbearbeiterId);
                }
            }

            return ret;
        }

        /// <summary>
        /// Yields person-to-person relations first, then person-to-mandant, then
        /// person-to-Sachbearbeiter. Mandant-to-person relations are not included, even when one of
        /// them names this person.
        /// </summary>
        public IEnumerable<Relation> GetPersonRelations(long personId)
        {
            var list = default(List<Relation>);
            if (_personToPersonRelations.TryGetValue(personId, out list))
            {
                foreach (var relation in list)
                {
                    yield return relation;
                }
            }

            // The same out variable is reused. TryGetValue overwrites it, setting it to null on a
            // miss, and the loop runs only on a hit.
            if (_personToMandantRelations.TryGetValue(personId, out list))
            {
                foreach (var relation in list)
                {
                    yield return relation;
                }
            }

            if (_personToSachbearbeiterRelations.TryGetValue(personId, out list))
            {
                foreach (var relation in list)
                {
                    yield return relation;
                }
            }
        }

        /// <summary>
        /// Returns the same sequence as GetMandantToPersonRelations for the same id.
        /// </summary>
        public IEnumerable<Relation> GetMandantRelations(long mandantId)
        {
            var list = default(List<Relation>);
            if (_mandantToPersonRelations.TryGetValue(mandantId, out list))
            {
                foreach (var relation in list)
                {
                    yield return relation;
                }
            }
        }

        /// <summary>
        /// Order is by index: person-to-person, person-to-mandant, person-to-Sachbearbeiter, then
        /// mandant-to-person. Within an index, key order follows Dictionary enumeration, which is
        /// unspecified.
        /// </summary>
        public IEnumerable<Relation> GetAllRelations()
        {
            foreach (var kvp in _personToPersonRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    yield return relation;
                }
            }

            foreach (var kvp in _personToMandantRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    yield return relation;
                }
            }

            foreach (var kvp in _personToSachbearbeiterRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    yield return relation;
                }
            }

            foreach (var kvp in _mandantToPersonRelations)
            {
                foreach (var relation in kvp.Value)
                {
                    yield return relation;
                }
            }
        }


        /// <summary>
        /// Resets one person's entry to an empty list, clearing an existing List in place rather
        /// than replacing it. Afterwards ContainsPersonToPersonRelation returns true for this id
        /// while enumeration yields nothing.
        /// </summary>
        public void InitPersonToPersonReleations(long personId)
        {
            if (personId <= 0) throw new ArgumentException("personId");
            var list = default(List<Relation>);
            if (_personToPersonRelations.TryGetValue(personId, out list))
            {
                list.Clear();
            }
            else
            {
                list = new List<Relation>();
                _personToPersonRelations.Add(personId, list);
            }
        }

        /// <summary>
        /// Same reset as InitPersonToPersonReleations, applied to the person-to-Sachbearbeiter
        /// index.
        /// </summary>
        public void InitPersonToSachbearbeiterReleations(long personId)
        {
            if (personId <= 0) throw new ArgumentException("personId");
            var list = default(List<Relation>);
            if (_personToSachbearbeiterRelations.TryGetValue(personId, out list))
            {
                list.Clear();
            }
            else
            {
                list = new List<Relation>();
                _personToSachbearbeiterRelations.Add(personId, list);
            }
        }

        /// <summary>
        /// Same reset, applied to the person-to-mandant index.
        /// </summary>
        public void InitPersonToMandantReleations(long personId)
        {
            if (personId <= 0) throw new ArgumentException("personId");
            var list = default(List<Relation>);
            if (_personToMandantRelations.TryGetValue(personId, out list))
            {
                list.Clear();
            }
            else
            {
                list = new List<Relation>();
                _personToMandantRelations.Add(personId, list);
            }
        }

        /// <summary>
        /// Same reset, applied to the mandant-keyed index; ContainsMandantToPersonRelation then
        /// returns true for this mandant id.
        /// </summary>
        public void InitMandantToPersonReleations(long mandantId)
        {
            if (mandantId <= 0) throw new ArgumentException("mandantId");
            var list = default(List<Relation>);
            if (_mandantToPersonRelations.TryGetValue(mandantId, out list))
            {
                list.Clear();
            }
            else
            {
                list = new List<Relation>();
                _mandantToPersonRelations.Add(mandantId, list);
            }
        }
    }
}
