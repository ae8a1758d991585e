/*
 * Holds the capital values of one Gesellschafter and adds a display name and the capital share
 * valid at the Mandant's Stichtag. It is created by KKEMandant.AddGesellschafter after the Mandant
 * is fully constructed, which matters because this constructor reads mandant.Stichtag.
 */
namespace Vallalia.Rechnungswesen.KKE
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Ein Container für Gesellschafter-Werte.
    /// </summary>
    [Serializable()]
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public sealed class KKEWertContainerGesellschafter : KKEWertContainer
    {
        internal KKEWertContainerGesellschafter(KKEMandant mandant, DrariRia.Gesellschafter gesellschafter)
            : base(mandant)
        {
            // The base constructor has already rejected a null mandant, so mandant is non-null
            // when Stichtag is read below.
            if (gesellschafter == null)
                throw new ArgumentNullException("gesellschafter");

            this.gesellschafter = gesellschafter;
            Vallalia.StichtagZuordnung<DrariRia.GesellschafterKapital> kapital = gesellschafter.FindKapital(mandant.Stichtag);

            // Without a capital entry at the Stichtag, Quote keeps the Decimal default of zero.
            if (kapital != null)
                this.quote = kapital.Eigenschaft.KapitalAnteilProzent;

            // Reads this.Gesellschafter, so the field must be assigned first. For Nummer 7 without
            // a Person the name is just "7"; with a Person it is "7 - " followed by the full name.
            this.name = this.Gesellschafter.Person != null ? (this.Gesellschafter.Nummer + " - " + this.Gesellschafter.Person.GetFullName()) : (this.Gesellschafter.Nummer).ToString();
        }

        #region annotations
        private readonly DrariRia.Gesellschafter gesellschafter;
        private readonly String name;
        private readonly Decimal quote;
        #endregion

        /// <summary>
        /// Ruft den Namen des Gesellschafters ab.
        /// </summary>
        public String Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Ruft den Gesellschafter ab.
        /// </summary>
        public DrariRia.Gesellschafter Gesellschafter
        {
            get { return this.gesellschafter; }
        }

        /// <summary>
        /// Ruft die Quote des Gesellschafters ab.
        /// </summary>
        public Decimal Quote
        {
            get { return this.quote; }
        }
    }
}
