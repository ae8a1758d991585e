using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// One CdtTrfTxInf of a pain.001 payment block: the amount and the creditor.
    /// </summary>
    class CreditTransferTransactionInformation
    {
        internal PaymentIdentification PmtId { get; set; } = new PaymentIdentification();
        internal Amount Amt { get; set; } = new Amount();
        internal CreditorAgent CdtrAgt { get; set; } = new CreditorAgent();
        internal Creditor Cdtr { get; set; } = new Creditor();
        internal CreditorAccount CdtrAcct { get; set; } = new CreditorAccount();
        internal RemittanceInformation RmtInf { get; set; } = new RemittanceInformation();

        /// <summary>
        /// Reads the content of a CdtTrfTxInf element; the caller reads its start and end tags.
        /// </summary>
        internal void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("PmtId");
            PmtId.EndToEndId = reader.ReadElementString("EndToEndId");
            reader.ReadEndElement();
            reader.ReadStartElement("Amt");
            Amt.InstdAmt = XmlConvert.ToDecimal(reader.ReadElementString("InstdAmt"));
            reader.ReadEndElement();
            reader.ReadStartElement("CdtrAgt");
            reader.ReadStartElement("FinInstnId");
            CdtrAgt.FinInstnId.Bic = reader.ReadElementString("BIC");
            reader.ReadEndElement();
            reader.ReadEndElement();
            Cdtr.ReadXml(reader);
            reader.ReadStartElement("CdtrAcct");
            reader.ReadStartElement("Id");
            CdtrAcct.Id.Iban = reader.ReadElementString("IBAN");
            reader.ReadEndElement();
            reader.ReadEndElement();
            if (reader.IsStartElement("RmtInf"))
            {
                reader.ReadStartElement("RmtInf");
                RmtInf.Ustrd = reader.ReadElementString("Ustrd");
                reader.ReadEndElement();
            }
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("CdtTrfTxInf");
            writer.WriteStartElement("PmtId");
            writer.WriteElementString("EndToEndId", PmtId.EndToEndId);
            writer.WriteEndElement();
            writer.WriteStartElement("Amt");
            writer.WriteStartElement("InstdAmt");
            writer.WriteAttributeString("Ccy", "EUR");
            writer.WriteString(XmlConvert.ToString(Amt.InstdAmt));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("CdtrAgt");
            writer.WriteStartElement("FinInstnId");
            writer.WriteElementString("BIC", CdtrAgt.FinInstnId.Bic);
            writer.WriteEndElement();
            writer.WriteEndElement();
            Cdtr.WriteXml(writer);
            writer.WriteStartElement("CdtrAcct");
            writer.WriteStartElement("Id");
            writer.WriteElementString("IBAN", CdtrAcct.Id.Iban);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("RmtInf");
            writer.WriteElementString("Ustrd", RmtInf.Ustrd);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
