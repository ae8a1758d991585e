using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Listet die verschiedenen Postbücher auf
    /// Hab die Namen anhand meinem Informationen ein wenig geändert
    /// Es sind eher Literale als Kurzbezeichnungen, jedenfalls gäbs es nichts anzuerkennenden Namen für Aussengeld
    /// </summary>
    [Serializable]
    public enum Postbuecher : Byte
    {
        /// <summary>
        /// Undefiniertes Postbuch
        /// </summary>
        Undefiniert = 0,
        /// <summary>
        /// Kein Postbuch
        /// </summary>
        Kein = 0,
        /// <summary>
        /// Außengeld (nur auf dem Namen)
        /// </summary>
        Extern = Kein + 1,
        /// <summary>
        /// Postbuch Innengeld
        /// </summary>
        Intern = Extern + 1,
        /// <summary>
        /// Liegt im Nirwana/Innengeld
        /// </summary>
        Vorlaeufig = Intern + 1
    }
}
