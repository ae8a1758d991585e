/*
 * Translates between the one- and two-letter account-type codes and VallaliaKontenArt values in
 * both directions. StringToVallaliaKontenArt is a linear chain of whole-string comparisons that
 * returns on the first hit, and ToString is a switch that gives back the lowercase code. The two
 * methods share no state, only the same 34 code/value pairs written out twice, so adding or
 * renaming a code means editing both lists in step.
 */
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
        /// VallaliaKontenArt.SachkontenEBVortrag. Only exact whole-string matches count: surrounding spaces or extra
        /// characters are not trimmed, so " k" or "k1" give None. A null or empty input matches no
        /// code and also gives None; nothing here throws.
        /// </summary>
        public static VallaliaKontenArt StringToVallaliaKontenArt(string kontenart)
        {
            // string.Equals with a StringComparison returns false rather than throwing when the
            // first argument is null, so a null input falls through every test to the final
            // return; OrdinalIgnoreCase compares characters without culture rules, so the result
            // does not depend on the current culture.
            if (string.Equals(kontenart, "k", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Kasse;
            }
            if (string.Equals(kontenart, "b", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Bank;
            }
            if (string.Equals(kontenart, "i", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Interimskonto;
            }
            if (string.Equals(kontenart, "v", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Vorsteuerkonto;
            }
            if (string.Equals(kontenart, "u", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Umsatzsteuerkonto;
            }
            if (string.Equals(kontenart, "d", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.DebitorenSammelkonto;
            }
            if (string.Equals(kontenart, "c", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KreditorenSammelkonto;
            }
            if (string.Equals(kontenart, "j", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.JVZVortrag;
            }
            // Two-letter codes start here; because every test compares the whole string, "sv"
            // never matches the single-letter "v" test above, and the order of the tests does not
            // change which value is returned.
            if (string.Equals(kontenart, "sv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.SachkontenEBVortrag;
            }
            if (string.Equals(kontenart, "dv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.DebitorenEBVortrag;
            }
            if (string.Equals(kontenart, "cv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KreditorenEBVortrag;
            }
            // The list is not sorted by length: "a" and "g" are single-letter codes that follow
            // the two-letter "cv", and "g" is a distinct code from the "g"-prefixed "gw", "gr",
            // "gv" and "gf".
            if (string.Equals(kontenart, "a", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Anlagevermoegen;
            }
            if (string.Equals(kontenart, "g", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Gewinnverteilung;
            }
            // The Gewerbesteuer group shares the first letter "g"; the second letter picks the
            // variant, e.g. "gr" gives GewerbesteuerRueckstellung and "gf" gives
            // GewerbesteuerForderungen.
            if (string.Equals(kontenart, "gw", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Gewerbesteuer;
            }
            if (string.Equals(kontenart, "gr", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.GewerbesteuerRueckstellung;
            }
            if (string.Equals(kontenart, "gv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.GewerbesteuerVorrauszahlung;
            }
            if (string.Equals(kontenart, "gf", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.GewerbesteuerForderungen;
            }
            // "uv" sits between the Gewerbesteuer and Koerperschaftssteuer groups here but after
            // "sz" in the switch below; since every code is unique, the differing positions have
            // no effect on the mapping.
            if (string.Equals(kontenart, "uv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.UmsatzsteuerVorrauszahlungen;
            }
            if (string.Equals(kontenart, "ks", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Koerperschaftssteuer;
            }
            if (string.Equals(kontenart, "kr", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerRueckstellung;
            }
            if (string.Equals(kontenart, "kv", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerVorrauszahlung;
            }
            if (string.Equals(kontenart, "kf", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerForderungen;
            }
            // Codes starting with "s" here all map to Solidaritaetszuschlag values, but "sv", "st"
            // and "sk" elsewhere start with "s" and map to unrelated values, so the first letter
            // alone cannot identify the group.
            if (string.Equals(kontenart, "sz", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlagVorrauszahlungen;
            }
            if (string.Equals(kontenart, "sr", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlag;
            }
            if (string.Equals(kontenart, "ss", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlagRueckstellung;
            }
            if (string.Equals(kontenart, "sf", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlagForderung;
            }
            // "fj" and "sj" both end in "j" like the single-letter "j" (JVZVortrag), yet map to
            // the Vorjahr values; only the whole string decides.
            if (string.Equals(kontenart, "fj", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerVorjahr;
            }
            if (string.Equals(kontenart, "sj", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlagVorjahr;
            }
            if (string.Equals(kontenart, "eg", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.EGErloeseSteuerfrei;
            }
            if (string.Equals(kontenart, "bk", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Bestandskonto;
            }
            if (string.Equals(kontenart, "eu", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.EuroUmrechnungsdifferenz;
            }
            if (string.Equals(kontenart, "st", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.StatistikkontoBetrag;
            }
            if (string.Equals(kontenart, "sk", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Steuerverrechnungskonto;
            }
            if (string.Equals(kontenart, "dk", System.StringComparison.OrdinalIgnoreCase))
            {
                return VallaliaKontenArt.Darlehnskonto;
            }
            // Anything not matched above, including null, the empty string and codes with padding,
            // ends here as Undefiniert.
            return VallaliaKontenArt.Undefiniert;
        }

        /// <summary>
        /// Returns the lowercase form of the code, so parsing "SV" and converting back gives "sv",
        /// not the original casing. Each of the 34 listed values survives a parse of its returned
        /// code; values outside the list, including Undefiniert, give null.
        /// </summary>
        public static string ToString(VallaliaKontenArt kontenart)
        {
            // Case order does not have to match the comparison order above; only each
            // value-to-code pair must agree with its parse test.
            switch (kontenart)
            {
                case VallaliaKontenArt.Kasse:
                    return "k";
                case VallaliaKontenArt.Bank:
                    return "b";
                case VallaliaKontenArt.Interimskonto:
                    return "i";
                case VallaliaKontenArt.Vorsteuerkonto:
                    return "v";
                case VallaliaKontenArt.Umsatzsteuerkonto:
                    return "u";
                case VallaliaKontenArt.DebitorenSammelkonto:
                    return "d";
                case VallaliaKontenArt.KreditorenSammelkonto:
                    return "c";
                case VallaliaKontenArt.JVZVortrag:
                    return "j";
                // For example, SachkontenEBVortrag gives "sv", and StringToVallaliaKontenArt("sv")
                // gives SachkontenEBVortrag again.
                case VallaliaKontenArt.SachkontenEBVortrag:
                    return "sv";
                case VallaliaKontenArt.DebitorenEBVortrag:
                    return "dv";
                case VallaliaKontenArt.KreditorenEBVortrag:
                    return "cv";
                case VallaliaKontenArt.Anlagevermoegen:
                    return "a";
                case VallaliaKontenArt.Gewinnverteilung:
                    return "g";
                case VallaliaKontenArt.Gewerbesteuer:
                    return "gw";
                case VallaliaKontenArt.GewerbesteuerRueckstellung:
                    return "gr";
                case VallaliaKontenArt.GewerbesteuerVorrauszahlung:
                    return "gv";
                case VallaliaKontenArt.GewerbesteuerForderungen:
                    return "gf";
                case VallaliaKontenArt.Koerperschaftssteuer:
                    return "ks";
                case VallaliaKontenArt.KoerperschaftssteuerRueckstellung:
                    return "kr";
                case VallaliaKontenArt.KoerperschaftssteuerVorrauszahlung:
                    return "kv";
                case VallaliaKontenArt.KoerperschaftssteuerForderungen:
                    return "kf";
                // "sz" and "uv" appear here in reverse order to the parse chain; the pairs
                // themselves match, so the round trip still holds for both.
                case VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlagVorrauszahlungen:
                    return "sz";
                case VallaliaKontenArt.UmsatzsteuerVorrauszahlungen:
                    return "uv";
                case VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlag:
                    return "sr";
                case VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlagForderung:
                    return "sf";
                case VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlagRueckstellung:
                    return "ss";
                case VallaliaKontenArt.KoerperschaftssteuerSolidaritaetszuschlagVorjahr:
                    return "sj";
                // "fj" maps to KoerperschaftssteuerVorjahr even though the other
                // Koerperschaftssteuer codes begin with "k"; the parse test for "fj" uses the same
                // pairing.
                case VallaliaKontenArt.KoerperschaftssteuerVorjahr:
                    return "fj";
                case VallaliaKontenArt.EGErloeseSteuerfrei:
                    return "eg";
                case VallaliaKontenArt.Bestandskonto:
                    return "bk";
                case VallaliaKontenArt.EuroUmrechnungsdifferenz:
                    return "eu";
                case VallaliaKontenArt.StatistikkontoBetrag:
                    return "st";
                case VallaliaKontenArt.Steuerverrechnungskonto:
                    return "sk";
                case VallaliaKontenArt.Darlehnskonto:
                    return "dk";
                // Undefiniert and any value not listed reach this branch, so callers must handle a
                // null result; passing that null back to StringToVallaliaKontenArt yields
                // Undefiniert.
                default:
                    return null;
            }
        }
    }
}
