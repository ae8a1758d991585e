/*
 * Wraps one SEPA payment item and its preview details as both a booking item and an
 * IOposAufteilung split, so the same object can be prepared by OposFibuService and then booked.
 * Read-only booking values come from the payment item or the details item, with a nullable tax key
 * and discount amount reported as 0. The interface members forward reads and writes to the details
 * item, so changes made during preparation land on it and show up in the booking properties that
 * read it.
 */
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Fibu.Payments.Fibu;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.Sepa.Fibu
{
    /// <summary>
    /// The booking properties use non-nullable types, while IOposAufteilung uses nullable ones
    /// under the same names, which is why the interface is implemented explicitly; callers see the
    /// nullable view only through an IOposAufteilung reference.
    /// </summary>
    internal sealed class SepaPaymentBookingItem : IFibuBookingItem, IOposAufteilung
    {
        private readonly SepaPaymentType _paymentType;
        private readonly IPaymentItem _dataItem;
        private readonly PaymentPreviewDetailsItem _detailsItem;
        private readonly IOposAufteilung _aufteilung;

        public SepaPaymentBookingItem(SepaPaymentType paymentType, IPaymentItem item,
            PaymentPreviewDetailsItem detailsItem)
        {
            _paymentType = paymentType;
            _dataItem = item ?? throw new System.ArgumentNullException(nameof(item));
            _detailsItem = detailsItem ?? throw new System.ArgumentNullException(nameof(detailsItem));
            // This is the same object as _detailsItem, held through its IOposAufteilung view so
            // the explicit members below can reach the interface setters.
            _aufteilung = detailsItem;
        }

        public long OposZahlungsplanId => _dataItem.OposZahlungsplanId;

        public long OposId => _dataItem.Target.Id;

        public string BelegNumber => _dataItem.BelegNumber;

        public long InterimKontoId
        {
            get
            {
                // As in SepaPaymentProvider: the instant transfer books through the creditor interim
                // account; every other payment type uses the debtor interim account.
                if (_paymentType == SepaPaymentType.CreditTransferEbicsSctInstant)
                    return _dataItem.MandantTransferAccount.GetInterimKontoIdKreditor();
                return _dataItem.MandantTransferAccount.GetInterimKontoIdDebitor();
            }
        }

        /// <summary>
        /// A null key is reported as 0, so booking code cannot tell an absent key from 0.
        /// </summary>
        public long SteuerschluesselId => _detailsItem.SteuerschluesselId.GetValueOrDefault();

        public long SkontoKontoId => _detailsItem.SkontoKontoId;

        public long KostenstelleId => _detailsItem.KostenstelleId;

        public long KostentraegerId => _detailsItem.KostentraegerId;

        public short UstVa13B => _detailsItem.UstVa13B;

        public decimal NettoPaymentAmount => _detailsItem.NettoPaymentAmount;

        public decimal DiscountAmount => _detailsItem.DiscountAmount.GetValueOrDefault();

        #region Explizite Schnittstellinimplementierung für IOposAufteilung

        long? IOposAufteilung.KostenstelleId
        {
            get => _aufteilung.KostenstelleId;
            set => _aufteilung.KostenstelleId = value;
        }

        long? IOposAufteilung.KostentraegerId
        {
            get => _aufteilung.KostentraegerId;
            set => _aufteilung.KostentraegerId = value;
        }

        long? IOposAufteilung.SkontoKontoId
        {
            get => _aufteilung.SkontoKontoId;
            // A null value is written as 0, so clearing the account through the interface sets it
            // to 0.
            set => _aufteilung.SkontoKontoId = value.GetValueOrDefault();
        }

        short IOposAufteilung.UstVa13B
        {
            get => _aufteilung.UstVa13B;
            set => _aufteilung.UstVa13B = value;
        }

        decimal IOposAufteilung.Zahlungsbetrag
        {
            get => _aufteilung.Zahlungsbetrag;
            set => _aufteilung.Zahlungsbetrag = value;
        }

        decimal IOposAufteilung.Skontobetrag
        {
            get => _aufteilung.Skontobetrag;
            set => _aufteilung.Skontobetrag = value;
        }

        long? IOposAufteilung.SteuerschluesselId
        {
            get => _aufteilung.SteuerschluesselId;
            set => _aufteilung.SteuerschluesselId = value;
        }

        #endregion
    }
}
