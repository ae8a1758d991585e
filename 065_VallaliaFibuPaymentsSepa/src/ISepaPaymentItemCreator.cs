/*
 * Contract for building SEPA transaction items from payment items, optionally requiring a mandate
 * or negating amounts.
 */
using System.Collections.Generic;
using Vallalia.Fibu.Payments;

namespace Vallalia.Fibu.Payments.Sepa
{
    internal interface ISepaPaymentItemCreator
    {
        IList<SepaPaymentTransactionItem> Generate(IList<IPaymentItem> items, bool requireSepaMandat,
            bool negateAmount);
    }
}
