/*
 * Reads and writes open items in a mandant's OffenePosten table. It sums each account and document
 * pair up to a key date, selects the open, due, overdue and Skonto-eligible pairs, and works out
 * Skonto dates and amounts from PersKonto terms. It also loads the bookings and attachment flags
 * behind open items, and maintains the OffenePostenTemp staging table, payment-behaviour
 * statistics and the SachkontenAnteile table. Most queries come as layered overloads: an obsolete
 * one uses Winmenue.ZentralesLaufwerk, a path overload opens and disposes a mandant
 * VallaliaDbConnection, and the connection overload does the work. Account filters go out either
 * as IN lists in batches of at most 1000, or as a min–max range whose extra rows are dropped in
 * memory. The ordinal readers near the end depend on the column order of the SQL column constants.
 */
using Vallalia.Anlag;
using Vallalia.COMInterop;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;

namespace Vallalia.Fibu.OPOS
{
    public static class OPOSManager
    {
        #region Konstanten
        private const string sqlColumnsSum = "Kontonummer, Belegnummer , SUM(BetragEuroSoll), SUM(BetragEuroHaben), Min(Belegdatum), Max(SkontoZiel), Sum(SkontoMaxBetragEuro), Max(Fälligkeitsdatum), Min(Mahnsperre) ";
        private const string sqlGroupColumnsSum = "Kontonummer, Belegnummer";

        /// <summary>
        /// Select list for the grouped queries that FromReaderOPOS reads by position: columns 0–8
        /// as FromReader expects, then Max(Mahnzähler) at index 9. Every query using it must group
        /// by Kontonummer and Belegnummer so the aggregates are legal. Inserting or reordering a
        /// column here shifts every ordinal read in FromReader and FromReaderOPOS.
        /// </summary>
        private const string sqlColumnsSumOPOS = "Kontonummer, Belegnummer , SUM(BetragEuroSoll), SUM(BetragEuroHaben), Min(Belegdatum), Max(SkontoZiel), Sum(SkontoMaxBetragEuro), Max(Fälligkeitsdatum), Min(Mahnsperre) , Max(Mahnzähler)";

        private const string sqlColumns = "Kontonummer, Belegnummer , BetragEuroSoll, BetragEuroHaben, Belegdatum, SkontoZiel, SkontoMaxBetragEuro, Fälligkeitsdatum, Mahnsperre";

        /// <summary>
        /// Ungrouped select list for single postings, read by FromReaderOPOSBewegung. Indexes 0–9
        /// line up with the grouped list, and indexes 10–13 carry Zeitraumsnummer,
        /// Erfassungsnummer, KZSkonto and zähler. The reader's index order must follow this string
        /// exactly.
        /// </summary>
        private const string sqlColumnsOPOSBewegung = "Kontonummer, Belegnummer , BetragEuroSoll, BetragEuroHaben, Belegdatum, SkontoZiel, SkontoMaxBetragEuro, Fälligkeitsdatum, Mahnsperre, Mahnzähler, Zeitraumsnummer, Erfassungsnummer, KZSkonto, zähler";

        /// <summary>
        /// Column list shared by both LoadTempOPOS variants and read by position in
        /// FromReaderTempOPOS, from LfdNr at index 0 to BVIban at index 29. The single-row loader
        /// appends Dokument after it and reads that column by name, so these 30 positions stay
        /// fixed.
        /// </summary>
        private const string sqlTempOpos =
            "LfdNr, Kontonummer, Belegnummer, Belegdatum, Faelligkeitsdatum, Betrag, Bearbeitet, " +
            "HasDokument, " +
            "Nachname, Vorname, Strasse, PLZ, Ort, UStId, Adresscode, KontoKennung, " +
            "Erfassungstext, Kostenstelle, Branche, Telefon, Telefax, Mail, " +
            "Steuernummer, " +
            "Dateiname, " +
            "AnFibu, Adresspflege, " +
            "ErstelltAm, " +
            "BVKontoNummer, BVBLZ, BVIban";
        #endregion

        #region LoadBelegNummern
        /// <summary>
        /// Builds a map from account number to the distinct Beleg numbers that have rows in
        /// OffenePosten. DISTINCT lets each account/Beleg pair appear once. Sorting by Kontonummer
        /// only orders the accounts; the Beleg numbers within one list come back in whatever order
        /// the database returns them.
        /// </summary>
        public static Dictionary<ulong, List<string>> LoadBelegNummern(VallaliaDbConnection conMand, List<ulong> konten)
        {
            var retDict = new Dictionary<ulong, List<string>>();

            var sql = "SELECT DISTINCT Kontonummer, Belegnummer FROM OffenePosten ORDER BY Kontonummer";
            // A null list means no account filter, so every account in the table is mapped. A
            // non-null list is sent as an IN list in one statement, with no batching.
            if (konten != null)
            {
                sql = "SELECT DISTINCT Kontonummer, Belegnummer FROM OffenePosten WHERE Kontonummer IN(" + VallaliaDbUtils.JoinCollection(konten, conMand.ServerType) + ") ORDER BY Kontonummer";
            }

            using (var reader = conMand.ExecuteReader(sql))
            {
                while (reader.Read())
                {
                    var konto = VallaliaSQLValues.GetULong(reader, 0);
                    var beleg = VallaliaSQLValues.GetString(reader, 1);

                    List<string> list;
                    // The dictionary entry for an account is created on the first row for it, and
                    // later rows append to the same list.
                    if (!retDict.TryGetValue(konto, out list))
                    {
                        list = new List<string>();
                        retDict.Add(konto, list);
                    }
                    list.Add(beleg);
                }
            }

            return retDict;
        }
        #endregion

        #region Zahlungsbewegung
        /// <summary>
        /// Convenience overload that sets no open-item filter, so every posting in the date range
        /// is returned.
        /// </summary>
        public static OPOSCollection GetOposBewegung(VallaliaDbConnection conMand, List<ulong> kontonummern, DateTime datumVon, DateTime datumBis)
        {
            return GetOposBewegung(conMand, kontonummern, datumVon, datumBis, null);
        }

        /// <summary>
        /// Returns single postings, not sums, whose Belegdatum lies between datumVon and datumBis
        /// inclusive, ordered by account and Beleg. When offenePosten is given, a posting is kept
        /// only if that collection holds its account/Beleg pair. This lets a caller limit movements
        /// to items it already knows are open.
        /// </summary>
        public static OPOSCollection GetOposBewegung(VallaliaDbConnection conMand, List<ulong> kontonummern, DateTime datumVon, DateTime datumBis, OPOSBelegCollection<OPOSBeleg> offenePosten)
        {
            var col = new OPOSCollection();
            List<ulong> nummern = null;
            if (kontonummern == null)
            {
                nummern = new List<ulong>();
            }
            else
            {
                // Works on a copy because the batching loop below empties the list, and the
                // caller's list must stay unchanged.
                nummern = new List<ulong>(kontonummern);
            }

            // Runs at least once, so a null or empty account list still produces one query, with
            // no account filter.
            do
            {
                var range = new List<ulong>();
                // Moves up to 1000 accounts from the front of the copy into this batch. For
                // example, 2500 accounts give batches of 1000, 1000 and 500, which means three
                // queries.
                while (range.Count < 1000 && nummern.Count > 0)
                {
                    range.Add(nummern[0]);
                    nummern.RemoveAt(0);
                }
                var sql = "SELECT " + sqlColumnsOPOSBewegung + " FROM OffenePosten WHERE ";

                // Checks the caller's original list, not the batch, to decide whether to filter by
                // account. Because the first batch of a non-empty list is never empty, the IN
                // clause always has values.
                if (kontonummern != null && kontonummern.Count > 0)
                {
                    sql += "(Belegdatum >= @Beginn AND Belegdatum <= @Ende) AND Kontonummer IN (" + VallaliaDbUtils.JoinCollection(range, conMand.ServerType) + ") ";
                }
                else
                {
                    sql += "(Belegdatum >= @Beginn AND Belegdatum <= @Ende) ";
                }
                sql += "ORDER BY Kontonummer, Belegnummer";

                // datumVon and datumBis are passed for @Beginn and @Ende, in that order.
                using (var reader = VallaliaDataConnector.ExecuteReader(conMand, sql, datumVon, datumBis))
                {
                    while (reader.Read())
                    {
                        var opos = new OPOS();
                        FromReaderOPOSBewegung(reader, opos);

                        // The offenePosten filter is applied in memory, after the database has
                        // returned every posting of the batch.
                        if (offenePosten == null)
                        {
                            col.Add(opos);
                        }
                        else
                        {
                            OPOSBeleg beleg;
                            if (offenePosten.TryGetBeleg(opos.Kontonummer, opos.Belegnummer, out beleg))
                            {
                                col.Add(opos);
                            }
                        }
                    }
                }
            } while (nummern.Count > 0);

            return col;
        }
        #endregion


        #region Zahlungsbewegung
        /// <summary>
        /// Forwards to the drive-path overload using the central drive from Winmenue.
        /// </summary>
        [Obsolete("Überladung mit vallaliaLw nutzen.")]
        public static OPOSCollection GetOpos(uint mandant, List<ulong> kontonummer, DateTime stichtag)
        {
            return GetOpos(Winmenue.ZentralesLaufwerk, mandant, kontonummer, stichtag);
        }
        /// <summary>
        /// Opens a mandant connection for the given drive and mandant, and disposes it once the
        /// collection has been built.
        /// </summary>
        public static OPOSCollection GetOpos(string vallaliaLw, uint mandant, List<ulong> kontonummer, DateTime stichtag)
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
                return GetOpos(conMand, kontonummer, stichtag);
        }
        /// <summary>
        /// Returns one OPOS per account/Beleg pair, summing all postings with a Belegdatum up to
        /// the Stichtag, a null Belegdatum, or a Fälligkeitsdatum up to the Stichtag. There is no
        /// HAVING clause, so pairs whose Soll and Haben cancel out are included too. Which query
        /// shape is used depends on how many accounts are passed.
        /// </summary>
        public static OPOSCollection GetOpos(VallaliaDbConnection conMand, List<ulong> kontonummer, DateTime stichtag)
        {
            var col = new OPOSCollection();
            // Copies the list because batching removes entries from it; null is treated as an
            // empty list, which means all accounts.
            var konten = new List<ulong>(kontonummer ?? new List<ulong>());

            // filterDict holds each requested account once and is used to drop rows that a range
            // query brings back for accounts that were not asked for. min and max track the
            // smallest and largest account for that range query.
            var filterDict = new Dictionary<ulong, object>(konten.Count);
            ulong? min = null;
            ulong? max = null;
            foreach (var konto in konten)
            {
                if (!filterDict.ContainsKey(konto))
                    filterDict.Add(konto, null);
                if (!min.HasValue || konto < min.Value)
                    min = konto;
                if (!max.HasValue || konto > max.Value)
                    max = konto;
            }

            // From 1 to 9999 accounts, the query uses IN lists in batches of 1000. From 10000
            // accounts on, a single range query runs instead, and filterDict removes the surplus
            // rows.
            bool inConsts = konten.Count > 0 && konten.Count < 10000;

            // Loops only while IN batches remain. The range and unfiltered shapes run exactly
            // once.
            do
            {
                var konstenRange = new List<ulong>();
                // When inConsts is false, the batch list stays empty and is not used in the SQL.
                if (inConsts && konten.Count > 0)
                {
                    var selCount = Math.Min(1000, konten.Count);
                    konstenRange = konten.GetRange(0, selCount);
                    konten.RemoveRange(0, selCount);
                }

                var sql = "SELECT " + sqlColumnsSumOPOS + " FROM OffenePosten WHERE ";
                // For a batch, the date condition is combined with the account IN list.
                if (inConsts)
                {
                    sql += "((Belegdatum <= @Stichtag OR Belegdatum is null) OR (Fälligkeitsdatum <= @Stichtag)) AND "
                        + "Kontonummer IN (" + VallaliaDbUtils.JoinCollection(konstenRange, conMand.ServerType) + ") ";
                }
                else if (min.HasValue && max.HasValue)
                {
                    sql += "((Belegdatum <= @Stichtag OR Belegdatum is null) OR (Fälligkeitsdatum <= @Stichtag)) AND "
                        + "Kontonummer >= " + min.Value.ToString() + " AND Kontonummer <= " + max.Value.ToString() + " ";
                }
                else
                {
                    sql += "((Belegdatum <= @Stichtag OR Belegdatum is null) OR (Fälligkeitsdatum <= @Stichtag)) ";
                }
                // Groups by the same two columns that sqlColumnsSumOPOS puts first, so each result
                // row holds one pair's sums.
                sql += " GROUP BY Kontonummer, Belegnummer";

                using (var reader = VallaliaDataConnector.ExecuteReader(conMand, sql, stichtag))
                {
                    while (reader.Read())
                    {
                        var opos = new OPOS();
                        FromReaderOPOS(reader, opos);
                        // An empty filterDict means no filter. Otherwise, rows from accounts that
                        // were not requested are skipped; this only has an effect for range
                        // queries.
                        if (filterDict.Count == 0 || filterDict.ContainsKey(opos.Kontonummer))
                        {
                            col.Add(opos);
                        }
                    }
                }
            } while (inConsts && konten.Count > 0);

            return col;

        }

