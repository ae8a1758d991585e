// Stands in for SpreadsheetGear for .NET: reading and writing A1 style cell references.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace SpreadsheetGear.Implementation
{
    internal static class Address
    {
        private static readonly Regex CellRx = new Regex(@"^\$?([A-Za-z]{1,3})\$?(\d+)$");

        internal static string ColumnName(int column)
        {
            var sb = new StringBuilder();
            for (int c = column + 1; c > 0; c = (c - 1) / 26) sb.Insert(0, (char)('A' + (c - 1) % 26));
            return sb.ToString();
        }

        internal static string Cell(int row, int column, bool absolute)
            => absolute ? "$" + ColumnName(column) + "$" + (row + 1) : ColumnName(column) + (row + 1);

        /// <summary>Parses "B3", "$A$1:$F$40" or "Sheet1!A1:B2" (the sheet part is dropped) into 0-based corners.</summary>
        internal static void Parse(string text, out int row1, out int col1, out int row2, out int col2)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            text = text.Trim().TrimStart('=');
            int bang = text.LastIndexOf('!');
            if (bang >= 0) text = text.Substring(bang + 1);
            var parts = text.Split(':');
            ParseCell(parts[0], out row1, out col1);
            if (parts.Length > 1) ParseCell(parts[1], out row2, out col2);
            else { row2 = row1; col2 = col1; }
            if (row2 < row1) { var t = row1; row1 = row2; row2 = t; }
            if (col2 < col1) { var t = col1; col1 = col2; col2 = t; }
        }

        private static void ParseCell(string text, out int row, out int column)
        {
            var m = CellRx.Match(text.Trim());
            if (!m.Success) throw new ArgumentException("Keine gültige Zellreferenz: " + text);
            column = 0;
            foreach (char ch in m.Groups[1].Value.ToUpperInvariant()) column = column * 26 + (ch - 'A' + 1);
            column--;
            row = int.Parse(m.Groups[2].Value) - 1;
        }
    }
}
