namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Ereignishandler(delegate) für das Laden eines Bildes im Stapelscan.
    /// </summary>
    internal delegate void ScanImageLoaded(StapelScanImage Image, StapelScanModeEnum Mode);

    /// <summary>
    /// Ereignishandler(delegate) für das laden von allen Bildern.
    /// </summary>
    internal delegate void ScanImageLoadCompleted();

    /// <summary>
    /// Stapelscan - Modus.
    /// </summary>
    internal enum StapelScanModeEnum : byte
    {
        /// <summary>
        /// Leere Seite.
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Unsortiert.
        /// </summary>
        Unsorted = 0,

        /// <summary>
        /// Debitor - SinglePage-TIFF.
        /// </summary>
        DebitorSinglePage = 10,

        /// <summary>
        /// Debitor - MultiPage-TIFF.
        /// </summary>
        DebitorMultiPage = 11,

        /// <summary>
        /// Kreditor - SinglePage-TIFF.
        /// </summary>
        KreditorSinglePage = 20,

        /// <summary>
        /// Kreditor - MultiPage-TIFF.
        /// </summary>
        KreditorMultiPage = 21,

        /// <summary>
        /// Kosten - SinglePage-TIFF.
        /// </summary>
        KostenSinglePage = 30,

        /// <summary>
        /// Kosten - MultiPage-TIFF.
        /// </summary>
        KostenMultiPage = 31,

        /// <summary>
        /// Kanzlei - SinglePage-TIFF.
        /// </summary>
        Kanzlei = 40,

        /// <summary>
        /// Stapelscan - Modus.
        /// </summary>
        StapelScan = 128,

        /// <summary>
        /// Archiv - Modus.
        /// </summary>
        Archiv = 255,
    }

    /// <summary>
    /// Art der Zusatztseite.
    /// </summary>
    internal enum StapelScanImageTypeEnum
    {
        /// <summary>
        /// Originaldokument.
        /// </summary>
        Document = 0,

        /// <summary>
        /// Rückseite zum vorhergehenden Dokument.
        /// </summary>
        Backside,

        /// <summary>
        /// Trenndokument.
        /// </summary>
        Seperator,
    }
}
