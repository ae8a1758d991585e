// Stand-in for Galvira.Swift.SwiftAmt of the Galvira FinTS/SWIFT library (not served by any registry):
// an amount with its ISO currency code; amounts are written with a decimal comma as SWIFT and FinTS do.
using System;
using System.Globalization;

namespace Galvira.Swift
{
    [Serializable]
    public struct SwiftAmt
    {
        private readonly decimal m_nValue;
        private readonly string m_sCurrency;

        public static readonly SwiftAmt NullAmt = new SwiftAmt();

        public SwiftAmt(decimal nValue, string sCurrency)
        {
            m_nValue = nValue;
            m_sCurrency = sCurrency;
        }

        public SwiftAmt(string sValue, string sCurrency) : this(Parse(sValue), sCurrency) { }

        public decimal Value { get { return m_nValue; } }
        public string Currency { get { return m_sCurrency; } }
        public bool IsNull { get { return m_sCurrency == null; } }

        /// <summary>Reads an amount written with a decimal comma (or point), such as "1234,5".</summary>
        public static decimal Parse(string s)
        {
            if (string.IsNullOrEmpty(s))
                throw new FormatException("Empty amount.");
            string t = s.Trim().Replace(',', '.');
            if (t.EndsWith("."))
                t += "0";
            return decimal.Parse(t, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        /// <summary>Writes an amount with a decimal comma and no needless trailing zeros, such as "1234,5" or "100,".</summary>
        public static string Format(decimal nValue)
        {
            string s = nValue.ToString("0.##########", CultureInfo.InvariantCulture);
            int n = s.IndexOf('.');
            return n < 0 ? s + "," : s.Replace('.', ',');
        }

        public override string ToString()
        {
            return IsNull ? string.Empty : m_nValue.ToString("N2", CultureInfo.GetCultureInfo("de-DE")) + " " + m_sCurrency;
        }
    }
}
