using System;
using System.Collections.Generic;
using System.Data.Common;

using Vallalia.Data;
using DrariRia;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Stellt eine Selektionsbezeichnung dar, d. h. es identifiziert eine der vierzehn möglichen
    /// Selektionen für ein Firmen- oder Personenobjekt.
    /// </summary>
    public class Selektionbezeichnung
    {
        ///<summary>
        /// ctor.
        ///</summary>
        public Selektionbezeichnung()
        { }

        ///<summary>
        /// ctor.
        ///</summary>
        public Selektionbezeichnung(string bezeichnung, short rowIndex, short selektion)
        {
            Bezeichnung = bezeichnung;
            RowIndex = rowIndex;
            Selektion = selektion;
        }

        /// <summary>
        /// Ruft den laufenden Index bei der Selektion ab oder legt diese fest.
        /// </summary>
        public short RowIndex { get; set; }

        /// <summary>
        /// Ruft die Selektion ab oder legt diese fest.
        /// </summary>
        public short Selektion { get; set; }

        /// <summary>
        /// Ruft die Bezeichnung für diese Selektion ab oder legt diese fest.
        /// </summary>
        public string Bezeichnung { get; set; }
    }


    /// <summary>
    /// Verwaltung von <see cref="Selektionbezeichnung"/>-Objekten.
    /// </summary>
    public class SelektionbezeichnungManager
    {
        /// <summary>
        /// Liest die Stammdaten für die Selektionsbezeichungen aus der Standard-Datenstelle.
        /// </summary>
        /// <remarks><see cref="SQLQuellenKonstanten.BereichNrStammdaten"/></remarks>
        /// <seealso cref="LoadSelektionen(string,uint)"/>
        public static List<T> LoadSelektionen<T>(string laufwerk)
            where T : Selektionbezeichnung, new()
        {
            // Area 0 is the standard data location named in the summary.
            return LoadSelektionen<T>(laufwerk, (uint)0);
        }

        /// <summary>
        /// Liest die Stammdaten für die Selektionsbezeichnungen aus einer Datenstelle.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk</param>
        /// <param name="bereichNr">Die <see cref="DstaModulParameter.Bereichnummer">Bereichnummer</see>
        /// der Datenstelle, aus der gelesen werden soll.</param>
        /// <returns>Ein generisches <see cref="List{T}"/>-Objekt mit allen gefundenen Daten.</returns>
        /// <exception cref="ArgumentException">Wenn die Datenstelle nicht existiert.</exception>
        [CLSCompliant(false)]
        public static List<T> LoadSelektionen<T>(string laufwerk, uint bereichNr)
            where T : Selektionbezeichnung, new()
        {
            // The list is materialised inside the using block because the underlying sequence
            // reads lazily from this connection.
            using (VallaliaDbConnection adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adr, bereichNr, true))
            {
                return new List<T>(LoadSelektionen<T>(adr));
            }
        }

        /// <summary>
        /// Liest die Stammdaten für die Selektionsbezeichnungen aus der angegebenen Datenstelle.
        /// </summary>
        public static IEnumerable<T> LoadSelektionen<T>(VallaliaDbConnection adr)
            where T : Selektionbezeichnung, new()
        {
            const string Sql =
                "SELECT " +
                "Bezeichnung, " +
                "RowIndex, " +
                "Selektion " +
                "FROM Selektionbezeichnung" +
                " ORDER BY Selektion, RowIndex ASC";

            // This reader is lazy: adr must stay open until the caller has finished enumerating.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, Sql))
            {
                while (reader.Read())
                {
                    T result = new T();
                    result.Bezeichnung = VallaliaSQLValues.GetString(reader, 0);
                    result.RowIndex = VallaliaSQLValues.GetShort(reader, 1);
                    result.Selektion = VallaliaSQLValues.GetShort(reader, 2);
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Schreibt die angegebenen Selektionsbezeichnungen in die Datenbank.
        /// </summary>
        [ReadWriteDbAccess]
        public static void SaveSelektionen(string laufwerk, IEnumerable<Selektionbezeichnung> selektionen)
        {
            using (VallaliaDbConnection adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adr, false))
            {
                SaveSelektionen(adr, selektionen);
            }
        }

        /// <summary>
        /// Schreibt die angegebenen Selektionsbezeichnungen in die Datenbank.
        /// </summary>
        public static void SaveSelektionen(VallaliaDbConnection adr, IEnumerable<Selektionbezeichnung> selektionen)
        {
            // Reading the existing keys, updating, inserting and deleting all run in one
            // transaction. Commit happens only after every step succeeds; if trx is null, no
            // commit is issued.
            using (VallaliaDbTransaction trx = adr.StartTransaction())
            {
                // This is a snapshot of every stored (Selektion, RowIndex) key. Keys still left
                // here after the loop are deleted. The passed collection is therefore the complete
                // target state, and an empty collection removes every row.
                Dictionary<short, List<short>> selections = new Dictionary<short, List<short>>();
                const string RdSql = "SELECT Selektion, RowIndex FROM Selektionbezeichnung ORDER BY Selektion, RowIndex ASC";
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(adr, RdSql))
                {
                    while (reader.Read())
                    {
                        short sel = VallaliaSQLValues.GetShort(reader, 0);
                        short rowIndex = VallaliaSQLValues.GetShort(reader, 1);
                        // A key that appears twice in the table is recorded once.
                        if (selections.ContainsKey(sel))
                        {
                            if (!selections[sel].Contains(rowIndex))
                                selections[sel].Add(rowIndex);
                        }
                        else
                            selections.Add(sel, new List<short> { rowIndex });
                    }
                }
                foreach (Selektionbezeichnung selektion in selektionen)
                {
                    const string SqlUpd = "UPDATE Selektionbezeichnung SET Bezeichnung = ? " +
                                          "WHERE Selektion = ? AND RowIndex = ?";
                    // Try an update first. Zero affected rows means the key does not exist yet, so
                    // the row is inserted. For example, (Selektion 2, RowIndex 5) with no stored
                    // row becomes an insert.
                    int count = VallaliaDataConnector.ExecuteNonQuery(adr, SqlUpd, selektion.Bezeichnung,
                        selektion.Selektion, selektion.RowIndex);
                    if (count == 0)
                    {
                        const string SqlIns = "INSERT INTO Selektionbezeichnung (Selektion, RowIndex, Bezeichnung) VALUES (?, ?, ?)";
                        VallaliaDataConnector.ExecuteNonQuery(adr, SqlIns, selektion.Selektion, selektion.RowIndex, selektion.Bezeichnung);
                    }

                    // Keys named by the input are struck from the delete list. Newly inserted keys
                    // were never in the snapshot, so they are simply not found.
                    if (selections.TryGetValue(selektion.Selektion, out var selEntries))
                        selEntries.Remove(selektion.RowIndex);
                }
                foreach (var entry in selections)
                {
                    foreach (var rowEntry in entry.Value)
                    {
                        const string SqlDel = "DELETE FROM Selektionbezeichnung WHERE Selektion={0} AND RowIndex={1}";
                        int rows = VallaliaDataConnector.ExecuteNonQuery(adr, string.Format(SqlDel, entry.Key, rowEntry));
                    }
                }

                // Reached only after every update, insert and delete has succeeded.
                trx?.Commit();
            }
        }
    }
}
