using System;
using System.Text.RegularExpressions;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Funktionen für die Such-Pattern (Regex).
    /// </summary>
    public static class ReweRegex
    {
        /// <summary>
        /// Gibt den Regex-Strings anhand des übergebenen Suchmasken.
        /// </summary>
        /// <param name="searchPattern">Die Suchmaske z.B. *1234*</param>
        /// <returns>Den Regex-Ausdruck str.</returns>
        public static string GetSearchRegexPattern(string searchPattern)
        {
            if (string.IsNullOrEmpty(searchPattern))
            {
                throw new ArgumentException("Keinen Pattern angegeben.", nameof(searchPattern));
            }

            // Backslash must be escaped first; otherwise the backslashes added for the later
            // characters would be doubled again. '*', '?', '[', ']' and '!' are left out because
            // they carry wildcard meaning and are translated below.
            string[] charsToEscape = { "\\", "$", "^", "{", "}", "(", ")", "|", "+", "." };

            foreach (string escapeChar in charsToEscape)
            {
                searchPattern = searchPattern.Replace(escapeChar, "\\" + escapeChar);
            }

            // Both '*' and '%' mean any run of characters, so "*1234%" becomes ".*1234.*".
            searchPattern = searchPattern.Replace("*", ".*");
            searchPattern = searchPattern.Replace("%", ".*");
            // Both '?' and '_' stand for exactly one character.
            searchPattern = searchPattern.Replace("?", ".");
            searchPattern = searchPattern.Replace("_", ".");

            // [!a-z] -> [^a-z]
            for (int i = 0; i < searchPattern.Length; i++)
            {
                // A '[' followed by '!' starts a negated character class, so "[!a-z]" becomes
                // "[^a-z]"; the length check keeps a trailing '[' from reading past the end.
                if (searchPattern[i] == '[' && searchPattern.Length > i + 1 && searchPattern[i + 1] == '!')
                {
                    searchPattern = searchPattern.Remove(i + 1, 1);
                    searchPattern = searchPattern.Insert(i + 1, "^");
                }
            }

            // Anchoring makes the mask match the whole text, so "*1234*" becomes "^.*1234.*$" and
            // "12" does not match "123".
            return "^" + searchPattern + "$";
        }

        /// <summary>
        /// Gibt den Regex-Ausdruck anhand des übergebenen Suchmasken.
        /// </summary>
        /// <param name="searchPattern">Die Suchmaske z.B. *1234*</param>
        /// <returns>Den Regex-Ausdruck.</returns>
        public static Regex GetSearchRegex(string searchPattern)
        {
            if (string.IsNullOrEmpty(searchPattern))
            {
                throw new ArgumentException("Keinen Pattern angegeben.", nameof(searchPattern));
            }

            // Matching ignores case, so "*abc*" also finds "ABC".
            return new Regex(GetSearchRegexPattern(searchPattern), RegexOptions.IgnoreCase);
        }
    }
}
