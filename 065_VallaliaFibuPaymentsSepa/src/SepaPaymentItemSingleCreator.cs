/*
 * Turns each payment item into its own transaction item, one to one, passing the mandate and
 * negation flags through unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Payments.Sepa
{
    internal class SepaPaymentItemSingleCreator : ISepaPaymentItemCreator
    {
        public IList<SepaPaymentTransactionItem> Generate(IList<IPaymentItem> items, bool requireSepaMandat = true, bool negateAmount = false)
        {

            return items.Select(x => new SepaPaymentTransactionItem(x, requireSepaMandat, negateAmount)).ToList();
        }
    }
}
