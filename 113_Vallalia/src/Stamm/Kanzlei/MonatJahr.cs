/*
 * Represents a whole year (Monat 0), a single month of a year, or Empty (both 0) as a value type.
 * The constructor enforces the ranges and requires a year whenever a month is given. Parse,
 * FromDateTime, FromFloat, FromDecimal and FromJahrMonat build values from other forms, and
 * ToFloat, ToDecimal, ToJahrMonat and ToString give the matching forms back. FirstDay, LastDay and
 * ToString are computed lazily into non-serialized caches, which the Monat setter clears. The
 * ordering places a whole year after every month of that same year.
 */
namespace Vallalia.Stamm.Kanzlei
{
    using Vallalia.ComponentModel;
    using Vallalia.Framework;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows.Forms.Design;

    [Serializable, DebuggerDisplay("Monat = {Monat} Jahr = {Jahr}"), TypeConverter(typeof(MonatJahrConverter))]
    public struct MonatJahr : IComparable, IComparable<MonatJahr>, IEquatable<MonatJahr>
    {
        /// <summary>
        /// Default value with year and month 0; IsEmpty tests exactly this.
        /// </summary>
        public static MonatJahr Empty;
        private int monat;
        private readonly int jahr;
        /// <summary>
        /// Cached values are not serialized. After deserialization they hold MinValue or null and
        /// are rebuilt on next use.
        /// </summary>
        [NonSerialized]
        private DateTime firstDay;
        [NonSerialized]
        private DateTime lastDay;
        [NonSerialized]
        private string toString;

        public MonatJahr(int jahr) : this(jahr, 0)
        {
        }

        public MonatJahr(int jahr, int monat)
        {
            // A struct constructor must assign every field, so defaults are set before the checks.
            // MinValue and null mark the caches as not yet computed.
            this.jahr = 0;
            this.monat = 0;
            this.firstDay = DateTime.MinValue;
            this.lastDay = DateTime.MinValue;
            this.toString = null;
            // Year 0 skips the range check, so (0, 0) yields Empty; any other year outside
            // 1900–2100 is rejected.
            if (jahr != 0)
            {
                if (jahr < 0x76c)
                {
                    throw new ArgumentOutOfRangeException("Jahr", (object) jahr, "Jahr muss zwischen 1900 und 2100 liegen");
                }
                if (jahr > 0x834)
                {
                    throw new ArgumentOutOfRangeException("Jahr", (object) jahr, "Jahr muss zwischen 1900 und 2100 liegen");
                }
            }
            if ((monat < 0) || (monat > 12))
            {
                throw new ArgumentOutOfRangeException("Monat", (object) monat, "Monat muss zwischen 0 und 12 liegen.");
            }
            if ((monat != 0) && (jahr == 0))
            {
                throw new ArgumentException("Für ein Zeitraum kann nicht ein Monat ohne Jahr angegeben werden.");
            }
            this.jahr = jahr;
            this.monat = monat;
        }

        public static bool operator ==(MonatJahr a, MonatJahr b)
        {
            return ((a.jahr == b.jahr) && (a.monat == b.monat));
        }

        /// <summary>
        /// Years compare first. Within one year, a whole-year value (Monat 0) is never less, and
        /// every month is less than it: 05.2024 &lt; 2024 is true, while 2024 &lt; 05.2024 is
        /// false.
        /// </summary>
        public static bool operator <(MonatJahr a, MonatJahr b)
        {
            if (a.jahr < b.jahr)
            {
                return true;
            }
            if (a.jahr != b.jahr)
            {
                return false;
            }
            if (a.monat == 0)
            {
                return false;
            }
            if (b.monat == 0)
            {
                return true;
            }
            return (a.monat < b.monat);
        }

        public static bool operator <=(MonatJahr a, MonatJahr b)
        {
            return ((a == b) || (a < b));
        }

        public static MonatJahr operator +(MonatJahr a, int monate)
        {
            if (monate == 0)
            {
                return a;
            }
            if (a.IsEmpty)
            {
                throw new InvalidOperationException("Auf MonatJahr.Empty kann kein Monat addiert werden.");
            }
            // Arithmetic goes through the first day, so a whole-year value becomes a month: 2024 +
            // 1 starts from 1 January, adds one month and yields 02.2024. Months roll over into
            // later years, so 11.2024 + 3 gives 02.2025.
            return FromDateTime(a.FirstDay.AddMonths(monate));
        }

        public static MonatJahr operator ++(MonatJahr a)
        {
            return (a + 1);
        }

        public static MonatJahr operator -(MonatJahr a, int monate)
        {
            if (monate == 0)
            {
                return a;
            }
            if (a.IsEmpty)
            {
                throw new InvalidOperationException("Aus MonatJahr.Empty kann kein Monat substrahiert werden.");
            }
            return FromDateTime(a.FirstDay.AddMonths(-monate));
        }

