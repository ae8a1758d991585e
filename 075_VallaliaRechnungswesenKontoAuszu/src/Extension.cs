/*
 * Adds two extension methods: a tolerant comparison of account numbers that also treats certain
 * longer forms as equal to a shorter one, and a test for the Skonto flags on a MatchReason value.
 */
using Vallalia.Common.SepaBasics;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public static class Extension
    {
        public static bool IsKonto(this long kto1, long kto2)
        {
            // Branch for 11- or 12-digit values: one matches the other number if its first nine or
            // last ten digits equal it, e.g. 12345678900 vs 123456789 matches on the first nine,
            // and 10123456789 vs 123456789 matches on the last ten because "0123456789" parses to
            // 123456789. Once this branch is entered its result is returned and the 10-digit rule
            // below is not tried.
            if (kto1 != kto2 && ((kto1 >= 10_000_000_000 && kto1 <= 999_999_999_999)
                                 || (kto2 >= 10_000_000_000 && kto2 <= 999_999_999_999)))
            {
                var matchLeft1 = false;
                var matchLeft2 = false;
                var matchRight1 = false;
                var matchRight2 = false;

                if (kto1 >= 10_000_000_000 && kto1 <= 999_999_999_999
                                           && long.TryParse(StringHelper.Left(kto1.ToString(), 9), out var kto1L9))
                {
                    matchLeft1 = kto1L9 == kto2;
                }
                if (kto2 >= 10_000_000_000 && kto2 <= 999_999_999_999
                                           && long.TryParse(StringHelper.Left(kto2.ToString(), 9), out var kto2L9))
                {
                    matchLeft2 = kto2L9 == kto1;
                }
                if (kto1 >= 10_000_000_000 && kto1 <= 999_999_999_999
                                           && long.TryParse(StringHelper.Right(kto1.ToString(), 10), out var kto1R10))
                {
                    matchRight1 = kto1R10 == kto2;
                }
                if (kto2 >= 10_000_000_000 && kto2 <= 999_999_999_999
                                           && long.TryParse(StringHelper.Right(kto2.ToString(), 10), out var kto2R10))
                {
                    matchRight2 = kto2R10 == kto1;
                }

                return matchLeft1 || matchLeft2 || matchRight1 || matchRight2;
            }
            // Branch for 10-digit values ending in 00: the first eight digits must equal the other
            // number, e.g. 1234567800 vs 12345678 matches.
            if (kto1 != kto2 && ((kto1 >= 1_000_000_000 && kto1 <= 9_999_999_999 && kto1 % 100 == 0)
                                 || (kto2 >= 1_000_000_000 && kto2 <= 9_999_999_999 && kto2 % 100 == 0)))
            {
                var match1 = false;
                var match2 = false;

                if (kto1 >= 1_000_000_000 && kto1 <= 9_999_999_999 && kto1 % 100 == 0
                                          && long.TryParse(StringHelper.Left(kto1.ToString(), 8), out var p1))
                {
                    match1 = p1 == kto2;
                }
                if (kto2 >= 1_000_000_000 && kto2 <= 9_999_999_999 && kto2 % 100 == 0
                                          && long.TryParse(StringHelper.Left(kto2.ToString(), 8), out var p2))
                {
                    match2 = p2 == kto1;
                }

                return match1 || match2;
            }

            // Equal numbers, negative numbers and numbers outside both ranges end here and are
            // compared plainly.
            return kto1 == kto2;
        }

        public static bool ContainsOposSkonto(this MatchReason reason)
        {
            // True when either Skonto flag is set, alone or together with other flags.
            return (reason & (MatchReason.OposBelegBetragSkonto
                              | MatchReason.OposZahlungsplanBetragSkonto)) != 0;
        }
    }
}
