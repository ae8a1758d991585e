using System;
using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Rechnungswesen
{
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager.Kostenstellenwerte, BuchungBilanzManager.UStVASecond).</remarks>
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
        /// Ergänzungszeitraum: Geht die UStVA-Buchung in den nächsten Zeitraum oder hat sie keinen Zeitraum (Storno) und ist ihr
        /// Zeitraum durch die letzte Meldung des Mandanten im Jahr schon abgedeckt, bekommt sie den Monat nach dieser Meldung.
        /// Die letzte Meldung wird je Mandant und Jahr einmal geladen und je Buchung gemerkt.
        /// </summary>
        private void UStVAFirstBuchung_SetErgaenzungszeitraum(Dictionary<(long MandMVAINr, int Year), UStVASecondMeldung> lastMeldsYear,
            Dictionary<long, UStVASecondMeldung> lastMeldsBuch, long mandId, short year, UStVASecondBuchung ust, UStVASecondBuchung oldUst)
        {
            if (ust == null)
                return;
            if (!lastMeldsYear.TryGetValue((mandId, year), out UStVASecondMeldung meld))
            {
                meld = GetManager<UStVASecondMeldungManager>().LoadLastMeldung(mandId, year);
                lastMeldsYear.Add((mandId, year), meld);
            }
            lastMeldsBuch[ust.BuchungId] = meld;
            if (meld == null || (!ust.AbgabeNaechsteZeitraum && ust.VAZeitraum != 0))
                return;

            int letzterMonat;
            switch (meld.VARhythmus)
            {
                case UStVARhythmus.Monat: letzterMonat = meld.VAZeitraum; break;
                case UStVARhythmus.Quartal: letzterMonat = meld.VAZeitraum * 3; break;
                case UStVARhythmus.Jahr: letzterMonat = 12; break;
                default: return;
            }
            if (letzterMonat < 1 || letzterMonat > 12)
                return;
            if (ust.VAZeitraum == 0 || ust.VAZeitraum <= meld.VAJahr * 100 + letzterMonat)
            {
                DateTime naechster = new DateTime(meld.VAJahr, letzterMonat, 1).AddMonths(1);
                ust.VAJahr = (short)naechster.Year;
                ust.VAMonat = (short)naechster.Month;
            }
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