        public static bool operator !=(MonatJahr a, MonatJahr b)
        {
            return !(a == b);
        }

        public static bool operator >(MonatJahr a, MonatJahr b)
        {
            return (b < a);
        }

        public static bool operator >=(MonatJahr a, MonatJahr b)
        {
            return ((a == b) || (a > b));
        }

        public int Jahr
        {
            get
            {
                return this.jahr;
            }
        }

        public int Monat
        {
            get
            {
                return this.monat;
            }
            set
            {
                if ((value < 0) || (value > 12))
                {
                    throw new ArgumentOutOfRangeException("Monat", value, "Monat muss zwischen 0 und 12 liegen.");
                }
                if ((value > 0) && (this.jahr == 0))
                {
                    throw new ArgumentException("Ein Zeitraum kann nicht durch eine Monatszahl ohne Jahr definiert werden.", "value");
                }
                this.monat = value;
                // Changing the month invalidates all three caches, because each of them depends on
                // the month.
                this.firstDay = DateTime.MinValue;
                this.lastDay = DateTime.MinValue;
                this.toString = null;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return ((this.jahr == 0) && (this.monat == 0));
            }
        }

        [Obsolete("Warnung: In Datenbankabfragen muss ToFloat verwendet werden, wenn das zugrunde liegendes Feld Single ist.", false)]
        public decimal ToDecimal
        {
            get
            {
                // Year plus month as hundredths: 05.2024 gives 2024.05, which FromDecimal
                // reverses.
                return (this.jahr + (((decimal) this.monat) / 100M));
            }
        }

        public float ToFloat
        {
            get
            {
                return (this.jahr + (((float) this.monat) / 100f));
            }
        }

        public DateTime FirstDay
        {
            get
            {
                if (this.IsEmpty)
                {
                    return DateTime.MinValue;
                }
                // MinValue means the cache is still empty; a whole-year value starts on 1 January.
                if (this.firstDay == DateTime.MinValue)
                {
                    if (this.monat == 0)
                    {
                        this.firstDay = new DateTime(this.jahr, 1, 1);
                    }
                    else
                    {
                        this.firstDay = new DateTime(this.jahr, this.monat, 1);
                    }
                }
                return this.firstDay;
            }
        }

        public DateTime LastDay
        {
            get
            {
                if (this.IsEmpty)
                {
                    return DateTime.MinValue;
                }
                if (this.lastDay == DateTime.MinValue)
                {
                    if (this.monat == 0)
                    {
                        this.lastDay = new DateTime(this.jahr, 12, 0x1f);
                    }
                    else
                    {
                        // First of the next month minus one day covers month lengths and leap
                        // years: 02.2024 gives 29 February.
                        this.lastDay = new DateTime(this.jahr, this.monat, 1).AddMonths(1).AddDays(-1.0);
                    }
                }
                return this.lastDay;
            }
        }

        public bool ContainsDate(DateTime date)
        {
            // Only the date part is compared, so any time on the last day still counts as inside.
            DateTime time = date.Date;
            return ((time >= this.FirstDay) && (time <= this.LastDay));
        }

        public static MonatJahr FromDateTime(DateTime dateTime)
        {
            // Dates on or before NullDate.Value map to Empty instead of a period.
            if (dateTime <= NullDate.Value)
            {
                return Empty;
            }
            try
            {
                return new MonatJahr(dateTime.Year, dateTime.Month);
            }
            catch (ArgumentException)
            {
                // Constructor range errors are rethrown naming the date that caused them.
                throw new ArgumentException(string.Format("Aus dem Datum {0} kann kein Zeitraum erstellt werden.", dateTime), "dateTime");
            }
        }

        public static MonatJahr FromFloat(float value)
        {
            try
            {
                // Float cannot hold hundredths exactly, so the month is rounded rather than
                // truncated. For 2024.05f the fraction lies slightly off 0.05, and 100 times it is
                // about 5.0, which Convert.ToInt32 rounds to 5.
                return new MonatJahr((int) value, Convert.ToInt32((float) (100f * (value - ((int) value)))));
            }
            catch (ArgumentException)
            {
                throw new ArgumentException("Aus float " + value.ToString("N2") + " kann kein Zeitraum erstellt werden.");
            }
        }

        public static MonatJahr FromDecimal(decimal value)
        {
            try
            {
                // Decimal holds hundredths exactly, so truncating 100 × 0.05 gives 5 without
                // rounding.
                return new MonatJahr((int) value, (int) (new decimal(100) * (value - ((int) value))));
            }
            catch (ArgumentException)
            {
                throw new ArgumentException("Aus decimal " + value.ToString("N2") + " kann kein Zeitraum erstellt werden.");
            }
        }

