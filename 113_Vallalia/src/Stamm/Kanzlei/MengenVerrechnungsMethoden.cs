using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Gibt an, wie die Mengen eines Artikels verrechnet werden.
    /// </summary>
    [Serializable()]
    public enum MengenVerrechnungsMethoden
    {
        /// <summary>
        /// Zero means quantities are ignored.
        /// </summary>
        OhneMenge = 0,
        Ausweis,
        Verrechnung
    }
}
