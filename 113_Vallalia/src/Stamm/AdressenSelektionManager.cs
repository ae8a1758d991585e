/*
 * Reads and writes the address selections stored in an address database. These are the numbered
 * selection names in AdressenSelektionBezeichnung and the assignments of address codes to
 * selection numbers in AdressenSelektion. The overloads that take a drive path open a connection
 * themselves and either delegate to the connection-based overloads or mirror them. The reading
 * methods group query rows into per-address lists. SaveSelektionen replaces the whole set of
 * selection names inside one transaction, so the name table ends up holding exactly the given
 * selections.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    public class AdressenSelektionManager
    {
        /// <summary>
        ///  Liest alle vorhandenen Selektionen aus
        /// </summary>
        public static List<T> LoadSelektionen<T>(string laufwerk) where T : AdressenSelektion, new() => LoadSelektionen<T>(laufwerk, 0u);

        /// <summary>
        ///  Liest alle vorhandenen Selektionen aus
        /// </summary>
        [CLSCompliant(false)]
        public static List<T> LoadSelektionen<T>(string laufwerk, uint bereichNr) where T : AdressenSelektion, new()
        {
            // The list is built while the connection is still open. The connection-based overload
            // is a lazy iterator, so returning it directly would let the using block dispose the
            // connection before any row is read.
            using (var adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adressen, bereichNr, true))
                return new List<T>(LoadSelektionen<T>(adr));
        }

        /// <summary>
        ///  Liest alle vorhandenen Selektionen aus
        /// </summary>
        public static IEnumerable<T> LoadSelektionen<T>(VallaliaDbConnection adr) where T : AdressenSelektion, new()
        {
            // Nothing runs until the result is enumerated, so the reader and the caller's
            // connection must stay open until enumeration ends. The selections come out sorted by
            // number.
            using (var reader = VallaliaDataConnector.ExecuteReader(adr, "SELECT SelArt, Bezeichnung FROM AdressenSelektionBezeichnung ORDER BY SelArt"))
                while (reader.Read())
                {
                    var item = new T();
                    item.Nummer = VallaliaSQLValues.GetUInt(reader, 0);
                    item.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);
                    yield return item;
                }
        }

        /// <summary>
        ///  Liest alle Adressenzuornungen aus
        /// </summary>
        [CLSCompliant(false)]
        public static Dictionary<string, List<int>> LoadSelektionszuordnungen(string laufwerk, uint bereichNr)
        {
            //selektionen auslesen
            var selektion = new Dictionary<string, List<int>>();
            using (var adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adressen, bereichNr, true))
            using (var reader = VallaliaDataConnector.ExecuteReader(adr, "SELECT Adresscode, SelArt FROM AdressenSelektion ORDER BY Adresscode ASC"))
                while (reader.Read())
                {
                    string c = VallaliaSQLValues.GetString(reader, 0);
                    int i = VallaliaSQLValues.GetInt(reader, 1);
                    // Rows are grouped by address code, and each selection number is kept once per
                    // code. For example, rows (A,1), (A,1), (A,3), (B,2) give A: [1, 3] and B:
                    // [2]. An address code without rows gets no entry.
                    if (selektion.TryGetValue(c, out var l))
                    {
                        if (!l.Contains(i))
                            l.Add(i);
                    }
                    else
                        selektion.Add(c, new List<int>() { i });
                }
            return selektion;
        }

        /// <summary>Die Bezeichnungen der Selektionen je Adresscode, aus der Adressdatenbank des Bereichs 0.</summary>
        public static Dictionary<string, List<string>> LoadSelektionszuordnungenBezeichnungen(string laufwerk) => LoadSelektionszuordnungenBezeichnungen(laufwerk, 0u);

        /// <summary>
        ///  Liest alle Adressenzuordnungen aus
        /// </summary>
        [CLSCompliant(false)]
        public static Dictionary<string, List<string>> LoadSelektionszuordnungenBezeichnungen(string laufwerk, uint bereichNr)
        {
            //selektionen auslesen
            var selektion = new Dictionary<string, List<string>>();
            // This is the same grouping as LoadSelektionszuordnungen but with names. The inner
            // join drops assignments whose selection number has no name row, and two selections of
            // one address that share a name collapse into one list entry.
            using (var adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adressen, bereichNr, true))
            using (var reader = VallaliaDataConnector.ExecuteReader(adr, @"SELECT adressel.Adresscode, adresselBez.Bezeichnung 
                                                                                                    FROM AdressenSelektion AS adressel
                                                                                                         INNER JOIN AdressenSelektionBezeichnung AS adresselBez ON adresselBez.SelArt = adressel.SelArt 
                                                                      ORDER BY Adresscode ASC"))
                while (reader.Read())
                {
                    string c = VallaliaSQLValues.GetString(reader, 0);
                    string i = VallaliaSQLValues.GetString(reader, 1);
                    if (selektion.TryGetValue(c, out var l))
                    {
                        if (!l.Contains(i))
                            l.Add(i);
                    }
                    else
                        selektion.Add(c, new List<string>() { i });
                }
            return selektion;
        }

        /// <summary>
        /// Speichert Adressenselektionen
        /// </summary>
        [ReadWriteDbAccess]
        public static void SaveSelektionen(string laufwerk, IEnumerable<AdressenSelektion> selektionen)
        {
            // Unlike the loading overloads, this opens the connection without an area number and
            // passes it on for saving.
            using (var adr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Adressen, false))
                SaveSelektionen(adr, selektionen);
        }

        /// <summary>
        /// Speichert Adressenselektionen
        /// </summary>
        public static void SaveSelektionen(VallaliaDbConnection adr, IEnumerable<AdressenSelektion> selektionen)
        {
            // Synchronises the name table with the given selections: it updates or inserts each
            // one, then deletes every existing number that was not given. For example, existing 1,
            // 2, 3 and given 2, 4 update 2, insert 4 and delete 1 and 3. An empty input deletes
            // all names.
            using (var trans = adr.StartTransaction())
            {
                var vorhandeneNummern = new List<uint>();
                using (var reader = VallaliaDataConnector.ExecuteReader(adr, "SELECT SelArt FROM AdressenSelektionBezeichnung ORDER BY SelArt ASC"))
                    while (reader.Read())
                    {
                        uint i = VallaliaSQLValues.GetUInt(reader, 0);
                        if (!vorhandeneNummern.Contains(i))
                            vorhandeneNummern.Add(i);
                    }

                foreach (AdressenSelektion selektion in selektionen)
                {
                    // Zero affected rows means the number does not exist yet, so it is inserted. A
                    // number given twice is first inserted and then updated, which leaves the
                    // later name.
                    if (VallaliaDataConnector.ExecuteNonQuery(adr, "UPDATE AdressenSelektionBezeichnung SET Bezeichnung = ? WHERE SelArt = ?",
                                                                              selektion.Bezeichnung,
                                                                              selektion.Nummer) == 0)
                        VallaliaDataConnector.ExecuteNonQuery(adr, "INSERT INTO AdressenSelektionBezeichnung (SelArt, Bezeichnung) VALUES (?, ?)",
                                                                              selektion.Nummer,
                                                                              selektion.Bezeichnung);

                    vorhandeneNummern.Remove(selektion.Nummer);
                }
                // The remaining numbers are unsigned integers, so joining them yields only digits
                // and commas. The count check avoids sending an empty IN list.
                if (vorhandeneNummern.Count > 0)
                    VallaliaDataConnector.ExecuteNonQuery(adr, "DELETE FROM AdressenSelektionBezeichnung WHERE SelArt IN (" + string.Join(", ", vorhandeneNummern) + ")");

                // Commits only when StartTransaction returned a transaction. If an exception
                // leaves the block first, the changes are not committed here.
                trans?.Commit();
            }
        }
        [CLSCompliant(false)]
        public static bool Exists(VallaliaDbConnection adr, uint adressenselektionsnummer)
        {
            // True if at least one name row carries the given selection number.
            return VallaliaDataConnector.ExecuteScalarInt(adr, "SELECT COUNT(*) FROM AdressenSelektionBezeichnung WHERE SelArt=@selart", adressenselektionsnummer) > 0;
        }
    }
}
