using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, auf welchen ganzen Euro-Betrag in welche Richtung eine Erinnerung
    /// ausgegeben wird, wenn der Restbuchwert nach Vollablauf vom nächsten vollen
    /// Euro-Betrag ermittelt um einen vorzugebenden Betrag abweicht.
    /// </summary>
    [Serializable()]
    public enum MandantAfaEuroErinnerung : byte
    {
        /// <summary>
        /// Starts at one; a zero value matches no member and means no reminder is set.
        /// </summary>
        AufNullEuro = 1,
        AufHalbenEuro,
        AufVollenEuro,
    }

}
