/*
 * Turns every preview item into its own SEPA transaction item, with no grouping or credit-note
 * netting.
 */
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Fibu.Payments.UI.Models;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Payments.UI.Services
{
    class SepaPaymentItemSingleCreator : ISepaPaymentItemCreator
    {
        public IList<SepaPaymentTransactionItem> Generate(IList<PaymentPreviewDataItem> items, bool requireSepaMandat, bool negateAmount)
        {
            // Keeps input order; negateAmount is passed on here rather than rejected.
            return items.Select(x => new SepaPaymentTransactionItem(x, requireSepaMandat, negateAmount)).ToList();
        }
    }
}
