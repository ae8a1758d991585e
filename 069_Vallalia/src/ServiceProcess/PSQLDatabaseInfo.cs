/*
 * Holds the indexing statistics and per-installation details for one PostgreSQL database on a
 * given instance, and carries them across remoting boundaries through custom serialization. The
 * internal constructor creates an empty record, AddInstallInfo attaches installation entries to
 * it, and callers fill in the settable counters. CopyTo pushes one record's counters into another
 * and merges installation entries that match by directory, so a long-lived copy can be refreshed
 * from a newer snapshot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using Vallalia.Kanzlei.Remoting;
using Vallalia.Config;
using Vallalia.Diagnostics;

namespace Vallalia.ServiceProcess
{
    /// <summary>
    /// The deserialization constructor and GetObjectData must use the same key strings; renaming a
    /// key on only one side breaks round-tripping.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Database} on {Instance.Host}:{Instance.Port}")]
    public class PSQLDatabaseInfo : SerializedServiceResponse
    {
        /// <summary>
        /// Each constructor assigns this readonly list, so it is never null; this class only
        /// appends to it, through AddInstallInfo, and never removes entries.
        /// </summary>
        private readonly List<VallaliaInstallInfo> installInfos;

        /// <summary>
        /// Reads each value under the key that GetObjectData wrote. The GetInt64, GetString,
        /// GetDecimal, GetInt32 and GetDateTime getters of SerializationInfo throw when a key is
        /// missing, so every entry except installInfos is required.
        /// </summary>
        protected PSQLDatabaseInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Instance = GetValue<PSQLInstanceInfo>(info, "instance");
            Database = info.GetString("database");
            Status = GetValue<InstanceWorkerStatus>(info, "status");
            TotalDocCount = info.GetInt64("totalDocCount");
            IndexableDocCount = info.GetInt64("indexableDocCount");
            IndexedDocCount = info.GetInt64("indexedDocCount");
            FailedDocCount = info.GetInt64("failedDocCount");
            GivenUpCount = info.GetInt64("givenUpCount");
            AverageDocSize = info.GetDecimal("averageDocSize");
            AverageIndexingTime = GetValue<TimeSpan>(info, "averageIndexingTime");
            LastDocumentId = info.GetInt64("lastDocumentId");
            LastDocName = info.GetString("lastDocName");
            LastDocSize = info.GetInt32("lastDocSize");
            LastDocTime = info.GetDateTime("lastDocTime");

            // installInfos is the one optional entry: if TryGetValue returns false, the list
            // starts empty instead of null, which keeps InstallInfos and CopyTo usable.
            if (!TryGetValue<List<VallaliaInstallInfo>>(info, "installInfos", out installInfos))
            {
                installInfos = new List<VallaliaInstallInfo>();
            }

        }

        /// <summary>
        /// Rejects both null and empty database names. The database check runs first, so a call
        /// with both arguments bad reports the database argument; all counters start at their
        /// default values.
        /// </summary>
        internal PSQLDatabaseInfo(PSQLInstanceInfo instance, string database)
        {
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentException("Kein Datenbnakname angegeben.", nameof(database));
            }
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            Instance = instance;
            Database = database ;

            installInfos = new List<VallaliaInstallInfo>();
        }

        /// <summary>
        /// Calls the base first so that its entries are written too, then writes every property and
        /// finally the whole list as one value.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("instance", Instance);
            info.AddValue("database", Database);
            info.AddValue("status", Status);
            info.AddValue("totalDocCount", TotalDocCount);
            info.AddValue("indexableDocCount", IndexableDocCount);
            info.AddValue("indexedDocCount", IndexedDocCount);
            info.AddValue("failedDocCount", FailedDocCount);
            info.AddValue("givenUpCount", GivenUpCount);
            info.AddValue("averageDocSize", AverageDocSize);
            info.AddValue("averageIndexingTime", AverageIndexingTime);
            info.AddValue("lastDocumentId", LastDocumentId);
            info.AddValue("lastDocName", LastDocName);
            info.AddValue("lastDocSize", LastDocSize);
            info.AddValue("lastDocTime", LastDocTime);
            info.AddValue("installInfos", installInfos);
        }

        public PSQLInstanceInfo Instance { get; private set; }

        public string Database { get; private set; }

        /// <summary>
        /// Laufender Zustand des Indexierungsprozesses
        /// </summary>
        public InstanceWorkerStatus Status { get; set; }

        /// <summary>
        /// Anzahl aller Dokumente
        /// </summary>
        public long TotalDocCount { get; set; }

        /// <summary>
        /// Anzahl der Dokumente, die für den Index in Frage kommen
        /// </summary>
        public long IndexableDocCount { get; set; }

        /// <summary>
        /// Anzahl der Dokumente, die bereits indiziert sind
        /// </summary>
        public long IndexedDocCount { get; set; }

        /// <summary>
        /// Anzahl der Dokumente, bei denen die Indizierung fehlgeschlagen ist
        /// </summary>
        public long FailedDocCount { get; set; }

        public long GivenUpCount { get; set; }

        /// <summary>
        /// durchschnittliche (nicht gepackte) Größe der Dokumente
        /// </summary>
        public decimal AverageDocSize { get; set; }

        /// <summary>
        /// durchschnittlicher Zeitaufwand für die Indizierung eines Dokuments
        /// </summary>
        public TimeSpan AverageIndexingTime { get; set; }

        public long LastDocumentId { get; set; }

        public string LastDocName { get; set; }

        public int LastDocSize { get; set; }

        public DateTime LastDocTime { get; set; }

        /// <summary>
        /// Returns the live list rather than a snapshot, so entries added later by AddInstallInfo
        /// become visible through a reference obtained earlier.
        /// </summary>
        public IEnumerable<VallaliaInstallInfo> InstallInfos
        {
            get
            {
                return installInfos;
            }
        }

        /// <summary>
        /// Only config is checked for null; the two counters are passed on as given. There is no
        /// check for an existing entry with the same directory, so two calls add two entries, and
        /// FindInstallInfo then returns only the first.
        /// </summary>
        public VallaliaInstallInfo AddInstallInfo(VallaliaInstallConfig config, PerfCounter saveContent, PerfCounter saveError)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            var result = new VallaliaInstallInfo(this, config, saveContent, saveError);
            installInfos.Add(result);
            return result;
        }

        /// <summary>
        /// Kopiert alle aktualisierbaren Eigenschaften dieses Objektes in eine andere Instanz.
        /// </summary>
        /// <param name="destination">Ziel-Instanz</param>
        /// <returns><b>true</b>, wenn alle InstallInfos ebenfalls übereinstimmen; <b>false</b> sonst.</returns>
        public bool CopyTo(PSQLDatabaseInfo destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            // Only the seven counters below are copied; the destination's Instance, Database,
            // Status and Last* values stay as they were. result turns false as soon as one
            // destination installation has no counterpart here.
            bool result = true;

            destination.AverageDocSize = AverageDocSize;
            destination.AverageIndexingTime = AverageIndexingTime;
            destination.FailedDocCount = FailedDocCount;
            destination.GivenUpCount = GivenUpCount;
            destination.IndexableDocCount = IndexableDocCount;
            destination.IndexedDocCount = IndexedDocCount;
            destination.TotalDocCount = TotalDocCount;

            // The loop walks the destination's entries, not the source's. Example: the source has
            // directories A and B and the destination has a and C. Entry a matches A ignoring case
            // and is updated, C finds no match and makes the method return false, and B is skipped
            // silently.
            foreach (var destInstall in destination.InstallInfos)
            {
                var install = FindInstallInfo(destInstall.WinhmdDirectory);
                if (install == null)
                {
                    result = false;
                    continue;
                }

                // Each of the three parts is copied only when it is present on both sides;
                // otherwise that part stays unchanged and the result is unaffected.
                if (install.Mandanten != null && destInstall.Mandanten != null)
                {
                    install.Mandanten.CopyTo(destInstall.Mandanten);
                }
                if (install.Vorgangsbereiche != null && destInstall.Vorgangsbereiche != null)
                {
                    install.Vorgangsbereiche.CopyTo(destInstall.Vorgangsbereiche);
                }
                if (install.Postbuch != null && destInstall.Postbuch != null)
                {
                    install.Postbuch.CopyTo(destInstall.Postbuch);
                }
            }

            return result;
        }

        /// <summary>
        /// Linear search using an ordinal, case-insensitive comparison that returns the first
        /// matching entry, or null when none matches.
        /// </summary>
        private VallaliaInstallInfo FindInstallInfo(string winhmdRoot)
        {
            foreach (var info in installInfos)
            {
                if (string.Equals(info.WinhmdDirectory, winhmdRoot, StringComparison.OrdinalIgnoreCase))
                {
                    return info;
                }
            }

            return null;
        }
    }
}
