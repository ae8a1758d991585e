using System;
using System.Diagnostics;
using Vallalia.Config;
using Vallalia.Diagnostics;

namespace Vallalia.ServiceProcess
{
    /// <summary>
    /// State of one installation (winhmd directory) within a <see cref="PSQLDatabaseInfo"/>.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{WinhmdDirectory}")]
    public class VallaliaInstallInfo
    {
        // The database and counters belong to the service and do not travel with the status.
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
            // Only the attachments that the configuration says are processed get a part.
            Mandanten = config.ProcessMandAtt ? new VallaliaAttachmentInfo() : null;
            Vorgangsbereiche = config.ProcessVorgAtt ? new VallaliaAttachmentInfo() : null;
            Postbuch = config.ProcessPostbuchAtt ? new VallaliaAttachmentInfo() : null;
        }

        public string WinhmdDirectory { get; private set; }

        /// <summary>
        /// Attachments of the client databases; null if they are not processed.
        /// </summary>
        public VallaliaAttachmentInfo Mandanten { get; private set; }

        /// <summary>
        /// Attachments of the task databases; null if they are not processed.
        /// </summary>
        public VallaliaAttachmentInfo Vorgangsbereiche { get; private set; }

        /// <summary>
        /// Attachments of the Postbuch database; null if they are not processed.
        /// </summary>
        public VallaliaAttachmentInfo Postbuch { get; private set; }
    }
}
