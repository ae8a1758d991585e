/*
 * Treats two Verweis entries as the same when account id, search text (ignoring case), amount and,
 * only if an amount is set, the debit/credit flag match, and hashes those same parts.
 */
using Vallalia.Common.OsTools.Ported;
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    public sealed class VerweisEqualityComparer : EqualityComparer<Verweis>
    {
        public override bool Equals(Verweis x, Verweis y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            if(x == null || y == null)
            {
                return false;
            }
            // A missing account counts as id 0, so it matches an account whose id is 0.
            if ((x.Konto?.Id ?? 0) == (y.Konto?.Id ?? 0))
            {
                // A null search text equals only another null search text, so null never equals
                // empty here.
                if (string.Equals(x.Suchtext, y.Suchtext, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (x.Betrag == y.Betrag)
                    {
                        // With no amount the debit/credit flag is ignored; with an amount both
                        // flags must agree.
                        if (x.Betrag == null || x.SollHabenKz == y.SollHabenKz)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override int GetHashCode(Verweis obj)
        {
            // Lowercasing the text and zeroing the flag for a null amount keeps equal entries on
            // equal hashes.
            return HashCode.Combine(obj.Konto?.Id ?? 0, (obj.Suchtext?.ToLowerInvariant() as string), obj.Betrag ?? 0, (obj.Betrag == null) ? 0 : (int)obj.SollHabenKz);
        }
    }
}
