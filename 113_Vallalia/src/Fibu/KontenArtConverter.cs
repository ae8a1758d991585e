using Vallalia.Util;

namespace Vallalia.Fibu
{
    /// <summary>
    /// Maps the short account-type codes to VallaliaKontenArt values and back. Each code string
    /// used in one method must match the one returned for the same value in the other, or a value
    /// will not survive a round trip.
    /// </summary>
    internal static class KontenArtConverter
    {
        /// <summary>
        /// Parses a code with ordinal, case-insensitive matching, so "SV" and "sv" both give
        /// VallaliaKontenArt.sv. Only exact whole-string matches count: surrounding spaces or extra
        /// characters are not trimmed, so " k" or "k1" give None. A null or empty input matches no
        /// code and also gives None; nothing here throws.
        /// </summary>
        public static VallaliaKontenArt StringToVallaliaKontenArt(string kontenart)
        {
            // The checks run in order and the first match returns. Codes are compared as whole
            // strings, so the single letter "k" never matches "ks" or "kr", and the order has no
            // effect on the result as long as no code appears twice.
            if (string.Equals(kontenart, "k", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.k;
            }
            if (string.Equals(kontenart, "b", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.b;
            }
            if (string.Equals(kontenart, "i", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.i;
            }
            if (string.Equals(kontenart, "v", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.v;
            }
            if (string.Equals(kontenart, "u", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.u;
            }
            if (string.Equals(kontenart, "d", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.d;
            }
            if (string.Equals(kontenart, "c", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.c;
            }
            if (string.Equals(kontenart, "j", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.j;
            }
            if (string.Equals(kontenart, "sv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.sv;
            }
            if (string.Equals(kontenart, "dv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.dv;
            }
            if (string.Equals(kontenart, "cv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.cv;
            }
            if (string.Equals(kontenart, "a", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.a;
            }
            if (string.Equals(kontenart, "g", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.g;
            }
            if (string.Equals(kontenart, "gw", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.gw;
            }
            if (string.Equals(kontenart, "gr", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.gr;
            }
            if (string.Equals(kontenart, "gv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.gv;
            }
            if (string.Equals(kontenart, "gf", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.gf;
            }
            if (string.Equals(kontenart, "uv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.uv;
            }
            if (string.Equals(kontenart, "ks", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.ks;
            }
            if (string.Equals(kontenart, "kr", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.kr;
            }
            if (string.Equals(kontenart, "kv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.kv;
            }
            if (string.Equals(kontenart, "kf", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.kf;
            }
            if (string.Equals(kontenart, "sz", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.sz;
            }
            if (string.Equals(kontenart, "sr", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.sr;
            }
            if (string.Equals(kontenart, "ss", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.ss;
            }
            if (string.Equals(kontenart, "sf", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.sf;
            }
            if (string.Equals(kontenart, "fj", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.fj;
            }
            if (string.Equals(kontenart, "sj", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.sj;
            }
            if (string.Equals(kontenart, "eg", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.eg;
            }
            if (string.Equals(kontenart, "bk", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.bk;
            }
            if (string.Equals(kontenart, "eu", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.eu;
            }
            if (string.Equals(kontenart, "st", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.st;
            }
            if (string.Equals(kontenart, "sk", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.sk;
            }
            if (string.Equals(kontenart, "dk", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.dk;
            }
            // Any unrecognised code ends here, so callers cannot tell a missing value from an
            // unknown one; both become None.
            return VallaliaKontenArt.None;
        }

        /// <summary>
        /// Produces the lower-case code for a value. The output is always lower case even if the
        /// value was parsed from an upper-case string, so "GW" read in comes back out as "gw".
        /// </summary>
        public static string ToString(VallaliaKontenArt kontenart)
        {
            // Every named value handled in the parser has a case here. A new enum member needs an
            // entry in both methods; if it is left out here it falls through to the default.
            switch (kontenart)
            {
                case VallaliaKontenArt.k:
                    return "k";
                case VallaliaKontenArt.b:
                    return "b";
                case VallaliaKontenArt.i:
                    return "i";
                case VallaliaKontenArt.v:
                    return "v";
                case VallaliaKontenArt.u:
                    return "u";
                case VallaliaKontenArt.d:
                    return "d";
                case VallaliaKontenArt.c:
                    return "c";
                case VallaliaKontenArt.j:
                    return "j";
                case VallaliaKontenArt.sv:
                    return "sv";
                case VallaliaKontenArt.dv:
                    return "dv";
                case VallaliaKontenArt.cv:
                    return "cv";
                case VallaliaKontenArt.a:
                    return "a";
                case VallaliaKontenArt.g:
                    return "g";
                case VallaliaKontenArt.gw:
                    return "gw";
                case VallaliaKontenArt.gr:
                    return "gr";
                case VallaliaKontenArt.gv:
                    return "gv";
                case VallaliaKontenArt.gf:
                    return "gf";
                case VallaliaKontenArt.ks:
                    return "ks";
                case VallaliaKontenArt.kr:
                    return "kr";
                case VallaliaKontenArt.kv:
                    return "kv";
                case VallaliaKontenArt.kf:
                    return "kf";
                case VallaliaKontenArt.sz:
                    return "sz";
                case VallaliaKontenArt.uv:
                    return "uv";
                case VallaliaKontenArt.sr:
                    return "sr";
                case VallaliaKontenArt.sf:
                    return "sf";
                case VallaliaKontenArt.ss:
                    return "ss";
                case VallaliaKontenArt.sj:
                    return "sj";
                case VallaliaKontenArt.fj:
                    return "fj";
                case VallaliaKontenArt.eg:
                    return "eg";
                case VallaliaKontenArt.bk:
                    return "bk";
                case VallaliaKontenArt.eu:
                    return "eu";
                case VallaliaKontenArt.st:
                    return "st";
                case VallaliaKontenArt.sk:
                    return "sk";
                case VallaliaKontenArt.dk:
                    return "dk";
                // None, and any value without a case of its own (including an integer cast to the
                // enum), returns null rather than an empty string. Callers that write the result
                // out must handle null.
                default:
                    return null;
            }
        }
    }
}
