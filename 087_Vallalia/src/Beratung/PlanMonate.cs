/*
 * Holds the target value of one month inside a yearly plan. Its setter rounds the value to two
 * decimals and raises a change flag only when the stored value actually differs.
 */
using System;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Klasse für einen Plan für einen bestimmten Monat
    /// </summary>
    [Serializable()]
    [System.Diagnostics.DebuggerDisplay("Konto: {Parent.Parent.Nummer} Jahr: {Parent.Jahr} Monat: {Monat}")]
    public class PlanMonate
    {
        private decimal sollWert;
        private readonly ushort monat;
        private bool hasChanged;
        private readonly PlanJahre parent;

        internal PlanMonate(PlanJahre parent, ushort monat)
        {
            this.parent = parent;
            this.monat = monat;

        }

        /// <summary>
        /// Within this class only the SollWert setter raises this flag. Resetting it is left to
        /// other code in the assembly.
        /// </summary>
        internal bool HasChanged
        {
            get { return this.hasChanged; }
            set { this.hasChanged = value; }
        }

        public PlanJahre Parent
        {
            get { return this.parent; }
        }

        public ushort Monat
        {
            get { return this.monat; }
        }



        public decimal SollWert
        {
            get { return this.sollWert; }
            set
            {
                // Rounding happens before the comparison, so setting 2.004 over a stored 2.00
                // keeps 2.00 and leaves HasChanged untouched. A midpoint such as 1.005 becomes
                // 1.01 because it rounds away from zero.
                decimal rounded =
                    Math.Round(value, 2, MidpointRounding.AwayFromZero);

                if (this.sollWert != rounded)
                {
                    this.sollWert = rounded;
                    this.HasChanged = true;
                }


            }
        }





        public override string ToString()
        {
            return this.SollWert.ToString();
        }
    }
}
