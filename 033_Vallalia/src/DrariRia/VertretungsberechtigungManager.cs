using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Vertretungsberechtigungen der natürlichen Personen (Tabelle <c>vertretungsberechtigung</c>) mit ihren
    /// Patienten- und Vorsorgeverfügungen.
    /// </summary>
    public class VertretungsberechtigungManager : ManagerBase<Vertretungsberechtigung>
    {
        public VertretungsberechtigungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public VertretungsberechtigungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die Personen der Vertretungsberechtigungen in einem Zug; eine Person, die nicht vom Typ
        /// <typeparamref name="TPerson"/> ist, bleibt ungeladen.
        /// </summary>
        public void LoadPerson<TPerson>(IEnumerable<Vertretungsberechtigung> list) where TPerson : NatuerlichePerson
        {
            if (list == null)
                throw new ArgumentNullException(nameof(list));
            List<Vertretungsberechtigung> items = list.Where(vb => vb.PersonId != 0).ToList();
            if (items.Count == 0)
                return;
            Dictionary<long, Person> personen = GetManager<PersonManager>().LoadPersonen(items.Select(vb => vb.PersonId).Distinct(), false);
            foreach (Vertretungsberechtigung vb in items)
            {
                if (personen.TryGetValue(vb.PersonId, out Person person) && person is TPerson natuerlich)
                {
                    bool changed = vb.Changed;
                    vb.Person = natuerlich;
                    vb.Changed = changed;
                    vb.PersonLoaded = true;
                }
            }
        }
        /// <summary>Lädt die nicht gelöschten Vertretungsberechtigungen der Person, je Id.</summary>
        public Dictionary<long, Vertretungsberechtigung> LoadForPerson(long personId)
        {
            return LoadWhere("personid = @personid", personId);
        }

        /// <summary>Lädt die vertretene Person; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
        public void LoadPerson(Vertretungsberechtigung vb, bool reload)
        {
            if (vb == null || (vb.PersonLoaded && !reload))
                return;
            NatuerlichePerson person = LoadNatuerlichePerson(vb.PersonId);
            bool changed = vb.Changed;
            if (person != null)
                vb.Person = person;
            vb.PersonLoaded = true;
            vb.Changed = changed;
        }

        /// <summary>Lädt den Vertretungsberechtigten; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
        public void LoadVetretungsberechtigter(Vertretungsberechtigung vb, bool reload)
        {
            if (vb == null || (vb.VetretungsberechtigterLoaded && !reload))
                return;
            NatuerlichePerson person = LoadNatuerlichePerson(vb.VetretungsberechtigterId);
            bool changed = vb.Changed;
            if (person != null)
                vb.Vetretungsberechtigter = person;
            vb.VetretungsberechtigterLoaded = true;
            vb.Changed = changed;
        }

        /// <summary>Lädt das Dokument der Patientenverfügung; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
        public void LoadDokumentPatientenVerfuegung(Vertretungsberechtigung vb, bool reload)
        {
            if (vb == null || (vb.DokumentPatientenVerfuegungLoaded && !reload))
                return;
            Vallalia.Kanzlei.DokBase dokument = LoadDokument(vb.DokumentPatientenVerfuegungId);
            bool changed = vb.Changed;
            if (dokument != null)
                vb.DokumentPatientenVerfuegung = dokument;
            vb.DokumentPatientenVerfuegungLoaded = true;
            vb.Changed = changed;
        }

        /// <summary>Lädt das Dokument der Vorsorgeverfügung; schon geladen nur mit <paramref name="reload"/> erneut.</summary>
        public void LoadDokumentVorsorgeVerfuegung(Vertretungsberechtigung vb, bool reload)
        {
            if (vb == null || (vb.DokumentVorsorgeVerfuegungLoaded && !reload))
                return;
            Vallalia.Kanzlei.DokBase dokument = LoadDokument(vb.DokumentVorsorgeVerfuegungId);
            bool changed = vb.Changed;
            if (dokument != null)
                vb.DokumentVorsorgeVerfuegung = dokument;
            vb.DokumentVorsorgeVerfuegungLoaded = true;
            vb.Changed = changed;
        }

        private NatuerlichePerson LoadNatuerlichePerson(long id)
        {
            return id == 0 ? null : GetManager<PersonManager>().LoadPerson(id) as NatuerlichePerson;
        }

        private Vallalia.Kanzlei.DokBase LoadDokument(long id)
        {
            if (id == 0)
                return null;
            GetManager<Vallalia.Kanzlei.DokBaseManager>().LoadList(new[] { id }).TryGetValue(id, out Vallalia.Kanzlei.DokBase dokument);
            return dokument;
        }
    }
}
