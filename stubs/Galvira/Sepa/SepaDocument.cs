// Stand-in for the Galvira.Sepa namespace of the Galvira FinTS library (not served by any registry): the ISO 20022
// SEPA payment initiation documents (pain.001 credit transfers, pain.008 direct debits) that the FinTS order
// builders of 123_GalviraFinTS send. It reads and writes the document elements those builders use.
// (The suite's own SEPA code is 038_VallaliaCommonSepa, a different library.)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Galvira.Sepa
{
    public enum SepaMessageType
    {
        Unknown = 0,
        CreditTransferPext = 1, SepaCreditTransfer = CreditTransferPext, PaymentInitiation = CreditTransferPext,
        DirectDebitPext = 2, SepaDirectDebit = DirectDebitPext, DirectDebit = DirectDebitPext
    }

    public enum SepaTriState { Unspecified, False, True }

    public class SepaIBAN
    {
        public SepaIBAN(string sIBAN) { IBAN = sIBAN; }
        public string IBAN { get; set; }
        public override string ToString() { return IBAN; }
    }

    public class SepaBIC
    {
        public SepaBIC(string sBIC) { BIC = sBIC; }
        public string BIC { get; set; }
        public override string ToString() { return BIC; }
    }

    /// <summary>The kind and version of a document, such as pain.001.001.03.</summary>
    public class SepaMessageInfo
    {
        public SepaMessageInfo(string sPainIdentifier) { PainIdentifier = sPainIdentifier; }
        public string PainIdentifier { get; }
        public string XmlNamespace { get { return "urn:iso:std:iso:20022:tech:xsd:" + PainIdentifier; } }

        public SepaMessageType MessageType
        {
            get
            {
                if (PainIdentifier.StartsWith("pain.001", StringComparison.Ordinal)) return SepaMessageType.SepaCreditTransfer;
                if (PainIdentifier.StartsWith("pain.008", StringComparison.Ordinal)) return SepaMessageType.SepaDirectDebit;
                return SepaMessageType.Unknown;
            }
        }
    }

    public abstract class SepaMessage
    {
    }

    public class SepaPaymentInitiation : SepaMessage
    {
        public string MessageId { get; set; }
        public DateTime CreationDateTime { get; set; } = DateTime.Now;
        public string InitiatingPartyName { get; set; }
        public SepaPaymentInformations PaymentInformations { get; } = new SepaPaymentInformations();

        public int NumberOfTransactions
        {
            get { int n = 0; foreach (var p in PaymentInformations) n += p.NumberOfTransactions; return n; }
        }

        public decimal ControlSum
        {
            get { decimal n = 0; foreach (var p in PaymentInformations) n += p.ControlSum; return n; }
        }
    }

    public class SepaCreditTransferPaymentInitiation : SepaPaymentInitiation { }
    public class SepaDirectDebitPaymentInitiation : SepaPaymentInitiation { }

    public class SepaPaymentInformations : List<SepaPaymentInformation> { }
    public class SepaTransactionInformations : List<SepaTransactionInformation> { }

    public abstract class SepaPaymentInformation
    {
        public string PaymentInformationId { get; set; }
        public SepaTriState BatchBooking { get; set; }
        public string LocalInstrumentCode { get; set; }
        public SepaTransactionInformations TransactionInformations { get; } = new SepaTransactionInformations();
        public int NumberOfTransactions { get { return TransactionInformations.Count; } }

        public decimal ControlSum
        {
            get { decimal n = 0; foreach (var t in TransactionInformations) n += t.InstructedAmount; return n; }
        }
    }

    public class SepaCreditTransferPaymentInformation : SepaPaymentInformation
    {
        public DateTime RequestedExecutionDate { get; set; }
        public string DebtorName { get; set; }
        public SepaIBAN DebtorAccountIBAN { get; set; }
        public SepaBIC DebtorAgentBIC { get; set; }
    }

    public class SepaDirectDebitPaymentInformation : SepaPaymentInformation
    {
        public DateTime RequestedCollectionDate { get; set; }
        public string SequenceType { get; set; }
        public string CreditorName { get; set; }
        public string CreditorSchemeId { get; set; }
        public SepaIBAN CreditorAccountIBAN { get; set; }
        public SepaBIC CreditorAgentBIC { get; set; }
    }

    public abstract class SepaTransactionInformation
    {
        public string EndToEndId { get; set; }
        public decimal InstructedAmount { get; set; }
        public string RemittanceInformation { get; set; }
    }

    public class SepaCreditTransferTransactionInformation : SepaTransactionInformation
    {
        public string CreditorName { get; set; }
        public SepaIBAN CreditorAccountIBAN { get; set; }
        public SepaBIC CreditorAgentBIC { get; set; }
    }

    public class SepaDirectDebitTransactionInformation : SepaTransactionInformation
    {
        public string MandateId { get; set; }
        public DateTime DateOfSignature { get; set; }
        public string DebtorName { get; set; }
        public SepaIBAN DebtorAccountIBAN { get; set; }
        public SepaBIC DebtorAgentBIC { get; set; }
    }

    /// <summary>A SEPA payment initiation document (pain.001 or pain.008).</summary>
    public class SepaDocument
    {
        public SepaDocument(SepaMessageInfo aMessageInfo, SepaPaymentInitiation aMessage)
        {
            MessageInfo = aMessageInfo ?? throw new ArgumentNullException("aMessageInfo");
            Message = aMessage;
        }

        public SepaMessageInfo MessageInfo { get; }
        public SepaMessage Message { get; }
        public SepaMessageType MessageType { get { return MessageInfo.MessageType; } }

        /// <summary>Reads a pain.001 or pain.008 document.</summary>
        public static SepaDocument NewDocument(TextReader aReader)
        {
            var aXml = new XmlDocument();
            aXml.Load(aReader);
            XmlElement xRoot = aXml.DocumentElement;
            string sNs = xRoot.NamespaceURI ?? "";
            int n = sNs.LastIndexOf(':');
            var aInfo = new SepaMessageInfo(n >= 0 ? sNs.Substring(n + 1) : sNs);
            bool fCT = aInfo.MessageType == SepaMessageType.SepaCreditTransfer;
            if (aInfo.MessageType == SepaMessageType.Unknown)
                throw new FormatException("Not a SEPA payment initiation document: " + sNs);

            XmlElement xMsg = _Child(xRoot, fCT ? "CstmrCdtTrfInitn" : "CstmrDrctDbtInitn");
            SepaPaymentInitiation aInit = fCT ? (SepaPaymentInitiation)new SepaCreditTransferPaymentInitiation() : new SepaDirectDebitPaymentInitiation();
            {
                aInit.MessageId = _Text(xMsg, "GrpHdr", "MsgId");
                aInit.InitiatingPartyName = _Text(xMsg, "GrpHdr", "InitgPty", "Nm");
            }
            string sCreDt = _Text(xMsg, "GrpHdr", "CreDtTm");
            if (sCreDt != null)
                aInit.CreationDateTime = DateTime.Parse(sCreDt, CultureInfo.InvariantCulture);

            foreach (XmlElement xPmt in _Children(xMsg, "PmtInf"))
            {
                SepaPaymentInformation aPmt;
                if (fCT)
                {
                    var aCT = new SepaCreditTransferPaymentInformation
                    {
                        DebtorName = _Text(xPmt, "Dbtr", "Nm"),
                        DebtorAccountIBAN = new SepaIBAN(_Text(xPmt, "DbtrAcct", "Id", "IBAN")),
                        DebtorAgentBIC = new SepaBIC(_Text(xPmt, "DbtrAgt", "FinInstnId", "BIC") ?? _Text(xPmt, "DbtrAgt", "FinInstnId", "BICFI"))
                    };
                    string sDate = _Text(xPmt, "ReqdExctnDt");
                    if (sDate != null)
                        aCT.RequestedExecutionDate = DateTime.ParseExact(sDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    aPmt = aCT;
                }
                else
                {
                    var aDD = new SepaDirectDebitPaymentInformation
                    {
                        SequenceType = _Text(xPmt, "PmtTpInf", "SeqTp"),
                        CreditorName = _Text(xPmt, "Cdtr", "Nm"),
                        CreditorAccountIBAN = new SepaIBAN(_Text(xPmt, "CdtrAcct", "Id", "IBAN")),
                        CreditorAgentBIC = new SepaBIC(_Text(xPmt, "CdtrAgt", "FinInstnId", "BIC") ?? _Text(xPmt, "CdtrAgt", "FinInstnId", "BICFI")),
                        CreditorSchemeId = _Text(xPmt, "CdtrSchmeId", "Id", "PrvtId", "Othr", "Id")
                    };
                    string sDate = _Text(xPmt, "ReqdColltnDt");
                    if (sDate != null)
                        aDD.RequestedCollectionDate = DateTime.ParseExact(sDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    aPmt = aDD;
                }
                aPmt.PaymentInformationId = _Text(xPmt, "PmtInfId");
                aPmt.LocalInstrumentCode = _Text(xPmt, "PmtTpInf", "LclInstrm", "Cd");
                string sBtch = _Text(xPmt, "BtchBookg");
                aPmt.BatchBooking = sBtch == null ? SepaTriState.Unspecified : (sBtch == "true" ? SepaTriState.True : SepaTriState.False);

                foreach (XmlElement xTx in _Children(xPmt, fCT ? "CdtTrfTxInf" : "DrctDbtTxInf"))
                {
                    SepaTransactionInformation aTx;
                    if (fCT)
                        aTx = new SepaCreditTransferTransactionInformation
                        {
                            InstructedAmount = decimal.Parse(_Text(xTx, "Amt", "InstdAmt"), CultureInfo.InvariantCulture),
                            CreditorName = _Text(xTx, "Cdtr", "Nm"),
                            CreditorAccountIBAN = new SepaIBAN(_Text(xTx, "CdtrAcct", "Id", "IBAN")),
                            CreditorAgentBIC = new SepaBIC(_Text(xTx, "CdtrAgt", "FinInstnId", "BIC") ?? _Text(xTx, "CdtrAgt", "FinInstnId", "BICFI"))
                        };
                    else
                    {
                        var aDDTx = new SepaDirectDebitTransactionInformation
                        {
                            InstructedAmount = decimal.Parse(_Text(xTx, "InstdAmt"), CultureInfo.InvariantCulture),
                            MandateId = _Text(xTx, "DrctDbtTx", "MndtRltdInf", "MndtId"),
                            DebtorName = _Text(xTx, "Dbtr", "Nm"),
                            DebtorAccountIBAN = new SepaIBAN(_Text(xTx, "DbtrAcct", "Id", "IBAN")),
                            DebtorAgentBIC = new SepaBIC(_Text(xTx, "DbtrAgt", "FinInstnId", "BIC") ?? _Text(xTx, "DbtrAgt", "FinInstnId", "BICFI"))
                        };
                        string sSig = _Text(xTx, "DrctDbtTx", "MndtRltdInf", "DtOfSgntr");
                        if (sSig != null)
                            aDDTx.DateOfSignature = DateTime.ParseExact(sSig, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        aTx = aDDTx;
                    }
                    aTx.EndToEndId = _Text(xTx, "PmtId", "EndToEndId");
                    aTx.RemittanceInformation = _Text(xTx, "RmtInf", "Ustrd");
                    aPmt.TransactionInformations.Add(aTx);
                }
                aInit.PaymentInformations.Add(aPmt);
            }
            return new SepaDocument(aInfo, aInit);
        }

        /// <summary>Writes the document as UTF-8 XML.</summary>
        public void WriteDocument(Stream aStream)
        {
            var aInit = (SepaPaymentInitiation)Message;
            bool fCT = MessageType == SepaMessageType.SepaCreditTransfer;
            var aSettings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = false };
            using (XmlWriter w = XmlWriter.Create(aStream, aSettings))
            {
                string ns = MessageInfo.XmlNamespace;
                w.WriteStartDocument();
                w.WriteStartElement("Document", ns);
                w.WriteStartElement(fCT ? "CstmrCdtTrfInitn" : "CstmrDrctDbtInitn", ns);
                w.WriteStartElement("GrpHdr", ns);
                w.WriteElementString("MsgId", ns, aInit.MessageId ?? "NOTPROVIDED");
                w.WriteElementString("CreDtTm", ns, aInit.CreationDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture));
                w.WriteElementString("NbOfTxs", ns, aInit.NumberOfTransactions.ToString(CultureInfo.InvariantCulture));
                w.WriteElementString("CtrlSum", ns, _Amt(aInit.ControlSum));
                w.WriteStartElement("InitgPty", ns);
                w.WriteElementString("Nm", ns, aInit.InitiatingPartyName ?? "");
                w.WriteEndElement();
                w.WriteEndElement();
                foreach (SepaPaymentInformation aPmt in aInit.PaymentInformations)
                {
                    w.WriteStartElement("PmtInf", ns);
                    w.WriteElementString("PmtInfId", ns, aPmt.PaymentInformationId ?? "NOTPROVIDED");
                    w.WriteElementString("PmtMtd", ns, fCT ? "TRF" : "DD");
                    if (aPmt.BatchBooking != SepaTriState.Unspecified)
                        w.WriteElementString("BtchBookg", ns, aPmt.BatchBooking == SepaTriState.True ? "true" : "false");
                    w.WriteElementString("NbOfTxs", ns, aPmt.NumberOfTransactions.ToString(CultureInfo.InvariantCulture));
                    w.WriteElementString("CtrlSum", ns, _Amt(aPmt.ControlSum));
                    w.WriteStartElement("PmtTpInf", ns);
                    w.WriteStartElement("SvcLvl", ns); w.WriteElementString("Cd", ns, "SEPA"); w.WriteEndElement();
                    if (aPmt.LocalInstrumentCode != null)
                    {
                        w.WriteStartElement("LclInstrm", ns); w.WriteElementString("Cd", ns, aPmt.LocalInstrumentCode); w.WriteEndElement();
                    }
                    var aDD = aPmt as SepaDirectDebitPaymentInformation;
                    if (aDD != null && aDD.SequenceType != null)
                        w.WriteElementString("SeqTp", ns, aDD.SequenceType);
                    w.WriteEndElement();
                    if (fCT)
                    {
                        var aCT = (SepaCreditTransferPaymentInformation)aPmt;
                        w.WriteElementString("ReqdExctnDt", ns, aCT.RequestedExecutionDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                        _Party(w, ns, "Dbtr", aCT.DebtorName, aCT.DebtorAccountIBAN, aCT.DebtorAgentBIC);
                    }
                    else
                    {
                        w.WriteElementString("ReqdColltnDt", ns, aDD.RequestedCollectionDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                        _Party(w, ns, "Cdtr", aDD.CreditorName, aDD.CreditorAccountIBAN, aDD.CreditorAgentBIC);
                    }
                    w.WriteElementString("ChrgBr", ns, "SLEV");
                    if (aDD != null && aDD.CreditorSchemeId != null)
                    {
                        w.WriteStartElement("CdtrSchmeId", ns); w.WriteStartElement("Id", ns); w.WriteStartElement("PrvtId", ns);
                        w.WriteStartElement("Othr", ns); w.WriteElementString("Id", ns, aDD.CreditorSchemeId);
                        w.WriteStartElement("SchmeNm", ns); w.WriteElementString("Prtry", ns, "SEPA"); w.WriteEndElement();
                        w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement();
                    }
                    foreach (SepaTransactionInformation aTx in aPmt.TransactionInformations)
                    {
                        w.WriteStartElement(fCT ? "CdtTrfTxInf" : "DrctDbtTxInf", ns);
                        w.WriteStartElement("PmtId", ns); w.WriteElementString("EndToEndId", ns, aTx.EndToEndId ?? "NOTPROVIDED"); w.WriteEndElement();
                        if (fCT)
                        {
                            var aCTx = (SepaCreditTransferTransactionInformation)aTx;
                            w.WriteStartElement("Amt", ns);
                            w.WriteStartElement("InstdAmt", ns); w.WriteAttributeString("Ccy", "EUR"); w.WriteString(_Amt(aTx.InstructedAmount)); w.WriteEndElement();
                            w.WriteEndElement();
                            _Party(w, ns, "Cdtr", aCTx.CreditorName, aCTx.CreditorAccountIBAN, aCTx.CreditorAgentBIC, true);
                        }
                        else
                        {
                            var aDTx = (SepaDirectDebitTransactionInformation)aTx;
                            w.WriteStartElement("InstdAmt", ns); w.WriteAttributeString("Ccy", "EUR"); w.WriteString(_Amt(aTx.InstructedAmount)); w.WriteEndElement();
                            w.WriteStartElement("DrctDbtTx", ns); w.WriteStartElement("MndtRltdInf", ns);
                            w.WriteElementString("MndtId", ns, aDTx.MandateId ?? "");
                            w.WriteElementString("DtOfSgntr", ns, aDTx.DateOfSignature.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                            w.WriteEndElement(); w.WriteEndElement();
                            _Party(w, ns, "Dbtr", aDTx.DebtorName, aDTx.DebtorAccountIBAN, aDTx.DebtorAgentBIC, true);
                        }
                        if (aTx.RemittanceInformation != null)
                        {
                            w.WriteStartElement("RmtInf", ns); w.WriteElementString("Ustrd", ns, aTx.RemittanceInformation); w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }

        private static void _Party(XmlWriter w, string ns, string sRole, string sName, SepaIBAN aIBAN, SepaBIC aBIC, bool fAgentFirst = false)
        {
            if (fAgentFirst)
                _Agent(w, ns, sRole, aBIC);
            w.WriteStartElement(sRole, ns); w.WriteElementString("Nm", ns, sName ?? ""); w.WriteEndElement();
            w.WriteStartElement(sRole + "Acct", ns); w.WriteStartElement("Id", ns);
            w.WriteElementString("IBAN", ns, aIBAN == null ? "" : aIBAN.IBAN);
            w.WriteEndElement(); w.WriteEndElement();
            if (!fAgentFirst)
                _Agent(w, ns, sRole, aBIC);
        }

        private static void _Agent(XmlWriter w, string ns, string sRole, SepaBIC aBIC)
        {
            if (aBIC == null || string.IsNullOrEmpty(aBIC.BIC))
                return;
            w.WriteStartElement(sRole + "Agt", ns); w.WriteStartElement("FinInstnId", ns);
            w.WriteElementString("BIC", ns, aBIC.BIC);
            w.WriteEndElement(); w.WriteEndElement();
        }

        private static string _Amt(decimal n) { return n.ToString("0.00", CultureInfo.InvariantCulture); }

        private static XmlElement _Child(XmlElement x, string sName)
        {
            foreach (XmlNode n in x.ChildNodes)
                if (n is XmlElement && n.LocalName == sName)
                    return (XmlElement)n;
            return null;
        }

        private static IEnumerable<XmlElement> _Children(XmlElement x, string sName)
        {
            foreach (XmlNode n in x.ChildNodes)
                if (n is XmlElement && n.LocalName == sName)
                    yield return (XmlElement)n;
        }

        private static string _Text(XmlElement x, params string[] vsPath)
        {
            foreach (string s in vsPath)
            {
                if (x == null)
                    return null;
                x = _Child(x, s);
            }
            return x == null ? null : x.InnerText;
        }
    }
}
