namespace Vallalia.Kanzlei.Portal
{
    /// <summary>
    /// Downloadeventargument
    /// </summary>
    public class DownloadCompleteEventArgs : RequestCompleteEventArgs
    {
        private DTSDownloadDokument dtsdoc;

        /// <summary>
        /// Dokument
        /// </summary>
        public DTSDownloadDokument DTSDokument
        {
            get { return dtsdoc; }
            set { dtsdoc = value; }
        }

        /// <summary>
        /// Erstellung eines Downloadeventargument
        /// </summary>
        /// <param name="response">Art des Eregnisses</param>
        /// <param name="error">Fehlerbeschreibung</param>
        public DownloadCompleteEventArgs(ResponseEnum response, string error, DTSDownloadDokument doc)
            : base(response, error)
        {
            // doc may be null. Nothing here checks it.
            dtsdoc = doc;
        }
    }
}
