using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Versteuerungsart eines Mandanten
    /// </summary>
    [Serializable()]
    public enum MandantVersteuerung
    {
        /// <summary>
        /// Zero means unset; Soll and Ist follow as 1 and 2.
        /// </summary>
        Undefiniert = 0,
        Soll,
        Ist
    }
}
