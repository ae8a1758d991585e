using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Clearing.DTAUS
{
    /// <summary>
    /// Text helpers of the DTAUS export.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Splits a text into lines of at most <paramref name="lineLength"/> characters: each line break of the
        /// text starts a new line, longer lines are cut into pieces. Empty lines are dropped; a text without any
        /// character gives null.
        /// </summary>
        internal static string[] GetTextAsArray(string text, int lineLength)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            var lines = new List<string>();
            foreach (string line in text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None))
            {
                string rest = line.Trim();
                while (rest.Length > 0)
                {
                    int length = Math.Min(lineLength, rest.Length);
                    lines.Add(rest.Substring(0, length));
                    rest = rest.Substring(length).TrimStart();
                }
            }
            return lines.Count == 0 ? null : lines.ToArray();
        }
    }
}
