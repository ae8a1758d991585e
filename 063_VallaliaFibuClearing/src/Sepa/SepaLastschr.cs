/*
 * Builds and parses a SEPA direct debit initiation document in the ISO 20022 pain.008 format,
 * holding one group header and a list of payment information blocks. Callers create an instance
 * with the creditor's name and account data and call Add once per debit. Add sorts each
 * transaction into a payment block that shares creditor, sequence type, collection date and local
 * instrument. The file is then written with WriteXml(string) or GetSEPAString. Transaction count
 * and control sum are not stored but summed from the payment blocks each time the header is
 * written. ReadXml(string) goes the other way, filling the header and appending payment blocks
 * from an existing file, and reports failures through ExceptionHandler instead of throwing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Vallalia.Common;

using Vallalia.Common.Sepa;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// The attribute's second argument is true, so any code that refers to this class fails to
    /// compile rather than only raising a warning.
    /// </summary>
    [Obsolete("NICHT MEHR VERWENDEN, STATTDESSEN DIE NEUERE VERSION AUS vallalia.common.sepa BENUTZEN!", true)]
    internal class SepaLastschr
    {
        private string kontoInhaber;
        private string credId;
        private string bic;
        private string iban;
        private bool batchBooking;
        /// <summary>
        /// Header written before the payment blocks; ReadXml(XmlReader) replaces it with a new
        /// instance instead of filling the existing one.
        /// </summary>
        private GroupHeader _grpHdr;
        private PaymentInformationsLasts _pmtInf;

        /// <summary>
        /// With the default version both strings resolve to
        /// "urn:iso:std:iso:20022:tech:xsd:pain.008.003.02", the schema location adding "
        /// pain.008.003.02.xsd" after a space.
        /// </summary>
        private string xmlNamespace = string.Concat("urn:iso:std:iso:20022:tech:xsd:",currentPainVersion);
        private string xmlSchemaLocation = "urn:iso:std:iso:20022:tech:xsd:" + currentPainVersion + " " + currentPainVersion + ".xsd";

        /// <summary>
        /// Static, so it is set before any instance field initializer runs; changing it later
        /// affects only instances created afterwards, because the namespace strings are built once
        /// per instance.
        /// </summary>
        internal static string currentPainVersion = "pain.008.003.02";

        /// <summary>
        /// Creates only an empty header and payment list; MsgId, creation time and initiating party
        /// stay unset until the other constructor or ReadXml fills them.
        /// </summary>
        internal SepaLastschr()
        {
            _grpHdr = new GroupHeader();
            _pmtInf = new PaymentInformationsLasts();
        }

        /// <summary>
        /// Eigenständige LS-Datei Konstruktor
        /// </summary>
        /// <param name="kontoinhaber"></param>
        /// <param name="ci"></param>
        /// <param name="bic"></param>
        /// <param name="iban"></param>
        internal SepaLastschr(string kontoinhaber, string ci, string bic, string iban)
            : this()
        {
            string msgId = string.Empty;

            // bic and iban must not be null, since Contains is called on them; spaces are
            // stripped, so "DE12 3456" is stored as "DE123456".
            this.kontoInhaber = kontoinhaber;
            // bic/iban-Leerzeichen weg machen
            if (bic.Contains(" "))
            {
                bic = bic.Replace(" ", string.Empty);
            }
            this.bic = bic;
            if (iban.Contains(" "))
            {
                iban = iban.Replace(" ", string.Empty);
            }
            this.iban = iban;
            this.credId = ci;

            // The cleaned account holder name is the prefix of the message id and is also used as
            // the initiating party name.
            msgId = SepaHelper.GetValidTextForRestricted(kontoinhaber, 1);
            #region __Header__
            _grpHdr.InitgPty.Nm = SepaHelper.GetValidTextForRestricted(kontoinhaber, 1);

            // Stored as local time; WriteXml converts it to UTC when serializing.
            _grpHdr.CreDtTm = DateTime.Now;
            _grpHdr.Grpg = GroupHeader.GroupingCodes.GRPD;
            // A cleaned name of 30 characters keeps its first 21 characters before the
            // SepaHelper.GetMsgId suffix, while a 10-character name is kept whole.
            _grpHdr.MsgId = (msgId.Length > 21 ? msgId.Substring(0, 21) + SepaHelper.GetMsgId() : msgId + SepaHelper.GetMsgId());
            #endregion
        }

        internal void WriteXml(string filename)
        {
            // Indented output with CRLF line breaks; NewLineHandling.Replace also turns line
            // breaks inside text into CRLF.
            XmlWriterSettings settingsw = new XmlWriterSettings();
            settingsw.CheckCharacters = true;
            settingsw.CloseOutput = true;
            settingsw.ConformanceLevel = ConformanceLevel.Document;
            // Passing false suppresses the UTF-8 byte order mark at the start of the file.
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(false); // siehe ISO20022 spec, 6.2.2.2 )
            settingsw.Encoding = encoding;
            settingsw.Indent = true;
            settingsw.NewLineChars = "\r\n";   // use windows lineending to improve readability in notepad.
            settingsw.NewLineHandling = NewLineHandling.Replace;

            // XmlWriter.Create with a file name creates the file or overwrites an existing one at
            // that path.
            using (XmlWriter writer = XmlWriter.Create(filename, settingsw))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Document", xmlNamespace);
                // The explicit xmlns attribute must equal the namespace given to
                // WriteStartElement, otherwise XmlWriter throws because the default namespace
                // would be redeclared inside the same element.
                writer.WriteAttributeString("xmlns", xmlNamespace);

                // Setting XmlSchemaLocation to null omits both the xsi prefix declaration and the
                // schemaLocation attribute.
                if (xmlSchemaLocation != null)
                {
                    writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    writer.WriteAttributeString("xsi", "schemaLocation", null, xmlSchemaLocation);
                }

                // The following lines ensure that the Document element contains the CstmrDrctDbtInitn element:
                // 1-    The document must contain exactly one root element.
                // 2-    We don't know when a new element (e.g. DirectDebitTransactionInformation) is added,
                //       that's why we don't call here writer.WriteEndElement().

                writer.WriteStartElement("CstmrDrctDbtInitn");
                // Writes the group header and all payment blocks inside the CstmrDrctDbtInitn
                // element opened just above.
                WriteXml(writer);
                writer.WriteEndElement();

                writer.WriteEndElement();   // End Element for Document    <Document>
                writer.WriteEndDocument();

                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Liest eine Lastschr-Datei ein
        /// </summary>
        internal void ReadXml(string filename)
        {
            // DTD processing is prohibited and no resolver is set, so the reader neither expands
            // DTDs nor fetches external resources while parsing the file.
            using (XmlReader reader = new XmlTextReader(filename) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
            {
                try
                {
                    // Skips the XML declaration, comments and whitespace so the reader stands on
                    // the root element.
                    reader.MoveToContent();
                    // The following lines ensure that the Document element contains the CstmrDrctDbtInitn element:
                    // 1-    that the document contains exactly one root element:
                    reader.ReadStartElement("Document");
                    #region begin testing (ReadStartElement vs. IsStartElement)
                    // IsStartElement(name) compares the element's local name with the message type
                    // element, so the root's child must be named after the message type.
                    if (reader.IsStartElement("CstmrDrctDbtInitn")) { reader.ReadStartElement(); }
                    else if(reader.IsStartElement("CstmrCdtTrfInitn")) { throw new System.IO.InvalidDataException("Die gewählte Datei ist eine SEPA-Überweisungsdatei!"); }
                    else { throw new System.IO.InvalidDataException("Die gewählte Datei ist keine gültige PAIN-Überweisungs- bzw. Lastschriftendatei!"); }
                    #endregion
                    // Reads the header and payment blocks; the two ReadEndElement calls then close
                    // CstmrDrctDbtInitn and Document in that order.
                    ReadXml(reader);
                    reader.ReadEndElement();
                    reader.ReadEndElement();
                }
                catch (Exception exc)
                {
                    // Any parse or format error ends up here and is only shown to the user; the
                    // method returns normally, and the object may keep a new header and the
                    // payment blocks read before the error.
                    ExceptionHandler.Show(exc, "Die gewählte Datei ist keine gültige PAIN-Überweisungs- bzw. -Lastschriftendatei!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Expects the reader to be positioned just inside CstmrDrctDbtInitn and leaves it on that
        /// element's end tag after the last PmtInf.
        /// </summary>
        internal void ReadXml(XmlReader reader)
        {
            // Element order must match the order WriteXml produces; ReadElementString throws on
            // any other order. CtrlSum, Grpg and InitgPty are optional.
            reader.ReadStartElement("GrpHdr");
            _grpHdr = new GroupHeader();
            _grpHdr.MsgId = reader.ReadElementString("MsgId");
            // Read as local time, mirroring the UTC conversion in WriteXml, so a value written and
            // read back on the same machine shows local time again.
            _grpHdr.CreDtTm = XmlConvert.ToDateTime(reader.ReadElementString("CreDtTm"), XmlDateTimeSerializationMode.Local);
            // Stored in the header but not used when writing; WriteXml recomputes NbOfTxs and
            // CtrlSum from the payment blocks.
            _grpHdr.NbOfTxs = XmlConvert.ToInt32(reader.ReadElementString("NbOfTxs"));
            if (reader.IsStartElement("CtrlSum"))
            {
                _grpHdr.CtrlSum = XmlConvert.ToDecimal(reader.ReadElementString());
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

            // Read payment blocks are appended to the existing PmtInf list, so reading into an
            // instance that already holds payments keeps them as well.
            while (reader.IsStartElement("PmtInf"))
            {
                reader.ReadStartElement("PmtInf");
                PaymentInformationLasts tmpPmtI = new PaymentInformationLasts(String.Empty);
                tmpPmtI.ReadXml(reader);
                this.PmtInf.Add(tmpPmtI);
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes only the contents of CstmrDrctDbtInitn; the caller must open and close that
        /// element around this call.
        /// </summary>
        internal void WriteXml(XmlWriter writer)
        {
            #region __Header__
            writer.WriteStartElement("GrpHdr");
            writer.WriteElementString("MsgId", _grpHdr.MsgId);
            writer.WriteElementString("CreDtTm", XmlConvert.ToString(_grpHdr.CreDtTm, XmlDateTimeSerializationMode.Utc));
            // Both NbOfTxs and CtrlSum come from the properties below, so they always match the
            // payment blocks written afterwards.
            writer.WriteElementString("NbOfTxs", XmlConvert.ToString(this.NumberOfTransactions));
            writer.WriteElementString("CtrlSum", XmlConvert.ToString(this.ControlSum));
            writer.WriteStartElement("InitgPty");
            _grpHdr.InitgPty.WriteXml(writer);
            writer.WriteEndElement();       // End Element for InitgPty
            writer.WriteEndElement();       // End Element for GrpHdr

            #endregion
            #region __PmntInf__
            // WriteXml writes no Grpg element; ReadXml treats it as optional.
            foreach (PaymentInformationLasts currPInf in PmtInf)
            {
                currPInf.WriteXml(writer);
            }
            #endregion
        }

        #region __Properties__
        internal string KontoInhaber
        {
            get
            {
                return kontoInhaber;
            }
            set
            {
                kontoInhaber = value;
            }
        }

        internal string CredId
        {
            get
            {
                return credId;
            }
            set
            {
                credId = value;
            }
        }

        internal string Bic
        {
            get { return (bic); }
            set { bic = value; }
        }

        internal string Iban
        {
            get { return (iban); }
            set { iban = value; }
        }

        internal Boolean BatchBooking
        {
            get { return (batchBooking); }
            set { batchBooking = value; }
        }

        /// <summary>
        /// Sums the transactions of every payment block; blocks with 3 and 2 debits give 5.
        /// </summary>
        internal int NumberOfTransactions
        {
            get
            {
                int returnVal = 0;
                foreach (PaymentInformationLasts currPayInfo in this.PmtInf)
                {
                    returnVal += currPayInfo.DrctDbtTxInf.Count;
                }
                return (returnVal);
            }
        }

        public bool ContainsData
        {
            get
            {
                return (this.NumberOfTransactions > 0);
            }
        }

        /// <summary>
        /// Sums each block's ControlSum; blocks totalling 10.50 and 4.50 give 15.00.
        /// </summary>
        internal decimal ControlSum
        {
            get
            {
                decimal returnVal = 0;
                foreach (PaymentInformationLasts currPayInfo in this.PmtInf)
                {
                    returnVal += currPayInfo.DrctDbtTxInf.ControlSum;
                }
                return (returnVal);
            }
        }

        internal DateTime CreationDateTime
        {
            get
            {
                return (GrpHdr.CreDtTm);
            }
            set
            {
                // DateTime.MinValue is rejected with ArgumentException; any other value is stored
                // in the current header.
                if (value == DateTime.MinValue)
                {
                    throw new ArgumentException();
                }
                else
                {
                    GrpHdr.CreDtTm = value;
                }
            }
        }

        /// <summary>
        /// Returns the constant MIXD and does not read the Grpg value held in GrpHdr.
        /// </summary>
        internal string Grouping
        {
            get { return "MIXD"; }
        }

        internal GroupHeader GrpHdr
        {
            get { return (_grpHdr); }
            set { _grpHdr = value; }
        }


        internal PaymentInformationsLasts PmtInf
        {
            get { return (_pmtInf); }
            set { _pmtInf = value; }
        }

        internal string XmlNamespace
        {
            get { return xmlNamespace; }
            set { xmlNamespace = value; }
        }
        /// <summary>
        /// The schema location string is written as is, so it must hold the namespace and the
        /// schema file name separated by a space.
        /// </summary>
        internal string XmlSchemaLocation
        {
            get { return xmlSchemaLocation; }
            set { xmlSchemaLocation = value; }
        }
        #endregion

        /// <summary>
        /// Hier wird in der Datei nach vorhandenen Datensätzen gesucht
        /// </summary>
        /// <param name="pAbsName"></param>
        /// <param name="pEmpfName"></param>
        /// <param name="pVerwZweck"></param>
        /// <param name="vwZwArr"></param>
        /// <param name="empfBic"></param>
        /// <param name="empfIban"></param>
        /// <param name="pBetrag"></param>
        /// <param name="pSchluessel"></param>
        /// <param name="datumLastschrift"></param>
        /// <returns></returns>
        internal bool Add(string pAbsName, string absBic, string absIban, string creditorIdentifier, string pEmpfName, string kennungMandat, DateTime datumMandat, Vallalia.Stamm.SepaSequenceTypes aktuellerSeqType, string localInstrument, string pVerwZweck, ref string[] vwZwArr, string empfBic, string empfIban, decimal pBetrag, int pSchluessel, DateTime datumLastschrift)
        {
            // Returns true when the debit was added; on any exception the message is shown and
            // false is returned.
            bool blnRetVal = false;
            bool alarmActive = false;

            PaymentInformationLasts currPayInf = null;

            #region Eingaben aufbereiten
            //Datum Lastschrift nehm nich das heutige Systemdatum
            if (datumLastschrift.Year == DateTime.Now.Year)
            {
                if (datumLastschrift.Month == DateTime.Now.Month)
                {
                    if (datumLastschrift.Day == DateTime.Now.Day)
                    {
                        // Only a collection date equal to today's system date is moved, via
                        // SepaHelper.AddWeekDays with 1; past and future dates pass through
                        // unchanged.
                        datumLastschrift = SepaHelper.AddWeekDays(datumLastschrift, 1);
                    }
                }
            }
            //fremde Zeichen aus den Text entfernen
            pAbsName = SepaHelper.GetValidTextForRestricted(pAbsName, 1);
            pEmpfName = SepaHelper.GetValidTextForRestricted(pEmpfName, 1);
            pVerwZweck = SepaHelper.GetValidTextForRestricted(pVerwZweck, 1);

            #region __splitten des verwendung der Zeile__
            // The result replaces the caller's array through the ref parameter; the full cleaned
            // text, not the array, is stored in Ustrd below.
            vwZwArr = Utils.GetTextAsArray(pVerwZweck, 27);
            #endregion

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
            #endregion
            try
            {
                // The first debit always opens a new payment block, which is added to the list
                // further down.
                if (_pmtInf.Count == 0)
                {
                    currPayInf = new PaymentInformationLasts(creditorIdentifier);
                    #region __PmtInf__
                    currPayInf.SeqType = aktuellerSeqType;
                    currPayInf.Cdtr.Nm = pAbsName;
                    currPayInf.CdtrAcct = new CreditorAccount();
                    currPayInf.CdtrAcct.Id.Iban = absIban;
                    currPayInf.CdtrAgt.FinInstnId.Bic = absBic;
                    // The block id joins the creditor BIC and a SepaHelper.GetMsgId value, so
                    // "ABCDEF12" yields "ABCDEF12-" followed by that value.
                    currPayInf.PmtInfId = absBic + "-" + SepaHelper.GetMsgId();
                    currPayInf.ReqdColltnDt = datumLastschrift;
                    // PmtTpInf is created only when the new block did not already provide one, so
                    // LclInstrm can be set without a null check.
                    if (currPayInf.PmtTpInf == null) { currPayInf.PmtTpInf = new PaymentTypeInformationDD(); }
                    currPayInf.PmtTpInf.LclInstrm.SetCode(localInstrument);

                    #endregion
                }
                else
                {
                    // Looks for a block matching creditor BIC, IBAN, name, creditor identifier,
                    // sequence type, collection date and local instrument; debits differing in any
                    // of these go to separate blocks.
                    currPayInf = _pmtInf.GetExistingPaymentInformation(absBic, absIban, pAbsName, creditorIdentifier, aktuellerSeqType, datumLastschrift, localInstrument);
                    if (currPayInf == null)
                    {
                        currPayInf = new PaymentInformationLasts(creditorIdentifier);
                        #region __PmtInf__
                        currPayInf.SeqType = aktuellerSeqType;
                        currPayInf.Cdtr.Nm = pAbsName;
                        currPayInf.CdtrAcct = new CreditorAccount();
                        currPayInf.CdtrAcct.Id.Iban = absIban;
                        currPayInf.CdtrAgt.FinInstnId.Bic = absBic;
                        currPayInf.PmtInfId = absBic + "-" + SepaHelper.GetMsgId();
                        currPayInf.ReqdColltnDt = datumLastschrift;
                        if (currPayInf.PmtTpInf == null) { currPayInf.PmtTpInf = new PaymentTypeInformationDD(); }
                        currPayInf.PmtTpInf.LclInstrm.SetCode(localInstrument);
                        // Marks the block as new so it is added to the list after the transaction
                        // has been attached.
                        alarmActive = true;
                        #endregion
                    }
                }

                #region __DrctDbtTxInf__
                // Underscores become hyphens before the restricted-text cleaning, so "AB_12"
                // becomes "AB-12".
                if (kennungMandat.Contains("_")) { kennungMandat = kennungMandat.Replace("_", "-"); }
                kennungMandat = SepaHelper.GetValidTextForRestricted(kennungMandat, 2);
                DirectDebitTransactionInformation currDdti = new DirectDebitTransactionInformation(kennungMandat, datumMandat);
                currDdti.Amt = new AmountType();
                // The currency is fixed to EUR regardless of the caller's data.
                currDdti.Amt.Currency = "EUR";
                currDdti.Amt.InstdAmt = pBetrag;
                currDdti.Dbtr = new Debtor();
                currDdti.Dbtr.Nm = pEmpfName;
                currDdti.DbtrAcct.Id.Iban = empfIban;
                currDdti.DbtrAgt.FinInstnId.Bic = empfBic;
                currDdti.RmtInf.Ustrd = pVerwZweck;
                #endregion
                currPayInf.DrctDbtTxInf.Add(currDdti);
                // Count is still zero here for the first block because it is only added now; a
                // block found by lookup is already in the list and is not added again.
                if (this._pmtInf.Count == 0 || alarmActive)
                {
                    this._pmtInf.Add(currPayInf);
                }
                blnRetVal = true;
            }
            catch (Exception exc)
            {
                // An exception before this point leaves a newly created block out of the list, so
                // no half-built block is written later.
                ExceptionHandler.Show(exc, "fehlerhafter Parameter bei Übergabe eine SEPA-Zahlungsvorgangs", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            return (blnRetVal);
        }

        /// <summary>
        /// Veraltet!
        /// </summary>
        /// <param name="pEmpfName"></param>
        /// <param name="pVerwZweck"></param>
        /// <param name="vwZwArr"></param>
        /// <param name="empfBic"></param>
        /// <param name="empfIban"></param>
        /// <param name="pBetrag"></param>
        /// <param name="pSchluessel"></param>
        /// <param name="datumLastschrift"></param>
        /// <returns></returns>
        [Obsolete("Das dürfte nicht reichen, prüfen!", true)]
        internal bool Add(string pEmpfName, string pVerwZweck, ref string[] vwZwArr, string empfBic, string empfIban, decimal pBetrag, int pSchluessel, DateTime datumLastschrift)
        {
            // This overload is marked obsolete with its error flag set, so no call to it compiles.
            bool blnRetVal = false;
            PaymentInformationUeberw currPayInf = null;
            try
            {
                CreditTransferTransactionInformation cti = new CreditTransferTransactionInformation();
                cti.Amt = new AmountType();
                cti.Amt.Currency = "EUR";
                cti.Amt.InstdAmt = pBetrag;
                cti.Cdtr = new Creditor();
                cti.Cdtr.Nm = pEmpfName;
                cti.CdtrAcct.Id.Iban = empfIban;
                cti.CdtrAgt.FinInstnId.Bic = empfBic;
                cti.RmtInf.Ustrd = pVerwZweck;

                currPayInf.CdtTrfTxInf.Add(cti);
                currPayInf.Dbtr.Nm = kontoInhaber;
                currPayInf.DbtrAcct = new DebtorAccount();
                currPayInf.DbtrAcct.Id.Iban = iban;
                currPayInf.DbtrAgt.FinInstnId.Bic = bic;
                currPayInf.PmtInfId = pVerwZweck;
                currPayInf.ReqdExctnDt = datumLastschrift;
                blnRetVal = true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.Show(exc, "fehlerhafter Parameter bei Übergabe eine SEPA-Zahlungsvorgangs", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            return (blnRetVal);
        }
        
        internal string GetSEPAString(string fullFilename)
        {
            string retVal = string.Empty;
            // Writes the full document to fullFilename, replacing any existing file, then forces a
            // full garbage collection.
            this.WriteXml(fullFilename);
            System.GC.Collect();
            return(retVal);
        }

    }
}
