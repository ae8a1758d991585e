/*
 * Holds a rate as a decimal numerator over a denominator of 10 or 20, so 3/20 means 0.15. The
 * constructor and the Nenner setter reject any other denominator. The default value has
 * denominator 0, which IsEmpty, Value and ToString treat as no rate. Equality compares numerator
 * and denominator separately, not the resulting value. Parsing is delegated to ZehntelConverter.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Stamm.Kanzlei
{
    [Serializable]
    [TypeConverter(typeof(ZehntelConverter))]
    [CLSCompliant(true)]
    public struct Zehntel : IEquatable<Zehntel>
    {
        [NonSerialized]
        public static readonly Zehntel Empty;

        private decimal zaehler;
        private ushort nenner;

        [CLSCompliant(false)]
        public Zehntel(decimal zaehler, ushort nenner)
        {
            switch (nenner)
            {
                case 10:
                case 20:
                    this.zaehler = zaehler;
                    this.nenner = nenner;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nenner", nenner, "Nenner darf nur 10 oder 20 sein.");
            }
        }

        public decimal Zaehler
        {
            get { return this.zaehler; }
            // The numerator is not checked, so negative or fractional numerators are accepted.
            set { this.zaehler = value; }
        }


        [CLSCompliant(false)]
        public ushort Nenner
        {
            get { return this.nenner; }
            set
            {
                if (value == 10 || value == 20)
                    this.nenner = value;
                else
                    throw new ArgumentOutOfRangeException("Nenner", value, "Nenner kann nur 10 oder 20 sein.");
            }
        }


        public override string ToString()
        {
            return this.ToString(2);
        }


        [CLSCompliant(false)]
        public string ToString(ushort nachkommaStellenZaehler)
        {
            if (nenner > 0)
            {
                // Pads the numerator to at least two integer digits with the given number of
                // decimals, using the current culture's decimal separator. For example, 3.5 over
                // 20 with two decimals gives 03.50/20, and with no decimals the numerator is
                // rounded to a whole number.
                if (nachkommaStellenZaehler > 0)
                    return string.Format("{0}/{1}", this.zaehler.ToString(string.Format("00.{0}", new string('0', nachkommaStellenZaehler))), this.nenner);
                else
                    return string.Format("{0}/{1}", this.zaehler.ToString("00"), this.nenner);
            }
            return "";
        }


        public bool IsEmpty
        {
            // Also true for a zero numerator with a valid denominator, since such a rate
            // contributes nothing.
            get { return this.zaehler == 0 || this.nenner == 0; }
        }


        public decimal Value
        {
            get
            {
                if (this.nenner == 0)
                    return 0;
                return this.zaehler / this.nenner;
            }
        }


        #region IEquatable<Zehntel> members
        public bool Equals(Zehntel other)
        {
            // Compares the stored parts, so 1/10 and 2/20 are unequal although both have Value
            // 0.1.
            return this.zaehler == other.zaehler && this.nenner == other.nenner;
        }
        #endregion


        #region object overrides
        public override bool Equals(object obj)
        {
            if (obj is Zehntel)
            {
                Zehntel z = (Zehntel)obj;
                return this.Equals(z);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Keeps four decimal places of the numerator: 3.5/20 hashes 35000 + 20 = 35020.
            return ((int)(this.zaehler * 10000) + this.nenner).GetHashCode();
        }
        #endregion


        public static string Separator
        {
            get { return "/"; }
        }


        public static Zehntel Parse(string s)
        {
            Zehntel result;
            if (TryParse(s, out result))
                return result;
            throw new FormatException(string.Format("Die Zeichenfolge {0} kann nit als Zehntel/Zwangzigstel interpretiert werden.", s));
        }


        public static bool TryParse(string s, out Zehntel result)
        {
            return ZehntelConverter.TryParse(s, out result);
        }


        /// <summary>
        /// Only amount * rate is defined; rate * amount does not compile.
        /// </summary>
        public static decimal operator *(decimal betrag, Zehntel satz)
        {
            // 1000 * 3/20 = 150. A default Zehntel (nenner 0) gives 0, as Value does.
            return betrag * satz.Value;
        }


        public static bool operator ==(Zehntel left, Zehntel right)
        {
            return left.Equals(right);
        }


        public static bool operator !=(Zehntel left, Zehntel right)
        {
            return !(left == right);
        }

    }



}
