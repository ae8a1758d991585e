/*
 * Read-only shape of one booking line for a payment: the open item and document it settles, the
 * account, key and cost ids it books against, and its net and discount amounts.
 */
namespace Vallalia.Fibu.Payments.Fibu
{
    public interface IFibuBookingItem
    {
        long OposId { get; }

        string BelegNumber { get; }

        long InterimKontoId { get; }

        long SteuerschluesselId { get; }

        long SkontoKontoId { get; }

        long KostenstelleId { get; }

        long KostentraegerId { get; }

        short UstVa13B { get; }

        decimal NettoPaymentAmount { get; }        

        decimal DiscountAmount { get; }
    }
}
