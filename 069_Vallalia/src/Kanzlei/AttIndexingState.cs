using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Die Indizierungsstati von Anhängen.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum AttIndexingState
    {
        /// <summary>
        /// Der Anhang ist nicht indiziert.
        /// </summary>
        [Description("Der Anhang ist nicht indiziert.")]
        None = 0,
        /// <summary>
        /// Der Anhang ist indiziert.
        /// </summary>
        [Description("Der Anhang ist indiziert.")]
        Indexed = 1,
        /// <summary>
        /// Der Anhang ist ungültig.
        /// </summary>
        [Description("Der Anhang ist ungültig.")]
        AttachmentInvalid = 2,
        /// <summary>
        /// Fehler bei der Verarbeitung.
        /// </summary>
        [Description("Unerwarteter Fehler bei der Verarbeitung.")]
        Error = 3,
        /// <summary>
        /// Fehler bei der Indizierung.
        /// </summary>
        [Description("Fehler bei der Indizierung.")]
        IndexingError = 4,
        /// <summary>
        /// Zeitüberschreitung bei der Verarbeitung.
        /// </summary>
        [Description("Zeitüberschreitung bei der Verarbeitung.")]
        Timeout = 5,
        /// <summary>
        /// Anhang nicht in der Datenbank vorgfunden.
        /// </summary>
        [Description("Inhalt des Anhangs wurde nicht gefunden.")]
        MissingContentDatabase = 6,
        /// <summary>
        /// Der Anhang wird gerade indiziert.
        /// </summary>
        [Description("Der Anhang wird gerade indiziert.")]
        Indexing = 7, // guess: number
        /// <summary>
        /// Der Dateityp des Anhangs wird nicht indiziert.
        /// </summary>
        [Description("Der Dateityp des Anhangs wird nicht indiziert.")]
        NotSupported = 8 // guess: number
    }
}
