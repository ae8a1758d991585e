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
    }
}
