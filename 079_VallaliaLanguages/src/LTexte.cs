/*
 * Turns an LKey number into a display label. English is chosen only when the culture name is
 * exactly "en"; every other culture gets German. Keys with no English variant always return
 * German.
 */
using System.Globalization;

namespace Vallalia.Languages
{
    /// <summary>
    /// Liste de textes
    /// </summary>
    public static class LTexte
    {
        /// <summary>
        /// Texte correspondant à la clé dans la langue donnée
        /// </summary>
        /// <param name="number">La clé du texte</param>
        /// <param name="culture">La langue utiliser</param>
        /// <returns></returns>
        public static string GetText(long number, CultureInfo culture)
        {
            // Only the neutral culture name matches. For example, "en-US" lowercases to "en-us"
            // and falls back to German, and a null culture yields an empty string, which is also
            // German.
            string TxtLang = culture?.Name?.ToLower() ?? string.Empty;
            switch (number)
            {
                case LKey.Uebertrag:
                    return TxtLang == "en" ? "Carry forward" : "Übertrag";
                case LKey.Handelsrecht:
                    return TxtLang == "en" ? "Commercial law" : "Handelsrecht";
                case LKey.Steuerrecht:
                    return TxtLang == "en" ? "Tax law" : "Steuerrecht";
                case LKey.Sachkonten:
                    return "Sachkonten";
                case LKey.Debitoren:
                    return "Debitoren";
                case LKey.Kreditoren:
                    return "Kreditoren";
                // These texts end with a space, and that space is part of the returned value.
                case LKey.SachkontenNach:
                    return "Sachkonten nach ";
                case LKey.DebitorenNach:
                    return "Debitoren nach ";
                case LKey.KreditorenNach:
                    return "Kreditoren nach ";
                case LKey.KreditorischeDebitorenNach:
                    return "kreditorische Debitoren nach ";
                case LKey.DebitorischeKreditorenNach:
                    return "debitorische Kreditoren nach ";
                case LKey.Kapitalfehlbetrag:
                    return TxtLang == "en" ? "Capital deficit" : "Kapitalfehlbetrag";
                default:
                    // An unknown key returns its number between dashes, so 42 gives "-42-", rather
                    // than null or an exception.
                    return $"-{number}-";
            }
        }
    }
}
