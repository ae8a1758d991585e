using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, wie die Anteile der Gesellschafter berechnet werden.
    /// </summary>
    [Serializable()]
    public enum GesellschafterBerechnungsArt : byte
    {
        /// <summary>
        /// Zero is the default, so an unset record calculates by numerator and denominator.
        /// </summary>
        NachZaehlerNenner = 0,
        NachKapital = 1
    }
}
