using System.Collections.Generic;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Manages the custody rights of natural persons (table <c>erziehungsberechtigung</c>) with the persons and institutions they refer to.
    /// Written from its caller EditPersonNatBetreuungsdatenControl.
    /// </summary>
    public class ErziehungsberechtigungManager : ManagerBase<Erziehungsberechtigung>
    {
        public ErziehungsberechtigungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ErziehungsberechtigungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Loads the person's records that are not deleted, by Id.</summary>
        public Dictionary<long, Erziehungsberechtigung> LoadForPerson(long personId)
        {
            return LoadWhere("personid = @personid", personId);
        }

        /// <summary>Loads the Person of the Erziehungsberechtigung; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadPerson(Erziehungsberechtigung obj, bool reload)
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

        /// <summary>Loads the LeiblicherVater of the Erziehungsberechtigung; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadLeiblicherVater(Erziehungsberechtigung obj, bool reload)
        {
            if (obj == null || (obj.LeiblicherVaterLoaded && !reload))
                return;
            NatuerlichePerson value = LoadNatuerlichePerson(obj.LeiblicherVaterId);
            bool changed = obj.Changed;
            if (value != null)
                obj.LeiblicherVater = value;
            obj.LeiblicherVaterLoaded = true;
            obj.Changed = changed;
        }

        /// <summary>Loads the LeiblicheMutter of the Erziehungsberechtigung; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadLeiblicheMutter(Erziehungsberechtigung obj, bool reload)
        {
            if (obj == null || (obj.LeiblicheMutterLoaded && !reload))
                return;
            NatuerlichePerson value = LoadNatuerlichePerson(obj.LeiblicheMutterId);
            bool changed = obj.Changed;
            if (value != null)
                obj.LeiblicheMutter = value;
            obj.LeiblicheMutterLoaded = true;
            obj.Changed = changed;
        }

        /// <summary>Loads the AdoptivEltern of the Erziehungsberechtigung; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadAdoptivEltern(Erziehungsberechtigung obj, bool reload)
        {
            if (obj == null || (obj.AdoptivElternLoaded && !reload))
                return;
            NatuerlichePerson value = LoadNatuerlichePerson(obj.AdoptivElternId);
            bool changed = obj.Changed;
            if (value != null)
                obj.AdoptivEltern = value;
            obj.AdoptivElternLoaded = true;
            obj.Changed = changed;
        }

        /// <summary>Loads the Behoerde of the Erziehungsberechtigung; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadBehoerde(Erziehungsberechtigung obj, bool reload)
        {
            if (obj == null || (obj.BehoerdeLoaded && !reload))
                return;
            OeffEinrichtung value = LoadOeffEinrichtung(obj.BehoerdeId);
            bool changed = obj.Changed;
            if (value != null)
                obj.Behoerde = value;
            obj.BehoerdeLoaded = true;
            obj.Changed = changed;
        }

        /// <summary>Loads the Vormund of the Erziehungsberechtigung; one already loaded again only with <paramref name="reload"/>.</summary>
        public void LoadVormund(Erziehungsberechtigung obj, bool reload)
        {
            if (obj == null || (obj.VormundLoaded && !reload))
                return;
            NatuerlichePerson value = LoadNatuerlichePerson(obj.VormundId);
            bool changed = obj.Changed;
            if (value != null)
                obj.Vormund = value;
            obj.VormundLoaded = true;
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
