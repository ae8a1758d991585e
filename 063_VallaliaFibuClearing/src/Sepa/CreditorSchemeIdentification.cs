using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// The creditor identifier (CI) of a direct debit block, written as a private SEPA id.
    /// </summary>
    class CreditorSchemeIdentification
    {
        internal CreditorSchemeIdentification(string creditorIdentifier)
        {
            CreditorIdentifier = creditorIdentifier;
        }

        internal string CreditorIdentifier { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("CdtrSchmeId");
            writer.WriteStartElement("Id");
            writer.WriteStartElement("PrvtId");
            writer.WriteStartElement("Othr");
            writer.WriteElementString("Id", CreditorIdentifier);
            writer.WriteStartElement("SchmeNm");
            writer.WriteElementString("Prtry", "SEPA");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
