using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Plan eines Kontos (oder einer Kostenstelle) für ein Jahr; die Sollwerte stehen in den
    /// Monaten (<see cref="PlanMonate"/>), der Jahreswert ist ihre Summe.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.DebuggerDisplay("Jahr: {Jahr}")]
    public class PlanJahre
    {
        private readonly ushort jahr;
        private readonly SortedDictionary<ushort, PlanMonate> monate = new SortedDictionary<ushort, PlanMonate>();

        internal PlanJahre(ushort jahr)
        {
            this.jahr = jahr;
        }

        public ushort Jahr
        {
            get { return this.jahr; }
        }

        /// <summary>
        /// The months that hold a value, ordered by month.
        /// </summary>
        public ReadOnlyCollection<PlanMonate> Monate
        {
            get { return new List<PlanMonate>(this.monate.Values).AsReadOnly(); }
        }

        /// <summary>
        /// Sum of the months. Setting it spreads the amount evenly over the twelve months (each
        /// rounded to cents); what rounding leaves over goes to December, so the year adds up to
        /// the amount set: 1000 gives eleven months of 83.33 and December 83.37.
        /// </summary>
        public decimal SollWert
        {
            get
            {
                decimal summe = 0m;
                foreach (PlanMonate monat in this.monate.Values)
                {
                    summe += monat.SollWert;
                }
                return summe;
            }
            set
            {
                decimal teil = Math.Round(value / 12, 2, MidpointRounding.AwayFromZero);
                for (ushort m = 1; m <= 12; m++)
                {
                    PlanMonate monat = this.GetMonat(m) ?? this.AddMonat(m);
                    monat.SollWert = m < 12 ? teil : value - teil * 11;
                }
            }
        }

        public PlanMonate GetMonat(ushort monat)
        {
            PlanMonate result;
            this.monate.TryGetValue(monat, out result);
            return result;
        }

        /// <summary>
        /// Gives the month, created on first use; a month that exists is returned as it is, so
        /// that reading a stored row again overwrites its value.
        /// </summary>
        public PlanMonate AddMonat(ushort monat)
        {
            PlanMonate result = this.GetMonat(monat);
            if (result == null)
            {
                result = new PlanMonate(this, monat);
                this.monate.Add(monat, result);
            }
            return result;
        }
    }
}
