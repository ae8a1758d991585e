/*
 * Builds the XML content of one invoice file: fixed header values are supplied through overridden
 * properties of TorderelXmlFileBase, and CreateContent appends the invoice body to a given root
 * element. The body is filled from the party, item, payment and total objects passed to the
 * constructor, in a fixed order: invoice_info, accounting_info, invoice_party, supplier_party,
 * payment_conditions, one invoice_item_list per item, total_amount with its tax lines, then one
 * footer per additional text. Amounts are written with two decimals and a dot separator, and dates
 * as yyyy-MM-dd, whatever the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Klasse, eine TORDEREL-Rechnungsdatei zu generieren.
    /// </summary>
    public sealed class Invoice
        : TorderelXmlFileBase
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Invoice( string rechnungsnummer, DateTime rechnungsdatum, InvoiceParty invoiceParty, SupplierParty supplierParty, IEnumerable< InvoiceItem > invoiceItems, TotalAmount totalAmount, PaymentCondition paymentCondition, string[] zusatzInformationen )
        {
            // References are stored without checks or copies, so later changes to the passed array
            // or sequence show up when CreateContent runs; CreateContent dereferences every one of
            // these objects.
            Rechnungsnummer = rechnungsnummer;
            Rechnungsdatum = rechnungsdatum;
            InvoiceParty = invoiceParty;
            SupplierParty = supplierParty;
            InvoiceItems = invoiceItems;
            TotalAmount = totalAmount;
            PaymentCondition = paymentCondition;
            ZusatzInformationen = zusatzInformationen;
        }

        /// <summary>
        /// Fixed value, written unchanged to the invoice_type attribute of every invoice.
        /// </summary>
        public string InvoiceType
        {
            get { return "Rechnung"; }
        }

        public string Rechnungsnummer { get; }

        public DateTime Rechnungsdatum { get; }

        public InvoiceParty InvoiceParty { get; }

        public SupplierParty SupplierParty { get; }

        public IEnumerable< InvoiceItem > InvoiceItems { get; }

        public TotalAmount TotalAmount { get; }

        public PaymentCondition PaymentCondition { get; }

        public string[] ZusatzInformationen { get; }

        /// <summary>
        /// Bestimme, welchem Node das XML-Dokument aufgehaengt wird.
        /// </summary>
        public override string XmlRootName
        {
            // Name of the root element under which CreateContent appends everything.
            get { return "invoice"; }
        }

        #region File-Header-Elemente

        /// <summary>
        /// DV-Verfahren
        /// </summary>
        public override string XmlNamespace
        {
            get { return "http://xml.torderel.de/bedi/tps/invoice/v030"; }
        }

        public override string SchemaLocation
        {
            get
            {
                // Namespace URI and schema file name separated by one space, the pair form that
                // xsi:schemaLocation expects; the first part must stay equal to XmlNamespace.
                return "http://xml.torderel.de/bedi/tps/invoice/v030 Belegverwaltung_online_invoice_v030.xsd";
            }
        }

        public override string Version
        {
            get { return "3.0"; }
        }

        /// <summary>
        /// Datenart
        /// </summary>
        public override string Data
        {
            get
            {
                // Fixed text that does not depend on any invoice field, so every file of this
                // class carries the same value.
                return "Kopie nur zur Verbuchung berechtigt nicht zum Vorsteuerabzug";
            }
        }

        public override string Description
        {
            get { return "TORDEREL Import invoices"; }
        }

        public override string GeneratorInfo
        {
//           max length: 30 chars
            get { return "vallalia software ag"; }
        }

        /// <summary>
        /// Software-Produkt, Hersteller (im XML-Wurzel-Element )
        /// </summary>
        public override string GeneratingSystemAttribute
        {
            // Returns an attribute name, not a value; GeneratorInfoAttribute likewise names the
            // attribute for GeneratorInfo.
            get { return "generating_system"; }
        }

        public override string GeneratorInfoAttribute
        {
            //max length: 30 chars
            get { return "generator_info"; }
        }


        #endregion

        /// <summary>
        /// XML-Dateiabbildung implementieren.
        /// </summary>
        public override void CreateContent( XmlDocument doc, XmlElement rootXmlElement )
        {
            // Each element is appended to the root before its attributes are set; the order of the
            // AppendChild calls fixes the order of the siblings in the file.
            var invoiceInfoXmlElement = doc.CreateElement( "invoice_info" );
            rootXmlElement.AppendChild( invoiceInfoXmlElement );
            invoiceInfoXmlElement.SetAttribute( "invoice_id", Rechnungsnummer );
            // delivery_date and invoice_date both come from Rechnungsdatum, and the format keeps
            // only the calendar day, so a time of 23:59 is dropped.
            invoiceInfoXmlElement.SetAttribute( "delivery_date",
                Rechnungsdatum.ToString( "yyyy-MM-dd", CultureInfo.InvariantCulture ) );
            invoiceInfoXmlElement.SetAttribute( "invoice_type", InvoiceType );
            invoiceInfoXmlElement.SetAttribute( "invoice_date",
                Rechnungsdatum.ToString( "yyyy-MM-dd", CultureInfo.InvariantCulture ) );

            var accountingInfoXmlElement = doc.CreateElement( "accounting_info" );
            rootXmlElement.AppendChild( accountingInfoXmlElement );
            // Fixed booking text at document level, separate from the per-item accounting_info
            // written in the loop below.
            accountingInfoXmlElement.SetAttribute( "booking_text", "Erlöse" );

            var invoicePartyXmlElement = doc.CreateElement( "invoice_party" );
            rootXmlElement.AppendChild( invoicePartyXmlElement );
            var adressXmlElement = doc.CreateElement( "address" );
            invoicePartyXmlElement.AppendChild( adressXmlElement );
            adressXmlElement.SetAttribute( "street", InvoiceParty.KundeStrasseHnr );
            adressXmlElement.SetAttribute( "city", InvoiceParty.KundeOrt );
            adressXmlElement.SetAttribute( "zip", InvoiceParty.KundePlz );
            adressXmlElement.SetAttribute( "name", InvoiceParty.KundeName );
            // The customer number is written twice: as party_id on the address and as
            // bp_account_no on booking_info_bp.
            adressXmlElement.SetAttribute( "party_id", InvoiceParty.Kundennummer );
            var bookingInfoBpXmlElement = doc.CreateElement( "booking_info_bp" );
            invoicePartyXmlElement.AppendChild( bookingInfoBpXmlElement );
            bookingInfoBpXmlElement.SetAttribute( "bp_account_no", InvoiceParty.Kundennummer );
            var supplierPartyXmlElement = doc.CreateElement( "supplier_party" );
            rootXmlElement.AppendChild( supplierPartyXmlElement );
            // The VAT id goes on supplier_party itself, while the other supplier data goes on its
            // child address element.
            supplierPartyXmlElement.SetAttribute( "vat_id", SupplierParty.LieferantVatId );
            var supplierAdressXmlElement = doc.CreateElement( "address" );
            supplierPartyXmlElement.AppendChild( supplierAdressXmlElement );
            supplierAdressXmlElement.SetAttribute( "country", SupplierParty.LieferantLandIso2 );
            supplierAdressXmlElement.SetAttribute( "street", SupplierParty.LieferantStrasseHnr );
            supplierAdressXmlElement.SetAttribute( "phone", SupplierParty.LieferantTelefon );
            supplierAdressXmlElement.SetAttribute( "city", SupplierParty.LieferantOrt );
            supplierAdressXmlElement.SetAttribute( "zip", SupplierParty.LieferantPlz );
            supplierAdressXmlElement.SetAttribute( "name", SupplierParty.LieferantName );
            var supplierAccountXmlElement = doc.CreateElement( "account" );
            supplierPartyXmlElement.AppendChild( supplierAccountXmlElement );
            // SupplierParty.Account must be set; each bank field becomes one attribute of the
            // account element.
            supplierAccountXmlElement.SetAttribute( "bank_country",
                SupplierParty.Account.BankLandIso2 );
            supplierAccountXmlElement.SetAttribute( "bank_name",
                SupplierParty.Account.BankName );
            supplierAccountXmlElement.SetAttribute( "swiftcode", SupplierParty.Account.Swiftcode );
            supplierAccountXmlElement.SetAttribute( "iban", SupplierParty.Account.Iban );
            supplierAccountXmlElement.SetAttribute( "bank_code", SupplierParty.Account.BankCode );
            supplierAccountXmlElement.SetAttribute( "bank_account",
                SupplierParty.Account.BankAccount );

            var paymentConditionsXmlElement = doc.CreateElement( "payment_conditions" );
            rootXmlElement.AppendChild( paymentConditionsXmlElement );
            paymentConditionsXmlElement.SetAttribute( "currency", PaymentCondition.Currency );
            paymentConditionsXmlElement.SetAttribute( "due_date",
                PaymentCondition.DueTime.ToString( "yyyy-MM-dd", CultureInfo.InvariantCulture ) );
            paymentConditionsXmlElement.SetAttribute( "payment_conditions_text",
                PaymentCondition.ConditionText );

            // One invoice_item_list per item, in enumeration order and directly under the root; an
            // empty sequence writes none, and the sequence is enumerated once here.
            foreach ( var invoiceItem in InvoiceItems )
            {
                var invoiceItemListXmlElement = doc.CreateElement( "invoice_item_list" );
                rootXmlElement.AppendChild( invoiceItemListXmlElement );
                // F2 rounds to two places and pads with zeros, so 3.14159 becomes "3.14" and 12.5
                // becomes "12.50".
                invoiceItemListXmlElement.SetAttribute( "quantity",
                    invoiceItem.Menge.ToString( "F2", CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
                invoiceItemListXmlElement.SetAttribute( "description_short",
                    invoiceItem.Kurzbeschreibung );
                var priceLineAmountXmlElement = doc.CreateElement( "price_line_amount" );
                invoiceItemListXmlElement.AppendChild( priceLineAmountXmlElement );
                priceLineAmountXmlElement.SetAttribute( "currency", invoiceItem.Waehrung );
                // tax_amount is left out when the tax is exactly zero, but tax is always written,
                // so a 0 % item gets tax="0.00" and no tax_amount.
                if ( invoiceItem.Steuerbetrag != 0M )
                {
                    priceLineAmountXmlElement.SetAttribute( "tax_amount",
                        invoiceItem.Steuerbetrag.ToString( "F2",
                            CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
                }
                priceLineAmountXmlElement.SetAttribute( "tax",
                    invoiceItem.Steuersatz.ToString( "F2",
                        CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
                // The line total Betrag is written as the line amount; Einzelpreis is not
                // exported.
                priceLineAmountXmlElement.SetAttribute( "gross_price_line_amount",
                    invoiceItem.Betrag.ToString( "F2",
                        CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
                // This accounting_info is nested in the item and carries the item's revenue
                // account, unlike the document-level element of the same name.
                var invoiceItemXmlElement = doc.CreateElement( "accounting_info" );
                invoiceItemListXmlElement.AppendChild( invoiceItemXmlElement );
                invoiceItemXmlElement.SetAttribute( "booking_text",
                    invoiceItem.Erloeskontobezeichnung );
                invoiceItemXmlElement.SetAttribute( "account_no", invoiceItem.Erloeskonto );
            }

            var totalAmountXmlElement = doc.CreateElement( "total_amount" );
            rootXmlElement.AppendChild( totalAmountXmlElement );
            totalAmountXmlElement.SetAttribute( "currency", TotalAmount.Currency );
            // Both totals are computed from TotalAmount.TaxLines, not from the items: with lines
            // of gross 119.00/tax 19.00 and gross 107.00/tax 7.00 the file shows gross 226.00 and
            // net 200.00.
            totalAmountXmlElement.SetAttribute(
                "total_gross_amount_excluding_third-party_collection",
                TotalAmount.BruttobetragGesamt.ToString( "F2", CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
            totalAmountXmlElement.SetAttribute( "net_total_amount",
                TotalAmount.NettobetragGesamt.ToString( "F2",
                    CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
            // TaxLines has already been enumerated by the totals above, so it must yield the same
            // lines on every pass; every tax_line repeats the total's currency.
            foreach ( var taxLine in TotalAmount.TaxLines )
            {
                var taxLineXmlElement = doc.CreateElement( "tax_line" );
                totalAmountXmlElement.AppendChild( taxLineXmlElement );
                taxLineXmlElement.SetAttribute( "currency", TotalAmount.Currency );
                taxLineXmlElement.SetAttribute( "gross_price_line_amount",
                    taxLine.Bruttobetrag.ToString( "F2",
                        CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
                if ( taxLine.Steuerbetrag != 0M )
                {
                    taxLineXmlElement.SetAttribute( "tax_amount",
                        taxLine.Steuerbetrag.ToString( "F2",
                            CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
                }
                taxLineXmlElement.SetAttribute( "tax",
                    taxLine.Steuersatz.ToString( "F2",
                        CultureInfo.InvariantCulture ) ); // max 2 Nachkommastellen!
            }

            // ZusatzInformationen must not be null; an empty array writes no footer, and each
            // string becomes one additional_info_footer of type text, in array order.
            foreach ( var zusatzInformation in ZusatzInformationen )
            {
                var zusatzInformationXmlElement = doc.CreateElement( "additional_info_footer" );
                rootXmlElement.AppendChild( zusatzInformationXmlElement );
                zusatzInformationXmlElement.SetAttribute( "content", zusatzInformation );
                zusatzInformationXmlElement.SetAttribute( "type", "text" );
            }
        }
    }
}
