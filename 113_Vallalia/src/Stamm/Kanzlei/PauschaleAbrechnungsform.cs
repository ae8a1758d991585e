/*
 * A flags enum with the bits Lastschrift 1, Abbuchung 2 and Rechnung 4. LsRechnung = 5 and
 * AbRechnung = 6 each combine one bit with Rechnung.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Formen der Abrechnung von Pauschalen
    /// </summary>
    [Serializable, Flags]
    public enum PauschaleAbrechnungsform
    {
        Undefined = 0,
        Lastschrift = 1 << 0,
        Abbuchung = 1 << 1,
        Rechnung = 1 << 2,
        LsRechnung = Lastschrift | Rechnung,
        AbRechnung = Abbuchung | Rechnung
    }
}
