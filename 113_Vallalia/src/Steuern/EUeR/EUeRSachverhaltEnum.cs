using System;

namespace Vallalia.Steuern.EUeR
{
    [Serializable]
    public enum EUeRSachverhaltEnum
    {
        /// <summary>
        /// Values after GemischtGebucht are implicit, so KorrekturErloes is 2 and KorrekturWaren is
        /// 3.
        /// </summary>
        Undefiniert = 0,
        GemischtGebucht = 1,
        KorrekturErloes,
        KorrekturWaren,
        // Another version's names of the same numbers (MandantREW keeps the three kinds in slots value - 1).
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        GewinnOhneSachverhalt = Undefiniert,
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Anlagevermögen = GemischtGebucht,
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Umlaufvermögen = KorrekturErloes,
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Sonstiges = KorrekturWaren
    }
}
