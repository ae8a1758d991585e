/*
 * Writes a consolidated receivables ledger: one consolidate element whose attributes give the
 * total, invoice date, invoice number and currency, followed by one accountsReceivableLedger child
 * per AccountsReceivableLedger. The constructor passes invoice id, party id, customer name and
 * city through Limit with bounds 12, 15, 50 and 30, and CreateContent repeats them in every entry.
 * Amount, tax, information, currency and booking text come from each entry. The total is summed
 * again from the entries on every read of Amount. ReadXmlContent walks the rest of the input and
 * echoes each node to the console.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using System.Xml;

using vallalia.TorderelTransfer;
using vallalia.TorderelTransfer.Extern;

namespace vallalia.TorderelTransfer
{
    public sealed class ReceivableLedgerImport : TorderelXmlFileBase
    {
        /// <summary>
        /// The sequence is stored as given and enumerated again on each Amount read and in
        /// CreateContent, so it must yield the same entries every time. A null sequence makes both
        /// throw NullReferenceException.
        /// </summary>
        public ReceivableLedgerImport(string invoiceId, DateTime invoiceDate, string partyId, 
            string customerName, string customerCity,
            IEnumerable<AccountsReceivableLedger> receivableLedgers)
        {
            InvoiceId = invoiceId.Limit(12);
            InvoiceDate = invoiceDate;
            PartyId = partyId.Limit(15);
            CustomerName = customerName.Limit(50);
            CustomerCity = customerCity.Limit(30);
            ReceivableLedgers = receivableLedgers;
        }

        public string InvoiceId { get; }
        public DateTime InvoiceDate { get; }
        public string PartyId { get; }
        public string CustomerName { get; }
        public string CustomerCity { get; }
        /// <summary>
        /// Example: entries of 100.00 and 19.00 give 119.00, written as consolidatedAmount; Tax is
        /// not added, and an empty sequence gives 0.
        /// </summary>
        public decimal Amount
        {
            get
            {
                decimal summe = 0.0m;
                foreach (var position in ReceivableLedgers)
                {
                    summe = summe + position.Amount;
                }
                return summe;
            }
        }
        public IEnumerable<AccountsReceivableLedger> ReceivableLedgers { get; }

        #region ITorderelExportable

        public override string XmlRootName
        {
            get { return "LedgerImport"; }
        }

        public override string XmlNamespace
        {
            get { return "http://xml.torderel.de/bedi/tps/ledger/v040"; }
        }

        public override string SchemaLocation
        {
            get { return "http://xml.torderel.de/bedi/tps/ledger/v040 Belegverwaltung_online_ledger_import_v040.xsd"; }
        }

        public override string Version
        {
            get { return "4.0"; }
        }

        public override string Data
        {
            get { return "Kopie nur zur Verbuchung berechtigt nicht zum Vorsteuerabzug"; }
        }

        /// <summary>
        /// LedgerImport does not override this member.
        /// </summary>
        public override string GeneratorInfo
        {
            get { return "vallalia software ag"; }
        }

        public override string GeneratingSystemAttribute
        {
            get { return "generating_system"; }
        }

        public override string GeneratorInfoAttribute
        {
            get { return "generator_info"; }
        }

        /// <summary>
        /// Appends one consolidate element to the caller's root. Amounts use F2 and dates
        /// yyyy-MM-dd with the invariant culture, so 1234.5 is written as 1234.50. The order of the
        /// AppendChild calls sets the order of each entry's children in the output.
        /// </summary>
        public override void CreateContent(XmlDocument doc, XmlElement rootXmlElement)
        {
            var consolidated = doc.CreateElement("consolidate");
            rootXmlElement.AppendChild(consolidated);
            consolidated.SetAttribute("consolidatedAmount", Amount.ToString("F2", CultureInfo.InvariantCulture));
            consolidated.SetAttribute("consolidatedDate", InvoiceDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            consolidated.SetAttribute("consolidatedInvoiceId", InvoiceId);
            // The header takes the CurrencyCode of the first entry; with no entries it says "EUR".
            string consolidatedCurrency = "EUR";
            // If the first entry's code is null or empty, the header keeps EUR; the break means
            // later entries are never consulted.
            foreach (var first in ReceivableLedgers)
            {
                if (!string.IsNullOrEmpty(first.CurrencyCode))
                    consolidatedCurrency = first.CurrencyCode;
                break;
            }
            consolidated.SetAttribute("consolidatedCurrencyCode", consolidatedCurrency);

            foreach (var ledger in ReceivableLedgers)
            {
                var entity = doc.CreateElement("accountsReceivableLedger");
                consolidated.AppendChild(entity);
                var date = doc.CreateElement("date");
                entity.AppendChild(date);
                // Every entry gets the document's invoice date.
                date.InnerText = InvoiceDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                var amount = doc.CreateElement("amount");
                entity.AppendChild(amount);
                amount.InnerText = ledger.Amount.ToString("F2", CultureInfo.InvariantCulture);
                var tax = doc.CreateElement("tax");
                entity.AppendChild(tax);
                tax.InnerText = ledger.Tax.ToString("F2", CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(ledger.Information))
                {
                    var info = doc.CreateElement("information");
                    entity.AppendChild(info);
                    info.InnerText = ledger.Information;
                }
                var currCode = doc.CreateElement("currencyCode");
                entity.AppendChild(currCode);
                // The currency code is written even when empty, while information and booking text
                // are left out when empty.
                currCode.InnerText = ledger.CurrencyCode;
                var invoiceId = doc.CreateElement("invoiceId");
                entity.AppendChild(invoiceId);
                // Invoice id, party id and customer name and city repeat the document-level values
                // in every entry.
                invoiceId.InnerText = InvoiceId;
                if (!string.IsNullOrEmpty(ledger.BookingText))
                {
                    var bookingText = doc.CreateElement("bookingText");
                    entity.AppendChild(bookingText);
                    bookingText.InnerText = ledger.BookingText;
                }
                var artyId = doc.CreateElement("partyId");
                entity.AppendChild(artyId);
                artyId.InnerText = PartyId;
                if (!string.IsNullOrEmpty(CustomerName))
                {
                    var custName = doc.CreateElement("customerName");
                    entity.AppendChild(custName);
                    custName.InnerText = CustomerName;
                }
                if (!string.IsNullOrEmpty(CustomerCity))
                {
                    var custCity = doc.CreateElement("customerCity");
                    entity.AppendChild(custCity);
                    custCity.InnerText = CustomerCity;
                }
            }
        }

        /// <summary>
        /// The reader must stand on a start tag named receivableledgerimport in any letter case, or
        /// InvalidOperationException is thrown. Every following node is echoed to the console until
        /// Read returns false.
        /// </summary>
        void ReadXmlContent(XmlTextReader mReader)
        {
            if (mReader.NodeType != XmlNodeType.Element
                || mReader.Name.ToLower() != "receivableledgerimport")
                throw new InvalidOperationException("Es wird ein aktiver XML-Text-Reader mit aktueller Position auf das richtige Element erwartet!");

            bool isFirst = true;
            // Root attributes are only stepped over.
            if (mReader.HasAttributes)
            {
                int lCloser = 0;
                while (mReader.MoveToNextAttribute()) // Lesen
                {
                    lCloser++;
                }
            }
            // Lesen bis ende der Datei
            while (mReader.Read())
            {
                switch (mReader.NodeType)
                {
                    case XmlNodeType.Element: // The node is an element.
                        Console.Write("</{0}>", mReader.Name);
                        if (!isFirst && (mReader.Name.ToLower() == "archive" || mReader.Name.ToLower() == "ledgerimport" || mReader.Name.ToLower() == "Verfahren" || mReader.Name.ToLower() == "DatenArt"))
                        {
                            isFirst = true;
                            if (mReader.Name.ToLower() != "archive") throw new System.NotImplementedException("nicht archive");
                        }
                        else
                        {
                            if (isFirst)
                            {
                                switch (mReader.Name)
                                {
                                    default:
                                        break;
                                }

                                // Lesen der Attribute
                                if (mReader.HasAttributes)
                                {
                                    int lCloser1 = 0;
                                    while (mReader.MoveToNextAttribute()) // Lesen
                                    {
                                        switch (mReader.Name)
                                        {
                                            default:
                                                break;
                                        }
                                        lCloser1++;
                                    }
                                }
                            }
                        }
                        break;
                    case XmlNodeType.Text: //Display the text in each element.
                        Console.WriteLine(mReader.Value);
                        break;

                    case XmlNodeType.CDATA:
                        Console.WriteLine("<![CDATA[{0}]]>", mReader.Value);
                        break;

                    case XmlNodeType.ProcessingInstruction:
                        Console.WriteLine("<?{0} {1}?>", mReader.Name, mReader.Value);
                        break;

                    case XmlNodeType.Comment:
                        Console.WriteLine("<!--{0}-->", mReader.Value);
                        break;

                    case XmlNodeType.XmlDeclaration:
                        Console.WriteLine(mReader.Value);
                        break;

                    case XmlNodeType.Document:
                        Console.WriteLine(mReader.Name);
                        break;

                    case XmlNodeType.DocumentType:
                        Console.WriteLine("<!DOCTYPE {0} [{1}]", mReader.Name, mReader.Value);
                        break;

                    case XmlNodeType.EntityReference:
                        Console.WriteLine(mReader.Name);
                        break;

                    // End tags are echoed and do not stop the loop, so it runs until the input
                    // ends.
                    case XmlNodeType.EndElement:
                        Console.Write("</{0}>", mReader.Name);
                        switch (mReader.Name)
                        {
                            default:
                                break;
                        }
                        break;
                    default:
                        // Node types without a case stop reading with NotImplementedException.
                        throw new NotImplementedException(mReader.NodeType.ToString());
                    case XmlNodeType.Whitespace:
                        // Nada
                        break;
                }
            }
        }
        #endregion
    }
}
