// Stand-in for Galvira.Swift.SwiftTime of the Galvira FinTS/SWIFT library (not served by any registry):
// a time of day as FinTS data elements of type tim (HHMMSS) carry it; the default value is the empty time.
using System;
using System.Globalization;

namespace Galvira.Swift
{
    [Serializable]
    public struct SwiftTime
    {
        private readonly int m_nSeconds;   // seconds since midnight plus one; 0 = empty

        public SwiftTime(int nHour, int nMinute, int nSecond)
        {
            if (nHour < 0 || nHour > 23 || nMinute < 0 || nMinute > 59 || nSecond < 0 || nSecond > 59)
                throw new ArgumentOutOfRangeException();
            m_nSeconds = nHour * 3600 + nMinute * 60 + nSecond + 1;
        }

        public static SwiftTime Now { get { DateTime t = DateTime.Now; return new SwiftTime(t.Hour, t.Minute, t.Second); } }
        public bool IsNull { get { return m_nSeconds == 0; } }
        public int Hour { get { return (m_nSeconds - 1) / 3600; } }
        public int Minute { get { return (m_nSeconds - 1) / 60 % 60; } }
        public int Second { get { return (m_nSeconds - 1) % 60; } }

        /// <summary>The given day at this time of day.</summary>
        public DateTime AddTime(DateTime tDate)
        {
            return IsNull ? tDate.Date : tDate.Date.AddHours(Hour).AddMinutes(Minute).AddSeconds(Second);
        }

        public static SwiftTime Parse(string s)
        {
            if (string.IsNullOrEmpty(s))
                return new SwiftTime();
            s = s.Trim();
            return new SwiftTime(int.Parse(s.Substring(0, 2), CultureInfo.InvariantCulture),
                int.Parse(s.Substring(2, 2), CultureInfo.InvariantCulture),
                s.Length >= 6 ? int.Parse(s.Substring(4, 2), CultureInfo.InvariantCulture) : 0);
        }

        public override string ToString()
        {
            return IsNull ? string.Empty : string.Format("{0:00}{1:00}{2:00}", Hour, Minute, Second);
        }
    }
}
