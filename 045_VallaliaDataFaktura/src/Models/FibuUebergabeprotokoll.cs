using System;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// The log of one transfer of invoices to the bookkeeping: the stored log document. Written from its callers
    /// (FibuProtokolleDialog).
    /// </summary>
    [Serializable]
    public class FibuUebergabeprotokoll
    {
        /// <summary>The id of the log document (read with LoadDokumentContent).</summary>
        public long ProtokollId { get; set; }

        public string ProtokollDateiname { get; set; }

        /// <summary>When the transfer was made (the dialog lists the newest first).</summary>
        public DateTime Datum { get; set; }

        /// <summary>Where the log was saved locally for display.</summary>
        public string Protokollpfad { get; set; }
    }
}
