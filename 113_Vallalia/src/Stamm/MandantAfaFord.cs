using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, auf welchen Preis sich der degressive Afa-Satz bezieht.
    /// </summary>
    [Serializable()]
    public enum MandantAfaFord : byte
    {
        /// <summary>
        /// Zero means no price basis is set.
        /// </summary>
        Keine = 0,
        Netto,
        Brutto
    }
}
