using System.IO;
using System.Text;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Bietet Methoden für den Zugriff auf die Konfigurationsdatei der vallalia-Installation.
    /// </summary>
    internal static class VallaliaCfg
    {
        /// <summary>
        /// Ruft das Datenverzeichnis aus der Konfigurationsdatei ab.
        /// </summary>
        /// <remarks>
        /// Das in vallalia.cfg konfigurierte Verzeichnis muss nicht auf demselben Laufwerk wie das Programm liegen.
        /// </remarks>
        public static string GetDataDir(string laufwerk)
        {
            laufwerk = System.IO.Path.GetPathRoot(laufwerk);
            var vallaliaCfg = Path.Combine(laufwerk, "winhmd\\programm\\vallalia.cfg");
            StringBuilder result = new StringBuilder(256);
            if (NativeMethods.GetPrivateProfileString("Einstellungen", "ZDbPfad", laufwerk, result, result.Capacity, vallaliaCfg) > 0)
            {
                laufwerk = System.IO.Path.GetPathRoot(result.ToString());
            }
            return Path.Combine(laufwerk, "winhmd\\daten");
        }
    }
}
