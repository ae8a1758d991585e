// Stand-in for Galvira.Swift.SwiftDate of the Galvira FinTS/SWIFT library (not served by any registry):
// a calendar date as SWIFT and FinTS texts carry it; the default value is the empty date.
using System;
using System.Globalization;

namespace Galvira.Swift
{
    public enum SwiftDateFormat
    {
        /// <summary>YYMMDD, as in MT940 field 60/61/62.</summary>
        Swift,
        /// <summary>YYYYMMDD, as FinTS data elements of type dat carry it.</summary>
        BacsYYYY,
        /// <summary>YYYY-MM-DD, as ISO 20022 (SEPA) documents carry it.</summary>
        Ymd,
        /// <summary>MMDD, as MT940 field 61 carries the booking date.</summary>
        MMDD
    }

    [Serializable]
    public struct SwiftDate : IComparable<SwiftDate>
    {
        private readonly int m_nYear, m_nMonth, m_nDay;

        public SwiftDate(int nYear, int nMonth, int nDay)
        {
            // Validates the date the way DateTime does.
            new DateTime(nYear, nMonth, nDay);
            m_nYear = nYear; m_nMonth = nMonth; m_nDay = nDay;
        }

        public SwiftDate(DateTime tDate) : this(tDate.Year, tDate.Month, tDate.Day) { }

        public static SwiftDate Now { get { return new SwiftDate(DateTime.Today); } }

        public int Year { get { return m_nYear; } }
        public int Month { get { return m_nMonth; } }
        public int Day { get { return m_nDay; } }
        public bool IsNull { get { return m_nYear == 0; } }
        public bool IsValid { get { return !IsNull; } }

        public DateTime ToDateTime()
        {
            return IsNull ? DateTime.MinValue : new DateTime(m_nYear, m_nMonth, m_nDay);
        }

        public static implicit operator DateTime(SwiftDate aDate) { return aDate.ToDateTime(); }

        public static SwiftDate Parse(string s, SwiftDateFormat nFormat)
        {
            if (string.IsNullOrEmpty(s))
                return new SwiftDate();
            s = s.Trim();
            switch (nFormat)
            {
                case SwiftDateFormat.Swift:
                    {
                        int yy = int.Parse(s.Substring(0, 2), CultureInfo.InvariantCulture);
                        // SWIFT years 80..99 lie in the last century.
                        return new SwiftDate(yy >= 80 ? 1900 + yy : 2000 + yy,
                            int.Parse(s.Substring(2, 2), CultureInfo.InvariantCulture),
                            int.Parse(s.Substring(4, 2), CultureInfo.InvariantCulture));
                    }
                case SwiftDateFormat.BacsYYYY:
                    return new SwiftDate(int.Parse(s.Substring(0, 4), CultureInfo.InvariantCulture),
                        int.Parse(s.Substring(4, 2), CultureInfo.InvariantCulture),
                        int.Parse(s.Substring(6, 2), CultureInfo.InvariantCulture));
                case SwiftDateFormat.Ymd:
                    {
                        DateTime t = DateTime.ParseExact(s.Length > 10 ? s.Substring(0, 10) : s, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        return new SwiftDate(t);
                    }
                default:
                    throw new FormatException("Date format cannot be parsed without a year: " + nFormat);
            }
        }

        public string ToString(SwiftDateFormat nFormat)
        {
            if (IsNull)
                return string.Empty;
            switch (nFormat)
            {
                case SwiftDateFormat.Swift: return string.Format("{0:00}{1:00}{2:00}", m_nYear % 100, m_nMonth, m_nDay);
                case SwiftDateFormat.BacsYYYY: return string.Format("{0:0000}{1:00}{2:00}", m_nYear, m_nMonth, m_nDay);
                case SwiftDateFormat.Ymd: return string.Format("{0:0000}-{1:00}-{2:00}", m_nYear, m_nMonth, m_nDay);
                case SwiftDateFormat.MMDD: return string.Format("{0:00}{1:00}", m_nMonth, m_nDay);
            }
            throw new ArgumentOutOfRangeException("nFormat");
        }

        public override string ToString()
        {
            return IsNull ? string.Empty : string.Format("{0:00}.{1:00}.{2:0000}", m_nDay, m_nMonth, m_nYear);
        }

        public int CompareTo(SwiftDate o)
        {
            int n = m_nYear.CompareTo(o.m_nYear);
            if (n == 0) n = m_nMonth.CompareTo(o.m_nMonth);
            if (n == 0) n = m_nDay.CompareTo(o.m_nDay);
            return n;
        }

        public override bool Equals(object o) { return o is SwiftDate && CompareTo((SwiftDate)o) == 0; }
        public override int GetHashCode() { return (m_nYear * 13 + m_nMonth) * 32 + m_nDay; }
        public static bool operator ==(SwiftDate a, SwiftDate b) { return a.CompareTo(b) == 0; }
        public static bool operator !=(SwiftDate a, SwiftDate b) { return a.CompareTo(b) != 0; }
        public static bool operator <(SwiftDate a, SwiftDate b) { return a.CompareTo(b) < 0; }
        public static bool operator >(SwiftDate a, SwiftDate b) { return a.CompareTo(b) > 0; }
    }
}
