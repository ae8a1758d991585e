using System.Collections.Generic;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Kostenübernahmen der natürlichen Personen (Tabelle <c>kostenuebernahme</c>) mit den Personen und Einrichtungen, auf die sie verweisen.
    /// Geschrieben nach dem Aufrufer EditPersonNatBetreuungsdatenControl.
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

        /// <summary>Lädt die nicht gelöschten Datensätze der Person, je Id.</summary>
        public Dictionary<long, Kostenuebernahme> LoadForPerson(long personId)
        {
            return LoadWhere("personid = @personid", personId);
        }

        /// <summary>Lädt Person der Kostenuebernahme; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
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

        /// <summary>Lädt Kostentraeger1 der Kostenuebernahme; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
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

        /// <summary>Lädt Kostentraeger2 der Kostenuebernahme; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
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

        /// <summary>Lädt Kostentraeger3 der Kostenuebernahme; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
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

        /// <summary>Lädt Kostentraeger4 der Kostenuebernahme; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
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
