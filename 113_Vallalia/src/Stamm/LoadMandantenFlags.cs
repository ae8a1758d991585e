using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt die Filteredaten des Mandanten an.
    /// </summary>
    [Serializable()]
    public enum LoadMandantenFlags
    {
        /// <summary>
        /// Keine Filterung, alle Mandanten werden geladen
        /// </summary>
        Alle = 0,
        /// <summary>
        /// Nur Mandanten mit Kanzlei-Mandantennummer werden geladen
        /// </summary>
        NurMitKdMdNr = 1,
        /// <summary>
        /// Nur Mandanten ohne Kanzlei-Mandantennummer werden geladen
        /// </summary>
        NurOhneNummer = 2,
    }
}
