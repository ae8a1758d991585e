using Vallalia.Portal.Connection.Tacho;
using System.Windows.Forms;


namespace Vallalia.Portal.Connection
{
    /// <summary>
    /// The int codes 0 to 3 differ from ObserverStateEnum; the two cannot be cast into each other.
    /// </summary>
    public enum ObserverStateType : int
    {
        /// <summary>
        /// Fehler der nicht vom Verarbeitungsmodul angezeigt wird, es kommt kein Weiterlauffähiger Status vom VallaliaFileObserver
        /// </summary>
        Fehler = 0,
        /// <summary>
        /// Wartet auf daten von der Mandantendatenbank(alternativ wenden was dieses bedeutet)
        /// </summary>
        WarteAufDaten = 1,
        /// <summary>
        /// Wartet auf eingabe an einem der Rechner
        /// </summary>
        WarteAufBenutzer = 2,
        /// <summary>
        /// Datei fertig beartbeitet
        /// </summary>
        Erledigt = 3
    }

    /// <summary>
    /// Values are spaced out so that phases can be compared by range: below 190 is work in
    /// progress, 190 to 230 is completion and cleanup, and 250 to 255 are errors.
    /// </summary>
    public enum ObserverStateEnum : byte
    {
        Unknown = 0,
        LoadedToPortal = 1,
        LoadedToSmartFix = 2,
        WaitForStammdaten = 5,
        PreparedForProcessing = 10,
        Processing = 11,
        ProcessingFinished = 12,
        Verifying = 20,
        VerifyingFinished = 21,
        /// <summary>
        /// Finalize (190) comes before Finished (200), so a value of at least 200 means the file is
        /// done.
        /// </summary>
        Finalize = 190,
        Finished = 200,
        FinishedPortal = 201,
        MarkedForDelete = 209,
        Deleted = 210,
        StatusMail = 230,
        ErrorImportReading = 250,
        ErrorExportWriting = 251,
        ErrorFinalize = 252,
        ErrorDelete = 253,
        Error = 255,
        
    }

}
