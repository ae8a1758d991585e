using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, ob bei diesem Mandanten bei unterjährig
    /// gekauften Investitionsgütern mit einheitlich ablaufendem
    /// Nutzungsdauersatz eine kalkulatorische AfA (zeitanteilige
    /// Belastung im Anschaffungsjahr) durchgeführt werden soll
    /// oder eine direkte AfA (kompletter Jahressatz im Anschaffungsjahr)
    /// </summary>
    [Serializable()]
    public enum MandantAfaExportArtFibu : byte
    {
        /// <summary>
        /// Zero is the calculated write-off, so unset clients spread it pro rata in the purchase
        /// year.
        /// </summary>
        kalkAfA = 0,
        direkteAfA,
    }
}
