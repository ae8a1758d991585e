/*
 * Models one relation between a person, client or staff record and another record, and tracks
 * which companies each side is released for. Each of the three active-firm dictionaries is keyed
 * by company id, and an empty one means the record is released for all companies. The RelationTyp
 * selects which dictionary the description, status and list methods read. DetermineFirmsRelease
 * compares a requested set of company ids with the dictionaries of this relation and of every
 * relation the shared Relations manager returns. It records the needed Add and Remove steps in a
 * FirmReleaseTasks.
 */
namespace DrariRia.Firmenfreigabe
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;


    /// <summary>
    /// Ein beliebiger Datensatz der mit einem anderen Datensatz relatiert ist.
    /// </summary>
    [DebuggerDisplay("PersonId: {PersonId} MandantId: {MandantId} Typ: {Typ} Bezeichnung: {RelationsBezeichnung}")]
    [System.Serializable]
    public sealed class Relation
    {
        /// <summary>
        /// Klasse zur Verwaltung der Relationen.
        /// </summary>
        private readonly Relations _relations;

        /// <summary>
        /// All three active-firm dictionaries start empty, which means released for all companies.
        /// A null relations argument makes the Get…Relations methods return null.
        /// </summary>
        public Relation(long personId, long mandantId, long sbbaseId, RelationTyp zuordnung, string relationsBezeichnung, bool isRoot, Relations relations)
        {
            this.PersonId = personId;
            this.MandantId = mandantId;
            this.SachbearbeiterId = sbbaseId;
            this.Typ = zuordnung;
            this.RelationsBezeichnung = relationsBezeichnung;
            // The dictionaries are kept apart because a relation carries a person, a client and a
            // staff id at once, and each side has its own release.
            this.PersonActiveFirms = new Dictionary<long, Firma>();
            this.MandantActiveFirms = new Dictionary<long, Firma>();
            this.SachbearbeiterActiveFirms = new Dictionary<long, Firma>();

            this._relations = relations;
            this.IsRoot = isRoot;
        }

        /// <summary>
        /// Repräsentiert den Startpunkt der Relation.
        /// </summary>
        public bool IsRoot { get;  }

        public long PersonId { get; }

        /// <summary>
        /// The resolved objects are set internally after construction and may be null; the
        /// description methods then fall back to the label alone.
        /// </summary>
        public Person Person { get; internal set; }

        public long MandantId { get;  }

        public Mandant Mandant { get; internal set; }

        public long SachbearbeiterId { get; }

        public SbBase Sachbearbeiter { get; internal set; }

        public string RelationsBezeichnung { get;  }

        /// <summary>
        /// Fixed at construction, this decides which of the three dictionaries every method below
        /// uses.
        /// </summary>
        public RelationTyp Typ { get; }

        /// <summary>
        /// Keyed by company id. It is read for PersonToPerson and MandantToPerson, and for the
        /// person side of PersonToMandant in DetermineFirmsRelease.
        /// </summary>
        internal Dictionary<long, Firma> PersonActiveFirms { get; set; }

        internal Dictionary<long, Firma> MandantActiveFirms { get; set; }
        
        internal Dictionary<long, Firma> SachbearbeiterActiveFirms { get; set; }

        /// <summary>
        /// Der für anzeigezwecke verwendete string der Relation.
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            // Example: a PersonToMandant relation labelled "Kunde" with client 12 named "Nord"
            // gives "Kunde: 12 - Nord". Types without a case return null.
            switch (this.Typ)
            {
                case RelationTyp.PersonToPerson:
                    if (this.Person != null)
                    {
                        return this.RelationsBezeichnung + ": "+ this.Person.GetFullName();
                    }
                    return this.RelationsBezeichnung + ":";
                    
                case RelationTyp.PersonToMandant:
                    if (this.Mandant != null)
                    {
                        return string.Format("{0}: {1} - {2}", this.RelationsBezeichnung, this.Mandant.Nummer, this.Mandant.Bezeichnung);
                    }
                    return this.RelationsBezeichnung + ":";
                case RelationTyp.PersonToSachbearbeiter:
                    if (this.Sachbearbeiter != null)
                    {
                        return string.Format("{0}: {1} - {2}", this.RelationsBezeichnung, this.Sachbearbeiter.SBNummer, this.Sachbearbeiter.Initialen);
                    }
                    return this.RelationsBezeichnung + ":";
                case RelationTyp.MandantToPerson:
                    if (this.Person != null)
                    {
                        return this.RelationsBezeichnung + ": " + this.Person.GetFullName();
                    }
                    return this.RelationsBezeichnung + ":";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Der für anzeigezwecke verwendete string der Freigabe der Relation (für die Funktion Firmenfreigabe).
        /// </summary>
        /// <returns></returns>
        public string GetFirmsReleaseDescription()
        {
            // Lists the company numbers (Firma.Nummer, not the ids used as keys) joined by commas,
            // or "<Alle Firmen>" for an empty dictionary. Only the staff case sorts; the others
            // follow the dictionary's enumeration order. Example: staff firms with numbers 7 and 2
            // give "2,7".
            switch (this.Typ)
            {
                case RelationTyp.PersonToPerson:
                    if (this.PersonActiveFirms.Count == 0)
                    {
                        return "<Alle Firmen>";
                    }
                    var pList = this.PersonActiveFirms.Values.Select(x => x.Nummer.ToString()).ToList();
                    return string.Join(",", pList);
                case RelationTyp.PersonToMandant:
                    if (this.MandantActiveFirms.Count == 0)
                    {
                        return "<Alle Firmen>";
                    }
                    var mList = this.MandantActiveFirms.Values.Select(x => x.Nummer.ToString()).ToList();
                    return string.Join(",", mList);
                case RelationTyp.PersonToSachbearbeiter:
                    if (this.SachbearbeiterActiveFirms.Count == 0)
                    {
                        return "<Alle Firmen>";
                    }
                    var sList = this.SachbearbeiterActiveFirms.Values.Select(x => x.Nummer).ToList();
                    sList.Sort();
                    return string.Join(",", sList);
                case RelationTyp.MandantToPerson:
                    if (this.PersonActiveFirms.Count == 0)
                    {
                        return "<Alle Firmen>";
                    }
                    var pmList = this.PersonActiveFirms.Values.Select(x => x.Nummer.ToString()).ToList();
                    return string.Join(",", pmList);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Prüft ob die angegebene FirmaId in der Freigabeliste des Datensatzes vorkommt.
        /// Zeigt deren Status.
        /// </summary>
        /// <param name="firmId"></param>
        /// <returns></returns>
        public FirmReleaseStatus HasFirmaIdAlrdyFirmsRelease(long firmId)
        {
            // Three-way status: Global when the relevant dictionary is empty, Local when firmId is
            // a key in it, and NoRelease otherwise. Unknown types give NoRelease. Example: with
            // person firms {1, 4}, firmId 4 is Local and 2 is NoRelease.
            switch (this.Typ)
            {
                case RelationTyp.PersonToPerson:
                    if (this.PersonActiveFirms.Count == 0)
                    {
                        return FirmReleaseStatus.Global;
                    }
                    if (!this.PersonActiveFirms.ContainsKey(firmId))
                    {
                        return FirmReleaseStatus.NoRelease;
                    }
                    return FirmReleaseStatus.Local;
                case RelationTyp.PersonToMandant:
                    if (this.MandantActiveFirms.Count == 0)
                    { 
                        return FirmReleaseStatus.Global;
                    }
                    if (!this.MandantActiveFirms.ContainsKey(firmId))
                    {
                        return FirmReleaseStatus.NoRelease;
                    }
                    return FirmReleaseStatus.Local;
                case RelationTyp.PersonToSachbearbeiter:
                    if (this.SachbearbeiterActiveFirms.Count == 0)
                    {
                        return FirmReleaseStatus.Global;
                    }
                    if (!this.SachbearbeiterActiveFirms.ContainsKey(firmId))
                    {
                        return FirmReleaseStatus.NoRelease;
                    }
                    return FirmReleaseStatus.Local;
                case RelationTyp.MandantToPerson:
                    if (this.PersonActiveFirms.Count == 0)
                    {
                        return FirmReleaseStatus.Global;
                    }
                    if (!this.PersonActiveFirms.ContainsKey(firmId))
                    {
                        return FirmReleaseStatus.NoRelease;
                    }
                    return FirmReleaseStatus.Local;
                default:
                    return FirmReleaseStatus.NoRelease;
            }
        } 

        /// <summary>
        /// Gibt eine Liste der Datensätze zurück die im Datensatz als aktiv erfasst sind.
        /// </summary>
        /// <returns></returns>
        public List<Firma> GetFirmsRelease()
        {
            // Returns a new list on each call, so changing it does not affect the relation. An
            // empty list can mean released for all companies.
            List<Firma> firmenList;
            switch (this.Typ)
            {
                case RelationTyp.PersonToPerson:
                case RelationTyp.MandantToPerson:
                    firmenList = PersonActiveFirms.Values.ToList();
                    break;
                case RelationTyp.PersonToMandant:
                    firmenList = MandantActiveFirms.Values.ToList();
                    break;
                case RelationTyp.PersonToSachbearbeiter:
                    firmenList = SachbearbeiterActiveFirms.Values.ToList();
                    break;
                default:
                    firmenList = new List<Firma>();
                    break;
            }

            return firmenList;
        }

        /// <summary>
        /// Prüft welche FirmenIds für alle Datensätze der Relation ergänzt wurden.
        /// Gibt nur die Firmenids zurück die sich geändert haben.
        /// </summary>
        /// <param name="firmIds"></param>
        public FirmReleaseTasks DetermineFirmsRelease(long[] firmIds)
        {
            // Passes itself as the starting relation, so the related records from the shared
            // manager are evaluated too.
            return this.DetermineFirmsRelease(firmIds, this);
        }

        /// <summary>
        /// Prüft FirmIDs, ergänzt die umgebenden Datensätze der Relation und erstellt eine Liste der Änderungen.
        /// </summary>
        /// <param name="firmIds"></param>
        /// <param name="relation"></param>
        private FirmReleaseTasks DetermineFirmsRelease(long[] firmIds, Relation relation)
        {
            // Builds a fresh task set on each call; nothing in the relations is changed here.
            var firmsReleaseTasks = new FirmReleaseTasks();

            // The root relation is appended even if GetAllRelations already contains it; Add keeps
            // one task per company and record, so duplicates do no harm. A relation without a
            // Relations manager is treated as having no further relations.
            var allRelations = (relation.GetAllRelations() ?? Enumerable.Empty<Relation>()).ToList();
            allRelations.Add(relation);
            // Only PersonToPerson and PersonToMandant produce tasks; PersonToSachbearbeiter and
            // any other type are skipped.
            foreach (var r in allRelations)
            {
                switch (r.Typ)
                {
                    case RelationTyp.PersonToPerson:
                        // Example: with firmIds {1, 3} and person firms {1, 2}, company 3 gets an
                        // Add, company 2 a Remove and company 1 nothing. With an empty firmIds
                        // every current company gets a Remove, leaving the person released for all
                        // companies.
                        foreach (var firmId in firmIds)
                        {
                            // fehlende ergänzen
                            if (!r.PersonActiveFirms.ContainsKey(firmId))
                            {
                                // AddPerson keys the task by company and person, so a person
                                // reached through several relations gets one task per company.
                                firmsReleaseTasks.AddPerson(firmId, r.PersonId, FirmReleaseTaskCommand.Add);
                            }
                        }
                        // nicht mehr angegebene entfernen
                        foreach (var PersonActiveFirm in r.PersonActiveFirms.Keys)
                        {
                            if (!firmIds.Contains(PersonActiveFirm))
                            {
                                // The keys come from the dictionary, so only companies currently
                                // set are removed.
                                firmsReleaseTasks.AddPerson(PersonActiveFirm, r.PersonId, FirmReleaseTaskCommand.Remove);
                            }
                        }
                        break;
                    case RelationTyp.PersonToMandant:
                        // Client-side companies are only removed, never added, and an empty
                        // firmIds removes nothing here, unlike the person case.
                        foreach (var mActiveFirm in  r.MandantActiveFirms.Keys)
                        {
                            // nicht mehr angegebene entfernen
                            if (firmIds.Length != 0 && !firmIds.Contains(mActiveFirm))
                            {
                                firmsReleaseTasks.AddMandant(mActiveFirm, r.MandantId, FirmReleaseTaskCommand.Remove);
                            }
                        }
                        // A PersonId of 0 or less skips the person side. Otherwise, missing
                        // companies are added for the person and none are removed.
                        if (r.PersonId > 0)
                        {
                            foreach (var firmId in firmIds)
                            {
                                // fehlende ergänzen
                                if (!r.PersonActiveFirms.ContainsKey(firmId))
                                {
                                    firmsReleaseTasks.AddPerson(firmId, r.PersonId, FirmReleaseTaskCommand.Add);
                                }
                            }
                        }
                        break;
                    case RelationTyp.PersonToSachbearbeiter:
                        break;
                }
            }
            return firmsReleaseTasks;
        }

        /// <summary>
        /// These three return null when no Relations manager was given; DetermineFirmsRelease
        /// guards against that.
        /// </summary>
        public IEnumerable<Relation> GetPersonRelations()
        {
            return this._relations?.GetPersonRelations(this.PersonId);
        }

        public IEnumerable<Relation> GetMandantRelations()
        {
            return this._relations?.GetMandantRelations(this.MandantId);
        }

        public IEnumerable<Relation> GetAllRelations()
        {
            return this._relations?.GetAllRelations();
        }

        /// <summary>
        /// Prüft ob der Datensatz von allen Firmen des Datensatzes als freigegeben angegeben wird.
        /// </summary>
        /// <param name="firmsIdsToRemove"></param>
        /// <returns></returns>
        public bool CheckFullRelease(List<long> firmsIdsToRemove)
        {
            Dictionary<long, Firma> firmList;
            switch (this.Typ)
            {
                case RelationTyp.PersonToPerson:
                case RelationTyp.MandantToPerson:
                    firmList = this.PersonActiveFirms;
                    break;
                case RelationTyp.PersonToMandant:
                    firmList = this.MandantActiveFirms;
                    break;
                case RelationTyp.PersonToSachbearbeiter:
                    firmList = this.SachbearbeiterActiveFirms;
                    break;
                default:
                    // Unknown types are not handled and throw.
                    throw new System.ArgumentOutOfRangeException();
            }
            // Counts the active companies whose id is in firmsIdsToRemove and returns true when
            // all of them are. Example: active {1, 2} with [1, 2, 5] gives 2 == 2, true; active
            // {1, 2} with [1] gives false. An empty dictionary gives 0 == 0, true. Duplicates in
            // the list do not raise the count, because the loop runs over the dictionary.
            var count = 0;
            foreach (var firmId in firmList)
            {
                if (firmsIdsToRemove.Contains(firmId.Key))
                {
                    count++;
                }
            }
            return (firmList.Count == count);
        }
    }
}
