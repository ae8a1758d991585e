using System;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Zero is the initial value before the kind of closing is known.
    /// </summary>
    [Serializable()]
    public enum AbschlussArt : byte
    {
        /// <summary>
        /// Art des Abschlusses ist unbekannt (Init-Wert)
        /// </summary>
        Unbekannt = 0,

        /// <summary>
        /// Bilanzierer-Abschluß GuV-Rechner-Abschluß
        /// </summary>
        Bilanzierer,

        /// <summary>
        /// Einnahmen-Überschuß-Rechner
        /// </summary>
        VierDreiRechner,
        Einzel = 3, // guess: appended for 032 Auswertung/BilanzAuswertungManager (single-entity closing)
    }
}
