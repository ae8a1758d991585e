using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// Name of the debtor, the party named in a pain.001 payment block or in a pain.008 transaction.
    /// </summary>
    class Debtor
    {
        internal string Nm { get; set; } = string.Empty;

        /// <summary>
        /// Reads the Dbtr element with its Nm; a postal address or id inside is skipped.
        /// </summary>
        internal void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("Dbtr");
            Nm = reader.ReadElementString("Nm");
            while (reader.IsStartElement()) reader.Skip();
            reader.ReadEndElement();
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Dbtr");
            writer.WriteElementString("Nm", Nm);
            writer.WriteEndElement();
        }
    }
}
