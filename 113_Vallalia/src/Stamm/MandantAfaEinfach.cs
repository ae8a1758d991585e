using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Definiert, ob die degressive Afa kleiner/gleich des Vollkostenpreises sein muss.
    /// </summary>
    [Serializable()]
    public enum MandantAfaEinfach : byte
    {
        /// <summary>
        /// Zero means the rule is applied, so an unset value enforces it.
        /// </summary>
        Angewendet = 0,
        NichtAngewendet
    }
}
