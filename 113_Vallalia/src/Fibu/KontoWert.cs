/*
 * Holds the figures of one account number and derives its balance in Saldo from the EBWert, the
 * Soll and Haben postings and the two Umbuchung amounts.
 */
namespace Vallalia.Fibu
{
    using System;
    using System.ComponentModel;

    public class KontoWert
    {
        private ulong konto;
        private decimal haben;
        private decimal soll;
        private decimal ebWert;
        private decimal umbuchungSoll;
        private decimal umbuchungHaben;

        /// <summary>
        /// Marked not CLS-compliant because ulong is not a CLS type.
        /// </summary>
        [CLSCompliant(false)]
        public ulong Konto
        {
            get
            {
                return this.konto;
            }
            set
            {
                this.konto = value;
            }
        }

        /// <summary>
        /// ReadOnly(true) only affects designers such as a property grid; code can still assign
        /// these values.
        /// </summary>
        [ReadOnly(true)]
        public decimal Haben
        {
            get
            {
                return this.haben;
            }
            set
            {
                this.haben = value;
            }
        }

        [ReadOnly(true)]
        public decimal Soll
        {
            get
            {
                return this.soll;
            }
            set
            {
                this.soll = value;
            }
        }

        [ReadOnly(true)]
        public decimal EBWert
        {
            get
            {
                return this.ebWert;
            }
            set
            {
                this.ebWert = value;
            }
        }

        /// <summary>
        /// EBWert, Soll and UmbuchungSoll add, while Haben and UmbuchungHaben subtract. For
        /// example, 100 + 50 − 30 + 0 − 20 gives a Saldo of 100.
        /// </summary>
        public decimal Saldo
        {
            get
            {
                return (((this.EBWert + this.Soll) - this.Haben) + this.UmbuchungSoll) - this.UmbuchungHaben;
            }
        }

        [ReadOnly(true)]
        public decimal UmbuchungSoll
        {
            get
            {
                return this.umbuchungSoll;
            }
            set
            {
                this.umbuchungSoll = value;
            }
        }

        [ReadOnly(true)]
        public decimal UmbuchungHaben
        {
            get
            {
                return this.umbuchungHaben;
            }
            set
            {
                this.umbuchungHaben = value;
            }
        }
    }
}
