/*
 * One SEPA export for a mandant bank account: its transaction items, an identifier, the generated
 * XML content and its export path, and a clearing protocol held as raw bytes.
 */
namespace Vallalia.Fibu.Payments.Sepa
{
    using System.Collections.Generic;

    public interface ISepaPaymentTransactionFile
    {
        IList<ISepaPaymentTransactionItem> TransactionItems { get; }

        string Identifier { get; set; }

        string XmlFileContent { get; set; }

        string XmlFileExportPath { get; set; }

        ISepaPaymentMandantTransferBankAccount BankAccount { get; set; }

        byte[] ClearingProtokoll { get; set; }
    }
}
