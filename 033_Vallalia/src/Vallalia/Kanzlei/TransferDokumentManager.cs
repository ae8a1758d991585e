using Vallalia.Data;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Verwaltet die übertragenen Dokumente (<see cref="TransferDokument"/>).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager, FibuFileTransferManager, FibuDTSTransferManager).</remarks>
    public class TransferDokumentManager : ManagerBase<TransferDokument>
    {
        public TransferDokumentManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public TransferDokumentManager(ManagerPool pool)
            : base(pool)
        {
        }

        public TransferDokumentManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Speichert das Transferdokument (neu oder geändert).</summary>
        public void SaveDokument(TransferDokument dokument)
        {
            Save(dokument);
        }
    }
}
