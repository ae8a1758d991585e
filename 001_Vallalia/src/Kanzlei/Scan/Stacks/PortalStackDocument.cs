/*
 * Describes one page file of a scanned stack, identified by stack, document number and page, and
 * formats its size for display.
 */
namespace Vallalia.Kanzlei.Scan.Stacks
{
    internal class PortalStackDocument
    {
        private long _filesize;

        internal PortalStackDocument(int stapelId, int kanzlei, int belegNr, int seite, string filename, long filesize, DocumentTyp dokumentTyp)
        {
            this.StapelId = stapelId;
            this.Kanzlei = kanzlei;
            this.BelegNr = belegNr;
            this.Seite = seite;
            this.Filename = filename;
            this._filesize = filesize;
            this.DokumentTyp = dokumentTyp;
        }

        public int StapelId { get; private set; }
        public int Kanzlei { get; private set; }
        public int BelegNr { get; private set; }
        public int Seite { get; private set; }
        public string Filename { get; private set; }
        /// <summary>
        /// Not set by the constructor, so it stays null until code inside the assembly assigns it.
        /// </summary>
        public string Filepath { get; internal set; }
        public long Filesize
        {
            get
            {
                return _filesize;
            }
            set
            {
                _filesize = value;
            }
        }
        public string FormattedFilesize
        {
            get
            {
                // Dividing by a decimal 1024 keeps fractions. For example, 1536 bytes gives 1.5,
                // shown with three decimals as 1.500 KB using the current culture's separators.
                decimal kb = _filesize / 1024M;
                return string.Format("{0} KB", kb.ToString("N3"));
            }
        }

        public DocumentTyp DokumentTyp { get; private set; }
    }
}
