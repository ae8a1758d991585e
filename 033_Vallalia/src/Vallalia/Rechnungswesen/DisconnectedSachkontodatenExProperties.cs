/*
 * Flag set over a long with one bit per extended account property; Description attributes give
 * German labels where the name alone is unclear.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [Flags()]
    public enum DisconnectedSachkontodatenExProperties : long
    {
        None = 0L,
        [Description("Interim Debitor")]
        InterimDebitor = 1L,
        [Description("Interim Kreditor")]
        InterimKreditor = 2L,
        Abstimmen = 4L,
        /// <summary>
        /// Bit value 8 is assigned to no member.
        /// </summary>
        Verdichtung = 16L,
        Textbaustein = 32L,
        Verdichtungskonto = 64L,
        [Description("Erweiterte Kontenbezeichnung")]
        KontobezeichnungErweitert = 128L,
        [Description("Währung (IsoAlphaCode)")]
        WaehrungIsoAlpha = 256L,
        Selektion = 512L,
        [Description("Keine Zuordnung zur UStVA")]
        IgnoreUstVa = 1024L
    }
}
