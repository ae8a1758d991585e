using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Both zero and minus one exist; they are different states.
    /// </summary>
    [Serializable()]
    public enum LeistungAufwandMethoden
    {
        Undefiniert = 0,
        /// <summary>
        /// No regulation of Ltg.
        /// </summary>
        Kein = -1,

        /// <summary>
        /// calculation requested Ltg.
        /// </summary>
        ZeitXSbSatzIntern = 1
    }
}
