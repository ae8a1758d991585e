using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// Name of the creditor in a pain.008 payment block (written from PaymentInformationLasts).
    /// </summary>
    class Creditor
    {
        internal string Nm { get; set; } = string.Empty;

        /// <summary>
        /// Reads the Cdtr element with its Nm; a postal address or id inside is skipped.
        /// </summary>
        internal void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("Cdtr");
            Nm = reader.ReadElementString("Nm");
            while (reader.IsStartElement()) reader.Skip();
            reader.ReadEndElement();
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Cdtr");
            writer.WriteElementString("Nm", Nm);
            writer.WriteEndElement();
        }
    }
}
