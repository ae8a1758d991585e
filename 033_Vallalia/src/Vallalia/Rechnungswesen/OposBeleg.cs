/*
 * Data carriers for open-item accounting: captured receipts and bookings, report rows, and
 * per-account groups of payment receipts. OposKonto collects OposZahlungsbeleg rows and sums their
 * invoice, payment and discount amounts unless its totals were set explicitly. The open amount is
 * invoice minus payment minus discount wherever it is computed. OposBuchungBeleg records in
 * HasChangedZahlungsplan whether any payment-plan field was edited after initialization ended.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Vallalia.ApplicationServices;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Extends a payment plan with capture data such as account, receipt number, alternative bank
    /// details and corrected totals.
    /// </summary>
    [Serializable]
    public class OposBelegErfassungsInfo : OposZahlungsplan
    {

        public long KontoId { get; set; }

        public string Belegnummer { get; set; }

        public int? Steuerschluessel { get; set; }

        public bool HasDocuments { get; set; }

        public string Buchungstext { get; set; }

        public bool IsZahlungssperre { get; set; }

        public long AbwBankverbindungId { get; set; }

        public long AbwSepaMandatId { get; set; }

        public LastschriftArten AbwLastschriftart { get; set; }

        public string TagBeleg { get; set; }

        public bool IsCorrected { get; set; }

        public decimal CorrectedSummeRechnungsbetrag { get; set; }

        public decimal CorrectedSummeZahlungsbetrag { get; set; }

        public decimal CorrectedSummeSkontobetrag { get; set; }

        /// <summary>
        /// Writes the three totals inherited from OposZahlungsplan in one call. The Corrected
        /// totals are left untouched.
        /// </summary>
        public void SetSummen(decimal rechnungsbetrag, decimal zahlungsbetrag, decimal skontobetrag)
        {
            this.SummeRechnungsbetrag = rechnungsbetrag;
            this.SummeZahlungsbetrag = zahlungsbetrag;
            this.SummeSkontobetrag = skontobetrag;
        }
    }

    /// <summary>
    /// Booking with receipt data. Its six properties backed by fields raise property change
    /// notifications and set HasChangedZahlungsplan, but only when their value actually changes.
    /// </summary>
    [Serializable]
    public class OposBuchungBeleg : OposBuchung
    {
        private DateTime _rechnungsdatum;
        private DateTime _faelligkeitsdatum;
        private short _mahnzaehler;
        private bool _ignoreSkonto;
        private DateTime _skontoZiel;
        private decimal _skontoInProzent;

        public long OposBelegId { get; set; }

        public long MandantId { get; set; }

        public long KontoId { get; set; }

        public string Belegnummer { get; set; }

        public bool IsMahnsperre { get; set; }

        public bool IsZahlungssperre { get; set; }

        public long AbwBankverbindungId { get; set; }

        public long AbwSepaMandatId { get; set; }

        public LastschriftArten Lastschriftart { get; set; }

        public string Selektion { get; set; }

        public string Bemerkung { get; set; }

        public long ZahlungsplanId { get; set; }

        /// <summary>
        /// Set by the date, dunning and discount setters below and reset by EndInitialize.
        /// Auto-properties such as Belegnummer never set it.
        /// </summary>
        public bool HasChangedZahlungsplan { get; set; }

        public DateTime Rechnungsdatum
        {
            get { return this._rechnungsdatum; }
            // Assigning the same date again neither notifies nor marks the payment plan as
            // changed.
            set
            {
                if (this._rechnungsdatum != value)
                {
                    this._rechnungsdatum = value;
                    this.OnPropertyChanged("Rechnungsdatum");
                    this.HasChangedZahlungsplan = true;
                }
            }
        }

        public DateTime Faelligkeitsdatum
        {
            get { return this._faelligkeitsdatum; }
            set
            {
                if (this._faelligkeitsdatum != value)
                {
                    this._faelligkeitsdatum = value;
                    this.OnPropertyChanged("Faelligkeitsdatum");
                    this.HasChangedZahlungsplan = true;
                }
            }
        }

        public short Mahnzaehler
        {
            get { return this._mahnzaehler; }
            set
            {
                if (this._mahnzaehler != value)
                {
                    this._mahnzaehler = value;
                    this.OnPropertyChanged("Mahnzaehler");
                    this.HasChangedZahlungsplan = true;
                }
            }
        }

        public bool IgnoreSkonto
        {
            get { return this._ignoreSkonto; }
            set
            {
                if (this._ignoreSkonto != value)
                {
                    this._ignoreSkonto = value;
                    this.OnPropertyChanged("IgnoreSkonto");
                    this.HasChangedZahlungsplan = true;
                }
            }
        }

        public DateTime SkontoZiel
        {
            get { return this._skontoZiel; }
            set
            {
                if (this._skontoZiel != value)
                {
                    this._skontoZiel = value;
                    this.OnPropertyChanged("SkontoZiel");
                    this.HasChangedZahlungsplan = true;
                }
            }
        }

        public decimal SkontoInProzent
        {
            get { return this._skontoInProzent; }
            set
            {
                if (this._skontoInProzent != value)
                {
                    this._skontoInProzent = value;
                    this.OnPropertyChanged("SkontoInProzent");
                    this.HasChangedZahlungsplan = true;
                }
            }
        }

        /// <summary>
        /// Resets the flag after the base initialization ends, so values assigned during
        /// initialization do not count as payment-plan edits. Only later changes set it again.
        /// </summary>
        protected override void EndInitialize()
        {
            base.EndInitialize();
            this.HasChangedZahlungsplan = false;
        }
    }

    /// <summary>
    /// Booking captured together with an account, a document and a tax key.
    /// </summary>
    [Serializable]
    public class OposBuchungErfassungInfo : OposBuchung
    {
        public long KontoId { get; set; }

        public long DocumentId { get; set; }

        public int Steuerschluessel { get; set; }
    }

    [Serializable]
    public class OposBuchungReportInfo : OposBuchung
    {
        public long GegenkontoId { get; set; }

        public string Erfassungsnummer { get; set; }

        public string Erfassungstext { get; set; }

        /// <summary>
        /// Remaining amount. Example: an invoice of 1,000 with a payment of 600 and a discount of
        /// 20 leaves 380; an overpayment makes the result negative.
        /// </summary>
        public decimal BetragOffen
        {
            get { return Rechnungsbetrag - Zahlungsbetrag - Skontobetrag; }
        }
    }

    /// <summary>
    /// Groups payment receipts under one account.
    /// </summary>
    [Serializable]
    public class OposKonto
    {
        /// <summary>
        /// Explicit totals. While a field is null, the matching property sums over Zahlungsbelege
        /// instead.
        /// </summary>
        private decimal? _summeRechnungsbetrag;
        private decimal? _summeZahlungsbetrag;
        private decimal? _summeSkontobetrag;

        public long Id { get; set; }

        public string Nummer { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Returns the explicit value if one was set; otherwise it recomputes from the current list
        /// on every read. This setter cannot clear the value back to null, so once it is set, later
        /// changes to Zahlungsbelege no longer affect it.
        /// </summary>
        public decimal SummeRechnungsbetrag
        {
            get { return this._summeRechnungsbetrag ?? GetSummeRechnungsbetrag(); }
            set { this._summeRechnungsbetrag = value; }
        }

        public decimal SummeZahlungsbetrag
        {
            get { return this._summeZahlungsbetrag ?? GetSummeZahlungsbetrag(); }
            set { this._summeZahlungsbetrag = value; }
        }

        public decimal SummeSkontobetrag
        {
            get { return this._summeSkontobetrag ?? GetSummeSkontobetrag(); }
            set { this._summeSkontobetrag = value; }
        }

        /// <summary>
        /// Combines the three totals, each either explicit or computed. Example: receipts invoiced
        /// at 500 and 300 with 200 paid give 600 open.
        /// </summary>
        public decimal SummeOffen
        {
            get { return SummeRechnungsbetrag - SummeZahlungsbetrag - SummeSkontobetrag; }
        }

        /// <summary>
        /// Sum over all receipts; an empty list gives 0. The two methods below follow the same
        /// pattern.
        /// </summary>
        private decimal GetSummeRechnungsbetrag()
        {
            decimal sum = 0;
            foreach (OposZahlungsbeleg item in this.Zahlungsbelege) sum += item.SummeRechnungsbetrag;

            return sum;
        }

        private decimal GetSummeZahlungsbetrag()
        {
            decimal sum = 0;
            foreach (OposZahlungsbeleg item in this.Zahlungsbelege) sum += item.SummeZahlungsbetrag;

            return sum;
        }

        private decimal GetSummeSkontobetrag()
        {
            decimal sum = 0;
            foreach (OposZahlungsbeleg item in this.Zahlungsbelege) sum += item.SummeSkontobetrag;

            return sum;
        }

        /// <summary>
        /// Copies only the account id, number and name. The new account starts with an empty
        /// receipt list, so its totals stay 0 until receipts are added or totals are set.
        /// </summary>
        public static OposKonto CreateByZahlungsbeleg(OposZahlungsbeleg beleg)
        {
            return new OposKonto
            {
                Id = beleg.KontoId,
                Nummer = beleg.Kontonummer,
                Name = beleg.KontoName
            };
        }

        /// <summary>
        /// Created with the object and replaceable only inside the class, so callers add to this
        /// list rather than swap it.
        /// </summary>
        public List<OposZahlungsbeleg> Zahlungsbelege { get; private set; } = new List<OposZahlungsbeleg>();
    }

    /// <summary>
    /// One open receipt of an account, with its totals, dates, blocking flags and underlying
    /// bookings.
    /// </summary>
    [Serializable]
    public class OposZahlungsbeleg
    {
        public long BelegId { get; set; }

        public long ZahlungsplanId { get; set; }

        public long KontoId { get; set; }

        public KontenTypen KontoTyp { get; set; }

        public string Kontonummer { get; set; }

        public string KontoName { get; set; }

        public string Belegnummer { get; set; }

        public decimal SummeRechnungsbetrag { get; set; }

        public decimal SummeZahlungsbetrag { get; set; }

        public decimal SummeSkontobetrag { get; set; }

        public DateTime Rechnungsdatum { get; set; }

        public DateTime? Faelligkeitsdatum { get; set; }

        public DateTime? Skontodatum { get; set; }

        public DateTime? Zahlplandatum { get; set; }

        public bool IsMahnsperre { get; set; }

        public bool IsZahlungssperre { get; set; }

        public int Mahnzaehler { get; set; }

        /// <summary>
        /// Same open-amount rule as OposKonto.SummeOffen, applied to a single receipt.
        /// </summary>
        public decimal SummeOffen
        {
            get { return this.SummeRechnungsbetrag - (this.SummeZahlungsbetrag + this.SummeSkontobetrag); }
        }

        public string Buchungstext { get; set; }

        /// <summary>
        /// Get-only and created with the object, so the list is never null.
        /// </summary>
        public List<OposBuchungReportInfo> OposBuchungen { get; } = new List<OposBuchungReportInfo>();

    }

    [Serializable]
    public class OposZahlungsplanSteuerInfo
    {
        public long OposZahlungsplanId { get; set;}

        public long? SteuerschluesselId { get; set;}

        public long? KostenstelleId { get; set;}

        public long? KostentraegerId { get; set;}

        public short UstVa13B { get; set;}

        public decimal Betrag { get; set;}
    }
}
