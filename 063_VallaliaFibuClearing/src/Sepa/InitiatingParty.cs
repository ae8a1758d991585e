/*
 * Holds the parts of SEPA payment information blocks for direct debits and credit transfers, reads
 * them from an XmlReader and writes them as PmtInf elements to an XmlWriter. Each block's ReadXml
 * starts at the first child inside PmtInf and stops at the first element after the last
 * transaction, so the caller consumes the PmtInf start and end tags. WriteXml works out the
 * transaction count and control sum from the block's current transaction list at the moment of
 * writing. The two collection classes find the first stored block whose key fields match.
 * SEPABewegung orders payment movements by ordering party, recipient, personal account and amount,
 * and the amount direction comes from the static SEPAExport.guthabenAbrechnen flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// Holds a party name and a postal address, but only the name is read from or written to XML.
    /// </summary>
    class InitiatingParty
    {
        #region Constructors

        /// <summary>
        /// Nm starts as an empty string rather than null, so WriteXml succeeds on a new instance
        /// and writes an empty Nm element.
        /// </summary>
        internal InitiatingParty()
        {
            _nm = string.Empty;
            
            _pstlAdr = new PostalAddress();

        }

        #endregion Constructors

        #region Fields

        string _nm;

        PostalAddress _pstlAdr;

        #endregion Fields

        #region Properties

        internal string Nm
        {
            get { return _nm; }
            set
            {
                _nm = value;
            }
        }

        internal PostalAddress PstlAdr
        {
            get { return _pstlAdr; }
            set { _pstlAdr = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The reader must be on an Nm element, because ReadElementString("Nm") throws XmlException
        /// on any other element. PstlAdr and Id are skipped with all their content, so PstlAdr
        /// keeps its constructed values. The two checks run in this order: an Id that comes before
        /// a PstlAdr is skipped, and the PstlAdr after it stays unread at the reader's position.
        /// </summary>
        internal void ReadXml(XmlReader reader)
        {
            _nm = reader.ReadElementString("Nm");

            if (reader.IsStartElement("PstlAdr"))
                reader.Skip();

            if (reader.IsStartElement("Id"))
            {
                reader.Skip();
            }
        }

        /// <summary>
        /// Writes only the Nm element with no wrapper around it, so the caller opens and closes the
        /// enclosing element. An empty name is written as an empty element, and only a null name
        /// throws.
        /// </summary>
        internal void WriteXml(XmlWriter writer)
        {
            if (_nm == null) throw new InvalidOperationException();
            writer.WriteElementString("Nm", _nm);
        }

        #endregion Methods

    }


    /// <summary>
    /// Keeps two address line slots and a country code. InitiatingParty does not serialize either
    /// of them.
    /// </summary>
    class PostalAddress
    {
        #region Constructors

        internal PostalAddress()
        {
            // Both slots are null until assigned. The AdrLine setter accepts an array of any
            // length, so callers cannot rely on exactly two entries.
            _adrLine = new string[2];

            _ctry = string.Empty;
        }

        #endregion Constructors

        #region Fields

        string[] _adrLine;

        string _ctry;

        #endregion Fields

        #region Properties
        internal string[] AdrLine
        {
            get { return _adrLine; }
            set { _adrLine = value; }
        }

        internal string Ctry
        {
            get { return _ctry; }
            set { _ctry = value; }
        }

        #endregion Properties

        #region Methods

        #endregion Methods
    }

    /// <summary>
    /// Keeps an end-to-end and an instruction identifier as plain strings with no length or content
    /// checks.
    /// </summary>
    class PaymentIdentification
    {
        #region Constructors

        internal PaymentIdentification()
        {
            // The end-to-end identifier starts as the literal NOTPROVIDED instead of an empty
            // string, so an unset value is still a non-empty element value.
            _endToEndId = "NOTPROVIDED";

            _instrId = string.Empty;
        }

        #endregion Constructors

        #region Fields

        string _endToEndId;

        string _instrId;

        #endregion Fields

        #region Properties

        internal string InstrId
        {
            get { return _instrId; }
            set { _instrId = value; }
        }

        internal string EndToEndId
        {
            get { return _endToEndId; }
            set { _endToEndId = value; }
        }
 
        #endregion Properties

        #region Methods

        #endregion Methods
    }

    /// <summary>
    /// A list of direct debit blocks that can be searched by the block's key fields.
    /// </summary>
    class PaymentInformationsLasts : System.Collections.Generic.List<PaymentInformationLasts>
    {
        #region Constructors

        internal PaymentInformationsLasts()
        {
            this.Clear();
        }

        #endregion Constructors

        #region Other Methods

        /// <summary>
        /// Returns the first block whose creditor name, BIC, IBAN, creditor identifier, sequence
        /// type, collection date and local instrument all match, or null if none does. A null
        /// absName, absBic, absIban or credId throws NullReferenceException. The DateTime
        /// comparison includes the time of day, so dates must be stored without a time part to
        /// match a value read back from a file.
        /// </summary>
        internal PaymentInformationLasts GetExistingPaymentInformation(string absBic, string absIban, string absName, string credId, Vallalia.Stamm.SepaSequenceTypes seqType, DateTime datumLastschrift, string localInstrument)
        {
            PaymentInformationLasts result = null;

            foreach (PaymentInformationLasts pmtLasts in this)
            {
                // The conditions are checked left to right and stop at the first mismatch.
                // string.Equals and == compare ordinally and are case-sensitive, so a BIC that
                // differs only in letter case starts a separate block. A null stored name, BIC or
                // IBAN simply fails to match.
                if (absName.Equals(pmtLasts.Cdtr.Nm)  &&
                    absBic.Equals(pmtLasts.CdtrAgt.FinInstnId.Bic) &&
                    absIban.Equals(pmtLasts.CdtrAcct.Id.Iban) &&
                    credId.Equals(pmtLasts.CdtrSchmeId.CreditorIdentifier) && 
                    seqType == pmtLasts.SeqType &&
                    datumLastschrift == pmtLasts.ReqdColltnDt &&
                    localInstrument == pmtLasts.PmtTpInf.LclInstrm.Cd
                    )
                {
                    result = pmtLasts;
                    break;
                }
            }

            return result;
        }

        #endregion Other Methods
    }

    /// <summary>
    /// One direct debit PmtInf block: creditor party, account, agent, scheme identification,
    /// collection date, sequence type and the list of debit transactions that WriteXml turns into a
    /// single element.
    /// </summary>
    class PaymentInformationLasts
    {
        #region Constructors

        /// <summary>
        /// creditorId is passed only to the scheme identification. The other top-level parts are
        /// created empty here so that ReadXml and callers can set their members without creating
        /// them first.
        /// </summary>
        internal PaymentInformationLasts(string creditorId)
        {
            _drctDbtTxInf = new DirectDebitTransactionInformations();
            _cdtr = new Creditor();
            _cdtrAcct = new CreditorAccount();
            _cdtrAgt = new CreditorAgent();
            _pmtInfId = string.Empty;

            _pmtTpInf = new PaymentTypeInformationDD();
            // The collection date starts as DateTime.MinValue. Unless it is set, WriteXml writes
            // that minimum date formatted as yyyy-MM-dd.
            _reqdColltnDt = new DateTime();
            _cdtrSchmeId = new CreditorSchemeIdentification(creditorId);

        }

        #endregion Constructors

        #region Fields

        DirectDebitTransactionInformations _drctDbtTxInf;

        /// <summary>
        /// The payment method is fixed to DD. No setter exists, and ReadPmtMtd discards the value
        /// it reads.
        /// </summary>
        private string _pmtMtd = "DD";

        string _pmtInfId;

        PaymentTypeInformationDD _pmtTpInf;

        DateTime _reqdColltnDt;

        Vallalia.Stamm.SepaSequenceTypes _seqType;

        Creditor _cdtr;

        CreditorAccount _cdtrAcct;

        CreditorAgent _cdtrAgt;

        CreditorSchemeIdentification _cdtrSchmeId;

        private string _chrgBr = "SLEV";

        #endregion Fields

        #region Properties

        /// <summary>
        /// PmtInfId is optional when reading. If the element is absent, the field keeps its value,
        /// which is an empty string on a new block.
        /// </summary>
        internal void ReadPmtInfId(XmlReader reader)
        {
            if (reader.IsStartElement("PmtInfId"))
                PmtInfId = reader.ReadElementString();
        }

        /// <summary>
        /// The PmtMtd element is required: ReadElementString("PmtMtd") throws XmlException if the
        /// current element has another name. Its text is discarded.
        /// </summary>
        internal void ReadPmtMtd(XmlReader reader)
        {
            reader.ReadElementString("PmtMtd");
        }

        /// <summary>
        /// An empty identifier still produces an empty PmtInfId element. The element is left out
        /// only when the value is null.
        /// </summary>
        internal void WritePmtInfId(XmlWriter writer)
        {
            if (PmtInfId != null) writer.WriteElementString("PmtInfId", PmtInfId);
        }

        internal void WritePmtMtd(XmlWriter writer)
        {
            writer.WriteElementString("PmtMtd", PmtMtd);
        }

        internal void WriteTxInfs(XmlWriter writer)
        {
            foreach (DirectDebitTransactionInformation debit in DrctDbtTxInf)
            {
                debit.WriteXml(writer);
            }
        }

        /// <summary>
        /// The setter cuts values to 35 characters. For example, a 40-character id keeps its first
        /// 35 characters and drops the last 5. Assigning null throws NullReferenceException at the
        /// Length check.
        /// </summary>
        internal string PmtInfId
        {
            get { return _pmtInfId; }
            set
            {
                _pmtInfId = value;
                if (_pmtInfId.Length > 35) _pmtInfId = _pmtInfId.Substring(0, 35);
            }
        }

        internal string PmtMtd
        {
            get { return _pmtMtd; }
        }

        internal PaymentTypeInformationDD PmtTpInf
        {
            get { return _pmtTpInf; }
            set { _pmtTpInf = value; }
        }

        internal DateTime ReqdColltnDt
        {
            get { return _reqdColltnDt; }
            set { _reqdColltnDt = value; }
        }

        internal Vallalia.Stamm.SepaSequenceTypes SeqType
        {
            get { return _seqType; }
            set { _seqType = value; }
        }

        internal Creditor Cdtr
        {
            get { return _cdtr; }
            set { _cdtr = value; }
        }

        internal CreditorAccount CdtrAcct
        {
            get { return _cdtrAcct; }
            set { _cdtrAcct = value; }
        }

        internal CreditorAgent CdtrAgt
        {
            get { return _cdtrAgt; }
            set { _cdtrAgt = value; }
        }

        internal CreditorSchemeIdentification CdtrSchmeId
        {
            get { return _cdtrSchmeId; }
            set { _cdtrSchmeId = value; }
        }

        internal string ChrgBr
        {
            get { return _chrgBr; }
        }

        internal DirectDebitTransactionInformations DrctDbtTxInf
        {
            get { return _drctDbtTxInf; }
            set { _drctDbtTxInf = value; }
        }

        /// <summary>
        /// Counts by walking the transaction list, so the result always equals the list's size at
        /// the time of the call. An empty list gives 0.
        /// </summary>
        internal int NumberOfTransactions
        {
            get
            {
                int numberOfTransactions = 0;

                foreach (DirectDebitTransactionInformation debit in DrctDbtTxInf)
                {
                    numberOfTransactions++;
                }
                return numberOfTransactions;
            }
        }

        /// <summary>
        /// Adds up InstdAmt over all transactions. For example, 10.50 and 4.25 give 14.75, and an
        /// empty list gives 0. The sum is recomputed on every read and is never stored.
        /// </summary>
        internal decimal ControlSum
        {
            get
            {
                decimal controlSum = new decimal();

                foreach (DirectDebitTransactionInformation debit in DrctDbtTxInf)
                {
                    controlSum += debit.Amt.InstdAmt;
                }

                return controlSum;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Expects the elements in the order written below it: PmtInfId, PmtMtd, PmtTpInf, date,
        /// party, account, agent, ChrgBr, then transactions. ReadStartElement throws XmlException
        /// on any other order. Inside PmtTpInf, SvcLvl is read, then LclInstrm and SeqTp if
        /// present.
        /// </summary>
        internal void ReadXml(XmlReader reader)
        {
            ReadPmtInfId(reader);

            ReadPmtMtd(reader);

            // NbOfTxs and CtrlSum are optional and their values are discarded, because WriteXml
            // computes both again from the transactions it has read.
            if (reader.IsStartElement("NbOfTxs")) reader.ReadElementString("NbOfTxs");
            if (reader.IsStartElement("CtrlSum")) reader.ReadElementString("CtrlSum");

            // The SvcLvl code is read and dropped, since WriteXml always writes SEPA. LclInstrm
            // and SeqTp are optional, so a missing LclInstrm leaves the code at its default of
            // CORE.
            reader.ReadStartElement("PmtTpInf");
            reader.ReadStartElement("SvcLvl");
            reader.ReadElementString("Cd");
            reader.ReadEndElement();
            if (reader.IsStartElement("LclInstrm"))
            {
                reader.ReadStartElement("LclInstrm");
                // SetCode stores the text exactly as read, without checking it against any list of
                // codes.
                PmtTpInf.LclInstrm.SetCode(reader.ReadElementString("Cd"));
                reader.ReadEndElement();
            }
            // The parsed value goes to the block's SeqType, not to PmtTpInf.SeqTp, matching what
            // WriteXml writes. Enum.Parse is case-sensitive and throws ArgumentException for a
            // name that is not a member of the enum.
            if (reader.IsStartElement("SeqTp"))
                SeqType = (Vallalia.Stamm.SepaSequenceTypes)Enum.Parse(typeof(Vallalia.Stamm.SepaSequenceTypes), reader.ReadElementString("SeqTp"));
            // Closes PmtTpInf. Any other child left inside it at this point makes ReadEndElement
            // throw XmlException.
            reader.ReadEndElement();

            // The exact format yyyy-MM-dd yields a DateTime at midnight, which keeps the value
            // comparable with dates stored without a time part in GetExistingPaymentInformation.
            ReqdColltnDt = XmlConvert.ToDateTime(reader.ReadElementString("ReqdColltnDt"), "yyyy-MM-dd");

            Cdtr.ReadXml(reader);

            // The account and agent are read from the CdtrAcct and CdtrAgt elements, as WriteXml
            // writes them.
            reader.ReadStartElement("CdtrAcct");
            reader.ReadStartElement("Id");
            CdtrAcct.Id.Iban = reader.ReadElementString("IBAN");
            reader.ReadEndElement();
            reader.ReadEndElement();

            reader.ReadStartElement("CdtrAgt");
            reader.ReadStartElement("FinInstnId");
            CdtrAgt.FinInstnId.Bic = reader.ReadElementString("BIC");
            reader.ReadEndElement();
            reader.ReadEndElement();

            // The charge bearer element is required and its text is discarded. ChrgBr is a fixed
            // field that is not set from the file.
            reader.ReadElementString("ChrgBr");

            // Reads consecutive DrctDbtTxInf siblings. Each pass consumes the start tag, lets the
            // transaction read the children, then consumes the end tag. The loop ends at the first
            // element with another name or at the PmtInf end tag, and leaves the reader there.
            while (reader.IsStartElement("DrctDbtTxInf"))
            {
                reader.ReadStartElement("DrctDbtTxInf");
                // The transaction is created with an empty string and the current time before its
                // ReadXml consumes the element's children.
                DirectDebitTransactionInformation drctDbtTxInf = new DirectDebitTransactionInformation(string.Empty, DateTime.Now);
                drctDbtTxInf.ReadXml(reader);
                DrctDbtTxInf.Add(drctDbtTxInf);

                reader.ReadEndElement();
            }
        }

        internal void WriteXml(XmlWriter writer)
        {
            // Checks all preconditions before anything is written, so a failing block leaves no
            // partial PmtInf element in the output. The creditor name may be empty but not null,
            // while the IBAN and BIC must be non-empty.
            if (Cdtr.Nm == null || string.IsNullOrEmpty(CdtrAcct.Id.Iban) || string.IsNullOrEmpty(CdtrAgt.FinInstnId.Bic)) throw new InvalidOperationException();

            writer.WriteStartElement("PmtInf");

            WritePmtInfId(writer);

            WritePmtMtd(writer);

            // Both values are derived here from the current list. XmlConvert writes the decimal
            // with a dot separator no matter what the current culture is.
            writer.WriteElementString("NbOfTxs", XmlConvert.ToString(NumberOfTransactions));

            writer.WriteElementString("CtrlSum", XmlConvert.ToString(ControlSum));

            // The SvcLvl code is always the literal SEPA, taken neither from PmtTpInf.SvcLvl nor
            // from any file that was read.
            writer.WriteStartElement("PmtTpInf");
            writer.WriteStartElement("SvcLvl");
            writer.WriteElementString("Cd", "SEPA");
            writer.WriteEndElement();
            writer.WriteStartElement("LclInstrm");
            writer.WriteElementString("Cd", PmtTpInf.LclInstrm.Cd);
            writer.WriteEndElement();

            // SeqTp comes from the block's SeqType property and not from PmtTpInf.SeqTp, so
            // setting only PmtTpInf.SeqTp does not change the output.
            writer.WriteElementString("SeqTp", SeqType.ToString());

            writer.WriteEndElement();

            // Only the date part is written, so any time of day in ReqdColltnDt is lost in the
            // XML.
            writer.WriteElementString("ReqdColltnDt", XmlConvert.ToString(ReqdColltnDt, "yyyy-MM-dd"));

            Cdtr.WriteXml(writer);

            writer.WriteStartElement("CdtrAcct");
            writer.WriteStartElement("Id");
            writer.WriteElementString("IBAN", CdtrAcct.Id.Iban);
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("CdtrAgt");
            writer.WriteStartElement("FinInstnId");
            writer.WriteElementString("BIC", CdtrAgt.FinInstnId.Bic);
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Writes the literal SLEV, which is the same value the read-only ChrgBr field holds.
            writer.WriteElementString("ChrgBr", "SLEV");

            // The scheme identification is written after ChrgBr and before the transactions.
            CdtrSchmeId.WriteXml(writer);

            WriteTxInfs(writer);

            // Closes the PmtInf element opened at the start of this method.
            writer.WriteEndElement();
        }

        #endregion Methods

    }

    /// <summary>
    /// A list of credit transfer blocks that can be searched by the debtor's name, BIC and IBAN.
    /// </summary>
    class PaymentInformationsUeberw : System.Collections.Generic.List<PaymentInformationUeberw>
    {
        #region Constructors

        internal PaymentInformationsUeberw()
        {
            this.Clear();
        }

        #endregion Constructors

        #region Other Methods

        /// <summary>
        /// Returns the first block whose debtor name, BIC and IBAN all equal the arguments using
        /// ordinal, case-sensitive comparison, or null if none does. A null absName, absBic or
        /// absIban throws NullReferenceException as soon as the list is not empty.
        /// </summary>
        internal PaymentInformationUeberw GetExistingPaymentInformation(string absBic, string absIban, string absName)
        {
            PaymentInformationUeberw result = null;

            foreach (PaymentInformationUeberw pmtUeb in this)
            {
                if (absName.Equals(pmtUeb.Dbtr.Nm) &&
                    absBic.Equals(pmtUeb.DbtrAgt.FinInstnId.Bic) &&
                    absIban.Equals(pmtUeb.DbtrAcct.Id.Iban))
                {
                    result = pmtUeb;
                    break;
                }
            }

            return result;
        }

        #endregion Other Methods
    }

    /// <summary>
    /// One credit transfer PmtInf block: debtor party, account, agent, execution date and the list
    /// of credit transfer transactions. Its ReadXml reads the elements in the same order its
    /// WriteXml writes them.
    /// </summary>
    class PaymentInformationUeberw
    {
        #region Constructors

        internal PaymentInformationUeberw()
        {
            _cdtTrfTxInf = new CreditTransferTransactionInformations();
            _dbtr = new Debtor();
            _dbtrAcct = new DebtorAccount();
            _dbtrAgt = new DebtorAgent();
            _pmtInfId = string.Empty;

            _pmtTpInf = new PaymentTypeInformation();
            // The execution date starts as DateTime.MinValue until a caller or ReadXml sets it.
            _reqdExctnDt = new DateTime();
        }

        #endregion Constructors

        #region Fields

        CreditTransferTransactionInformations _cdtTrfTxInf;

        /// <summary>
        /// The payment method is fixed to TRF and can only be read.
        /// </summary>
        private string _pmtMtd = "TRF";

        string _pmtInfId;

        PaymentTypeInformation _pmtTpInf;

        DateTime _reqdExctnDt;

        Debtor _dbtr;

        DebtorAccount _dbtrAcct;

        DebtorAgent _dbtrAgt;

        private string _chrgBr = "SLEV";

        #endregion Fields

        #region Properties

        internal void ReadPmtInfId(XmlReader reader)
        {
            if (reader.IsStartElement("PmtInfId"))
                PmtInfId = reader.ReadElementString();
        }

        internal void ReadPmtMtd(XmlReader reader)
        {
            reader.ReadElementString("PmtMtd");
        }

        internal void WritePmtInfId(XmlWriter writer)
        {
            if (PmtInfId != null) writer.WriteElementString("PmtInfId", PmtInfId);
        }

        internal void WritePmtMtd(XmlWriter writer)
        {
            writer.WriteElementString("PmtMtd", PmtMtd);
        }

        internal void WriteTxInfs(XmlWriter writer)
        {
            foreach (CreditTransferTransactionInformation credit in CdtTrfTxInf)
            {
                credit.WriteXml(writer);
            }
        }

        /// <summary>
        /// Cuts values to 35 characters, in the same way as the direct debit block. A null value
        /// throws NullReferenceException.
        /// </summary>
        internal string PmtInfId
        {
            get { return _pmtInfId; }
            set
            {
                _pmtInfId = value;
                if (_pmtInfId.Length > 35) _pmtInfId = _pmtInfId.Substring(0, 35);
            }
        }

        internal string PmtMtd
        {
            get { return _pmtMtd; }
        }

        internal PaymentTypeInformation PmtTpInf
        {
            get { return _pmtTpInf; }
            set { _pmtTpInf = value; }
        }

        internal DateTime ReqdExctnDt
        {
            get { return _reqdExctnDt; }
            set { _reqdExctnDt = value; }
        }

        internal Debtor Dbtr
        {
            get { return _dbtr; }
            set { _dbtr = value; }
        }

        internal DebtorAccount DbtrAcct
        {
            get { return _dbtrAcct; }
            set { _dbtrAcct = value; }
        }

        internal DebtorAgent DbtrAgt
        {
            get { return _dbtrAgt; }
            set { _dbtrAgt = value; }
        }

        internal string ChrgBr
        {
            get { return _chrgBr; }
        }

        internal CreditTransferTransactionInformations CdtTrfTxInf
        {
            get { return _cdtTrfTxInf; }
            set { _cdtTrfTxInf = value; }
        }

        internal int NumberOfTransactions
        {
            get
            {
                int numberOfTransactions =  0;

                foreach (CreditTransferTransactionInformation credit in CdtTrfTxInf)
                {
                    numberOfTransactions++;
                }
                return numberOfTransactions;
            }
        }

        /// <summary>
        /// Adds up InstdAmt over all credit transfers. For example, 100 and 0.99 give 100.99, and
        /// an empty list gives 0.
        /// </summary>
        internal decimal ControlSum
        {
            get
            {
                decimal controlSum = new decimal();

                foreach (CreditTransferTransactionInformation credit in CdtTrfTxInf)
                {
                    controlSum += credit.Amt.InstdAmt;
                }

                return controlSum;
            }
        }


        #endregion Properties

        #region Methods

        internal void ReadXml(XmlReader reader)
        {
            ReadPmtInfId(reader);

            ReadPmtMtd(reader);

            // The stored count and sum are skipped, because WriteXml derives both from the
            // transaction list.
            if (reader.IsStartElement("NbOfTxs")) reader.ReadElementString("NbOfTxs");
            if (reader.IsStartElement("CtrlSum")) reader.ReadElementString("CtrlSum");

            // A transfer's PmtTpInf holds only SvcLvl. A LclInstrm or SeqTp inside it would make
            // the second ReadEndElement throw XmlException.
            reader.ReadStartElement("PmtTpInf");
            reader.ReadStartElement("SvcLvl");
            reader.ReadElementString("Cd");
            reader.ReadEndElement();
            reader.ReadEndElement();

            // Parsed with the exact pattern yyyy-MM-dd, so a value that includes a time part
            // throws FormatException.
            ReqdExctnDt = XmlConvert.ToDateTime(reader.ReadElementString("ReqdExctnDt"), "yyyy-MM-dd");
                            
            Dbtr.ReadXml(reader);

            reader.ReadStartElement("DbtrAcct");
            reader.ReadStartElement("Id");
            DbtrAcct.Id.Iban = reader.ReadElementString("IBAN");
            reader.ReadEndElement();
            reader.ReadEndElement();
            
            reader.ReadStartElement("DbtrAgt");
            reader.ReadStartElement("FinInstnId");
            DbtrAgt.FinInstnId.Bic = reader.ReadElementString("BIC");
            reader.ReadEndElement();
            reader.ReadEndElement();

            reader.ReadElementString("ChrgBr");

            // Reads consecutive CdtTrfTxInf siblings, each wrapped in its own start and end tag,
            // and stops at the first element with another name or at the PmtInf end tag.
            while (reader.IsStartElement("CdtTrfTxInf"))
            {
                reader.ReadStartElement("CdtTrfTxInf");
                CreditTransferTransactionInformation cdtTrfTxInf = new CreditTransferTransactionInformation();
                cdtTrfTxInf.ReadXml(reader);
                CdtTrfTxInf.Add(cdtTrfTxInf);
                reader.ReadEndElement();
            }
        }

        internal void WriteXml(XmlWriter writer)
        {
            // Checks the debtor name for null and the IBAN and BIC for empty values before any
            // output is written.
            if (Dbtr.Nm == null || string.IsNullOrEmpty(DbtrAcct.Id.Iban) || string.IsNullOrEmpty(DbtrAgt.FinInstnId.Bic)) throw new InvalidOperationException();

            writer.WriteStartElement("PmtInf");

            WritePmtInfId(writer);

            WritePmtMtd(writer);

            writer.WriteElementString("NbOfTxs", XmlConvert.ToString(NumberOfTransactions));

            writer.WriteElementString("CtrlSum", XmlConvert.ToString(ControlSum));

            // Writes a PmtTpInf with only the literal SEPA service level code, which is the shape
            // ReadXml expects.
            writer.WriteStartElement("PmtTpInf");
            writer.WriteStartElement("SvcLvl");
            writer.WriteElementString("Cd", "SEPA");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteElementString("ReqdExctnDt", XmlConvert.ToString(ReqdExctnDt, "yyyy-MM-dd"));


            Dbtr.WriteXml(writer);

            writer.WriteStartElement("DbtrAcct");
            writer.WriteStartElement("Id");
            writer.WriteElementString("IBAN", DbtrAcct.Id.Iban);
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("DbtrAgt");
            writer.WriteStartElement("FinInstnId");
            writer.WriteElementString("BIC", DbtrAgt.FinInstnId.Bic);
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Writes the same literal that the ChrgBr field holds. Transactions come right after
            // it, because this block has no scheme identification.
            writer.WriteElementString("ChrgBr", "SLEV");

            WriteTxInfs(writer);

            writer.WriteEndElement();
        }

        #endregion Methods
    }

    /// <summary>
    /// Base payment type holding only a service level, which is created once per instance and
    /// cannot be replaced.
    /// </summary>
    class PaymentTypeInformation
    {

        internal SvcLvl SvcLvl
        {
            get { return _svcLvl; }
        }

        #region Fields

        private SvcLvl _svcLvl = new SvcLvl();

        #endregion Fields

    }

    /// <summary>
    /// Service level with a public, mutable Cd field that defaults to SEPA. ToString returns that
    /// field.
    /// </summary>
    class SvcLvl
    {
        internal string Cd = "SEPA";

        #region Methods

        public override string ToString()
        {
            return Cd;
        }

        #endregion Methods
    }

    /// <summary>
    /// Direct debit payment type that adds a sequence type and a local instrument to the base
    /// service level.
    /// </summary>
    class PaymentTypeInformationDD : PaymentTypeInformation
    {

        #region Fields

        /// <summary>
        /// Defaults to OOFF (one-off) until it is set.
        /// </summary>
        Vallalia.Stamm.SepaSequenceTypes seqTp = Vallalia.Stamm.SepaSequenceTypes.OOFF;

        #endregion Fields

        #region Properties

        internal Vallalia.Stamm.SepaSequenceTypes SeqTp
        {
            get { return seqTp; }
            set { seqTp = value; }
        }

        /// <summary>
        /// Returns the enum member's name, for example OOFF for the default value.
        /// </summary>
        internal string GetSeqTpString()
        {
            return seqTp.ToString();
        }

        LclInstrm _lclInstrm = new LclInstrm();

        internal LclInstrm LclInstrm
        {
            get { return _lclInstrm; }
        }


        #endregion Properties

    }

    /// <summary>
    /// Local instrument code that defaults to CORE. SetCode and the public field both replace it
    /// without any check.
    /// </summary>
    class LclInstrm
    {
        internal void SetCode(string code)
        {
            this.Cd = code;
        }

        internal string Cd = "CORE";

        public override string ToString()
        {
            return Cd;
        }
    }

    /// <summary>
    /// Holds unstructured and structured remittance text. Ustrd defaults to NOTPROVIDED and Strd to
    /// null.
    /// </summary>
    class RemittanceInformation
    {
        #region Ctor

        #region Constructors
        internal RemittanceInformation()
        {
            // Bsp. <Ustrd>Bezahlung lt. Vertrag</Ustrd>
        }
        #endregion Constructors
        #endregion Ctor

        #region Fields

        string _strd;

        #endregion Fields

        #region Properties

        internal string Ustrd
        {
            get { return _ustrd; }
            set { _ustrd = value; }
        }


        string _ustrd = "NOTPROVIDED";

        internal string Strd
        {
            get { return _strd; }
            set { _strd = value; }
        }
        #endregion Properties

        #region Methods

        #endregion Methods
    }

    /// <summary>
    /// A single payment movement with ordering party, recipient, amounts and booking data.
    /// Instances sort through CompareTo.
    /// </summary>
    public class SEPABewegung : ISEPABewegung, IComparable, Vallalia.Fibu.Clearing.DTAUS.IDTAUSBewegung
    {
        #region Constructors

        #region Constructors

        /// <summary>
        /// Leaves every field at its default. The strings in this class start as null, except
        /// belegnummer, verwendungszweck, kundennummer and oposBuchungsText, which start as empty
        /// strings.
        /// </summary>
        public SEPABewegung()
        {
        }

        /// <summary>
        /// Marked Obsolete with error set to true, so any code that calls this overload does not
        /// compile. It chains to the full constructor with an empty customer number, an empty
        /// manual purpose and 0 for erfassungszeitraum.
        /// </summary>
        [Obsolete("Nicht mehr verwenden, Überladung mit Kundennummer und ManuellerVerwendungszweck verwenden!", true)]
        public SEPABewegung(string agBic, string agIban, string agName, DateTime belDatum, string belNummer, decimal betragBeleg, string empfBic,
            string empfIban, string empfName, long pkBeleg, decimal skontoBeleg, int skontoSteuerschl, string vwZweck, decimal zahlungBeleg)
            : this(agBic, agIban, agName, belDatum, belNummer, betragBeleg, empfBic, empfIban, empfName, pkBeleg, skontoBeleg, skontoSteuerschl, vwZweck, zahlungBeleg, string.Empty, string.Empty, 0)            
        {
        }

        /// <summary>
        /// Copies each argument into its field. Account numbers, bank codes, the mandate reference,
        /// the signature date, the sequence type, the key, the tax key, the cost centres and the
        /// purpose array stay at their defaults until set through properties.
        /// </summary>
        public SEPABewegung(string agBic, string agIban, string agName, DateTime belDatum, string belNummer, decimal betragBeleg, string empfBic,
            string empfIban, string empfName, long pkBeleg, decimal skontoBeleg, int skontoSteuerschl, string vwZweck, decimal zahlungBeleg, string kundenNr, string manuellerVZ, int erfassungszeitraum)
        {
            this.auftraggeberBIC = agBic;
            this.auftraggeberIBAN = agIban;
            this.auftraggeberName = agName;
            belegdatum = belDatum;
            belegnummer = belNummer;
            betrag = betragBeleg;
            this.empfaengerBic = empfBic;
            this.empfaengerIban = empfIban;
            this.empfaengerName = empfName;
            personenKonto = pkBeleg;
            skontoBetrag = skontoBeleg;
            skontoStS = skontoSteuerschl;
            verwendungszweck = vwZweck;
            zahlBetrag = zahlungBeleg;
            this.kundennummer = kundenNr;
            this.manuellerVerwendungsZweck = manuellerVZ;
            this.erfassungszeitraum = erfassungszeitraum;
        }

        #endregion Constructors
        #endregion Constructors

        #region Felder
        /// <summary>
        /// A public, writable flag that starts false. No method in this class reads or sets it.
        /// </summary>
        public bool Uebernommen = false;
        internal int position;
        VerarbeitungsErgebnis ergebnis;
        int steuerschl;
        decimal betrag;
        KennzeichenZahlung schluessel;
        string auftraggeberBIC;
        string auftraggeberIBAN;
        long auftraggeberKto;
        long auftraggeberBlz;
        string auftraggeberName;
        string empfaengerBic;
        string empfaengerIban;
        string mandantsReferenz;
        DateTime datumSignatur;
        Vallalia.Stamm.SepaSequenceTypes seqType;
        long empfaengerKto;
        long empfaengerBlz;
        string empfaengerName;
        long personenKonto;
        decimal zahlBetrag;
        decimal skontoBetrag;
        int skontoStS;
        UInt32 kostenstelle;
        UInt32 kostentraeger;
        string[] vwZwArr;
        DateTime belegdatum;
        DateTime datumLastOderGutschrift;
        UInt32 kennz13b;

        public string oposBuchungsText = string.Empty;
        string verwendungszweck = string.Empty;
        string belegnummer = string.Empty;
        string kundennummer = string.Empty;
        string manuellerVerwendungsZweck;
        int erfassungszeitraum;

        #endregion Felder

        #region Eigenschaften

        public virtual VerarbeitungsErgebnis Ergebnis
        {
            get { return ergebnis; }
            set { ergebnis = value; }
        }
        public virtual string Verwendungszweck
        {
            get { return verwendungszweck; }
            set { verwendungszweck = value; }
        }
        public virtual int Steuerschl
        {
            get { return steuerschl; }
            set { steuerschl = value; }
        }
        public virtual decimal Betrag
        {
            get { return betrag; }
            set { betrag = value; }
        }
        public virtual KennzeichenZahlung Schluessel
        {
            get { return schluessel; }
            set { schluessel = value; }
        }
        public virtual string AuftraggeberBIC
        {
            get { return auftraggeberBIC; }
            set { auftraggeberBIC = value; }
        }
        public virtual string AuftraggeberIBAN
        {
            get { return auftraggeberIBAN; }
            set { auftraggeberIBAN = value; }
        }
        public virtual long AuftraggeberKto
        {
            get { return auftraggeberKto; }
            set { auftraggeberKto = value; }
        }
        public virtual long AuftraggeberBlz
        {
            get { return auftraggeberBlz; }
            set { auftraggeberBlz = value; }
        }
        public virtual string AuftraggeberName
        {
            get { return auftraggeberName; }
            set { auftraggeberName = value; }
        }

        public virtual string EmpfaengerBIC
        {
            get { return empfaengerBic; }
            set { empfaengerBic = value; }
        }
        public virtual string EmpfaengerIBAN
        {
            get { return empfaengerIban; }
            set { empfaengerIban = value; }
        }

        public virtual string MandantsReferenz
        {
            get { return mandantsReferenz; }
            set { mandantsReferenz = value; }
        }

        public virtual DateTime DatumSignatur
        {
            get { return datumSignatur; }
            set { datumSignatur = value; }
        }

        public virtual Vallalia.Stamm.SepaSequenceTypes SeqType
        {
            get { return this.seqType; }
            set { this.seqType = value; }
        }

        public virtual long EmpfaengerKto
        {
            get { return empfaengerKto; }
            set { empfaengerKto = value; }
        }
        public virtual long EmpfaengerBlz
        {
            get { return empfaengerBlz; }
            set { empfaengerBlz = value; }
        }
        public virtual string EmpfaengerName
        {
            get { return empfaengerName; }
            set { empfaengerName = value; }
        }
        public virtual long PersonenKonto
        {
            get { return personenKonto; }
            set { personenKonto = value; }
        }
        public virtual decimal Zahlbetrag
        {
            get { return zahlBetrag; }
            set { zahlBetrag = value; }
        }
        public virtual decimal Skontobetrag
        {
            get { return skontoBetrag; }
            set { skontoBetrag = value; }
        }
        public virtual int SkontoStS
        {
            get { return skontoStS; }
            set { skontoStS = value; }
        }
        public virtual UInt32 Kostenstelle
        {
            get { return kostenstelle; }
            set { kostenstelle = value; }
        }
        public virtual UInt32 Kostentraeger
        {
            get { return kostentraeger; }
            set { kostentraeger = value; }
        }

        public virtual string[] VwZwArr
        {
            get { return vwZwArr; }
            set { vwZwArr = value; }
        }

        public virtual string BelegNummer
        {
            get { return belegnummer; }
            set { belegnummer = value; }
        }

        public virtual DateTime BelegDatum
        {
            get { return belegdatum; }
            set { belegdatum = value; }
        }

        public virtual DateTime DatumLastOderGutschrift
        {
            get { return datumLastOderGutschrift; }
            set { datumLastOderGutschrift = value; }
        }

        public virtual UInt32 Kennz13b
        {
            get { return kennz13b; }
            set { kennz13b = value; }
        }

        #endregion Eigenschaften

        #region Methoden

        /// <summary>
        /// Orders by ordering party BIC, then IBAN, then recipient BIC and IBAN with null sorting
        /// first, then PersonenKonto ascending, then by amount. The string steps use the current
        /// culture's CompareTo. A null AuftraggeberBIC or AuftraggeberIBAN on this instance throws
        /// NullReferenceException.
        /// </summary>
        public int CompareTo(object wert)
        {
            // An argument of any other type throws InvalidCastException. A null argument passes
            // the cast and is handled below.
            SEPABewegung bew = (SEPABewegung)wert;
            int Kreuz;

            if (bew != null)
            {
                if (!AuftraggeberBIC.Equals(bew.AuftraggeberBIC))
                {
                    Kreuz = AuftraggeberBIC.CompareTo(bew.AuftraggeberBIC);
                }
                else if (!AuftraggeberIBAN.Equals(bew.AuftraggeberIBAN))
                {
                    Kreuz = AuftraggeberIBAN.CompareTo(bew.AuftraggeberIBAN);
                }
                else if (EmpfaengerBIC == null && bew.EmpfaengerBIC != null)
                {
                    Kreuz = -1;
                }
                else if (EmpfaengerBIC != null && bew.EmpfaengerBIC == null)
                {
                    Kreuz = 1;
                }
                else if (EmpfaengerBIC != null && bew.EmpfaengerBIC != null && !EmpfaengerBIC.Equals(bew.EmpfaengerBIC))
                {
                    Kreuz = EmpfaengerBIC.CompareTo(bew.EmpfaengerBIC);
                }
                else if (EmpfaengerIBAN == null && bew.EmpfaengerIBAN != null)
                {
                    Kreuz = -1;
                }
                else if (EmpfaengerIBAN != null && bew.EmpfaengerIBAN == null)
                {
                    Kreuz = 1;
                }
                else if (EmpfaengerIBAN != null && bew.EmpfaengerIBAN != null && !EmpfaengerIBAN.Equals(bew.EmpfaengerIBAN))
                {
                    Kreuz = EmpfaengerIBAN.CompareTo(bew.EmpfaengerIBAN);
                }
                else if (PersonenKonto < bew.PersonenKonto)
                {
                    Kreuz = -1;
                }
                else if (PersonenKonto > bew.PersonenKonto)
                {
                    Kreuz = 1;
                }
                else
                {
                    // The amount direction depends on the static flag at the moment of each
                    // comparison. For example, with equal keys and Zahlbetrag 50 against 100, true
                    // gives -1, so 50 comes first, while false gives 1, so 100 comes first.
                    if (SEPAExport.guthabenAbrechnen)
                    {
                        if (Zahlbetrag > bew.Zahlbetrag)
                            Kreuz = 1;
                        else if (Zahlbetrag < bew.Zahlbetrag)
                            Kreuz = -1;
                        else if (Betrag > bew.Betrag)
                            Kreuz = 1;
                        else if (Betrag < bew.Betrag)
                            Kreuz = -1;
                        else
                            Kreuz = 0;
                    }
                    else
                    {
                        // Sorts in descending order: the larger Zahlbetrag, and on a tie the
                        // larger Betrag, comes first. Equal amounts give 0.
                        if (Zahlbetrag < bew.Zahlbetrag)
                            Kreuz = 1;
                        else if (Zahlbetrag > bew.Zahlbetrag)
                            Kreuz = -1;
                        else if (Betrag < bew.Betrag)
                            Kreuz = 1;
                        else if (Betrag > bew.Betrag)
                            Kreuz = -1;
                        else
                            Kreuz = 0;// Betrag = Zahlungsbetrag
                    }
                }
            }
            else
            {
                // A null argument compares as smaller, so this instance sorts after it.
                Kreuz = 1;
            }
            return Kreuz;
        }
        #endregion Methoden

        #region ISEPABewegung Members


        /// <summary>
        /// The customer number starts as an empty string, and the full constructor sets it from
        /// kundenNr.
        /// </summary>
        public virtual string Kundennummer
        {
            get { return kundennummer; }
            set { kundennummer = value; }
        }

        public virtual string ManuellerVerwendungszweck
        {
            get { return manuellerVerwendungsZweck; }
            set { manuellerVerwendungsZweck = value; }
        }

        public virtual int Erfassungszeitraum
        {
            get
            {
                return erfassungszeitraum;
            }
            set
            {
                erfassungszeitraum = value;
            }
        }

        #endregion
    }
}
