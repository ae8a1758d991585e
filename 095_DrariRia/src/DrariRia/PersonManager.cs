using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Personen (natürliche und juristische) mit ihren Daten zum Stichtag.
    /// </summary>
    /// <remarks>
    /// Beide Arten stehen in der Tabelle <c>person</c>. Welche Art eine Zeile ist, zeigt die Spalte <c>einkunftsarten</c>:
    /// nur natürliche Personen speichern Einkunftsarten, eine Zeile einer natürlichen Person hat dort immer einen Wert.
    /// </remarks>
    public class PersonManager : ManagerBase<Person>
    {
        /// <summary>Die Tabelle der Personen, für Abfragen der Aufrufer.</summary>
        public const string StandardFromList = "person";

        public PersonManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public PersonManager(ManagerPool pool)
            : base(pool)
        {
        }

        public PersonManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Eine natürliche Person für Zeilen mit Einkunftsarten, sonst eine juristische.
        /// </summary>
        protected override Person CreateObject(DbDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (string.Equals(reader.GetName(i), "einkunftsarten", StringComparison.OrdinalIgnoreCase))
                    return reader.IsDBNull(i) ? (Person)new JuristischePerson() : new NatuerlichePerson();
            }
            return new JuristischePerson();
        }

        /// <summary>
        /// Lädt eine Person mit ihren Daten; <c>null</c>, wenn es sie nicht gibt.
        /// </summary>
        public Person LoadPerson(long personId)
        {
            return LoadPersonen(new[] { personId }, false).TryGetValue(personId, out Person person) ? person : null;
        }

        /// <summary>
        /// Lädt die Personen mit ihren Daten (Name, Anrede ..., die auch die Listen zeigen).
        /// </summary>
        /// <param name="personIds">Die Ids; keine: alle nicht gelöschten Personen.</param>
        /// <param name="loadListBrowsableProperties">Nur die Eigenschaften der Listen laden; die Daten gehören dazu.</param>
        public Dictionary<long, Person> LoadPersonen(IEnumerable<long> personIds, bool loadListBrowsableProperties)
        {
            return LoadPersonen(personIds, loadListBrowsableProperties, CancellationToken.None);
        }

        /// <summary>
        /// Die nicht gelöschten Personen, die in einer der Kontaktgruppen sind, mit ihren Daten (aus dem Aufrufer KontaktgruppenImport).
        /// </summary>
        public Dictionary<long, Person> FindKontaktgruppenOf(IEnumerable<long> kontaktgruppenIds, CancellationToken cancellationToken)
        {
            long[] ids = (kontaktgruppenIds ?? new long[0]).Distinct().ToArray();
            if (ids.Length == 0)
                return new Dictionary<long, Person>();
            List<long> personIds = LoadWhere("kontaktgruppenids && @Ids", ids).Keys.ToList();
            cancellationToken.ThrowIfCancellationRequested();
            return personIds.Count == 0 ? new Dictionary<long, Person>() : LoadPersonen(personIds, false, cancellationToken);
        }

        /// <inheritdoc cref="LoadPersonen(IEnumerable{long}, bool)"/>
        public Dictionary<long, Person> LoadPersonen(IEnumerable<long> personIds, bool loadListBrowsableProperties, CancellationToken cancellationToken)
        {
            Dictionary<long, Person> personen = LoadList(personIds ?? new long[0], cancellationToken);
            GetManager<NatuerlichePersonManager>().LoadDaten(personen.Values.OfType<NatuerlichePerson>());
            GetManager<JuristischePersonManager>().LoadDaten(personen.Values.OfType<JuristischePerson>());
            foreach (Person person in personen.Values)
                person.Changed = false;
            return personen;
        }

        /// <summary>
        /// Lädt die Bankverbindungen der Person (Tabelle <c>personbankverbindungen</c>); sind sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadBankverbindungen(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            // Das Ladekennzeichen ist eine gespeicherte Spalte; eine leere Liste wird darum erneut gelesen.
            if (person.BankverbindungenLoaded && !reload && person.Bankverbindungen.Count > 0)
                return;
            List<DatenZuordnung> zuordnungen = LoadAllZuordnungen(Connection, BankverbindungenTable, "personid", BankverbindungenColumn, new[] { person.Id });
            Dictionary<long, Bankverbindung> konten = zuordnungen.Count == 0 ? new Dictionary<long, Bankverbindung>()
                : GetManager<BankverbindungManager>().LoadList(zuordnungen.Select(z => z.DatenId));
            bool changed = person.Changed;
            person.Bankverbindungen.Clear();
            foreach (DatenZuordnung zuordnung in zuordnungen)
            {
                if (!konten.TryGetValue(zuordnung.DatenId, out Bankverbindung konto))
                    continue;
                StichtagZuordnung<Bankverbindung> item = person.AddBankverbindungen(konto, zuordnung.GueltigAb, zuordnung.GueltigBis);
                item.Id = zuordnung.Id;
                item.Changed = false;
            }
            person.BankverbindungenLoaded = true;
            person.Changed = changed;
        }

        private const string BankverbindungenTable = "personbankverbindungen";
        private const string BankverbindungenColumn = "bankverbindungenid";

        /// <summary>
        /// Lädt die Bankverbindungen der Personen, die am Stichtag zugeordnet sind.
        /// </summary>
        public void LoadBankverbindungen(IEnumerable<Person> persons, DateTime stichtag)
        {
            if (persons == null)
                throw new ArgumentNullException(nameof(persons));
            foreach (Person person in persons.Where(p => p != null))
            {
                List<DatenZuordnung> zuordnungen = LoadAllZuordnungen(Connection, BankverbindungenTable, "personid", BankverbindungenColumn, new[] { person.Id })
                    .Where(z => z.GueltigAb <= stichtag && z.GueltigBis >= stichtag.Date).ToList();
                Dictionary<long, Bankverbindung> konten = zuordnungen.Count == 0 ? new Dictionary<long, Bankverbindung>()
                    : GetManager<BankverbindungManager>().LoadList(zuordnungen.Select(z => z.DatenId));
                bool changed = person.Changed;
                person.Bankverbindungen.Clear();
                foreach (DatenZuordnung zuordnung in zuordnungen)
                {
                    if (!konten.TryGetValue(zuordnung.DatenId, out Bankverbindung konto))
                        continue;
                    StichtagZuordnung<Bankverbindung> item = person.AddBankverbindungen(konto, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    item.Id = zuordnung.Id;
                    item.Changed = false;
                }
                person.BankverbindungenLoaded = true;
                person.Changed = changed;
            }
        }

        /// <summary>
        /// Ordnet der Person die Bankverbindung für den Zeitraum zu (Tabelle <c>personbankverbindungen</c>); gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddBankverbindungen(DateTime gueltigAb, DateTime gueltigBis, long personId, long bankverbindungId)
        {
            return SaveZuordnung(Connection, BankverbindungenTable, "personid", BankverbindungenColumn, new DatenZuordnung
            {
                PersonId = personId,
                DatenId = bankverbindungId,
                GueltigAb = gueltigAb,
                GueltigBis = gueltigBis,
            });
        }

        /// <summary>Markiert die Zuordnung einer Bankverbindung mit der Id als gelöscht.</summary>
        public void RemoveBankverbindungen(long zuordnungId)
        {
            RemoveZuordnung(Connection, BankverbindungenTable, "personid", BankverbindungenColumn, zuordnungId);
        }

        // guess: table and column of the Standardbank assignments, named like personbankverbindungen
        private const string StandardbankenTable = "personstandardbanken";
        private const string StandardbankenColumn = "standardbankenid";

        /// <summary>
        /// Lädt die Standardbanken der Person (Tabelle <c>personstandardbanken</c>); sind sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut. Ihre Bankverbindungen lädt <see cref="StandardbankManager.LoadBankverbindung"/>.
        /// </summary>
        public void LoadStandardbanken(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.StandardbankenLoaded && !reload)
                return;
            LoadStandardbanken(person, (DateTime?)null);
        }

        private void LoadStandardbanken(Person person, DateTime? stichtag)
        {
            List<DatenZuordnung> zuordnungen = LoadAllZuordnungen(Connection, StandardbankenTable, "personid", StandardbankenColumn, new[] { person.Id })
                .Where(z => !stichtag.HasValue || (z.GueltigAb <= stichtag.Value && z.GueltigBis >= stichtag.Value.Date)).ToList();
            Dictionary<long, Standardbank> standardbanken = zuordnungen.Count == 0 ? new Dictionary<long, Standardbank>()
                : GetManager<StandardbankManager>().LoadList(zuordnungen.Select(z => z.DatenId));
            bool changed = person.Changed;
            person.Standardbanken.Clear();
            foreach (DatenZuordnung zuordnung in zuordnungen)
            {
                if (!standardbanken.TryGetValue(zuordnung.DatenId, out Standardbank standardbank))
                    continue;
                StichtagZuordnung<Standardbank> item = person.AddStandardbanken(standardbank, zuordnung.GueltigAb, zuordnung.GueltigBis);
                item.Id = zuordnung.Id;
                item.Changed = false;
            }
            person.StandardbankenLoaded = true;
            person.Changed = changed;
        }

        /// <summary>
        /// Lädt die Standardbanken der Personen, die am Stichtag zugeordnet sind.
        /// </summary>
        public void LoadStandardbanken(IEnumerable<Person> persons, DateTime stichtag)
        {
            if (persons == null)
                throw new ArgumentNullException(nameof(persons));
            foreach (Person person in persons.Where(p => p != null))
                LoadStandardbanken(person, (DateTime?)stichtag);
        }

        /// <summary>
        /// Ordnet der Person die Standardbank für den Zeitraum zu (Tabelle <c>personstandardbanken</c>); gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddStandardbanken(DateTime gueltigAb, DateTime gueltigBis, long personId, long standardbankId)
        {
            return SaveZuordnung(Connection, StandardbankenTable, "personid", StandardbankenColumn, new DatenZuordnung
            {
                PersonId = personId,
                DatenId = standardbankId,
                GueltigAb = gueltigAb,
                GueltigBis = gueltigBis,
            });
        }

        /// <summary>Markiert die Zuordnung einer Standardbank mit der Id als gelöscht.</summary>
        public void RemoveStandardbanken(long zuordnungId)
        {
            RemoveZuordnung(Connection, StandardbankenTable, "personid", StandardbankenColumn, zuordnungId);
        }

        private void SaveBankverbindungen(Person person)
        {
            BankverbindungManager manager = GetManager<BankverbindungManager>();
            foreach (StichtagZuordnung<Bankverbindung> item in new List<StichtagZuordnung<Bankverbindung>>(person.Bankverbindungen))
            {
                if (item.Eigenschaft == null)
                    continue;
                if (item.Geloescht)
                {
                    if (item.Id != 0)
                        RemoveZuordnung(Connection, BankverbindungenTable, "personid", BankverbindungenColumn, item.Id);
                    continue;
                }
                manager.Save(item.Eigenschaft);
                if (item.Id == 0 || item.Changed)
                {
                    item.Id = SaveZuordnung(Connection, BankverbindungenTable, "personid", BankverbindungenColumn, new DatenZuordnung
                    {
                        PersonId = person.Id,
                        DatenId = item.Eigenschaft.Id,
                        GueltigAb = item.GueltigAb,
                        GueltigBis = item.GueltigBis,
                    });
                    item.Changed = false;
                }
            }
        }

        /// <summary>
        /// Ob die Person mit der Id eine natürliche Person ist.
        /// </summary>
        public bool IsPersonIdNatuerlich(long personId)
        {
            return LoadList(new[] { personId }).TryGetValue(personId, out Person person) && person is NatuerlichePerson;
        }

        /// <summary>
        /// Speichert die Person mit ihren Daten, Bankverbindungen und Anschriften; eine neue Person erhält dabei ihre Id.
        /// </summary>
        [ReadWriteDbAccess]
        public void SavePerson(Person person)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            using (DbTransaction txn = Connection.StartTransaction())
            {
                Save(person);
                if (person is NatuerlichePerson natuerlich)
                    GetManager<NatuerlichePersonManager>().SaveDaten(natuerlich);
                else if (person is JuristischePerson juristisch)
                    GetManager<JuristischePersonManager>().SaveDaten(juristisch);
                if (person.BankverbindungenLoaded || person.Bankverbindungen.Count > 0)
                    SaveBankverbindungen(person);
                SaveAnschrift(person, nameof(Person.AnschriftPostfach), person.AnschriftPostfach);
                SaveAnschrift(person, nameof(Person.AnschriftLieferung), person.AnschriftLieferung);
                SaveAnschrift(person, nameof(Person.AnschriftAbholung), person.AnschriftAbholung);
                SaveAnschrift(person, nameof(Person.AnschriftZustelllung), person.AnschriftZustelllung);
                SaveAnschrift(person, nameof(Person.AnschriftRechnung), person.AnschriftRechnung);
                if (person is NatuerlichePerson wohnend)
                {
                    SaveAnschrift(person, nameof(NatuerlichePerson.AnschriftWohnort), wohnend.AnschriftWohnort);
                    SaveAnschrift(person, nameof(NatuerlichePerson.AnschriftUntern), wohnend.AnschriftUntern);
                    SaveAnschrift(person, nameof(NatuerlichePerson.AnschriftUrlaub), wohnend.AnschriftUrlaub);
                }
                if (person is NatuerlichePerson eltern && eltern.KinderLoaded)
                    GetManager<NatuerlichePersonManager>().SaveKinder(eltern);
                else if (person is JuristischePerson unternehmen)
                    SaveAnschrift(person, nameof(JuristischePerson.AnschriftUntern), unternehmen.AnschriftUntern);
                if (txn != null)
                    txn.Commit();
            }
        }

        private const string KontakteTable = "personkontakte";
        private const string KontakteColumn = "kontakteid";

        /// <summary>
        /// Ordnet der Person den Kontakt für den Zeitraum zu (Tabelle <c>personkontakte</c>); gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddKontakte(DateTime gueltigAb, DateTime gueltigBis, long personId, long kontaktId)
        {
            return SaveZuordnung(Connection, KontakteTable, "personid", KontakteColumn, new DatenZuordnung
            {
                PersonId = personId,
                DatenId = kontaktId,
                GueltigAb = gueltigAb,
                GueltigBis = gueltigBis,
            });
        }

        /// <summary>Markiert die Zuordnung eines Kontakts mit der Id als gelöscht.</summary>
        public void RemoveKontakte(long zuordnungId)
        {
            RemoveZuordnung(Connection, KontakteTable, "personid", KontakteColumn, zuordnungId);
        }

        /// <summary>
        /// Lädt die Kontakte der Person (Tabelle <c>personkontakte</c>); sind sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKontakte(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.KontakteLoaded && !reload)
                return;
            List<DatenZuordnung> zuordnungen = LoadAllZuordnungen(Connection, KontakteTable, "personid", KontakteColumn, new[] { person.Id });
            Dictionary<long, Kontakt> kontakte = zuordnungen.Count == 0 ? new Dictionary<long, Kontakt>()
                : GetManager<KontaktManager>().LoadList(zuordnungen.Select(z => z.DatenId));
            bool changed = person.Changed;
            person.Kontakte.Clear();
            foreach (DatenZuordnung zuordnung in zuordnungen)
            {
                if (!kontakte.TryGetValue(zuordnung.DatenId, out Kontakt kontakt))
                    continue;
                StichtagZuordnung<Kontakt> item = person.AddKontakte(kontakt, zuordnung.GueltigAb, zuordnung.GueltigBis);
                item.Id = zuordnung.Id;
                item.Changed = false;
            }
            person.KontakteLoaded = true;
            person.Changed = changed;
        }

        private const string BeziehungenTable = "personbeziehungen";
        private const string BeziehungenColumn = "beziehungenid";

        /// <summary>
        /// Ordnet der Person die Beziehung für den Zeitraum zu (Tabelle <c>personbeziehungen</c>); gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddBeziehungen(DateTime gueltigAb, DateTime gueltigBis, long personId, long beziehungId)
        {
            return SaveZuordnung(Connection, BeziehungenTable, "personid", BeziehungenColumn, new DatenZuordnung
            {
                PersonId = personId,
                DatenId = beziehungId,
                GueltigAb = gueltigAb,
                GueltigBis = gueltigBis,
            });
        }

        /// <summary>Markiert die Zuordnung einer Beziehung mit der Id als gelöscht.</summary>
        public void RemoveBeziehungen(long zuordnungId)
        {
            RemoveZuordnung(Connection, BeziehungenTable, "personid", BeziehungenColumn, zuordnungId);
        }

        /// <summary>
        /// Lädt die Beziehungen der Person (alle Zuordnungen mit ihrem Zeitraum); sind sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut. Art und Person der Beziehungen lädt der <see cref="BeziehungManager"/>.
        /// </summary>
        public void LoadBeziehungen(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.BeziehungenLoaded && !reload)
                return;
            LoadBeziehungen(new[] { person }, null);
        }

        /// <summary>Lädt die Beziehungen der Personen, die am <paramref name="stichtag"/> gelten.</summary>
        public void LoadBeziehungen(IEnumerable<Person> personen, DateTime stichtag)
        {
            LoadBeziehungen(personen, (DateTime?)stichtag);
        }

        private void LoadBeziehungen(IEnumerable<Person> personen, DateTime? stichtag)
        {
            foreach (Person person in personen)
            {
                List<DatenZuordnung> zuordnungen = LoadAllZuordnungen(Connection, BeziehungenTable, "personid", BeziehungenColumn, new[] { person.Id });
                if (stichtag.HasValue)
                    zuordnungen = zuordnungen.Where(z => z.GueltigAb <= stichtag.Value && z.GueltigBis >= stichtag.Value.Date).ToList();
                Dictionary<long, Beziehung> beziehungen = zuordnungen.Count == 0 ? new Dictionary<long, Beziehung>()
                    : GetManager<BeziehungManager>().LoadList(zuordnungen.Select(z => z.DatenId));
                bool changed = person.Changed;
                person.Beziehungen.Clear();
                foreach (DatenZuordnung zuordnung in zuordnungen)
                {
                    if (!beziehungen.TryGetValue(zuordnung.DatenId, out Beziehung beziehung))
                        continue;
                    StichtagZuordnung<Beziehung> item = person.AddBeziehungen(beziehung, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    item.Id = zuordnung.Id;
                    item.Changed = false;
                }
                person.BeziehungenLoaded = true;
                person.Changed = changed;
            }
        }

        private const string SteuerpflichtenTable = "personsteuerpflichten";
        private const string SteuerpflichtenColumn = "steuerpflichtenid";

        /// <summary>
        /// Ordnet der Person die Steuerpflicht für den Zeitraum zu (Tabelle <c>personsteuerpflichten</c>); gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddSteuerpflichten(DateTime gueltigAb, DateTime gueltigBis, long personId, long steuerpflichtId)
        {
            return SaveZuordnung(Connection, SteuerpflichtenTable, "personid", SteuerpflichtenColumn, new DatenZuordnung
            {
                PersonId = personId,
                DatenId = steuerpflichtId,
                GueltigAb = gueltigAb,
                GueltigBis = gueltigBis,
            });
        }

        /// <summary>Stores period and tax liability of the existing assignment (by its id).</summary>
        public void ModifySteuerpflichten(StichtagZuordnung<Vallalia.Steuern.Steuerpflicht> zuordnung)
        {
            if (zuordnung == null)
                throw new ArgumentNullException(nameof(zuordnung));
            ModifyZuordnung(Connection, SteuerpflichtenTable, "personid", SteuerpflichtenColumn, zuordnung.Id,
                zuordnung.Eigenschaft != null ? zuordnung.Eigenschaft.Id : zuordnung.EigenschaftId, zuordnung.GueltigAb, zuordnung.GueltigBis);
        }

        /// <summary>Markiert die Zuordnung einer Steuerpflicht mit der Id als gelöscht.</summary>
        public void RemoveSteuerpflichten(long zuordnungId)
        {
            RemoveZuordnung(Connection, SteuerpflichtenTable, "personid", SteuerpflichtenColumn, zuordnungId);
        }

        /// <summary>
        /// Alle Steuerpflichten der Person (jede Zuordnung mit ihrem Zeitraum), nach Beginn; Finanzamt und Gemeinde lädt der
        /// <see cref="Vallalia.Steuern.SteuerpflichtManager"/>.
        /// </summary>
        public List<StichtagZuordnung<Vallalia.Steuern.Steuerpflicht>> LoadAllSteuerpflichten(long personId, DateTime stichtag)
        {
            List<DatenZuordnung> zuordnungen = LoadAllZuordnungen(Connection, SteuerpflichtenTable, "personid", SteuerpflichtenColumn, new[] { personId });
            var result = new List<StichtagZuordnung<Vallalia.Steuern.Steuerpflicht>>();
            if (zuordnungen.Count == 0)
                return result;
            Dictionary<long, Vallalia.Steuern.Steuerpflicht> steuerpflichten = GetManager<Vallalia.Steuern.SteuerpflichtManager>().LoadList(zuordnungen.Select(z => z.DatenId));
            foreach (DatenZuordnung zuordnung in zuordnungen)
            {
                if (!steuerpflichten.TryGetValue(zuordnung.DatenId, out Vallalia.Steuern.Steuerpflicht steuerpflicht))
                    continue;
                var item = new StichtagZuordnung<Vallalia.Steuern.Steuerpflicht>(steuerpflicht, zuordnung.GueltigAb, zuordnung.GueltigBis);
                item.Id = zuordnung.Id;
                item.Changed = false;
                result.Add(item);
            }
            return result;
        }

        /// <summary>Lädt die Steuerpflichten der Person, wenn sie noch nicht geladen sind (Aufrufer: EditGesellschafterControl).</summary>
        public void LoadSteuerpflichten(Person person)
        {
            LoadSteuerpflichten(person, false);
        }

        /// <summary>Lädt die Steuerpflichten der Person; sind sie schon geladen, nur mit <paramref name="reload"/> erneut.</summary>
        public void LoadSteuerpflichten(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.SteuerpflichtenLoaded && !reload)
                return;
            LoadSteuerpflichten(new[] { person }, null);
        }

        /// <summary>Lädt die Steuerpflichten der Personen; schon geladene nur mit <paramref name="reload"/> erneut.</summary>
        public void LoadSteuerpflichten(IEnumerable<Person> personen, bool reload)
        {
            LoadSteuerpflichten(personen.Where(p => reload || !p.SteuerpflichtenLoaded).ToList(), null);
        }

        /// <summary>Lädt die Steuerpflichten der Personen, die am <paramref name="stichtag"/> gelten.</summary>
        public void LoadSteuerpflichten(IEnumerable<Person> personen, DateTime stichtag)
        {
            LoadSteuerpflichten(personen, (DateTime?)stichtag);
        }

        private void LoadSteuerpflichten(IEnumerable<Person> personen, DateTime? stichtag)
        {
            foreach (Person person in personen)
            {
                List<StichtagZuordnung<Vallalia.Steuern.Steuerpflicht>> zuordnungen = LoadAllSteuerpflichten(person.Id, stichtag ?? DateTime.Now);
                if (stichtag.HasValue)
                    zuordnungen = zuordnungen.Where(z => z.GueltigAb <= stichtag.Value && z.GueltigBis >= stichtag.Value.Date).ToList();
                bool changed = person.Changed;
                person.Steuerpflichten.Clear();
                foreach (StichtagZuordnung<Vallalia.Steuern.Steuerpflicht> zuordnung in zuordnungen)
                {
                    StichtagZuordnung<Vallalia.Steuern.Steuerpflicht> item = person.AddSteuerpflichten(zuordnung.Eigenschaft, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    item.Id = zuordnung.Id;
                    item.Changed = false;
                }
                person.SteuerpflichtenLoaded = true;
                person.Changed = changed;
            }
        }

        /// <summary>
        /// Lädt die Lieferanschrift der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftLieferung(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftLieferungLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(Person.AnschriftLieferung), person.AnschriftLieferung);
            person.AnschriftLieferungLoaded = true;
        }

        /// <summary>
        /// Lädt die Abholanschrift der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftAbholung(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftAbholungLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(Person.AnschriftAbholung), person.AnschriftAbholung);
            person.AnschriftAbholungLoaded = true;
        }

        /// <summary>
        /// Lädt die Rechnungsanschrift der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftRechnung(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftRechnungLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(Person.AnschriftRechnung), person.AnschriftRechnung);
            person.AnschriftRechnungLoaded = true;
        }

        /// <summary>
        /// Lädt die Postfachanschrift der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftPostfach(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftPostfachLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(Person.AnschriftPostfach), person.AnschriftPostfach);
            person.AnschriftPostfachLoaded = true;
        }

        /// <summary>
        /// Lädt die Zustellanschrift der Person; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftZustelllung(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.AnschriftZustelllungLoaded && !reload)
                return;
            LoadAnschrift(person, nameof(Person.AnschriftZustelllung), person.AnschriftZustelllung);
            person.AnschriftZustelllungLoaded = true;
        }

        /// <summary>
        /// Lädt alle Anschriften der Person (die der Person und die ihrer Art: Wohnort, Unternehmens- und Urlaubsanschrift
        /// bzw. Unternehmensanschrift); schon geladene nur mit <paramref name="reload"/> erneut. Mit
        /// <paramref name="loadLand"/> auch die Länder der Anschriften.
        /// </summary>
        public void LoadAnschriften(Person person, bool loadLand, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (reload || !person.AnschriftPostfachLoaded) { LoadAnschrift(person, nameof(Person.AnschriftPostfach), person.AnschriftPostfach); person.AnschriftPostfachLoaded = true; }
            if (reload || !person.AnschriftLieferungLoaded) { LoadAnschrift(person, nameof(Person.AnschriftLieferung), person.AnschriftLieferung); person.AnschriftLieferungLoaded = true; }
            if (reload || !person.AnschriftAbholungLoaded) { LoadAnschrift(person, nameof(Person.AnschriftAbholung), person.AnschriftAbholung); person.AnschriftAbholungLoaded = true; }
            if (reload || !person.AnschriftZustelllungLoaded) { LoadAnschrift(person, nameof(Person.AnschriftZustelllung), person.AnschriftZustelllung); person.AnschriftZustelllungLoaded = true; }
            if (reload || !person.AnschriftRechnungLoaded) { LoadAnschrift(person, nameof(Person.AnschriftRechnung), person.AnschriftRechnung); person.AnschriftRechnungLoaded = true; }
            if (person is NatuerlichePerson nat)
            {
                if (reload || !nat.AnschriftWohnortLoaded) { LoadAnschrift(nat, nameof(NatuerlichePerson.AnschriftWohnort), nat.AnschriftWohnort); nat.AnschriftWohnortLoaded = true; }
                if (reload || !nat.AnschriftUnternLoaded) { LoadAnschrift(nat, nameof(NatuerlichePerson.AnschriftUntern), nat.AnschriftUntern); nat.AnschriftUnternLoaded = true; }
                if (reload || !nat.AnschriftUrlaubLoaded) { LoadAnschrift(nat, nameof(NatuerlichePerson.AnschriftUrlaub), nat.AnschriftUrlaub); nat.AnschriftUrlaubLoaded = true; }
            }
            else if (person is JuristischePerson jur)
            {
                if (reload || !jur.AnschriftUnternLoaded) { LoadAnschrift(jur, nameof(JuristischePerson.AnschriftUntern), jur.AnschriftUntern); jur.AnschriftUnternLoaded = true; }
            }
            if (loadLand)
            {
                List<Anschrift> anschriften = ((AnschriftTypes[])Enum.GetValues(typeof(AnschriftTypes))).Select(person.GetAnschrift)
                    .Where(a => a != null && a.LandId != 0).Distinct().ToList();
                if (anschriften.Count > 0)
                    GetManager<AnschriftManager>().LoadLand<Land>(anschriften);
            }
        }

        private const string AnschriftColumn = "anschriftid";

        /// <summary>
        /// Lädt die Anschrift, die der Person in der Eigenschaft <paramref name="property"/> zugeordnet ist (Tabelle
        /// <c>person</c> + Name der Eigenschaft, die zuletzt beginnende Zuordnung).
        /// </summary>
        internal void LoadAnschrift<TA>(Person person, string property, StichtagZuordnung<TA> zuordnung) where TA : Anschrift
        {
            LoadAnschrift(person, property, zuordnung, null);
        }

        /// <summary>
        /// Wie <see cref="LoadAnschrift{TA}(Person, string, StichtagZuordnung{TA})"/>; mit <paramref name="stichtag"/> die
        /// zuletzt beginnende Zuordnung, die an dem Tag gilt.
        /// </summary>
        internal void LoadAnschrift<TA>(Person person, string property, StichtagZuordnung<TA> zuordnung, DateTime? stichtag) where TA : Anschrift
        {
            List<DatenZuordnung> zuordnungen = LoadAllZuordnungen(Connection, "person" + property.ToLowerInvariant(), "personid", AnschriftColumn, new[] { person.Id });
            if (stichtag.HasValue)
                zuordnungen = zuordnungen.Where(z => z.GueltigAb <= stichtag.Value && z.GueltigBis >= stichtag.Value.Date).ToList();
            if (zuordnungen.Count == 0)
                return;
            DatenZuordnung last = zuordnungen[zuordnungen.Count - 1];
            if (GetManager<AnschriftManager>().LoadList(new[] { last.DatenId }).TryGetValue(last.DatenId, out Anschrift anschrift) && anschrift is TA typed)
            {
                bool changed = person.Changed;
                zuordnung.Eigenschaft = typed;
                zuordnung.GueltigAb = last.GueltigAb;
                zuordnung.GueltigBis = last.GueltigBis;
                zuordnung.Id = last.Id;
                zuordnung.Changed = false;
                person.Changed = changed;
            }
        }

        /// <summary>
        /// Speichert die Anschrift der Eigenschaft <paramref name="property"/> und ihre Zuordnung zur Person; eine gespeicherte
        /// Zuordnung erhält die (auch eine andere) Anschrift und ihren Zeitraum, eine als gelöscht markierte wird gelöscht.
        /// </summary>
        internal void SaveAnschrift<TA>(Person person, string property, StichtagZuordnung<TA> zuordnung) where TA : Anschrift
        {
            if (zuordnung == null || zuordnung.Eigenschaft == null)
                return;
            if (zuordnung.Geloescht)
            {
                if (zuordnung.Id != 0)
                    RemoveZuordnung(Connection, "person" + property.ToLowerInvariant(), "personid", AnschriftColumn, zuordnung.Id);
                zuordnung.Id = 0;
                return;
            }
            GetManager<AnschriftManager>().Save(zuordnung.Eigenschaft);
            if (zuordnung.Id != 0 && zuordnung.Changed)
            {
                ModifyZuordnung(Connection, "person" + property.ToLowerInvariant(), "personid", AnschriftColumn, zuordnung.Id,
                    zuordnung.Eigenschaft.Id, zuordnung.GueltigAb, zuordnung.GueltigBis);
                zuordnung.Changed = false;
            }
            else if (zuordnung.Id == 0)
            {
                zuordnung.Id = SaveZuordnung(Connection, "person" + property.ToLowerInvariant(), "personid", AnschriftColumn, new DatenZuordnung
                {
                    PersonId = person.Id,
                    DatenId = zuordnung.Eigenschaft.Id,
                    GueltigAb = zuordnung.GueltigAb,
                    GueltigBis = zuordnung.GueltigBis,
                });
                zuordnung.Changed = false;
            }
        }

        /// <summary>Ordnet der Person die Straßenanschrift mit der Id als Wohnort für den Zeitraum zu (Id der Zuordnung).</summary>
        public long SetAnschriftWohnort(DateTime gueltigAb, DateTime gueltigBis, long personId, long anschriftId)
        {
            return SetAnschrift(nameof(NatuerlichePerson.AnschriftWohnort), gueltigAb, gueltigBis, personId, anschriftId);
        }

        /// <summary>Ordnet der Person die Straßenanschrift mit der Id als Unternehmensanschrift zu (Id der Zuordnung).</summary>
        public long SetAnschriftUntern(DateTime gueltigAb, DateTime gueltigBis, long personId, long anschriftId)
        {
            return SetAnschrift(nameof(JuristischePerson.AnschriftUntern), gueltigAb, gueltigBis, personId, anschriftId);
        }

        /// <summary>Ordnet der Person die Postfachanschrift mit der Id zu (Id der Zuordnung).</summary>
        public long SetAnschriftPostfach(DateTime gueltigAb, DateTime gueltigBis, long personId, long anschriftId)
        {
            return SetAnschrift(nameof(Person.AnschriftPostfach), gueltigAb, gueltigBis, personId, anschriftId);
        }

        private long SetAnschrift(string property, DateTime gueltigAb, DateTime gueltigBis, long personId, long anschriftId)
        {
            return SaveZuordnung(Connection, "person" + property.ToLowerInvariant(), "personid", AnschriftColumn, new DatenZuordnung
            {
                PersonId = personId,
                DatenId = anschriftId,
                GueltigAb = gueltigAb,
                GueltigBis = gueltigBis,
            });
        }

        #region Zuordnung der Daten

        /// <summary>
        /// Eine Zuordnung zum Stichtag, wie sie die Tabellen <c>[besitzer][eigenschaft]</c> halten (z. B.
        /// <c>natuerlichepersondaten</c> mit <c>natuerlichepersonid</c> und <c>datenid</c>).
        /// </summary>
        #region Person editor (EditPersonControl, PersonListForm, PersonFirmenfreigabeDialog)

        /// <summary>
        /// Lädt die Verknüpfung der Person mit ihrem importierten Adresscode (Tabelle <c>adressetoperson</c>), auch eine
        /// gesperrte (gelöschte: der Editor zeigt sie als Sync-Sperre); ohne bleibt <see cref="Person.ImportInformation"/> null.
        /// </summary>
        public void LoadImportinformation(Person person, bool reload = false)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.ImportInformationLoaded && !reload)
                return;
            person.ImportInformation = person.Id == 0 ? null : GetManager<AdresseToPersonManager>().FindPersonId(person.Id, true);
            person.ImportInformationLoaded = true;
        }

        /// <summary>Speichert die Verknüpfung der Person mit ihrem Adresscode (auch ihre Sperre über Geloescht).</summary>
        public void SaveImportinformation(Person person)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.ImportInformation == null)
                return;
            person.ImportInformation.PersonId = person.Id;
            // Written as it stands, Geloescht included (Save would only ever set the lock, never lift it).
            var manager = GetManager<AdresseToPersonManager>();
            if (person.ImportInformation.IsNew)
                manager.InsertNew(person.ImportInformation);
            else
                manager.UpdateExisting(person.ImportInformation);
        }

        /// <summary>
        /// Lädt das Dokument der Ermächtigung für die Vollmachtsdatenbank (nach <see cref="Person.VollmachtsdatenbankId"/>);
        /// ein schon geladenes nur mit <paramref name="reload"/>. Gibt es das Dokument nicht, bleibt die Id stehen.
        /// </summary>
        public void LoadVollmachtsdatenbank(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.VollmachtsdatenbankLoaded && !reload)
                return;
            long id = person.VollmachtsdatenbankId;
            Vallalia.Kanzlei.Dokument dokument = id > 0 ? GetManager<Vallalia.Kanzlei.DokumentManager>().LoadDokument(id) : null;
            if (dokument != null)
                person.SetVollmachtsdatenbank(dokument, false);
            person.VollmachtsdatenbankLoaded = true;
        }

        /// <summary>
        /// Bereinigt die Zuordnungs-Listen der Person: von zwei nicht gelöschten Zuordnungen derselben Eigenschaft mit demselben
        /// Zeitraum wird die spätere als gelöscht markiert (guess: what the redundancy is).
        /// </summary>
        public void CleanupStichtagRedundanz(Person person)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            foreach (System.Reflection.PropertyInfo property in person.GetType().GetProperties())
            {
                if (!typeof(IStichtagZuordnungCollection).IsAssignableFrom(property.PropertyType) || property.GetIndexParameters().Length > 0)
                    continue;
                var collection = property.GetValue(person) as IStichtagZuordnungCollection;
                if (collection == null)
                    continue;
                var kept = new List<IStichtagZuordnung>();
                foreach (IStichtagZuordnung zuordnung in collection)
                {
                    var item = zuordnung as BaseObject;
                    if (item == null || item.Geloescht || zuordnung.EigenschaftId == 0)
                        continue;
                    if (kept.Any(k => k.EigenschaftId == zuordnung.EigenschaftId && k.GueltigAb == zuordnung.GueltigAb && k.GueltigBis == zuordnung.GueltigBis))
                        item.Geloescht = true;
                    else
                        kept.Add(zuordnung);
                }
            }
        }

        /// <summary>Lädt die Firmen, für die die Person freigegeben ist (Tabelle <c>personfirmen</c>), mit ihren Firmen.</summary>
        public void LoadFirmen(Person person)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            var firmen = person.Firmen;
            bool raise = firmen.RaiseListChangedEvents;
            firmen.RaiseListChangedEvents = false;
            try
            {
                firmen.Clear();
                foreach (PersonFirmen freigabe in GetManager<PersonFirmenManager>().LoadByPerson(person.Id))
                {
                    if (Pool.Firmen.TryGetValue(freigabe.FirmaId, out Firma firma))
                        freigabe.Firma = firma;
                    freigabe.Person = person;
                    freigabe.Changed = false;
                    firmen.Add(freigabe);
                }
            }
            finally
            {
                firmen.RaiseListChangedEvents = raise;
            }
            firmen.ResetBindings();
            person.FirmenLoaded = true;
        }

        /// <summary>Speichert die Firmenfreigaben der Person (<see cref="Person.Firmen"/>).</summary>
        public void SaveFirmen(Person person)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            GetManager<PersonFirmenManager>().Save(person);
        }

        /// <summary>
        /// Gibt eine neue Person für die aktive Firma des angemeldeten Sachbearbeiters frei und für jede Firma, die deren
        /// Standardfreigaben aktiv nennen. Ohne angemeldeten Sachbearbeiter bleibt die Liste leer.
        /// </summary>
        public void SetStandardFirmenfreigabe(Person person)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            Vallalia.Security.IAccount user = Vallalia.Security.AuthContext.GetAuthenticatedUser(Laufwerk, false);
            if (user == null || !Pool.Firmen.TryGetValue(user.ActiveFirmaId, out Firma aktive))
                return;
            if (!aktive.StandardFirmafreigabenLoaded)
                GetManager<FirmaManager>().LoadStandardFirmafreigaben(aktive);
            person.Firmen.Clear();
            foreach (Firma firma in Pool.Firmen.Where(f => !f.Geloescht))
            {
                if (firma.Id != aktive.Id && !aktive.StandardFirmafreigaben.Any(f => f.FreizugebendeFirmaId == firma.Id && f.Aktiv))
                    continue;
                person.Firmen.Add(new PersonFirmen { Person = person, Firma = firma, Aktiv = true });
            }
            person.FirmenLoaded = true;
        }

        /// <summary>
        /// Lädt die (nicht gelöschten) Mandanten, deren Person sie ist, nach Nummer; sind sie schon geladen, nur mit
        /// <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadMandanten(Person person, bool reload)
        {
            if (person == null)
                throw new ArgumentNullException(nameof(person));
            if (person.MandantenLoaded && !reload)
                return;
            var ids = new List<long>();
            if (person.Id != 0)
            {
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
                    "SELECT id FROM mandant WHERE geloescht = FALSE AND personid = @PersonId", person.Id))
                {
                    while (reader.Read())
                        ids.Add(Convert.ToInt64(reader.GetValue(0)));
                }
            }
            person.Mandanten = ids.Count == 0 ? new List<Mandant>() : GetManager<MandantManager>().LoadList(ids).Values.OrderBy(m => m.Nummer).ToList();
            person.MandantenLoaded = true;
        }

        /// <summary>Ob die Person die Person eines (nicht gelöschten) Mandanten ist.</summary>
        public bool IsPersonMandant(long personId)
        {
            return VallaliaDataConnector.ExecuteScalarLong(Connection, "SELECT COUNT(*) FROM mandant WHERE geloescht = FALSE AND personid = @PersonId", personId) > 0;
        }

        /// <summary>
        /// Ob die Person noch verwendet wird; <paramref name="message"/> sagt wo. Geprüft werden die Mandanten, deren Person sie
        /// ist (guess: the client link is what blocks deleting a person).
        /// </summary>
        public bool PersonInUse(long personId, out string message)
        {
            var mandanten = new List<string>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection,
                "SELECT nummer FROM mandant WHERE geloescht = FALSE AND personid = @PersonId ORDER BY nummer", personId))
            {
                while (reader.Read())
                    mandanten.Add(Convert.ToString(reader.GetValue(0)));
            }
            message = mandanten.Count == 0 ? string.Empty : "Die Person ist Person des Mandanten " + string.Join(", ", mandanten) + ".";
            return mandanten.Count > 0;
        }

        #endregion

        internal struct DatenZuordnung
        {
            public long Id;
            public long PersonId;
            public long DatenId;
            public DateTime GueltigAb;
            public DateTime GueltigBis;
        }

        /// <summary>
        /// Die Zuordnungen der Daten zu den Personen (je Person die zuletzt beginnende), aus der Tabelle
        /// <paramref name="table"/> mit der Spalte <paramref name="personColumn"/>.
        /// </summary>
        internal static Dictionary<long, DatenZuordnung> LoadZuordnungen(VallaliaDbConnection connection, string table, string personColumn, long[] personIds)
        {
            var result = new Dictionary<long, DatenZuordnung>();
            foreach (DatenZuordnung zuordnung in LoadAllZuordnungen(connection, table, personColumn, "datenid", personIds))
                result[zuordnung.PersonId] = zuordnung;
            return result;
        }

        /// <summary>
        /// Alle nicht gelöschten Zuordnungen der Besitzer, nach Beginn sortiert.
        /// </summary>
        internal static List<DatenZuordnung> LoadAllZuordnungen(VallaliaDbConnection connection, string table, string personColumn, string datenColumn, long[] personIds)
        {
            var result = new List<DatenZuordnung>();
            if (personIds.Length == 0)
                return result;
            EnsureZuordnungTable(connection, table, personColumn, datenColumn);
            string sql = "SELECT id, " + personColumn + ", " + datenColumn + ", gueltigab, gueltigbis FROM " + table + " WHERE geloescht = FALSE AND " + personColumn
                + " IN (" + string.Join(", ", personIds.Select((id, i) => "@id" + i)) + ") ORDER BY gueltigab, id";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(connection, sql, new object[] { personIds }))
            {
                while (reader.Read())
                {
                    result.Add(new DatenZuordnung
                    {
                        Id = reader.GetInt64(0),
                        PersonId = reader.GetInt64(1),
                        DatenId = reader.GetInt64(2),
                        GueltigAb = reader.IsDBNull(3) ? DateTime.MinValue : reader.GetDateTime(3),
                        GueltigBis = reader.IsDBNull(4) ? DateTime.MaxValue : reader.GetDateTime(4),
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Die Besitzer der nicht gelöschten Zuordnungen zu den Daten <paramref name="datenIds"/> (umgekehrt zu
        /// <see cref="LoadAllZuordnungen"/>).
        /// </summary>
        internal static long[] LoadBesitzer(VallaliaDbConnection connection, string table, string personColumn, string datenColumn, long[] datenIds)
        {
            var result = new List<long>();
            if (datenIds.Length == 0)
                return result.ToArray();
            EnsureZuordnungTable(connection, table, personColumn, datenColumn);
            string sql = "SELECT DISTINCT " + personColumn + " FROM " + table + " WHERE geloescht = FALSE AND " + datenColumn
                + " IN (" + string.Join(", ", datenIds.Select((id, i) => "@id" + i)) + ")";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(connection, sql, new object[] { datenIds }))
            {
                while (reader.Read())
                    result.Add(reader.GetInt64(0));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Ordnet der Person die Daten zu: die bestehende Zuordnung zu diesen Daten erhält den Zeitraum, sonst wird eine
        /// neue angelegt. Gibt die Id der Zuordnung zurück.
        /// </summary>
        internal static long SaveZuordnung(VallaliaDbConnection connection, string table, string personColumn, DatenZuordnung zuordnung)
        {
            return SaveZuordnung(connection, table, personColumn, "datenid", zuordnung);
        }

        /// <inheritdoc cref="SaveZuordnung(VallaliaDbConnection, string, string, DatenZuordnung)"/>
        internal static long SaveZuordnung(VallaliaDbConnection connection, string table, string personColumn, string datenColumn, DatenZuordnung zuordnung)
        {
            EnsureZuordnungTable(connection, table, personColumn, datenColumn);
            object gueltigAb = zuordnung.GueltigAb == DateTime.MinValue ? null : (object)zuordnung.GueltigAb;
            object gueltigBis = zuordnung.GueltigBis == DateTime.MinValue || zuordnung.GueltigBis == DateTime.MaxValue ? null : (object)zuordnung.GueltigBis;
            object id = VallaliaDataConnector.ExecuteScalar(connection,
                "UPDATE " + table + " SET gueltigab = @GueltigAb, gueltigbis = @GueltigBis, geloescht = FALSE WHERE " + personColumn + " = @PersonId AND "
                + datenColumn + " = @DatenId RETURNING id",
                gueltigAb, gueltigBis, zuordnung.PersonId, zuordnung.DatenId);
            if (id != null && !(id is DBNull))
                return Convert.ToInt64(id);
            return VallaliaDataConnector.ExecuteScalarLong(connection,
                "INSERT INTO " + table + " (" + personColumn + ", " + datenColumn + ", gueltigab, gueltigbis) VALUES (@PersonId, @DatenId, @GueltigAb, @GueltigBis) RETURNING id",
                zuordnung.PersonId, zuordnung.DatenId, gueltigAb, gueltigBis);
        }

        /// <summary>Sets data and period of the assignment with the id.</summary>
        internal static void ModifyZuordnung(VallaliaDbConnection connection, string table, string personColumn, string datenColumn, long id, long datenId, DateTime gueltigAb, DateTime gueltigBis)
        {
            EnsureZuordnungTable(connection, table, personColumn, datenColumn);
            VallaliaDataConnector.ExecuteNonQuery(connection, "UPDATE " + table + " SET " + datenColumn + " = @DatenId, gueltigab = @GueltigAb, gueltigbis = @GueltigBis WHERE id = @Id",
                datenId, gueltigAb == DateTime.MinValue ? null : (object)gueltigAb,
                gueltigBis == DateTime.MinValue || gueltigBis == DateTime.MaxValue ? null : (object)gueltigBis, id);
        }

        /// <summary>Markiert die Zuordnung mit der Id als gelöscht.</summary>
        internal static void RemoveZuordnung(VallaliaDbConnection connection, string table, string personColumn, string datenColumn, long id)
        {
            EnsureZuordnungTable(connection, table, personColumn, datenColumn);
            VallaliaDataConnector.ExecuteNonQuery(connection, "UPDATE " + table + " SET geloescht = TRUE WHERE id = @Id", id);
        }

        private static void EnsureZuordnungTable(VallaliaDbConnection connection, string table, string personColumn, string datenColumn)
        {
            if (connection.ServerType != ServerTypes.PostgreSQL)
                return;
            VallaliaDataConnector.ExecuteNonQuery(connection, "CREATE TABLE IF NOT EXISTS " + table + " (id bigserial PRIMARY KEY, " + personColumn
                + " bigint NOT NULL, " + datenColumn + " bigint NOT NULL, gueltigab timestamp, gueltigbis timestamp, geloescht boolean NOT NULL DEFAULT FALSE)");
        }

        #endregion
    }
}
