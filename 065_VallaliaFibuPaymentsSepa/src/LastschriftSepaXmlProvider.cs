/*
 * Builds a SEPA direct debit XML file for one mandant bank account and returns it as a transaction
 * file object. The payment items are split by the base class helper, and each part gets a
 * collector on the container. Each part is then turned into transaction items by the single or
 * merge creator, checked, and written as payments. At the end the XML is saved to the given path
 * and also kept as text on the returned file.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Sepa;
using Vallalia.Common.Sepa.Specification;
using Vallalia.Fibu.Payments;
using Vallalia.Applications;

namespace Vallalia.Fibu.Payments.Sepa
{
    internal sealed class LastschriftSepaXmlProvider : SepaXmlProviderBase
    {
        public LastschriftSepaXmlProvider(SepaPaymentSettings settings) : base(settings)
        {
        }

        public override SepaPaymentTransactionFile CreateFile(ISepaPaymentMandantTransferBankAccount bankAccount, IEnumerable<IPaymentItem> paymentItems, string exportPath)
        {
            // Wir generieren eine Identifikation für die Zahlungstransaktion.
            var paymentIdentifikation = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            // Erstellen den eigentlichen SepaLastschriftXml-Container.
            var sepaContainer = new SepaLastschrift(paymentIdentifikation)
            {
                InitiatingPartyName = (bankAccount as IPaymentTransferAccount).AccountOwner
            };

            var file = new SepaPaymentTransactionFile
            {
                BankAccount = bankAccount,
                Identifier = paymentIdentifikation
            };

            foreach (var kvp in GetDataItemsByExecutionDate(paymentItems))
            {
                // Each group key gives one collector, always with sequence type Recurring; only
                // DirectDebitEbicsB2b selects the B2B instrument, and every other payment type
                // falls back to Core.
                var paymentOut = sepaContainer.GetOrCreateSammler(
                    bankAccount.BankIdentifierCode,
                    bankAccount.InternationalBankAccountNumber,
                    (bankAccount as IPaymentTransferAccount).AccountOwner,
                    kvp.Key,
                    Settings.CreditorIdentifier,
                    SepaPaymentSequenceType.Recurring,
                    Settings.PaymentType == SepaPaymentType.DirectDebitEbicsB2b ? SepaLocalInstrument.B2B : SepaLocalInstrument.Core);

                // Both creators are called with their default arguments, so mandates are required
                // and amounts are not negated; the merge creator therefore seeds each transaction
                // with the largest remaining amount.
                var itemsInPipeline = Settings.UseSingleDocumentExecution ? new SepaPaymentItemSingleCreator().Generate(kvp.Value) : new SepaPaymentItemMergeCreator().Generate(kvp.Value);
                ValidateInstructedAmount(itemsInPipeline);

                foreach (var item in itemsInPipeline)
                {
                    paymentOut.CreatePayment(item.SepaMandat.MandatsReferenz, item.SepaMandat.DateOfSignatur, item.Bankverbindung.BankIdentifierCode, item.Bankverbindung.InternationalBankAccountNumber, item.AccountOwner, item.NettoPaymentAmount, "EUR", item.NoteToPayee);
                    // The file's item list grows in the same order as the payments written into
                    // the collector.
                    file.TransactionItems.Add(item);
                }
            }

            sepaContainer.SaveXmlToFile(exportPath, false);
            file.XmlFileContent = sepaContainer.GetXmlDocument().ToString();
            file.XmlFileExportPath = exportPath;

            return file;
        }
    }
}
