using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die natürlichen Personen und ihre Daten zum Stichtag (<see cref="NatPersDaten"/>, zugeordnet in der
    /// Tabelle <c>natuerlichepersondaten</c>).
    /// </summary>
    public class NatuerlichePersonManager : PersonManager
    {
        private const string ZuordnungTable = "natuerlichepersondaten";
        private const string PersonColumn = "natuerlichepersonid";

        public NatuerlichePersonManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public NatuerlichePersonManager(ManagerPool pool)
            : base(pool)
        {
        }

        public NatuerlichePersonManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die Daten der Person; sind sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadDaten(NatuerlichePerson person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            // DatenLoaded ist eine gespeicherte Spalte; ohne Id der Daten sind sie nicht geladen.
            if (!person.DatenLoaded || reload || person.Daten.Eigenschaft == null || person.Daten.Eigenschaft.Id == 0)
                LoadDaten(new[] { person });
        }

        internal void LoadDaten(IEnumerable<NatuerlichePerson> personen)
        {
            List<NatuerlichePerson> list = personen.ToList();
            Dictionary<long, PersonManager.DatenZuordnung> zuordnungen = PersonManager.LoadZuordnungen(Connection, ZuordnungTable, PersonColumn, list.Select(p => p.Id).ToArray());
            Dictionary<long, NatPersDaten> daten = zuordnungen.Count == 0 ? new Dictionary<long, NatPersDaten>()
                : GetManager<NatPersDatenManager>().LoadList(zuordnungen.Values.Select(z => z.DatenId));
            foreach (NatuerlichePerson person in list)
            {
                if (zuordnungen.TryGetValue(person.Id, out PersonManager.DatenZuordnung zuordnung) && daten.TryGetValue(zuordnung.DatenId, out NatPersDaten item))
                {
                    person.SetDaten(item, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    person.Daten.Id = zuordnung.Id;
                    person.Daten.Changed = false;
                }
                person.DatenLoaded = true;
            }
        }

        /// <summary>
        /// Lädt den Wohnort der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftWohnort(NatuerlichePerson person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftWohnortLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(NatuerlichePerson.AnschriftWohnort), person.AnschriftWohnort);
            person.AnschriftWohnortLoaded = true;
        }

        /// <summary>
        /// Lädt den Wohnort der Personen zum <paramref name="stichtag"/>.
        /// </summary>
        public void LoadAnschriftWohnort(IEnumerable<NatuerlichePerson> personen, DateTime stichtag)
        {
            foreach (NatuerlichePerson person in personen)
            {
                LoadAnschrift(person, nameof(NatuerlichePerson.AnschriftWohnort), person.AnschriftWohnort, stichtag);
                person.AnschriftWohnortLoaded = true;
            }
        }

        /// <summary>
        /// Lädt die Urlaubsanschrift der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftUrlaub(NatuerlichePerson person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftUrlaubLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(NatuerlichePerson.AnschriftUrlaub), person.AnschriftUrlaub);
            person.AnschriftUrlaubLoaded = true;
        }

        /// <summary>
        /// Lädt die Unternehmensanschrift der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftUntern(NatuerlichePerson person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftUnternLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(NatuerlichePerson.AnschriftUntern), person.AnschriftUntern);
            person.AnschriftUnternLoaded = true;
        }

        /// <summary>
        /// Lädt die Unternehmensanschrift der Personen zum <paramref name="stichtag"/>.
        /// </summary>
        public void LoadAnschriftUntern(IEnumerable<NatuerlichePerson> personen, DateTime stichtag)
        {
            foreach (NatuerlichePerson person in personen)
            {
                LoadAnschrift(person, nameof(NatuerlichePerson.AnschriftUntern), person.AnschriftUntern, stichtag);
                person.AnschriftUnternLoaded = true;
            }
        }

        /// <summary>
        /// Lädt die Kinder der Person (alle Zuordnungen mit ihrem Zeitraum, nach Beginn); sind sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut. Die Personen der Kinder lädt <see cref="KindManager.LoadPerson"/>.
        /// </summary>
        public void LoadKinder(NatuerlichePerson person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.KinderLoaded && !reload)
                return;
            bool changed = person.Changed;
            person.Kinder.Clear();
            List<PersonManager.DatenZuordnung> zuordnungen = PersonManager.LoadAllZuordnungen(Connection, KindManager.KinderTable, "personid", KindManager.KinderColumn, new[] { person.Id });
            Dictionary<long, Kind> kinder = zuordnungen.Count == 0 ? new Dictionary<long, Kind>()
                : GetManager<KindManager>().LoadList(zuordnungen.Select(z => z.DatenId));
            foreach (PersonManager.DatenZuordnung zuordnung in zuordnungen)
            {
                if (kinder.TryGetValue(zuordnung.DatenId, out Kind kind))
                {
                    StichtagZuordnung<Kind> item = person.AddKinder(kind, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    item.Id = zuordnung.Id;
                    item.Changed = false;
                }
            }
            person.KinderLoaded = true;
            person.Changed = changed;
        }

        /// <summary>
        /// Speichert die Kinder der Person und ihre Zuordnungen; gelöschte Zuordnungen werden als gelöscht markiert.
        /// </summary>
        internal void SaveKinder(NatuerlichePerson person)
        {
            KindManager kindManager = GetManager<KindManager>();
            foreach (StichtagZuordnung<Kind> zuordnung in person.Kinder)
            {
                if (zuordnung.Geloescht)
                {
                    if (zuordnung.Id != 0)
                        PersonManager.RemoveZuordnung(Connection, KindManager.KinderTable, "personid", KindManager.KinderColumn, zuordnung.Id);
                    continue;
                }
                if (zuordnung.Eigenschaft == null)
                    continue;
                kindManager.Save(zuordnung.Eigenschaft);
                zuordnung.Id = PersonManager.SaveZuordnung(Connection, KindManager.KinderTable, "personid", KindManager.KinderColumn, new PersonManager.DatenZuordnung
                {
                    PersonId = person.Id,
                    DatenId = zuordnung.Eigenschaft.Id,
                    GueltigAb = zuordnung.GueltigAb,
                    GueltigBis = zuordnung.GueltigBis,
                });
                zuordnung.Changed = false;
            }
        }

        /// <summary>
        /// Die nicht gelöschten natürlichen Personen mit dem Namen und Vornamen (ohne Rücksicht auf Groß- und
        /// Kleinschreibung); ist ein Geburtsdatum angegeben (nach 1900), nur die mit diesem Geburtsdatum.
        /// </summary>
        public List<NatuerlichePerson> FindPersonen(string name, string vorname, DateTime geburtsdatum)
        {
            List<NatuerlichePerson> personen = LoadList<NatuerlichePerson>(System.Threading.CancellationToken.None).Values.ToList();
            LoadDaten(personen);
            bool mitGeburtsdatum = geburtsdatum.Year > 1900;
            return personen.FindAll(p => string.Equals(p.Name1, name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(p.Vorname1 ?? string.Empty, vorname ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                && (!mitGeburtsdatum || p.Geburtsdatum.Date == geburtsdatum.Date));
        }

        /// <summary>
        /// Speichert die Person mit ihren Daten.
        /// </summary>
        public void SavePerson(NatuerlichePerson person)
        {
            GetManager<PersonManager>().SavePerson(person);
        }

        internal void SaveDaten(NatuerlichePerson person)
        {
            StichtagZuordnung<NatPersDaten> daten = person.Daten;
            if (daten == null || daten.Eigenschaft == null)
                return;
            GetManager<NatPersDatenManager>().Save(daten.Eigenschaft);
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
        public List<StichtagZuordnung<NatPersDaten>> LoadAllDaten(long personId, DateTime stichtag)
        {
            List<PersonManager.DatenZuordnung> zuordnungen = PersonManager.LoadAllZuordnungen(Connection, ZuordnungTable, PersonColumn, "datenid", new[] { personId });
            var result = new List<StichtagZuordnung<NatPersDaten>>();
            if (zuordnungen.Count == 0)
                return result;
            Dictionary<long, NatPersDaten> daten = GetManager<NatPersDatenManager>().LoadList<NatPersDaten>(zuordnungen.Select(z => z.DatenId).Distinct(), stichtag);
            foreach (PersonManager.DatenZuordnung zuordnung in zuordnungen)
            {
                if (daten.TryGetValue(zuordnung.DatenId, out NatPersDaten item))
                {
                    var stichtagZuordnung = new StichtagZuordnung<NatPersDaten>(item, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    stichtagZuordnung.Id = zuordnung.Id;
                    stichtagZuordnung.Changed = false;
                    result.Add(stichtagZuordnung);
                }
            }
            return result;
        }
        /// <summary>
        /// Lädt die Vertretungsberechtigungen der Person (neben dem ungespeicherten Eintrag unter 0); schon geladen nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadVertretungsberechtigungen(NatuerlichePerson person, bool reload)
        {
            if (person.VertretungsberechtigungLoaded && !reload)
                return;
            person.Vertretungsberechtigungen = null;
            foreach (Vertretungsberechtigung vb in GetManager<VertretungsberechtigungManager>().LoadForPerson(person.Id).Values)
            {
                vb.Person = person;
                vb.PersonLoaded = true;
                vb.Changed = false;
                person.Vertretungsberechtigungen.Add(vb.Id, vb);
            }
            person.VertretungsberechtigungLoaded = true;
        }

        /// <summary>Lädt die Erziehungsberechtigungen der Person (neben dem ungespeicherten Eintrag unter 0).</summary>
        public void LoadErziehungsberechtigungen(NatuerlichePerson person, bool reload)
        {
            if (person.ErziehungsberechtigungLoaded && !reload)
                return;
            person.Erziehungsberechtigungen = null;
            foreach (Erziehungsberechtigung eb in GetManager<ErziehungsberechtigungManager>().LoadForPerson(person.Id).Values)
            {
                eb.Person = person;
                eb.PersonLoaded = true;
                eb.Changed = false;
                person.Erziehungsberechtigungen.Add(eb.Id, eb);
            }
            person.ErziehungsberechtigungLoaded = true;
        }

        /// <summary>Lädt die Kostenübernahmen der Person (neben dem ungespeicherten Eintrag unter 0).</summary>
        public void LoadKostenuebernahmen(NatuerlichePerson person, bool reload)
        {
            if (person.KostenuebernahmeLoaded && !reload)
                return;
            person.Kostenuebernahmen = null;
            foreach (Kostenuebernahme ku in GetManager<KostenuebernahmeManager>().LoadForPerson(person.Id).Values)
            {
                ku.Person = person;
                ku.PersonLoaded = true;
                ku.Changed = false;
                person.Kostenuebernahmen.Add(ku.Id, ku);
            }
            person.KostenuebernahmeLoaded = true;
        }

        /// <summary>
        /// Setzt in der Erziehungsberechtigung die leiblichen Eltern aus den Kindschaften der Person (Verhältnis leibliches Kind;
        /// der Vater ist der männliche, die Mutter der weibliche Elternteil) mit deren Erziehungsberechtigt-Merker.
        /// </summary>
        /// <returns><c>true</c>, wenn etwas neu gesetzt wurde.</returns>
        public bool SetLeiblicheEltern(Erziehungsberechtigung eb)
        {
            if (eb == null || eb.PersonId == 0)
                return false;
            bool gesetzt = false;
            foreach (Kind kind in GetManager<KindManager>().LoadKindschaften(eb.PersonId).Values)
            {
                if (kind.Verhaeltnis != Kindesverhaeltnisse.LeiblichesKind)
                    continue;
                foreach (long elternId in PersonManager.LoadBesitzer(Connection, KindManager.KinderTable, "personid", KindManager.KinderColumn, new[] { kind.Id }))
                {
                    NatuerlichePerson elternteil = LoadPerson(elternId) as NatuerlichePerson;
                    if (elternteil == null)
                        continue;
                    LoadDaten(elternteil, false);
                    if (elternteil.Geschlecht == Geschlechter.Maennlich)
                    {
                        if (eb.LeiblicherVaterId != elternteil.Id || eb.ErziehungsberechtigungLeiblVater != kind.Erziehungsberechtigt)
                            gesetzt = true;
                        eb.LeiblicherVater = elternteil;
                        eb.LeiblicherVaterLoaded = true;
                        eb.ErziehungsberechtigungLeiblVater = kind.Erziehungsberechtigt;
                    }
                    else if (elternteil.Geschlecht == Geschlechter.Weiblich)
                    {
                        if (eb.LeiblicheMutterId != elternteil.Id || eb.ErziehungsberechtigungLeiblMutter != kind.Erziehungsberechtigt)
                            gesetzt = true;
                        eb.LeiblicheMutter = elternteil;
                        eb.LeiblicheMutterLoaded = true;
                        eb.ErziehungsberechtigungLeiblMutter = kind.Erziehungsberechtigt;
                    }
                }
            }
            return gesetzt;
        }

        /// <summary>Speichert die geänderten Vertretungsberechtigungen der Person, die angezeigte eingeschlossen.</summary>
        public void SaveVertretungsberechtigungen(NatuerlichePerson person)
        {
            var manager = GetManager<VertretungsberechtigungManager>();
            foreach (Vertretungsberechtigung vb in person.Vertretungsberechtigungen.Values.Concat(new[] { person.Vertretungsberechtigung }).Distinct().ToList())
            {
                if (!vb.Changed)
                    continue;
                vb.Person = person;
                manager.Save(vb);
                vb.Changed = false;
            }
        }

        /// <summary>Speichert die angezeigte Erziehungsberechtigung der Person.</summary>
        public void SaveErziehungsberechtigung(NatuerlichePerson person)
        {
            Erziehungsberechtigung eb = person.Erziehungsberechtigung;
            eb.Person = person;
            GetManager<ErziehungsberechtigungManager>().Save(eb);
            eb.Changed = false;
        }

        /// <summary>Speichert die angezeigte Kostenübernahme der Person.</summary>
        public void SaveKostenuebernahme(NatuerlichePerson person)
        {
            Kostenuebernahme ku = person.Kostenuebernahme;
            ku.Person = person;
            GetManager<KostenuebernahmeManager>().Save(ku);
            ku.Changed = false;
        }
    }
}
