/*
 * Outcome for one mandant bank account: where its SEPA file is exported, the transaction file
 * created, and the validation errors collected for it.
 */
namespace Vallalia.Fibu.Payments.Sepa
{
    using System.Collections.Generic;

    public interface ISepaPaymentProcessResult
    {
        ISepaPaymentMandantTransferBankAccount MandantBankAccount { get; }

        string SepaExportPath { get; set; }

        ISepaPaymentTransactionFile TransactionFile { get; set; }

        IList<string> ValidationErrors { get; }
    }
}
