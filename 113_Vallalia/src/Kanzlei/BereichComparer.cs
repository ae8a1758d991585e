/*
 * Compares Bereich objects by Nummer alone, through the single shared ByNummer instance.
 */
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
    public sealed class BereichComparer : EqualityComparer<Bereich>
    {
        private BereichComparer()
        {
        }

        public static BereichComparer ByNummer = new BereichComparer();

        public override bool Equals(Bereich x, Bereich y)
        {
            // Two null arguments compare equal, and a null argument hashes to 0.
            return x?.Nummer == y?.Nummer;
        }

        public override int GetHashCode(Bereich obj)
        {
            if (obj == null)
                return 0;

            return obj.Nummer.GetHashCode();
        }
    }
}
