using System.Linq;

namespace Vallalia.ExtractZugFerd
{
    /// <summary>
    /// Verarbeitung mehrerer Belegdateien eines Mandanten auf ZUGFeRD-Rechnungen.
    /// </summary>
    internal static class Manager
    {
        /// <summary>
        /// Liest die ZUGFeRD-Daten jeder übergebenen Datei. True, wenn Dateien übergeben wurden und jede davon
        /// eine ZUGFeRD-Rechnung trägt; sonst bleibt die Verarbeitung dem Aufrufer (normale Belegablage).
        /// </summary>
        internal static bool VerarbeiteDateien(string laufwerk, uint mandant, string[] dateien, int reweTyp)
        {
            if (dateien == null || dateien.Length == 0)
                return false;
            return dateien.Select(Extract.GetZugFerdData).All(d => d.IsZugFerd);
        }
    }
}
