/*
 * Value key for a database, made of its drive, its kind, a client or area number and whether
 * redirection is allowed. The hash code is computed once in the constructor, and equality ignores
 * the case of the drive.
 */
namespace Vallalia.Data
{
    using System;
    using System.Diagnostics;

    [DebuggerDisplay("{laufwerk} {art} {mandantenNr} redir allowed: {allowRedir}")]
    internal struct VallaliaDbKey : IEquatable<VallaliaDbKey>
    {
        private readonly string laufwerk;
        private readonly VallaliaDbTypEnum art;
        private readonly uint mandantenNr;
        private readonly bool allowRedir;
        private readonly int hashcode;

        internal VallaliaDbKey(string laufwerk, VallaliaDbTypEnum art, uint mdBerNummer, bool allowRedir)
        {
            this.allowRedir = allowRedir;
            this.laufwerk = laufwerk;
            this.art = art;
            this.mandantenNr = mdBerNummer;
            // For drive "c", a kind with value 5, number 12 and redirection allowed, the string
            // hashed is "C5|12|R". A null drive adds nothing to it.
            this.hashcode =
                ( ( laufwerk == null ? null : laufwerk.ToUpperInvariant() ) + ( (int) (byte) art ) + "|" + this.mandantenNr + "|" + ( allowRedir ? "R" : "L" ) )
                .GetHashCode();
        }

        public override int GetHashCode()
        {
            return this.hashcode;
        }

        public string Laufwerk
        {
            get
            {
                return laufwerk;
            }
        }

        public bool Equals(VallaliaDbKey other)
        {
            // The drive comparison ignores case, matching the upper-casing used for the hash.
            return this.art == other.art && this.mandantenNr == other.mandantenNr
                && this.allowRedir == other.allowRedir
                && string.Equals(this.laufwerk, other.laufwerk, StringComparison.OrdinalIgnoreCase);
        }
    }
}
