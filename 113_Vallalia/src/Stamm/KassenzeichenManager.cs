/*
 * Reads and writes the links between clients, municipalities, notice types and payment reference
 * numbers kept in the Mandantengemeinde table. LoadKassenzeichen builds one SELECT, optionally
 * narrowed to given client numbers, and streams rows lazily as objects of the caller's type,
 * adding municipality data from a LEFT JOIN on Gemeinden. Insert adds each entry only if no row
 * with the same four values exists yet.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Vallalia.Data;
using System.Data.Common;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Hilfsklasse für die Verwaltung der Kassenzeichen.
    /// </summary>
    public static class KassenzeichenManager
    {
        /// <summary>
        /// LoadKassenzeichen reads columns by position 0 to 7; positions 4 to 7 come from Gemeinden
        /// and are null when the LEFT JOIN finds no municipality.
        /// </summary>
        private const string selectSql = "SELECT Mandantengemeinde.MandantenNummer, Mandantengemeinde.GemeindeNummer, Mandantengemeinde.Bescheidart, Mandantengemeinde.Kassenzeichen," +
                                         " Gemeinden.amtlicheNr, Gemeinden.Name, Gemeinden.Adresscode, Gemeinden.Finanzamt" +
                                         " FROM Mandantengemeinde LEFT JOIN Gemeinden ON Mandantengemeinde.GemeindeNummer = Gemeinden.amtlicheNr";
        /// <summary>
        /// Lädt alle Kassenzeichen 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="org"></param>
        /// <param name="mandanten">Wenn null, dann für alle Mandanten, sonst für die angegebenen.</param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static IEnumerable<T> LoadKassenzeichen<T>(VallaliaDbConnection org, IEnumerable<uint> mandanten)
            where T : MandantenKassenzeichen, new()
        {
            var sql = KassenzeichenManager.selectSql;
            if (mandanten != null) // ohne Mandanten wird ALLES geladen (für Menü->optionen->global)
            {
                // A sequence that is already a list is reused, otherwise it is copied once so
                // Count and indexing work.
                var mndList = mandanten as IList<uint>;
                if (mndList == null)
                    mndList = new List<uint>(mandanten);
                // One client gives an equality test, for example "= 5"; several give an IN list;
                // an empty list adds no WHERE, so it loads all rows just like null.
                if (mndList.Count == 1)
                    sql += " WHERE Mandantengemeinde.MandantenNummer = " + mndList[0].ToString();
                else if (mndList.Count > 0)
                    sql += " WHERE Mandantengemeinde.MandantenNummer IN (" + VallaliaDbUtils.JoinCollection(mndList, ServerTypes.PostgreSQL) + ")";
            }
            // This is an iterator: the query runs only when enumeration starts, and the finally
            // block disposes the reader when enumeration ends or the enumerator is disposed early.
            DbDataReader reader = null;
            try
            {
                reader = VallaliaDataConnector.ExecuteReader(org, sql);

                while (reader.Read())
                {
                    var value = new T();
                    value.MandantenNr = VallaliaSQLValues.GetUInt(reader, 0);
                    value.GemeindeNr = VallaliaSQLValues.GetInt(reader, 1);
                    value.BescheidArtId = VallaliaSQLValues.GetInt(reader, 2);
                    value.Kassenzeichen = VallaliaSQLValues.GetString(reader, 3);
                    // A null amtlicheNr means no matching municipality; then GemeindeValid and the
                    // municipality fields are not set here.
                    if (!reader.IsDBNull(4))
                    {
                        value.GemeindeValid = true;
                        value.GemeindeName = VallaliaSQLValues.GetString(reader, 5);
                        value.GemeindeAdresscode = VallaliaSQLValues.GetString(reader, 6);
                        value.GemeindeFinanzamt = VallaliaSQLValues.GetInt(reader, 7);
                    }
                    yield return value;
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
        }
        /// <summary>
        /// Lässt die KassenZeichen in der Datenbank speichern. (Insert)
        /// </summary>
        /// <param name="org">Datenbank-Adapter</param>
        /// <param name="accessKassenzeichen">Kassenzeichen-Liste</param>
        public static void Insert(VallaliaDbConnection org, IEnumerable<MandantenKassenzeichen> accessKassenzeichen)
        {
            foreach (MandantenKassenzeichen access in accessKassenzeichen)
            {
                int count;
                // Counts rows with the same notice type, municipality, reference and client;
                // values are passed in the order of the placeholders.
                count = VallaliaDataConnector.ExecuteScalarInt(org, "SELECT COUNT(*) FROM Mandantengemeinde " +
                    "WHERE Bescheidart=@Bescheidart AND GemeindeNummer=@GemeindeNummer AND Kassenzeichen=@Kassenzeichen AND Mandantennummer=@Mandantennummer",
                    access.BescheidArtId, access.GemeindeNr, access.Kassenzeichen, access.MandantenNr);
                // Inserts only when no identical row exists; if the input holds the same entry
                // twice, the first pass inserts it and the second finds a count of 1 and skips it.
                if (count == 0)
                {
                    VallaliaDataConnector.ExecuteNonQuery(org, "INSERT INTO Mandantengemeinde(Bescheidart, GemeindeNummer, Kassenzeichen, Mandantennummer) " +
                    "VALUES(@Bescheidart, @GemeindeNummer, @Kassenzeichen, @Mandantennummer)",
               access.BescheidArtId, access.GemeindeNr, access.Kassenzeichen, access.MandantenNr);
                }
            }
        }
    }
}
