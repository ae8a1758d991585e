/*
 * Contract for writing payment items of one transfer bank account into a SEPA transaction file at
 * an export path.
 */
using System.Collections.Generic;
using Vallalia.Fibu.Payments;

namespace Vallalia.Fibu.Payments.Sepa
{
    internal interface ISepaXmlProvider
    {
        SepaPaymentTransactionFile CreateFile(ISepaPaymentMandantTransferBankAccount bankAccount,
            IEnumerable<IPaymentItem> paymentItems, string exportPath);
    }
}
