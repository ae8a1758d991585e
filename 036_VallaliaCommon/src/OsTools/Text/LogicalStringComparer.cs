using System;
using System.Collections.Generic;
using System.Globalization;

namespace Vallalia.Common.OsTools.Text
{
    /// <summary>
    /// Compares texts the way Explorer orders file names: runs of digits compare by their number,
    /// so "9" comes before "10"; other characters compare without case. Null comes first.
    /// Written from its callers (074); managed, since the shell's StrCmpLogicalW is Windows only.
    /// </summary>
    public sealed class LogicalStringComparer : IComparer<string>
    {
        public static readonly LogicalStringComparer Instance = new LogicalStringComparer();

        public int Compare(string x, string y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int si = i, sj = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    string a = x.Substring(si, i - si).TrimStart('0');
                    string b = y.Substring(sj, j - sj).TrimStart('0');
                    if (a.Length != b.Length) return a.Length < b.Length ? -1 : 1;
                    int n = string.CompareOrdinal(a, b);
                    if (n != 0) return n < 0 ? -1 : 1;
                    continue;
                }
                int c = string.Compare(x, i, y, j, 1, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
                if (c != 0) return c < 0 ? -1 : 1;
                i++;
                j++;
            }
            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}
