using System.Collections.Generic;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the cost coverages of natural persons (table <c>kostenuebernahme</c>) with the persons and institutions they refer to.
    /// Written from its caller EditPersonNatBetreuungsdatenControl.
    /// </summary>
    public class KostenuebernahmeManager : ManagerBase<Kostenuebernahme>
    {
        public KostenuebernahmeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KostenuebernahmeManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Loads the person's records that are not deleted, by Id.</summary>
        public Dictionary<long, Kostenuebernahme> LoadForPerson(long personId)
        {
            return LoadWhere("personid = @personid", personId);
        }

        /// <summary>Loads the Person of the Kostenuebernahme; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadPerson(Kostenuebernahme obj, bool reload)
        {
            if (obj == null || (obj.PersonLoaded && !reload))
                return;
            NatuerlichePerson value = LoadNatuerlichePerson(obj.PersonId);
            bool changed = obj.Changed;
            if (value != null)
                obj.Person = value;
            obj.PersonLoaded = true;
            obj.Changed = changed;
        }

        /// <summary>Loads the Kostentraeger1 of the Kostenuebernahme; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadKostentraeger1(Kostenuebernahme obj, bool reload)
        {
            if (obj == null || (obj.Kostentraeger1Loaded && !reload))
                return;
            OeffEinrichtung value = LoadOeffEinrichtung(obj.Kostentraeger1Id);
            bool changed = obj.Changed;
            if (value != null)
                obj.Kostentraeger1 = value;
            obj.Kostentraeger1Loaded = true;
            obj.Changed = changed;
        }

        /// <summary>Loads the Kostentraeger2 of the Kostenuebernahme; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadKostentraeger2(Kostenuebernahme obj, bool reload)
        {
            if (obj == null || (obj.Kostentraeger2Loaded && !reload))
                return;
            OeffEinrichtung value = LoadOeffEinrichtung(obj.Kostentraeger2Id);
            bool changed = obj.Changed;
            if (value != null)
                obj.Kostentraeger2 = value;
            obj.Kostentraeger2Loaded = true;
            obj.Changed = changed;
        }

        /// <summary>Loads the Kostentraeger3 of the Kostenuebernahme; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadKostentraeger3(Kostenuebernahme obj, bool reload)
        {
            if (obj == null || (obj.Kostentraeger3Loaded && !reload))
                return;
            OeffEinrichtung value = LoadOeffEinrichtung(obj.Kostentraeger3Id);
            bool changed = obj.Changed;
            if (value != null)
                obj.Kostentraeger3 = value;
            obj.Kostentraeger3Loaded = true;
            obj.Changed = changed;
        }

        /// <summary>Loads the Kostentraeger4 of the Kostenuebernahme; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadKostentraeger4(Kostenuebernahme obj, bool reload)
        {
            if (obj == null || (obj.Kostentraeger4Loaded && !reload))
                return;
            OeffEinrichtung value = LoadOeffEinrichtung(obj.Kostentraeger4Id);
            bool changed = obj.Changed;
            if (value != null)
                obj.Kostentraeger4 = value;
            obj.Kostentraeger4Loaded = true;
            obj.Changed = changed;
        }

        private NatuerlichePerson LoadNatuerlichePerson(long id)
        {
            return id == 0 ? null : GetManager<PersonManager>().LoadPerson(id) as NatuerlichePerson;
        }

        private OeffEinrichtung LoadOeffEinrichtung(long id)
        {
            if (id == 0)
                return null;
            GetManager<OeffEinrichtungManager>().LoadList(new[] { id }).TryGetValue(id, out OeffEinrichtung einrichtung);
            return einrichtung;
        }
    }
}
