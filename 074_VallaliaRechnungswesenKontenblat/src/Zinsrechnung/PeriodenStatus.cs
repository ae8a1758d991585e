using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung

{
    /// <summary>
    /// Flags combine. A step with both a rate change and a period change holds Zinswechsel |
    /// Periodenwechsel = 0x06. A new flag needs the next free bit, 0x08.
    /// </summary>
    [Flags]
    public enum PeriodenStatus
    {
        None = 0,

        /// <summary>
        /// Startflag bei der Intervallrechnung.
        /// Flag wird immer gesetzt für den ersten Intervallschritt.
        /// </summary>
        IntervallStart = 0x01,

        /// <summary>
        /// Flag zur Anzeige von Zinssatzwechsel
        /// </summary>
        Zinswechsel = 0x02,

        /// <summary>
        /// Flag zur Anzeige von Zinsperiodenwechsel
        /// </summary>
        Periodenwechsel = 0x04,

        RegulärerIntervallstart = 0x08, // guess: appended for 074 ZinsRechner

    }
}
