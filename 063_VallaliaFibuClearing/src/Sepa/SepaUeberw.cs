/*
 * Builds, writes and reads a SEPA credit-transfer file in pain.001.003.03 XML with the root
 * CstmrCdtTrfInitn. Its state is a group header plus a collection of payment-information blocks,
 * each holding credit-transfer transactions, and Add puts each payment into the block of its
 * debtor, creating the block when none matches. WriteXml(string) opens the Document envelope and
 * calls WriteXml(XmlWriter), which writes the header with a transaction count and control sum
 * summed from the blocks and then each block. ReadXml(string) checks the envelope and hands over
 * to ReadXml(XmlReader), which replaces the header and appends the blocks it reads. The class is
 * marked obsolete as an error, so referencing it from other code does not compile.
 */
using System;
using System.Text;

namespace Vallalia.Fibu.Clearing.Sepa
{
    [Obsolete("NICHT MEHR VERWENDEN, STATTDESSEN DIE NEUERE VERSION AUS vallalia.common.sepa BENUTZEN!", true)]
    public class SepaUeberw
    {
        #region Felder

        private string kontoInhaber;
        private string bic;
        private string iban;
        private GroupHeader _grpHdr;
        private PaymentInformationsUeberw _pmtInf;
        /// <summary>
        /// Instance initializers can read currentPainVersion because the static field is set before
        /// any instance is built; this gives urn:iso:std:iso:20022:tech:xsd:pain.001.003.03 and,
        /// for the schema location, that URN, a space and pain.001.003.03.xsd.
        /// </summary>
        private string xmlNamespace = @"urn:iso:std:iso:20022:tech:xsd:" + currentPainVersion;
        private string xmlSchemaLocation = @"urn:iso:std:iso:20022:tech:xsd:" + currentPainVersion + " " + currentPainVersion + ".xsd";

        #endregion Felder

        #region Konstruktoren

        internal SepaUeberw()
        {
            _grpHdr = new GroupHeader();
            _pmtInf = new PaymentInformationsUeberw();
        }

        /// <summary>
        /// Spaces are stripped from BIC and IBAN, so "AB12 3456" becomes "AB123456"; a null bic or
        /// iban throws NullReferenceException at Contains.
        /// </summary>
        internal SepaUeberw(string kontoinhaber, string bic, string iban)
            : this()
        {
            string msgID = string.Empty;

            kontoInhaber = kontoinhaber;
            if (bic.Contains(" "))
            {
                bic = bic.Replace(" ", string.Empty);
            }
            if (iban.Contains(" "))
            {
                iban = iban.Replace(" ", string.Empty);
            }
            this.bic = bic;
            this.iban = iban;

            msgID = SepaHelper.GetValidTextForRestricted(kontoinhaber, 1);

            _grpHdr.InitgPty.Nm = SepaHelper.GetValidTextForRestricted(kontoinhaber, 1);
            _grpHdr.CreDtTm = DateTime.Now;
            _grpHdr.Grpg = GroupHeader.GroupingCodes.GRPD;
            // The message ID is the cleaned holder name cut to 21 characters plus the
            // SepaHelper.GetMsgId suffix: a 30-character name keeps its first 21, while a name of
            // 21 characters or fewer is used whole.
            _grpHdr.MsgId = (msgID.Length > 21) ? msgID.Substring(0, 21) + SepaHelper.GetMsgId() : msgID + SepaHelper.GetMsgId();
        }

        #endregion Konstruktoren

        /// <summary>
        /// Feeds the namespace and schema-location initializers above, so changing it switches
        /// both.
        /// </summary>
        internal static string currentPainVersion = "pain.001.003.03";
        #region Methoden

