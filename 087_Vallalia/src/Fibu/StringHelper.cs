/*
 * Two string helpers: one cuts text at fixed character offsets, the other strips everything except
 * ASCII digits.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Vallalia.Fibu
{
    internal static class StringHelper
    {
        /// <summary>
        /// Positions must be strictly ascending and greater than zero, because the first one is
        /// compared with 0. With n positions the result has n+1 pieces, e.g. "ABCDEFG" split at 2
        /// and 5 gives "AB", "CDE" and "FG". Returns null for null or empty content, for a position
        /// past the end, and when the last position equals the length, since no final piece would
        /// remain.
        /// </summary>
        public static String[] SplitAt(String content, params int[] positions)
        {
            if (positions == null)
            {
                throw new ArgumentNullException("positions");
            }

            if (positions.Length == 0)
            {
                throw new ArgumentException("Mindesten eine Trennposition erwartet.", "positions");
            }


            if (String.IsNullOrEmpty(content))
                return null;

            List<String> splitted = new List<String>(positions.Length + 1);
            int cl = content.Length;

            int lastPos = 0;
            for (int i = 0; i < positions.Length; i++)
            {
                int pos = positions[i];
                if (pos <= lastPos)
                {
                    throw new ArgumentException(
                        "Splitpositionen dürfen keine doppelte Einträge haben und müssen aufsteigend sortiert sein.", 
                        "positions");
                }

                // This check runs one position at a time, so once an earlier position is past the
                // end, a later position that is out of order is never detected.
                if (pos > content.Length)
                    return null;

                splitted.Add(content.Substring(lastPos, pos - lastPos));
                lastPos = pos;
            }

            if (lastPos < cl)
                splitted.Add(content.Substring(lastPos));
            else
                return null;

            return splitted.ToArray();
        }

        /// <summary>
        /// Remove everything from the input string except digits.
        /// </summary>
        /// <param name="kontonummer"></param>
        /// <returns></returns>
        public static string GetDigits(string kontonummer)
        {
            // Null and "" come back unchanged, while text without any digits gives "".
            if (String.IsNullOrEmpty(kontonummer))
                return kontonummer;

            StringBuilder sb = new StringBuilder(kontonummer.Length);
            foreach (char c in kontonummer)
            {
                // Only ASCII 0 to 9 is kept, e.g. "DE12 34-5" gives "12345".
                if ('0' <= c && c <= '9')
                    sb.Append(c);
            }

            return sb.ToString();
        }
    }
}
