using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Data
{
    /// <summary>
    /// An account number range as the user types it: numbers and from-to spans separated by
    /// commas or semicolons, e.g. "1000-1999; 4400".
    /// </summary>
    public sealed class RangeDescription
    {
        // guess: the separators "," ";" and "-" (the first commit has no parser for the text)
        private static readonly char[] Separators = { ',', ';' };

        /// <summary>
        /// Returns the error text for the first part that is no number or no ascending span, or
        /// null when the whole text is a valid range.
        /// </summary>
        public static string Check(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return "Bitte Konten angeben";
            foreach (var part in text.Split(Separators, StringSplitOptions.RemoveEmptyEntries))
            {
                var bounds = part.Split('-');
                if (bounds.Length > 2)
                    return $"'{part.Trim()}' ist kein Bereich";
                if (!long.TryParse(bounds[0].Trim(), out var von))
                    return $"'{bounds[0].Trim()}' ist keine Kontonummer";
                if (bounds.Length == 2)
                {
                    if (!long.TryParse(bounds[1].Trim(), out var bis))
                        return $"'{bounds[1].Trim()}' ist keine Kontonummer";
                    if (bis < von)
                        return $"'{part.Trim()}': das Ende liegt vor dem Anfang";
                }
            }
            return null;
        }
    }
}
