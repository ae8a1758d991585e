using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Diagnostics;
using System.Threading;
using Vallalia.ApplicationServices;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Security;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    public static partial class VorgangManager
    {
        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="laufwerk">Laufwerk für die Verbindung zur Kanzleidatenbank</param>
        /// <param name="bereichNr">Löst eine Exception aus, wenn ungültig.</param>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <param name="sachbearbeiter">Liste von Sachbearbeitern die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Sachbearbeiter kein Filter angewendet.</param>
        /// <param name="status">Liste mit Status-Werten auf die die Suche angewendet wird.</param>
        /// <param name="auftragscodes">Liste von Mandanten- und Standardaufträgen die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Mandanten- und Standardaufträge kein Filter angewendet.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(string laufwerk, int bereichNr, DateTime vonDatum, DateTime bisDatum, 
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter, IEnumerable<VorgangStatus> status, 
            IEnumerable<string> auftragscodes) 
            where T : LeaErfassungBase, new()
        {
            // Forwards without loading the full text.
            return LoadVorgaenge<T>(laufwerk, bereichNr, vonDatum, bisDatum, adresscodes, sachbearbeiter, status, auftragscodes, false);
        }

        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="laufwerk">Laufwerk für die Verbindung zur Kanzleidatenbank</param>
        /// <param name="bereichNr">Löst eine Exception aus, wenn ungültig.</param>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <param name="sachbearbeiter">Liste von Sachbearbeitern die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Sachbearbeiter kein Filter angewendet.</param>
        /// <param name="status">Liste mit Status-Werten auf die die Suche angewendet wird.</param>
        /// <param name="auftragscodes">Liste von Mandanten- und Standardaufträgen die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Mandanten- und Standardaufträge kein Filter angewendet.</param>
        /// <param name="loadFullText">true wenn der Langtext geladen werden soll. Wird das true angegeben werden eine (abhängig der Anzahl um eine oder auch nrehr Zeitintensiven Selects) ausgeführt.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(string laufwerk, int bereichNr, DateTime vonDatum, DateTime bisDatum, 
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter, IEnumerable<VorgangStatus> status, 
            IEnumerable<string> auftragscodes, bool loadFullText)
            where T : LeaErfassungBase, new()
        {
            // Throws on an invalid drive before any connection is made.
            ArgChecker.CheckLaufwerk(laufwerk, false);

            if (bereichNr < 1)
                throw new ArgumentException("Keine Bereichsnummer angegeben.");

            #region Ermitteln, ob die Abfrage über die lokale Verbindung ausgeführt wird
            // With no filter set, the query runs over the local connection; with any filter, it
            // goes to the database server.
            bool executeInternal = true;
            if (adresscodes != null || sachbearbeiter != null || status != null || auftragscodes != null ||
                vonDatum > DateTime.MinValue || bisDatum < DateTime.MaxValue)
            {
                // falls irgend ein Filter gesetzt ist soll die Abfrage trotzdem direkt an den Datenbankserver gehen.
                executeInternal = false;
            }

            #endregion

            // Exactly one of the two connections is opened; the other stays null and the using
            // blocks skip it.
            using (RemoteConnection rvorg = (executeInternal ? null : VallaliaConnection.GetRemoteConnection(laufwerk, VallaliaDbTypEnum.Vorg, (uint)bereichNr)))
            using (VallaliaDbConnection vorg = (rvorg == null ? new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vorg, (uint)bereichNr, true) : null))
            {
                List<T> retval;
                if (rvorg == null)
                {
                    retval = LoadVorgaenge<T>(vorg, vonDatum, bisDatum, adresscodes, sachbearbeiter,
                        status, auftragscodes, false);
                }
                else
                {
                    retval = LoadVorgaenge<T>(rvorg, vonDatum, bisDatum, adresscodes, sachbearbeiter,
                        status, auftragscodes);
                }

                // Long texts are loaded through whichever connection was opened.
                if (loadFullText && retval.Count > 0)
                    LoadFullText(rvorg, vorg, retval);

                return retval;
            }
        }

        /// <summary>
        /// Lädt den vollen Text vorgangs-ID-weise und modifiziert vorgs entsprechend.
        /// </summary>
        private static void LoadFullText<T>(RemoteConnection rvorg, VallaliaDbConnection lvorg, List<T> vorgs)
            where T : LeaErfassungBase
        {
            // IDs are sent in chunks of at most 10000 to keep the IN list of each query bounded.
            const int count = 10000;
            int p = Math.Min(count, vorgs.Count);
            Dictionary<int, T> dict = new Dictionary<int, T>(p);
            // Room for about 11 characters per ID including the comma.
            StringBuilder idClip = new StringBuilder(11 * p);

            for (int i = 0; i < vorgs.Count; i += 10000)
            {
                // The dictionary and clip are rebuilt for each chunk: 25000 entries give chunks of
                // 10000, 10000 and 5000.
                BuildVorgDict(vorgs, i, Math.Min(vorgs.Count - i, count), dict, idClip);
                LoadFullText(rvorg, lvorg, dict, idClip.ToString());
            }
        }

        /// <summary>
        /// Puts the decoded long text into the matching object of the dictionary; entries without a
        /// long text keep their short text.
        /// </summary>
        private static void LoadFullText<T>(RemoteConnection rvorg, VallaliaDbConnection lvorg,
            IDictionary<int, T> vorgDict, string idClip)
            where T : LeaErfassungBase
        {
            string query = "SELECT VorgangID, Anlage FROM VorgangAnlage WHERE VorgangID IN (" + idClip + ") AND Typ = 0";
            // A remote connection returns a DataTable, which is read through the same reader code
            // as the local query.
            using (var dt = rvorg == null ? null : rvorg.ExecuteQuery(query))
            using (DbDataReader reader = (dt != null ? dt.CreateDataReader() : VallaliaDataConnector.ExecuteReader(lvorg, query)))
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(1))
                    {
                        // Every returned ID must be in the dictionary, since the query only asks
                        // for those IDs.
                        T lea = vorgDict[VallaliaSQLValues.GetInt(reader, 0)];
                        byte[] binLongtext = (byte[])reader[1]; // No NullCheck necessary as SQL Anlage (BLOB) can not be NULL
                        lea.Text = Encoding.Unicode.GetString(binLongtext);
                    }
                }
            }
        }

        [Obsolete("Schreibfehler, bitte korrigierte Fassung verwenden.", true)]
        [CLSCompliant(false)]
        public static List<T> LoadVorgangaenge<T>(string wmDrive, uint bereichNr, string adresscode)
            where T : LeaErfassungBase, new()
        {
            // Forwards to the correctly spelled method.
            return LoadVorgaenge<T>(wmDrive, (int)bereichNr, adresscode);
        }

        [Obsolete("Schreibfehler, bitte korrigierte Fassung verwenden.", true)]
        public static List<T> LoadVorgangaenge<T>(VallaliaDbConnection vorg, string adresscode)
            where T : LeaErfassungBase, new()
        {
            // Forwards to the correctly spelled method.
            return LoadVorgaenge<T>(vorg, adresscode);
        }

        /// <summary>
        /// Gibt alle Vorgängen die bisher unter der angegebenen Adresse abgelegt sind zurück.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="wmDrive">Das Startlaufwerk des Winmenüs</param>
        /// <param name="adresscode">der Adresscode unter dem die Vorgänge abgelegt sind</param>
        /// <param name="bereichNr">Bereichsnummer</param>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        public static List<T> LoadVorgaenge<T>(string wmDrive, int bereichNr, string adresscode) 
            where T : LeaErfassungBase, new()
        {
            // Opens its own connection to the Vorgang database for this one call.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, (uint)bereichNr, true))
            {
                return LoadVorgaenge<T>(vorg, adresscode);
            }
        }

        /// <summary>
        /// Gibt alle Vorgängen die bisher unter der angegebenen Adresse abgelegt sind zurück.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Die Kanzleidatenbank-Verbindung zur Kanzlei 
        /// des Sachbearbeiters.</param> 
        /// <param name="adresscode">der Adresscode unter dem die Vorgänge abgelegt sind</param>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        public static List<T> LoadVorgaenge<T>(VallaliaDbConnection vorg, string adresscode) 
            where T : LeaErfassungBase, new()
        {
            // Invalid address codes throw before the query is built.
            ArgChecker.CheckAdresscode(adresscode);

            string query = "SELECT Vorgänge.ID, Vorgänge.Adresscode, Vorgänge.LeistungsNr, Vorgänge.Auftrag, Vorgänge.VZR, Vorgänge.SachbearbNr, " +
                "Vorgänge.Status, Vorgänge.BeginDatum, Vorgänge.GesprPartner, Vorgänge.Zeit, Vorgänge.GesamtBetrag, Vorgänge.RechnungsNr, Vorgänge.Firma, " +
                "Vorgänge.RechnungsDatum, Vorgänge.RechnungsPosition, Vorgänge.RgErloesAnteil, Vorgänge.ArtikelNr, Vorgänge.KurzInfo, " +
                "Vorgänge.AnzahlAnlagen, Vorgänge.Kategorie, Vorgänge.Menge, Vorgänge.Einzelbetrag " +
                "FROM Vorgänge WHERE ";
            // On the SQL Server both sides are compared in lower case; other servers compare the
            // column directly with the lower-cased code.
            if (vorg.ServerType == ServerTypes.MSSQL)
                query += "LOWER(Vorgänge.Adresscode) = @Adresscode";
            else query += "Vorgänge.Adresscode = @Adresscode";
            // Newest entries first, and the ID breaks ties within the same date.
            query += " ORDER BY Vorgänge.BeginDatum DESC, Vorgänge.ID DESC";

            List<T> vorgaenge = new List<T>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, query, adresscode.ToLower()))
            {
                // Column 9 is Zeit; its type decides how the duration is read.
                bool isZeitDateTime = reader.GetFieldType(9) == typeof(DateTime);
                while (reader.Read())
                {
                    T lea = new T();
                    LoadLeaFromReader(reader, lea, isZeitDateTime);

                    vorgaenge.Add(lea);
                }
            }
            return vorgaenge;
        }

        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type, LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(VallaliaDbConnection vorg, DateTime vonDatum, DateTime bisDatum,
            IEnumerable<string> adresscodes)
            where T : LeaErfassungBase, new()
        {
            // Forwards with no clerk filter.
            return LoadVorgaenge<T>(vorg, vonDatum, bisDatum, adresscodes, (IEnumerable<int>)null);
        }

        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type, LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <param name="sachbearbeiter">Liste von Sachbearbeitern die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Sachbearbeiter kein Filter angewendet.</param>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(VallaliaDbConnection vorg, DateTime vonDatum, DateTime bisDatum,
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter)
            where T : LeaErfassungBase, new()
        {
            // Forwards with no status or order filter and without long texts.
            return LoadVorgaenge<T>(vorg, vonDatum, bisDatum, adresscodes, sachbearbeiter, null, null, false);
        }

        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type, LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <param name="sachbearbeiter">Liste von Sachbearbeitern die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Sachbearbeiter kein Filter angewendet.</param>
        /// <param name="status">Liste mit Status-Werten auf die die Suche angewendet wird.</param>
        /// <param name="auftragscodes">Liste von Mandanten- und Standardaufträgen die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Mandanten- und Standardaufträge kein Filter angewendet.</param>
        /// <param name="loadFullText">true wenn der Langtext geladen werden soll. Wird das true angegeben werden eine (abhängig der Anzahl um eine oder auch nrehr Zeitintensiven Selects) ausgeführt.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(VallaliaDbConnection vorg, DateTime vonDatum, DateTime bisDatum,
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter, IEnumerable<VorgangStatus> status,
            IEnumerable<string> auftragscodes, bool loadFullText = false)
            where T : LeaErfassungBase, new()
        {
            // Forwards with no service type filter.
            return LoadVorgaenge<T>(vorg, vonDatum, bisDatum, adresscodes, sachbearbeiter, status, auftragscodes, (IEnumerable<int>)null, loadFullText);
        }

        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type, LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <param name="sachbearbeiter">Liste von Sachbearbeitern die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Sachbearbeiter kein Filter angewendet.</param>
        /// <param name="status">Liste mit Status-Werten auf die die Suche angewendet wird.</param>
        /// <param name="auftragscodes">Liste von Mandanten- und Standardaufträgen die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Mandanten- und Standardaufträge kein Filter angewendet.</param>
        /// <param name="leaTypIds">Liste von Nummern der zu suchenden Leistungstypen. Wird null angegeben, wird auf die Leistungstypen kein Filter angewendet.</param>
        /// <param name="loadFullText">true wenn der Langtext geladen werden soll. Wird das true angegeben werden eine (abhängig der Anzahl um eine oder auch nrehr Zeitintensiven Selects) ausgeführt.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(VallaliaDbConnection vorg, DateTime vonDatum, DateTime bisDatum,
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter, IEnumerable<VorgangStatus> status,
            IEnumerable<string> auftragscodes, IEnumerable<int> leaTypIds, bool loadFullText = false)
            where T : LeaErfassungBase, new()
        {
            // The filters go into the SQL text itself, so no parameters are passed.
            string query = GetSqlString(vorg.ServerType, vonDatum, bisDatum, adresscodes,
                sachbearbeiter, status, auftragscodes, leaTypIds);

            List<T> retval = new List<T>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, query))
            {
                // Column 9 is Zeit; its type decides how the duration is read.
                bool isZeitDateTime = reader.GetFieldType(9) == typeof(DateTime);
                while (reader.Read())
                {
                    T lea = new T();
                    LoadLeaFromReader(reader, lea, isZeitDateTime);

                    retval.Add(lea);
                }
            }

            // Long texts are loaded over the same local connection.
            if (loadFullText && retval.Count > 0)
                LoadFullText<T>(null, vorg, retval);

            return retval;
        }

        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type, LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(RemoteConnection vorg, DateTime vonDatum, DateTime bisDatum,
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter)
            where T : LeaErfassungBase, new()
        {
            // Forwards with no status or order filter.
            return LoadVorgaenge<T>(vorg, vonDatum, bisDatum, adresscodes, sachbearbeiter, null, null);
        }

        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type, LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <param name="sachbearbeiter">Liste von Sachbearbeitern die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Sachbearbeiter kein Filter angewendet.</param>
        /// <param name="status">Liste mit Status-Werten auf die die Suche angewendet wird.</param>
        /// <param name="auftragscodes">Liste von Mandanten- und Standardaufträgen die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Mandanten- und Standardaufträge kein Filter angewendet.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(RemoteConnection vorg, DateTime vonDatum, DateTime bisDatum,
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter, IEnumerable<VorgangStatus> status,
            IEnumerable<string> auftragscodes)
            where T : LeaErfassungBase, new()
        {
            // Forwards with no service type filter.
            return LoadVorgaenge<T>(vorg, vonDatum, bisDatum, adresscodes, sachbearbeiter, status, auftragscodes, null);
        }

        /// <summary>
        /// Gibt alle Vorgängen im angegebenen Zeitraum zurück die dem übergebenen Adresscode entsprechen.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type, LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        /// <param name="vonDatum">Beginndatum</param>
        /// <param name="bisDatum">Endedatum</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <param name="sachbearbeiter">Liste von Sachbearbeitern die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Sachbearbeiter kein Filter angewendet.</param>
        /// <param name="status">Liste mit Status-Werten auf die die Suche angewendet wird.</param>
        /// <param name="auftragscodes">Liste von Mandanten- und Standardaufträgen die für die Suche verwendet werden. Wenn null angegeben ist, wird auf die Mandanten- und Standardaufträge kein Filter angewendet.</param>
        /// <param name="leaTypIds">Liste von Nummern der zu suchenden Leistungstypen. Wird null angegeben, wird auf die Leistungstypen kein Filter angewendet.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        /// <exception cref="VallaliaSecAgentException"><para>Fehler im Berechtigungsmodul</para></exception>
        /// <exception cref="ApplicationException">Unvorhergesehener, nicht näher zugeordneter Fehler</exception>
        /// <returns>Eine Liste mit allen im Datumsbereich gefundenen Vorgänge. Die Vorgänge sind hierbei alphabetisch nach dem Mandantnennamen und Datum sortiert. Falls das Filterarray übergeben wurde ist zusätzlich der Memo nach den enthaltenden Stichwörtern im 
        /// angegebenen Sprach- und Ignorecase-Modus durchsucht.</returns>
        public static List<T> LoadVorgaenge<T>(RemoteConnection vorg, DateTime vonDatum, DateTime bisDatum,
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter, IEnumerable<VorgangStatus> status,
            IEnumerable<string> auftragscodes, IEnumerable<int> leaTypIds)
            where T : LeaErfassungBase, new()
        {
            List<T> list;
            // The remote query is always built with the Btr_MSSQL syntax.
            string query = GetSqlString(ServerTypes.MSSQL, vonDatum, bisDatum, adresscodes,
                sachbearbeiter, status, auftragscodes, leaTypIds);

            using (DataTable dt = vorg.ExecuteQuery(query))
            {
                list = new List<T>(dt.Rows.Count);
                // Column 9 is Zeit; its type decides how the duration is read.
                bool isZeitDateTime = dt.Columns[9].DataType == typeof(DateTime);
                foreach (DataRow row in dt.Rows)
                {
                    T lea = new T();
                    // This loader fills all 22 columns, including quantity and single amount.
                    LoadLeaFromDataRow(row, isZeitDateTime, lea);

                    list.Add(lea);
                }
            }
            return list;
        }

        /// <summary>
        /// Forwards with no address code filter.
        /// </summary>
        public static IEnumerable<int> EnumerateVorgIds(VallaliaDbConnection vorg, IEnumerable<int> categoryIds)
        {
            return EnumerateVorgIds(vorg, categoryIds, null);
        }

        /// <summary>
        /// Gibt alle Vorganges-Ids aufgrund der angegebenen Filter an, die Grundfilterung soll über diese Methode
        /// geschehen, die Vorgänge dann mit LoadVorgaenge nachgeladen werden.
        /// </summary>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        /// <param name="categoryIds">Liste von Kategorien die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf die Kategorie kein Filter angewendet.</param>
        /// <param name="adresscodes">Liste von Adresscodes die berücksichtigt werden sollen. Wenn null angegeben ist, wird auf den Adresscode kein Filter angewendet.</param>
        /// <exception cref="ArgumentException"><para>Ein ungültiger Wert wurde übergeben</para></exception>
        /// <exception cref="VallaliaDbException"><para>Datenbankfehler</para></exception>
        public static IEnumerable<int> EnumerateVorgIds(VallaliaDbConnection vorg, IEnumerable<int> categoryIds, IEnumerable<string> adresscodes)
        {
            // Each filter ends with " AND "; the trailing connector or the bare WHERE is cut
            // below.
            string query = "SELECT ID FROM Vorgänge WHERE ";

            if (categoryIds != null)
            {
                ICollection<int> coll = categoryIds as ICollection<int>;
                if (coll == null)
                    coll = new List<int>(categoryIds);

                // An empty category list means no filter on categories.
                if (coll.Count > 0)
                    query += "Kategorie IN (" + VallaliaDbUtils.JoinCollection(coll) + ") AND ";
            }
            if (adresscodes != null)
            {
                ICollection<string> coll = adresscodes as ICollection<string>;
                if (coll == null)
                    coll = new List<string>(adresscodes);

                if (coll.Count > 0)
                {
                    // On the SQL Server the codes are lowered before comparing; null or empty
                    // codes are passed on unchanged.
                    if (vorg.ServerType == ServerTypes.MSSQL)
                    {
                        List<string> lowerCaseAdrCodes = new List<string>(coll.Count);
                        foreach (string adrCode in adresscodes)
                        {
                            if (string.IsNullOrEmpty(adrCode))
                                lowerCaseAdrCodes.Add(adrCode);
                            else lowerCaseAdrCodes.Add(adrCode.ToLower());
                        }
                        query += "LOWER(Vorgänge.Adresscode) IN (" +
                            VallaliaDbUtils.JoinCollection(lowerCaseAdrCodes, vorg.ServerType) + ")";
                    }
                    else
                    {
                        query += "Vorgänge.Adresscode IN (" +
                            VallaliaDbUtils.JoinCollection(coll, vorg.ServerType) + ")";
                    }
                }
            }

            // Removes the trailing " AND " (5 characters) or the bare " WHERE " (7 characters).
            if (query.EndsWith(" AND "))
            {
                query = query.Remove(query.Length - 5);
            }
            else if (query.EndsWith(" WHERE "))
            {
                query = query.Remove(query.Length - 7);
            }

            // The reader stays open while the caller iterates, so the query only runs when the
            // enumeration starts.
            using (var reader = VallaliaDataConnector.ExecuteReader(vorg, query))
            {
                while (reader.Read())
                {
                    yield return reader.GetInt32(0);
                }
            }
        }

        /// <summary>
        /// Filters by date within the given month, not by order code.
        /// </summary>
        public static IEnumerable<T> EnumerateVorgaenge<T>(VallaliaDbConnection vorg, string adresscode, MonatJahr leaMonat)
            where T : LeaErfassungBase, new()
        {
            return EnumerateVorgaenge<T>(vorg, adresscode, null, leaMonat, true);
        }

        /// <summary>
        /// Gibt alle Vorgänge der angegebenen Adresse zum angegebenen Auftrag und Zeitraum zurück.
        /// </summary>
        /// <param name="vorg">Verwendete Verbindung (muss über einen Berechtigten Benutzer geöffnet sein)</param>
        public static IEnumerable<T> EnumerateVorgaenge<T>(VallaliaDbConnection vorg, string adresscode, string auftragscode, MonatJahr zeitraum)
            where T : LeaErfassungBase, new()
        {
            // Filters by order code and period.
            return EnumerateVorgaenge<T>(vorg, adresscode, auftragscode, zeitraum, false);
        }

        /// <summary>
        /// Lazily returns entries of one address, either by begin date within the month or by order
        /// code and VZR.
        /// </summary>
        private static IEnumerable<T> EnumerateVorgaenge<T>(VallaliaDbConnection vorg, string adresscode, 
            string auftragscode, MonatJahr zeitraum, bool dateBased)
            where T : LeaErfassungBase, new()
        {
            string query = "SELECT Vorgänge.ID, Vorgänge.Adresscode, Vorgänge.LeistungsNr, Vorgänge.Auftrag, Vorgänge.VZR, Vorgänge.SachbearbNr, " +
                "Vorgänge.Status, Vorgänge.BeginDatum, Vorgänge.GesprPartner, Vorgänge.Zeit, Vorgänge.GesamtBetrag, Vorgänge.RechnungsNr, Vorgänge.Firma, " +
                "Vorgänge.RechnungsDatum, Vorgänge.RechnungsPosition, Vorgänge.RgErloesAnteil, Vorgänge.ArtikelNr, Vorgänge.KurzInfo, " +
                "Vorgänge.AnzahlAnlagen, Vorgänge.Kategorie, Vorgänge.Menge, Vorgänge.Einzelbetrag " +
                "FROM Vorgänge\r\nWHERE Adresscode = ? AND ";
            // Positional parameters: address code first, then two date bounds or code and VZR.
            ArrayList args = new ArrayList(3);
            args.Add(adresscode);
            if (dateBased)
            {
                query += "Vorgänge.BeginDatum >= ? AND Vorgänge.BeginDatum <= ?";
                args.Add(zeitraum.FirstDay);
                // The end bound is the last second of the last day of the month.
                args.Add(zeitraum.LastDay.AddDays(1).AddSeconds(-1));
            }
            else
            {
                query += "Vorgänge.Auftrag = ? AND Vorgänge.VZR = ?";
                args.Add(auftragscode);
                args.Add(zeitraum.ToFloat);
            }

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, query, args.ToArray()))
            {
                // Column 9 is Zeit; its type decides how the duration is read.
                bool isDate = reader.GetFieldType(9) == typeof(DateTime);

                while (reader.Read())
                {
                    T lea = new T();
                    LoadLeaFromReader(reader, lea, isDate);
                    yield return lea;
                }
            }
        }

        /// <summary>
        /// Builds the SELECT with all filters as literal SQL; null or empty lists add no condition.
        /// </summary>
        private static string GetSqlString(ServerTypes serverType, DateTime vonDatum, DateTime bisDatum,
            IEnumerable<string> adresscodes, IEnumerable<int> sachbearbeiter, IEnumerable<VorgangStatus> status,
            IEnumerable<string> auftragscodes, IEnumerable<int> leaTypIds)
        {
            string query = "SELECT Vorgänge.ID, Vorgänge.Adresscode, Vorgänge.LeistungsNr, Vorgänge.Auftrag, Vorgänge.VZR, Vorgänge.SachbearbNr, " +
                "Vorgänge.Status, Vorgänge.BeginDatum, Vorgänge.GesprPartner, Vorgänge.Zeit, Vorgänge.GesamtBetrag, Vorgänge.RechnungsNr, Vorgänge.Firma, " +
                "Vorgänge.RechnungsDatum, Vorgänge.RechnungsPosition, Vorgänge.RgErloesAnteil, Vorgänge.ArtikelNr, Vorgänge.KurzInfo, " +
                "Vorgänge.AnzahlAnlagen, Vorgänge.Kategorie, Vorgänge.Menge, Vorgänge.Einzelbetrag " +
                "FROM Vorgänge WHERE ";


            #region Filter
            // MinValue and MaxValue mean open bounds; dates are cut to the day.
            if (vonDatum > DateTime.MinValue)
                query += "Vorgänge.BeginDatum >= " + VallaliaDbUtils.DateToSQL(vonDatum.Date, serverType) + " AND ";
            // The end day counts in full: up to 23:59:59 of bisDatum.
            if (bisDatum < DateTime.MaxValue)
                query += "Vorgänge.BeginDatum <= " + VallaliaDbUtils.DateToSQL(bisDatum.Date.AddDays(1).AddSeconds(-1), serverType) + " AND ";
            if (sachbearbeiter != null)
            {
                ICollection<int> coll = sachbearbeiter as ICollection<int>;
                if (coll == null)
                    coll = new List<int>(sachbearbeiter);

                if (coll.Count > 0)
                    query += "Vorgänge.SachbearbNr IN (" + VallaliaDbUtils.JoinCollection(coll, ServerTypes.MSSQL) + ") AND ";
            }
            if (leaTypIds != null)
            {
                ICollection<int> coll = leaTypIds as ICollection<int>;
                if (coll == null)
                    coll = new List<int>(leaTypIds);

                if (coll.Count > 0)
                    query += "Vorgänge.LeistungsNr IN (" + VallaliaDbUtils.JoinCollection(coll) + ") AND ";
            }
            if (status != null)
            {
                List<string> statusValues = new List<string>();
                foreach (VorgangStatus stat in status)
                {
                    // Status values are compared as upper-case single letters.
                    statusValues.Add(((char)stat).ToString().ToUpper());
                }

                if (statusValues.Count > 0)
                {
                    // Only the SQL Server side upper-cases the column before comparing.
                    if (serverType == ServerTypes.MSSQL)
                    {
                        query += "UPPER(Vorgänge.Status) IN (" + VallaliaDbUtils.JoinCollection(statusValues, ServerTypes.MSSQL) + ") AND ";
                    }
                    else
                    {
                        query += "Vorgänge.Status IN (" + VallaliaDbUtils.JoinCollection(statusValues, ServerTypes.MSSQL) + ") AND ";
                    }
                }
            }
            if (adresscodes != null)
            {
                ICollection<string> coll = adresscodes as ICollection<string>;
                if (coll == null)
                    coll = new List<string>(adresscodes);

                if (coll.Count > 0)
                {
                    // On the SQL Server the codes are lowered before comparing; null or empty
                    // codes are passed on unchanged.
                    if (serverType == ServerTypes.MSSQL)
                    {
                        List<string> lowerCaseAdrCodes = new List<string>(coll.Count);
                        foreach (string adrCode in adresscodes)
                        {
                            if (string.IsNullOrEmpty(adrCode))
                                lowerCaseAdrCodes.Add(adrCode);
                            else lowerCaseAdrCodes.Add(adrCode.ToLower());
                        }
                        query += "LOWER(Vorgänge.Adresscode) IN (" +
                            VallaliaDbUtils.JoinCollection(lowerCaseAdrCodes, serverType) + ") AND ";
                    }
                    else
                    {
                        query += "Vorgänge.Adresscode IN (" +
                            VallaliaDbUtils.JoinCollection(coll, serverType) + ") AND ";
                    }
                }
            }
            if (auftragscodes != null)
            {
                ICollection<string> coll = auftragscodes as ICollection<string>;
                if (coll == null)
                    coll = new List<string>(auftragscodes);

                if (coll.Count > 0)
                {
                    // Order codes are lowered on the SQL Server in the same way as address codes.
                    if (serverType == ServerTypes.MSSQL)
                    {
                        List<string> lowerCaseAdrCodes = new List<string>(coll.Count);
                        foreach (string adrCode in coll)
                        {
                            if (string.IsNullOrEmpty(adrCode))
                                lowerCaseAdrCodes.Add(adrCode);
                            else lowerCaseAdrCodes.Add(adrCode.ToLower());
                        }
                        query += "LOWER(Vorgänge.Auftrag) IN (" +
                            VallaliaDbUtils.JoinCollection(lowerCaseAdrCodes, serverType) + ") AND ";
                    }
                    else
                    {
                        query += "Vorgänge.Auftrag IN (" +
                            VallaliaDbUtils.JoinCollection(coll, serverType) + ") AND ";
                    }
                }
            }
            #endregion

            // Remove trailing AND
            if (query.EndsWith(" AND "))
            {
                // Removes the trailing " AND " (5 characters).
                query = query.Remove(query.Length - 5);
            }
            // Falls überschüssiges 'WHERE' entfernen, weil kein giltiger Filter angegeben wurde.
            else if (query.EndsWith(" WHERE "))
            {
                // Removes the bare " WHERE " (7 characters).
                query = query.Remove(query.Length - 7);
            }
            return query;
        }

        /// <summary>
        /// Gibt alle Vorgängen mit Vorgangs-Ids die in der Übergabeliste stehen zurück.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="wmDrive">Das Startlaufwerk des Winmenüs</param>
        /// <param name="bereichNr">Bereichsnummer</param>
        /// <param name="vorgangIds">Eine Liste der zu suchenden Ids.</param>
        [Obsolete("LoadVorgaenge verwenden, Schreibfehler...", true)]
        [CLSCompliant(false)]
        public static List<T> LoadVorgangaenge<T>(string wmDrive, uint bereichNr, IEnumerable<int> vorgangIds)
            where T : LeaErfassungBase, new()
        {
            // Opens its own connection to the Vorgang database for this one call.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, true))
            {
                return LoadVorgaenge<T>(vorg, vorgangIds);
            }
        }

        /// <summary>
        /// Gibt alle Vorgängen mit Vorgangs-Ids die in der Übergabeliste stehen zurück.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="wmDrive">Das Startlaufwerk des Winmenüs</param>
        /// <param name="bereichNr">Bereichsnummer</param>
        /// <param name="vorgangIds">Eine Liste der zu suchenden Ids.</param>
        public static List<T> LoadVorgaenge<T>(string wmDrive, int bereichNr, IEnumerable<int> vorgangIds)
            where T : LeaErfassungBase, new()
        {
            // Opens its own connection to the Vorgang database for this one call.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Vorg, (uint)bereichNr, true))
            {
                return LoadVorgaenge<T>(vorg, vorgangIds);
            }
        }

        /// <summary>
        /// Gibt alle Vorgängen mit Vorgangs-Ids die in der Übergabeliste stehen zurück.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Die Kanzleidatenbank-Verbindung zur Kanzlei 
        /// des Sachbearbeiters.</param>
        /// <param name="vorgangIds">Eine Liste der zu suchenden Ids.</param>
        public static List<T> LoadVorgaenge<T>(VallaliaDbConnection vorg, IEnumerable<int> vorgangIds)
            where T : LeaErfassungBase, new()
        {
            // Null arguments throw; an empty ID list returns an empty list without a query.
            if (vorg == null)
                throw new ArgumentNullException("vorg");
            if (vorgangIds == null)
                throw new ArgumentNullException("vorgangIds");

            // The input is copied once, so a lazy sequence is enumerated only one time.
            var ids = new List<int>(vorgangIds);
            if (ids.Count == 0)
                return new List<T>();

            string query = "SELECT Vorgänge.ID, Vorgänge.Adresscode, Vorgänge.LeistungsNr, Vorgänge.Auftrag, Vorgänge.VZR, Vorgänge.SachbearbNr, " +
                "Vorgänge.Status, Vorgänge.BeginDatum, Vorgänge.GesprPartner, Vorgänge.Zeit, Vorgänge.GesamtBetrag, Vorgänge.RechnungsNr, Vorgänge.Firma, " +
                "Vorgänge.RechnungsDatum, Vorgänge.RechnungsPosition, Vorgänge.RgErloesAnteil, Vorgänge.ArtikelNr, Vorgänge.KurzInfo, " +
                "Vorgänge.AnzahlAnlagen, Vorgänge.Kategorie, Vorgänge.Menge, Vorgänge.Einzelbetrag " +
                "FROM Vorgänge WHERE Vorgänge.ID IN (" + VallaliaDbUtils.JoinCollection(ids, ServerTypes.MSSQL) + ")";
            // Newest entries first, and the ID breaks ties within the same date.
            query += " ORDER BY Vorgänge.BeginDatum DESC, Vorgänge.ID DESC";

            List<T> vorgaenge = new List<T>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, query))
            {
                // Column 9 is Zeit; its type decides how the duration is read.
                bool isZeitDateTime = reader.GetFieldType(9) == typeof(DateTime);
                while (reader.Read())
                {
                    T lea = new T();
                    LoadLeaFromReader(reader, lea, isZeitDateTime);

                    vorgaenge.Add(lea);
                }
            }
            return vorgaenge;
        }

        /// <summary>
        /// Returns null if the ID does not exist; the long text replaces the short text only when
        /// one is stored.
        /// </summary>
        public static T LoadVorgang<T>(VallaliaDbConnection vorg, int id, bool loadFullText) where T : LeaErfassungBase, new()
        {
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            // The ID is an int, so putting it into the SQL text directly cannot change the query.
            string query = "SELECT Vorgänge.ID, Vorgänge.Adresscode, Vorgänge.LeistungsNr, Vorgänge.Auftrag, Vorgänge.VZR, Vorgänge.SachbearbNr, " +
                "Vorgänge.Status, Vorgänge.BeginDatum, Vorgänge.GesprPartner, Vorgänge.Zeit, Vorgänge.GesamtBetrag, Vorgänge.RechnungsNr, Vorgänge.Firma, " +
                "Vorgänge.RechnungsDatum, Vorgänge.RechnungsPosition, Vorgänge.RgErloesAnteil, Vorgänge.ArtikelNr, Vorgänge.KurzInfo, " +
                "Vorgänge.AnzahlAnlagen, Vorgänge.Kategorie, Vorgänge.Menge, Vorgänge.Einzelbetrag " +
                "FROM Vorgänge WHERE Vorgänge.ID = " + id.ToString();

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, query))
            {
                // Column 9 is Zeit; its type decides how the duration is read.
                bool isZeitDateTime = reader.GetFieldType(9) == typeof(DateTime);
                if (reader.Read())
                {
                    T lea = new T();
                    LoadLeaFromReader(reader, lea, isZeitDateTime);

                    string longText;
                    if (loadFullText && LoadFullText(vorg, lea.Id, out longText))
                        lea.Text = longText;

                    return lea;
                }
            }
            return default(T);
        }

        [Obsolete("LoadVorgaenge verwenden, Schreibfehler...", true)]
        public static List<T> LoadVorgangaenge<T>(VallaliaDbConnection vorg, IEnumerable<int> vorgangIds)
            where T : LeaErfassungBase, new()
        {
            // Forwards to the correctly spelled method.
            return LoadVorgaenge<T>(vorg, vorgangIds);
        }

        /// <summary>
        /// Lädt den angegebenen Vorgang erneut
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Die Kanzleidatenbank-Verbindung zur Kanzlei 
        /// des Sachbearbeiters.</param>
        /// <param name="vorgaenge">Eine Liste der zu suchenden Ids.</param>
        /// <param name="notFound">out: Die Vorgänge, welche nicht gefunden worden sind (null, wenn alle gefunden wurden)</param>
        /// <param name="loadFullText">true wenn der Langtext geladen werden soll. Wird das true angegeben werden eine (abhängig der Anzahl um eine oder auch nrehr Zeitintensiven Selects) ausgeführt.</param>
        public static bool LoadVorgaenge<T>(VallaliaDbConnection vorg, IEnumerable<T> vorgaenge,
            out List<T> notFound, bool loadFullText) where T : LeaErfassungBase
        {
            // Reloads the given objects in place by their IDs and reports those that no longer
            // exist.
            if (vorgaenge == null)
                throw new ArgumentNullException("vorgaenge");
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            Dictionary<int, T> dict = new Dictionary<int, T>();
            foreach (T lea in vorgaenge)
            {
                // Duplicate IDs in the input throw, since the dictionary does not accept them.
                dict.Add(lea.Id, lea);
            }

            // Starts with all entries as not found and removes each one that is read back.
            notFound = new List<T>(vorgaenge);
            if (notFound.Count == 0)
                return true;

            // The same ID list is reused for the long-text query.
            string idClip = VallaliaDbUtils.JoinCollection(dict.Keys, ServerTypes.MSSQL);
            string query = "SELECT Vorgänge.ID, Vorgänge.Adresscode, Vorgänge.LeistungsNr, Vorgänge.Auftrag, Vorgänge.VZR, Vorgänge.SachbearbNr, " +
                "Vorgänge.Status, Vorgänge.BeginDatum, Vorgänge.GesprPartner, Vorgänge.Zeit, Vorgänge.GesamtBetrag, Vorgänge.RechnungsNr, Vorgänge.Firma, " +
                "Vorgänge.RechnungsDatum, Vorgänge.RechnungsPosition, Vorgänge.RgErloesAnteil, Vorgänge.ArtikelNr, Vorgänge.KurzInfo, " +
                "Vorgänge.AnzahlAnlagen, Vorgänge.Kategorie, Vorgänge.Menge, Vorgänge.Einzelbetrag " +
                "FROM Vorgänge WHERE Vorgänge.ID IN (" + idClip + ")";
            query += " ORDER BY Vorgänge.BeginDatum DESC, Vorgänge.ID DESC";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, query))
            {
                bool isZeitDateTime = reader.GetFieldType(9) == typeof(DateTime);
                while (reader.Read())
                {
                    // Found rows overwrite the fields of the caller's existing object.
                    T lea = dict[VallaliaSQLValues.GetInt(reader, 0)];
                    LoadLeaFromReader(reader, lea, isZeitDateTime);

                    // List.Remove takes out the first matching object, which is a linear search
                    // per row.
                    notFound.Remove(lea);
                }
            }

            if (loadFullText)
            {
                // Long texts are loaded in one query for all IDs, without chunking.
                LoadFullText<T>(null, vorg, dict, idClip);
            }

            // The out list is null exactly when every entry was found.
            if (notFound.Count == 0)
            {
                notFound = null;
                return true;
            }
            return false;
        }

        // LEGACY: Kanzedit Überladung
        /// <summary>
        /// Lädt den angegebenen Vorgang erneut
        /// </summary>
        /// <typeparam name="T">Type of the result elements (legacy Vorgang (ID < 10 Mio.) should be LeaErfassungBase type and LEA (ID >= 10Mio) should be LeaErfassung type)</typeparam>
        /// <param name="vorg">Die Kanzleidatenbank-Verbindung zur Kanzlei 
        /// des Sachbearbeiters.</param>
        /// <param name="vorgaenge">Eine Liste der zu suchenden Ids.</param>
        /// <param name="notFound">out: Die Vorgänge, welche nicht gefunden worden sind (null, wenn alle gefunden wurden)</param>
        /// <param name="loadFullText">true wenn der Langtext geladen werden soll. Wird das true angegeben werden eine (abhängig der Anzahl um eine oder auch nrehr Zeitintensiven Selects) ausgeführt.</param>
        public static bool LoadVorgaenge<T>(RemoteConnection vorg, IEnumerable<T> vorgaenge,
            out List<T> notFound, bool loadFullText) where T : LeaErfassungBase
        {
            // Same reload as the local overload, read from a remote DataTable.
            if (vorgaenge == null)
                throw new ArgumentNullException("vorgaenge");
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            Dictionary<int, T> dict = new Dictionary<int, T>();
            foreach (T lea in vorgaenge)
            {
                // Duplicate IDs in the input throw, since the dictionary does not accept them.
                dict.Add(lea.Id, lea);
            }

            // Starts with all entries as not found and removes each one that is read back.
            notFound = new List<T>(vorgaenge);
            if (notFound.Count == 0)
                return true;

            // The same ID list is reused for the long-text query.
            string idClip = VallaliaDbUtils.JoinCollection(dict.Keys, ServerTypes.MSSQL);
            string query = "SELECT Vorgänge.ID, Vorgänge.Adresscode, Vorgänge.LeistungsNr, Vorgänge.Auftrag, Vorgänge.VZR, Vorgänge.SachbearbNr, " +
                "Vorgänge.Status, Vorgänge.BeginDatum, Vorgänge.GesprPartner, Vorgänge.Zeit, Vorgänge.GesamtBetrag, Vorgänge.RechnungsNr, Vorgänge.Firma, " +
                "Vorgänge.RechnungsDatum, Vorgänge.RechnungsPosition, Vorgänge.RgErloesAnteil, Vorgänge.ArtikelNr, Vorgänge.KurzInfo, " +
                "Vorgänge.AnzahlAnlagen, Vorgänge.Kategorie, Vorgänge.Menge, Vorgänge.Einzelbetrag " +
                "FROM Vorgänge WHERE Vorgänge.ID IN (" + idClip + ")";
            query += " ORDER BY Vorgänge.BeginDatum DESC, Vorgänge.ID DESC";

            using (DataTable dt = vorg.ExecuteQuery(query))
            using (DbDataReader reader = dt.CreateDataReader())
            {
                // Column 9 is Zeit; its type decides how the duration is read.
                bool isZeitDateTime = reader.GetFieldType(9) == typeof(DateTime);
                while (reader.Read())
                {
                    // Found rows overwrite the fields of the caller's existing object.
                    T lea = dict[VallaliaSQLValues.GetInt(reader, 0)];
                    LoadLeaFromReader(reader, lea, isZeitDateTime);

                    notFound.Remove(lea);
                }
            }

            if (loadFullText)
            {
                // Long texts are read over the remote connection.
                LoadFullText<T>(vorg, null, dict, idClip);
            }

            // The out list is null exactly when every entry was found.
            if (notFound.Count == 0)
            {
                notFound = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gibt alle im Vorgang bisher aufgetaucten Gesprächspartner unter dem angegebenen Adresscode.
        /// Falls eine Veränderung der Vorgänge geplant ist, sollte ReadUncommitted nicht verwendet werden.
        /// </summary>
        /// <param name="laufwerk">das Winmenü-Laufwerk.</param>
        /// <param name="vorg">Die Kanzleidatenbank-Verbindung zur Kanzlei 
        /// des Sachbearbeiters.</param>
        /// <param name="adresscode">Adresscode der zu suchenden Adresse.</param>
        public static List<string> LoadGespraechspartner(string laufwerk, VallaliaDbConnection vorg, string adresscode)
        {
            // Returns each distinct non-blank partner, trimmed, in the order of the database.
            List<string> returnValue = new List<string>();

            string query = "SELECT DISTINCT GesprPartner FROM Vorgänge WHERE ";
            // On the SQL Server both sides are compared in lower case; other servers compare the
            // column directly with the lower-cased code.
            if (vorg.ServerType == ServerTypes.MSSQL)
                query += "LOWER(Adresscode) = @Adresscode";
            else query += "Adresscode = @Adresscode";
            query += " ORDER BY GesprPartner";

            DataTable dt = null;
            // With a remote connection, the code is inlined as an SQL literal, because the remote
            // call takes no parameters.
            using (var rconn = VallaliaConnection.GetRemoteConnection(laufwerk, vorg.DbTyp, vorg.MandantVorgangsNummer))
            {
                if (rconn != null)
                {
                    query = query.Replace("@Adresscode", VallaliaDbUtils.StringToSQL(adresscode, ServerTypes.MSSQL, true));
                    dt = rconn.ExecuteQuery(query);
                }
            }

            // Falls back to the local parameterized query when no remote result exists.
            using (DbDataReader reader = dt == null ? VallaliaDataConnector.ExecuteReader(vorg, query, adresscode.ToLower())
                : dt.CreateDataReader())
            {
                while (reader.Read())
                {
                    string gespraechspartner = VallaliaSQLValues.GetString(reader, 0);
                    // Values that are blank after trimming are skipped; trimmed values that differ
                    // only by spaces may appear twice.
                    if (!string.IsNullOrEmpty(gespraechspartner)
                        && !string.IsNullOrEmpty(gespraechspartner = gespraechspartner.Trim()))
                    {
                        returnValue.Add(gespraechspartner);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Liest die Anhänge von Vorgängen aus der angegebenen Bereichsnummer mit den angegebenen IDs aus der Kanzleidatenbank.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk wo die Bereichsdatenbank zu finden ist</param>
        /// <param name="bereichNr">Bereichsnummer in der der Anhang zu finden ist</param>
        /// <param name="attachmentIds">Liste der gesuchten Anhänge</param>
        public static IEnumerable<T> EnumerateAttachments<T>(string laufwerk, int bereichNr, IEnumerable<int> attachmentIds)
            where T : VorgangAttachment, new()
        {
            // Lazily yields visible attachments (type 1) with the given IDs; other types are read
            // but skipped.
            ArgChecker.CheckLaufwerk(laufwerk, false);

            // Only the first 512 bytes of the attachment are read, enough to get an embedded name,
            // plus the full length.
            string query = "SELECT Typ, ID, VorgangID, Datum, Sachbearbeiter, Komprimiert, LetzteAenderung, AenderungSB, ServTableNr, " +
                "Dateiname, LEFTB(Anlage, 512), FSize, LENB(Anlage), Ratio " +
                "FROM VorgangAnlage WHERE ID IN (" + VallaliaDbUtils.JoinCollection(attachmentIds) + ")";

            // The connection stays open until the enumeration ends or is disposed.
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vorg, (uint)bereichNr, true))
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, query))
            {
                while (reader.Read())
                {
                    if (VallaliaSQLValues.GetInt(reader, 0) == 1)
                    {
                        T att = new T();
                        att.BereichNr = bereichNr;
                        att.Id = VallaliaSQLValues.GetInt(reader, 1);
                        att.VorgangId = VallaliaSQLValues.GetInt(reader, 2);
                        att.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 3);
                        att.ErstelltVon = VallaliaSQLValues.GetInt(reader, 4);
                        att.Compressed = VallaliaSQLValues.GetBoolean(reader, 5);
                        att.GeaendertAm = VallaliaSQLValues.GetDateTime(reader, 6);
                        att.IsShortcut = false; // alte Anhänge vor 17.04.2006 vorrübergehend nicht unterstützt
                        att.ServerTableNr = VallaliaSQLValues.GetInt(reader, 8);
                        string name = VallaliaSQLValues.GetString(reader, 9);
                        // Without a file name, the name is taken from the data before the first
                        // tab; without a tab, the whole prefix is used and a warning logged.
                        if (string.IsNullOrEmpty(name))
                        {
                            name = VallaliaSQLValues.GetString(reader, 10);
                            if (!string.IsNullOrEmpty(name))
                            {
                                int i = name.IndexOf('\t');
                                if (i > -1)
                                    name = name.Substring(0, i);
                                else Trace.TraceWarning("Name des Vorganganhangs #{0} des Vorgangs {1} im Bereich {2} ist möglichereise falsch: '{3}'", att.Id, att.VorgangId, att.BereichNr, name);
                            }
                        }
                        att.Name = name; // Needs to set AttachmentType afterwards
                        int size = VallaliaSQLValues.GetInt(reader, 11);
                        int fSize2 = VallaliaSQLValues.GetInt(reader, 12);
                        int ratio = VallaliaSQLValues.GetInt(reader, 13);
                        // The stored size wins; otherwise the size is estimated from length and
                        // ratio: 4000 bytes at ratio 40 give 10000.
                        if (size > 0)
                            att.Size = size;
                        else if (ratio > 0)
                            att.Size = (int)(fSize2 * 100.0 / ratio);
                        else att.Size = fSize2;
                        // Only compressed attachments keep their ratio.
                        if (att.Compressed)
                            att.Ratio = ratio;
                        else att.Ratio = 0;

                        yield return att;
                    }
                }
            }
        }

        /// <summary>
        /// Opens its own connection and keeps it open until the enumeration ends.
        /// </summary>
        public static IEnumerable<FullVorgangAttachment> EnumerateAttachments(string laufwerk, int bereichNr, 
            IEnumerable<int> attachmentIds, string extraCrit)
        {
            ArgChecker.CheckLaufwerk(laufwerk, false);
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vorg, (uint)bereichNr, true))
            {
                var attachments = EnumerateAttachments(vorg, attachmentIds, extraCrit);
                foreach (var attachment in attachments)
                    yield return attachment;
            }
        }

        /// <summary>
        /// Yields visible attachments by ID list, extra SQL criteria, or both; with neither,
        /// nothing is returned.
        /// </summary>
        public static IEnumerable<FullVorgangAttachment> EnumerateAttachments(VallaliaDbConnection vorg,
            IEnumerable<int> attachmentIds, string extraCrit)
        {
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            List<int> idList;
            if (attachmentIds == null)
                idList = null;
            else
            {
                // The caller's list is used directly if it is one, otherwise copied; an empty list
                // counts as none.
                idList = attachmentIds as List<int>;
                if (idList == null)
                    idList = new List<int>(attachmentIds);
                if (idList.Count == 0)
                    idList = null;
            }

            if (idList == null && string.IsNullOrEmpty(extraCrit))
                yield break;

            string sql = "SELECT A.Typ, A.ID, A.VorgangID, A.Datum, A.Sachbearbeiter, A.Komprimiert, "
                + "A.LetzteAenderung, A.AenderungSB, A.ServTableNr, A.Dateiname, LEFTB(A.Anlage, 512), "
                + "A.FSize, LENB(A.Anlage), A.Ratio, A.PbAttID, A.AdrCodeEmpf, A.KdNrEmpf, A.CRC32, "
                + "B.LeistungsNr FROM VorgangAnlage A "
                + "INNER JOIN Vorgänge B ON A.VorgangID = B.ID WHERE A.Typ = 1";

            // The extra criteria are appended as raw SQL and may refer to aliases A and B.
            if (!string.IsNullOrEmpty(extraCrit))
                sql += " AND " + extraCrit;

            // The area number is taken from the connection.
            int bereichNr = (int)vorg.MandantVorgangsNummer;

            if (idList == null)
            {
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg,
                    CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, sql))
                {
                    while (reader.Read())
                    {
                        var att = new FullVorgangAttachment { BereichNr = bereichNr };
                        LoadFromReader(reader, att);
                        yield return att;
                    }
                }
                yield break;
            }

            // IDs are queried in chunks of 100.
            StringBuilder ids = new StringBuilder(1100);
            List<FullVorgangAttachment> list = new List<FullVorgangAttachment>(100);
            for (int j = 0; j < idList.Count; j += 100)
            {
                ids.Length = 0;
                for (int i = 0; i < 100 && j + i < idList.Count; i++)
                {
                    ids.Append(idList[j + i]);
                    // Each ID is followed by a comma; the last one is cut when the query is built.
                    ids.Append(",");
                }

                if (ids.Length > 0)
                {
                    list.Clear();

                    using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg,
                        CommandBehavior.SingleResult | CommandBehavior.SequentialAccess,
                        sql + " AND A.ID IN (" + ids.ToString(0, ids.Length - 1) + ")"))
                    {
                        while (reader.Read())
                        {
                            var att = new FullVorgangAttachment { BereichNr = bereichNr };
                            LoadFromReader(reader, att);
                            list.Add(att);
                        }
                    }

                    if (list.Count > 0)
                    {
                        // Results of each chunk are sorted into the order of the caller's IDs,
                        // searching from the chunk start.
                        list.Sort(delegate(FullVorgangAttachment x, FullVorgangAttachment y)
                            { return idList.IndexOf(x.Id, j).CompareTo(idList.IndexOf(y.Id, j)); });

                        foreach (var att in list)
                        {
                            yield return att;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sucht Anhänge von Mandantenauftragsvorgängen.
        /// </summary>
        /// <param name="vorg">Die Kanzleidatenbank-Verbindung zur Kanzlei 
        /// des Sachbearbeiters.</param>
        /// <param name="adresscode">Adresscode des zu suchenden Mandanten der Vorgänge.</param>
        /// <param name="auftragscodes">null wird keine Eingrenzung nach Auftragscode vorgenommen,
        /// ansonsten werden nur innerhalb der angegebenen Auftragscodes Anhänge zurückgegeben.</param>
        /// <param name="vzrMin">Eingrenzung nach Veranlagungszeiträumen: Jahr ab dem Anhänge zurückgegeben werden.</param>
        /// <param name="vzrMax">Eingrenzung nach Veranlagungszeiträumen: Jahr bis zu dem Anhänge zurückgegeben werden.</param>
        /// <param name="includeFertig">Gibt an ob der Status-Zustand "erstellt/fertig" bei der
        /// Suche einbezogen wird</param>
        /// <param name="includeAbgerechnet">Gibt an ob der Status-Zustand "abgerechnet" bei der
        /// Suche einbezogen wird</param>
        public static IEnumerable<T> EnumerateAttachments<T>(VallaliaDbConnection vorg, string adresscode,
            IEnumerable<string> auftragscodes, MonatJahr vzrMin, MonatJahr vzrMax,
            bool includeFertig, bool includeAbgerechnet)
            where T : MandantAuftragAttachment, new()
        {
            // Lazily yields visible attachments of one client, optionally limited by orders,
            // period and client-order status.
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            // The client-order join is only needed when a status must be excluded.
            bool useMandantenauftrag = !includeFertig || !includeAbgerechnet;
            string fields = "SELECT A.Typ, A.ID, A.VorgangID, A.Datum, A.Sachbearbeiter, A.Komprimiert, "
                + "A.LetzteAenderung, A.AenderungSB, A.ServTableNr, A.Dateiname, LEFTB(A.Anlage, 512), "
                + "A.FSize, LENB(A.Anlage), A.Ratio, A.PbAttID, A.AdrCodeEmpf, A.KdNrEmpf, A.CRC32, "
                + "B.LeistungsNr, B.Auftrag, B.VZR";
            string crit = "FROM (VorgangAnlage A INNER JOIN Vorgänge B ON A.VorgangID = B.ID)";
            // The address code is inlined as an SQL literal.
            string where = "WHERE A.Typ = 1 AND B.Adresscode = " + VallaliaDbUtils.StringToSQL(adresscode, ServerTypes.MSSQL);
            ArrayList args;
            if (auftragscodes != null)
            {
                ICollection coll = auftragscodes as ICollection;
                if (coll == null)
                    coll = new List<string>(auftragscodes);

                // An empty code list means no order filter.
                if (coll.Count > 0)
                    where += " AND B.Auftrag IN (" + VallaliaDbUtils.JoinCollection(auftragscodes, ",", ServerTypes.MSSQL) + ")";
            }

            args = new ArrayList(2);
            // Empty bounds add no condition; the parameters are positional in the order they are
            // added.
            if (!vzrMin.IsEmpty)
            {
                where += " AND B.VZR >= @VzrMin";
                args.Add(vzrMin.ToFloat);
            }
            if (!vzrMax.IsEmpty)
            {
                where += " AND B.VZR <= @VzrMax";
                args.Add(vzrMax.ToFloat);
            }

            if (useMandantenauftrag)
            {
                fields += ", C.Status, C.AnzeigeStatus";
                // Entries without a client order (C.Status null) are always kept.
                crit += Environment.NewLine + "LEFT JOIN Mandantauftrag C ON B.Adresscode = C.Adresscode "
                    + "AND B.Auftrag = C.Auftrag AND B.VZR = C.VZR";
                where += " AND (C.Status IS NULL OR ";
                if (!includeFertig)
                {
                    if (!includeAbgerechnet)
                        where += "(C.Status <> 'F' AND C.Status <> 'A')";
                    else where += "(C.Status <> 'F')";
                }
                else where += "(C.Status <> 'A')";
                where += ")";
            }

            string query = fields + Environment.NewLine + crit + Environment.NewLine + where;
            int bereichNr = (int)vorg.MandantVorgangsNummer;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg,
                CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, query, args.ToArray()))
            {
                while (reader.Read())
                {
                    T att = new T();
                    att.BereichNr = bereichNr;
                    att.Adresscode = adresscode;

                    // The shared reader loader fills columns 0 to 18; order code and VZR follow in
                    // 19 and 20.
                    LoadFromReader(reader, att);
                    att.Auftragscode = VallaliaSQLValues.GetString(reader, 19);
                    att.VZR = MonatJahr.FromFloat(VallaliaSQLValues.GetFloat(reader, 20));

                    yield return att;
                }
            }
        }

        /// <summary>
        /// Lädt den Text zu einer Vorgangs-id.
        /// </summary>
        public static bool LoadText(string laufwerk, int bereichNr, int id, out string text)
        {
            // Throws on an invalid drive before any connection is made.
            ArgChecker.CheckLaufwerk(laufwerk, false);
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vorg, (uint)bereichNr, true))
            {
                return LoadText(vorg, id, out text);
            }
        }

        /// <summary>
        /// Lädt den Text zu einer Vorgangs-id.
        /// </summary>
        public static bool LoadText(VallaliaDbConnection vorg, int id, out string text)
        {
            // Returns false only if the entry does not exist; the long text is preferred over the
            // short text.
            if (vorg == null)
                throw new ArgumentNullException("vorg");
            object temp = VallaliaDataConnector.ExecuteScalar(vorg, "SELECT KurzInfo FROM Vorgänge WHERE ID = ?",
                id);
            // A missing row gives null, while an existing row with an empty short text still
            // counts as found.
            if (temp == null)
            {
                text = null;
                return false;
            }

            if (LoadFullText(vorg, id, out text))
                return true;

            text = temp as string;
            return true;
        }

        /// <summary>
        /// Lädt den Text zu einer Vorgangs-id.
        /// </summary>
        public static bool LoadFullText(VallaliaDbConnection vorg, int vorgangId, out string fullText)
        {
            // Returns false when no long text is stored; a DBNull text counts as found and empty.
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            object result = VallaliaDataConnector.ExecuteScalar(vorg,
                "SELECT Anlage FROM VorgangAnlage WHERE VorgangID = ? AND Typ = 0", vorgangId);
            if (result == null)
            {
                fullText = null;
                return false;
            }

            if (result == DBNull.Value)
            {
                fullText = string.Empty;
                return true;
            }

            byte[] binLongtext = (byte[])result; // No NullCheck necessary as SQL Anlage (BLOB) can not be NULL
            // Decoded as UTF-16, matching how long texts are written.
            fullText = Encoding.Unicode.GetString(binLongtext);
            return true;
        }

        /// <summary>
        /// Lädt die VorgangInfo-Einträge mit den angegebenen Vorgangsnummern.
        /// </summary>
        /// <param name="vorg">Die Kanzleidatenbank-Verbindung zur Kanzlei 
        /// des Sachbearbeiters.</param>
        /// <param name="vorgangIds">Liste der zu ladenden VorgangInfos</param>
        public static List<VorgangInfo> LoadVorgangInfo(VallaliaDbConnection vorg, IEnumerable<int> vorgangIds)
        {
            // Loads the info rows and links the referenced trip, overnight and passenger entries
            // as objects.
            if (vorg == null)
                throw new ArgumentNullException("vorg");
            if (vorgangIds == null)
                throw new ArgumentNullException("vorgangIds");

            List<VorgangInfo> result = new List<VorgangInfo>();
            List<int> ids = new List<int>(vorgangIds);
            // An empty ID list returns an empty list without a query.
            if (ids.Count == 0)
                return result;

            List<int> vorgIds = new List<int>();

            string query = "SELECT VorgangID, Offshore, Zusatztaetigkeit, FahrtID, UebernachtungID, MitfahrerIDs " +
                "FROM VorgInfo WHERE VorgangID IN (" + VallaliaDbUtils.JoinCollection(ids, ServerTypes.MSSQL) + ")";
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, query))
            {
                while (reader.Read())
                {
                    VorgangInfo vorginfo = new VorgangInfo
                    {
                        VorgangId = VallaliaSQLValues.GetInt(reader, 0),
                        Offshore = (VallaliaSQLValues.GetInt(reader, 1) == 1),
                        Zusatztaetigkeit = VallaliaSQLValues.GetString(reader, 2),
                        VorgangFahrtId = VallaliaSQLValues.GetInt(reader, 3),
                        VorgangUebernachtungId = VallaliaSQLValues.GetInt(reader, 4),
                        VorgangMitfahrerIds = VallaliaSQLValues.GetIntArrayFromBlob(reader, 5),
                    };
                    result.Add(vorginfo);

                    //Ids der Vorgänge für VorgangFahrt und VorgangÜbernachtung,
                    //sowie der VorgängeMitfahrer sammeln
                    if (vorginfo.VorgangFahrtId > 0)
                        vorgIds.Add(vorginfo.VorgangFahrtId);
                    if (vorginfo.VorgangUebernachtungId > 0)
                        vorgIds.Add(vorginfo.VorgangUebernachtungId);
                    vorgIds.AddRange(vorginfo.VorgangMitfahrerIds);
                }
            }

            //Vorgänge laden und anhand der gesammelten Ids zuweisen
            if (vorgIds.Count > 0)
            {
                // The same entry may be referenced by several info rows; if the loader returns an
                // ID twice, Add throws.
                Dictionary<int, LeaErfassungBase> vorgDic = new Dictionary<int, LeaErfassungBase>(vorgIds.Count);
                foreach (var vorgang in LoadVorgaenge<LeaErfassungBase>(vorg, vorgIds))
                {
                    vorgDic.Add(vorgang.Id, vorgang);   //Dictionary füllen
                }

                foreach (var vorgangInfo in result)
                {
                    LeaErfassungBase vorgangsEintrag;

                    //Fahrt
                    vorgDic.TryGetValue(vorgangInfo.VorgangFahrtId, out vorgangsEintrag);
                    vorgangInfo.VorgangFahrt = vorgangsEintrag;

                    //Übernachtung
                    vorgDic.TryGetValue(vorgangInfo.VorgangUebernachtungId, out vorgangsEintrag);
                    vorgangInfo.VorgangUebernachtung = vorgangsEintrag;

                    //Mitfahrer
                    if (vorgangInfo.VorgangMitfahrerIds.Length > 0)
                    {
                        List<LeaErfassungBase> vorgangsEintraege = new List<LeaErfassungBase>(vorgangInfo.VorgangMitfahrerIds.Length);
                        foreach (int mitfahrerIds in vorgangInfo.VorgangMitfahrerIds)
                        {
                            if (vorgDic.TryGetValue(mitfahrerIds, out vorgangsEintrag))
                                vorgangsEintraege.Add(vorgangsEintrag);
                        }
                        vorgangInfo.VorgaengeMitfahrer = vorgangsEintraege;
                    }

                    // Objects are marked unchanged only when linked entries were loaded.
                    vorgangInfo.Changed = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Lists all visible attachments of one client, using the address code as extra criteria.
        /// </summary>
        public static IEnumerable<FullVorgangAttachment> EnumerateAttachments(VallaliaDbConnection vorg, string adresscode)
        {
            // Invalid address codes throw before the query is built.
            ArgChecker.CheckAdresscode(adresscode);

            var attachments = EnumerateAttachments(vorg, null,
                "B.Adresscode = " + VallaliaDbUtils.StringToSQL(adresscode, ServerTypes.MSSQL));
            foreach (var attachment in attachments)
            {
                yield return attachment;
            }
        }

        /// <summary>
        /// Reads the shared attachment columns 1 to 18; column 0, the type, is used by the callers
        /// only.
        /// </summary>
        private static void LoadFromReader(DbDataReader reader, FullVorgangAttachment att)
        {
            att.Id = VallaliaSQLValues.GetInt(reader, 1);
            att.VorgangId = VallaliaSQLValues.GetInt(reader, 2);
            att.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 3);
            att.ErstelltVon = VallaliaSQLValues.GetInt(reader, 4);
            att.Compressed = VallaliaSQLValues.GetBoolean(reader, 5);
            att.GeaendertAm = VallaliaSQLValues.GetDateTime(reader, 6);
            att.IsShortcut = false;
            att.ServerTableNr = VallaliaSQLValues.GetInt(reader, 8);
            string name = VallaliaSQLValues.GetString(reader, 9);
            // Without a file name, the name is taken from the data before the first tab; without a
            // name at all, a warning is logged.
            if (string.IsNullOrEmpty(name))
            {
                name = VallaliaSQLValues.GetString(reader, 10);
                if (!string.IsNullOrEmpty(name))
                {
                    int i = name.IndexOf('\t');
                    if (i > -1)
                        name = name.Substring(0, i);
                    else Trace.TraceWarning("Name des Vorganganhangs #{0} des Vorgangs {1} im Bereich {2} ist möglichereise falsch: '{3}'", att.Id, att.VorgangId, att.BereichNr, name);
                }
                else Trace.TraceWarning("Anhang #{0} des Vorgangs {1} im Bereich {2} hat keinen Namen.", att.Id, att.VorgangId, att.BereichNr);
            }
            att.Name = name; // Needs to set AttachmentType afterwards
            int size = VallaliaSQLValues.GetInt(reader, 11);
            int fSize2 = VallaliaSQLValues.GetInt(reader, 12);
            int ratio = VallaliaSQLValues.GetInt(reader, 13);
            // The stored size wins; otherwise the size is estimated from length and ratio: 4000
            // bytes at ratio 40 give 10000.
            if (size > 0)
                att.Size = size;
            else if (ratio > 0)
                att.Size = (int)(fSize2 * 100.0 / ratio);
            else att.Size = fSize2;
            if (att.Compressed)
                att.Ratio = ratio;
            else att.Ratio = 0;
            att.PostbuchAttId = VallaliaSQLValues.GetInt(reader, 14);
            att.AdresscodeEmpfaenger = VallaliaSQLValues.GetString(reader, 15);
            string s = VallaliaSQLValues.GetString(reader, 16);
            int i2;
            // A recipient customer number that is not an integer is ignored.
            if (!string.IsNullOrEmpty(s) && int.TryParse(s, out i2))
                att.KundennummerEmpfaenger = i2;
            att.CRC32 = VallaliaSQLValues.GetInt(reader, 17);
            att.LeistungsTypId = VallaliaSQLValues.GetInt(reader, 18);
        }

        /// <summary>
        /// Liest die Anhänge von Vorgängen mit den angegebenen IDs der angegebenen Bereichsnummer
        /// aus der Kanzleidatenbank.
        /// </summary>
        public static List<T> LoadAttachments<T>(VallaliaDbConnection vorg, int bereichNr, IEnumerable<int> vorgangIds)
            where T : VorgangAttachment, new()
        {
            // Column numbers here start at ID, one less than in the other attachment loaders.
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            List<T> retList = new List<T>();
            // An empty ID list returns an empty list without a query.
            List<int> ids = vorgangIds == null ? null : new List<int>(vorgangIds);
            if (ids != null && ids.Count == 0)
                return retList;
            // The IDs go into the SQL text and only type 1 attachments are read.
            string query = "SELECT ID, VorgangID, Datum, Sachbearbeiter, Komprimiert, LetzteAenderung, AenderungSB, ServTableNr, " +
                "Dateiname, LEFTB(Anlage, 512), FSize, LENB(Anlage), Ratio FROM VorgangAnlage WHERE Typ = 1 AND VorgangID IN (" +
                VallaliaDbUtils.JoinCollection(ids) + ")";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, query))
            {
                while (reader.Read())
                {
                    T att = new T();
                    att.BereichNr = bereichNr;
                    att.Id = VallaliaSQLValues.GetInt(reader, 0);
                    att.VorgangId = VallaliaSQLValues.GetInt(reader, 1);
                    att.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 2);
                    att.ErstelltVon = VallaliaSQLValues.GetInt(reader, 3);
                    att.Compressed = VallaliaSQLValues.GetBoolean(reader, 4);
                    att.GeaendertAm = VallaliaSQLValues.GetDateTime(reader, 5);
                    att.IsShortcut = false; // alte Anhänge vor 17.04.2006 vorrübergehend nicht unterstützt
                    att.ServerTableNr = VallaliaSQLValues.GetInt(reader, 7);
                    string name = VallaliaSQLValues.GetString(reader, 8);
                    // Without a file name, the name is taken from the data before the first tab.
                    if (string.IsNullOrEmpty(name))
                    {
                        name = VallaliaSQLValues.GetString(reader, 9);
                        if (!string.IsNullOrEmpty(name))
                        {
                            int i = name.IndexOf('\t');
                            if (i > -1)
                                name = name.Substring(0, i);
                            else Trace.TraceWarning("Name des Vorganganhangs #{0} des Vorgangs {1} im Bereich {2} ist möglichereise falsch: '{3}'", att.Id, att.VorgangId, att.BereichNr, name);
                        }
                    }
                    att.Name = name; // Needs to set AttachmentType afterwards
                    int size = VallaliaSQLValues.GetInt(reader, 10);
                    int fSize2 = VallaliaSQLValues.GetInt(reader, 11);
                    int ratio = VallaliaSQLValues.GetInt(reader, 12);
                    // The stored size wins; otherwise the size is estimated from length and ratio:
                    // 4000 bytes at ratio 40 give 10000.
                    if (size > 0)
                        att.Size = size;
                    else if (ratio > 0)
                        att.Size = (int)(fSize2 * 100.0 / ratio);
                    else att.Size = fSize2;
                    if (att.Compressed)
                        att.Ratio = ratio;
                    else att.Ratio = 0;

                    retList.Add(att);
                }
            }

            return retList;
        }

        /// <summary>
        /// Opens its own connection to the Vorgang database for this one call.
        /// </summary>
        public static List<T> LoadAttachments<T>(string laufwerk, int bereichNr, IEnumerable<int> vorgangIds)
            where T : VorgangAttachment, new()
        {
            ArgChecker.CheckLaufwerk(laufwerk, false);
            using (VallaliaDbConnection vorg = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Vorg, (uint)bereichNr, true))
            {
                return LoadAttachments<T>(vorg, bereichNr, vorgangIds);
            }
        }

        /// <summary>
        /// The column positions must match the SELECT lists used above: ID first, Zeit at 9,
        /// Einzelbetrag at 21.
        /// </summary>
        private static void LoadLeaFromReader(DbDataReader reader, LeaErfassungBase lea, bool isZeitDateTime)
        {
            lea.Id = VallaliaSQLValues.GetInt(reader, 0);
            lea.Adresscode = VallaliaSQLValues.GetString(reader, 1);
            lea.Leistungsnummer = VallaliaSQLValues.GetInt(reader, 2);
            lea.Auftragscode = VallaliaSQLValues.GetString(reader, 3);
            lea.VZR = MonatJahr.FromFloat(VallaliaSQLValues.GetFloat(reader, 4));
            lea.SbNummer = VallaliaSQLValues.GetInt(reader, 5);
            lea.Status = VallaliaSQLValues.GetString(reader, 6);
            lea.BeginnDatum = VallaliaSQLValues.GetDateTime(reader, 7);
            lea.Gespraechspartner = VallaliaSQLValues.GetString(reader, 8);
            // A missing time is read as the null date, which gives zero duration.
            if (isZeitDateTime)
                lea.Zeit = VallaliaSQLValues.GetDateTime(reader, 9, NullDate.Value) - NullDate.Value;
            else lea.Zeit = DateTime.FromOADate(VallaliaSQLValues.GetDouble(reader, 9)) - NullDate.Value;
            lea.Aufwand = VallaliaSQLValues.GetDecimal(reader, 10);
            lea.Rechnungsnummer = VallaliaSQLValues.GetInt(reader, 11);
            lea.Firma = VallaliaSQLValues.GetInt(reader, 12);
            lea.Rechnungsdatum = VallaliaSQLValues.GetDateTime(reader, 13);
            lea.Rechnungsposition = VallaliaSQLValues.GetInt(reader, 14);
            lea.Erloesanteil = VallaliaSQLValues.GetDecimal(reader, 15);
            lea.ArtikelNr = VallaliaSQLValues.GetString(reader, 16);
            lea.Kurzinfo = VallaliaSQLValues.GetString(reader, 17);
            lea.AnzahlAnlagen = VallaliaSQLValues.GetInt(reader, 18);
            lea.KategorieId = VallaliaSQLValues.GetInt(reader, 19);
            lea.Menge = VallaliaSQLValues.GetDecimal(reader, 20);
            lea.Einzelbetrag = VallaliaSQLValues.GetDecimal(reader, 21);
        }

        /// <summary>
        /// Same column mapping as the reader version, including quantity and single amount (20, 21).
        /// </summary>
        private static void LoadLeaFromDataRow(DataRow row, bool isZeitDateTime, LeaErfassungBase lea)
        {
            lea.Id = VallaliaSQLValues.GetInt(row, 0);
            lea.Adresscode = VallaliaSQLValues.GetString(row, 1);
            lea.Leistungsnummer = VallaliaSQLValues.GetInt(row, 2);
            lea.Auftragscode = VallaliaSQLValues.GetString(row, 3);
            lea.VZR = MonatJahr.FromFloat(VallaliaSQLValues.GetFloat(row, 4));
            lea.SbNummer = VallaliaSQLValues.GetInt(row, 5);
            lea.Status = VallaliaSQLValues.GetString(row, 6);
            lea.BeginnDatum = VallaliaSQLValues.GetDateTime(row, 7);
            lea.Gespraechspartner = VallaliaSQLValues.GetString(row, 8);
            if (isZeitDateTime)
                lea.Zeit = VallaliaSQLValues.GetDateTime(row, 9, NullDate.Value) - NullDate.Value;
            else lea.Zeit = DateTime.FromOADate(VallaliaSQLValues.GetDouble(row, 9)) - NullDate.Value;
            lea.Aufwand = VallaliaSQLValues.GetDecimal(row, 10);
            lea.Rechnungsnummer = VallaliaSQLValues.GetInt(row, 11);
            lea.Firma = VallaliaSQLValues.GetInt(row, 12);
            lea.Rechnungsdatum = VallaliaSQLValues.GetDateTime(row, 13);
            lea.Rechnungsposition = VallaliaSQLValues.GetInt(row, 14);
            lea.Erloesanteil = VallaliaSQLValues.GetDecimal(row, 15);
            lea.ArtikelNr = VallaliaSQLValues.GetString(row, 16);
            lea.Kurzinfo = VallaliaSQLValues.GetString(row, 17);
            lea.AnzahlAnlagen = VallaliaSQLValues.GetInt(row, 18);
            lea.KategorieId = VallaliaSQLValues.GetInt(row, 19);
            lea.Menge = VallaliaSQLValues.GetDecimal(row, 20);
            lea.Einzelbetrag = VallaliaSQLValues.GetDecimal(row, 21);
        }

        /// <summary>
        /// Replaces the hidden long-text attachment; texts of 100 characters or fewer leave none
        /// behind.
        /// </summary>
        private static void SaveLongText(VallaliaDbConnection vorg, int vorgId, uint sbNummer, string text)
        {
            VallaliaDataConnector.ExecuteNonQuery(vorg, 
                "DELETE FROM VorgangAnlage WHERE VorgangID = @VorgId AND Typ = 0", vorgId);
            // The old long text is always deleted first, so a short or null text simply removes
            // it.
            if (text != null && text.Length > 100)
            {
                byte[] byteData = Encoding.Unicode.GetBytes(text);
                const string vorgAnlInser = "INSERT INTO VorgangAnlage " +
                    "(ID, VorgangID, Typ, Datum, Sachbearbeiter, Anlage, OrigBerNr, OrigID, AdrCodeEmpf, KdNrEmpf, BelegID) " +
                    "VALUES ( @ID, @VorgangID, 0, @Datum, @SB, @Anlage, 0, 0, \"\", \"\", 0)";

                // A constraint error is taken as an ID collision: up to 30 retries, each after a
                // random pause under 500 ms and with a fresh ID.
                int duplicateIdTryCounter = 0;
                while (true)
                {
                    try
                    {
                        // A new ID is drawn inside the loop, so every retry uses a fresh one.
                        uint neueId = VallaliaDbUtils.GetNewID(vorg, "VorgangAnlage");
                        VallaliaDataConnector.ExecuteNonQuery(vorg, vorgAnlInser,
                            neueId, vorgId, DateTime.Now, sbNummer, byteData);
                    }
                    catch (DbException ex)
                    {
                        if (VallaliaDbUtils.IsConstraintException(ex) && duplicateIdTryCounter < 30)
                        {
                            // Set new Id in case of Constraint-Exception
                            Thread.Sleep(new Random().Next(500));
                            duplicateIdTryCounter++;
                            continue;
                        }
                        throw;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces all quantity rows of an entry; without article or list only the old rows are
        /// deleted.
        /// </summary>
        private static void SaveVorgMengen(VallaliaDbConnection vorg, int vorgId, MultiMengenArtikel artikel, 
            IEnumerable<IArtikelPreisMenge> einzelpreiseUndMengen)
        {
            // Die VorgMengen-Datensätze des Vorgangs löschen, falls der Vorgang neu ist, ist das auch unkritisch
            VallaliaDataConnector.ExecuteNonQuery(vorg, 
                "DELETE FROM VorgMengen WHERE VorgID = @VorgID",
                vorgId);
            if (artikel != null && einzelpreiseUndMengen != null)
            {
                const string query = "INSERT INTO VorgMengen (VorgID, PreisID, Einzelpreis, Menge, ArtikelNr) " +
                    "VALUES (@VorgID, @PreisID, @Einzelpreis, @Menge, @ArtikelNr)";

                foreach (var art in einzelpreiseUndMengen)
                {
                    // Lines with zero quantity are skipped.
                    if (art.Menge != decimal.Zero)
                    {
                        ArtikelEinzelPreis pr;
                        if (artikel.TryGetEinzelpreis(art.PreisID, out pr))
                        {
                            // Uses the given price only if it overrides the standard, otherwise
                            // the article's stored price.
                            VallaliaDataConnector.ExecuteNonQuery(vorg, query,
                                vorgId, art.PreisID,
                                art.OverrideStdPreis ? art.Einzelpreis : pr.Betrag, art.Menge,
                                artikel.Nummer);

                        }
                        else throw new ArgumentException(
                            string.Format("Ein Einzelpreis mit der Nummer {0} wurde nicht gefunden.", art.PreisID));
                    }
                }
            }
        }

        private static void DeleteVorgangInfo(VallaliaDbConnection vorg, int vorgId)
        {
            VallaliaDataConnector.ExecuteNonQuery(vorg, "DELETE FROM VorgInfo WHERE VorgangID = @VorgangID", vorgId);
        }

        /// <summary>
        /// Fills the dictionary and a comma-separated ID list for count entries starting at
        /// startIndex.
        /// </summary>
        private static void BuildVorgDict<T>(IList<T> vorgs, int startIndex, int count, 
            Dictionary<int, T> dict, StringBuilder clip)
            where T : LeaErfassungBase
        {
            dict.Clear();
            clip.Length = 0;
            for (int i = 0; i < count; i++)
            {
                T lea = vorgs[startIndex + i];
                // Duplicate IDs in the list throw here.
                dict.Add(lea.Id, lea);
                clip.Append(lea.Id);
                clip.Append(",");
            }
            // Removes the last comma; with count 0 this would throw.
            clip.Length--;
        }

        private static bool CheckChangePermission(string laufwerk, VallaliaDbConnection vorg, int vorgangId, bool checkStatus)
        {
            IAccount dummy;
            return CheckChangePermission(laufwerk, vorg, vorgangId, checkStatus, out dummy);
        }

        /// <summary>
        /// Returns false only if the entry does not exist; a missing login or a missing right
        /// throws.
        /// </summary>
        private static bool CheckChangePermission(string laufwerk, VallaliaDbConnection vorg, int vorgangId, bool checkStatus, out IAccount authenticatedUser)
        {
            ArgChecker.CheckLaufwerk(laufwerk, false);
            if (vorg == null)
                throw new ArgumentNullException("vorg");

            // The signed-in user is returned so that callers can record who made the change.
            authenticatedUser = AuthContext.GetAuthenticatedUser(laufwerk, false);
            if (authenticatedUser == null)
                throw new AccessDeniedException("Kein Benutzer angemeldet.");

            #region Anfangsprüfungen: ermittle BereichNr,SBNr,Status
            int sbNrVorg;
            string statusVorg;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, CommandBehavior.SingleRow,
               "SELECT SachbearbNr, [Status] FROM Vorgänge WHERE ID = @ID", vorgangId))
            {
                if (!reader.Read())
                    return false;
                sbNrVorg = VallaliaSQLValues.GetInt(reader, 0);
                statusVorg = VallaliaSQLValues.GetString(reader, 1);
            }

            // With checkStatus, billed entries (status A, any case) cannot be changed.
            if (checkStatus && string.Equals(statusVorg, "A", StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("Die Lea-Erfassung mit der Nummer " +
                    vorgangId.ToString() + " wurde bereits abgerechnet und kann nicht verändert werden.");
            #endregion

            #region Berechtigungen bestimmen und prüfen
            try
            {
                // Own entries need EditOwnVorgang, others EditFremdVorgang, both checked for the
                // connection's area number.
                if (authenticatedUser.SBNummer == sbNrVorg)
                    AuthContext
                        .CheckPermission(laufwerk, KanzleiPrivilege.EditOwnVorgang, (int)vorg.MandantVorgangsNummer, 0, true);
                else
                    AuthContext
                        .CheckPermission(laufwerk, KanzleiPrivilege.EditFremdVorgang, (int)vorg.MandantVorgangsNummer, 0, true);
            }
            catch (AccessDeniedException ex)
            {
                // Rethrowing the caught object this way resets its stack trace.
                throw ex;
            }
            #endregion
            return true;
        }
    }
}
