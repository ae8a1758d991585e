using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Zero is collection of receivables, so an unset value means Einzug.
    /// </summary>
    [Serializable()]
    public enum LastschriftArten
    {
        /// <summary>
        /// Einzug von Forderungen
        /// </summary>
        Einzug = 0,

        /// <summary>
        /// Abbuchung von Verbindlichkeiten
        /// </summary>
        Abbuchung = 1
    }
}
