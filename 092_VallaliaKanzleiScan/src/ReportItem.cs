namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Stellt ein Element dar, das ein Scanbild und den Status des Prüfergebnisses kapselt.
    /// </summary>
    internal class ReportItem
    {
        private readonly ReportStatus reportStatus;
        private readonly SelectablePictureBox selectablePictureBox;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ReportItem" />-Klasse.
        /// </summary>
        /// <param name="status">Prüfergebnis.</param>
        /// <param name="pb">Scanbild.</param>
        public ReportItem(ReportStatus status, SelectablePictureBox pb)
        {
            reportStatus = status;
            selectablePictureBox = pb;
        }

        /// <summary>
        /// Ruft ein Scanbild ab.
        /// </summary>
        /// <value>
        /// Ein <see cref="SelectablePictureBox" />-Objekt mit dem Bild des zugehörigen Scans oder <b>null</b>, 
        /// wenn dem Status der Wert <see cref="ReportStatus.ScanError" /> zugewiesen wurde.
        /// </value>
        public SelectablePictureBox SelectablePictureBox
        {
            get { return selectablePictureBox; }
        }

        /// <summary>
        /// Ruft das Prüfergebnis ab.
        /// </summary>
        /// <value>
        /// Eine Instanz der <see cref="ReportStatus"/>-Enumeration, die das Prüfergebnis angibt.
        /// </value>
        public ReportStatus ReportStatus
        {
            get { return reportStatus; }
        }
    }
}
