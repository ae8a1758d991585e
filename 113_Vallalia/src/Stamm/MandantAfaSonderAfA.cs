using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, auf welche Version der Preis bei der Ermittlung der Sonder- Afa
    /// angewendet werden soll bei Berücksichtigung der Besonderheit
    /// Fis_SonderAfaK770a.
    /// </summary>
    [Serializable()]
    public enum MandantAfaSonderAfA : byte
    {
        /// <summary>
        /// Zero means no special write-off basis; stored as byte.
        /// </summary>
        Keine = 0,
        Netto,
        Brutto
    }
}
