using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die juristischen Personen und ihre Daten zum Stichtag (<see cref="JurPersDaten"/>, zugeordnet in der
    /// Tabelle <c>juristischepersondaten</c>).
    /// </summary>
    public class JuristischePersonManager : PersonManager
    {
        private const string ZuordnungTable = "juristischepersondaten";
        private const string PersonColumn = "juristischepersonid";

        public JuristischePersonManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public JuristischePersonManager(ManagerPool pool)
            : base(pool)
        {
        }

        public JuristischePersonManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Daten der Person; sind sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadDaten(JuristischePerson person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            // DatenLoaded ist eine gespeicherte Spalte; ohne Id der Daten sind sie nicht geladen.
            if (!person.DatenLoaded || reload || person.Daten.Eigenschaft == null || person.Daten.Eigenschaft.Id == 0)
                LoadDaten(new[] { person });
        }

        internal void LoadDaten(IEnumerable<JuristischePerson> personen)
        {
            List<JuristischePerson> list = personen.ToList();
            Dictionary<long, PersonManager.DatenZuordnung> zuordnungen = PersonManager.LoadZuordnungen(Connection, ZuordnungTable, PersonColumn, list.Select(p => p.Id).ToArray());
            Dictionary<long, JurPersDaten> daten = zuordnungen.Count == 0 ? new Dictionary<long, JurPersDaten>()
                : GetManager<JurPersDatenManager>().LoadList(zuordnungen.Values.Select(z => z.DatenId));
            foreach (JuristischePerson person in list)
            {
                if (zuordnungen.TryGetValue(person.Id, out PersonManager.DatenZuordnung zuordnung) && daten.TryGetValue(zuordnung.DatenId, out JurPersDaten item))
                {
                    person.SetDaten(item, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    person.Daten.Id = zuordnung.Id;
                    person.Daten.Changed = false;
                }
                person.DatenLoaded = true;
            }
        }

        /// <summary>
        /// Lädt die Daten der Personen, die zum <paramref name="stichtag"/> gelten (EditPersonControl mit Stichtag); eine
        /// Person ohne Daten zu diesem Tag behält ihre.
        /// </summary>
        public void LoadDaten(IEnumerable<JuristischePerson> personen, DateTime stichtag)
        {
            List<JuristischePerson> list = personen.ToList();
            Dictionary<long, PersonManager.DatenZuordnung> zuordnungen = PersonManager.LoadAllZuordnungen(Connection, ZuordnungTable, PersonColumn, "datenid", list.Select(p => p.Id).ToArray())
                .Where(z => z.GueltigAb <= stichtag && stichtag <= z.GueltigBis)
                .GroupBy(z => z.PersonId).ToDictionary(g => g.Key, g => g.Last());
            Dictionary<long, JurPersDaten> daten = zuordnungen.Count == 0 ? new Dictionary<long, JurPersDaten>()
                : GetManager<JurPersDatenManager>().LoadList(zuordnungen.Values.Select(z => z.DatenId));
            foreach (JuristischePerson person in list)
            {
                if (zuordnungen.TryGetValue(person.Id, out PersonManager.DatenZuordnung zuordnung) && daten.TryGetValue(zuordnung.DatenId, out JurPersDaten item))
                {
                    person.SetDaten(item, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    person.Daten.Id = zuordnung.Id;
                    person.Daten.Changed = false;
                }
                person.DatenLoaded = true;
            }
        }

        /// <summary>
        /// Lädt die Unternehmensanschrift der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftUntern(JuristischePerson person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftUnternLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(JuristischePerson.AnschriftUntern), person.AnschriftUntern);
            person.AnschriftUnternLoaded = true;
        }

        /// <summary>
        /// Lädt die Unternehmensanschrift der Personen zum <paramref name="stichtag"/>.
        /// </summary>
        public void LoadAnschriftUntern(IEnumerable<JuristischePerson> personen, DateTime stichtag)
        {
            foreach (JuristischePerson person in personen)
            {
                LoadAnschrift(person, nameof(JuristischePerson.AnschriftUntern), person.AnschriftUntern, stichtag);
                person.AnschriftUnternLoaded = true;
            }
        }

        /// <summary>
        /// Speichert die Person mit ihren Daten.
        /// </summary>
        public void SavePerson(JuristischePerson person)
        {
            GetManager<PersonManager>().SavePerson(person);
        }

        internal void SaveDaten(JuristischePerson person)
        {
            StichtagZuordnung<JurPersDaten> daten = person.Daten;
            if (daten == null || daten.Eigenschaft == null)
                return;
            GetManager<JurPersDatenManager>().Save(daten.Eigenschaft);
            if (daten.Eigenschaft.Id != 0)
                daten.Id = PersonManager.SaveZuordnung(Connection, ZuordnungTable, PersonColumn, new PersonManager.DatenZuordnung
                {
                    PersonId = person.Id,
                    DatenId = daten.Eigenschaft.Id,
                    GueltigAb = daten.GueltigAb,
                    GueltigBis = daten.GueltigBis,
                });
        }

        /// <summary>Ordnet der Person die Daten mit der Id für den Zeitraum zu; gibt die Id der Zuordnung zurück.</summary>
        public long SetDaten(DateTime gueltigAb, DateTime gueltigBis, long personId, long datenId)
        {
            return PersonManager.SaveZuordnung(Connection, ZuordnungTable, PersonColumn, new PersonManager.DatenZuordnung
            {
                PersonId = personId,
                DatenId = datenId,
                GueltigAb = gueltigAb,
                GueltigBis = gueltigBis,
            });
        }
    
        /// <summary>
        /// Lädt alle Daten zum Stichtag der Person (jede Zuordnung mit ihrem Zeitraum), nach Beginn sortiert.
        /// </summary>
        public List<StichtagZuordnung<JurPersDaten>> LoadAllDaten(long personId, DateTime stichtag)
        {
            List<PersonManager.DatenZuordnung> zuordnungen = PersonManager.LoadAllZuordnungen(Connection, ZuordnungTable, PersonColumn, "datenid", new[] { personId });
            var result = new List<StichtagZuordnung<JurPersDaten>>();
            if (zuordnungen.Count == 0)
                return result;
            Dictionary<long, JurPersDaten> daten = GetManager<JurPersDatenManager>().LoadList<JurPersDaten>(zuordnungen.Select(z => z.DatenId).Distinct(), stichtag);
            foreach (PersonManager.DatenZuordnung zuordnung in zuordnungen)
            {
                if (daten.TryGetValue(zuordnung.DatenId, out JurPersDaten item))
                {
                    var stichtagZuordnung = new StichtagZuordnung<JurPersDaten>(item, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    stichtagZuordnung.Id = zuordnung.Id;
                    stichtagZuordnung.Changed = false;
                    result.Add(stichtagZuordnung);
                }
            }
            return result;
        }

        /// <summary>
        /// Ob die juristische Person ein Einzelunternehmen ist: ein nicht gelöschter Mandant dieser Person hat den Typ
        /// <see cref="MandantTyp.Einzelunternehmen"/>.
        /// </summary>
        public bool IsEinzelunternehmen(long personId)
        {
            if (personId == 0)
                return false;
            object found = VallaliaDataConnector.ExecuteScalar(Connection,
                "SELECT 1 FROM " + ManagerBase<Mandant>.StandardFromList + " WHERE personid = @personid AND typ = @typ AND geloescht = FALSE LIMIT 1",
                personId, (int)MandantTyp.Einzelunternehmen);
            return found != null && found != DBNull.Value;
        }
    }
}
