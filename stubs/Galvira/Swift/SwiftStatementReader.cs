// Stand-in for the MT940 reading of the Galvira FinTS/SWIFT library (not served by any registry): reads the
// movements (field :61: with its :86:) of the statements in an MT940 text into SwiftStatementLine objects, taking
// the currency from the opening balance (:60F:/:60M:). A structured :86: (?00 booking text, ?20-?29 purpose with
// SVWZ+, ?32/?33 name) is split into its parts; an unstructured one is taken as the purpose.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Galvira.Swift
{
    public static class SwiftStatementReader
    {
        /// <summary>All movements of all statements in the text, in their order.</summary>
        public static List<SwiftStatementLine> ReadMT940(string sText)
        {
            var vLines = new List<SwiftStatementLine>();
            string sCurrency = null;
            SwiftStatementLine aLast = null;
            foreach (string sField in _Fields(sText ?? ""))
            {
                if (sField.StartsWith(":60F:", StringComparison.Ordinal) || sField.StartsWith(":60M:", StringComparison.Ordinal))
                    sCurrency = sField.Substring(12, 3);
                else if (sField.StartsWith(":61:", StringComparison.Ordinal))
                    vLines.Add(aLast = _Line(sField.Substring(4), sCurrency));
                else if (sField.StartsWith(":86:", StringComparison.Ordinal) && aLast != null)
                    _Details(aLast, sField.Substring(4));
                else if (!sField.StartsWith(":86:", StringComparison.Ordinal))
                    aLast = null;
            }
            return vLines;
        }

        /// <summary>The fields of the text; continuation lines are joined to their field.</summary>
        private static IEnumerable<string> _Fields(string sText)
        {
            var sb = new StringBuilder();
            using (var r = new StringReader(sText))
            {
                string sLine;
                while ((sLine = r.ReadLine()) != null)
                {
                    if (sLine.StartsWith(":", StringComparison.Ordinal) || sLine == "-")
                    {
                        if (sb.Length > 0)
                            yield return sb.ToString();
                        sb.Clear();
                        if (sLine == "-")
                            continue;
                    }
                    sb.Append(sLine);
                }
            }
            if (sb.Length > 0)
                yield return sb.ToString();
        }

        /// <summary>:61: value date YYMMDD, [booking date MMDD], [R]C/D, [funds code], amount, N + code ...</summary>
        private static SwiftStatementLine _Line(string s, string sCurrency)
        {
            SwiftDate aValueDate = SwiftDate.Parse(s.Substring(0, 6), SwiftDateFormat.Swift);
            int i = 6;
            SwiftDate aEntryDate = new SwiftDate();
            if (s.Length >= 10 && char.IsDigit(s[6]) && char.IsDigit(s[9]))
            {
                int nMonth = int.Parse(s.Substring(6, 2), CultureInfo.InvariantCulture);
                int nDay = int.Parse(s.Substring(8, 2), CultureInfo.InvariantCulture);
                int nYear = aValueDate.Year;
                // A booking at the turn of the year lies in the year before or after the value date.
                if (nMonth == 12 && aValueDate.Month == 1) nYear--;
                else if (nMonth == 1 && aValueDate.Month == 12) nYear++;
                aEntryDate = new SwiftDate(nYear, nMonth, nDay);
                i = 10;
            }
            bool fReversal = s[i] == 'R';
            if (fReversal) i++;
            bool fDebit = s[i] == 'D';
            i++;
            if (!char.IsDigit(s[i]))
                i++;
            int nEnd = s.IndexOf('N', i);
            decimal nValue = SwiftAmt.Parse(s.Substring(i, (nEnd < 0 ? s.Length : nEnd) - i));
            // A reversal of a debit (RD) is a credit, and of a credit (RC) a debit.
            if (fDebit != fReversal)
                nValue = -nValue;
            return new SwiftStatementLine(aValueDate, aEntryDate, nValue, sCurrency);
        }

        private static void _Details(SwiftStatementLine aLine, string s)
        {
            if (s.Length < 4 || s[3] != '?')
            {
                aLine.SepaPaymtPurpose = s.Trim();
                return;
            }
            var sbPurpose = new StringBuilder();
            var sbName = new StringBuilder();
            foreach (string sPart in s.Substring(4).Split('?'))
            {
                if (sPart.Length < 2)
                    continue;
                int nCode;
                if (!int.TryParse(sPart.Substring(0, 2), NumberStyles.None, CultureInfo.InvariantCulture, out nCode))
                    continue;
                string sValue = sPart.Substring(2);
                if (nCode == 0)
                    aLine.EntryText = sValue.Trim();
                else if ((nCode >= 20 && nCode <= 29) || (nCode >= 60 && nCode <= 63))
                    sbPurpose.Append(sValue);
                else if (nCode == 32 || nCode == 33)
                    sbName.Append(sValue);
            }
            string sPurpose = sbPurpose.ToString();
            int nSvwz = sPurpose.IndexOf("SVWZ+", StringComparison.Ordinal);
            if (nSvwz >= 0)
            {
                sPurpose = sPurpose.Substring(nSvwz + 5);
                // The next SEPA key (such as ABWA+) ends the purpose.
                for (int n = 0; n + 5 <= sPurpose.Length; n++)
                    if (sPurpose[n + 4] == '+' && _IsSepaKey(sPurpose.Substring(n, 4)))
                    {
                        sPurpose = sPurpose.Substring(0, n);
                        break;
                    }
            }
            aLine.SepaPaymtPurpose = sPurpose.Trim();
            if (sbName.Length > 0)
                aLine.PayeePayerName = sbName.ToString().Trim();
        }

        private static bool _IsSepaKey(string s)
        {
            return s == "EREF" || s == "KREF" || s == "MREF" || s == "CRED" || s == "DEBT" || s == "ABWA" || s == "ABWE" || s == "IBAN" || s == "BIC ";
        }
    }
}