        /// <summary>
        /// Like the list overload, but restricted to given Beleg numbers per account, compared
        /// case-insensitively. An account mapped to an empty list keeps all of its Belege. The SQL
        /// narrows the rows only for small key sets, and the final selection always happens in
        /// memory.
        /// </summary>
        public static OPOSCollection GetOpos(VallaliaDbConnection conMand, Dictionary<ulong, List<string>> kontenAndBelege, DateTime stichtag)
        {
            var col = new OPOSCollection();

            // belegNummern is the union of Beleg numbers across all accounts, used for the SQL IN
            // list. kontenDict holds the numbers of each account separately for the exact
            // in-memory check. Both dictionaries ignore case and store the lowercased key.
            var belegNummern = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var kontenDict = new Dictionary<ulong, Dictionary<string, object>>();
            foreach (var konto in kontenAndBelege.Keys)
            {
                kontenDict.Add(konto, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
                foreach (var belegNr in kontenAndBelege[konto])
                {
                    // The case-insensitive ContainsKey stops "AB1" and "ab1" from both being
                    // added, which would otherwise make Add throw on the duplicate key.
                    if (!kontenDict[konto].ContainsKey(belegNr))
                        kontenDict[konto].Add(belegNr.ToLower(), null);
                    if (!belegNummern.ContainsKey(belegNr))
                        belegNummern.Add(belegNr.ToLower(), null);
                }

            }

            var sql = "SELECT " + sqlColumnsSumOPOS + " FROM OffenePosten WHERE ";
            sql += "((Belegdatum <= @Stichtag OR Belegdatum is null) OR (Fälligkeitsdatum <= @Stichtag)) ";
            // The account IN clause is added only for 1 to 499 accounts; beyond that no account
            // filter is sent, and the in-memory check below does the selecting.
            sql += kontenDict.Count > 0 && kontenDict.Count < 500 ? " AND Kontonummer IN( " + VallaliaDbUtils.JoinCollection(kontenDict.Keys, conMand.ServerType) + " ) " : string.Empty;
            // The Beleg IN clause is added only for 1 to 299 distinct numbers. The keys are
            // lowercased, so on PostgreSQL the column is lowered to match; on other server types
            // the raw column is compared with the lowercased values.
            sql += belegNummern.Count > 0 && belegNummern.Count < 300 ? " AND " + (conMand.ServerType == ServerTypes.PostgreSQL ? "LOWER(Belegnummer)" : "Belegnummer") + " IN( " + VallaliaDbUtils.JoinCollection(belegNummern.Keys, conMand.ServerType) + " ) " : string.Empty;
            sql += " GROUP BY Kontonummer, Belegnummer ORDER BY Kontonummer, Belegnummer";

            using (var reader = VallaliaDataConnector.ExecuteReader(conMand, sql, stichtag))
            {
                while (reader.Read())
                {
                    var opos = new OPOS();
                    FromReaderOPOS(reader, opos);
                    var kontoDict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    // kontoDict starts as an empty dictionary, so when no accounts were given the
                    // inner Count check passes every row. When an account is found, kontoDict
                    // becomes that account's Beleg set. When it is missing, the whole condition is
                    // false and the row is skipped.
                    if (kontenDict.Count <= 0 || kontenDict.TryGetValue(opos.Kontonummer, out kontoDict))
                    {
                        // An empty Beleg set for the account accepts every Beleg; otherwise the
                        // lookup is case-insensitive against the stored lowercase keys.
                        if (kontoDict.Count <= 0 || kontoDict.ContainsKey(opos.Belegnummer))
                        {
                            col.Add(opos);
                        }
                    }
                }
            }

            return col;
        }
        #endregion

        #region Fällige Speichern
        /// <summary>
        /// Opens a mandant connection, passing false as the fourth constructor argument, and saves
        /// every Fälligkeitsdatum through it.
        /// </summary>
        public static void SaveOposFaelligkeit(string vallaliaLw, uint mandNr, List<OPOSBeleg> oposToSave)
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandNr, false))
            {
                SaveOposFaelligkeit(conMand, oposToSave);
            }
        }
        /// <summary>
        /// Runs one UPDATE per Beleg in the list; an empty list executes nothing.
        /// </summary>
        public static void SaveOposFaelligkeit(VallaliaDbConnection mandCon, List<OPOSBeleg> oposToSave)
        {

            foreach (var item in oposToSave)
            {
                // Only the Soll postings of the pair are changed, meaning rows with Soll not zero
                // and Haben zero or null. Payment rows keep their own Fälligkeitsdatum. The
                // account number is narrowed to uint for the parameter.
                VallaliaDataConnector.ExecuteNonQuery(mandCon, "UPDATE OffenePosten SET Fälligkeitsdatum=@Fälligkeitsdatum WHERE kontonummer=@kontonummer and Belegnummer=@Belegnummer and BetragEuroSoll <> 0 and (BetragEuroHaben = 0 OR BetragEuroHaben is null)", item.Faelligkeitsdatum, (uint)item.Kontonummer, item.Belegnummer);
            }
        }
        #endregion

        #region Zahlungssperre Speichern
        /// <summary>
        /// Rejects a null or empty drive path before opening a connection, then delegates to the
        /// connection overload.
        /// </summary>
        public static void SaveBelegMahnsperre(string vallaliaLw, uint mandNr, ulong kontoNr, string belegNr, bool gesperrt)
        {
            if (string.IsNullOrEmpty(vallaliaLw))
                throw new ArgumentNullException("hmdlw");

            using (var con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandNr, false))
                SaveBelegMahnsperre(con, kontoNr, belegNr, gesperrt);
        }
        /// <summary>
        /// Sets or clears Mahnsperre on every OffenePosten row of the account/Beleg pair. A pair
        /// with no rows is simply left unchanged.
        /// </summary>
        public static void SaveBelegMahnsperre(VallaliaDbConnection con, ulong kontoNr, string belegNr, bool gesperrt)
        {
            if (con == null)
                throw new ArgumentNullException("con");

            try
            {
                // gesperrt, the account as uint and belegNr are passed for @Mahnsperre,
                // @kontonummer and @Belegnummer, in that order.
                VallaliaDataConnector.ExecuteNonQuery(con, "UPDATE OffenePosten SET Mahnsperre=@Mahnsperre WHERE kontonummer=@kontonummer and Belegnummer=@Belegnummer ", gesperrt, (uint)kontoNr, belegNr);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Get Mahnfähig, Fällige, Skontofähige
        /// <summary>
        /// Liefertr alle offene Posten eines Stichtages
        /// </summary>
        private static Dictionary<ulong, List<string>> GetOffene(VallaliaDbConnection conMand, List<ulong> kontonummer, DateTime stichtag, out List<string> belegList)
        {
            // Helper for GetFaellige and GetUeberFaellige. It returns, for each account, the Beleg
            // numbers whose Soll and Haben sums up to the Stichtag differ, and it also passes back
            // through belegList one flat list of those numbers without repeats.
            var retVal = new Dictionary<ulong, List<string>>();
            belegList = new List<string>();

            var sql = "SELECT Kontonummer, Belegnummer, SUM(BetragEuroSoll), SUM(BetragEuroHaben) "
                + "FROM OffenePosten "
                + "WHERE ((Belegdatum <= @Stichtag OR Belegdatum is null) OR (Fälligkeitsdatum <= @Stichtag)) ";
            // A null or empty account list leaves out the account clause, so open pairs of all
            // accounts are returned.
            if (kontonummer != null && kontonummer.Count > 0)
            {
                sql += "AND Kontonummer IN (" + VallaliaDbUtils.JoinCollection(kontonummer, conMand.ServerType) + ") ";
            }
            // HAVING drops pairs that the database already sees as balanced; the rounded check
            // below removes the remaining near-zero differences.
            sql += "GROUP BY Kontonummer, Belegnummer HAVING (SUM(BetragEuroSoll)-SUM(BetragEuroHaben))<>0 ";

            using (var reader = VallaliaDataConnector.ExecuteReader(conMand, sql, stichtag))
            {
                while (reader.Read())
                {
                    var soll = VallaliaSQLValues.GetDecimal(reader, 2);
                    var haben = VallaliaSQLValues.GetDecimal(reader, 3);
                    // Both sums are rounded to cents before comparing. For example, Soll 100.004
                    // and Haben 100.001 pass HAVING with a difference of 0.003, but both round to
                    // 100.00, so the pair counts as settled and is skipped.
                    if (Math.Round(soll, 2) - Math.Round(haben, 2) != decimal.Zero)
                    {
                        var konto = VallaliaSQLValues.GetULong(reader, 0);
                        var beleg = VallaliaSQLValues.GetString(reader, 1);
                        List<string> list;
                        if (!retVal.TryGetValue(konto, out list))
                        {
                            list = new List<string>();
                            retVal.Add(konto, list);
                        }
                        list.Add(beleg);
                        // belegList is searched linearly, so a Beleg number that occurs in several
                        // accounts is listed only once.
                        if (!belegList.Contains(beleg))
                            belegList.Add(beleg);

                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Liefert alle offene, nicht geschützten Posten eines Stichtages
        /// </summary>
        [Obsolete("Überladung mit vallaliaLw nutzen.")]
        public static OPOSBelegCollection<T> GetOffene<T>(uint mandant, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            return GetOffene<T>(Winmenue.ZentralesLaufwerk, mandant, kontonummer, stichtag);
        }
        /// <summary>
        /// Opens a mandant connection for the drive path and returns the connection overload's
        /// result.
        /// </summary>
        public static OPOSBelegCollection<T> GetOffene<T>(string vallaliaLw, uint mandant, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
                return GetOffene<T>(conMand, kontonummer, stichtag);
        }
        /// <summary>
        /// Returns the account/Beleg pairs that are open on the Stichtag as T items with summed
        /// amounts, using the same date condition as GetOpos. When one item is already in the
        /// collection for a pair, further rows for that pair add their Soll and Haben to it instead
        /// of becoming new items.
        /// </summary>
        public static OPOSBelegCollection<T> GetOffene<T>(VallaliaDbConnection conMand, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            var retVal = new OPOSBelegCollection<T>();
            // konten is filled only in the range branch below, so an empty konten later means that
            // no in-memory account filter applies.
            var konten = new Dictionary<ulong, object>();

            var sql = "SELECT " + sqlColumnsSumOPOS + " "
                + " FROM OffenePosten "
                + " WHERE ((Belegdatum <= @Stichtag OR Belegdatum is null) OR (Fälligkeitsdatum <= @Stichtag)) ";
            if (kontonummer != null && kontonummer.Count > 0)
            {
                // Below 2000 accounts, a single IN list is sent without batching.
                if (kontonummer.Count < 2000)
                {
                    sql += " AND Kontonummer IN (" + VallaliaDbUtils.JoinCollection(kontonummer, conMand.ServerType) + ") ";
                }
                else
                {
                    // From 2000 accounts on, only the min–max range goes into the SQL, and konten
                    // records the exact accounts for the row check. For example, accounts 1000 and
                    // 9000 read the whole range 1000–9000.
                    ulong min = ulong.MaxValue;
                    ulong max = ulong.MinValue;
                    foreach (var konto in kontonummer)
                    {
                        if (!konten.ContainsKey(konto))
                            konten.Add(konto, null);
                        if (konto < min)
                            min = konto;
                        if (konto > max)
                            max = konto;
                    }
                    // min and max are plain numbers formatted into the SQL text, not parameters.
                    sql += " AND Kontonummer >= " + min.ToString() + " AND Kontonummer <= " + max.ToString();
                }
            }
            sql += " GROUP BY Kontonummer, Belegnummer "
                + " HAVING (SUM(BetragEuroSoll)-SUM(BetragEuroHaben))<>0 ";

            // The Stichtag is cast to object so that it is passed as a single parameter value for
            // @Stichtag.
            using (var reader = VallaliaDataConnector.ExecuteReader(conMand, sql, (object)stichtag))
            {
                while (reader.Read())
                {
                    ulong lKontonummer = VallaliaSQLValues.GetULong(reader, 0);
                    // Rows from accounts in the range that were not requested are skipped here.
                    if (konten.Count <= 0 || konten.ContainsKey(lKontonummer))
                    {
                        var beleg = VallaliaSQLValues.GetString(reader, 1);

                        var item = new T();
                        // FromReader rounds both sums to two decimals. The check below therefore
                        // drops pairs that HAVING let through only because of sub-cent
                        // differences.
                        FromReader(reader, item);
                        if (item.BetragEuroSoll - item.BetragEuroHaben != decimal.Zero)
                        {
                            T oposBeleg;
                            // retVal is looked up by account and Beleg; a hit merges the amounts,
                            // and a miss adds the new item.
                            if (retVal.TryGetBeleg(lKontonummer, beleg, out oposBeleg))
                            {
                                oposBeleg.BetragEuroHaben += item.BetragEuroHaben;
                                oposBeleg.BetragEuroSoll += item.BetragEuroSoll;
                            }
                            else
                            {
                                retVal.Add(item);
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Liefert alle fällige, nicht geschützten Posten eines Stichtages
        /// </summary>
        [Obsolete("Überladung mit vallaliaLw nutzen.")]
        public static OPOSBelegCollection<T> GetFaellige<T>(uint mandant, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            return GetFaellige<T>(Winmenue.ZentralesLaufwerk, mandant, kontonummer, stichtag);
        }
        public static OPOSBelegCollection<T> GetFaellige<T>(string vallaliaLw, uint mandant, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
                return GetFaellige<T>(conMand, kontonummer, stichtag);
        }
        /// <summary>
        /// Returns open pairs whose Fälligkeitsdatum is exactly the Stichtag. GetOffene first
        /// decides which pairs are open. Then a second grouped query sums only the rows due on that
        /// day, restricted to those accounts and Beleg numbers. An empty result from GetOffene
        /// skips the second query.
        /// </summary>
        public static OPOSBelegCollection<T> GetFaellige<T>(VallaliaDbConnection conMand, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            var belegNummer = new List<string>();
            var retVal = new OPOSBelegCollection<T>();

            // GetOffene returns the open Belege per account and, through belegNummer, the flat
            // list of all open Beleg numbers.
            var konten = GetOffene(conMand, kontonummer, stichtag, out belegNummer);
            if (konten.Count > 0)
            {

                // The Beleg IN list combines numbers from all accounts, so a pair made of one
                // account and another account's Beleg number can also come back; the per-account
                // check below removes it.
                var sql = "SELECT " + sqlColumnsSumOPOS + ""
                        + " FROM OffenePosten "
                        + " WHERE NOT ISNULL(Fälligkeitsdatum) AND Fälligkeitsdatum = @Stichtag "
                        + "AND Kontonummer IN (" + VallaliaDbUtils.JoinCollection(konten.Keys, conMand.ServerType) + ") "
                        + "AND Belegnummer IN(" + VallaliaDbUtils.JoinCollection(belegNummer, conMand.ServerType) + ") "
                        + "GROUP BY Kontonummer, Belegnummer";

                using (var reader = VallaliaDataConnector.ExecuteReader(conMand, sql, stichtag))
                {
                    while (reader.Read())
                    {
                        var item = new T();
                        FromReader(reader, item);
                        // Pairs whose due-day rows sum to zero on both sides are ignored.
                        if (item.BetragEuroHaben != decimal.Zero || item.BetragEuroSoll != decimal.Zero)
                        {
                            // This flat-list check is redundant with the per-account check but
                            // cheap; the per-account check is the one that removes cross-account
                            // matches.
                            if (belegNummer.Contains(item.Belegnummer))
                            {
                                // The indexer is safe here because the SQL restricted the accounts
                                // to konten.Keys, so every returned account has an entry.
                                if (konten[item.Kontonummer].Contains(item.Belegnummer))
                                {
                                    T oposBeleg;
                                    if (retVal.TryGetBeleg(item.Kontonummer, item.Belegnummer, out oposBeleg))
                                    {
                                        oposBeleg.BetragEuroHaben += item.BetragEuroHaben;
                                        oposBeleg.BetragEuroSoll += item.BetragEuroSoll;
                                    }
                                    else
                                    {
                                        retVal.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        [Obsolete("Überladung mit vallaliaLw nutzen.")]
        public static OPOSBelegCollection<T> GetUeberFaellige<T>(uint mandant, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            return GetUeberFaellige<T>(Winmenue.ZentralesLaufwerk, mandant, kontonummer, stichtag);
        }
        public static OPOSBelegCollection<T> GetUeberFaellige<T>(string vallaliaLw, uint mandant, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
                return GetUeberFaellige<T>(conMand, kontonummer, stichtag);
        }
        /// <summary>
        /// Returns open pairs with rows whose Fälligkeitsdatum is missing or earlier than the
        /// Stichtag, summed per pair. It is built the same way as GetFaellige: open pairs come from
        /// GetOffene, then a second query sums only the overdue rows.
        /// </summary>
        public static OPOSBelegCollection<T> GetUeberFaellige<T>(VallaliaDbConnection conMand, List<ulong> kontonummer, DateTime stichtag) where T : OPOSBeleg, new()
        {
            var belegNummern = new List<string>();
            var retVal = new OPOSBelegCollection<T>();
            // When no pair is open on the Stichtag, the overdue query is skipped and an empty
            // collection is returned.
            var konten = GetOffene(conMand, kontonummer, stichtag, out belegNummern);
            if (konten.Count > 0)
            {
                // The strict "less than" makes items due on the Stichtag itself count as due
                // (GetFaellige) rather than overdue.
                var sql = "SELECT " + sqlColumnsSumOPOS + " "
                        + "FROM OffenePosten "
                        + "WHERE (ISNULL(Fälligkeitsdatum) OR Fälligkeitsdatum < @Stichtag) "
                        + "AND Kontonummer IN (" + VallaliaDbUtils.JoinCollection(konten.Keys, conMand.ServerType) + ") "
                        + "AND Belegnummer IN(" + VallaliaDbUtils.JoinCollection(belegNummern, conMand.ServerType) + ") "
                        + "GROUP BY Kontonummer, Belegnummer";
                using (var reader = VallaliaDataConnector.ExecuteReader(conMand, sql, stichtag))
                {
                    while (reader.Read())
                    {
                        var item = new T();
                        FromReader(reader, item);
                        // Keeps a row only if its Beleg belongs to the same account in the open
                        // set, which drops the cross-account combinations that the shared Beleg IN
                        // list lets through.
                        if (konten[item.Kontonummer].Contains(item.Belegnummer))
                        {
                            T oposBeleg;
                            if (retVal.TryGetBeleg(item.Kontonummer, item.Belegnummer, out oposBeleg))
                            {
                                oposBeleg.BetragEuroHaben += item.BetragEuroHaben;
                                oposBeleg.BetragEuroSoll += item.BetragEuroSoll;
                            }
                            else
                            {
                                retVal.Add(item);
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        [Obsolete("Überladung mit vallaliaLw nutzen.")]
        public static OPOSBelegCollection<OPOSBelegSkonto> GetSkontoFaehige(uint mandant, List<ulong> kontonummer, DateTime stichtag)
        {
            return GetSkontoFaehige(Winmenue.ZentralesLaufwerk, mandant, kontonummer, stichtag);
        }
        /// <summary>
        /// Opens a mandant connection for the drive path and delegates to the connection overload.
        /// </summary>
        public static OPOSBelegCollection<OPOSBelegSkonto> GetSkontoFaehige(string vallaliaLw, uint mandant, List<ulong> kontonummer, DateTime stichtag)
        {
            using (var con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
                return GetSkontoFaehige(con, kontonummer, stichtag);
        }
        /// <summary>
        /// Returns the open items on the Stichtag that are still within a Skonto period, with
        /// SkontoBetragEuro filled in. Debitor and Kreditor accounts are handled by two separate
        /// calls that receive the same cache of open items, and the two results are appended one
        /// after the other.
        /// </summary>
        public static OPOSBelegCollection<OPOSBelegSkonto> GetSkontoFaehige(VallaliaDbConnection conMand, List<ulong> kontonummer, DateTime stichtag)
        {
            var cItems = new OPOSBelegCollection<OPOSBelegSkonto>();
            // All open items are loaded once and reused for both the Debitor and the Kreditor
            // pass, instead of querying per account type.
            var offeneCache = GetOffene<OPOSBeleg>(conMand, kontonummer, stichtag);

            var konten = new List<ulong>();
            // konten collects each account number once, in the order the open items appear; the
            // lookups use List.Contains.
            foreach (OPOSBase item in offeneCache)
            {
                if (!konten.Contains(item.Kontonummer))
                {
                    konten.Add(item.Kontonummer);
                }
            }

            if (konten.Count > 0)
            {
                // Each helper loads the matching PersKonto records for these accounts and pairs
                // them with the cached items.
                cItems.AddRange(GetSkontoDebitoren(conMand, konten, stichtag, offeneCache));
                cItems.AddRange(GetSkontoKreditoren(conMand, konten, stichtag, offeneCache));
            }

            return cItems;
        }

        /// <summary>
        /// Loads the Debitor accounts for the list and checks their open items against each
        /// account's Skonto terms.
        /// </summary>
        private static OPOSBelegCollection<OPOSBelegSkonto> GetSkontoDebitoren(VallaliaDbConnection conMand, List<ulong> konten, DateTime stichtag, OPOSBelegCollection<OPOSBeleg> offeneCache)
        {
            return GetSkontoDebitorenKreditoren(stichtag,
                                                offeneCache,
                                                PersKontenManager.GetDebitoren(conMand, konten));
        }

        /// <summary>
        /// Loads the Kreditor accounts for the list and checks their open items against each
        /// account's Skonto terms.
        /// </summary>
        private static OPOSBelegCollection<OPOSBelegSkonto> GetSkontoKreditoren(VallaliaDbConnection conMand, List<ulong> konten, DateTime stichtag, OPOSBelegCollection<OPOSBeleg> offeneCache)
        {
            return GetSkontoDebitorenKreditoren(stichtag,
                                                offeneCache,
                                                PersKontenManager.GetKreditoren(conMand, konten));
        }

        /// <summary>
        /// Works out the last Skonto date for an item. A stored SkontoZiel after the OLE Automation
        /// zero date wins. Otherwise the date is Belegdatum plus the deepest Skonto level of the
        /// account, as long as the levels are filled from 1 without a gap. Returns false with
        /// DateTime.MinValue when neither rule gives a date.
        /// </summary>
        public static bool GetSkontierDatum<T>(T opos, PersKonto konto, out DateTime datum)
            where T : OPOSBeleg
        {
            // wir nutzen das original Skontoziel bzw. berechnen aus dem Beleg Datum die Skontofrist zurück
            if (opos.SkontoZiel > DateTime.FromOADate(0))
            {
                // The stored SkontoZiel is used as it is, without checking it against any
                // Stichtag; IsSkontierFaehig does that comparison.
                datum = opos.SkontoZiel;
                return true;
            }
            else if (opos.Belegdatum > DateTime.FromOADate(0))
            {
                // tageSkonto stays 0 when TageSkonto1 is 0, even if later levels have days, and
                // the method then returns false.
                var tageSkonto = 0;
                // Descends through the levels while each has days and takes the last filled one.
                // For example, TageSkonto1 = 10, TageSkonto2 = 30 and TageSkonto3 = 0 give 30
                // days, so the date becomes Belegdatum plus 30.
                if (konto.TageSkonto1 > 0)
                {
                    if (konto.TageSkonto2 > 0)
                    {
                        if (konto.TageSkonto3 > 0)
                        {
                            if (konto.TageSkonto4 > 0)
                            {
                                if (konto.TageSkonto5 > 0)
                                {
                                    tageSkonto = konto.TageSkonto5;
                                }
                                else
                                {
                                    tageSkonto = konto.TageSkonto4;
                                }
                            }
                            else
                            {
                                tageSkonto = konto.TageSkonto3;
                            }
                        }
                        else
                        {
                            tageSkonto = konto.TageSkonto2;
                        }
                    }
                    else
                    {
                        tageSkonto = konto.TageSkonto1;
                    }
                }

                // With a valid Belegdatum but no usable level, control falls through to the false
                // result below.
                if (tageSkonto > 0)
                {
                    datum = opos.Belegdatum.AddDays(tageSkonto);
                    return true;
                }
            }


            // datum is MinValue whenever the method returns false.
            datum = DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// Same as the full overload with onlyMaxBetrag false, so skonto is the percentage or
        /// maximum amount from GetSkonto, or the level percentage.
        /// </summary>
        public static bool GetSkontierDatum<T>(T opos, PersKonto konto, DateTime stichtag, out DateTime datum, out decimal skonto)
            where T : OPOSBeleg
        {
            return GetSkontierDatum(opos, konto, stichtag, false, out datum, out skonto);
        }

        /// <summary>
        /// Finds the first Skonto deadline on or after the Stichtag and the matching Skonto value.
        /// A stored SkontoZiel is tried first, then levels 1 to 5 in order. Unlike the short
        /// overload, a level with 0 days is just skipped, so later levels can still apply. When no
        /// deadline is left, datum holds the last deadline that has already passed, skonto is 0,
        /// and the result is false.
        /// </summary>
        public static bool GetSkontierDatum<T>(T opos, PersKonto konto, DateTime stichtag, bool onlyMaxBetrag, out DateTime datum, out decimal skonto)
            where T : OPOSBeleg
        {
            // lastSkontoDateOffen holds the most recent level deadline that is already earlier
            // than the Stichtag. It stays MinValue when no level has days.
            DateTime lastSkontoDateOffen = DateTime.MinValue;

            // wir nutzen das original Skontoziel bzw. berechnen aus dem Beleg Datum die Skontofrist zurück
            if (opos.SkontoZiel.Date > DateTime.FromOADate(0))
            {
                // A SkontoZiel earlier than the Stichtag is not final; the level deadlines below
                // can still give a later date.
                if (opos.SkontoZiel.Date >= stichtag)
                {
                    datum = opos.SkontoZiel.Date;
                    // With onlyMaxBetrag, skonto holds GetSkontoBetrag, which is SaldoEuro minus
                    // SkontoMaxBetragEuro. Without it, skonto holds GetSkonto's own value.
                    skonto = onlyMaxBetrag ? GetSkontoBetrag(konto, opos, onlyMaxBetrag) : GetSkonto(konto, opos, onlyMaxBetrag);
                    return true;
                }
            }



            // Level 1 applies when Belegdatum plus TageSkonto1 days is on or after the Stichtag.
            // For example, with a Belegdatum 12 days before the Stichtag, a 10-day level has
            // passed and a 14-day level still applies.
            if (konto.TageSkonto1 > 0)
            {
                if (opos.Belegdatum.Date.AddDays(konto.TageSkonto1).Date >= stichtag)
                {
                    datum = opos.Belegdatum.AddDays(konto.TageSkonto1);
                    // With onlyMaxBetrag, the level's date is replaced by SkontoZiel and skonto
                    // becomes the GetSkontoBetrag value. Otherwise, skonto is the level percentage
                    // of SaldoEuro, for example 1000 / 100 × 2 = 20.
                    if (onlyMaxBetrag)
                    {
                        skonto = GetSkontoBetrag(konto, opos, onlyMaxBetrag);
                        datum = opos.SkontoZiel;
                    }
                    else
                        skonto = opos.SaldoEuro / 100 * konto.ProzentSkonto1;
                    return true;
                }
                else
                {
                    // Remembers the passed deadline so that a false result can still report when
                    // Skonto ran out.
                    lastSkontoDateOffen = opos.Belegdatum.AddDays(konto.TageSkonto1);
                }
            }

            // Level 2 follows the same pattern, using TageSkonto2 and ProzentSkonto2. Example:
            // TageSkonto1 = 10 and TageSkonto2 = 30, with the Stichtag 20 days after Belegdatum:
            // level 1 has passed, so level 2 returns Belegdatum plus 30 and SaldoEuro / 100 ×
            // ProzentSkonto2.
            if (konto.TageSkonto2 > 0)
            {
                if (opos.Belegdatum.AddDays(konto.TageSkonto2).Date >= stichtag)
                {
                    datum = opos.Belegdatum.AddDays(konto.TageSkonto2);
                    if (onlyMaxBetrag)
                    {
                        skonto = GetSkontoBetrag(konto, opos, onlyMaxBetrag);
                        datum = opos.SkontoZiel;
                    }
                    else
                        skonto = opos.SaldoEuro / 100 * konto.ProzentSkonto2;
                    return true;
                }
                else
                {
                    lastSkontoDateOffen = opos.Belegdatum.AddDays(konto.TageSkonto2);
                }
            }

            // Level 3 repeats the rule with TageSkonto3 and ProzentSkonto3; the date test appears
            // twice, and only its outer form decides between the two branches.
            if (konto.TageSkonto3 > 0)
            {
                if (opos.Belegdatum.AddDays(konto.TageSkonto3).Date >= stichtag)
                {
                    if (opos.Belegdatum.AddDays(konto.TageSkonto3).Date >= stichtag)
                    {
                        datum = opos.Belegdatum.AddDays(konto.TageSkonto3);
                        if (onlyMaxBetrag)
                        {
                            skonto = GetSkontoBetrag(konto, opos, onlyMaxBetrag);
                            datum = opos.SkontoZiel;
                        }
                        else
                            skonto = opos.SaldoEuro / 100 * konto.ProzentSkonto3;
                        return true;
                    }
                }
                else
                {
                    lastSkontoDateOffen = opos.Belegdatum.AddDays(konto.TageSkonto3);
                }
            }

            if (konto.TageSkonto4 > 0)
            {
                if (opos.Belegdatum.AddDays(konto.TageSkonto4).Date >= stichtag)
                {
                    datum = opos.Belegdatum.AddDays(konto.TageSkonto4);
                    if (onlyMaxBetrag)
                    {
                        skonto = GetSkontoBetrag(konto, opos, onlyMaxBetrag);
                        datum = opos.SkontoZiel;
                    }
                    else
                        skonto = opos.SaldoEuro / 100 * konto.ProzentSkonto4;
                    return true;
                }
                else
                {
                    lastSkontoDateOffen = opos.Belegdatum.AddDays(konto.TageSkonto4);
                }
            }

            // Level 5 is the last one tried; if its deadline has also passed, execution continues
            // to the false result.
            if (konto.TageSkonto5 > 0)
            {
                if (opos.Belegdatum.AddDays(konto.TageSkonto5).Date >= stichtag)
                {
                    datum = opos.Belegdatum.AddDays(konto.TageSkonto5);
                    if (onlyMaxBetrag)
                    {
                        skonto = GetSkontoBetrag(konto, opos, onlyMaxBetrag);
                        datum = opos.SkontoZiel;
                    }
                    else
                        skonto = opos.SaldoEuro / 100 * konto.ProzentSkonto5;
                    return true;
                }
                else
                {
                    lastSkontoDateOffen = opos.Belegdatum.AddDays(konto.TageSkonto5);
                }
            }

            // Returned as false, with the latest passed deadline in datum, or MinValue when no
            // level has days.
            datum = lastSkontoDateOffen;
            skonto = default(decimal);

            return false;
        }

        /// <summary>
        /// True when the short GetSkontierDatum finds a date and that date is on or after the
        /// Stichtag. The comparison keeps the time part, so a SkontoZiel stored with a time of day
        /// counts as later than a midnight Stichtag.
        /// </summary>
        public static bool IsSkontierFaehig<T>(T opos, PersKonto konto, DateTime stichtag) where T : OPOSBeleg
        {
            DateTime datum;
            // The && operator short-circuits, so datum is compared only when a date was actually
            // found.
            return GetSkontierDatum(opos, konto, out datum) && datum >= stichtag;
        }

        /// <summary>
        /// Pairs every PersKonto with the cached open items of the same account number, and keeps
        /// the ones that are still Skonto-eligible on the Stichtag. For each account, all cached
        /// items are scanned, so the cost grows with accounts times items.
        /// </summary>
        private static OPOSBelegCollection<OPOSBelegSkonto> GetSkontoDebitorenKreditoren(DateTime stichtag, OPOSBelegCollection<OPOSBeleg> offeneCache, PersKonten konten)
        {
            var skontoItems = new OPOSBelegCollection<OPOSBelegSkonto>();
            // Accounts whose numbers have no open items produce nothing; open items whose accounts
            // are missing from konten are never visited.
            foreach (PersKonto konto in konten)
            {
                foreach (OPOSBeleg opos in offeneCache)
                {
                    if (opos.Kontonummer == konto.Nummer)
                    {
                        if (IsSkontierFaehig(opos, konto, stichtag))
                        {
                            OPOSBelegSkonto oposSkonto;
                            // When the pair is already in the result, the Skonto value and both
                            // amounts are added to the existing item; otherwise a new item is
                            // created.
                            if (skontoItems.TryGetBeleg(konto.Nummer, opos.Belegnummer, out oposSkonto))
                            {
                                oposSkonto.SkontoBetragEuro += OPOSManager.GetSkontoBetrag(konto, opos, false);
                                oposSkonto.BetragEuroHaben += opos.BetragEuroHaben;
                                oposSkonto.BetragEuroSoll += opos.BetragEuroSoll;
                            }
                            else
                            {
                                var item = OPOSBelegSkonto.CastToSkontoBeleg(opos);
                                // SkontoBetragEuro receives GetSkontoBetrag with onlyMaxBetrag
                                // false, which is SaldoEuro minus the value from GetSkonto.
                                item.SkontoBetragEuro = OPOSManager.GetSkontoBetrag(konto, opos, false);
                                skontoItems.Add(item);
                            }
                        }
                    }
                }
            }

            return skontoItems;
        }
        #endregion

        #region Skonto Berechnung
        /// <summary>
        /// Liefert den MaximalSkonto bzw den prozentualen Skonto wenn kein MaxSkonto vorgegeben ist.
        /// </summary>
        [Obsolete("Bitte Überladung mit onlyMaxBetrag verwenden")]
        public static decimal GetSkonto<T>(PersKonto konto, T opos) where T : OPOSBeleg
        {
            // Forwards with onlyMaxBetrag false, so the percentage rule applies whenever no
            // maximum amount is stored.
            return GetSkonto(konto, opos, false);
        }
        /// <summary>
        /// Returns SkontoMaxBetragEuro when it is set or when onlyMaxBetrag is requested, even if
        /// it is zero. Otherwise it returns SaldoEuro times the percentage of the deepest level
        /// that has both days and a percentage, counting from level 1 without a gap.
        /// </summary>
        public static decimal GetSkonto<T>(PersKonto konto, T opos, bool onlyMaxBetrag) where T : OPOSBeleg
        {
            // With onlyMaxBetrag true and no stored maximum, the result is 0.
            if (opos.SkontoMaxBetragEuro != decimal.Zero || onlyMaxBetrag)
            {
                return opos.SkontoMaxBetragEuro;
            }


            decimal prozent = 0;
            // A level counts only if both its days and its percentage are positive. For example,
            // levels 1 and 2 with 3 % and 2 %, and level 3 with 0 %, give 2 %; if level 1 lacks
            // either value, the percentage is 0.
            if (konto.TageSkonto1 > 0 && konto.ProzentSkonto1 > decimal.Zero)
            {
                if (konto.TageSkonto2 > 0 && konto.ProzentSkonto2 > decimal.Zero)
                {
                    if (konto.TageSkonto3 > 0 && konto.ProzentSkonto3 > decimal.Zero)
                    {
                        if (konto.TageSkonto4 > 0 && konto.ProzentSkonto4 > decimal.Zero)
                        {
                            if (konto.TageSkonto5 > 0 && konto.ProzentSkonto5 > decimal.Zero)
                            {
                                prozent = konto.ProzentSkonto5;
                            }
                            else
                            {
                                prozent = konto.ProzentSkonto4;
                            }
                        }
                        else
                        {
                            prozent = konto.ProzentSkonto3;
                        }
                    }
                    else
                    {
                        prozent = konto.ProzentSkonto2;
                    }
                }
                else
                {
                    prozent = konto.ProzentSkonto1;
                }
            }
            else
            {
                prozent = 0;
            }
            // Example: SaldoEuro 1000 and 2 % give 1000 × 0.02 = 20. A negative SaldoEuro gives a
            // negative value.
            return opos.SaldoEuro * (prozent / 100);
        }
        /// <summary>
        /// Gibt den Betrag zurück der bezahlt werden muß, abzüglich Skonto
        /// </summary>
        [Obsolete("Bitte Überladung mit onlyMaxBetrag verwenden")]
        public static decimal GetSkontoBetrag<T>(PersKonto konto, T opos) where T : OPOSBeleg
        {
            return GetSkontoBetrag(konto, opos, false);
        }
        /// <summary>
        /// Returns the amount still to pay after Skonto: SaldoEuro minus GetSkonto. For example,
        /// 1000 minus a 20 Skonto gives 980, and with a stored maximum of 30 it gives 970.
        /// </summary>
        public static decimal GetSkontoBetrag<T>(PersKonto konto, T opos, bool onlyMaxBetrag) where T : OPOSBeleg
        {
            return opos.SaldoEuro - GetSkonto(konto, opos, onlyMaxBetrag);
        }
        #endregion

        #region Verbuchungen
        #region Erfassungen
        /// <summary>
        /// Holt die Erfassungen für den Beleg und Konto
        /// </summary>
        public static List<T> GetErfassungen<T>(string vallaliaLw, uint mandant, ulong kontoNummer, string belegNummer) where T : OPOSErfassung, new()
        {
            // Opens a mandant connection, loads the bookings for the single pair and disposes the
            // connection afterwards.
            using (var con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
            {
                return GetErfassungen<T>(vallaliaLw, con, kontoNummer, belegNummer);
            }
        }
        /// <summary>
        /// Holt die Erfassungen für den Beleg und Konto
        /// </summary>
        public static List<T> GetErfassungen<T>(string vallaliaLw, VallaliaDbConnection con, ulong kontoNummer, string belegNummer) where T : OPOSErfassung, new()
        {
            // Passes null for the periods, so the dictionary overload loads them from the database
            // only if there is at least one row.
            return GetErfassungen<T>(vallaliaLw, con, kontoNummer, belegNummer, null);
        }
        /// <summary>
        /// Holt die Erfassungen für den Beleg und Konto
        /// </summary>
        public static List<T> GetErfassungen<T>(string vallaliaLw, VallaliaDbConnection con, ulong kontoNummer, string belegNummer, Zeitraeume zeitraeume) where T : OPOSErfassung, new()
        {
            // Wraps the single pair in the dictionary form and then picks that pair's list out of
            // the nested result.
            var kontoBelegeDict = new Dictionary<ulong, List<string>>() { { kontoNummer, new List<string>() { belegNummer } } };
            var dict = GetErfassungen<T>(vallaliaLw, con, kontoBelegeDict, zeitraeume);
            // The lookup uses belegNummer exactly as passed, while the result keys come from the
            // database. A different letter case therefore ends up in the empty-list branch.
            if (dict.ContainsKey(kontoNummer) && dict[kontoNummer].ContainsKey(belegNummer))
            {
                return dict[kontoNummer][belegNummer];
            }
            return new List<T>();
        }
        /// <summary>
        /// Holt die Erfassungen für die Konten und Belege
        /// </summary>
        public static Dictionary<ulong, Dictionary<string, List<T>>> GetErfassungen<T>(string vallaliaLw, VallaliaDbConnection con, Dictionary<ulong, List<string>> kontenBelege, Zeitraeume zeitraeume) where T : OPOSErfassung, new()
        {
            // Returns account → Beleg number → list of T, one T per booking (Erfassung) that
            // touches the pair. Each T gets its booking records attached. The rows are also
            // grouped by booking type and period so that the records can be fetched in one call
            // per group.
            var retDict = new Dictionary<ulong, Dictionary<string, List<T>>>();
            // erfassungsTyp groups the same T instances by booking type and then by
            // Zeitraumsnummer; the second phase fills Erfassungen through this grouping.
            var erfassungsTyp = new Dictionary<ErfassungsBuchungsart, Dictionary<uint, List<T>>>();

            // belegFeld is the SQL expression for the Beleg column, lowered on OLEDB and
            // PostgreSQL to match the lowercased values below.
            var belegFeld = "Belegnummer";
            // Document numbers are lowercased below. On OLEDB and PostgreSQL the column is
            // lowercased too, so the comparison does not depend on case there.
            if (con.ServerType == ServerTypes.Access || con.ServerType == ServerTypes.PostgreSQL)
            {
                belegFeld = "LOWER(Belegnummer)";
            }

            // kontenBelege needs at least one account. With none, the string is empty, and
            // removing three characters from it throws ArgumentOutOfRangeException.
            var filterOffenerPosten = string.Empty;
            foreach (var kontoNr in kontenBelege.Keys)
            {
                var belege = new List<string>();
                foreach (var belegNr in kontenBelege[kontoNr])
                {
                    belege.Add(belegNr.ToLower());
                }
                // Each account adds a clause such as "(Kontonummer=4711 AND Belegnummer
                // IN('re1','re2')) OR", with the values formatted by JoinCollection. The last "
                // OR" is removed afterwards.
                filterOffenerPosten += "(Kontonummer=" + kontoNr.ToString() + " AND " + belegFeld + " IN(" + VallaliaDbUtils.JoinCollection(belege, con.ServerType) + ")) OR";
            }
            // Removes the trailing three characters " OR" left by the last clause.
            filterOffenerPosten = filterOffenerPosten.Remove(filterOffenerPosten.Length - 3);

            // The grouping adds Erfassungsnummer, Quelle and Zeitraumsnummer, so each result row
            // is one booking within a pair. Its sums and dates fill the T through FromReaderOPOS.
            using (var reader = con.ExecuteReader("SELECT DISTINCT " + sqlColumnsSumOPOS + ", Erfassungsnummer, Quelle, Zeitraumsnummer FROM OffenePosten WHERE " + filterOffenerPosten + " GROUP BY Kontonummer, Belegnummer, Erfassungsnummer, Quelle, Zeitraumsnummer ORDER BY Kontonummer, Belegnummer, Erfassungsnummer"))
            {
                while (reader.Read())
                {

                    var ret = new T();
                    // FromReaderOPOS only reads indexes 0–9; the three extra columns are read by
                    // name below.
                    FromReaderOPOS(reader, ret);

                    ret.Erfassungsnummer = VallaliaSQLValues.GetUInt(reader, "Erfassungsnummer");
                    // Quelle is read as an int and narrowed to a byte before being cast to the
                    // enum.
                    ret.Quelle = (ErfassungsQuellen)((byte)VallaliaSQLValues.GetInt(reader, "Quelle"));
                    ret.Zeitraumsnummer = VallaliaSQLValues.GetUInt(reader, "Zeitraumsnummer");

                    // Sources that the switch does not list keep the default booking type, Fibu.
                    var erfTyp = ErfassungsBuchungsart.Fibu;

                    switch (ret.Quelle)
                    {
                        case ErfassungsQuellen.Erfassungen:
                            erfTyp = ErfassungsBuchungsart.Fibu;
                            break;
                        case ErfassungsQuellen.ErfassungenBilanz:
                            erfTyp = ErfassungsBuchungsart.BilanzUmbuchung;
                            break;
                        case ErfassungsQuellen.ErfassungenBilanzJVZ:
                            erfTyp = ErfassungsBuchungsart.BilanzJVZ;
                            break;
                        case ErfassungsQuellen.ErfassungenBilanzST:
                            erfTyp = ErfassungsBuchungsart.BilanzUmbuchSteuer;
                            break;
                    }

                    // The periods are loaded once, on the first row, and only when the caller
                    // passed none. With no rows, the database is never asked.
                    if (zeitraeume == null)
                    {
                        zeitraeume = ZeitraumManager.GetZeitraeume(con);
                    }

                    // Builds the type → period → list index that the record lookup below iterates
                    // over.
                    if (!erfassungsTyp.ContainsKey(erfTyp))
                    {
                        erfassungsTyp.Add(erfTyp, new Dictionary<uint, List<T>>());
                    }
                    if (!erfassungsTyp[erfTyp].ContainsKey(ret.Zeitraumsnummer))
                    {
                        erfassungsTyp[erfTyp].Add(ret.Zeitraumsnummer, new List<T>());
                    }
                    erfassungsTyp[erfTyp][ret.Zeitraumsnummer].Add(ret);




                    // The result map is keyed by the account and Beleg values as stored in the
                    // database, not by the caller's spelling.
                    Dictionary<string, List<T>> dictKonto;
                    if (!retDict.TryGetValue(ret.Kontonummer, out dictKonto))
                    {
                        dictKonto = new Dictionary<string, List<T>>();
                        retDict.Add(ret.Kontonummer, dictKonto);
                    }
                    List<T> dictList;
                    if (!dictKonto.TryGetValue(ret.Belegnummer, out dictList))
                    {
                        dictList = new List<T>();
                        dictKonto.Add(ret.Belegnummer, dictList);
                    }
                    dictList.Add(ret);

                }
            }

            // One call to GetErfassung per booking type and period, each covering every account
            // and booking number seen for that group.
            foreach (ErfassungsBuchungsart art in erfassungsTyp.Keys)
            {
                foreach (uint zeitraum in erfassungsTyp[art].Keys)
                {

                    // Accounts and booking numbers are collected without repeats, using
                    // List.Contains.
                    var kontoNummern = new List<ulong>();
                    var erfNummern = new List<uint>();
                    foreach (var erfassung in erfassungsTyp[art][zeitraum])
                    {
                        if (!kontoNummern.Contains(erfassung.Kontonummer))
                            kontoNummern.Add(erfassung.Kontonummer);
                        if (!erfNummern.Contains(erfassung.Erfassungsnummer))
                            erfNummern.Add(erfassung.Erfassungsnummer);
                    }


                    // The result is keyed by account, then booking number, then record type.
                    var erfassungen = GetErfassung(con, zeitraeume, kontoNummern, erfNummern, zeitraum, art);
                    foreach (var erfassung in erfassungsTyp[art][zeitraum])
                    {
                        // Bookings that were not found get an empty dictionary, so Erfassungen is
                        // never null after this method.
                        if (erfassungen.ContainsKey(erfassung.Kontonummer) && erfassungen[erfassung.Kontonummer].ContainsKey(erfassung.Erfassungsnummer))
                        {
                            erfassung.Erfassungen = erfassungen[erfassung.Kontonummer][erfassung.Erfassungsnummer];
                        }
                        else
                        {
                            erfassung.Erfassungen = new Dictionary<VallaliaErfType, IErfassung>();
                        }
                    }
                }
            }

            return retDict;
        }
        /// <summary>
        /// Loads the booking records of one period and one booking type for the given accounts and
        /// numbers, and returns account → booking number → record type → IErfassung. If the period
        /// number does not resolve to a Zeitraum, the result is empty.
        /// </summary>
        private static Dictionary<ulong, Dictionary<uint, Dictionary<VallaliaErfType, IErfassung>>> GetErfassung(VallaliaDbConnection con, Zeitraeume zeitraeume, IEnumerable<ulong> kontoNummern, IEnumerable<uint> erfassungsNummern, uint zeitraumsNummer, ErfassungsBuchungsart buchungsArt)
        {
            var retDict = new Dictionary<ulong, Dictionary<uint, Dictionary<VallaliaErfType, IErfassung>>>();
            Zeitraum zeitraum;
            // The period's Beginn and Ende bound the date range passed to ErfassungsManager.
            if ((zeitraum = zeitraeume[zeitraumsNummer]) != null)
            {
                var kontoNrFilter = new List<ulong>(kontoNummern);
                var erfNrFilter = new List<ulong>();
                foreach (var erfNr in erfassungsNummern)
                {
                    erfNrFilter.Add(erfNr);
                }
                // The booking numbers are widened to ulong to build the number filter. The booking
                // type is passed as its uint value, together with the mandant's Vorgangsnummer
                // from the connection.
                var erfDict = ErfassungsManager.GetErfassungen(con, con.MandantVorgangsNummer, kontoNrFilter, zeitraum.Beginn, zeitraum.Ende, false, (uint)buchungsArt, erfNrFilter);
                foreach (var kontoNummer in erfDict.Keys)
                {
                    // Accounts and numbers that ErfassungsManager returns but that were not
                    // requested are dropped here.
                    if (kontoNrFilter.Contains(kontoNummer))
                    {
                        Dictionary<uint, Dictionary<VallaliaErfType, IErfassung>> dictKontoNr;
                        if (!retDict.TryGetValue(kontoNummer, out dictKontoNr))
                        {
                            dictKontoNr = new Dictionary<uint, Dictionary<VallaliaErfType, IErfassung>>();
                            retDict.Add(kontoNummer, dictKontoNr);
                        }
                        foreach (IErfassung item in erfDict[kontoNummer])
                        {
                            // erfNrFilter is a List, so every check is a linear search.
                            if (erfNrFilter.Contains(item.Nummer))
                            {
                                Dictionary<VallaliaErfType, IErfassung> dictErfNr;
                                if (!dictKontoNr.TryGetValue(item.Nummer, out dictErfNr))
                                {
                                    dictErfNr = new Dictionary<VallaliaErfType, IErfassung>();
                                    dictKontoNr.Add(item.Nummer, dictErfNr);
                                }
                                // Dictionary.Add throws if two records of the same Art share one
                                // booking number within an account.
                                dictErfNr.Add(item.Art, item);
                            }
                        }
                    }
                }
            }
            return retDict;
        }
        #endregion
        #region Erfassung Korrekturen
        /// <summary>
        /// Lädt die Erfassungskorrektur aus dem angegebenen Zeitraum
        /// </summary>
        public static List<T> GetErfassungenKorrekturen<T>(string vallaliaLw, uint mandant, long nummer, uint zeitraumsNummer, ErfassungsBuchungsart buchungsart) where T : ErfassungKorrektur, new()
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
            {
                return GetErfassungenKorrekturen<T>(conMand, nummer, zeitraumsNummer, buchungsart);
            }
        }
        /// <summary>
        /// Lädt die Erfassungskorrektur aus dem angegebenen Zeitraum
        /// </summary>
        public static List<T> GetErfassungenKorrekturen<T>(VallaliaDbConnection con, long nummer, uint zeitraumsNummer, ErfassungsBuchungsart buchungsart) where T : ErfassungKorrektur, new()
        {
            // Returns every correction row that matches the booking type, period and number; the
            // values are formatted into the SQL text.
            var retVal = new List<T>();
            // buchungsart is written as its byte value.
            using (var reader = VallaliaDataConnector.ExecuteReader(con, "SELECT Nummer, ErfassungsText, Kommentar, Zaehler FROM ErfassungenKorrektur WHERE Buchungsart=" + ((byte)buchungsart).ToString() + " AND Zeitraum=" + zeitraumsNummer.ToString() + " AND Nummer=" + nummer.ToString()))
            {
                while (reader.Read())
                {
                    var item = new T();
                    item.Nummer = VallaliaSQLValues.GetLong(reader, 0);
                    item.Erfassungstext = VallaliaSQLValues.GetString(reader, 1);
                    item.Kommentar = VallaliaSQLValues.GetString(reader, 2);
                    item.Zaehler = VallaliaSQLValues.GetInt(reader, 3);
                    retVal.Add(item);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Lädt die Erfassungskorrekturen aus dem angegebenen Zeitraum
        /// </summary>
        public static Dictionary<long, List<T>> GetErfassungenKorrekturen<T>(string vallaliaLw, uint mandant, IEnumerable<long> nummer, uint zeitraumsNummer, ErfassungsBuchungsart buchungsart) where T : ErfassungKorrektur, new()
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
            {
                return GetErfassungenKorrekturen<T>(conMand, nummer, zeitraumsNummer, buchungsart);
            }
        }
        /// <summary>
        /// Lädt Erfassungskorrekturen aus dem angegebenen Zeitraum
        /// </summary>
        public static Dictionary<long, List<T>> GetErfassungenKorrekturen<T>(VallaliaDbConnection con, IEnumerable<long> nummer, uint zeitraumsNummer, ErfassungsBuchungsart buchungsart) where T : ErfassungKorrektur, new()
        {
            // Same batching as GetOpos, applied to correction numbers: the result maps each number
            // to its correction rows for the given booking type and period.
            var retDict = new Dictionary<long, List<T>>();
            var nummern = new List<long>(nummer);

            // An empty number list returns right away; otherwise the range branch below would read
            // min.Value while it is null.
            if (nummern.Count == 0)
            {
                return retDict;
            }

            var filterDict = new Dictionary<long, object>(nummern.Count);
            long? min = null;
            long? max = null;
            foreach (long konto in nummern)
            {
                if (!filterDict.ContainsKey(konto))
                    filterDict.Add(konto, null);
                if (!min.HasValue || konto < min.Value)
                    min = konto;
                if (!max.HasValue || konto > max.Value)
                    max = konto;
            }

            // From 1 to 9999 numbers, batches of 1000 go into IN lists; with 10000 or more, the
            // rows between min and max are read and filtered through filterDict.
            bool inConsts = nummern.Count > 0 && nummern.Count < 10000;

            do
            {
                var konstenRange = new List<long>();
                if (inConsts && nummern.Count > 0)
                {
                    var selCount = Math.Min(1000, nummern.Count);
                    konstenRange = nummern.GetRange(0, selCount);
                    nummern.RemoveRange(0, selCount);
                }


                var sql = string.Empty;
                // Both SQL forms share the booking type and period condition and differ only in
                // how Nummer is restricted.
                if (inConsts)
                {
                    sql = "SELECT Nummer, ErfassungsText, Kommentar, Zaehler FROM ErfassungenKorrektur WHERE Buchungsart=" + ((byte)buchungsart).ToString() + " AND Zeitraum=" + zeitraumsNummer.ToString()
                        + " AND Nummer IN(" + VallaliaDbUtils.JoinCollection(konstenRange, con.ServerType) + ")";
                }
                else
                {
                    sql = "SELECT Nummer, ErfassungsText, Kommentar, Zaehler FROM ErfassungenKorrektur WHERE Buchungsart=" + ((byte)buchungsart).ToString() + " AND Zeitraum=" + zeitraumsNummer.ToString()
                        + " AND Nummer >= " + min.Value.ToString() + " AND Nummer <= " + max.Value.ToString();
                }

                using (var reader = VallaliaDataConnector.ExecuteReader(con, sql))
                {
                    while (reader.Read())
                    {
                        var item = new T();
                        item.Nummer = VallaliaSQLValues.GetLong(reader, 0);
                        // Only Nummer is read before the filter check; the other columns are read
                        // only for rows that are kept.
                        if (filterDict.Count <= 0 || filterDict.ContainsKey(item.Nummer))
                        {
                            item.Erfassungstext = VallaliaSQLValues.GetString(reader, 1);
                            item.Kommentar = VallaliaSQLValues.GetString(reader, 2);
                            item.Zaehler = VallaliaSQLValues.GetInt(reader, 3);

                            if (!retDict.ContainsKey(item.Nummer))
                            {
                                retDict.Add(item.Nummer, new List<T>());
                            }
                            retDict[item.Nummer].Add(item);
                        }
                    }
                }
            } while (inConsts && nummern.Count > 0);

            return retDict;
        }
        #endregion
        #endregion

        #region Erfassungen Info
        /// <summary>
        /// Holt die Erfassungsinformationen für die Offenen
        /// </summary>
        public static Dictionary<ulong, KontoBelegErfassungsInfo> GetOposKontoErfassungsInfo(VallaliaDbConnection con, OPOSCollection opose)
        {
            // Collects, for each account in the given items, the bookings behind each of its Beleg
            // numbers (booking number, period and source), then marks attachments and tax keys on
            // them. The result has one KontoBelegErfassungsInfo per account, including accounts
            // for which no booking was found.
            var retDict = new Dictionary<ulong, KontoBelegErfassungsInfo>();
            var dictKontoBelege = new Dictionary<ulong, Dictionary<string, object>>();
            var zeitraumKeys = new List<ErfassungZeitraum>();
            var kontoNummern = new List<long>();
            // GetOPOSByKonto groups the items by account. kontoNummern keeps the accounts in that
            // order for the queries and for LoadAnhangInfo.
            foreach (var item in opose.GetOPOSByKonto())
            {
                kontoNummern.Add((long)item.Key);
                if (!retDict.ContainsKey(item.Key))
                    retDict.Add(item.Key, new KontoBelegErfassungsInfo());

                var dictBeleg = new Dictionary<string, object>();
                dictKontoBelege.Add(item.Key, dictBeleg);
                foreach (var beleg in item.Value)
                {
                    // Concatenating "" turns a null Beleg number into an empty string, so the key
                    // is never null. This dictionary compares case-sensitively.
                    var belegnr = beleg.Belegnummer + "";
                    if (!dictBeleg.ContainsKey(belegnr))
                        dictBeleg.Add(belegnr, null);
                }
            }

            if (kontoNummern.Count == 0)
            {
                return retDict;
            }

            // The filter list is a copy, because batching empties it while kontoNummern is needed
            // again later for LoadAnhangInfo.
            var kontoNummernFilter = new List<long>(kontoNummern);
            var filterDict = new Dictionary<long, object>(kontoNummernFilter.Count);
            long? min = long.MaxValue;
            long? max = 0;
            foreach (long konto in kontoNummernFilter)
            {
                if (!filterDict.ContainsKey(konto))
                    filterDict.Add(konto, null);
                if (!min.HasValue || konto < min.Value)
                    min = konto;
                if (!max.HasValue || konto > max.Value)
                    max = konto;
            }

            // From 1 to 9999 accounts, batches of 1000 go into IN lists; from 10000 on, the range
            // min–max is read and filterDict removes the other accounts.
            bool inConsts = kontoNummernFilter.Count > 0 && kontoNummernFilter.Count < 10000;

            do
            {
                var range = new List<long>();
                if (inConsts && kontoNummernFilter.Count > 0)
                {
                    var selCount = Math.Min(1000, kontoNummernFilter.Count);
                    range = kontoNummernFilter.GetRange(0, selCount);
                    kontoNummernFilter.RemoveRange(0, selCount);
                }


                var sql = string.Empty;

                if (inConsts)
                {
                    // These are raw rows, not grouped, so one booking can appear in several rows;
                    // the duplicate check below keeps one entry per booking number.
                    sql = "Select Kontonummer, Belegnummer, Erfassungsnummer, Zeitraumsnummer, Quelle from OffenePosten where Kontonummer in (" + VallaliaDbUtils.JoinCollection(range, con.ServerType) + ")";
                }
                else
                {
                    sql = "Select Kontonummer, Belegnummer, Erfassungsnummer, Zeitraumsnummer, Quelle from OffenePosten where Kontonummer >= " + min.Value.ToString() + " AND Kontonummer <= " + max.Value.ToString();
                }

                using (var reader = VallaliaDataConnector.ExecuteReader(con, sql))
                {
                    while (reader.Read())
                    {
                        var konto = VallaliaSQLValues.GetLong(reader, 0);
                        // Negative account or booking numbers are clamped to 0 before being
                        // converted to ulong.
                        ulong kontoNr = (ulong)(konto < 0 ? 0 : konto);
                        if (filterDict.Count <= 0 || filterDict.ContainsKey((long)kontoNr))
                        {
                            var belegNr = VallaliaSQLValues.GetString(reader, 1);
                            konto = VallaliaSQLValues.GetLong(reader, 2);
                            ulong erfNr = (ulong)(konto < 0 ? 0 : konto);
                            int zeitraumsNr = VallaliaSQLValues.GetInt(reader, 3);
                            int quelle = VallaliaSQLValues.GetInt(reader, 4);
                            // A row is recorded only if its account and Beleg both come from the
                            // given items.
                            if (retDict.ContainsKey(kontoNr))
                            {
                                if (dictKontoBelege.ContainsKey(kontoNr) && dictKontoBelege[kontoNr].ContainsKey(belegNr))
                                {
                                    var kontoBelegErfInfo = retDict[kontoNr];
                                    kontoBelegErfInfo.KontoNummer = kontoNr;
                                    // The first booking of a Beleg creates its list. Later
                                    // bookings are appended unless that booking number is already
                                    // present, even if the period or source differs.
                                    if (!kontoBelegErfInfo.BelegNrErfNummern.ContainsKey(belegNr))
                                    {
                                        zeitraumKeys = new List<ErfassungZeitraum>() { new ErfassungZeitraum(erfNr, zeitraumsNr, quelle) };
                                        kontoBelegErfInfo.AddBeleNrErfNummer(belegNr, zeitraumKeys);
                                    }
                                    else
                                    if (!kontoBelegErfInfo.BelegNrErfNummern[belegNr].Exists(s => s.ErfassungsNr == erfNr))
                                        kontoBelegErfInfo.BelegNrErfNummern[belegNr].Add(new ErfassungZeitraum(erfNr, zeitraumsNr, quelle));
                                }
                            }
                        }
                    }
                }
            } while (inConsts && kontoNummernFilter.Count > 0);

            // Runs only when there are accounts; LoadAnhangInfo has to run on the complete booking
            // lists, and LoadErfassungInfo then adds the tax keys.
            if (kontoNummern.Count > 0)
            {
                LoadAnhangInfo(con, retDict, kontoNummern);
                LoadErfassungInfo(con, retDict);
            }

            return retDict;
        }
        /// <summary>
        /// Sets Sts on each ErfassungZeitraum from the Steuerschlüssel of its booking, reading one
        /// table per period. Every entry with the same period and booking number gets the same
        /// value.
        /// </summary>
        private static void LoadErfassungInfo(VallaliaDbConnection con, Dictionary<ulong, KontoBelegErfassungsInfo> retDict)
        {
            // Groups the entries as period → booking number → entries, because one booking number
            // can belong to several Belege or accounts.
            var dictZeitraeume = new Dictionary<int, Dictionary<ulong, List<ErfassungZeitraum>>>();
            foreach (var item in retDict)
                foreach (var belegNr in item.Value.BelegNrErfNummern)
                {
                    foreach (var erf in belegNr.Value)
                    {
                        Dictionary<ulong, List<ErfassungZeitraum>> dictErfNummer;
                        if (!dictZeitraeume.TryGetValue(erf.ZeitraumNr, out dictErfNummer))
                        {
                            dictErfNummer = new Dictionary<ulong, List<ErfassungZeitraum>>();
                            dictZeitraeume.Add(erf.ZeitraumNr, dictErfNummer);
                        }
                        List<ErfassungZeitraum> lhtErf;
                        if (!dictErfNummer.TryGetValue(erf.ErfassungsNr, out lhtErf))
                        {
                            lhtErf = new List<ErfassungZeitraum>();
                            dictErfNummer.Add(erf.ErfassungsNr, lhtErf);
                        }
                        lhtErf.Add(erf);
                    }
                }

            // With no bookings at all, no table is queried.
            if (dictZeitraeume.Count == 0)
                return;

            foreach (var zeitraumNr in dictZeitraeume.Keys)
            {
                var dictErf = dictZeitraeume[zeitraumNr];
                var erfNrch = new List<ulong>(dictErf.Keys);

                var filterDict = new Dictionary<ulong, object>(erfNrch.Count);
                foreach (ulong erfItem in erfNrch)
                {
                    if (!filterDict.ContainsKey(erfItem))
                        filterDict.Add(erfItem, null);
                }

                // Batching works as before: up to 9999 booking numbers go into IN lists of 1000;
                // beyond that, the whole period table is read and filterDict drops the unknown
                // numbers.
                bool inConsts = erfNrch.Count > 0 && erfNrch.Count < 10000;

                do
                {
                    var erfNrList = new List<ulong>();
                    if (inConsts && erfNrch.Count > 0)
                    {
                        var selCount = Math.Min(1000, erfNrch.Count);
                        erfNrList = erfNrch.GetRange(0, selCount);
                        erfNrch.RemoveRange(0, selCount);
                    }

                    // Period 0 and negative periods are skipped, so their entries keep the Sts
                    // value they had; the batching loop still removes their numbers.
                    if (zeitraumNr > 0)
                    {
                        // The table name carries the period number padded to four digits, for
                        // example period 7 reads Erfassungen0007.
                        var zeitraum = "Erfassungen" + zeitraumNr.ToString("0000");

                        var sql = string.Empty;


                        if (inConsts)
                        {
                            // Only the requested booking numbers of this batch are loaded from the
                            // period table.
                            sql = "Select Konto,Gegenkonto,Erfassungsnummer,Steuerschlüssel from " + zeitraum + " where Erfassungsnummer in (" + VallaliaDbUtils.JoinCollection(erfNrList, con.ServerType) + ")";
                        }
                        else
                        {
                            // With 10000 or more numbers, the whole period table is read without a
                            // filter.
                            sql = "Select Konto,Gegenkonto,Erfassungsnummer,Steuerschlüssel from " + zeitraum;
                        }

                        using (var reader = VallaliaDataConnector.ExecuteReader(con, sql))
                        {
                            while (reader.Read())
                            {
                                var kto = VallaliaSQLValues.GetULong(reader, 0);
                                var kontn = VallaliaSQLValues.GetULong(reader, 1);

                                var erfNr = VallaliaSQLValues.GetULong(reader, 2);
                                int sts = VallaliaSQLValues.GetInt(reader, 3);

                                if (filterDict.Count <= 0 || filterDict.ContainsKey(erfNr))
                                {
                                    List<ErfassungZeitraum> zeitraumInfo;
                                    // dictErf only holds numbers for this period, so a number that
                                    // passes filterDict also resolves here.
                                    if (dictErf.TryGetValue(erfNr, out zeitraumInfo))
                                    {

                                        foreach (var zInfo in zeitraumInfo)
                                        {
                                            zInfo.Sts = sts;
                                        }
                                    }
                                }
                            }
                        }
                    }
                } while (inConsts && erfNrch.Count > 0);
            }

        }
        /// <summary>
        /// Sets HasAnhang on bookings that have a row in the Anlagen table for the same account,
        /// period and booking number. A match can come through the Anlagen Kontonummer or through
        /// its Gegenkonto.
        /// </summary>
        private static void LoadAnhangInfo(VallaliaDbConnection con, Dictionary<ulong, KontoBelegErfassungsInfo> dict, List<long> ktn)
        {
            // The index is keyed by (account, period) and then booking number. When a booking
            // number appears twice, only the first entry is kept, so only that entry can be
            // flagged.
            var filterZeitraum = new Dictionary<Tuple<ulong, int>, Dictionary<ulong, ErfassungZeitraum>>();
            foreach (var kto in dict.Keys)
            {
                foreach (var item in dict[kto].BelegNrErfNummern.Values.SelectMany(x => x))
                {
                    Dictionary<ulong, ErfassungZeitraum> dictErf;
                    if (!filterZeitraum.TryGetValue(new Tuple<ulong, int>(kto, item.ZeitraumNr), out dictErf))
                    {
                        filterZeitraum.Add(new Tuple<ulong, int>(kto, item.ZeitraumNr), dictErf = new Dictionary<ulong, ErfassungZeitraum>());
                    }
                    // Later entries with an existing booking number are not indexed.
                    if (!dictErf.ContainsKey(item.ErfassungsNr))
                        dictErf.Add(item.ErfassungsNr, item);
                }
            }

            var kontenNummernFilter = new List<long>(ktn);

            var filterDict = new Dictionary<long, object>(kontenNummernFilter.Count);
            long? min = null;
            long? max = null;
            foreach (var konto in kontenNummernFilter)
            {
                if (!filterDict.ContainsKey(konto))
                    filterDict.Add(konto, null);
                if (!min.HasValue || konto < min.Value)
                    min = konto;
                if (!max.HasValue || konto > max.Value)
                    max = konto;
            }

            // Batching as elsewhere: from 1 to 9999 accounts as IN lists of 1000, otherwise
            // min–max ranges on both Kontonummer and Gegenkonto.
            bool inConsts = kontenNummernFilter.Count > 0 && kontenNummernFilter.Count < 10000;

            do
            {
                var kontonummmernRange = new List<long>();
                if (inConsts && kontenNummernFilter.Count > 0)
                {
                    var selCount = Math.Min(1000, kontenNummernFilter.Count);
                    kontonummmernRange = kontenNummernFilter.GetRange(0, selCount);
                    kontenNummernFilter.RemoveRange(0, selCount);
                }

                var sql = string.Empty;

                if (inConsts)
                {
                    // The same batch is sent for both columns, so a row is found whether the
                    // account is its Kontonummer or its Gegenkonto.
                    sql = "Select Kontonummer,Gegenkonto,Erfassungsnummer,ZR from Anlagen where Kontonummer in (" + VallaliaDbUtils.JoinCollection(kontonummmernRange, con.ServerType) + ") OR Gegenkonto in (" + VallaliaDbUtils.JoinCollection(kontonummmernRange, con.ServerType) + ")";
                }
                else
                {
                    sql = "Select Kontonummer,Gegenkonto,Erfassungsnummer,ZR from Anlagen where (Kontonummer >= " + min.Value.ToString() + " AND Kontonummer <= " + max.Value.ToString() + ") OR (Gegenkonto >= " + min.Value.ToString() + " AND Gegenkonto <= " + max.Value.ToString() + ")";
                }

                using (var reader = VallaliaDataConnector.ExecuteReader(con, sql))
                {
                    while (reader.Read())
                    {
                        ulong kto = VallaliaSQLValues.GetULong(reader, 0);
                        ulong kontn = VallaliaSQLValues.GetULong(reader, 1);

                        // Rows that match neither side of the filter are skipped.
                        if (filterDict.Count <= 0 || filterDict.ContainsKey((long)kto) || filterDict.ContainsKey((long)kontn))
                        {
                            var erfNr = VallaliaSQLValues.GetULong(reader, 2);
                            int zeitraumNr = VallaliaSQLValues.GetInt(reader, 3);
                            // If Kontonummer is one of the given accounts, only that side is
                            // looked up; the Gegenkonto side is tried only when Kontonummer is not
                            // in dict.
                            if (dict.ContainsKey(kto))
                            {
                                Dictionary<ulong, ErfassungZeitraum> dictErf;
                                ErfassungZeitraum erfZeitr;
                                if (filterZeitraum.TryGetValue(new Tuple<ulong, int>(kto, zeitraumNr), out dictErf) && dictErf.TryGetValue(erfNr, out erfZeitr))
                                {
                                    erfZeitr.HasAnhang = true;
                                }
                            }
                            else
                            {
                                // Fallback via the Gegenkonto, with the same period and
                                // booking-number lookup.
                                Dictionary<ulong, ErfassungZeitraum> dictErf;
                                ErfassungZeitraum erfZeitr;
                                if (dict.ContainsKey(kontn) && filterZeitraum.TryGetValue(new Tuple<ulong, int>(kontn, zeitraumNr), out dictErf) && dictErf.TryGetValue(erfNr, out erfZeitr))
                                {
                                    erfZeitr.HasAnhang = true;
                                }
                            }
                        }
                    }
                }
            } while (inConsts && kontenNummernFilter.Count > 0);
        }
        #endregion

        #region Zahlungsverhalten
        /// <summary>
        /// Liefert die Zahlungsdatuen für die angegebenen Konten
        /// </summary>
        public static SortedDictionary<ulong, T> GetZahlungsverhaltenDebitoren<T>(string vallaliaLw, uint mandant, DateTime von, DateTime bis, IEnumerable<ulong> konten) where T : ZhlgVer, new()
        {
            // Opens a mandant connection for the drive path and delegates to the connection
            // overload.
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
                return GetZahlungsverhaltenDebitoren<T>(conMand, von, bis, konten);
        }
        /// <summary>
        /// Resolves the given numbers to Debitor accounts and computes payment behaviour only for
        /// those. Numbers that do not resolve to a Debitor get no entry.
        /// </summary>
        public static SortedDictionary<ulong, T> GetZahlungsverhaltenDebitoren<T>(VallaliaDbConnection mandCon, DateTime von, DateTime bis, IEnumerable<ulong> konten) where T : ZhlgVer, new()
        {
            var konto = PersKontenManager.GetDebitoren(mandCon, konten);
            var kontoDict = new Dictionary<ulong, PersKonto>();
            foreach (PersKonto item in konto)
                kontoDict.Add(item.Nummer, item);
            // No matching Debitor means an empty result, without a query.
            if (kontoDict.Count == 0)
                return new SortedDictionary<ulong, T>();
            return GetZahlungsverhalten<T>(mandCon, von, bis, kontoDict);
        }
        /// <summary>
        /// Liefert die Zahlungsdatuen für die angegebene Kreditoren
        /// </summary>
        public static SortedDictionary<ulong, T> GetZahlungsverhaltenKreditoren<T>(VallaliaDbConnection mandCon, DateTime von, DateTime bis, IEnumerable<ulong> konten) where T : ZhlgVer, new()
        {
            // Same as the Debitor version, but only accounts that resolve to Kreditors are
            // considered.
            var konto = PersKontenManager.GetKreditoren(mandCon, konten);
            var kontoDict = new Dictionary<ulong, PersKonto>();
            foreach (PersKonto item in konto)
                kontoDict.Add(item.Nummer, item);
            if (kontoDict.Count == 0)
                return new SortedDictionary<ulong, T>();
            return GetZahlungsverhalten<T>(mandCon, von, bis, kontoDict);
        }

        /// <summary>
        /// Builds a ZhlgVer per account from OffenePosten rows whose Belegdatum lies in the period.
        /// Each Beleg records its first Soll date as RechnDatum, its latest payment date as
        /// ZhlgDatum, and the summed Soll and Haben amounts. Throws ArgumentNullException for a
        /// null connection or a null account map.
        /// </summary>
        public static SortedDictionary<ulong, T> GetZahlungsverhalten<T>(VallaliaDbConnection mandCon, DateTime von, DateTime bis, IDictionary<ulong, PersKonto> konten) where T : ZhlgVer, new()
        {
            if (mandCon == null)
                throw new ArgumentNullException("mandCon");
            if (konten == null)
                throw new ArgumentNullException("konten");

            var dictVer = new SortedDictionary<ulong, T>();
            var kontonummern = new List<ulong>(konten.Keys);

            // With no accounts, the result is empty and no SQL runs.
            if (kontonummern.Count == 0)
                return dictVer;

            ulong min = ulong.MaxValue;
            ulong max = ulong.MinValue;
            var filterDict = new Dictionary<ulong, object>();
            foreach (ulong kontonr in kontonummern)
            {
                if (!filterDict.ContainsKey(kontonr))
                    filterDict.Add(kontonr, null);
                if (kontonr < min)
                    min = kontonr;
                if (kontonr > max)
                    max = kontonr;
            }

            // From 1 to 9999 accounts, batches of 1000; from 10000 on, one range query with
            // filterDict removing accounts outside the map.
            bool inConsts = kontonummern.Count > 0 && kontonummern.Count < 10000;

            do
            {
                var naechsteRange = new List<ulong>();
                if (inConsts && kontonummern.Count > 0)
                {
                    var selCount = Math.Min(1000, kontonummern.Count);
                    naechsteRange = kontonummern.GetRange(0, selCount);
                    kontonummern.RemoveRange(0, selCount);
                }

                var sql = string.Empty;

                if (inConsts)
                {
                    // The sort by Beleg, date and Zähler makes the rows of one Beleg arrive in
                    // booking order, which the first-Soll rule below depends on.
                    sql = "SELECT Kontonummer, Belegnummer, Belegdatum, Fälligkeitsdatum, BetragEuroSoll, BetragEuroHaben "
                        + " FROM OffenePosten "
                        + " WHERE Belegdatum >=@von AND BelegDatum <= @bis AND Kontonummer IN(" + VallaliaDbUtils.JoinCollection(naechsteRange, mandCon.ServerType) + ") "
                        + " ORDER BY Kontonummer, Belegnummer, BelegDatum, Zähler";
                }
                else
                {
                    sql = "SELECT Kontonummer, Belegnummer, Belegdatum, Fälligkeitsdatum, BetragEuroSoll, BetragEuroHaben "
                        + " FROM OffenePosten "
                        + " WHERE Belegdatum >=@von AND BelegDatum <= @bis AND Kontonummer >= " + min.ToString() + " AND Kontonummer <= " + max.ToString()
                        + " ORDER BY Kontonummer, Belegnummer, BelegDatum, Zähler";
                }

                using (var reader = VallaliaDataConnector.ExecuteReader(mandCon, sql, von, bis))
                {
                    // newBelegItem is shared by all rows of a batch. It is set when a Beleg entry
                    // is created and cleared by the next Haben row, whichever Beleg that row
                    // belongs to.
                    bool newBelegItem = false;
                    while (reader.Read())
                    {
                        var kontonr = VallaliaSQLValues.GetULong(reader, 0);

                        // Each row has to pass both the filter and a PersKonto lookup in the map.
                        if (filterDict.Count <= 0 || filterDict.ContainsKey(kontonr))
                        {
                            PersKonto konto;
                            if (konten.TryGetValue(kontonr, out konto))
                            {
                                var belegNr = VallaliaSQLValues.GetString(reader, 1);
                                // buchungsDatum is read from the Belegdatum column and belegDatum
                                // from the Fälligkeitsdatum column.
                                var buchungsDatum = VallaliaSQLValues.GetDateTime(reader, 2);
                                var belegDatum = VallaliaSQLValues.GetDateTime(reader, 3).Date;

                                var bdat = buchungsDatum.Date;
                                // The payment date is the Belegdatum column when it is later than
                                // the OLE Automation zero date, and otherwise the Fälligkeitsdatum
                                // column.
                                var datZahlung = bdat > System.DateTime.FromOADate(0) ? bdat : belegDatum;

                                var soll = VallaliaSQLValues.GetDecimal(reader, 4);
                                var haben = VallaliaSQLValues.GetDecimal(reader, 5);

                                T item;
                                if (!dictVer.TryGetValue(kontonr, out item))
                                {
                                    item = new T();
                                    item.Konto = konto;
                                    dictVer.Add(kontonr, item);
                                }

                                ZhlgVerBeleg belegItem;
                                if (!item.TryGetBeleg(belegNr, out belegItem))
                                {
                                    belegItem = new ZhlgVerBeleg(belegNr);
                                    item.Belege.Add(belegItem);
                                    newBelegItem = true;
                                }

                                // RechnDatum is set only while it is still at or before the OLE
                                // zero date, so the first Soll row in sort order wins.
                                if (soll != decimal.Zero)
                                {
                                    // wir benutzen das erste Sollbuchungsdatum
                                    if (belegItem.RechnDatum <= DateTime.FromOADate(0))
                                        belegItem.RechnDatum = bdat;

                                }

                                // ZhlgDatum only moves forward, so with several Haben rows the
                                // latest payment date is kept.
                                if (haben != decimal.Zero)
                                {
                                    if (belegItem.ZhlgDatum < datZahlung)
                                        // wir benutzen das letzte Zahlndatum
                                        belegItem.ZhlgDatum = datZahlung;
                                }

                                // AnzBelegeZ goes up by one for each Haben row that arrives while
                                // the flag is set, and the flag is then cleared.
                                if (haben != decimal.Zero && newBelegItem)
                                {
                                    item.AnzBelegeZ++;
                                    newBelegItem = false;
                                }

                                // The amounts are added for every row of the account, whether Soll
                                // or Haben.
                                belegItem.SummeSoll += soll;
                                belegItem.SummeHaben += haben;
                            }
                        }
                    }
                }
            } while (inConsts && kontonummern.Count > 0);
            return dictVer;
        }
        #endregion

        #region TempOPOS
        /// <summary>
        /// Opens a mandant connection, loads the staging rows and disposes the connection.
        /// </summary>
        public static List<T> LoadTempOPOS<T>(string vallaliaLw, uint mandant, bool nochNichtBearbeitet) where T : TempOPOS, new()
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant))
                return LoadTempOPOS<T>(conMand, nochNichtBearbeitet);
        }
        /// <summary>
        /// Loads all OffenePostenTemp rows without the Dokument blob, or only the unprocessed ones
        /// when nochNichtBearbeitet is true.
        /// </summary>
        public static List<T> LoadTempOPOS<T>(VallaliaDbConnection conMand, bool nochNichtBearbeitet) where T : TempOPOS, new()
        {
            var tmpOpos = new List<T>();
            // An empty string leaves out the WHERE clause, so every row is returned.
            var wherex = nochNichtBearbeitet ? " WHERE Bearbeitet = 0" : string.Empty;
            using (var reader = VallaliaDataConnector.ExecuteReader(conMand, "SELECT " + sqlTempOpos + " FROM OffenePostenTemp " + wherex))
            {
                while (reader.Read())
                {
                    tmpOpos.Add(FromReaderTempOPOS<T>(reader));
                }
            }
            return tmpOpos;
        }
        /// <summary>
        /// Loads one staging row, including its Dokument blob, by LfdNr; returns default(T), which
        /// is null for these class types, when no row matches.
        /// </summary>
        public static T LoadTempOPOS<T>(VallaliaDbConnection conMand, int nr) where T : TempOPOS, new()
        {
            using (var reader = VallaliaDataConnector.ExecuteReader(conMand, "SELECT " + sqlTempOpos + ", Dokument  FROM OffenePostenTemp WHERE LfdNr=" + nr.ToString()))
            {
                if (reader.Read())
                {
                    var ret = FromReaderTempOPOS<T>(reader);
                    // Dokument follows the 30 columns of sqlTempOpos and is read by name; a DBNull
                    // value leaves Dokument unset.
                    var dokumentObj = VallaliaSQLValues.GetValue(reader, "Dokument");
                    if (!(dokumentObj is DBNull))
                    {
                        ret.Dokument = (byte[])dokumentObj;
                    }
                    return ret;
                }
            }
            // Reached only when the reader returned no row for the number.
            return default(T);

        }
        /// <summary>
        /// Returns the latest Belegdatum in OffenePostenTemp, as returned by GetDateTime for the
        /// MAX column.
        /// </summary>
        public static DateTime LoadTempOposBelegdatum(VallaliaDbConnection con)
        {
            using (var reader = VallaliaDataConnector.ExecuteReader(con, "SELECT Max(Belegdatum) FROM OffenePostenTemp"))
            {
                if (reader.Read())
                {
                    return VallaliaSQLValues.GetDateTime(reader, 0);
                }
            }
            // DateTime.MinValue is returned only when the reader yields no row.
            return DateTime.MinValue;


        }
        /// <summary>
        /// Opens a mandant connection, passing false as the fourth constructor argument, and saves
        /// the row through it.
        /// </summary>
        public static void SaveTempOPOS(string vallaliaLw, uint mandant, TempOPOS tmpOpos)
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, false))
                SaveTempOPOS(conMand, tmpOpos);
        }
        /// <summary>
        /// Inserts or updates a staging row. If LfdNr is set, an UPDATE is tried first; if it is 0,
        /// or the UPDATE changes no row, an INSERT follows. AdressDatenChanged decides whether the
        /// address, contact and bank columns are written as well.
        /// </summary>
        public static void SaveTempOPOS(VallaliaDbConnection mandCon, TempOPOS tmpOpos)
        {
            // An empty Beleg number is stored as NULL rather than an empty string.
            string belegnr = tmpOpos.Belegnummer;
            if (String.IsNullOrEmpty(belegnr))
                belegnr = null;

            // With AdressDatenChanged, every column, including name, address, contact and bank
            // details, is written.
            if (tmpOpos.AdressDatenChanged)
            {

                // With LfdNr 0 the UPDATE is not run at all, thanks to short-circuit evaluation.
                // Otherwise, zero affected rows lead to the INSERT below.
                if (tmpOpos.LfdNr == 0 || VallaliaDataConnector.ExecuteNonQuery(mandCon,
                        "UPDATE OffenePostenTemp " +
                            "SET Kontonummer=@Kontonummer, Belegnummer=@Belegnummer, Belegdatum=@Belegdatum, Faelligkeitsdatum=@Faelligkeitsdatum, Betrag=@Betrag, Bearbeitet=@Bearbeitet, Dokument=@Dokument, HasDokument=@HasDokument," +
                            "Nachname=@Nachname, Vorname=@Vorname, Strasse=@Strasse, PLZ=@PLZ, Ort=@Ort, UStId=@UStId, Adresscode=@Adresscode, KontoKennung=@KontoKennung, Erfassungstext=@Erfassungstext, Kostenstelle=@Kostenstelle, Branche=@Branche, Telefon=@Telefon, Telefax=@Telefax, Mail=@Mail, Steuernummer=@Steuernummer, Dateiname=@Dateiname, " +
                            "AnFibu=@AnFibu, Adresspflege=@Adresspflege, ErstelltAm=@ErstelltAm, BVKontoNummer=@BVKontoNummer, BVBLZ=@BVBLZ, BVIban=@BVIban " +
                        "WHERE LfdNr=@LfdNr",
                        (uint)tmpOpos.Kontonummer, belegnr, tmpOpos.Belegdatum, tmpOpos.Faelligkeitsdatum, tmpOpos.Betrag, tmpOpos.Bearbeitet ? 1 : 0, tmpOpos.Dokument, tmpOpos.Dokument != null ? 1 : 0,
                        tmpOpos.Nachname, tmpOpos.Vorname, tmpOpos.Strasse, tmpOpos.Postleitzahl, tmpOpos.Ort, tmpOpos.UStId, tmpOpos.Adresscode, (int)tmpOpos.Kontokennung, tmpOpos.Erfassungstext, tmpOpos.Kostenstelle, tmpOpos.Branche, tmpOpos.Telefon, tmpOpos.Telefax, tmpOpos.Mail, tmpOpos.Steuernummer, tmpOpos.DokumentName,
                        tmpOpos.AnFibu, tmpOpos.Adresspflege, tmpOpos.ErstelltAm,
                        (uint)tmpOpos.BankverbindungKontoNummer, (uint)tmpOpos.BankverbindungBLZ, tmpOpos.BankverbindungIBAN,
                        tmpOpos.LfdNr) == 0)
                {
                    // An existing LfdNr whose row has disappeared is inserted again under the same
                    // number.
                    int lfdNummer = tmpOpos.LfdNr;
                    if (lfdNummer == 0)
                    {
                        // A new number is MAX(LfdNr) + 1. For example, if the highest LfdNr is 41,
                        // the new row gets 42. Two writers that both read 41 would choose the same
                        // number.
                        using (var reader = VallaliaDataConnector.ExecuteReader(mandCon, "SELECT MAX(LfdNr) FROM OffenePostenTemp"))
                        {
                            if (reader.Read())
                            {
                                lfdNummer = VallaliaSQLValues.GetInt(reader, 0);
                            }
                        }
                        lfdNummer++;
                    }

                    VallaliaDataConnector.ExecuteNonQuery(mandCon,
                        "INSERT INTO OffenePostenTemp" +
                            "(LfdNr, Kontonummer, Belegnummer, Belegdatum, Faelligkeitsdatum, Betrag, Bearbeitet, Dokument, HasDokument, " +
                            "Nachname, Vorname, Strasse, PLZ, Ort, UStId, Adresscode, KontoKennung, Erfassungstext, Kostenstelle, Branche, Telefon, Telefax, Mail, Steuernummer, Dateiname, " +
                            "AnFibu, Adresspflege, ErstelltAm, " +
                            "BVKontoNummer,BVBLZ,BVIban)" +
                        "VALUES(@LfdNr, @Kontonummer, @Belegnummer, @Belegdatum, @Faelligkeitsdatum, @Betrag, @Bearbeitet, @Dokument, @HasDokument, " +
                            "@Nachname, @Vorname, @Strasse, @PLZ, @Ort, @UStId, @Adresscode, @KontoKennung, @Erfassungstext, @Kostenstelle, @Branche, @Telefon, @Telefax, @Mail, @Steuernummer, @Dateiname, " +
                            "@AnFibu, @Adresspflege, @ErstelltAm," +
                            "@BVKontoNummer,@BVBLZ,@BVIban)",
                        lfdNummer, (uint)tmpOpos.Kontonummer, belegnr, tmpOpos.Belegdatum, tmpOpos.Faelligkeitsdatum, tmpOpos.Betrag, tmpOpos.Bearbeitet ? 1 : 0, tmpOpos.Dokument, tmpOpos.Dokument != null ? 1 : 0,
                        tmpOpos.Nachname, tmpOpos.Vorname, tmpOpos.Strasse, tmpOpos.Postleitzahl, tmpOpos.Ort, tmpOpos.UStId, tmpOpos.Adresscode, (int)tmpOpos.Kontokennung, tmpOpos.Erfassungstext, tmpOpos.Kostenstelle, tmpOpos.Branche, tmpOpos.Telefon, tmpOpos.Telefax, tmpOpos.Mail, tmpOpos.Steuernummer, tmpOpos.DokumentName,
                        tmpOpos.AnFibu, tmpOpos.Adresspflege, tmpOpos.ErstelltAm,
                        (uint)tmpOpos.BankverbindungKontoNummer, (uint)tmpOpos.BankverbindungBLZ, tmpOpos.BankverbindungIBAN);
                    // The number used is written back to the object, so the next save updates this
                    // row instead of inserting another one.
                    tmpOpos.LfdNr = lfdNummer;
                }
            }
            else
            {
                // Without address changes, the UPDATE leaves Nachname, Vorname, Strasse, PLZ, Ort,
                // Branche, contact and bank columns as they are.
                if (tmpOpos.LfdNr == 0 || VallaliaDataConnector.ExecuteNonQuery(mandCon,
                        "UPDATE OffenePostenTemp " +
                            "SET Kontonummer=@Kontonummer, Belegnummer=@Belegnummer, Belegdatum=@Belegdatum, Faelligkeitsdatum=@Faelligkeitsdatum, Betrag=@Betrag, Bearbeitet=@Bearbeitet, Dokument=@Dokument, HasDokument=@HasDokument, " +
                                "UStId=@UStId, Adresscode=@Adresscode, KontoKennung=@KontoKennung, Erfassungstext=@Erfassungstext, Kostenstelle=@Kostenstelle, Steuernummer=@Steuernummer, Dateiname=@Dateiname, " +
                                "AnFibu=@AnFibu, Adresspflege=@Adresspflege, ErstelltAm=@ErstelltAm " +
                            "WHERE LfdNr=@LfdNr",
                        (uint)tmpOpos.Kontonummer, belegnr, tmpOpos.Belegdatum, tmpOpos.Faelligkeitsdatum, tmpOpos.Betrag, tmpOpos.Bearbeitet ? 1 : 0, tmpOpos.Dokument, tmpOpos.Dokument != null ? 1 : 0,
                        tmpOpos.UStId, tmpOpos.Adresscode, (int)tmpOpos.Kontokennung, tmpOpos.Erfassungstext, tmpOpos.Kostenstelle, tmpOpos.Steuernummer, tmpOpos.DokumentName,
                        tmpOpos.AnFibu, tmpOpos.Adresspflege, tmpOpos.ErstelltAm,
                        tmpOpos.LfdNr) == 0)
                {
                    int lfdNummer = tmpOpos.LfdNr;
                    if (lfdNummer == 0)
                    {
                        using (var reader = VallaliaDataConnector.ExecuteReader(mandCon, "SELECT MAX(LfdNr) FROM OffenePostenTemp"))
                        {
                            if (reader.Read())
                            {
                                lfdNummer = VallaliaSQLValues.GetInt(reader, 0);
                            }
                        }
                        lfdNummer++;
                    }

                    // This INSERT writes only the bank account number from the bank fields; BLZ,
                    // IBAN and the address columns stay unset in the new row.
                    VallaliaDataConnector.ExecuteNonQuery(mandCon,
                        "INSERT INTO OffenePostenTemp(LfdNr, Kontonummer, Belegnummer, Belegdatum, Faelligkeitsdatum, Betrag, Bearbeitet, Dokument, HasDokument, UStId, Adresscode, KontoKennung, Erfassungstext, Kostenstelle, Steuernummer, Dateiname, AnFibu, Adresspflege, ErstelltAm,BVKontoNummer) " +
                        "VALUES(@LfdNr, @Kontonummer, @Belegnummer, @Belegdatum, @Faelligkeitsdatum, @Betrag, @Bearbeitet, @Dokument, @HasDokument, @UStId, @Adresscode, @KontoKennung, @Erfassungstext, @Kostenstelle, @Steuernummer, @Dateiname, @AnFibu, @Adresspflege, @ErstelltAm,@BVKontoNummer)",
                        lfdNummer, (uint)tmpOpos.Kontonummer, belegnr, tmpOpos.Belegdatum, tmpOpos.Faelligkeitsdatum, tmpOpos.Betrag, tmpOpos.Bearbeitet ? 1 : 0, tmpOpos.Dokument, tmpOpos.Dokument != null ? 1 : 0, tmpOpos.UStId, tmpOpos.Adresscode, (int)tmpOpos.Kontokennung, tmpOpos.Erfassungstext, tmpOpos.Kostenstelle, tmpOpos.Steuernummer, tmpOpos.DokumentName, tmpOpos.AnFibu, tmpOpos.Adresspflege, tmpOpos.ErstelltAm, (uint)tmpOpos.BankverbindungKontoNummer);
                    tmpOpos.LfdNr = lfdNummer;
                }
            }
        }
        /// <summary>
        /// Marks the row as processed and clears its document, instead of deleting it. The row
        /// therefore stays in the table but no longer appears when only unprocessed rows are
        /// loaded.
        /// </summary>
        public static void DeleteTempOPOS(string vallaliaLw, uint mandant, int lfdNr)
        {
            // alle Felder müssen NULL werden weil durch die Blobs sonst die Tabelle gekillt wird
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, false))
                VallaliaDataConnector.ExecuteNonQuery(conMand, "UPDATE OffenePostenTemp SET Bearbeitet=1, HasDokument=0, Dokument=NULL WHERE LfdNr=" + lfdNr.ToString());
        }
        /// <summary>
        /// Sets AnFibu to true for each given LfdNr, one UPDATE per number; numbers without a row
        /// are left unchanged.
        /// </summary>
        public static void SetTempOposFibuFreigabe(VallaliaDbConnection mandCon, IEnumerable<int> lfdNummern)
        {
            foreach (var nummer in lfdNummern)
            {
                VallaliaDataConnector.ExecuteNonQuery(mandCon, "Update OffenePostenTemp set AnFibu = @AnFibu where LfdNr = @LfdNr", true, nummer);
            }
        }
        #endregion

        #region Saldo
        /// <summary>
        /// Returns the total Soll minus Haben up to the Stichtag over all accounts of the chosen
        /// kind. OffenePosten is joined with the Debitoren or Kreditoren table on its number
        /// column. No rounding is applied to the sums.
        /// </summary>
        public static decimal LoadSaldo(VallaliaDbConnection mandCon, DateTime stichtag, PersKontenTyp kontenTyp)
        {
            var saldo = 0m;
            var tableName = string.Empty;
            var tableKontoNummerName = string.Empty;
            // Only the Debitor and Kreditor kinds provide a table and column name for the join.
            if (kontenTyp == PersKontenTyp.Debitor)
            {
                tableName = "Debitoren";
                tableKontoNummerName = "Debitorennummer";
            }
            else if (kontenTyp == PersKontenTyp.Kreditor)
            {
                tableName = "Kreditoren";
                tableKontoNummerName = "Kreditorennummer";
            }

            // The comma join with the condition below matches each open-item row to its account
            // row by number.
            var sql = "SELECT SUM(BetragEuroSoll), SUM(BetragEuroHaben) FROM OffenePosten, " + tableName;
            sql += " WHERE ((Belegdatum <= @Stichtag OR Belegdatum is null) OR (Fälligkeitsdatum <= @Stichtag)) "
                + " AND Kontonummer = " + tableKontoNummerName;

            using (var reader = VallaliaDataConnector.ExecuteReader(mandCon, sql, stichtag))
            {
                if (reader.Read())
                {
                    // Both sums come from a single row, so the saldo is their plain difference,
                    // for example 1500.00 − 1200.50 = 299.50.
                    saldo = VallaliaSQLValues.GetDecimal(reader, 0) - VallaliaSQLValues.GetDecimal(reader, 1);
                }
            }

            return saldo;
        }
        #endregion


        /// <summary>
        /// Opens a mandant connection for the drive path and loads all rows of the share table.
        /// </summary>
        public static Dictionary<ulong, T> LoadSachkontenAnteile<T>(string vallaliaLw, uint mandNr) where T : OPOSSachkontenAnteil, new()
        {
            using (var conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandNr))
                return LoadSachkontenAnteile<T>(conMand);
        }
        /// <summary>
        /// Reads every SachkontenAnteile row by column name into a map keyed by account number.
        /// </summary>
        public static Dictionary<ulong, T> LoadSachkontenAnteile<T>(VallaliaDbConnection conMand) where T : OPOSSachkontenAnteil, new()
        {
            var retVal = new Dictionary<ulong, T>();
            using (var reader = conMand.ExecuteReader("SELECT * FROM sachkontenAnteile"))
            {
                while (reader.Read())
                {
                    var item = new T();
                    item.KontoNummer = VallaliaSQLValues.GetULong(reader, "kontonummer");
                    item.WertAbsolut = VallaliaSQLValues.GetDecimal(reader, "wertabsolut");
                    item.WertProzent = VallaliaSQLValues.GetDecimal(reader, "wertprozent");
                    // A second row with the same account number would make Dictionary.Add throw.
                    retVal.Add(item.KontoNummer, item);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Writes each share. If both values are zero the row is deleted. Otherwise it is updated,
        /// and inserted when the UPDATE changes no row. For example, WertProzent 0 and WertAbsolut
        /// 0 delete the account's row, while WertProzent 10 creates or updates it.
        /// </summary>
        public static void SaveSachkontenAnteile<T>(VallaliaDbConnection mandCon, IEnumerable<T> col) where T : OPOSSachkontenAnteil
        {
            foreach (var item in col)
            {
                //wenn beide Werte 0 sind dann soll das Sachkonto gelöscht werden
                if (item.WertProzent == decimal.Zero && item.WertAbsolut == decimal.Zero)
                {
                    VallaliaDataConnector.ExecuteNonQuery(mandCon, "DELETE FROM SachkontenAnteile where kontonummer=@kontonummer", (uint)item.KontoNummer);
                }
                else
                {
                    // The number of affected rows tells update and insert apart, so an account
                    // that is not yet in the table gets a new row.
                    if (VallaliaDataConnector.ExecuteNonQuery(mandCon, "UPDATE SachkontenAnteile SET wertabsolut=@wertabsolut, wertprozent=@wertprozent WHERE kontonummer=@kontonummer", item.WertAbsolut, item.WertProzent, (uint)item.KontoNummer) == 0)
                    {
                        VallaliaDataConnector.ExecuteNonQuery(mandCon, "INSERT INTO SachkontenAnteile(kontonummer, wertabsolut, wertprozent) VALUES(@kontonummer, @wertabsolut, @wertprozent)", (uint)item.KontoNummer, item.WertAbsolut, item.WertProzent);
                    }
                }
            }
        }

        #region private-Methoden
        /// <summary>
        /// Builds an OPOS from a reader by column name, so the query's column order does not
        /// matter, but every named column must be present. SkontoZiel, Mahnsperre and the Skonto
        /// maximum are not read and keep their defaults.
        /// </summary>
        public static OPOS GetItemExternal(DbDataReader reader)
        {
            var belegDatum = VallaliaSQLValues.GetDateTime(reader, "belegdatum");
            var kontonummer = VallaliaSQLValues.GetULong(reader, "kontonummer");
            var belegnummer = VallaliaSQLValues.GetString(reader, "belegnummer");
            var betragEuroSoll = VallaliaSQLValues.GetDecimal(reader, "betragEuroSoll");
            var betragEuroHaben = VallaliaSQLValues.GetDecimal(reader, "betragEuroHaben");
            var zaehler = VallaliaSQLValues.GetInt(reader, "zähler");
            var erfassungsnummer = VallaliaSQLValues.GetInt(reader, "erfassungsnummer");
            var zeitraumsnummer = VallaliaSQLValues.GetInt(reader, "zeitraumsnummer");
            var skontoKZ = VallaliaSQLValues.GetBoolean(reader, "KZSkonto");
            var faelligkeitsdatum = VallaliaSQLValues.GetDateTime(reader, "Fälligkeitsdatum");

            // The object initializer sets only the values read above.
            return new OPOS
            {
                Belegdatum = belegDatum,
                Zaehler = zaehler,
                ErfassungsNummer = erfassungsnummer,
                ZeitraumsNummer = zeitraumsnummer,
                SkontoKZ = skontoKZ,
                Belegnummer = belegnummer,
                BetragEuroHaben = betragEuroHaben,
                BetragEuroSoll = betragEuroSoll,
                Faelligkeitsdatum = faelligkeitsdatum,
                Kontonummer = kontonummer,
            };

        }

        /// <summary>
        /// Fills the shared Beleg fields by position from indexes 0–8 of sqlColumnsSumOPOS or
        /// sqlColumnsOPOSBewegung. Any query passed here must put those nine columns first, in that
        /// order.
        /// </summary>
        private static void FromReader<T>(DbDataReader reader, T fillBeleg) where T : OPOSBeleg
        {
            fillBeleg.Kontonummer = VallaliaSQLValues.GetULong(reader, 0);      // kontonummer
            fillBeleg.Belegnummer = VallaliaSQLValues.GetString(reader, 1);     // belegnummer
            // The sums are rounded to two decimals using the default round-half-to-even rule, so
            // 12.345 becomes 12.34 and 12.355 becomes 12.36.
            fillBeleg.BetragEuroSoll = Math.Round(VallaliaSQLValues.GetDecimal(reader, 2), 2);    // SUM(betragEuroSoll)
            fillBeleg.BetragEuroHaben = Math.Round(VallaliaSQLValues.GetDecimal(reader, 3), 2);   // SUM(betragEuroHaben)
            fillBeleg.Belegdatum = VallaliaSQLValues.GetDateTime(reader, 4);    // BelegDatum
            fillBeleg.SkontoZiel = VallaliaSQLValues.GetDateTime(reader, 5);   // SkontoZiel
            fillBeleg.SkontoMaxBetragEuro = VallaliaSQLValues.GetDecimal(reader, 6); // SkontoMaxBetragEuro
            fillBeleg.Faelligkeitsdatum = VallaliaSQLValues.GetDateTime(reader, 7);   // Faelligkeitsdatum
            fillBeleg.Mahnsperre = VallaliaSQLValues.GetBoolean(reader, 8);   // Mahnsperre
        }

        /// <summary>
        /// Adds Mahnzähler from index 9, which in the grouped list is Max(Mahnzähler).
        /// </summary>
        private static void FromReaderOPOS<T>(DbDataReader reader, T fillOpos) where T : OPOS
        {
            FromReader(reader, fillOpos);
            fillOpos.Mahnzaehler = VallaliaSQLValues.GetShort(reader, 9);       // Max(Mahnzähler)
        }

        /// <summary>
        /// For ungrouped postings: index 9 holds the row's Mahnzähler, and indexes 10–13 add
        /// period, booking number, Skonto flag and Zähler, in the order of sqlColumnsOPOSBewegung.
        /// </summary>
        private static void FromReaderOPOSBewegung<T>(DbDataReader reader, T fillOpos) where T : OPOS
        {
            FromReader(reader, fillOpos);
            fillOpos.Mahnzaehler = VallaliaSQLValues.GetShort(reader, 9);       // Max(Mahnzähler)
            fillOpos.ZeitraumsNummer = VallaliaSQLValues.GetInt(reader, 10);       // Zeitraumsnummer
            fillOpos.ErfassungsNummer = VallaliaSQLValues.GetInt(reader, 11);       // Erfassungsnummer
            fillOpos.SkontoKZ = VallaliaSQLValues.GetBoolean(reader, 12);       // KZSkonto
            fillOpos.Zaehler = VallaliaSQLValues.GetInt(reader, 13);       // Zähler
        }

        /// <summary>
        /// Creates a T from a row whose first 30 columns follow sqlTempOpos, indexes 0–29.
        /// Bearbeitet is true for any non-zero stored value, and Kontokennung is cast from the
        /// stored number through a byte.
        /// </summary>
        private static T FromReaderTempOPOS<T>(DbDataReader reader) where T : TempOPOS, new()
        {

            var item = new T();
            item.LfdNr = VallaliaSQLValues.GetInt(reader, 0);
            item.Kontonummer = VallaliaSQLValues.GetULong(reader, 1);
            item.Belegnummer = VallaliaSQLValues.GetString(reader, 2);
            item.Belegdatum = VallaliaSQLValues.GetDateTime(reader, 3);
            item.Faelligkeitsdatum = VallaliaSQLValues.GetDateTime(reader, 4);
            item.Betrag = VallaliaSQLValues.GetDecimal(reader, 5);
            item.Bearbeitet = VallaliaSQLValues.GetInt(reader, 6) != 0;

            item.HasDokument = VallaliaSQLValues.GetBoolean(reader, 7);

            item.Nachname = VallaliaSQLValues.GetString(reader, 8);
            item.Vorname = VallaliaSQLValues.GetString(reader, 9);
            item.Strasse = VallaliaSQLValues.GetString(reader, 10);
            item.Postleitzahl = VallaliaSQLValues.GetString(reader, 11);
            item.Ort = VallaliaSQLValues.GetString(reader, 12);
            item.UStId = VallaliaSQLValues.GetString(reader, 13);
            item.Adresscode = VallaliaSQLValues.GetString(reader, 14);
            item.Kontokennung = (TempOPOSKontenkennung)((byte)VallaliaSQLValues.GetInt(reader, 15));
            item.Erfassungstext = VallaliaSQLValues.GetString(reader, 16);
            item.Kostenstelle = VallaliaSQLValues.GetDecimal(reader, 17);
            item.Branche = VallaliaSQLValues.GetString(reader, 18);
            item.Telefon = VallaliaSQLValues.GetString(reader, 19);
            item.Telefax = VallaliaSQLValues.GetString(reader, 20);
            item.Mail = VallaliaSQLValues.GetString(reader, 21);
            item.Steuernummer = VallaliaSQLValues.GetString(reader, 22);
            item.DokumentName = VallaliaSQLValues.GetString(reader, 23);
            item.AnFibu = VallaliaSQLValues.GetBoolean(reader, 24);
            item.Adresspflege = VallaliaSQLValues.GetBoolean(reader, 25);
            item.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 26);
            // #43603 Fehler im FiBu-Programm beim Start
            if (item.Belegdatum == DateTime.FromOADate(0))
                item.Belegdatum = DateTime.MinValue;
            // Belegdatum and Faelligkeitsdatum values equal to the OLE Automation zero date are
            // both turned into DateTime.MinValue, so an empty date always has that one value for
            // callers.
            if (item.Faelligkeitsdatum == DateTime.FromOADate(0))
                item.Faelligkeitsdatum = DateTime.MinValue;

            // The three bank columns come last, at indexes 27–29, after ErstelltAm.
            item.BankverbindungKontoNummer = VallaliaSQLValues.GetULong(reader, 27);
            item.BankverbindungBLZ = VallaliaSQLValues.GetULong(reader, 28);
            item.BankverbindungIBAN = VallaliaSQLValues.GetString(reader, 29);
            return item;
        }
        #endregion
    }
}
