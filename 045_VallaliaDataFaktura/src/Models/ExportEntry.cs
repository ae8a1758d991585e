using System;
using Vallalia.Web;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// One entry of the export log of the invoices: when, through which interface, and the stored log document.
    /// Written from its callers (ExportProtokolleDialog).
    /// </summary>
    [Serializable]
    public class ExportEntry
    {
        public DateTime Datum { get; set; }

        public FakturaExportart Art { get; set; }

        public Dxso Dxso { get; set; }

        /// <summary>The id of the log document (read with LoadDokumentContent).</summary>
        public long ProtokollId { get; set; }

        public string ProtokollDateiname { get; set; }

        /// <summary>Where the log was saved locally for display.</summary>
        public string Protokollpfad { get; set; }
    }
}
