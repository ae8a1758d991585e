/*
 * Loads and saves cost units in a client's REW database. Each operation also has an overload that
 * takes the data drive and client number, checks them, opens its own connection and hands over to
 * the overload taking an open connection. Loading maps the FieldList columns into Kostentraeger
 * objects through LoadFromReader. Saving first tries an UPDATE by number and inserts when that
 * changes no row.
 */
using System;
using Vallalia.Data;
using System.Collections.Generic;
using System.Data.Common;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Verwaltung der Kostenträger
    /// </summary>
    public static class KostentraegerManager
    {
        #region Private Felder

        /// <summary>
        /// Shared column order for both SELECTs; LoadFromReader reads by index 0 to 8 in exactly
        /// this order, so a change here must be mirrored there, while the SQL in SaveKostentraeger
        /// lists its columns separately.
        /// </summary>
        private const string FieldList = "Kostentraegernummer, "
            + "Bezeichnung, Fremdbezeichnung, Buchungssperre, KostentraegerGruppe, Jahreswechsel, BeginnKostentraeger, EndeKostentraeger, Selektion";

        #endregion

        #region Datenbank-Methoden

        /// <summary>
        /// Lädt die Kostentraeger.
        /// </summary>
        /// <param name="mandant">Die Mandantennummer.</param>
        /// <param name="vallaliaLw">Das Vallalia-Datenlaufwerk.</param>
        /// <returns>Die Liste der Kostentraeger.</returns>
        /// <exception cref="ArgumentException">mandant</exception>
        [CLSCompliant(false)]
        public static List<Kostentraeger> LoadKostentraeger(string vallaliaLw, uint mandant)
        {
            // An empty drive or client number 0 is rejected before any connection is opened.
            if (string.IsNullOrEmpty(vallaliaLw))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            if (mandant == 0)
                throw new ArgumentException("Keinen Mandanten angegeben.");

            // The connection exists only for this call; the returned list is completely read
            // before it is disposed.
            using (var con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rew, mandant, true))
                return LoadKostentraeger(con);
        }

        /// <summary>
        /// Prüft, ob Kostenträger vorhanden sind.
        /// </summary>
        /// <param name="conRew">Die REW-Datenverbindung.</param>
        /// <returns>True, falls mindestens ein Kostenträger vorhanden ist.</returns>
        public static bool HasKostentraeger(VallaliaDbConnection conRew)
        {
            if (conRew == null)
                throw new ArgumentNullException(nameof(conRew));

            // COUNT on the number column counts only rows where it is not null.
            int cnt = VallaliaDataConnector.ExecuteScalarInt(conRew, "SELECT COUNT(Kostentraegernummer) FROM Kostenträger");
            // One or more counted rows yields true, zero yields false.
            return cnt > 0;
        }

        /// <summary>
        /// Lädt die Kosetenträger.
        /// </summary>
        /// <param name="conRew">Die REW-Datenverbindung.</param>
        /// <returns>Die Liste der Kostentraeger.</returns>
        /// <exception cref="ArgumentNullException">conRew</exception>
        public static List<Kostentraeger> LoadKostentraeger(VallaliaDbConnection conRew)
        {
            if (conRew == null)
                throw new ArgumentNullException(nameof(conRew));

            // The result is never null; an empty table gives an empty list, otherwise rows come
            // sorted by Bezeichnung ascending.
            var result = new List<Kostentraeger>();
            // The using statement disposes the reader once all rows have been read or an exception
            // leaves the loop.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(conRew, "SELECT " + FieldList + " FROM Kostenträger ORDER BY Bezeichnung ASC"))
                while (reader.Read())
                {
                    var solmerex = new Kostentraeger();
                    LoadFromReader(reader, solmerex);
                    result.Add(solmerex);
                }
            return result;
        }

        /// <summary>
        /// Fills an existing object so the list load and the generic single load share one mapping;
        /// it ends by resetting Changed, so a freshly loaded object does not count as edited.
        /// </summary>
        private static void LoadFromReader(DbDataReader reader, Kostentraeger solmerex)
        {
            // Indexes 0 to 8 follow FieldList order.
            solmerex.Kostentraegernummer = VallaliaSQLValues.GetInt(reader, 0);
            solmerex.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);
            solmerex.Fremdbezeichnung = VallaliaSQLValues.GetString(reader, 2);
            solmerex.Buchungssperre = VallaliaSQLValues.GetBoolean(reader, 3);
            solmerex.Gruppe = VallaliaSQLValues.GetInt(reader, 4);
            solmerex.Jahreswechsel = VallaliaSQLValues.GetBoolean(reader, 5);
            solmerex.BeginnKostentraeger = VallaliaSQLValues.GetDateTime(reader, 6);
            solmerex.EndeKostentraeger = VallaliaSQLValues.GetDateTime(reader, 7);
            solmerex.Selektion = VallaliaSQLValues.GetString(reader, 8);
            // nur für die Client-Applikation
            solmerex.Changed = false;
        }

        /// <summary>
        /// Lädt die Kostentraeger.
        /// </summary>
        /// <param name="conRew">Die REW-Datenbankverbindung.</param>
        /// <param name="nummer">Die Kostentraegernummer.</param>
        /// <returns>Der Kostentraeger, 'null' falls die Kostentraegernummer nicht gefunden wurde.</returns>
        /// <exception cref="ArgumentNullException">conRew</exception>
        public static T LoadKostentraeger<T>(VallaliaDbConnection conRew, int nummer)
            where T : Kostentraeger, new()
        {
            if (conRew == null)
                throw new ArgumentNullException(nameof(conRew));

            // SingleRow tells the provider that at most one row is expected; the number is bound
            // to the positional placeholder, and when no row matches the reader is disposed and
            // null is returned.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(conRew, System.Data.CommandBehavior.SingleRow, "SELECT " + FieldList + " FROM Kostenträger WHERE Kostentraegernummer = ?", nummer))
                if (reader.Read())
                {
                    // Creating T lets callers receive a subclass of Kostentraeger filled by the
                    // same mapping.
                    var solmerex = new T();
                    LoadFromReader(reader, solmerex);
                    return solmerex;
                }
            return null;
        }

        /// <summary>
        /// Speichert die Kostentraeger, bzw. fügt diese ein, falls sie nicht in der Datenbank vorhanden sind.
        /// </summary>
        /// <param name="mandant">Die Mandantennummer.</param>
        /// <param name="vallaliaLw">Das Vallalia-Datenlaufwerk.</param>
        /// <param name="kt">Der Kostentraeger.</param>
        /// <exception cref="ArgumentException">mandant</exception>
        [CLSCompliant(false)]
        public static void SaveKostentraeger(string vallaliaLw, uint mandant, Kostentraeger kt)
        {
            // Same checks as the load overload, plus a null cost unit, all before a connection is
            // opened.
            if (string.IsNullOrEmpty(vallaliaLw))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            if (mandant == 0)
                throw new ArgumentException("Keinen Mandanten angegeben.");
            if (kt == null)
                throw new ArgumentNullException(nameof(kt));
            // Connection opened for this single save and disposed afterwards.
            using (var con = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rew, mandant, false))
                SaveKostentraeger(con, kt);
        }

        /// <summary>
        /// Speichert die Kostentraeger, bzw. fügt diese ein, falls sie nicht in der Datenbank vorhanden sind.
        /// </summary>
        /// <param name="conRew">Die REW-Datenverbindung.</param>
        /// <param name="kt">Der Kostentraeger.</param>
        /// <exception cref="ArgumentNullException">conRew
        /// or
        /// kt</exception>
        public static void SaveKostentraeger(VallaliaDbConnection conRew, Kostentraeger kt)
        {
            if (conRew == null)
                throw new ArgumentNullException(nameof(conRew));
            if (kt == null)
                throw new ArgumentNullException(nameof(kt));

            // Updates the row with the same Kostentraegernummer; an affected-row count of 0 means
            // no such row, so a new number, for example 4711, updates nothing and is inserted
            // below. Values follow the placeholder order, with the number last.
            if (VallaliaDataConnector.ExecuteNonQuery(conRew, "UPDATE Kostenträger SET "
                + "Bezeichnung = @Bezeichnung, "
                + "Fremdbezeichnung=@Fremdbezeichnung, "
                + "Buchungssperre=@Buchungssperre, "
                + "KostentraegerGruppe=@KostentraegerGruppe, "
                + "Jahreswechsel=@Jahreswechsel, "
                + "BeginnKostentraeger=@BeginnKostentraeger, "
                + "EndeKostentraeger=@EndeKostentraeger, "
                + "Selektion=@Selektion "
                + " WHERE Kostentraegernummer=@Kostentraegernummer ",
                kt.Bezeichnung,
                kt.Fremdbezeichnung,
                kt.Buchungssperre,
                kt.Gruppe,
                kt.Jahreswechsel,
                kt.BeginnKostentraeger,
                kt.EndeKostentraeger,
                kt.Selektion,
                kt.Kostentraegernummer) == 0)
            {
                // Here Kostentraegernummer is the first placeholder, so the argument list below
                // starts with it, unlike the UPDATE.
                const string sql = "INSERT INTO Kostenträger (Kostentraegernummer, "
                    + "Bezeichnung, Fremdbezeichnung, Buchungssperre, KostentraegerGruppe, Jahreswechsel, BeginnKostentraeger, EndeKostentraeger, Selektion) "
                    + "VALUES(@Kostentraegernummer, @Bezeichnung, @Fremdbezeichnung, @Buchungssperre, @KostentraegerGruppe, @Jahreswechsel, @BeginnKostentraeger, @EndeKostentraeger, @Selektion) ";
                VallaliaDataConnector.ExecuteNonQuery(conRew, sql, kt.Kostentraegernummer, kt.Bezeichnung, kt.Fremdbezeichnung, kt.Buchungssperre, kt.Gruppe, kt.Jahreswechsel, kt.BeginnKostentraeger, kt.EndeKostentraeger, kt.Selektion);
            }
        }
        #endregion
    }
}
