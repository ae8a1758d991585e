/*
 * Declares how preview items become SEPA transaction items, with flags that demand a SEPA mandate
 * and negate amounts.
 */
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Fibu.Payments.UI.Models;

using System.Collections.Generic;

namespace Vallalia.Fibu.Payments.UI.Services
{
    interface ISepaPaymentItemCreator
    {
        IList<SepaPaymentTransactionItem> Generate(IList<PaymentPreviewDataItem> items, bool requireSepaMandat, bool negateAmount);
    }
}
