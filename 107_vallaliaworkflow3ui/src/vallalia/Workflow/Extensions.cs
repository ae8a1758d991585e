/*
 * Provides string helpers that truncate to a maximum length, and that filter or test file names
 * against extension patterns taken from the second item of each filter pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Workflow
{
    internal static class Extensions
    {
        /// <summary>
        /// Returns an empty string for null or empty input. A shorter string is returned unchanged,
        /// and a longer one is cut, for example "abcdef".Limit(4) gives "abcd". For a non-empty
        /// string, a negative length makes Substring throw.
        /// </summary>
        internal static string Limit(this string str, int length)
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (str.Length < length)
                {
                    return str;
                }

                return str.Substring(0, length);
            }
            return System.String.Empty;
        }

        internal static IEnumerable<string> FilterFilenames(this IEnumerable<string> fileNames, IEnumerable<(string, string)> filters, IEnumerable<string> excludeExt = null)
        {
            // For example, a pattern "*.pdf;*.tif" becomes ".pdf" and ".tif". A name such as
            // "Scan.PDF" then matches regardless of case, unless it also ends with an entry of
            // excludeExt. The first item of each pair is never read.
            var goodExt = filters.SelectMany(f => f.Item2.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)).Select(s => s.TrimStart('*')).Distinct();

            return fileNames.Where(fn => goodExt.Any(x => fn.EndsWith(x, StringComparison.OrdinalIgnoreCase) && (excludeExt != null ? !excludeExt.Any(a => fn.EndsWith(a, StringComparison.OrdinalIgnoreCase)) : true)));
        }

        internal static bool AnyWithExt(this IEnumerable<string> fileNames, IEnumerable<(string, string)> filters, IEnumerable<string> excludeExt = null)
        {
            var goodExt = filters.SelectMany(f => f.Item2.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)).Select(s => s.TrimStart('*')).Distinct();

            // Same test as FilterFilenames, but it stops at the first matching file name.
            return fileNames.Any(fn => goodExt.Any(x => fn.EndsWith(x, StringComparison.OrdinalIgnoreCase) && (excludeExt != null ? !excludeExt.Any(a => fn.EndsWith(a, StringComparison.OrdinalIgnoreCase)) : true)));
        }
    }
}
