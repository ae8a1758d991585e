using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Values are explicit and not in order: 8 is declared before 6 and 7.
    /// </summary>
    [Serializable()]
    public enum LeistungErloesMethoden
    {
        /// <summary>
        /// No regulation of Ltg.
        /// </summary>
        Kein = -1,

        /// <summary>
        /// Zero differs from Kein, which is minus one.
        /// </summary>
        Undefiniert = 0,

        /// <summary>
        /// calculation requested Ltg.
        /// </summary>
        ZeitXSBIntern = 1,

        /// <summary>
        /// calculation requested Ltg.
        /// </summary>
        ZeitXSBExtern = 2,

        ZeitXArtikelEP = 3,

        MengeXArtikelEP = 4,

        /// <summary>
        /// calculation requested Ltg.
        /// </summary>
        MengeXLEASatz = 5,

        /// <summary>
        /// calculation requested Ltg.
        /// </summary>
        ZeitXLEASatz = 8,

        /// <summary>
        /// calculation requested Ltg.
        /// </summary>
        MengeXBetragErf = 6,

        /// <summary>
        /// calculation requested Ltg.
        /// </summary>
        GgwXZehntel = 7
    }
}
