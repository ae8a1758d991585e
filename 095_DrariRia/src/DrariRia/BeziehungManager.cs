using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Beziehungen der Personen (Tabelle <c>beziehung</c>: Art und bezogene Person); die Personen ordnen sie
    /// sich datiert zu (<see cref="PersonManager.AddBeziehungen"/>).
    /// </summary>
    public class BeziehungManager : ManagerBase<Beziehung>
    {
        public BeziehungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BeziehungManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>
        /// Lädt die Art der Beziehungen. Beziehungsarten haben keine Daten zum Stichtag; <paramref name="stichtag"/> ändert
        /// nichts am Ergebnis.
        /// </summary>
        public void LoadArt(IEnumerable<Beziehung> beziehungen, DateTime stichtag)
        {
            LoadArt<Beziehungsart>(beziehungen);
        }

        /// <summary>Lädt die Art der Beziehung.</summary>
        public void LoadArt(Beziehung beziehung)
        {
            LoadArt<Beziehungsart>(new[] { beziehung });
        }

        /// <summary>Lädt die bezogene Person der Beziehung mit ihren Daten.</summary>
        public void LoadPerson(Beziehung beziehung)
        {
            LoadPerson(new[] { beziehung }, DateTime.Today);
        }

        /// <summary>Lädt die Art der Beziehungen als <typeparamref name="TArt"/>; der Änderungsstand bleibt.</summary>
        public void LoadArt<TArt>(IEnumerable<Beziehung> beziehungen) where TArt : Beziehungsart, new()
        {
            List<Beziehung> list = beziehungen.ToList();
            long[] ids = list.Select(b => b.ArtId).Where(id => id > 0).Distinct().ToArray();
            Dictionary<long, TArt> arten = ids.Length == 0 ? new Dictionary<long, TArt>() : GetManager<BeziehungsartManager>().LoadList<TArt>(ids);
            foreach (Beziehung beziehung in list)
            {
                bool changed = beziehung.Changed;
                if (arten.TryGetValue(beziehung.ArtId, out TArt art))
                    beziehung.Art = art;
                beziehung.ArtLoaded = true;
                beziehung.Changed = changed;
            }
        }

        /// <summary>
        /// Lädt die bezogenen Personen mit ihren Daten; der Änderungsstand bleibt. Es werden die zuletzt beginnenden Daten
        /// geladen; <paramref name="stichtag"/> ändert nichts am Ergebnis.
        /// </summary>
        public void LoadPerson(IEnumerable<Beziehung> beziehungen, DateTime stichtag)
        {
            List<Beziehung> list = beziehungen.ToList();
            long[] ids = list.Select(b => b.PersonId).Where(id => id > 0).Distinct().ToArray();
            Dictionary<long, Person> personen = ids.Length == 0 ? new Dictionary<long, Person>() : GetManager<PersonManager>().LoadPersonen(ids, false);
            foreach (Beziehung beziehung in list)
            {
                bool changed = beziehung.Changed;
                if (personen.TryGetValue(beziehung.PersonId, out Person person))
                    beziehung.Person = person;
                beziehung.PersonLoaded = true;
                beziehung.Changed = changed;
            }
        }
    }
}