        internal void WriteXml(string filename)
        {
            System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
            writerSettings.CheckCharacters = true;
            writerSettings.CloseOutput = true;
            writerSettings.ConformanceLevel = System.Xml.ConformanceLevel.Document;
            // UTF8Encoding(false) writes no byte order mark; together with CRLF line ends and
            // indentation this fixes the byte layout of the file.
            UTF8Encoding encoding = new UTF8Encoding(false);
            writerSettings.Encoding = encoding;
            writerSettings.Indent = true;
            writerSettings.NewLineChars = "\r\n";
            writerSettings.NewLineHandling = System.Xml.NewLineHandling.Replace;

            //write without byte order mark
            //http://stackoverflow.com/questions/957392/how-do-i-strip-the-bom-byte-order-mark-from-a-string-in-c
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(filename, writerSettings))
            {
                writer.WriteStartDocument();
                // The Document element is opened in the pain namespace, and the default xmlns is
                // also written as an attribute with the same value.
                writer.WriteStartElement("Document",
                                            xmlNamespace);
                writer.WriteAttributeString("xmlns", xmlNamespace);
                // Setting XmlSchemaLocation to null drops both the xsi namespace declaration and
                // schemaLocation.
                if (xmlSchemaLocation != null)
                {
                    writer.WriteAttributeString("xmlns", "xsi", null, @"http://www.w3.org/2001/XMLSchema-instance");
                    writer.WriteAttributeString("xsi", "schemaLocation", null, xmlSchemaLocation);
                }
                writer.WriteStartElement("CstmrCdtTrfInitn");
                // Header and payment blocks go inside CstmrCdtTrfInitn; the two WriteEndElement
                // calls then close it and Document, in that order.
                WriteXml(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
            }
        }

