using System;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Details zur Verfügbarkeit der benötigten IFilter-Komponenten.
    /// </summary>
    [Serializable]
    public enum DocTypeFilterStatus
    {
        /// <summary>
        /// Es liegen noch keine Details darüber vor, ob der Filter für diesen
        /// Dateityp vorhanden ist.
        /// </summary>
        None = 0,
        /// <summary>
        /// Es ist bestätigt, daß der für diesen Dateityp benötigte IFilter vorhanden ist.
        /// </summary>
        FilterOk = 1,
        /// <summary>
        /// Es ist bestätigt, daß der für diesen Dateityp benötigte IFilter <em>nicht</em> vorhanden ist.
        /// </summary>
        NoFilterAvailable = 2,
        /// <summary>
        /// Es ist bestätigt, daß der Dateityp mit einem anderen Indizierungsfilter bearbeitet werden kann, der aber <em>nicht</em> vorhanden ist.
        /// </summary>
        FilterAvailable = 3,
    }
}
