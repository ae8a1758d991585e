using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Vallalia.Common
{
    /// <summary>
    /// Declarations for the native licensing library. Each one is marked obsolete so callers go
    /// through the VallaliaLizenz wrappers rather than calling the library directly.
    /// </summary>
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// Ermittelt die Anzahl der Lizenznehmer in der Lizenz.
        /// </summary>
        /// <param name="lw">Arbeitslaufwerk</param>
        /// <returns>Skopecode - Zweierkomplement (negativ = Fehler, 0 in Ordnung)</returns>
        [DllImport("hmdmenue.DLL")]
        [Obsolete("VallaliaLizenz.AnzahlLizenznehmer(string) verwenden.")]
        public static extern int GetAnzLizenznehmer(string lw);

        /// <summary>
        /// Ermittelt den Lizenznehmer der aktuellen Lizenz
        /// </summary>
        /// <param name="lw">Arbeitslaufwerk</param>
        /// <param name="n">Index des Lizenznehmers (Aktuell immer 0)</param>
        /// <param name="retstr">Rückgabepuffer</param>
        /// <returns>Skopecode - Zweierkomplement (negativ = Fehler, 0 in Ordnung)</returns>
        [DllImport("hmdmenue.DLL")]
        [Obsolete("VallaliaLizenz.Lizenznehmer() verwenden.")]
        public static extern int GetLizenznehmer(string lw, short n, StringBuilder retstr);

        /// <summary>
        /// Test für die Existanz einer Lizenz (Programm) ohne prüfung einer Unterlizenz.
        /// </summary>
        /// <param name="lw">Arbeitslaufwerk</param>
        /// <param name="ProgrammNr">Programmnummer.</param>
        /// <param name="UnterprogrammNr">Unterprogrammnummer.</param>
        /// <returns>Skopecode - Zweierkomplement (negativ = Fehler, 0 in Ordnung)</returns>
        [Obsolete("VallaliaLizenz.HasLizenz() verwenden.")]
        [DllImport("hmdmenue.dll")]
        public static extern int CheckExistanceLong(string lw, int ProgrammNr, int UnterprogrammNr);

        /// <summary>
        /// Test für die Existenz einer Lizenz und einer Unterlizenz.
        /// </summary>
        /// <param name="lw">Arbeitslaufwerk</param>
        /// <param name="programmNr">Programmnummer.</param>
        /// <param name="unterprogrammNr">Unterprogrammnummer.</param>
        /// <returns>Skopecode - Zweierkomplette (negativ = Fehler, 0 in Ordnung)</returns>
        [DllImport("hmdmenue.dll")]
        [Obsolete("VallaliaLizenz.CheckLizenz() verwenden.")]
        public static extern short CheckLizenz(string lw, int programmNr, int unterprogrammNr);

        /// <summary>
        /// Ermitteln der aktuellen Kundennummer.
        /// </summary>
        /// <param name="AppLw">Arbeitslaufwerk</param>
        /// <param name="retStr">Puffer</param>
        /// <returns>Skopecode</returns>
        [DllImport("hmdmenue.dll")]
        [Obsolete("VallaliaLizenz.Kundennummer verwenden.")]
        public static extern int GetKundennummer(string AppLw, StringBuilder retStr);

        /// <summary>
        /// Ermittelt die Lizenzart der aktuellen Lizenzdatei.
        /// </summary>
        /// <param name="File">Pfad inkl. Dateiname zur Lizenzdatei.</param>
        /// <returns>Lizenzart (1: ETL-Lizenz, 2: vallalia-Menü, 3: vallaliaMandant)</returns>
        [DllImport("hmdmenue.dll")]
        [Obsolete("VallaliaLizenz.GetLizenzArt(string) verwenden.")]
        public static extern short GetLizenzArtFromLizenzfile(string File);

        /// <summary>
        /// Ermittelt die Mandantennummer aus der Lizenz.
        /// </summary>
        /// <returns>Mandantennummer</returns>
        [DllImport("hmdmenue.dll")]
        [Obsolete("VallaliaLizenz.Mandantennummer verwenden.")]
        public static extern int GetMandantenNummerForLizenz();

        /// <summary>
        /// Setzen der Mandantennummer in der Lizenz.
        /// </summary>
        /// <param name="mdNummer">Mandantennummer.</param>
        [DllImport("hmdmenue.dll")]
        [Obsolete("VallaliaLizenz.Mandantennummer verwenden.")]
        public static extern void SetMandantenNummerForLizenz(int mdNummer);

        /// <summary>
        /// Reads license data from a caller-supplied memory block instead of from a working drive.
        /// The data pointer must stay valid for dataLen bytes for the whole call.
        /// </summary>
        [DllImport("hmdmenue.dll")]
        [Obsolete("Internal use only.")]
        public static extern int GetAnzLizenznehmerExtern(IntPtr data, int dataLen);

        /// <summary>
        /// Same buffer rule as GetLizenznehmer: retstr needs enough capacity before the call, and
        /// data must cover dataLen bytes.
        /// </summary>
        [DllImport("hmdmenue.dll")]
        [Obsolete("Internal use only.")]
        public static extern int GetLizenznehmerExtern(IntPtr data, int dataLen, short n, StringBuilder retstr);
    }
}
