using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Priorität eines Auftrags
    /// </summary>
    [Serializable()]
    public enum AuftragPrioritaet
    {
        /// <summary>
        /// Ordered numerically, so comparing with &lt; gives low before high.
        /// </summary>
        Niedrig = -1,
        Mittel = 0,
        Hoch = 1
    }
}
