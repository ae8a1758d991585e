/*
 * Builds a SEPA credit-transfer XML file for one company bank account and returns a transaction
 * file describing it. Payment items are grouped by execution date, and each group goes into its
 * own collector. The items of a group become transaction items, either one per document or merged,
 * depending on the settings. Their amounts are validated before they are added as payments. The
 * XML is written to exportPath only after all groups succeed, and the returned file carries its
 * content and every transaction item.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Sepa;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Fibu.Payments.Sepa;

/// <summary>
/// Die Klasse stellt einen Provider zur Erstellung von Sepa-Überweisungen dar.
/// </summary>
internal sealed class UeberweisungSepaXmlProvider : SepaXmlProviderBase
{

    /// <inheritdoc />
    public UeberweisungSepaXmlProvider(SepaPaymentSettings settings)
        : base(settings)
    {
    }

    /// <inheritdoc />
    public override SepaPaymentTransactionFile CreateFile(ISepaPaymentMandantTransferBankAccount bankAccount, IEnumerable<IPaymentItem> paymentItems, string exportPath)
    {
        // die Identifizierer
        var identifier = DateTime.Now.ToString("yyyyMMddHHmmssfff");

        // The millisecond timestamp serves as the message identifier and is also stored on the
        // returned file.
        var handle = new SepaUeberweisung(identifier)
        {
            InitiatingPartyName = bankAccount.AccountOwner,
        };

        var sepaFile = new SepaPaymentTransactionFile
        {
            BankAccount = bankAccount,
            Identifier = identifier
        };

        // Each distinct execution date gets its own collector on the same debtor account.
        foreach (var groupByDataItem in GetDataItemsByExecutionDate(paymentItems))
        {
            // Überweisungssammler
            var sammler = handle.GetOrCreateSammler(bankAccount.BankIdentifierCode, bankAccount.InternationalBankAccountNumber, bankAccount.AccountOwner, groupByDataItem.Key);
            // NegateAmount flips the sign of the summed amounts, which ValidateInstructedAmount
            // then checks.
            var tempSammler = Settings.UseSingleDocumentExecution
                            ? new SepaPaymentItemSingleCreator().Generate(groupByDataItem.Value, false, Settings.NegateAmount)
                            : new SepaPaymentItemMergeCreator().Generate(groupByDataItem.Value, false, Settings.NegateAmount);

            // A non-positive net amount throws before anything is written to exportPath.
            ValidateInstructedAmount(tempSammler);

            // Elemente der Überweisung
            foreach (var dataItem in tempSammler)
            {
                // The net amount, after discount, is the amount transferred; the currency is
                // always EUR.
                sammler.CreatePayment(dataItem.Bankverbindung.BankIdentifierCode, dataItem.Bankverbindung.InternationalBankAccountNumber, dataItem.AccountOwner, dataItem.NettoPaymentAmount, "EUR", dataItem.NoteToPayee);
                sepaFile.TransactionItems.Add(dataItem);
            }
        }

        // Written only after every group has been added.
        handle.SaveXmlToFile(exportPath, false);

        sepaFile.XmlFileContent = handle.GetXmlDocument().ToString();
        sepaFile.XmlFileExportPath = exportPath;

        return sepaFile;
    }
}
