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
    }
}
