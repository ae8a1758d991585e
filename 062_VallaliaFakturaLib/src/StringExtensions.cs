using System;
using System.Globalization;

namespace Vallalia.FakturaLib
{
    /// <summary>
    /// Date entry of the invoice list's from/to boxes. Written from its caller (RechnungenListControl).
    /// </summary>
    internal static class StringExtensions
    {
        private static readonly string[] Formate = { "d.M.yyyy", "d.M.yy", "ddMMyyyy", "ddMMyy", "d.M." };

        /// <summary>
        /// A typed date (dd.MM.yyyy, dd.MM.yy, ddMMyyyy, ddMMyy, dd.MM. of this year). An empty or unreadable text is
        /// no limit: DateTime.MinValue as a from-date, DateTime.MaxValue as a to-date (<paramref name="bis"/>).
        /// </summary>
        internal static DateTime ConvertTextToDateTime(this string text, bool bis = false)
        {
            if (!string.IsNullOrWhiteSpace(text) &&
                DateTime.TryParseExact(text.Trim(), Formate, CultureInfo.GetCultureInfo("de-DE"), DateTimeStyles.None, out var datum))
            {
                return datum;
            }

            return bis ? DateTime.MaxValue : DateTime.MinValue;
        }
    }
}
