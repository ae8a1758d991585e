/*
 * Represents a calendar quarter as a year and a quarter number, with arithmetic, ordering and
 * parsing. Constructors and setters reject a nonzero year outside 1900 to 2100 and a nonzero
 * quarter outside 1 to 4 by throwing ArgumentOutOfRangeException. Zero parts are stored unchecked,
 * so Empty and values derived from it can exist. The operators, CompareTo and GetHashCode all work
 * on the two fields, ordering by year and then by quarter.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
    [Serializable]
    public struct Quartal : IEquatable<Quartal>, System.IComparable<Quartal>
    {
        /// <summary>
        /// Left at its default, so year and quarter are both 0. IsEmpty, ToString, FirstDay and
        /// LastDay treat this value specially.
        /// </summary>
        public static readonly Quartal Empty;

        #region fields
        private int jahr;
        private byte quartalszahl;
        #endregion

        #region ctors
        /// <summary>
        /// Both fields are assigned first because a struct constructor must assign every field
        /// before it calls a property setter. Only nonzero arguments go through the setters, so
        /// Quartal(0, 0) builds Empty while Quartal(1850, 2) throws.
        /// </summary>
        public Quartal(int jahr, byte quartal)
        {
            this.jahr = jahr;
            this.quartalszahl = quartal;
            if (jahr != 0)
                this.Jahr = jahr;
            if (quartal != 0)
                this.Quartalszahl = quartal;
        }

        public Quartal(DateTime date)
        {
            this.jahr = date.Year;
            // (Month + 2) / 3 maps March to 5 / 3 = 1, April to 2 and December to 14 / 3 = 4.
            this.quartalszahl = (byte)((date.Month + 2) / 3);
            this.Jahr = this.jahr;
            this.Quartalszahl = this.quartalszahl;
        }
        #endregion

        #region operators
        public static bool operator ==(Quartal a, Quartal b)
        {
            return (a.jahr == b.jahr) && (a.quartalszahl == b.quartalszahl);
        }

        public static bool operator !=(Quartal a, Quartal b)
        {
            return !(a == b);
        }

        public static bool operator <(Quartal a, Quartal b)
        {
            if (a.jahr < b.jahr)
                return true;
            else
                return ((a.jahr == b.jahr) && (a.quartalszahl < b.quartalszahl));
        }

        public static bool operator >(Quartal a, Quartal b)
        {
            return (b < a);
        }

        public static bool operator <=(Quartal a, Quartal b)
        {
            if (a.jahr < b.jahr)
                return true;
            else
                return ((a.jahr == b.jahr) && (!(a.quartalszahl > b.quartalszahl)));
        }

        public static bool operator >=(Quartal a, Quartal b)
        {
            return (b <= a);
        }

        public static Quartal operator ++(Quartal q)
        {
            if (q.IsEmpty)
                return new Quartal(0, 1);
            if (q.quartalszahl < 4)
                return new Quartal(q.jahr, (byte)(q.quartalszahl + 1));
            else
                return new Quartal(q.jahr + 1, 1);
        }

        public static int operator -(Quartal a, Quartal b)
        {
            // Gives the number of quarters from b to a: I/2024 - III/2023 = 4 * 1 + 1 - 3 = 2. The
            // result is negative when a is earlier.
            return 4 * (a.jahr - b.jahr) + a.quartalszahl - b.quartalszahl;
        }

        public static Quartal operator +(Quartal a, int i)
        {
            if (i == 0)
                return a;
            // Adds the offset to the zero-based quarter index, then splits the sum into years and
            // a quarter. For example, II/2020 + 1 gives r = 2, d = 0 and rest = 2, which is
            // III/2020.
            int r = a.quartalszahl - 1 + i;
            int d = r / 4;
            int rest = r % 4;
            // Integer division truncates toward zero, so negative offsets need a floor correction.
            // II/2020 + (-3) gives r = -2, d = 0 and rest = -2, corrected to rest 2 and d -1,
            // which is III/2019.
            if (rest < 0)
            {
                rest += 4;
                d--;
            }
            return new Quartal(a.jahr + d, (byte)(rest + 1));
        }
        #endregion


        public int Jahr
        {
            get { return this.jahr; }
            set 
            {
                // The range is inclusive. Unlike the constructor, the setter also rejects 0.
                if (value < 1900 || value > 2100)
                    throw new ArgumentOutOfRangeException("value", value, "Die Jareszahl muss sich zwischen 1900 und 2100 befinden.");
                this.jahr = value; 
            }
        }

        public byte Quartalszahl
        {
            get { return this.quartalszahl; }
            set
            {
                if (value > 0 && value < 5)
                    this.quartalszahl = value;
                else
                    throw new ArgumentOutOfRangeException("value", value, "Quartalszahl kann nur 1, 2, 3 oder 4 sein.");
            }
        }


        public bool IsEmpty
        {
            // True only when both parts are 0. A value with just one zero part, such as ++ applied
            // to Empty, is not empty.
            get { return this.jahr == 0 && this.quartalszahl == 0; }
        }


        #region object implementations
        public override string ToString()
        {
            // Formats as Roman quarter and year, for example III/2023. Without a quarter only the
            // year is written, so Empty prints 0.
            if (this.quartalszahl != 0)
                return string.Format("{0}/{1}", this.QuartalString, this.jahr);
            else
                return this.jahr.ToString();
        }


        public override bool Equals(object obj)
        {
            if (obj is Quartal)
                return this == (Quartal)obj;
            else return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // 2023 * 100 + 3 = 202303, distinct for every pair in the allowed ranges.
            return (this.jahr * 100 + this.quartalszahl).GetHashCode();
        }
        #endregion


        public string QuartalString
        {
            get
            {
                switch (this.quartalszahl)
                {
                    case 1: return "I";
                    case 2: return "II";
                    case 3: return "III";
                    case 4: return "IV";
                    default: return null;
                }
            }
        }


        public DateTime FirstDay
        {
            get
            {
                if (this.IsEmpty)
                    return DateTime.MinValue;
                // 3 * q - 2 yields the quarter's first month: 1, 4, 7 or 10.
                return new DateTime(this.jahr, 3 * this.quartalszahl - 2, 1);
            }
        }


        public DateTime LastDay
        {
            get
            {
                if (this.IsEmpty)
                    return DateTime.MinValue;
                // Takes the first day of the next quarter and subtracts one day, so month lengths
                // and leap years need no table. III/2023 goes to 1 July, then 1 October, then 30
                // September.
                DateTime d = new DateTime(this.jahr, 3 * this.quartalszahl - 2, 1);
                d = d.AddMonths(3);
                d = d.AddDays(-1);
                return d;
            }
        }


        public static bool TryParse(string text, out Quartal value)
        {
            value = Quartal.Empty;
            // Null or empty text counts as success and yields Empty.
            if (string.IsNullOrEmpty(text))
                return true;

            byte quartal;
            short jahr;
            int indexOf = text.IndexOf('/');
            if (indexOf > -1 && short.TryParse(text.Substring(indexOf + 1), out jahr))
            {
                // A year from 1 to 99 moves into the 2000s, so "iii/23" gives III/2023.
                if (jahr > 0 && jahr < 100)
                    jahr += 2000;
                if (TryParseRoman(text.Substring(0, indexOf), out quartal)
                    || (byte.TryParse(text.Substring(0, indexOf), out quartal)))
                {
                    try
                    {
                        // The initializer runs the setters again because the constructor skips
                        // zeros. A year or quarter of 0 therefore throws here, and the catch turns
                        // that into false.
                        value = new Quartal(jahr, quartal) { Jahr = jahr, Quartalszahl = quartal };
                        return true;
                    }
                    catch (ArgumentOutOfRangeException) { }
                }
                return false;
            }

            // The compact form is exactly three characters, a quarter digit and then a two-digit
            // year, so "323" gives III/2023.
            if (text.Length == 3 && byte.TryParse(text.Substring(0, 1), out quartal)
                && short.TryParse(text.Substring(1), out jahr))
            {
                if (jahr > 0 && jahr < 100)
                    jahr += 2000;
                try
                {
                    value = new Quartal(jahr, quartal) { Jahr = jahr, Quartalszahl = quartal };
                    return true;
                }
                catch (ArgumentOutOfRangeException) { }
            }

            return false;
        }


        #region IEquatable<Quartal> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">Another object.</param>
        /// <returns></returns>
        public bool Equals(Quartal other)
        {
            return this == other;
        }

        #endregion


        #region IComparable<Quartal> Members

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">Another object to compare.</param>
        /// <returns>
        /// A 32-bit signed integer that indicates whether this instance precedes, follows, 
        /// or occurs in the same position in the sort order as the other object. 
        /// (Less than zero: This instance precedes other in the sort order.
        /// Zero: This instance occurs in the same position in the sort order as other.
        /// Greater than zero: This instance follows other in the sort order.)
        /// </returns>
        public int CompareTo(Quartal other)
        {
            int result = this.jahr.CompareTo(other.jahr);
            if (result != 0)
                return result;
            return this.quartalszahl.CompareTo(other.quartalszahl);
        }

        #endregion


        private static bool TryParseRoman(string roman, out byte value)
        {
            value = 0;
            if (string.IsNullOrEmpty(roman))
                return false;
            // The match ignores case, so "iv" and "IV" both give 4.
            switch (roman.ToUpperInvariant())
            {
                case "I": value = 1; break;
                case "II": value = 2; break;
                case "III": value = 3; break;
                case "IV": value = 4; break;
                default: return false;
            }
            return true;
        }

    }


}
