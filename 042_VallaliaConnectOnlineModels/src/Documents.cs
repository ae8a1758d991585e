using System.Collections.Generic;

namespace Vallalia.ConnectOnline.Models
{
    /// <summary>
    /// The receipts of a client's workspace: incoming and outgoing invoices and the accounting categories.
    /// Written from its caller (DocumentsManager).
    /// </summary>
    public class Documents
    {
        public Documents(int beraternummer, int mandantennummer)
        {
            Beraternummer = beraternummer;
            Mandantennummer = mandantennummer;
        }

        /// <summary>Number of the tax adviser at the data centre.</summary>
        public int Beraternummer { get; }

        /// <summary>Number of the client at the data centre.</summary>
        public int Mandantennummer { get; }

        /// <summary>Incoming invoices.</summary>
        public List<Document> Rechnungseingang { get; } = new List<Document>();

        /// <summary>Outgoing invoices.</summary>
        public List<Document> Rechnungsausgang { get; } = new List<Document>();

        /// <summary>Categories of accounting receipts.</summary>
        public List<DocumentContainer> Container { get; } = new List<DocumentContainer>();
    }
}