        public static MonatJahr FromJahrMonat(int jahrmonat)
        {
            if (jahrmonat < 0)
            {
                throw new ArgumentOutOfRangeException("jahrmonat", jahrmonat, "Die Zahl aus Monat und Jahr kann nicht negativ sein.");
            }
            if (jahrmonat == 0)
            {
                return Empty;
            }
            try
            {
                // 202405 splits into year 202405 / 100 = 2024 and month 202405 % 100 = 5, the
                // inverse of ToJahrMonat.
                return new MonatJahr(jahrmonat / 0x64, jahrmonat % 100);
            }
            catch (ArgumentException)
            {
                throw new ArgumentException(string.Format("Aus int {0} kann kein Zeitraum erstellt werden.", jahrmonat), "jahrmonat");
            }
        }

        public int ToJahrMonat()
        {
            return ((100 * this.jahr) + this.monat);
        }

        public override string ToString()
        {
            if (this.toString == null)
            {
                if (this.IsEmpty)
                {
                    this.toString = string.Empty;
                }
                else if (this.monat == 0)
                {
                    this.toString = this.jahr.ToString("0000");
                }
                else
                {
                    // Month first with two digits, as in "05.2024". A whole year prints four
                    // digits, and Empty prints an empty string.
                    this.toString = string.Format("{0}.{1}", this.monat.ToString("00"), this.jahr);
                }
            }
            return this.toString;
        }

        public string ToAccessString()
        {
            if (this.monat > 0)
            {
                // Year first with invariant digits, as in "2024.05", matching the ToFloat and
                // ToDecimal numeric form.
                return (this.jahr.ToString(CultureInfo.InvariantCulture) + "." + this.monat.ToString("00"));
            }
            return this.jahr.ToString(CultureInfo.InvariantCulture);
        }

        public static MonatJahr Parse(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return Empty;
            }
            try
            {
                // The string length selects one of the layouts listed in the error message below;
                // any other length is rejected.
                switch (s.Length)
                {
                    case 2:
                    {
                        // The century for a two-digit year comes from the current culture's
                        // calendar rule for two-digit years.
                        DateTime time = DateTime.ParseExact(s, "yy", null);
                        return new MonatJahr(time.Year);
                    }
                    case 4:
                        // Four characters beginning with 19 or 20 are read as a full year, so
                        // "2005" is the year 2005 and not month 20. Anything else is read as MMJJ,
                        // so "0524" gives 05.2024.
                        if (!s.StartsWith("19") && !s.StartsWith("20"))
                        {
                            return new MonatJahr(0x7d0 + int.Parse(s.Substring(2, 2)), int.Parse(s.Substring(0, 2)));
                        }
                        return new MonatJahr(int.Parse(s));

                    case 5:
                        // The characters at index 3 and 4, after the separator, are the two-digit
                        // year: "05.24" gives 05.2024.
                        return new MonatJahr(0x7d0 + int.Parse(s.Substring(3, 2)), int.Parse(s.Substring(0, 2)));

                    case 6:
                        return new MonatJahr(int.Parse(s.Substring(2, 4)), int.Parse(s.Substring(0, 2)));

                    case 7:
                        return new MonatJahr(int.Parse(s.Substring(3, 4)), int.Parse(s.Substring(0, 2)));
                }
                // Every failure in this block, including constructor range errors, is rethrown as
                // FormatException, so TryParse only needs to catch that type.
                throw new FormatException();
            }
            catch
            {
                throw new FormatException("Das Eingabezeichenfolge hat einen ungültigen Format. Möglich sind: JJ, JJJJ, MMJJ, MM.JJ, MMJJJ, MM.JJJJ");
            }
        }

        public static bool TryParse(string s, out MonatJahr result)
        {
            result = Empty;
            try
            {
                result = Parse(s);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public override bool Equals(object obj)
        {
            return (((obj is MonatJahr)) && this.Equals((MonatJahr) obj));
        }

        public override int GetHashCode()
        {
            // Hashes the same number that ToJahrMonat produces, so equal values hash equally.
            return ((100 * this.jahr) + this.monat).GetHashCode();
        }

        /// <summary>
        /// Follows == and &lt;, so it keeps the ordering that puts a whole year after its months.
        /// </summary>
        public int CompareTo(MonatJahr other)
        {
            if (this == other)
            {
                return 0;
            }
            if (this < other)
            {
                return -1;
            }
            return 1;
        }

        public int CompareTo(object obj)
        {
            // Any argument that is not a MonatJahr, null included, throws instead of comparing.
            if (!(obj is MonatJahr))
            {
                throw new ArgumentException("MonatJahr kann nur mit MonatJahr verglichen werden.");
            }
            return this.CompareTo((MonatJahr) obj);
        }

        public bool Equals(MonatJahr other)
        {
            return ((this.jahr == other.jahr) && (this.monat == other.monat));
        }
    }
}
