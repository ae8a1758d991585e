using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// One DrctDbtTxInf of a pain.008 payment block: the mandate, the amount and the debtor.
    /// </summary>
    class DirectDebitTransactionInformation
    {
        internal DirectDebitTransactionInformation(string mndtId, DateTime dtOfSgntr)
        {
            MndtId = mndtId;
            DtOfSgntr = dtOfSgntr;
        }

        internal PaymentIdentification PmtId { get; set; } = new PaymentIdentification();
        internal Amount Amt { get; set; } = new Amount();
        internal string MndtId { get; set; }
        internal DateTime DtOfSgntr { get; set; }
        internal DebtorAgent DbtrAgt { get; set; } = new DebtorAgent();
        internal Debtor Dbtr { get; set; } = new Debtor();
        internal DebtorAccount DbtrAcct { get; set; } = new DebtorAccount();
        internal RemittanceInformation RmtInf { get; set; } = new RemittanceInformation();

        /// <summary>
        /// Reads the content of a DrctDbtTxInf element; the caller reads its start and end tags.
        /// </summary>
        internal void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("PmtId");
            PmtId.EndToEndId = reader.ReadElementString("EndToEndId");
            reader.ReadEndElement();
            Amt.InstdAmt = XmlConvert.ToDecimal(reader.ReadElementString("InstdAmt"));
            reader.ReadStartElement("DrctDbtTx");
            reader.ReadStartElement("MndtRltdInf");
            MndtId = reader.ReadElementString("MndtId");
            DtOfSgntr = XmlConvert.ToDateTime(reader.ReadElementString("DtOfSgntr"), "yyyy-MM-dd");
            reader.ReadEndElement();
            reader.ReadEndElement();
            reader.ReadStartElement("DbtrAgt");
            reader.ReadStartElement("FinInstnId");
            DbtrAgt.FinInstnId.Bic = reader.ReadElementString("BIC");
            reader.ReadEndElement();
            reader.ReadEndElement();
            Dbtr.ReadXml(reader);
            reader.ReadStartElement("DbtrAcct");
            reader.ReadStartElement("Id");
            DbtrAcct.Id.Iban = reader.ReadElementString("IBAN");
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
            writer.WriteStartElement("DrctDbtTxInf");
            writer.WriteStartElement("PmtId");
            writer.WriteElementString("EndToEndId", PmtId.EndToEndId);
            writer.WriteEndElement();
            writer.WriteStartElement("InstdAmt");
            writer.WriteAttributeString("Ccy", "EUR");
            writer.WriteString(XmlConvert.ToString(Amt.InstdAmt));
            writer.WriteEndElement();
            writer.WriteStartElement("DrctDbtTx");
            writer.WriteStartElement("MndtRltdInf");
            writer.WriteElementString("MndtId", MndtId);
            writer.WriteElementString("DtOfSgntr", XmlConvert.ToString(DtOfSgntr, "yyyy-MM-dd"));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("DbtrAgt");
            writer.WriteStartElement("FinInstnId");
            writer.WriteElementString("BIC", DbtrAgt.FinInstnId.Bic);
            writer.WriteEndElement();
            writer.WriteEndElement();
            Dbtr.WriteXml(writer);
            writer.WriteStartElement("DbtrAcct");
            writer.WriteStartElement("Id");
            writer.WriteElementString("IBAN", DbtrAcct.Id.Iban);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("RmtInf");
            writer.WriteElementString("Ustrd", RmtInf.Ustrd);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
