using System.Text.RegularExpressions;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Sepa.Utilities
{
	internal static class StringExtension
	{
		/// <summary>
		/// Ersetzt problematische Zeichen und entfernt führende und abschließende Leerzeichen.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>Escapte Werte.</returns>
		internal static string AsRestrictedText(this string text)
		{
            if (text == null)
                return string.Empty;

            // Keeps only runs of allowed characters and concatenates them, so any other character
            // is dropped rather than replaced.
            var pattern = new Regex(@"([A-Za-z0-9]|[\+\?/\-:\(\)\.,' ])+");
            var value = string.Empty;

            // Umlauts, asterisk and ampersand are mapped first so they survive as allowed
            // characters instead of being removed.
            foreach (var match in pattern.Matches(text.ReplaceUmlaute().Replace("*", ".").Replace("&", "+")))
                value += match;

            // Trimming happens after filtering, so spaces left next to removed characters are also
            // cut.
            return value.Trim();
		}

		/// <summary>
		/// Ersetzt problematische Zeichen und sorgt dafür, dass der maximale Wert abgeschnitten wird.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>Escapte Werte.</returns>
	    internal static string AsRestrictedIdentificationSepa1(this string text)
	    {
	        if (text == null)
	            return string.Empty;

	        // Matches are limited to 35 characters each but concatenated, so the final cut to 35
	        // is still required.
	        var pattern = new Regex(@"([A-Za-z0-9]|[\+\?/\-:\(\)\.,' ]){1,35}");
	        var value = string.Empty;

	        foreach (var match in pattern.Matches(text.ReplaceUmlaute()))
	            value += match;

	        return value.AsMaxLength(35);
        }

        /// <summary>
        /// Ersetzt problematische Zeichen und sorgt dafür, dass der maximale Wert abgeschnitten wird.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Escapte Werte.</returns>
        internal static string AsRestrictedPersonIdentifierSepa(this string text)
        {
            if (text == null)
                return string.Empty;

            // Matches a country code, two check digits, three business characters and up to 28
            // more, at most 35 in all.
            var pattern = new Regex(@"[a-zA-Z]{2,2}[0-9]{2,2}([A-Za-z0-9]|[\+\?/\-:\(\)\.,']){3,3}([A-Za-z0-9]|[\+\?/\-:\(\)\.,']){1,28}");
            var value = string.Empty;

            foreach (var match in pattern.Matches(text.ReplaceUmlaute()))
                value += match;

            // Several matches can be joined, so the result is cut back to 35 characters.
            return value.AsMaxLength(35);
        }
    }
}
