using System;
using System.Text.RegularExpressions;

namespace Vallalia.TORDEREL.Documents
{
    public static class SomeTools
    {
        /// <summary>
        /// isoliert den Mandantennamen aus dem String
        /// </summary>
        /// <param name="pfad">Verzeichnisname als string</param>
        public static string GetName(string pfad)
        {
            // Returns only the first run of letters, spaces and commas; a name split by digits or
            // other signs is cut there.
            Regex rx = new Regex("[A-Za-zÄÖÜßäöü ,]+"); ;
            Match match = rx.Match(pfad);
            return match.ToString();
        }

        /// <summary>
        /// isoliert die Mandantennummer aus dem String
        /// </summary>
        /// <param name="pfad">Verzeichnisname als string</param>
        public static string GetNumber(string pfad)
        {
            // First run of up to ten digits; a longer number is split and only its first ten
            // digits are returned.
            Regex rx = new Regex(@"\d{1,10}");
            Match match = rx.Match(pfad);
            return match.ToString();
        }
    }
}
