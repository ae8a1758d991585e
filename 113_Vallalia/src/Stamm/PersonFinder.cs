using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;
using DrariRia;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Der PersonFinder ermittelt die Personendaten aufgrund angegebener Kriterien.
    /// </summary>
    public class PersonFinder : PersonManager
    {
        #region Konstruktoren

        public PersonFinder(string laufwerk)
            : base(laufwerk)
        {
        }
        
        #endregion

        #region FindPersonen
        /// <summary>
        /// Sucht nach Personendaten.
        /// </summary>
        /// <param name="searchFor">Der Suchstring. Hinten wird automatisch ein % angefügt, wenn er nicht mit % beginnt.</param>
        /// <param name="flags">Ein oder mehrere Flags, die die Suche beeinflussen. Z.B. nur nach Name in Person, MDNr. etc. suchen.</param>
        /// <returns>Eine Liste von Personen; leer, wenn der Suchstring null oder leer ist.</returns>
        /// <exception cref="Vallalia.Data.VallaliaDataException">Datenbankzugriff-Fehler.</exception>
        /// <remarks>
        /// <para>
        /// Das explizite Abrufen von Adressdaten und Mandanteninformationen wird
        /// aus Performance-Gründen nicht unterstützt. Da die Methode im Zweifel immer nach Namen / Vornamen
        /// sucht müssen diese Daten auf jeden Fall bereits abgerufen wurden sein.
        /// </para>
        /// </remarks>
        public List<DrariRia.Person> FindPersonen(String searchFor, SearchFlags flags)
        {
            // Null or empty search returns an empty list without any database access.
            if (string.IsNullOrEmpty(searchFor))
            {
                return new List<DrariRia.Person>();
            }

            List<long> foundIds = new List<long>();
            // A term starting with % is searched as given; otherwise it becomes a prefix search,
            // e.g. "Mei" becomes "Mei%".
            if(!searchFor.StartsWith("%"))
            {
                searchFor += "%";
            }
            string sql;
            if ((flags & (SearchFlags.InName | SearchFlags.InVorname | SearchFlags.InAdresscode)) != 0)
            {
                // The same term is passed for all four name placeholders; ILIKE makes the name
                // search case-insensitive, and deleted records are excluded.
                sql = "SELECT natuerlichepersondaten.natuerlichepersonid FROM (natuerlichepersondaten INNER JOIN natpersdaten ON natuerlichepersondaten.datenid = natpersdaten.id) INNER JOIN personendaten ON natpersdaten.id = personendaten.id WHERE (natuerlichepersondaten.geloescht = false AND natpersdaten.geloescht = false) AND (personendaten.name1 ILIKE @name1 OR personendaten.name2 ILIKE @name2 OR natpersdaten.vorname1 ILIKE @vorname1 OR natpersdaten.vorname2 ILIKE @vorname2)";
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, searchFor, searchFor, searchFor, searchFor))
                {
                    while (reader.Read())
                    {
                        foundIds.Add(VallaliaSQLValues.GetLong(reader, 0));
                    }
                }
            }
            if((flags & (SearchFlags.InKdNr | SearchFlags.InMdNr)) != 0)
            {
                // The client number is cast to text so the pattern can match leading digits;
                // customer and client number flags run the same query.
                sql = "SELECT DISTINCT personid FROM mandant WHERE nummer::varchar LIKE @nummer";
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql, searchFor))
                {
                    while (reader.Read())
                    {
                        long aux = VallaliaSQLValues.GetLong(reader, 0);
                        // Persons already found by name are not added twice.
                        if (!foundIds.Contains(aux))
                        {
                            foundIds.Add(aux);
                        }
                    }
                }

            }
            if (foundIds.Count > 0) // Es wurden Personen gefunden
            {
                // Loaded with the current time as reference date.
                return new List<DrariRia.Person>(this.LoadPersonen(foundIds, false).Values);
            }
            return new List<DrariRia.Person>();
        } 
        #endregion
    }
}
