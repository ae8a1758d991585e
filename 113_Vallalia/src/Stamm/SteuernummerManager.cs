/*
 * Writes and reads the tax numbers of clients in the MandantenFinanzamt table. Both save methods
 * walk a SteuernummerCollection. For each entry they first run an UPDATE keyed on client, office,
 * kind and number, and only INSERT when the UPDATE reports zero affected rows. The single-client
 * loader returns a SteuernummerCollection of MandantenFinanzamt objects without office data. The
 * multi-client loader joins Finanzaemter and returns SteuerNummer or SteuerIdNummer lists keyed by
 * client number. All methods are static and work on the connection the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Vallalia.Data;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Verwaltungsklasse für die Datenbankzugriffe der Steuernummern
    /// </summary>
    [System.CLSCompliant(false)]
    public class SteuernummerManager
    {
        /// <summary>
        /// Speichert die Steuernummern zu einem Mandanten
        /// </summary>
        /// <param name="connectionOrg">Die Datenbank connection</param>
        /// <param name="mandantennummer">Die Mandanntennummer</param>
        /// <param name="steuernummernCollection">Die Steuernummer des Mandschanten</param>
        /// <param name="steuerIdStatus">Der Status der SteuerIDs (DE oder EU)</param>
        public static void SaveSteuernummern(VallaliaDbConnection connectionOrg, uint mandantennummer,
                                             SteuernummerCollection steuernummernCollection,
                                             string steuerIdStatus)
        {
            // A null collection saves nothing. The client number is not checked here, unlike in
            // the overload that takes a fixed kind.
            if (steuernummernCollection != null)
            {
                foreach (MandantenFinanzamt mFinanzamt in steuernummernCollection)
                {
                    string steuerart;
                    // Entries without a known kind are stored as "IdNr", the text both readers
                    // turn into a SteuerIdNummer. All other entries store the enum member's name,
                    // e.g. MandantFinanzamtSteuerArt.Umsatzsteuer becomes "Umsatzsteuer".
                    if (mFinanzamt.SteuerArt == MandantFinanzamtSteuerArt.Undefiniert)
                    {
                        steuerart = "IdNr";
                    }
                    else
                    {
                        steuerart = mFinanzamt.SteuerArt.ToString();
                    }

                    // SET writes back the same four key values the WHERE matches, so a hit changes
                    // only IdNrStatus. The values are passed in the order the named parameters
                    // first appear: office, client, kind, number, status.
                    const string COMMAND1 = "UPDATE mandantenfinanzamt SET Finanzamtnummer=@Finanzamtnummer, Mandantennummer=@Mandantennummer, Steuerart=@Steuerart, Steuernummer=@Steuernummer, IdNrStatus=@IdNrStatus " +
                                             "WHERE Mandantennummer=@Mandantennummer AND Finanzamtnummer=@Finanzamtnummer AND Steuerart=@Steuerart AND Steuernummer=@Steuernummer";
                    int res = VallaliaDataConnector.ExecuteNonQuery(connectionOrg, COMMAND1,
                                         mFinanzamt.FinanzamtsNummer,
                                         mandantennummer,
                                         steuerart,
                                         mFinanzamt.Steuernummer,
                                         steuerIdStatus);
                    // Zero affected rows means no row with this key was updated, so the entry is
                    // inserted with the same five values in the same order.
                    if (res == 0)
                    {
                        const string COMMAND2 = "INSERT INTO mandantenfinanzamt(Finanzamtnummer, Mandantennummer, Steuerart, Steuernummer, IdNrStatus) VALUES(@Finanzamtnummer, @Mandantennummer, @Steuerart, @Steuernummer, @IdNrStatus)";
                        VallaliaDataConnector.ExecuteNonQuery(connectionOrg, COMMAND2,
                        mFinanzamt.FinanzamtsNummer,
                        mandantennummer,
                        steuerart,
                        mFinanzamt.Steuernummer,
                        steuerIdStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Speichert die Steuernummern zu einem Mandanten
        /// </summary>
        /// <param name="connectionOrg">Die Datenbank connection</param>
        /// <param name="mandantennummer">Die Mandanntennummer</param>
        /// <param name="steuernummernCollection">Die Steuernummer des Mandschanten</param>
        /// <param name="steuerart">Die Steuerart</param>
        /// <param name="steuerIdStatus">Der Status der SteuerIDs (DE oder EU)</param>
        public static void SaveSteuernummern(VallaliaDbConnection connectionOrg, uint mandantennummer,
                                             SteuernummerCollection steuernummernCollection, string steuerart,
                                             string steuerIdStatus)
        {
            // Here a client number of 0 is skipped as well as a null collection. Every entry is
            // stored under the caller's steuerart, whatever its own SteuerArt is, so two entries
            // with the same office and number but different SteuerArt map to one row.
            if (steuernummernCollection != null && mandantennummer >= 1)
            {
                foreach (MandantenFinanzamt mFinanzamt in steuernummernCollection)
                {
                    // Same update-then-insert as the first overload; both copies of the statements
                    // must be kept alike.
                    const string COMMAND1 = "UPDATE mandantenfinanzamt SET Finanzamtnummer=@Finanzamtnummer, Mandantennummer=@Mandantennummer, Steuerart=@Steuerart, Steuernummer=@Steuernummer, IdNrStatus=@IdNrStatus " +
                                             "WHERE Mandantennummer=@Mandantennummer AND Finanzamtnummer=@Finanzamtnummer AND Steuerart=@Steuerart AND Steuernummer=@Steuernummer";
                    int res = VallaliaDataConnector.ExecuteNonQuery(connectionOrg, COMMAND1,
                                         mFinanzamt.FinanzamtsNummer,
                                         mandantennummer,
                                         steuerart,
                                         mFinanzamt.Steuernummer,
                                         steuerIdStatus);
                    if (res == 0)
                    {
                        const string COMMAND2 = "INSERT INTO mandantenfinanzamt(Finanzamtnummer, Mandantennummer, Steuerart, Steuernummer, IdNrStatus) VALUES(@Finanzamtnummer, @Mandantennummer, @Steuerart, @Steuernummer, @IdNrStatus)";
                        VallaliaDataConnector.ExecuteNonQuery(connectionOrg, COMMAND2,
                        mFinanzamt.FinanzamtsNummer,
                        mandantennummer,
                        steuerart,
                        mFinanzamt.Steuernummer,
                        steuerIdStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Läd die Steuernummern zu einem Mandanten
        /// </summary>
        /// <param name="org">Die Datenbank connection</param>
        /// <param name="mandantennummer">Die Mandanntennummer</param>
        public static SteuernummerCollection LoadSteuernummer(VallaliaDbConnection org, uint mandantennummer)
        {
            List<MandantenFinanzamt> liste = new List<MandantenFinanzamt>();
            // Only the client's own columns are read, without the office join, so the result
            // carries office number, number and kind but no office data.
            const string COMMAND = "SELECT Finanzamtnummer, Steuerart, Steuernummer FROM Mandantenfinanzamt WHERE Mandantennummer = @mandnr";
            using (var reader = VallaliaDataConnector.ExecuteReader(org, COMMAND, mandantennummer))
            {
                while (reader.Read())
                {
                    int finanzamtnummer = VallaliaSQLValues.GetInt(reader, 0);
                    var steuerartString = VallaliaSQLValues.GetString(reader, 1);
                    var steuernummer = VallaliaSQLValues.GetString(reader, 2);
                    // A row is skipped if it has no office number, no kind or no number, or if its
                    // kind text maps to Undefiniert. So an entry saved as "IdNr" comes back only if
                    // GetSteuerArtFromString maps it to a known kind.
                    if (finanzamtnummer > 0
                        && (!String.IsNullOrEmpty(steuerartString))
                        && (!String.IsNullOrEmpty(steuernummer)))
                    {
                        MandantFinanzamtSteuerArt steuerart = MandantenFinanzamt.GetSteuerArtFromString(steuerartString);
                        if (steuerart != MandantFinanzamtSteuerArt.Undefiniert)
                        {
                            // The cast cannot wrap, because only office numbers above zero reach
                            // this point.
                            MandantenFinanzamt mandantenFinanzamt =
                                new MandantenFinanzamt((uint)finanzamtnummer, steuernummer, steuerart);
                            liste.Add(mandantenFinanzamt);
                        }
                    }
                }
            }
            // The List overload of the constructor is chosen, so the collection keeps this list
            // itself. With no matching rows the collection is empty, never null.
            return new SteuernummerCollection(liste);
        }

        /// <summary>
        /// Lädt die Steuernummern zu einer Mandanntennummer.
        /// </summary>
        /// <param name="org">Die Datenbank connection</param>
        /// <param name="mandantennummer">Die Mandanntennummer</param>
        /// <returns>Ein Wörterbuch, welches verschiedene Steuernummern zu der Mandantennummer als Schlüssel enthält</returns>
        public static Dictionary<uint, List<SteuerNummer>> LoadSteuernummer(VallaliaDbConnection org,
                                                                      IEnumerable<uint> mandantennummer)
        {
            // Column indexes below follow this list: 0 is the client, 1 the office, 2 the kind, 3
            // the number, 4 to 9 office data from the join, and 10 IdNrStatus. Each index is one
            // higher than in SteuerNummernDbReader because of the leading client column.
            string commnand = "SELECT MandantenFinanzamt.Mandantennummer, MandantenFinanzamt.Finanzamtnummer, MandantenFinanzamt.Steuerart, MandantenFinanzamt.Steuernummer, Finanzaemter.FinanzamtsName, Finanzaemter.Adresscode, Finanzaemter.Bankverbindung, Finanzaemter.Bankbezeichnung, Finanzaemter.Kontonummer, Finanzaemter.Bundesland, MandantenFinanzamt.IdNrStatus " +
                                "FROM MandantenFinanzamt LEFT JOIN Finanzaemter ON MandantenFinanzamt.Finanzamtnummer = Finanzaemter.Finanzamtsnummer";

            // The enumerable is copied once, so it is enumerated only here and its count can be
            // checked.
            List<uint> liste = null;
            if (mandantennummer != null)
            {
                liste = new List<uint>(mandantennummer);
            }

            // A null or empty set adds no WHERE, so the rows of all clients are read. For example,
            // an empty array returns tax numbers for every client in the table.
            if (liste != null && liste.Count > 0)
            {
                commnand += " WHERE MandantenFinanzamt.Mandantennummer IN (" +
                              VallaliaDbUtils.JoinCollection(liste, ServerTypes.PostgreSQL) + ")";
            }

            // Sorting by client first keeps each client's rows together and each list in office,
            // kind, number order.
            commnand += " ORDER BY MandantenFinanzamt.Mandantennummer, MandantenFinanzamt.Finanzamtnummer, MandantenFinanzamt.Steuerart, MandantenFinanzamt.Steuernummer";

            var dict = new Dictionary<uint, List<SteuerNummer>>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(org, commnand))
            {
                while (reader.Read())
                {
                    int mdnr = VallaliaSQLValues.GetInt(reader, 0);
                    // Rows with a client number of zero or below are ignored.
                    if (mdnr > 0)
                    {
                        List<SteuerNummer> il;
                        uint mn = (uint)mdnr;
                        // A list is created on the first row of a client, before the office check.
                        // A client whose rows all lack a positive office number still gets a key
                        // with an empty list, while requested clients with no rows at all get no
                        // key.
                        if (!dict.TryGetValue(mn, out il))
                        {
                            dict.Add(mn, il = new List<SteuerNummer>());
                        }

                        int finanzamt = VallaliaSQLValues.GetInt(reader, 1);
                        if (finanzamt > 0)
                        {
                            uint fanr = (uint)finanzamt;
                            // Column 6 is Bankverbindung in the select list. Its value fills the
                            // seventh constructor argument, the slot SteuerNummernDbReader fills
                            // from its own Bankverbindung column, index 5.
                            int idNrStatus = VallaliaSQLValues.GetInt(reader, 6);
                            // Negative values are clamped to 0 before the unsigned cast, which
                            // would otherwise wrap, e.g. -1 to 4294967295.
                            if (idNrStatus < 0)
                            {
                                idNrStatus = 0;
                            }

                            var steuerIdStatus = (uint)idNrStatus;

                            SteuerNummer sn;
                            var steuerart = VallaliaSQLValues.GetString(reader, 2);

                            // Same case-insensitive choice as in SteuerNummernDbReader. Only
                            // SteuerIdNummer gets column 10, IdNrStatus, as text.
                            if (string.Equals(steuerart, "IdNr", StringComparison.OrdinalIgnoreCase) || string.Equals(steuerart, "IdNr (weitere)", StringComparison.OrdinalIgnoreCase))
                            {
                                sn = new SteuerIdNummer(fanr,
                                    steuerart,
                                    VallaliaSQLValues.GetString(reader, 3),
                                    VallaliaSQLValues.GetString(reader, 4),
                                    VallaliaSQLValues.GetString(reader, 5),
                                    VallaliaSQLValues.GetString(reader, 9),
                                    steuerIdStatus,
                                    VallaliaSQLValues.GetString(reader, 7),
                                    VallaliaSQLValues.GetDecimal(reader, 8),
                                    VallaliaSQLValues.GetString(reader, 10));
                            }
                            else
                            {
                                // Argument order matches SteuerNummernDbReader shifted by one
                                // column: number, name, address code, Bundesland from column 9,
                                // the column 6 value, Bankbezeichnung from column 7, and
                                // Kontonummer from column 8.
                                sn = new SteuerNummer(fanr, steuerart, VallaliaSQLValues.GetString(reader, 3),
                                    VallaliaSQLValues.GetString(reader, 4), VallaliaSQLValues.GetString(reader, 5), VallaliaSQLValues.GetString(reader, 9), steuerIdStatus, VallaliaSQLValues.GetString(reader, 7), VallaliaSQLValues.GetDecimal(reader, 8));
                            }

                            il.Add(sn);
                        }
                    }
                }
            }
            return dict;
        }
    }
}
