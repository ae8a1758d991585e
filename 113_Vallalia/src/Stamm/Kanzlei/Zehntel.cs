/*
 * Represents a rate as a decimal Zaehler over a Nenner of 10 or 20. The default value has Nenner
 * 0, which Value, IsEmpty and ToString treat as empty.
 */
namespace Vallalia.Stamm.Kanzlei
{
    using Vallalia.ComponentModel;
    using Vallalia.Framework;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms.Design;

    [Serializable, TypeConverter(typeof(ZehntelConverter)), CLSCompliant(false)]
    public struct Zehntel
    {
        [field: NonSerialized]
        public static readonly Zehntel Empty;
        private decimal zaehler;
        private ushort nenner;

        public Zehntel(decimal zaehler, ushort nenner)
        {
            // Only 10 and 20 pass, so a constructed value never has Nenner 0; that case arises
            // only from the default value.
            if ((nenner != 10) && (nenner != 20))
            {
                throw new ArgumentOutOfRangeException("nenner", nenner, "Nenner darf nur 10 oder 20 sein.");
            }
            this.zaehler = zaehler;
            this.nenner = nenner;
        }

        public decimal Zaehler
        {
            get
            {
                return this.zaehler;
            }
            set
            {
                this.zaehler = value;
            }
        }

        public ushort Nenner
        {
            get
            {
                return this.nenner;
            }
            set
            {
                if ((value != 10) && (value != 20))
                {
                    throw new ArgumentOutOfRangeException("Nenner", value, "Nenner kann nur 10 oder 20 sein.");
                }
                this.nenner = value;
            }
        }

        public override string ToString()
        {
            return this.ToString(2);
        }

        /// <summary>
        /// Returns an empty string for the default Nenner 0. The Zaehler uses at least two integer
        /// digits and the requested number of decimals: 6/10 prints as "06.00/10" with the default
        /// of 2 and as "06/10" with 0.
        /// </summary>
        public string ToString(ushort nachkommaStellenZaehler)
        {
            if (this.nenner <= 0)
            {
                return "";
            }
            return string.Format("{0}/{1}", this.zaehler.ToString((nachkommaStellenZaehler > 0) ? string.Format("00.{0}", new string('0', nachkommaStellenZaehler)) : "00"), this.nenner);
        }

        public bool IsEmpty
        {
            get
            {
                // A zero Zaehler or the default Nenner 0 both count as empty.
                return ((this.zaehler == decimal.Zero) || (this.nenner == 0));
            }
        }

        public decimal Value
        {
            get
            {
                if (this.nenner == 0)
                {
                    // Guards the division for the default value, so multiplying by Empty gives 0.
                    return decimal.Zero;
                }
                return (this.zaehler / ((decimal) this.nenner));
            }
        }

        public static string Separator
        {
            get
            {
                return "/";
            }
        }

        public static Zehntel Parse(string s)
        {
            Zehntel result;
            if (TryParse(s, out result))
            {
                return result;
            }
            throw new FormatException(string.Format("Die Zeichenfolge {0} kann nit als Zehntel/Zwangzigstel interpretiert werden.", s));
        }

        public static bool TryParse(string s, out Zehntel result)
        {
            // Parsing is left to ZehntelConverter; Parse turns a false result into a
            // FormatException.
            return ZehntelConverter.TryParse(s, out result);
        }

        public static decimal operator *(decimal betrag, Zehntel satz)
        {
            // Scales an amount by the rate: 1000 × 6/10 = 600, and 1000 × 13/20 = 650.
            return (betrag * satz.Value);
        }
    }
}
