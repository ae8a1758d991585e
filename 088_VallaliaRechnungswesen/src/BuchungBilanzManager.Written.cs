using System;
using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Rechnungswesen
{
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (BuchungBilanzManager.10, BuchungBilanzManager.UStVASecond).</remarks>
    public partial class BuchungBilanzManager
    {
        /// <summary>
        /// Die Ids der anderen Wirtschaftsjahre des Mandanten mit Kostenstellenbuchungen (Kostenstellen, Kostenträger; null oder
        /// leer: alle) im Wirtschaftsjahr ab <paramref name="beginn"/>, über alle Buchungsarten.
        /// </summary>
        private List<long> GetKostenstellenUebergreifendeWjs(long mandantId, DateTime beginn, IEnumerable<long> kostenstellenIds,
            IEnumerable<long> kostentraegerIds, CancellationToken cancellationToken)
        {
            return GetManager<KostenstellenBuchungManager>().GetKostenstellenUebergreifendeWjs(mandantId, beginn, kostenstellenIds,
                kostentraegerIds, null, cancellationToken);
        }

        /// <summary>
        /// Ob zu der Buchung schon UStVA-Buchungen gespeichert sein können: nur bei bereits gespeicherten Buchungen (Id vergeben).
        /// </summary>
        private static bool IsRelevantToUStVASecond(BuchungBilanzBase buchung)
        {
            return buchung != null && buchung.Id > 0;
        }
    }
}
