using System;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Die Zustände des Dokumentenindizierungsdienstes.
    /// </summary>
    [Serializable]
    public enum DocIndexingState
    {
        /// <summary>
        /// Der Indiziersierungsvorgang ist nicht gestartet.
        /// </summary>
        None = 0,
        /// <summary>
        /// Der Indizierungsvorgang ist gestartet, aber nocht nicht beendet.
        /// </summary>
        Indexing = 1,
        /// <summary>
        /// Der Indizierungsvorgang ist erfolgreich beendet.
        /// </summary>
        Indexed = 2,
        /// <summary>
        /// Der Indizierungsvorgang ist abgebrochen worden, weil der vorgesehene Zielzeitpunkt erreicht wurde.
        /// </summary>
        TimedOut = 3,
        /// <summary>
        /// Bei der Indizierung ist ein Fehler aufgetreten.
        /// </summary>
        Error = 4,
    }
}