        internal void ReadXml(string filename)
        {
            // With no resolver and DTDs ignored, the reader loads no external resources named in
            // the file.
            using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(filename) { XmlResolver = null, DtdProcessing = System.Xml.DtdProcessing.Ignore })
            {
                try
                {
                    reader.MoveToContent();
                    reader.ReadStartElement("Document");
                    // The child of Document must be CstmrCdtTrfInitn, as written by WriteXml; a
                    // direct-debit root gets its own message so users can tell the two file kinds
                    // apart.
                    if (reader.IsStartElement("CstmrCdtTrfInitn"))
                    {
                        reader.ReadStartElement();
                    }
                    else
                    {
                        if (reader.IsStartElement("CstmrDrctDbtInitn"))
                        {
                            throw new System.IO.InvalidDataException("Die gewählte Datei ist eine SEPA-Lastschriftendatei!");
                        }
                        else
                        {
                            throw new System.IO.InvalidDataException("Die gewählte Datei ist keine gültige PAIN-Überweisungs- bzw. Lastschriftendatei!");
                        }
                    }

                    ReadXml(reader);

                    // These close CstmrCdtTrfInitn and then Document, so any other element after
                    // the last PmtInf makes the read fail.
                    reader.ReadEndElement();
                    reader.ReadEndElement();
                }
                catch (System.Exception ex)
                {
                    // Any failure, including the two InvalidDataExceptions above and a malformed
                    // header, is only shown in a message box and not rethrown; the caller cannot
                    // tell success from failure, and the object keeps whatever was read before the
                    // error.
                    Vallalia.Common.ExceptionHandler.Show(ex, "Die gewählte Datei ist keine gültige PAIN-Überweisungs- bzw. -Lastschriftendatei!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                reader.Close();
            }
        }

        internal void ReadXml(System.Xml.XmlReader reader)
        {
            // The header children must come in this order: ReadElementString(name) throws when the
            // next element is another one, so MsgId, CreDtTm and NbOfTxs are required.
            reader.ReadStartElement("GrpHdr");
            // A fresh header replaces the one from the constructor, so its name, grouping code and
            // time are lost.
            _grpHdr = new GroupHeader();
            _grpHdr.MsgId = reader.ReadElementString("MsgId");
            // CreDtTm is converted to local time here but written as UTC by WriteXml, so a round
            // trip keeps the instant and changes only the shown offset.
            _grpHdr.CreDtTm = System.Xml.XmlConvert.ToDateTime(reader.ReadElementString("CreDtTm"), System.Xml.XmlDateTimeSerializationMode.Local);
            // The NbOfTxs read here, and the CtrlSum below, are stored only in the header;
            // WriteXml does not use them and recomputes both from the blocks.
            _grpHdr.NbOfTxs = System.Xml.XmlConvert.ToInt32(reader.ReadElementString("NbOfTxs"));
            // CtrlSum, Grpg and InitgPty are optional on reading.
            if (reader.IsStartElement("CtrlSum"))
            {
                _grpHdr.CtrlSum = System.Xml.XmlConvert.ToDecimal(reader.ReadElementString());
            }
            if (reader.IsStartElement("Grpg"))
            {
                _grpHdr.GrpgConvert(reader.ReadElementString("Grpg"));
            }
            if (reader.IsStartElement("InitgPty"))
            {
                reader.ReadStartElement();
                _grpHdr.InitgPty.ReadXml(reader);
                reader.ReadEndElement();
            }
            reader.ReadEndElement();

            // Blocks are appended to the existing PmtInf collection rather than replacing it, so
            // blocks added earlier stay in front of the ones read.
            while (reader.IsStartElement("PmtInf"))
            {
                reader.ReadStartElement("PmtInf");
                PaymentInformationUeberw pmtInf = new PaymentInformationUeberw();
                pmtInf.ReadXml(reader);
                PmtInf.Add(pmtInf);
                reader.ReadEndElement();
            }
        }

        internal void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("GrpHdr");
            writer.WriteElementString("MsgId", _grpHdr.MsgId);
            // Count and sum come from the properties below, not from the header fields; the
            // grouping code set in the constructor is not written.
            writer.WriteElementString("CreDtTm", System.Xml.XmlConvert.ToString(_grpHdr.CreDtTm, System.Xml.XmlDateTimeSerializationMode.Utc));
            writer.WriteElementString("NbOfTxs", System.Xml.XmlConvert.ToString(NumberOfTransactions));
            writer.WriteElementString("CtrlSum", System.Xml.XmlConvert.ToString(ControlSum));
            writer.WriteStartElement("InitgPty");
            _grpHdr.InitgPty.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();

            foreach (PaymentInformationUeberw pmtInf in PmtInf)
            {
                pmtInf.WriteXml(writer);
            }
        }

        #endregion Methoden

        #region Eigenschaften

        internal string KontoInhaber
        {
            get { return kontoInhaber; }
            set { kontoInhaber = value; }
        }

        internal string Bic
        {
            get { return bic; }
            set { bic = value; }
        }

        internal string Iban
        {
            get { return iban; }
            set { iban = value; }
        }

        /// <summary>
        /// Adds up the transaction counts of all blocks, e.g. blocks with 3 and 2 transfers give 5;
        /// with no collection the result is 0.
        /// </summary>
        internal int NumberOfTransactions
        {
            get
            {
                int nTransactions = 0;
                if (PmtInf != null)
                {
                    foreach (PaymentInformationUeberw pmtInf in PmtInf)
                    {
                        nTransactions += pmtInf.CdtTrfTxInf.Count;
                    }
                }
                return nTransactions;
            }
        }

        /// <summary>
        /// True as soon as any block holds at least one transfer.
        /// </summary>
        public bool ContainsData
        {
            get
            {
                return (NumberOfTransactions > 0);
            }
        }

        /// <summary>
        /// Adds each block's own ControlSum, e.g. 100.00 and 25.50 give 125.50.
        /// </summary>
        internal decimal ControlSum
        {
            get
            {
                decimal cSum = 0;
                foreach (PaymentInformationUeberw pmtInf in PmtInf)
                {
                    cSum += pmtInf.CdtTrfTxInf.ControlSum;
                }
                return cSum;
            }
        }

