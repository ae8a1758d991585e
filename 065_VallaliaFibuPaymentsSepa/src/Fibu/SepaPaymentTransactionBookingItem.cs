/*
 * Collects payment booking items that share one open-item account, cost centre, cost object,
 * interim account, tax key and 13b flag, so that they can be posted together. The constructor
 * takes these keys from the first item; TryAddBooking admits only matching items, and the amounts
 * are summed over all collected items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Fibu.Payments.Fibu;

namespace Vallalia.Fibu.Payments.Sepa.Fibu
{
    internal sealed class SepaPaymentTransactionBookingItem : IFibuBookingItem
    {
        private readonly IList<SepaPaymentBookingItem> _items = new List<SepaPaymentBookingItem>();

        public SepaPaymentTransactionBookingItem(ISepaPaymentTransactionItem transactionItem,
            SepaPaymentBookingItem bookingItem)
        {
            if (bookingItem == null)
                throw new ArgumentNullException(nameof(bookingItem));
            // A null transaction is rejected before any key is copied.
            this.TransactionItem = transactionItem ?? throw new ArgumentNullException(nameof(transactionItem));
            this.OposId = bookingItem.OposId;
            this.BelegNumber = bookingItem.BelegNumber;
            this.InterimKontoId = bookingItem.InterimKontoId;
            this.SteuerschluesselId = bookingItem.SteuerschluesselId;
            // The discount account and document number are not part of the matching rule, so later
            // items keep those of the first.
            this.SkontoKontoId = bookingItem.SkontoKontoId;
            this.KostenstelleId = bookingItem.KostenstelleId;
            this.KostentraegerId = bookingItem.KostentraegerId;
            this.UstVa13B = bookingItem.UstVa13B;
            this._items.Add(bookingItem);
        }

        public ISepaPaymentTransactionItem TransactionItem { get; }

        public long OposId { get; }

        public string BelegNumber { get; }

        public long InterimKontoId { get; }

        public long SteuerschluesselId { get; }

        public long SkontoKontoId { get; }

        public long KostenstelleId { get; }

        public long KostentraegerId { get; }

        public short UstVa13B { get; }

        /// <summary>
        /// Recomputed over all items on each access, so it follows later additions.
        /// </summary>
        public decimal NettoPaymentAmount => this._items.Sum(x => x.NettoPaymentAmount);

        public decimal DiscountAmount => this._items.Sum(x => x.DiscountAmount);

        /// <summary>
        /// Returns false without changing anything when any of the six keys differs, which tells
        /// the caller to start a new group.
        /// </summary>
        public bool TryAddBooking(SepaPaymentBookingItem item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            if (this.OposId != item.OposId)
                return false;

            if (this.KostenstelleId != item.KostenstelleId)
                return false;

            if (this.KostentraegerId != item.KostentraegerId)
                return false;

            if (this.InterimKontoId != item.InterimKontoId)
                return false;

            if (this.SteuerschluesselId != item.SteuerschluesselId)
                return false;

            if (this.UstVa13B != item.UstVa13B)
                return false;

            this._items.Add(item);
            return true;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        public IEnumerable<SepaPaymentBookingItem> GetBookings()
        {
            return this._items;
        }
    }
}
