/*
 * Builds a ledger-import XML body: one consolidate element carries the total amount, the date and
 * a currency, and holds one cashLedger element per entry. CashLedger normalizes each entry when it
 * is constructed, so CreateContent only formats and appends values. CashLedgers is enumerated
 * three times per write (by ConsolidatedAmount, the currency lookup and the entry loop), so a
 * lazily produced sequence runs each time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace vallalia.TorderelTransfer
{
    public class CashLedgerImport : TorderelXmlFileBase
    {
        public CashLedgerImport(DateTime consolidatedDate, IEnumerable<CashLedger> cashLedgers)
        {
            // Stored as yyyy-MM-dd text, dropping the time of day.
            ConsolidatedDate = consolidatedDate.ToString("yyyy-MM-dd");
            CashLedgers = cashLedgers;
        }

        public string ConsolidatedDate { get; }
        /// <summary>
        /// Sum of all Amount values, recomputed on each read. An empty sequence gives 0, which is
        /// written as 0.00.
        /// </summary>
        public decimal ConsolidatedAmount
        {
            get
            {
                decimal consolidatedAmount = new decimal();
                foreach (var cashLedger in CashLedgers)
                {
                    consolidatedAmount += cashLedger.Amount;
                }
                return consolidatedAmount;
            }
        }

        public override string XmlRootName => "LedgerImport";

        public override string XmlNamespace => "http://xml.torderel.de/bedi/tps/ledger/v040";

        public override string SchemaLocation => "http://xml.torderel.de/bedi/tps/ledger/v040 Belegverwaltung_online_ledger_import_v040.xsd";

        public override string Version => "4.0";

        public override string Data => "Kopie nur zur Verbuchung berechtigt nicht zum Vorsteuerabzug";

        public override string GeneratorInfo => "vallalia software ag";

        /// <summary>
        /// These attribute names use underscores, unlike the camelCase names Archive uses.
        /// </summary>
        public override string GeneratingSystemAttribute => "generating_system";

        public override string GeneratorInfoAttribute => "generator_info";

        public IEnumerable<CashLedger> CashLedgers { get; }
        public override void CreateContent(XmlDocument doc, XmlElement rootXmlElement)
        {
            var consolidate = doc.CreateElement("consolidate");
            rootXmlElement.AppendChild(consolidate);
            // F2 with the invariant culture always gives a period and two decimals, so 1234.5
            // becomes 1234.50.
            consolidate.SetAttribute("consolidatedAmount", ConsolidatedAmount.ToString("F2", CultureInfo.InvariantCulture));
            consolidate.SetAttribute("consolidatedDate", ConsolidatedDate);
            // The total takes the CurrencyCode of the first entry; with no entries it says "EUR".
            string consolidatedCurrency = "EUR";
            foreach (var first in CashLedgers)
            {
                if (!string.IsNullOrEmpty(first.CurrencyCode))
                    consolidatedCurrency = first.CurrencyCode;
                break;
            }
            consolidate.SetAttribute("consolidatedCurrencyCode", consolidatedCurrency);

            // Child elements are appended in a fixed order. information, invoiceId and bookingText
            // are left out when empty, while currencyCode is always written, even as an empty
            // string.
            foreach (var cashLedger in CashLedgers)
            {
                var ledger = doc.CreateElement("cashLedger");
                consolidate.AppendChild(ledger);

                var date = doc.CreateElement("date");
                ledger.AppendChild(date);
                date.InnerText = cashLedger.Date;

                var amount = doc.CreateElement("amount");
                ledger.AppendChild(amount);
                amount.InnerText = cashLedger.Amount.ToString("F2", CultureInfo.InvariantCulture);

                var accountNo = doc.CreateElement("accountNo");
                ledger.AppendChild(accountNo);
                accountNo.InnerText = cashLedger.AccountNo;

                var tax = doc.CreateElement("tax");
                ledger.AppendChild(tax);
                tax.InnerText = cashLedger.Tax.ToString("F2", CultureInfo.InvariantCulture);

                if (!string.IsNullOrEmpty(cashLedger.Information))
                {
                    var information = doc.CreateElement("information");
                    ledger.AppendChild(information);
                    information.InnerText = cashLedger.Information;
                }

                var currencyCode = doc.CreateElement("currencyCode");
                ledger.AppendChild(currencyCode);
                currencyCode.InnerText = cashLedger.CurrencyCode;

                if (!string.IsNullOrEmpty(cashLedger.InvoiceId))
                {
                    var invoiceId = doc.CreateElement("invoiceId");
                    ledger.AppendChild(invoiceId);
                    invoiceId.InnerText = cashLedger.InvoiceId;
                }

                if (!string.IsNullOrEmpty(cashLedger.BookingText))
                {
                    var bookingText = doc.CreateElement("bookingText");
                    ledger.AppendChild(bookingText);
                    bookingText.InnerText = cashLedger.BookingText;
                }
            }
        }
    }

    /// <summary>
    /// One cash entry whose values are fixed at construction; some text fields are cut to fixed
    /// lengths there.
    /// </summary>
    public sealed class CashLedger
    {
        public CashLedger(DateTime date, decimal amount, string accountNo, decimal tax,
            string information, string currencyCode, string bookingText, string invoiceId)
        {
            Date = date.ToString("yyyy-MM-dd");
            Amount = amount;
            AccountNo = accountNo;
            Tax = tax;
            InvoiceId = invoiceId;
            // Limit turns null into an empty string and cuts longer text, so a currency of "EURO"
            // becomes "EUR". InvoiceId and AccountNo are stored as passed.
            Information = information.Limit(120);
            CurrencyCode = currencyCode.Limit(3);
            BookingText = bookingText.Limit(60);
        }

        public string Date { get; }
        public decimal Amount { get; }
        public string AccountNo { get; }
        public decimal Tax { get; }
        public string InvoiceId { get; }
        public string Information { get; }
        public string CurrencyCode { get; }
        public string BookingText { get; }
    }
}
