/*
 * Identifies a quarter of a year by year and Quartalszahl; Quartalszahl 0 prints as the bare year,
 * and the default (0, 0) is Empty. Equality, comparison and hashing all order by year and then by
 * quarter number. The arithmetic operators move by whole quarters across year boundaries.
 */
namespace Vallalia.Stamm.Kanzlei
{
    using System;

    [Serializable]
    public struct Quartal : IEquatable<Quartal>, IComparable<Quartal>
    {
        public static readonly Quartal Empty;
        private int jahr;
        private byte quartalszahl;

        public Quartal(int jahr, byte quartal)
        {
            // Both fields are assigned first, as a struct constructor requires, and then the
            // property setter rejects quarter numbers above 4; the year is not checked.
            this.jahr = jahr;
            this.quartalszahl = quartal;
            this.Quartalszahl = quartal;
        }

        public Quartal(DateTime date)
        {
            this.jahr = date.Year;
            // Months 1–3 give 1, months 4–6 give 2, and so on: May gives (5 + 2) / 3 = 2.
            this.quartalszahl = (byte) ((date.Month + 2) / 3);
        }

        public static bool operator ==(Quartal a, Quartal b)
        {
            return ((a.jahr == b.jahr) && (a.quartalszahl == b.quartalszahl));
        }

        public static bool operator <(Quartal a, Quartal b)
        {
            return ((a.jahr < b.jahr) || ((a.jahr == b.jahr) && (a.quartalszahl < b.quartalszahl)));
        }

        public static bool operator <=(Quartal a, Quartal b)
        {
            return ((a.jahr < b.jahr) || ((a.jahr == b.jahr) && (a.quartalszahl <= b.quartalszahl)));
        }

        public static Quartal operator ++(Quartal q)
        {
            if (q.IsEmpty)
            {
                return new Quartal(0, 1);
            }
            if (q.quartalszahl < 4)
            {
                return new Quartal(q.jahr, (byte) (q.quartalszahl + 1));
            }
            return new Quartal(q.jahr + 1, 1);
        }

        public static int operator -(Quartal a, Quartal b)
        {
            // Difference in quarters: I/2021 − IV/2020 = 4 × 1 + 1 − 4 = 1.
            return (((4 * (a.jahr - b.jahr)) + a.quartalszahl) - b.quartalszahl);
        }

        /// <summary>
        /// Works on a zero-based quarter so that division carries whole years: III/2020 + 3 gives
        /// index 5, so year + 1 and quarter 2, which is II/2021.
        /// </summary>
        public static Quartal operator +(Quartal a, int i)
        {
            int index = (a.quartalszahl - 1) + i;
            // Negative indices need floor division, which C# integer division does not give. For
            // I/2021 + (−1), the index is −1, jahre is (−1 − 3) / 4 = −1 and the quarter is −1 + 4
            // + 1 = 4, which gives IV/2020.
            int jahre = (index >= 0) ? (index / 4) : ((index - 3) / 4);
            byte quartal = (byte) ((index - (4 * jahre)) + 1);
            return new Quartal(a.jahr + jahre, quartal);
        }

        public static bool operator !=(Quartal a, Quartal b)
        {
            return !(a == b);
        }

        public static bool operator >(Quartal a, Quartal b)
        {
            return (b < a);
        }

        public static bool operator >=(Quartal a, Quartal b)
        {
            return (b <= a);
        }

        public int Jahr
        {
            get
            {
                return this.jahr;
            }
            set
            {
                this.jahr = value;
            }
        }

        public byte Quartalszahl
        {
            get
            {
                return this.quartalszahl;
            }
            set
            {
                if (value > 4)
                {
                    // Zero is accepted, which gives the year-only form that ToString prints.
                    throw new ArgumentOutOfRangeException("Quartal", value, "Quartalszahl kann nur 0, 1, 2, 3 oder 4 sein.");
                }
                this.quartalszahl = value;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return ((this.jahr == 0) && (this.quartalszahl == 0));
            }
        }

        public override string ToString()
        {
            if (this.quartalszahl == 0)
            {
                return this.jahr.ToString();
            }
            return string.Format("{0}/{1}", this.QuartalString, this.jahr);
        }

        public override bool Equals(object obj)
        {
            if (obj is Quartal)
            {
                return (this == ((Quartal) obj));
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Year times 100 plus quarter, so year 2020 with quarter 3 hashes as 202003; equal
            // values hash equally.
            return ((this.jahr * 100) + this.quartalszahl).GetHashCode();
        }

        public string QuartalString
        {
            get
            {
                switch (this.quartalszahl)
                {
                    case 1:
                        return "I";

                    case 2:
                        return "II";

                    case 3:
                        return "III";

                    case 4:
                        return "IV";
                }
                // Quarter 0 has no Roman numeral and returns null; ToString never uses it, because
                // it prints only the year in that case.
                return null;
            }
        }

        public bool Equals(Quartal other)
        {
            return (this == other);
        }

        public int CompareTo(Quartal other)
        {
            // Gives the same order as the < and <= operators.
            int result = this.jahr.CompareTo(other.jahr);
            if (result != 0)
            {
                return result;
            }
            return this.quartalszahl.CompareTo(other.quartalszahl);
        }
    }
}
