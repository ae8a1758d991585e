/*
 * Holds open-item payment data for a booking: payment and discount amounts, receipt number,
 * payment plan, discount account and a list of split parts. Zahlungsplan and Skontokonto are each
 * kept as an object plus an id. Setting the object copies its id (0 for null), and setting an id
 * that differs from the held object's id drops the object. Each split part in OposAufteilung
 * carries its own amounts and derives its discount rate from them.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.Collections.Generic;

    using Vallalia.Rechnungswesen.Interfaces;

    [Serializable()]
    public class BuchungZusatzinfoOposAufteilung : IOposAufteilung
    {

        #region IOposAufteilung - Member
        public OposZahlungsplan OposZahlungsplan { get; set; }
        public long? SteuerschluesselId { get; set; }
        public long? KostenstelleId { get; set; }
        public long? KostentraegerId { get; set; }
        public long? SkontoKontoId { get; set; }
        public short UstVa13B { get; set; }
        public decimal Zahlungsbetrag { get; set; }
        public decimal Skontobetrag { get; set; }
        public decimal Skontosatz 
        {
            get
            {
                // Gives the discount rate as a percentage of the gross amount (payment plus
                // discount), rounded to three places away from zero. Example: Zahlungsbetrag 100
                // and Skontobetrag 3 give 3 / 103 * 100 = 2.91262..., so 2.913. A zero sum yields
                // 0 instead of dividing by zero.
                return (this.Zahlungsbetrag + this.Skontobetrag) == 0 ? 0 : Math.Round(this.Skontobetrag / (this.Zahlungsbetrag + this.Skontobetrag) * 100, 3, MidpointRounding.AwayFromZero);
            }
        }

        #endregion

    }


    [Serializable()]
    public class BuchungZusatzinfoOpos
    {

        #region Properties

        /// <summary>
        /// Gibt den Zahlungsbettrag des Beleges an
        /// </summary>
        public decimal Zahlungsbetrag
        {
            get { return this.zahlungsbetrag; }
            set { this.zahlungsbetrag = value; }
        }

        /// <summary>
        /// Gibt den Skontobetrag des Beleges an
        /// </summary>
        public decimal Skontobetrag
        {
            get { return this.skontobetrag; }
            set { this.skontobetrag = value; }
        }

        /// <summary>
        /// Gibt die Belegnummer des Opos an
        /// </summary>
        public string Belegnummer
        {
            get { return this.belegnummer; }
            set { this.belegnummer = value; }
        }

        public bool UseCustomPayment { get; set; }

        public long ZahlungsplanId
        {
            get { return this.zahlungsplanId; }
            set
            {
                this.zahlungsplanId = value;
                // A held plan with another id is discarded so that object and id never disagree;
                // the id itself is kept even when no plan object is loaded.
                if (this.zahlungsplan != null && this.zahlungsplan.Id != value)
                {
                    this.zahlungsplan = null;
                }
            }
        }

        public OposZahlungsplan Zahlungsplan
        {
            get { return this.zahlungsplan; }
            set
            {
                this.zahlungsplan = value;
                this.zahlungsplanId = value != null ? value.Id : 0;
            }
        }

        public long SkontokontoId
        {
            get { return this._skontoKontoId; }
            set
            {
                this._skontoKontoId = value;
                // With no account object the comparison is against 0, so any non-zero id leaves
                // _skontoKonto null, and setting 0 keeps it null.
                if (this._skontoKontoId != (this.Skontokonto?.Id ?? 0))
                {
                    this._skontoKonto = null;
                }
            }
        }

        public Konto Skontokonto
        {
            get { return this._skontoKonto; }
            set
            {
                this._skontoKonto = value;
                this._skontoKontoId = value != null ? value.Id : 0;
            }
        }

        public long SteuerschluesselId { get; set; }

        /// <summary>
        /// Created once with the object and read-only, so callers add and remove parts on this same
        /// list.
        /// </summary>
        public IList<BuchungZusatzinfoOposAufteilung> OposAufteilung { get; } = new List<BuchungZusatzinfoOposAufteilung>();

        #endregion

        // interne Member
        private decimal zahlungsbetrag;
        private decimal skontobetrag;
        private string belegnummer;
        private long zahlungsplanId;
        private OposZahlungsplan zahlungsplan;
        private long _skontoKontoId;
        private Konto _skontoKonto;
    }
}
