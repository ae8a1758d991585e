/*
 * Builds and parses a consolidated ledger XML block: a consolidate element whose attributes give
 * the total, date, invoice number and currency, followed by one accountsPayableLedger child per
 * LedgerPosition. CreateContent writes such a block from the constructor data into a document and
 * root supplied by the caller. It repeats the import-level values in every entry: date, invoice
 * number, partner account, discount, IBAN, VAT id, due date and supplier or customer name.
 * ReadContent starts on the root element, hands each consolidate element to ReadXmlContent and
 * keeps the last result. ReadXmlContent collects element text into local strings and turns each
 * entry into a LedgerPosition at its end tag. It then checks the summed amounts against the header
 * total before returning a new LedgerImport.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

using vallalia.TorderelTransfer;
using vallalia.TorderelTransfer.Extern;

namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Only KontoNummerGegen and Waehrung can change after construction. The positions list is
    /// stored by reference, so later changes by the caller show in Positions and CreateContent but
    /// not in Betrag, which is summed once.
    /// </summary>
    public sealed class LedgerImport : TorderelXmlFileBase
    {
        readonly string
            _kontoOrt,
            _kontoName;
        readonly long _kontoNummer;
        long _kontoNummerGegen;
        /// <summary>
        /// Set by ReadXmlContent from the consolidatedCurrencyCode attribute; CreateContent does
        /// not read it and writes the fixed code EUR instead.
        /// </summary>
        string _waehrung;
        /// <summary>
        /// In CreateContent, true selects supplierName and supplierCity, false selects customerName
        /// and customerCity, and null writes neither.
        /// </summary>
        readonly bool? _isLieferantOrKunde;
        readonly string _belegNummer;
        readonly DateTime _datum;
        /// <summary>
        /// Sum of the positions' Betrag taken once in the constructor and written as the
        /// consolidatedAmount attribute.
        /// </summary>
        readonly decimal _betrag;
        readonly string _iban, _vatId;
        readonly bool _bezahlt;
        readonly DateTime? _faelligAm;
        /// <summary>
        /// One discount for the whole import; CreateContent copies it into every entry when it is
        /// above zero.
        /// </summary>
        readonly decimal? _skonto;
        readonly List<LedgerPosition> _positions;

        /// <summary>
        /// Only kontoOrt passes through Limit (bound 30); the other texts are stored as given and
        /// limited later in CreateContent. A null positions list makes Sum throw
        /// ArgumentNullException, and an empty list gives a Betrag of 0.
        /// </summary>
        public LedgerImport(DateTime datum, string belegNummer, bool? isLieferantOrKunde,
            long kontoNummer, string kontoName, string kontoOrt,
            string iban, string vatId, bool bezahlt, DateTime? faelligAm, decimal? skonto,
            List<LedgerPosition> positions)
        {
            _datum = datum;
            _belegNummer = belegNummer;
            _isLieferantOrKunde = isLieferantOrKunde;
            _kontoNummer = kontoNummer;
            _kontoName = kontoName;
            _kontoOrt = kontoOrt.Limit(30);
            _iban = iban;
            _vatId = vatId;
            _bezahlt = bezahlt;
            _faelligAm = faelligAm;
            _skonto = skonto;
            _positions = positions;
            // Example: positions of 100.00, 19.00 and -5.00 give a Betrag of 114.00.
            _betrag = positions.Sum(p => p.Betrag);
        }

        public string KontoOrt
        {
            get { return _kontoOrt; }
        }

        public string KontoName
        {
            get { return _kontoName; }
        }

        public long KontoNummer { get { return _kontoNummer; } }

        public long KontoNummerGegen
        {
            get { return _kontoNummerGegen; }
            set { _kontoNummerGegen = value; }
        }

        public string Waehrung
        {
            get { return _waehrung; }
            set
            {
                _waehrung = value;
            }
        }

        public bool? IstLieferantOrKunde
        {
            get { return _isLieferantOrKunde; }
        }

        public string BelegNummer
        {
            get { return _belegNummer; }
        }

        public DateTime Datum { get { return _datum; } }
        public decimal Betrag { get { return _betrag; } }
        public string Iban { get { return _iban; } }
        public string VatId { get { return _vatId; } }
        public bool Bezahlt { get { return _bezahlt; } }
        public DateTime? FaelligAm { get { return _faelligAm; } }
        public decimal? Skonto { get { return _skonto; } }
        public List<LedgerPosition> Positions { get { return _positions; } }

        #region ITorderelImportable Members

        /// <summary>
        /// The reader must stand on the root start tag, whose name is compared in any letter case;
        /// otherwise InvalidOperationException is thrown. The method reads on to the root end tag
        /// and returns the object built from the last consolidate element. It returns null if there
        /// was no consolidate element or if reading the last one returned null.
        /// </summary>
        internal static TorderelXmlFileBase ReadContent(XmlTextReader mReader)
        {
            LedgerImport hiObj = null;
            if (mReader.NodeType != XmlNodeType.Element
                || mReader.Name.ToLower() != "ledgerimport") throw new System.InvalidOperationException("Es wird ein aktiver XML-Text-Reader mit aktuellem Zeiger auf das richtige Element erwartet!");

            // Counts start tags seen below the root, so that only the end tag matching the root
            // ends the loop.
            int lCloser = 0;
            if (mReader.HasAttributes)
            {
                // Known root attributes are skipped and any other is echoed to the console. The
                // following Read continues from the owning element to its first child, even though
                // the reader was left on an attribute.
                while (mReader.MoveToNextAttribute())
                {
                    switch (mReader.Name)
                    {
                        case "version":
                        case "generatorInfo":
                        case "generatingSystem":
                        case "xmlns":
                        case "xmlns:xsi":
                        case "xsi:schemaLocation":
                            break;
                        default:
                            Console.WriteLine(mReader.Name + "=" + mReader.Value);
                            break;
                    }
                }
            }
            // Lesen bis ende der Datei
            while (mReader.Read())
            {
                switch (mReader.NodeType)
                {
                    case XmlNodeType.Element: // The node is an element.
                        Console.Write("<{0}>", mReader.Name);
                        lCloser++;
                        // A default LedgerImport is created only so the instance method
                        // ReadXmlContent has an object to run on. None of its values carry over,
                        // because the method returns a new object or null, and that return value
                        // replaces hiObj. ReadXmlContent consumes the consolidate end tag, so this
                        // loop never decrements lCloser for it; the reset on the root end tag
                        // covers that.
                        if (mReader.Name == "consolidate")
                        {
                            if (hiObj == null)
                                hiObj = new LedgerImport(DateTime.Today, "ohne Beleg", true, 0, "", "", "", "", false, null, null, new List<LedgerPosition>());

                            hiObj = hiObj.ReadXmlContent(mReader);
                        }
                        else
                            Console.WriteLine(mReader.Name + "=" + mReader.Value);

                        // Lesen der Attribute
                        if (mReader.HasAttributes)
                        {
                            while (mReader.MoveToNextAttribute()) // Lesen
                            {
                                switch (mReader.Name)
                                {
                                    default:
                                        break;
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

                    // Trace for a root holding one consolidate element: its start tag raises
                    // lCloser to 1 and ReadXmlContent swallows its end tag. The root end tag then
                    // resets the count to 0 and the method returns. Any other end tag returns when
                    // the count is already 0 and otherwise lowers it by one.
                    case XmlNodeType.EndElement:
                        Console.Write("</{0}>", mReader.Name);
                        switch (mReader.Name)
                        {
                            // Matched case-sensitively, unlike the case-insensitive check on the
                            // root start tag.
                            case "LedgerImport":
                                lCloser = 0;
                                break;
                        }
                        if (lCloser < 1)
                            return hiObj;
                        lCloser--;
                        break;
                    default:
                        // Node types without a case, such as SignificantWhitespace or EndEntity,
                        // stop the import with NotImplementedException.
                        throw new NotImplementedException(mReader.NodeType.ToString());
                    case XmlNodeType.Whitespace:
                        // Nada
                        break;
                }
            }
            // Reached only when the input ends before the root end tag.
            return hiObj;
        }
        #endregion

        #region ITorderelExportable

        /// <summary>
        /// Fixed values returned through base class overrides. ReceivableLedgerImport returns the
        /// same root name, namespace, schema location, version and Data, so both write the same
        /// document frame.
        /// </summary>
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

        public override string GeneratingSystemAttribute
        {
            get { return "generating_system"; }
        }

        public override string GeneratorInfoAttribute
        {
            get { return "generator_info"; }
        }

        /// <summary>
        /// Appends one consolidate element to the caller's root and fills it with one
        /// accountsPayableLedger element per position, in list order. Amounts use F2 and dates
        /// yyyy-MM-dd with the invariant culture, so 1234.5 is written as 1234.50 on any machine.
        /// The order of the AppendChild calls sets the order of the child elements in the output.
        /// </summary>
        public override void CreateContent(XmlDocument doc, XmlElement rootXmlElement)
        {
            var xCons = doc.CreateElement("consolidate");
            rootXmlElement.AppendChild(xCons);
            // ReadXmlContent compares this attribute with the sum of the entry amounts. Both come
            // from the same positions as long as the list has not changed since construction.
            xCons.SetAttribute("consolidatedAmount", _betrag.ToString("F2", CultureInfo.InvariantCulture));
            xCons.SetAttribute("consolidatedDate", _datum.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            xCons.SetAttribute("consolidatedInvoiceId", _belegNummer);
            // The currency is fixed to EUR here and in every entry; Waehrung is not consulted.
            xCons.SetAttribute("consolidatedCurrencyCode", "EUR");

            foreach (var pos in _positions)
            {
                var xEntity = doc.CreateElement("accountsPayableLedger");
                xCons.AppendChild(xEntity);
                var xDate = doc.CreateElement("date");
                // Every entry carries the import's date, not a date of its own.
                xDate.InnerText = _datum.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                xEntity.AppendChild(xDate);
                var xAmount = doc.CreateElement("amount");
                xAmount.InnerText = pos.Betrag.ToString("F2", CultureInfo.InvariantCulture);
                xEntity.AppendChild(xAmount);
                // Null, zero or a negative discount writes no discountAmount element.
                if (_skonto.HasValue && _skonto.Value > 0.0m)
                {
                    var xDiscountAmount = doc.CreateElement("discountAmount");
                    xDiscountAmount.InnerText = _skonto.Value.ToString("F2", CultureInfo.InvariantCulture);
                    xEntity.AppendChild(xDiscountAmount);
                }
                var xAccountNo = doc.CreateElement("accountNo");
                xAccountNo.InnerText = pos.GegenKontoNummer.ToString();
                xEntity.AppendChild(xAccountNo);
                // A cost centre that is null, zero or below is left out.
                if (pos.KostenStellenNummer.HasValue && pos.KostenStellenNummer.Value > 0)
                {
                    var xCost = doc.CreateElement("costCategoryId");
                    xCost.InnerText = pos.KostenStellenNummer.Value.ToString();
                    xEntity.AppendChild(xCost);
                }
                var xTax = doc.CreateElement("tax");
                xTax.InnerText = pos.Steuer.ToString("F2", CultureInfo.InvariantCulture);
                xEntity.AppendChild(xTax);
                var xInfo = doc.CreateElement("information");
                // Each text passes through Limit with its own bound: 120 here, 12 for the invoice
                // id, 60 for the booking text, 15 for the VAT id, 34 for the IBAN, 40 for the
                // account name, 50 for the partner name and 30 for the city.
                xInfo.InnerText = pos.Information.Limit(120);
                xEntity.AppendChild(xInfo);
                var xCurr = doc.CreateElement("currencyCode");
                xCurr.InnerText = "EUR";
                xEntity.AppendChild(xCurr);
                var xInv = doc.CreateElement("invoiceId");
                xInv.InnerText = _belegNummer.Limit(12);
                xEntity.AppendChild(xInv);
                if (!string.IsNullOrEmpty(pos.BelegText))
                {
                    var xBooktext = doc.CreateElement("bookingText");
                    xBooktext.InnerText = pos.BelegText.Limit(60);
                    xEntity.AppendChild(xBooktext);
                }
                var xPartnerId = doc.CreateElement("partyId");
                // The partner account number goes into both partyId and bpAccountNo.
                xPartnerId.InnerText = _kontoNummer.ToString();
                xEntity.AppendChild(xPartnerId);
                if (_bezahlt)
                {
                    var xPaid = doc.CreateElement("paidAt");
                    // The paid date is the local date on which the document is built, not a stored
                    // payment date.
                    xPaid.InnerText = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    xEntity.AppendChild(xPaid);
                }
                if (!string.IsNullOrEmpty(_vatId))
                {
                    var xVatId = doc.CreateElement("vatId");
                    // Spaces are removed before Limit is applied, so "DE 123 456 789" is written
                    // as "DE123456789".
                    xVatId.InnerText = _vatId.Replace(" ", "").Limit(15);
                    xEntity.AppendChild(xVatId);
                }
                if (!string.IsNullOrEmpty(_iban))
                {
                    var xIban = doc.CreateElement("iban");
                    xIban.InnerText = _iban.Replace(" ", "").Limit(34);
                    xEntity.AppendChild(xIban);
                }
                if (!string.IsNullOrEmpty(pos.GegemKontoName))
                {
                    var xAccountName = doc.CreateElement("accountName");
                    xAccountName.InnerText = pos.GegemKontoName.Limit(40);
                    xEntity.AppendChild(xAccountName);
                }
                if (_faelligAm.HasValue)
                {
                    var xDueDate = doc.CreateElement("dueDate");
                    xDueDate.InnerText = _faelligAm.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    xEntity.AppendChild(xDueDate);
                }
                var xBPAccno = doc.CreateElement("bpAccountNo");
                xBPAccno.InnerText = _kontoNummer.ToString();
                xEntity.AppendChild(xBPAccno);
                // With a null flag neither a name nor a city is written. An empty name or city is
                // skipped on its own.
                if (_isLieferantOrKunde.HasValue)
                {
                    if (!string.IsNullOrEmpty(_kontoName))
                    {
                        var xSupply = doc.CreateElement(_isLieferantOrKunde.Value
                            ? "supplierName"
                            : "customerName");
                        xSupply.InnerText = _kontoName.Limit(50);
                        xEntity.AppendChild(xSupply);
                    }

                    // _kontoOrt already went through Limit(30) in the constructor, and this call
                    // uses the same bound.
                    if (!string.IsNullOrEmpty(_kontoOrt))
                    {
                        var xCity = doc.CreateElement(_isLieferantOrKunde.Value
                            ? "supplierCity"
                            : "customerCity");
                        xCity.InnerText = _kontoOrt.Limit(30);
                        xEntity.AppendChild(xCity);
                    }
                }
            }
        }

        /// <summary>
        /// The reader must stand on a consolidate start tag in any letter case, or
        /// InvalidOperationException is thrown. The method returns a new LedgerImport at the
        /// consolidate end tag, or when input ends after at least one entry, and null when input
        /// ends with none. Both results use the supplier flag true, account 0, empty names, IBAN
        /// and VAT id, not paid, and no due date or discount. Only the date, invoice number,
        /// positions and Waehrung come from the XML.
        /// </summary>
        LedgerImport ReadXmlContent(XmlTextReader mReader)
        {
            if (mReader.NodeType != XmlNodeType.Element
                || mReader.Name.ToLower() != "consolidate") throw new System.InvalidOperationException("Es wird ein aktiver XML-Text-Reader mit aktueller Position auf das richtige Element erwartet!");
            // Name of the most recently opened element; it decides which local string a text node
            // is stored in.
            string lstrElEigen = "";
            bool isFirst = true;
            LedgerPosition currPosition = null;
            var positions = new List<LedgerPosition>();
            // Running total of entry amounts that is checked against sollBetrag at the end.
            decimal summeBeleg = 0.0m;
            // These hold the header attributes. A missing consolidatedAmount or consolidatedDate
            // leaves null here, and the later Decimal.Parse or ParseExact then throws
            // ArgumentNullException.
            string sollBetrag = null, datE = null, beleg = null, wshrcode = null;
            // The discount, cost centre, booking text and account name are cleared after each
            // entry. Any other field missing from a later entry keeps the previous entry's value.
            string navKonto = string.Empty,
                belegText = string.Empty,
                skonto = string.Empty,
                dat = string.Empty,
                betrag = string.Empty,
                steuer = string.Empty,
                wshr = string.Empty,
                belegId = string.Empty,
                PartyId = string.Empty,
                cpaId = string.Empty,
                konto = string.Empty,
                ccCode = string.Empty,
                kontoName = string.Empty,
                dueDate = string.Empty,
                suppCity = string.Empty;

            if (mReader.HasAttributes)
            {
                int lCloser1 = 0;
                while (mReader.MoveToNextAttribute()) // Lesen
                {
                    // Header attributes other than the four known ones are ignored.
                    switch (mReader.Name)
                    {
                        case "consolidatedAmount":
                            sollBetrag = mReader.Value;
                            break;
                        case "consolidatedDate":
                            datE = mReader.Value;
                            break;
                        case "consolidatedInvoiceId":
                            beleg = mReader.Value;
                            break;
                        case "consolidatedCurrencyCode":
                            wshrcode = mReader.Value;
                            break;
                        default:
                            break;
                    }
                    lCloser1++;
                }
            }


            // Lesen bis ende der Datei
            while (mReader.Read())
            {
                switch (mReader.NodeType)
                {
                    case XmlNodeType.Element: // The node is an element.
                        Console.Write("</{0}>", mReader.Name);
                        if (!isFirst && mReader.Name.ToLower() == "accountspayableledger")
                        {
                            isFirst = true;
                            if (mReader.Name.ToLower() != "accountspayableledger") throw new System.NotImplementedException("kein accountsPayableLedger vorgefunden");
                        }
                        else
                        {
                            if (isFirst)
                            {
                                // Every start tag, whether an entry or a field, becomes the
                                // current element name.
                                lstrElEigen = mReader.Name;
                                if (mReader.Name == "accountspayableledger")
                                {
                                    if (currPosition != null)
                                    {
                                        currPosition = null;
                                    }
                                }
                                else
                                    Console.WriteLine(mReader.Name + "=" + mReader.Value);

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
                        switch (lstrElEigen)
                        {
                            // Blank discount text keeps the value already read for this entry
                            // instead of overwriting it.
                            case "discountAmount":
                                if (!string.IsNullOrWhiteSpace(mReader.Value) && mReader.Value != skonto)
                                    skonto = mReader.Value;
                                break;
                            case "date":
                                dat = mReader.Value;
                                break;
                            case "amount":
                                betrag = mReader.Value;
                                break;
                            case "accountNo":
                                konto = mReader.Value;
                                break;
                            case "tax":
                                steuer = mReader.Value;
                                break;
                            case "currencyCode":
                                wshr = mReader.Value;
                                break;
                            case "invoiceId":
                                belegId = mReader.Value;
                                break;
                            case "bookingText":
                                belegText = mReader.Value;
                                break;
                            case "partyId":
                                PartyId = mReader.Value;
                                break;
                            case "dueDate":
                                dueDate = mReader.Value;
                                break;
                            case "bpAccountNo":
                                cpaId = mReader.Value;
                                break;
                            case "accountName":
                                kontoName = mReader.Value;
                                break;
                            case "supplierCity":
                                suppCity = mReader.Value;
                                break;
                            case "costCategoryId":
                                ccCode = mReader.Value;
                                break;
                            default:
                                break;
                        }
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

                    case XmlNodeType.EndElement:
                        Console.WriteLine("</{0}>", mReader.Name);
                        // End tags of fields fall to default, and continue restarts the outer
                        // loop, skipping the entry-building code below. Only accountsPayableLedger
                        // reaches that code, and consolidate returns. Both names are matched
                        // case-sensitively.
                        switch (mReader.Name)
                        {
                            case "accountsPayableLedger":
                                break;
                            case "consolidate":
                                // The total is parsed with the invariant culture, the same format
                                // the writer uses, so "10.50" is read as 10.50 on any machine.
                                if (summeBeleg != Decimal.Parse(sollBetrag, CultureInfo.InvariantCulture)) throw new System.InvalidOperationException("Die Beträge der Sammelbuchungen weichen vom Gesamtbetrag ab!");
                                // ParseExact with yyyy-MM-dd throws FormatException for a
                                // one-digit month or day or for a value with a time part.
                                return new LedgerImport(
                                    DateTime.ParseExact(datE, "yyyy-MM-dd", CultureInfo.CurrentCulture),
                                    beleg, true, 0, string.Empty,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty,
                                    false,
                                    null,
                                    null,
                                    positions)
                                {
                                    Waehrung = wshrcode
                                };
                            default:
                                continue;
                        }
                        // An entry without amount text counts as 0 instead of failing the parse.
                        if (string.IsNullOrWhiteSpace(betrag))
                            betrag = "0";
                        // Text that is not a number in the invariant format throws FormatException
                        // and aborts the whole import.
                        decimal betr = Decimal.Parse(betrag, CultureInfo.InvariantCulture);
                        summeBeleg += betr;
                        decimal? skontoV = null;
                        if (!string.IsNullOrWhiteSpace(skonto))
                        {
                            skontoV = Decimal.Parse(skonto, CultureInfo.InvariantCulture);
                        }
                        long glnr = 0, //bpAccountNo
                             gknr = 0, //accNo
                             kscd = 0; //costCenter
                        // TryParse yields 0 for empty or non-integer text, so a missing accountNo,
                        // bpAccountNo or costCategoryId becomes 0 rather than an error.
                        Int64.TryParse(konto, out gknr);
                        Int64.TryParse(cpaId, out glnr);
                        Int64.TryParse(ccCode, out kscd);
                        // The first argument is true exactly when the amount is below zero, for
                        // example -0.50; tax and information are passed as 0.0m and an empty
                        // string.
                        currPosition = new LedgerPosition(betr < 0.0m,
                                                     betr, 0.0m,
                                                     string.Empty,
                                                     belegText,
                                                     gknr,
                                                     kontoName,
                                                     kscd);
                        // bpAccountNo and the parsed discount are assigned through properties
                        // after construction.
                        currPosition.KontoNummer = glnr;
                        currPosition.Skonto = skontoV;
                        if (currPosition != null)
                        {
                            positions.Add(currPosition);
                            currPosition = null;
                        }
                        belegText = skonto = ccCode = kontoName = string.Empty;
                        break;
                    default:
                        // Node types without a case stop the import with NotImplementedException.
                        throw new NotImplementedException(mReader.NodeType.ToString());
                    case XmlNodeType.Whitespace:
                        // Nada
                        break;
                }
            }
            // Input ended before the consolidate end tag. With at least one entry, the same total
            // check and result apply; otherwise the null at the end becomes ReadContent's result.
            if (positions != null && positions.Count > 0)
            {
                if (summeBeleg != Decimal.Parse(sollBetrag, CultureInfo.InvariantCulture)) throw new System.InvalidOperationException("Die Beträge der Sammelbuchungen weichen vom Gesamtbetrag ab!");
                return new LedgerImport(
                    DateTime.ParseExact(datE, "yyyy-MM-dd", CultureInfo.CurrentCulture),
                    beleg, true, 0, string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    false,
                    null,
                    null,
                    positions)
                {
                    Waehrung = wshrcode
                };

            }
            return null;
        }
        #endregion
    }
}
