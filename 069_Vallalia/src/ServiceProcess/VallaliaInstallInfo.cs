using System;
using System.Diagnostics;
using Vallalia.Config;
using Vallalia.Diagnostics;

namespace Vallalia.ServiceProcess
{
    /// <summary>
    /// Stand einer Installation (winhmd-Verzeichnis) innerhalb eines <see cref="PSQLDatabaseInfo"/>.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{WinhmdDirectory}")]
    public class VallaliaInstallInfo
    {
        // Datenbank und Zähler gehören dem Dienst und reisen nicht mit dem Status.
        [NonSerialized]
        private readonly PSQLDatabaseInfo database;
        [NonSerialized]
        private readonly PerfCounter saveContent;
        [NonSerialized]
        private readonly PerfCounter saveError;

        public VallaliaInstallInfo(PSQLDatabaseInfo database, VallaliaInstallConfig config, PerfCounter saveContent, PerfCounter saveError)
        {
            this.database = database;
            this.saveContent = saveContent;
            this.saveError = saveError;
            WinhmdDirectory = config.WinhmdDirectory;
            // Nur die Anhänge, die laut Konfiguration verarbeitet werden, bekommen einen Teil.
            Mandanten = config.ProcessMandAtt ? new VallaliaAttachmentInfo() : null;
            Vorgangsbereiche = config.ProcessVorgAtt ? new VallaliaAttachmentInfo() : null;
            Postbuch = config.ProcessPostbuchAtt ? new VallaliaAttachmentInfo() : null;
        }

        public string WinhmdDirectory { get; private set; }

        /// <summary>
        /// Anhänge der Mandantendatenbanken; null, wenn sie nicht verarbeitet werden.
        /// </summary>
        public VallaliaAttachmentInfo Mandanten { get; private set; }

        /// <summary>
        /// Anhänge der Vorgangsdatenbanken; null, wenn sie nicht verarbeitet werden.
        /// </summary>
        public VallaliaAttachmentInfo Vorgangsbereiche { get; private set; }

        /// <summary>
        /// Anhänge der Postbuchdatenbank; null, wenn sie nicht verarbeitet werden.
        /// </summary>
        public VallaliaAttachmentInfo Postbuch { get; private set; }
    }
}
