/*
 * Compares Postbuch entry keys by their Postbuch and Id, for use in hash-based collections. Equals
 * and GetHashCode both switch on the same mode, so each mode must match in both for lookups to
 * stay consistent.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Postbuch
{
    public class PostbuchEntryEqualityComparer : EqualityComparer<IPostbuchEntryKey>
    {
        public static readonly PostbuchEntryEqualityComparer Key = new PostbuchEntryEqualityComparer(Mode.Key);

        private readonly Mode mode;

        private PostbuchEntryEqualityComparer(Mode mode)
        {
            this.mode = mode;
        }

        public override bool Equals(IPostbuchEntryKey x, IPostbuchEntryKey y)
        {
            // Two nulls are equal here; a single null is then rejected below.
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            switch (mode)
            {
                case Mode.Key:
                    return 
                        x.Postbuch == y.Postbuch &&
                        x.Id == y.Id;

                default:
                    throw new NotImplementedException($"Vergleichsmodus {mode} nicht implementiert.");
            }
        }

        public override int GetHashCode(IPostbuchEntryKey obj)
        {
            if (obj == null)
                return 0;

            switch (mode)
            {
                case Mode.Key:
                    // Puts Postbuch in the upper 32 bits and ORs in Id, e.g. Postbuch 2 and Id 5
                    // give 8589934597, then hashes that long.
                    return (((long)obj.Postbuch << 32) | obj.Id).GetHashCode();

                default:
                    throw new NotImplementedException($"Vergleichsmodus {mode} nicht implementiert.");
            }
        }

        private enum Mode
        {
            Key,
        }
    }
}
