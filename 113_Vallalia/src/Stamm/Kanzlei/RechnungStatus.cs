using System;

namespace Vallalia.Stamm.Kanzlei
{

    /// <summary>
    /// Stati einer Rechnung.
    /// </summary>
    [Serializable]
    public enum RechnungStatus
    {
        /// <summary>
        /// Noch nicht vergeben
        /// </summary>
        None = 0,
        /// <summary>
        /// Als Vorschlag erfasst. (z.B. über REAM-Buchung)
        /// </summary>
        Vorschlag = 1,
        /// <summary>
        /// Normale Rechnung
        /// </summary>
        Normal = 2,
        /// <summary>
        /// Endgültige komplett gebuchte Rechnung
        /// </summary>
        Endgueltig = 3,
        /// <summary>
        /// Als Storniert markierte Rechnung
        /// </summary>
        Storniert = 4,
    }
}
