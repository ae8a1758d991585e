/*
 * Groups one generated SEPA file: its identifier, XML content and export path, the bank account it
 * belongs to, a clearing protocol as raw bytes, and its transaction items.
 */
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Data.Rechnungswesen.Models;

using System.Collections.Generic;

namespace Vallalia.Fibu.Payments.UI.Models
{
    class SepaPaymentTransactionFile
    {
        public string Identifier { get; set; }

        public string XmlFileContent { get; set; }

        public string XmlFileExportPath { get; set; }

        public BankAccountKontoModel BankAccount { get; set; }

        public byte[] ClearingProtokoll { get; set; }

        public IList<SepaPaymentTransactionItem> TransactionItems { get; } = new List<SepaPaymentTransactionItem>();
    }
}
