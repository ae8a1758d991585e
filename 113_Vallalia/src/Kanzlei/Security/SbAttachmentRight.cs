using System;

namespace Vallalia.Kanzlei.Security
{
    /// <summary>
    /// Gibt die für Dokumente aus der SbPrivatablage möglichen Rechte an.
    /// </summary>
    [Serializable()]
    [Flags()]
    public enum SbAttachmentRight
    {
        /// <summary>
        /// Gibt an, dass kein Anlagenrecht vorhanden ist.
        /// </summary>
        None = 0,

        /// <summary>
        /// Gibt an, dass das Recht zum Anzeigen von Dokumenten gewährt wird.
        /// </summary>
        Read = 1,

        /// <summary>
        /// Gibt an, dass das Recht zum Schreiben (Ändern & Speichern) von Dokumenten gewährt wird.
        /// </summary>
        Write = 2,

        /// <summary>
        /// Gibt an, dass das Recht zum Löschen / Verschieben von Dokumenten gewährt wird.
        /// </summary>
        Delete = 4,

        /// <summary>
        /// Gibt alle möglichen Rechte an
        /// </summary>
        All = Read + Write + Delete
    }
}
