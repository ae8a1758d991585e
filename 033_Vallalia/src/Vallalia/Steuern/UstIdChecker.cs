/*
 * Validates and formats VAT identification numbers by routing them to a per-country CountryChecker
 * chosen by the first two characters. A static constructor indexes the checker list by Prefix.
 * Check and Format look up that prefix and turn lookup failures or checker exceptions into an
 * error result or the unchanged input. The remaining helpers read the country part from the first
 * two characters to return ISO codes, a KnownLand value, or whether two numbers share a country.
 */
using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Steuern
{
    public static class UstIdChecker
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so this list is filled
        /// when the constructor indexes it.
        /// </summary>
        private static readonly List<CountryChecker> CountryCheckers = new List<CountryChecker>()
                                                                    {
                                                                        new BelgienChecker(),
                                                                        new BulgarienChecker(),
                                                                        new DaenemarkChecker(),
                                                                        new DeutschlandChecker(),
                                                                        new EstlandChecker(),
                                                                        new FinnlandChecker(),
                                                                        new FrankreichChecker(),
                                                                        new GriechenlandChecker(),
                                                                        new IrlandChecker(),
                                                                        new ItalienChecker(),
                                                                        new KroatienChecker(),
                                                                        new LettlandChecker(),
                                                                        new LitauenChecker(),
                                                                        new LuxemburgChecker(),
                                                                        new MaltaChecker(),
                                                                        new NiederlandeChecker(),
                                                                        new NordirlandChecker(),
                                                                        new OesterreichChecker(),
                                                                        new PolenChecker(),
                                                                        new PortugalChecker(),
                                                                        new RumaenienChecker(),
                                                                        new SchwedenChecker(),
                                                                        new SlowakeiChecker(),
                                                                        new SlowenienChecker(),
                                                                        new SpanienChecker(),
                                                                        new TschechischeRepublikChecker(),
                                                                        new UngarnChecker(),
                                                                        new VereinigtesKoenigreichChecker(),
                                                                        new ZypernChecker(),
                                                                    };

        private static readonly Dictionary<string, CountryChecker> CheckDict;

        static UstIdChecker()
        {
            CheckDict = new Dictionary<string, CountryChecker>();
            foreach (var checker in CountryCheckers)
            {
                // Dictionary.Add throws on a duplicate key, so two checkers with the same Prefix
                // would make type initialization fail. The default comparer is case-sensitive, so
                // "cy" does not find the "CY" checker.
                CheckDict.Add(checker.Prefix, checker);
            }
        }


        public static bool Check(string idNummer, out string error)
        {
            if (string.IsNullOrEmpty(idNummer))
            {
                error = "Nummer leer";
                return false;
            }

            // Only space characters are removed, not tabs or other whitespace. The stripped string
            // is what the checker receives.
            idNummer = idNummer.Replace(" ", "");

            if (idNummer.Length < 3)
            {
                error = "Nummer zu kurz.";
                return false;
            }

            CountryChecker checker;
            // For "CY 1234" the spaces are gone and the key "CY" selects ZypernChecker.
            if (CheckDict.TryGetValue(idNummer.Substring(0, 2), out checker) == false)
            {
                error = "Länderkürzel unbekannt.";
                return false;
            }

            try
            {
                return checker.Check(idNummer, out error);
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }

        public static string Format(string steuerId)
        {
            // Unlike Check, Format strips no spaces. Null, empty or short input is returned as
            // given.
            if (string.IsNullOrEmpty(steuerId) || steuerId.Length < 3)
                return steuerId;

            CountryChecker checker;
            if (CheckDict.TryGetValue(steuerId.Substring(0, 2), out checker) == false)
                return steuerId;

            try
            {
                return checker.Format(steuerId);
            }
            catch
            {
                return steuerId;
            }
        }

        public static string[] GetUStIdLandISOs(string idNummer)
        {
            var laenderKennung = GetLaenderKennung(idNummer);

            CountryChecker checker;
            // Whitespace-only or short input yields an empty kennung and so an empty array. For
            // "CY12345678X" this returns ZypernChecker's { "CY" }.
            if (!string.IsNullOrWhiteSpace(laenderKennung) && CheckDict.TryGetValue(laenderKennung, out checker))
                return checker.ISOs;

            return Array.Empty<string>();
        }

        public static KnownLand GetUStIdKnownLand(string idNummer)
        {
            var laenderKennung = GetLaenderKennung(idNummer);

            CountryChecker checker;
            if (!string.IsNullOrWhiteSpace(laenderKennung) && CheckDict.TryGetValue(laenderKennung, out checker))
                return checker.Kennung;

            return KnownLand.Unbekannt;
        }

        public static string GetLaenderKennung(string idNummer)
        {
            if (string.IsNullOrEmpty(idNummer))
                return string.Empty;
            // Trims before taking the prefix, so " DE123" gives "DE". Inner spaces are not
            // removed, unlike in Check.
            idNummer = idNummer.Trim();
            if (idNummer.Length < 2)
                return string.Empty;
            return idNummer.Substring(0, 2);
        }

        public static bool UStIdSameCountryAsMandantUStId(Mandant mandant, string ustId)
        {
            if (mandant == null) throw new ArgumentNullException(nameof(mandant));

            // Both ids must be longer than two characters. Neither is trimmed, so leading spaces
            // shift the prefix.
            if (string.IsNullOrEmpty(ustId) || ustId.Length <= 2)
                return false;

            if (string.IsNullOrEmpty(mandant.UStId) || mandant.UStId.Length <= 2)
                return false;

            // Case-insensitive, so "de123" and "DE999" count as the same country.
            return string.Equals(mandant.UStId.Substring(0, 2), ustId.Substring(0, 2),
                                 StringComparison.OrdinalIgnoreCase);
        }
    }
}
