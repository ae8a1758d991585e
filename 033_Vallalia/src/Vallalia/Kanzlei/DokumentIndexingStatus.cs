/*
 * Indexing states of a document, numbered 0 to 6 and shown through DescriptiveEnumConverter with
 * German Description texts.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Kanzlei {
    /// <summary>
    /// Every member has an explicit number, so new states should get new numbers rather than
    /// renumbering existing ones, which keeps stored and serialized values stable.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum DokumentIndexingStatus {
        [Description("Das Dokument ist nicht indiziert.")]
        None = 0,

        [Description("Das Dokument wird gerade indiziert.")]
        Indexing = 1,

        [Description("Das Dokument ist indiziert.")]
        Indexed = 2,

        [Description("Zeitüberschreitung bei der Indizierung.")]
        TimedOut = 3,

        [Description("Das Dokument konnte nicht indiziert werden.")]
        Failed = 4,

        /// <summary>
        /// The last two states follow Failed as 5 and 6.
        /// </summary>
        [Description("Der Dateityp des Dokuments wird nicht indiziert.")]
        WirdNichtIndiziert = 5, // guess: number

        [Description("Der Stand der Indizierung ist unbekannt.")]
        Unbekannt = 6, // guess: number
    }
}
