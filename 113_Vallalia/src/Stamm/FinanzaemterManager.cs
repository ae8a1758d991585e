using System;
using Vallalia.Data;
using Vallalia.Common;


namespace Vallalia.Stamm
{
    /// <summary>
    /// Der FinanzaemterManager dient zum abfragen des Inhalts der Finanzaemter-Tabelle.
    /// </summary>
    public class FinanzaemterManager
    {
        /// <summary>
        /// Process-wide cache of all tax offices. It stays null until the list is first loaded and
        /// is reset by RemoveFinanzaemter.
        /// </summary>
        private static Finanzaemter listFinanzaemter;

        /// <summary>
        /// Lädt ein einzelnes Finanzamt aus der Datenbank.
        /// </summary>
        /// <param name="Finanzamtnummer">Finanzamtnummer des gesuchten Finanzamts.</param>
        /// <returns>Finanzamt falls gefunden, ansonsten null.</returns>
        [CLSCompliant(false)]
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Finanzamt GetFinanzamt(uint Finanzamtnummer)
        {
            return GetFinanzamt(Vallalia.Config.Winmenue.ZentralesLaufwerk, Finanzamtnummer);
        }

        /// <summary>
        /// Lädt ein einzelnes Finanzamt aus der Datenbank.
        /// </summary>
        /// <param name="laufwerk">Version der Laufwerks.</param>
        /// <param name="Finanzamtnummer">Finanzamtnummer des gesuchten Finanzamts.</param>
        /// <returns>Finanzamt falls gefunden, ansonsten null.</returns>
        [CLSCompliant(false)]
        public static Finanzamt GetFinanzamt(string laufwerk, uint Finanzamtnummer)
        {
            // A cached office is returned directly, without opening a connection. The cache is
            // only filled by GetFinanzaemter, never by this method.
            if (listFinanzaemter != null && listFinanzaemter.Exists(Finanzamtnummer))
            {
                return listFinanzaemter[Finanzamtnummer];
            }
            // The single-row query is used when the cache is empty or does not hold this number.
            // The row found is not added to the cache.
            using (VallaliaDbConnection connection = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Organisation, true))
            {
                string sql = "SELECT Finanzamtsnummer, FinanzamtsName, Adresscode, Bankverbindung, Bankbezeichnung, " +
                    "Kontonummer, bic, iban FROM Finanzaemter WHERE Finanzamtsnummer=" + Finanzamtnummer.ToString();
                using (System.Data.Common.DbDataReader reader = VallaliaDataConnector.ExecuteReader(connection, sql))
                {
                    // The number is the key, so at most one row is read. If no row matches, the
                    // method falls through and returns null.
                    if (reader.Read())
                    {
                        // Column 0 (Finanzamtsnummer) goes into the constructor because Nummer is
                        // read-only. LoadFromReader then fills the rest from the same column
                        // offset.
                        Finanzamt finanzamt = new Finanzamt(VallaliaSQLValues.GetUInt(reader, 0));
                        FinanzamtManager.LoadFromReader(finanzamt, reader, 0);
                        return finanzamt;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Lädt die Liste der Finanzaemter aus der Datenbank.
        /// </summary>
        /// <returns>Finanzaemter</returns>
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static Finanzaemter GetFinanzaemter()
        {
            return GetFinanzaemter(Vallalia.Config.Winmenue.ZentralesLaufwerk);
        }

        /// <summary>
        /// Lädt die Liste der Finanzaemter aus der Datenbank.
        /// </summary>
        /// <param name="laufwerk">Version der Laufwerks.</param>
        /// <returns>Finanzaemter</returns>
        public static Finanzaemter GetFinanzaemter(string laufwerk)
        {
            // The connection belongs to this method and is disposed after loading. The returned
            // list is a clone and does not depend on it.
            using (VallaliaDbConnection vallaliaConFinanz = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Organisation, 0u, true))
            {
                return GetFinanzaemter(vallaliaConFinanz);
            }
        }

        /// <summary>
        /// Ließt die Finanzaemter von der Datenbank ein
        /// </summary>
        /// <param name="orgCon">Connection zur Organisations-Datenbank</param>
        /// <returns>Finanzaemter</returns>
        public static Finanzaemter GetFinanzaemter(VallaliaDbConnection orgCon)
        {
            // The database is read only on the first call after start or after RemoveFinanzaemter.
            // Later calls ignore orgCon and serve the cache.
            if (listFinanzaemter == null)
            {
                Finanzaemter geladen = new Finanzaemter();
                // ORDER BY keeps the cached list sorted by office number.
                using (System.Data.Common.DbDataReader reader = VallaliaDataConnector.ExecuteReader(orgCon, "SELECT Finanzamtsnummer, FinanzamtsName, " +
                    "Adresscode, Bankverbindung, Bankbezeichnung, Kontonummer, bic, iban FROM Finanzaemter ORDER BY Finanzamtsnummer"))
                {
                    while (reader.Read())
                    {
                        Finanzamt finanz = new Vallalia.Stamm.Finanzamt(VallaliaSQLValues.GetUInt(reader, 0));
                        FinanzamtManager.LoadFromReader(finanz, reader, 0);
                        geladen.Add(finanz);
                    }
                }
                listFinanzaemter = geladen;
            }
            // Callers get a clone, so adding or removing offices in their list does not change the
            // shared cache.
            return listFinanzaemter.Clone() as Finanzaemter;
        }

        /// <summary>
        /// Löscht die interne Liste der Finanzämter, so dass diese beim nächsten Aufruf von GetFinanzaemter() neu geladen wird.
        /// </summary>
        public static void RemoveFinanzaemter()
        {
            // The next GetFinanzaemter call reloads from the database. Until then GetFinanzamt
            // queries single rows again.
            listFinanzaemter = null;
        }
    }
}
