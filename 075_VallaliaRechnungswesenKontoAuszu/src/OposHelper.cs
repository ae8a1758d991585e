/*
 * Computes a skonto as the difference between a matched amount and a booking amount.
 */
namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public static class OposHelper
    {
        public static decimal CalcSkonto(decimal? oposZuordnungOposBetrag, decimal kamBuchungBetrag,
                        MatchReason? oposZuordnungReason)
        {
            if (!oposZuordnungReason.HasValue || !oposZuordnungOposBetrag.HasValue)
                return 0;

            // Zero unless either skonto reason bit is set.
            if ((oposZuordnungReason.Value &
                    (MatchReason.OposBelegBetragSkonto | MatchReason.OposZahlungsplanBetragSkonto)) == 0)
                return 0;

            // For example, 100 minus 98 gives 2.
            return oposZuordnungOposBetrag.Value - kamBuchungBetrag;
        }
    }
}
