using System;
using System.IO;

namespace Vallalia.Data
{
    /// <summary>
    /// Prüfung der Tabellen einer Access-Datenbank.
    /// </summary>
    public static class DbChecker
    {
        /// <summary>
        /// Der Name der Datei neben der Datenbank, in der die Prüfung die geprüften Tabellen vermerkt.
        /// </summary>
        public static string GetHciName(string databaseFullName)
        {
            if (string.IsNullOrEmpty(databaseFullName))
                throw new ArgumentException("Kein Datenbankname angegeben.", nameof(databaseFullName));
            return Path.ChangeExtension(databaseFullName, ".hci");
        }

        /// <summary>
        /// Prüft, ob die Tabellen in der Datenbank stehen.
        /// </summary>
        [CLSCompliant(false)]
        public static bool CheckTables(string laufwerk, VallaliaDbTypEnum datenbank, uint nummer, string[] tabellen)
            => CheckTables(laufwerk, datenbank, nummer, tabellen, null, null, false);

        /// <summary>
        /// Prüft, ob die Tabellen in der Datenbank stehen; true, wenn alle vorhanden sind.
        /// The callers also name template tables and a table definition file (.tdf) to create missing
        /// tables from; that file format is not in this tree, so a missing table is not created and
        /// the check answers false (the callers then refuse or report the table as missing).
        /// The meaning of the last argument is not known from the callers; it is not used.
        /// </summary>
        [CLSCompliant(false)]
        public static bool CheckTables(string laufwerk, VallaliaDbTypEnum datenbank, uint nummer, string[] tabellen,
            string[] referenzTabellen, string tdfDatei, bool option)
        {
            using (var con = new VallaliaDbConnection(laufwerk, datenbank, nummer, true))
            {
                foreach (string tabelle in tabellen)
                {
                    if (!VallaliaDbUtils.IsTableInDatabase(con, tabelle))
                    {
                        System.Diagnostics.Trace.TraceWarning("DbChecker: Tabelle '{0}' fehlt in {1} ({2}); ohne Tabellendefinition wird sie nicht angelegt.", tabelle, datenbank, nummer);
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
