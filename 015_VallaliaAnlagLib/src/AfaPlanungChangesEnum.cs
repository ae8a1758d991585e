using System;

namespace Vallalia.Anlag.Lib
{
    /// <summary> Änderungen innerhalb einer AfA-Planung. </summary>
    [Flags]
    public enum AfaPlanungChangesEnum : int
    {
        /// <summary> Im Vergleich ist alles gleich. </summary>
        Keine = 0,
        /// <summary>Es wurden AfA-Arten in Wirtschaftsjahren geändert.</summary>
        AfaArt = 2,
        /// <summary>Es wurden Nutzungsdauern in einzelnen Jahren geändert.</summary>
        Nutzungsdauer = 4,
        /// <summary>Die Sonder-AfA wurde geändert.</summary>
        SAfA = 8,
    }
}
