using System;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Die Typen der Dokument-lagernden Datanbanken.
    /// </summary>
    [Serializable]
    public enum AttachmentDatabaseType
    {
        /// <summary>
        /// Der Typ der Datenbank konnte noch nicht ermittelt werden.
        /// </summary>
        None = 0,
        /// <summary>
        /// Eine Mandantendatenbank.
        /// </summary>
        Mandant = 1,
        /// <summary>
        /// Eine Vorgangdatenbank.
        /// </summary>
        Vorgang = 2,
        /// <summary>
        /// Eine Postbuchdatenbank.
        /// </summary>
        Postbuch = 3
    }
}