        internal System.DateTime CreationDateTime
        {
            get { return GrpHdr.CreDtTm; }
            // DateTime.MinValue is refused with an ArgumentException; any other value is stored in
            // the header as given.
            set
            {
                if (value == DateTime.MinValue)
                {
                    throw new ArgumentException();
                }
                GrpHdr.CreDtTm = value;
            }
        }

        internal string Grouping
        {
            // A fixed code, independent of the Grpg value the constructor stores in the header.
            get { return "MIXD"; }
        }

        internal GroupHeader GrpHdr
        {
            get { return _grpHdr; }
            set { _grpHdr = value; }
        }

        internal PaymentInformationsUeberw PmtInf
        {
            get { return _pmtInf; }
            set { _pmtInf = value; }
        }

        internal string XmlNamespace
        {
            get { return xmlNamespace; }
            set { xmlNamespace = value; }
        }

        internal string XmlSchemaLocation
        {
            get { return xmlSchemaLocation; }
            set { xmlSchemaLocation = value; }
        }

        #endregion Eigenschaften

        #region Methoden

        /// <summary>
        /// Adds one payment and returns true, or returns false after showing a message box when an
        /// exception occurs. Names and purpose are cleaned with SepaHelper, the caller's vwZwArr is
        /// replaced by Utils.GetTextAsArray of the cleaned purpose, and spaces are removed from all
        /// BICs and IBANs. A null BIC or IBAN throws before the try block and so is not caught.
        /// </summary>
        internal bool Add(string pAbsName, string absBic, string absIban,
                        string pEmpfName, string pVerwZweck, ref string[] vwZwArr, string empfBic, string empfIban,
                        decimal pBetrag, int pSchluessel, DateTime datumGutschrift)
        {
            bool bErgebnis = false;
            bool bNeuePMTINF = false;
            PaymentInformationUeberw pmtInf = null;

            pAbsName = SepaHelper.GetValidTextForRestricted(pAbsName, 1);
            pEmpfName = SepaHelper.GetValidTextForRestricted(pEmpfName, 1);
            pVerwZweck = SepaHelper.GetValidTextForRestricted(pVerwZweck, 1);
            vwZwArr = Utils.GetTextAsArray(pVerwZweck, 27);
            if (absBic.Contains(" "))
            {
                absBic = absBic.Replace(" ", string.Empty);
            }
            if (absIban.Contains(" "))
            {
                absIban = absIban.Replace(" ", string.Empty);
            }
            if (empfBic.Contains(" "))
            {
                empfBic = empfBic.Replace(" ", string.Empty);
            }
            if (empfIban.Contains(" "))
            {
                empfIban = empfIban.Replace(" ", string.Empty);
            }

            try
            {
                // The first payment always starts a new block; later ones reuse the block with the
                // same debtor BIC, IBAN and name, or start a new one marked by bNeuePMTINF.
                if (_pmtInf.Count == 0)
                {
                    pmtInf = new PaymentInformationUeberw();
                }
                else
                {
                    //Vorhandene Payment-Information holen
                    pmtInf = _pmtInf.GetExistingPaymentInformation(absBic, absIban, pAbsName);
                    if (pmtInf == null)
                    {
                        //Neue Payment-Information
                        pmtInf = new PaymentInformationUeberw();
                        bNeuePMTINF = true;
                    }
                }

                //Jede Zahlung erhält eine neue CdtTrfTxInf
                CreditTransferTransactionInformation transaction = new CreditTransferTransactionInformation();
                transaction.Amt = new AmountType();
                transaction.Amt.Currency = "EUR";
                transaction.Amt.InstdAmt = pBetrag;
                transaction.Cdtr = new Creditor();
                transaction.Cdtr.Nm = pEmpfName;
                transaction.CdtrAcct.Id.Iban = empfIban;
                transaction.CdtrAgt.FinInstnId.Bic = empfBic;
                transaction.RmtInf.Ustrd = pVerwZweck;
                pmtInf.CdtTrfTxInf.Add(transaction);

                // Debtor-Werte in PmtInf
                pmtInf.Dbtr.Nm = pAbsName;
                // Debtor data, PmtInfId and execution date are set on every call, also for a
                // reused block, so a block takes the date and a fresh ID from its last payment:
                // two payments of one debtor with different dates end up sharing the later call's
                // date.
                pmtInf.DbtrAcct = new DebtorAccount();
                pmtInf.DbtrAcct.Id.Iban = absIban;
                pmtInf.DbtrAgt.FinInstnId.Bic = absBic;
                pmtInf.PmtInfId = absBic + "-" + SepaHelper.GetMsgId();
                pmtInf.ReqdExctnDt = datumGutschrift;

                //neue Pmts dem Pmtinf hizufügen
                if (_pmtInf.Count == 0 | bNeuePMTINF)
                {
                    // Only a new block is added, since a reused one is already in the collection.
                    // If an exception occurs after the transfer was added to a reused block, the
                    // transfer stays there although false is returned.
                    _pmtInf.Add(pmtInf);
                }

                bErgebnis = true;
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(ex, "fehlerhafter Parameter bei Übergabe eine SEPA-Zahlungsvorgangs", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }

            return bErgebnis;
        }

        /// <summary>
        /// Marked obsolete as an error, so calling it does not compile. It puts every payment into
        /// the first block and takes debtor data from the constructor's holder, BIC and IBAN, and
        /// the block ID becomes the purpose text of the last payment.
        /// </summary>
        [Obsolete("prüfen!", true)]
        internal bool Add(string pEmpfName, string pVerwZweck, ref string[] vwZwArr, string empfBic, string empfIban,
                                        decimal pBetrag, int pSchluessel, DateTime datumGutschrift)
        {
            bool bErgebnis = false;
            PaymentInformationUeberw pmtInf = null;

            try
            {
                if (_pmtInf.Count == 0)
                {
                    pmtInf = new PaymentInformationUeberw();
                }
                else
                {
                    pmtInf = _pmtInf[0];
                }
                CreditTransferTransactionInformation transaction = new CreditTransferTransactionInformation();
                transaction.Amt = new AmountType();
                transaction.Amt.Currency = "EUR";
                transaction.Amt.InstdAmt = pBetrag;
                transaction.Cdtr = new Creditor();
                transaction.Cdtr.Nm = pEmpfName;
                transaction.CdtrAcct.Id.Iban = empfIban;
                transaction.CdtrAgt.FinInstnId.Bic = empfBic;
                transaction.RmtInf.Ustrd = pVerwZweck;
                pmtInf.CdtTrfTxInf.Add(transaction);

                // Debtor-Werte in PmtInf
                pmtInf.Dbtr.Nm = kontoInhaber;
                pmtInf.DbtrAcct = new DebtorAccount();
                pmtInf.DbtrAcct.Id.Iban = iban;
                pmtInf.DbtrAgt.FinInstnId.Bic = bic;
                pmtInf.PmtInfId = pVerwZweck;
                pmtInf.ReqdExctnDt = datumGutschrift;
                if (_pmtInf.Count == 0)
                {
                    _pmtInf.Add(pmtInf);
                }
                bErgebnis = true;
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(ex, "fehlerhafter Parameter bei Übergabe eine SEPA-Zahlungsvorgangs", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            return bErgebnis;
        }


        /// <summary>
        /// Writes the file through WriteXml(string) and then forces a garbage collection; the
        /// returned string is always empty, so the XML exists only in the file.
        /// </summary>
        internal string GetSEPAString(string fullFilename)
        {
            string strData = string.Empty;

            WriteXml(fullFilename);
            GC.Collect();

            return strData;
        }

        #endregion Methoden
    }
}
