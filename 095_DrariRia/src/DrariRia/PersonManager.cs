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
        /// Ob die Person mit der Id eine natürliche Person ist.
        /// </summary>
        public bool IsPersonIdNatuerlich(long personId)
        {
            return LoadList(new[] { personId }).TryGetValue(personId, out Person person) && person is NatuerlichePerson;
        }

        /// <summary>
        /// Speichert die Person und ihre Daten; eine neue Person erhält dabei ihre Id.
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
                if (txn != null)
                    txn.Commit();
            }
        }

        #region Zuordnung der Daten

        /// <summary>
        /// Eine Zuordnung der Daten zu einer Person, wie sie die Tabellen <c>natuerlichepersondaten</c> und
        /// <c>juristischepersondaten</c> halten.
        /// </summary>
        internal struct DatenZuordnung
        {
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
            if (personIds.Length == 0)
                return result;
            EnsureZuordnungTable(connection, table, personColumn);
            string sql = "SELECT " + personColumn + ", datenid, gueltigab, gueltigbis FROM " + table + " WHERE geloescht = FALSE AND " + personColumn
                + " IN (" + string.Join(", ", personIds.Select((id, i) => "@id" + i)) + ") ORDER BY gueltigab";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(connection, sql, new object[] { personIds }))
            {
                while (reader.Read())
                {
                    var zuordnung = new DatenZuordnung
                    {
                        PersonId = reader.GetInt64(0),
                        DatenId = reader.GetInt64(1),
                        GueltigAb = reader.IsDBNull(2) ? DateTime.MinValue : reader.GetDateTime(2),
                        GueltigBis = reader.IsDBNull(3) ? DateTime.MaxValue : reader.GetDateTime(3),
                    };
                    result[zuordnung.PersonId] = zuordnung;
                }
            }
            return result;
        }

        /// <summary>
        /// Ordnet der Person die Daten zu: die bestehende Zuordnung zu diesen Daten erhält den Zeitraum, sonst wird eine
        /// neue angelegt.
        /// </summary>
        internal static void SaveZuordnung(VallaliaDbConnection connection, string table, string personColumn, DatenZuordnung zuordnung)
        {
            EnsureZuordnungTable(connection, table, personColumn);
            object gueltigAb = zuordnung.GueltigAb == DateTime.MinValue ? null : (object)zuordnung.GueltigAb;
            object gueltigBis = zuordnung.GueltigBis == DateTime.MinValue || zuordnung.GueltigBis == DateTime.MaxValue ? null : (object)zuordnung.GueltigBis;
            int updated = VallaliaDataConnector.ExecuteNonQuery(connection,
                "UPDATE " + table + " SET gueltigab = @GueltigAb, gueltigbis = @GueltigBis, geloescht = FALSE WHERE " + personColumn + " = @PersonId AND datenid = @DatenId",
                gueltigAb, gueltigBis, zuordnung.PersonId, zuordnung.DatenId);
            if (updated == 0)
                VallaliaDataConnector.ExecuteNonQuery(connection,
                    "INSERT INTO " + table + " (" + personColumn + ", datenid, gueltigab, gueltigbis) VALUES (@PersonId, @DatenId, @GueltigAb, @GueltigBis)",
                    zuordnung.PersonId, zuordnung.DatenId, gueltigAb, gueltigBis);
        }

        private static void EnsureZuordnungTable(VallaliaDbConnection connection, string table, string personColumn)
        {
            if (connection.ServerType != ServerTypes.PostgreSQL)
                return;
            VallaliaDataConnector.ExecuteNonQuery(connection, "CREATE TABLE IF NOT EXISTS " + table + " (id bigserial PRIMARY KEY, " + personColumn
                + " bigint NOT NULL, datenid bigint NOT NULL, gueltigab timestamp, gueltigbis timestamp, geloescht boolean NOT NULL DEFAULT FALSE)");
        }

        #endregion
    }
}
