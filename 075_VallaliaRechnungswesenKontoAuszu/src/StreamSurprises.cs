/*
 * Tags for kinds of stream items, running from Start and TotalCount through the data payloads to
 * Errors and Finish.
 */
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [PublicAPI]
    public enum StreamSurprises
    {
        /// <summary>
        /// Unknown has the default value 0, so an unset tag reads as Unknown.
        /// </summary>
        Unknown,
        Start,
        TotalCount,
        Counter,

        KamClearingUmsatz,

        OposBeleg,
        OposZahlungsplan,

        NamedKonto,
        KamSuche,

        TupleLongKamZuordnungKonto,
        TupleLongKamZuordnungVerweis,
        TupleLongKamZuordnungOpos,

        TupleLongIntBuchungBilanzModelSaveInfoTypeListErrors,

        Errors,
        Finish,

        KamClearingAuszugUmsatz
    }
}
