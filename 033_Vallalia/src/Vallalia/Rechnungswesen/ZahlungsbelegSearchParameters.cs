/*
 * Serializable set of filter values for a payment-document search: reference date, account and
 * account range, amounts, document numbers, invoice dates, text and selection, along with flags
 * for payment state, result limit and what to load. HasSearchParameters tells whether any real
 * filter is set. ResetLimitResultCount puts the result limit back to its default and returns the
 * same instance.
 */
using System;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    public class ZahlungsbelegSearchParameters
    {
        /// <summary>
        /// Starting value of LimitResultCount and the value ResetLimitResultCount restores.
        /// </summary>
        public const int DEFAULT_RESULT_LIMIT = 500;
        #region Datenbankfelder

        public DateTime? Stichtag
        {
            get;
            set;
        }

        public long? KontoId
        {
            get;
            set;
        }
        public KontenTypen[] KontoTypen
        {
            get;
            set;
        }
        public string KontoVon
        {
            get;
            set;
        }
        public string KontoBis
        {
            get;
            set;
        }
        public decimal? Rechnungsbetrag
        {
            get;
            set;
        }
        public decimal? Zahlungsbetrag
        {
            get;
            set;
        }
        public decimal? Skontobetrag
        {
            get;
            set;
        }
        public bool UseAbsoluteBetrag
        {
            get;
            set;
        }
        public decimal? Betrag
        {
            get;
            set;
        }
        public int BetragDiscrepancyInPercentage
        {
            get;
            set;
        }
        public ZahlungsbelegSearchBetragType BetragType
        {
            get;
            set;
        } = ZahlungsbelegSearchBetragType.None;
        public ZahlungsbelegSearchPaymentType PaymentType
        {
            get;
            set;
        }
        public string BelegnummerExact
        {
            get;
            set;
        }
        public string BelegnummerContains
        {
            get;
            set;
        }
        public string Belegnummer2 { get; set; }
        public DateTime? Rechnungsdatum
        {
            get;
            set;
        }
        public DateTime? RechnungsdatumVon
        {
            get;
            set;
        }
        public DateTime? RechnungsdatumBis
        {
            get;
            set;
        }
        public string ErfassungsText
        {
            get;
            set;
        }
        public string Selektion
        {
            get;
            set;
        }
        /// <summary>
        /// Starts at OnlyOpen rather than the enum's default value.
        /// </summary>
        public OposPaymentState PaymentState { get; set; } = OposPaymentState.OnlyOpen;
        public int LimitResultCount { get; set; } = DEFAULT_RESULT_LIMIT;
        public DateTime? AusgeglicheneImMonatBisStichtag { get; set; }
        public string KontoName { get; set; }

        public bool LoadErfassungsText { get; set; }

        public bool IgnoreKontoInformation { get; set; }

        #endregion

        #region Public properties

        public bool HasSearchParameters
        {
            get
            {
                // Strings count only when they contain something other than whitespace, and
                // KontoTypen only when it has at least one element. Rechnungsbetrag,
                // Zahlungsbetrag, Skontobetrag, PaymentType, PaymentState, the limit and the bool
                // flags are not checked here, so setting only those still yields false.
                return Stichtag.HasValue
                    || KontoId.HasValue
                    || KontoTypen?.Any() == true
                    || !string.IsNullOrWhiteSpace(KontoVon)
                    || !string.IsNullOrWhiteSpace(KontoBis)
                    || Betrag.HasValue
                    || BetragType != ZahlungsbelegSearchBetragType.None
                    || !string.IsNullOrWhiteSpace(BelegnummerExact)
                    || !string.IsNullOrWhiteSpace(BelegnummerContains)
                    || Rechnungsdatum.HasValue
                    || RechnungsdatumVon.HasValue
                    || RechnungsdatumBis.HasValue
                    || !string.IsNullOrWhiteSpace(ErfassungsText)
                    || !string.IsNullOrWhiteSpace(Selektion)
                    || AusgeglicheneImMonatBisStichtag.HasValue
                    || !string.IsNullOrWhiteSpace(KontoName)
                    || !string.IsNullOrWhiteSpace(Belegnummer2);
            }
        }

        #endregion

        public ZahlungsbelegSearchParameters ResetLimitResultCount()
        {
            // Returns this, so the call can be chained with other calls on the same instance.
            LimitResultCount = DEFAULT_RESULT_LIMIT;
            return this;
        }
    }
}
