using System;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Steuert wie Konten in die Bilanzenpositon einbezogen werden.
    /// </summary>
    [Serializable()]
    public enum BerichtActions
    {
        /// <summary>
        /// Konten gemäß SolmerexPosKontenSetting
        /// </summary>
        Default = 0,

        /// <summary>
        /// Konten werden ignoriert
        /// </summary>
        OhneKonten = 1,

        /// <summary>
        /// Konten werden im Bericht nicht belegt
        /// </summary>
        NichtBerichten = 2
    }

}
