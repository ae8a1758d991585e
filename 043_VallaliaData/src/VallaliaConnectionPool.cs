namespace Vallalia.Data
{
    using Vallalia.Config;
    using Vallalia.Data.Jet;
    using Vallalia.IO;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using Path = System.IO.Path;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Verwaltung der Datenbankverbindungen eines Laufwerks für einen Thread.
    /// </summary>
    [DebuggerDisplay("{Laufwerk} {ConnectionCount} connections, {CacheHits} cache hits on thread {threadId}")]
    public class VallaliaConnectionPool : IDisposable
    {
        #region Fields

        // Objektsperre
        private static readonly object syncRoot = new object();

        private readonly string wmDrive;
        private readonly int threadId;
        private readonly Dictionary<CentralDbKey, VallaliaDbConnection> adrs;
        private readonly Dictionary<CentralDbKey, VallaliaDbConnection> orgs;
        private readonly Dictionary<uint, VallaliaDbConnection> vorgs;
        private readonly Dictionary<uint, VallaliaDbConnection> rwVorgs;
        private readonly Dictionary<uint, VallaliaDbConnection> stats;
        private readonly Dictionary<MandDbKey, VallaliaDbConnection> mands;
        /// <summary>
        /// Created on the first MandantErreichbar call that needs it.
        /// </summary>
        private Dictionary<uint, bool> rewAvailable;
        private VallaliaDbConnection roPostbuch;
        private VallaliaDbConnection rwPostbuch;
        private VallaliaDbConnection checklist;
        private VallaliaDbConnection vcfg;
        private VallaliaDbConnection vallaliaRew;
        private VallaliaDbConnection vallaliaRwArc;
        private VallaliaDbConnection arcSrvConn;
        private VallaliaDbConnection roCockpit;
        private VallaliaDbConnection rwCockpit;
        private JetDbConnection jetPb;
        private VallaliaDbConnection kalender;
        private VallaliaDbConnection zeit;
        private VallaliaDbConnection info;
        private VallaliaDbConnection haus;
        private VallaliaDbConnection termin;
        private VallaliaDbConnection ticket;
        private VallaliaDbConnection processManager;
        /// <summary>
        /// Each thread sees its own dictionary here, so GetPool only finds pools created on the
        /// calling thread. A field initializer on a ThreadStatic field runs for one thread only,
        /// which is why both public constructors create the dictionary when they find it null.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, WeakReference> activePools;
        internal static volatile bool OleDbConnectionClosed;
        /// <summary>
        /// Static and shared by all pools on all threads. It is incremented each time a getter
        /// returns a connection that was already cached.
        /// </summary>
        private static int cacheHits;
        private readonly DriveMappingCollection mappings;
        private readonly VallaliaCfg centralCfg;
        private readonly string centralDataDir;
        private readonly string centralUncDataDir;
        private static int gotEntryAssembly;
        private static bool oledbPoolingDisabled;
        #endregion

        #region Konstruktoren

        // die nicht öffentlichen Felder initialisieren
        private VallaliaConnectionPool()
        {
            this.adrs = new Dictionary<CentralDbKey, VallaliaDbConnection>();
            this.orgs = new Dictionary<CentralDbKey, VallaliaDbConnection>();
            this.vorgs = new Dictionary<uint, VallaliaDbConnection>();
            this.rwVorgs = new Dictionary<uint, VallaliaDbConnection>();
            this.stats = new Dictionary<uint, VallaliaDbConnection>();
            this.mands = new Dictionary<MandDbKey, VallaliaDbConnection>();
            // The creating thread is recorded for the debugger display.
            this.threadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Initalisiert die <see cref="VallaliaConnectionPool"/>-Instanz für das angegebene Laufwerk.
        /// </summary>
        /// <param name="wmDrive">Buchstabe des zu verwendenden Laufwerks.</param>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public VallaliaConnectionPool(string wmDrive)
            : this()
        {
            // Null or empty is rejected before anything is registered.
            if (string.IsNullOrEmpty(wmDrive))
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(wmDrive));

            // The drive is stored in lower case. The registry key uses the argument as given, but
            // compares without regard to case.
            this.wmDrive = wmDrive.ToLower();

            // If the drive is already registered on this thread, the first pool keeps the entry
            // and this one is not returned by GetPool. Keys compare without regard to case. The
            // WeakReference does not keep the pool alive, and GetPool returns null once it has
            // been collected.
            if (activePools == null)
                activePools = new Dictionary<string, WeakReference>(StringComparer.OrdinalIgnoreCase);
            else if (activePools.ContainsKey(wmDrive))
                return;

            activePools[wmDrive] = new WeakReference(this);
        }

        /// <summary>
        /// Initalisiert die <see cref="VallaliaConnectionPool"/>-Instanz für die angegebene Zuordnung von Zielpfaden auf logische Laufwerkbuchstaben.
        /// </summary>
        /// <param name="mappings">Verwendete Datenträgerzuordnung.</param>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public VallaliaConnectionPool(DriveMappingCollection mappings)
            : this()
        {
            this.mappings = mappings ?? throw new ArgumentNullException(nameof(mappings));
            if (string.IsNullOrEmpty(mappings.InstallRoot))
                throw new ArgumentException("DriveMappingCollection.InstallRoot ist nicht angegeben.", nameof(mappings));
            mappings.ResolveMappings();
            this.centralCfg = new VallaliaCfg(Path.Combine(mappings.InstallRoot, "winhmd", "programm", "vallalia.cfg"), true);
            if (!this.centralCfg.Exists)
                throw new FileNotFoundException("Konfigurationsdatei " + this.centralCfg.FileName + " wurde nicht gefunden.", this.centralCfg.FileName);
            // GetResolvedPath gives the local path as its result and the UNC form through out.
            // Only the local path is checked for existence. The UNC path gets winhmd\daten
            // appended only when one was returned, and CentralDataDir then prefers it.
            this.centralDataDir = mappings.GetResolvedPath(this.centralCfg.ZDbPfad[0], out this.centralUncDataDir);
            if (string.IsNullOrEmpty(this.centralDataDir))
                throw new DriveNotFoundException($@"Das zentrale Datenlaufwerk {this.centralCfg.ZDbPfad[0]} konnte nicht aufgelöst werden.");
            this.centralDataDir = Path.Combine(this.centralDataDir, @"winhmd\daten");
            if (!Directory.Exists(this.centralDataDir))
                throw new DirectoryNotFoundException("Das zentrale Datenverzeichnis " + this.centralDataDir + " wurde nicht gefunden.");
            if (!string.IsNullOrEmpty(this.centralUncDataDir))
                this.centralUncDataDir = Path.Combine(this.centralUncDataDir, "winhmd", "daten");
            // Registered under InstallRoot, which is also what Laufwerk returns with mappings, so
            // Dispose removes the same key. An existing entry is kept as in the drive-letter
            // constructor.
            if (activePools == null)
                activePools = new Dictionary<string, WeakReference>(StringComparer.OrdinalIgnoreCase);
            else if (activePools.ContainsKey(mappings.InstallRoot))
                return;

            activePools[mappings.InstallRoot] = new WeakReference(this);
        }

        /// <summary>
        /// Path to the Winhmd data directory of the central drive.
        /// </summary>
        public string CentralDataDir =>
            this.centralCfg !=null ? (this.centralUncDataDir ?? this.centralDataDir) :
                VallaliaCfgCache.GetCfg(this.wmDrive).CentralDataDir;

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="VallaliaConnectionPool"/> is reclaimed by garbage collection. 
        /// </summary>
        ~VallaliaConnectionPool()
        {
            // Runs on the finalizer thread with disposing false, so the cached connections are
            // left to their own finalization.
            Dispose(false);
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Gibt die <see cref="VallaliaConnectionPool"/>-Instanz für das angegebene Laufwerk zurück.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk der gesuchten <see cref="VallaliaConnectionPool"/>.</param>
        /// <returns>
        /// Die <see cref="VallaliaConnectionPool"/> für das Laufwerk <paramref name="laufwerk"/>, wenn eine solche Instanz existiert. Wenn nicht, wird <see langword="null"/> ausgegeben.
        /// </returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static VallaliaConnectionPool GetPool(string laufwerk)
        {
            if ((activePools == null) || string.IsNullOrEmpty(laufwerk))
                return null;
            if (activePools.TryGetValue(laufwerk, out var wr) && wr.IsAlive)
                return wr.Target as VallaliaConnectionPool;
            return null;
        }

        /// <summary>
        /// Zuordnung der logischen Laufwerke.
        /// </summary>
        public DriveMappingCollection Mappings => this.mappings;

        /// <summary>
        /// Routing- oder Installationswurzelverzeichnis der von dieser <see cref="VallaliaConnectionPool"/> verwendeten Datenbanken.
        /// </summary>
        public string Laufwerk => this.mappings?.InstallRoot ?? this.wmDrive;

        /// <summary>
        /// Gibt an, ob der Bereich mit der Nummer <paramref name="bereichsnummer"/> erreichbar ist.
        /// </summary>
        /// <param name="bereichsnummer">Die Bereichsnummer.</param>
        /// <returns>
        /// <see langword="true"/>, wenn der Bereich erreichbar ist, anderenfalls <see langword="false"/>.
        /// </returns>
        [CLSCompliant(false)]
        public bool BereichErreichbar(uint bereichsnummer)
        {
            // An unknown Bereich yields null and so false. Bereich 0 is not looked up; GetBereich
            // rejects it with ArgumentException instead of returning false.
            return (GetBereich((int)bereichsnummer, false)?.Available).GetValueOrDefault(false);
        }

        /// <summary>
        /// Tells whether the database of a Mandant can be reached. The answer is always false with
        /// drive mappings, where GetMand and GetMandAtt refuse to connect.
        /// </summary>
        [CLSCompliant(false)]
        public bool MandantErreichbar(uint mandantennummer)
        {
            if (this.mappings != null)
                return false;

            bool avail;
            // Results are cached per Mandant, false included, so a Mandant once found unreachable
            // stays unreachable for this pool. When MandantNotFoundException propagates nothing is
            // cached, and the next call asks again.
            if (this.rewAvailable == null)
                this.rewAvailable = new Dictionary<uint, bool>();
            else if (this.rewAvailable.TryGetValue(mandantennummer, out avail))
                return avail;

            try
            {
                avail = ConnectionStringCache.GetConnectionString(this.Laufwerk, VallaliaDbTypEnum.Mand, mandantennummer, false).Available;
            }
            catch (MandantNotFoundException)
            {
                throw;
            }
            this.rewAvailable[mandantennummer] = avail;
            return avail;
        }

        /// <summary>
        /// Gibt ein Connection-Objekt zurück, über das der Zugriff auf die Datenbank Hmdzadr.mdb des angegebenen Bereichs hergestellt werden kann.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <returns><see cref="OleDbConnection"/></returns>
        /// <exception cref="BereichNotFoundException">Der angegebene Bereich existiert nicht.</exception>
        /// <exception cref="BereichUnavailableException">Die Datenbank des angegebenen Bereichs ist nicht verfügbar.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetAdr(uint bereichNr)
        {
            return GetAdr(bereichNr, true);
        }

        /// <summary>
        /// Gibt ein Connection-Objekt zurück, über das der Zugriff auf die Datenbank Hmdzadr.mdb des angegebenen Bereichs hergestellt werden kann.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <param name="readOnly">Wenn <see langword="true"/>, dann kann nur Lesezugriff erfolgen, wenn <see langword="false"/>, sind auch Schreiboperationen möglich.</param>
        /// <returns><see cref="VallaliaDbConnection"/></returns>
        /// <exception cref="BereichNotFoundException">Der angegebene Bereich existiert nicht.</exception>
        /// <exception cref="BereichUnavailableException">Die Datenbank des angegebenen Bereichs ist nicht verfügbar.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetAdr(uint bereichNr, bool readOnly)
        {
            // The cache key is the central drive plus mode, not the Bereich number. All Bereiche
            // with the same ZentralesLaufwerk share one connection per mode, and in mapped mode
            // that connection is built from the mdb name of the first Bereich that reached this
            // drive. bereichNr 0 stands for the pool's own drive or install root.
            string cfgDrive = this.GetCentralDrive(bereichNr);
            var key = new CentralDbKey(cfgDrive, readOnly);
            if (this.adrs.TryGetValue(key, out var conn))
                cacheHits++;
            else
            {
                if (this.mappings == null)
                    conn = new VallaliaDbConnection(cfgDrive, VallaliaDbTypEnum.Adr, readOnly: readOnly);
                else
                    conn = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(bereichNr, VallaliaDbTypEnum.Adr), readOnly, this.centralCfg);
                this.adrs[key] = conn;
            }
            return conn;
        }

        /// <summary>
        /// Gibt ein Connection-Objekt zurück, über das der Zugriff auf die Datenbank Hmdzorg.mdb des angegebenen Bereichs hergestellt werden kann.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <returns><see cref="OleDbConnection"/></returns>
        /// <exception cref="BereichNotFoundException">Der angegebene Bereich existiert nicht.</exception>
        /// <exception cref="BereichUnavailableException">Die Datenbank des angegebenen Bereichs ist nicht verfügbar.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetOrg(uint bereichNr)
        {
            return this.GetOrg(bereichNr, true);
        }

        /// <summary>
        /// Gibt ein Connection-Objekt zurück, über das der Zugriff auf die Datenbank Hmdzorg.mdb des angegebenen Bereichs hergestellt werden kann.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <param name="readOnly">Wenn <see langword="true"/>, dann kann nur Lesezugriff erfolgen, wenn <see langword="false"/>, sind auch Schreiboperationen möglich.</param>
        /// <returns><see cref="VallaliaDbConnection"/></returns>
        /// <exception cref="BereichNotFoundException">Der angegebene Bereich existiert nicht.</exception>
        /// <exception cref="BereichUnavailableException">Die Datenbank des angegebenen Bereichs ist nicht verfügbar.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetOrg(uint bereichNr, bool readOnly)
        {
            // Keyed like GetAdr: one connection per central drive and mode, shared by all Bereiche
            // on that drive.
            string cfgDrive = this.GetCentralDrive(bereichNr);
            var key = new CentralDbKey(cfgDrive, readOnly);
            if (this.orgs.TryGetValue(key, out var conn))
                cacheHits++;
            else
            {
                if (this.mappings == null)
                    conn = new VallaliaDbConnection(cfgDrive, VallaliaDbTypEnum.Org, readOnly: readOnly);
                else
                    conn = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(bereichNr, VallaliaDbTypEnum.Org), readOnly, this.centralCfg);
                this.orgs[key] = conn;
            }
            return conn;
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datenbank hmdvorg.mdb des angegebenen Bereichs zurück.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        /// <exception cref="BereichNotFoundException">Der angegebene Bereich existiert nicht.</exception>
        /// <exception cref="BereichUnavailableException">Der angegebene Bereich ist nicht verfügbar.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetVorg(uint bereichNr)
        {
            return GetVorg(bereichNr, true);
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datenbank hmdvorg.mdb des angegebenen Bereichs im angegebenen Modus zurück.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        /// <exception cref="BereichNotFoundException">Der angegebene Bereich existiert nicht.</exception>
        /// <exception cref="BereichUnavailableException">Der angegebene Bereich ist nicht verfügbar.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetVorg(uint bereichNr, bool readOnly)
        {
            // Read-only and writable connections live in separate dictionaries, so one Bereich can
            // have both open at the same time.
            Dictionary<uint, VallaliaDbConnection> d;
            if (readOnly)
                d = this.vorgs;
            else
                d = this.rwVorgs;
            if (d.TryGetValue(bereichNr, out var conn))
                cacheHits++;
            else
            {
                if (this.mappings == null)
                {
                    Vorgangsbereich bereich = this.GetBereich((int)bereichNr, true);
                    // mappings is null in this branch, so Laufwerk equals wmDrive. The database
                    // path is registered under the same drive, type and number that the following
                    // constructor is given, and registration comes first.
                    VallaliaConnection.AddDbInfo(this.Laufwerk, VallaliaDbTypEnum.Vorg, bereichNr, System.IO.Path.Combine(bereich.Bereichspfad, "hmdvorg.mdb"), true);
                    conn = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Vorg, bereichNr, readOnly);
                }
                else
                    conn = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(bereichNr, VallaliaDbTypEnum.Vorg), readOnly, this.centralCfg);
                d[bereichNr] = conn;
            }
            return conn;
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datenbank hmdvstat.mdb des angegebenen Bereichs zurück.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        /// <exception cref="BereichNotFoundException">Der angegebene Bereich existiert nicht.</exception>
        /// <exception cref="BereichUnavailableException">Der angegebene Bereich ist nicht verfügbar.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetStat(uint bereichNr)
        {
            return GetStat(bereichNr, true);
        }
        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datenbank hmdvstat.mdb des angegebenen Bereichs hergestellt werden kann im angegebenen Modus zurück.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        /// <exception cref="BereichNotFoundException">Der angegebene Bereich existiert nicht.</exception>
        /// <exception cref="BereichUnavailableException">Der angegebene Bereich ist nicht verfügbar.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetStat(uint bereichNr, bool readOnly)
        {
            // Both modes share one dictionary here. The readOnly value of the call that creates
            // the connection is the one it keeps, and later calls get that same connection
            // whatever they pass.
            if (stats.TryGetValue(bereichNr, out var conn))
                cacheHits++;
            else
            {
                if (this.mappings == null)
                {
                    Vorgangsbereich bereich = this.GetBereich((int)bereichNr, true);
                    VallaliaConnection.AddDbInfo(this.wmDrive, VallaliaDbTypEnum.VStat, bereichNr, System.IO.Path.Combine(bereich.Bereichspfad, "hmdvstat.mdb"), true);
                    conn = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.VStat, bereichNr, readOnly);
                }
                else
                    conn = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(bereichNr, VallaliaDbTypEnum.VStat), readOnly, this.centralCfg);
                stats[bereichNr] = conn;
            }
            return conn;
        }

        /// <summary>
        /// Gibt ein <see cref="OleDbConnection"/>-Objekt zur Datenbank hmdpbuch.mdb zurück, die zentrale Postbucheinträge enthält.
        /// </summary>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetPostbuch()
        {
            return this.GetPostbuch(true);
        }

        /// <summary>
        /// Gibt ein <see cref="OleDbConnection"/>-Objekt zur Datenbank hmdpbuch.mdb im angegebenem Modus zurück, die zentrale Postbucheinträge enthält.
        /// </summary>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetPostbuch(bool readOnly)
        {
            // Postbuch keeps separate read-only and writable fields, so both modes can be held at
            // once; GetCockpit does the same.
            if (readOnly)
            {
                if (this.roPostbuch == null)
                    this.roPostbuch = this.mappings == null ? (new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Postbuch, readOnly: true)) :
                        VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Postbuch), true, this.centralCfg);
                else
                    cacheHits++;
                return this.roPostbuch;
            }
            else
            {
                if (this.rwPostbuch == null)
                    this.rwPostbuch = this.mappings == null ? (new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Postbuch, readOnly: false)) :
                        VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Postbuch), false, this.centralCfg);
                else
                    cacheHits++;
                return this.rwPostbuch;
            }
        }

        /// <summary>
        /// Gibt eine Jet-Verbindung zur Datenbank hmdpbuch.mdb zurück, die zentrale Postbucheinträge enthält.
        /// </summary>
        /// <returns>Ein <see cref="JetDbConnection"/>-Objekt.</returns>
        public JetDbConnection GetJetPostbuch()
        {
            // Opened with Laufwerk, so in mapped mode it receives the install root instead of a
            // drive letter.
            if (this.jetPb == null)
                this.jetPb = new JetDbConnection(this.Laufwerk, VallaliaDbTypEnum.Postbuch);
            else
                cacheHits++;
            return this.jetPb;
        }

        /// <summary>
        /// Gibt ein <see cref="OleDbConnection"/>-Objekt zur Datenbank hmdchklist.mdb zurück, die zentrale Checklisteneinträge enthält.
        /// </summary>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetCheckList()
        {
            return this.GetCheckList(true);
        }

        /// <summary>
        /// Gibt ein <see cref="OleDbConnection"/>-Objekt zur Datenbank hmdchklist.mdb im angegebenem Modus zurück, die zentrale Checklisteneinträge enthält.
        /// </summary>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetCheckList(bool readOnly)
        {
            // One field serves both modes, so readOnly only takes effect on the call that opens
            // the connection. The same holds for the other getters below that keep a single field
            // (Kalender, Zeit, Info, Haus, Termine, Tickets, ProcessManager, VCfg, Rew, RwArc).
            if (this.checklist == null)
            {
                if (this.mappings == null)
                    this.checklist = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Chkl, readOnly: readOnly);
                else
                    this.checklist = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Chkl), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.checklist;
        }

        /// <summary>
        /// Gibt ein <see cref="OleDbConnection"/>-Objekt zur Datenbank VallaliaKalender.mdb zurück, die Kalendereinträge für geplante Termine enthält.
        /// </summary>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetKalender()
        {
            return this.GetKalender(true);
        }

        /// <summary>
        /// Gibt ein <see cref="OleDbConnection"/>-Objekt zur Datenbank VallaliaKalender.mdb  im angegebenem Modus zurück, die Kalendereinträge für geplante Termine enthält..
        /// </summary>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetKalender(bool readOnly)
        {
            if (this.kalender == null)
            {
                if (this.mappings == null)
                    this.kalender = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Kalender, readOnly: readOnly);
                else
                    this.kalender = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Kalender), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.kalender;
        }

        /// <summary>
        /// Gibt ein <see cref="OleDbConnection"/>-Objekt zur Arbeitszeitendatenbank zurück.
        /// </summary>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetZeit()
        {
            return this.GetZeit(true);
        }

        /// <summary>
        /// Gibt ein <see cref="OleDbConnection"/>-Objekt zur Arbeitszeitendatenbank zurück.
        /// </summary>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetZeit(bool readOnly)
        {
            if (this.zeit == null)
            {
                if (this.mappings == null)
                    this.zeit = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Zeit, readOnly);
                else
                    this.zeit = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Zeit), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.zeit;
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datenbank Hmdinfo.mdb des zentralen Laufwerks zurück.
        /// </summary>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetInfo(bool readOnly)
        {
            if (this.info == null)
            {
                if (this.mappings == null)
                    this.info = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Info, readOnly);
                else
                    this.info = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Info), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.info;
        }
        /// <summary>
        /// Gets an open connection for the central house list database.
        /// </summary>
        /// <param name="readOnly">Whether the database should be opened in read-only mode.</param>
        /// <returns>An <see cref="OleDbConnection" /> object.</returns>
        public VallaliaDbConnection GetHaus(bool readOnly)
        {
            if (this.haus == null)
            {
                if (this.mappings == null)
                    this.haus = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Haus, readOnly);
                else
                    this.haus = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Haus), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.haus;
        }

        /// <summary>
        /// Gets an open connection for the termine.mdb database.
        /// </summary>
        /// <param name="readOnly">Whether the database should be opened in read-only mode.</param>
        /// <returns>An <see cref="OleDbConnection"/> object.</returns>
        public VallaliaDbConnection GetTermine(bool readOnly)
        {
            if (this.termin == null)
            {
                if (this.mappings == null)
                    this.termin = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Termine, readOnly);
                else
                    this.termin = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Termine), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.termin;
        }

        /// <summary>
        /// Gets an open connection for the global ticketdb.mdb database.
        /// </summary>
        /// <param name="readOnly">Whether the database should be opened in read-only mode.</param>
        /// <returns>An <see cref="OleDbConnection" /> object.</returns>
        public VallaliaDbConnection GetTickets(bool readOnly)
        {
            if (this.ticket == null)
            {
                if (this.mappings == null)
                    this.ticket = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Tickets, readOnly);
                else
                    this.ticket = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Tickets), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.ticket;
        }

        /// <summary>
        /// Connection to the ProzessManager database, cached like the other single-field databases.
        /// </summary>
        public VallaliaDbConnection GetProcessManager(bool readOnly)
        {
            if (this.processManager == null)
            {
                if (this.mappings == null)
                    this.processManager = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.ProzessManager, readOnly);
                else
                    this.processManager = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.ProzessManager), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.processManager;
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datenbank Hmdvcfg.mdb des zentralen Laufwerks zurück.
        /// </summary>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetVCfg()
        {
            return this.GetVCfg(true);
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datenbank Hmdvcfg.mdb des zentralen Laufwerks im angegebenem Modus zurück.
        /// </summary>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetVCfg(bool readOnly)
        {
            if (this.vcfg == null)
            {
                if (this.mappings == null)
                    this.vcfg = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Vcfg, readOnly);
                else
                    this.vcfg = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Vcfg), readOnly, this.centralCfg);
            }
            else
                cacheHits++;
            return this.vcfg;
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datenbank Hmdicockpit.mdb des zentralen Laufwerks im angegebenem Modus zurück.
        /// </summary>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="VallaliaDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetCockpit(bool readOnly)
        {
            if (readOnly)
            {
                if (this.roCockpit == null)
                {
                    if (this.mappings == null)
                        this.roCockpit = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Cockpit, true);
                    else
                        this.roCockpit = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Cockpit), true, this.centralCfg);
                }
                else
                    cacheHits++;
                return this.roCockpit;
            }
            else
            {
                if (this.rwCockpit == null)
                {
                    if (this.mappings == null)
                        this.rwCockpit = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Cockpit, false);
                    else
                        this.rwCockpit = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Cockpit), false, this.centralCfg);
                }
                else
                    cacheHits++;
                return this.rwCockpit;
            }
        }

        /// <summary>
        /// Gibt  ein Verbindungsobjekt zum dem im Laufwerk-Objekt für das Archiv angegebenen Server zurück.
        /// </summary>
        /// <returns>Ein <see cref="VallaliaDbConnection"/>-Objekt.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public VallaliaDbConnection GetArchivServerConnection()
        {
            if (this.arcSrvConn == null)
            {
                if (this.mappings == null)
                    this.arcSrvConn = VallaliaConnection.GetArchivServerConnection(this.wmDrive);
                else
                {
                    // In mapped mode the archive server connection is built from the central
                    // configuration with user and password authentication. The password is stored
                    // encoded there and decoded just before the connection is created.
                    string pwd = VallaliaCfg.DecodePassword(this.centralCfg.ArchivServerPassword);
                    this.arcSrvConn = new VallaliaDbConnection((ServerTypes)this.centralCfg.ArchivServerType, this.centralCfg.ArchivServerName,
                        this.centralCfg.ArchivServerPort, MsSQLAuthTypes.UserPassword, this.centralCfg.ArchivServerUser, pwd, this.centralCfg.ArchivServerDatabase);
                }
            }
            else
                cacheHits++;
            return this.arcSrvConn;
        }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob ein Archivserver genutzt wird.
        /// </summary>
        public bool HasArchivServer =>
            this.mappings == null ? VallaliaConnection.ArchivServerActive(this.Laufwerk) : this.centralCfg.ArchivServerConfigured;

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datei hmdrew.mdb des zentralen Laufwerks zurück.
        /// </summary>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetRew()
        {
            return this.GetRew(true);
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datei hmdrew.mdb des zentralen Laufwerks im angegebenen Modus zurück.
        /// </summary>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datenbank im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetRew(bool readOnly)
        {
            if (this.vallaliaRew == null)
                this.vallaliaRew = this.mappings == null ? (new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Rew, readOnly)) :
                    VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.Rew), readOnly, this.centralCfg);
            else
                cacheHits++;
            return this.vallaliaRew;
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datei hmdrwarc.mdb zurück, die sich im zentralen Archivlaufwerk befindet.
        /// </summary>
        /// <returns>Ein <see cref="VallaliaDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetRwArc()
        {
            return this.GetRwArc(true);
        }

        /// <summary>
        /// Gibt ein Verbindungsobjekt zur Datei hmdrwarc.mdb zurück, die sich im zentralen Archivlaufwerk befindet.
        /// </summary>
        /// <param name="readOnly">Wenn <see langword="true"/>, wird die Datei im schreibgeschützten Modus geöffnet, anderenfalls unterliegt sie der Sperrung durch andere Prozesse.</param>
        /// <returns>Ein <see cref="VallaliaDbConnection"/>-Objekt.</returns>
        public VallaliaDbConnection GetRwArc(bool readOnly)
        {
            if (this.vallaliaRwArc == null)
            {
                if (this.mappings == null)
                    this.vallaliaRwArc = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.RwArchiv, readOnly);
                else
                    this.vallaliaRwArc = VallaliaDbConnection.GetUncheckedConnection(this.GetMappedMdbName(0, VallaliaDbTypEnum.RwArchiv), readOnly, this.centralCfg);
            }
            else
                cacheHits++;

            return this.vallaliaRwArc;
        }

        /// <summary>
        /// Gibt ein Connection-Objekt zur angegebenen Mandantendatenbank (Anwenderprogramm, nur lesender Zugriff) zurück.
        /// </summary>
        /// <param name="mandantennummer">Die Nummer der gewünschten Mandantendatenbank.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetMand(uint mandantennummer)
        {
            return this.GetMand(mandantennummer, false);
        }

        /// <summary>
        /// Gibt ein Connection-Objekt zur angegebenen Mandantendatenbank im <paramref name="readWrite"/> ermittelten Modus zurück.
        /// </summary>
        /// <param name="mandantennummer">Die Nummer der Mandantendatenbank.</param>
        /// <param name="readWrite">Wenn <see langword="true"/>, wird die Datenbank im schreibenden Modus zurückgegeben.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetMand(uint mandantennummer, bool readWrite)
        {
            // Mandant databases are only reached through a drive letter. With mappings the call
            // throws before any lookup.
            if (this.mappings != null)
                throw new NotSupportedException("Eine Verbindung zu einer Manantendatenbank kann mit Laufwerkmappings nicht hergestellt werden.");

            // readWrite false is stored as readOnly true, so the overload without a mode opens the
            // database read-only.
            MandDbKey key = new MandDbKey(mandantennummer, VallaliaDbTypEnum.Mand, !readWrite);
            if (this.mands.TryGetValue(key, out var conn))
                cacheHits++;
            else
            {
                conn = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.Mand, mandantennummer, !readWrite);
                this.mands[key] = conn;
            }
            return conn;
        }

        /// <summary>
        /// Gibt ein Connection-Objekt zur Datenbank für Dokumente (hmdmatt.mdb) des angegebenen Mandanten im angegebenen Modus zurück.
        /// </summary>
        /// <param name="mandantennummer">Die Nummer des Mandanten, dessen Datenbank für Dokumente angesprochen werden soll.</param>
        /// <param name="readWrite">Wenn <see langword="true"/>, wird die Datenbank im schreibenden Modus zurückgegeben.</param>
        /// <returns>Ein <see cref="OleDbConnection"/>-Objekt.</returns>
        [CLSCompliant(false)]
        public VallaliaDbConnection GetMandAtt(uint mandantennummer, bool readWrite)
        {
            if (this.mappings != null)
                throw new NotSupportedException("Eine Verbindung zu einer Manantendatenbank kann mit Laufwerkmappings nicht hergestellt werden.");
            // Mand and MandAtt connections of one Mandant share the mands dictionary and differ
            // only through dbTyp in the key.
            MandDbKey key = new MandDbKey(mandantennummer, VallaliaDbTypEnum.MandAtt, !readWrite);
            if (this.mands.TryGetValue(key, out var conn))
                cacheHits++;
            else
            {
                conn = new VallaliaDbConnection(this.wmDrive, VallaliaDbTypEnum.MandAtt, mandantennummer, !readWrite);
                this.mands[key] = conn;
            }
            return conn;
        }

        /// <summary>
        /// Entfernt die Verbindung aus dem <see cref="VallaliaConnectionPool"/>-Objekt.
        /// </summary>
        /// <param name="connection">Die zu entfernende Verbindung.</param>
        /// <returns><see langword="true"/>, wenn die Verbindung entfernt wurde, anderenfalls <see langword="false"/>.</returns>
        public bool DisposeConnection(VallaliaDbConnection connection)
        {
            // is the connection in one of the Dictionaries?
            foreach (var entry in this.vorgs)
            {
                if (object.ReferenceEquals(entry.Value, connection))
                {
                    // Remove is followed at once by return, so the enumerator is never advanced
                    // after the dictionary has changed. Continuing the loop after Remove would
                    // throw InvalidOperationException.
                    this.vorgs.Remove(entry.Key);
                    connection.Dispose();
                    return true;
                }
            }
            foreach (var entry in this.rwVorgs)
            {
                if (object.ReferenceEquals(entry.Value, connection))
                {
                    this.rwVorgs.Remove(entry.Key);
                    connection.Dispose();
                    return true;
                }
            }
            foreach (var entry in this.stats)
            {
                if (object.ReferenceEquals(entry.Value, connection))
                {
                    this.stats.Remove(entry.Key);
                    connection.Dispose();
                    return true;
                }
            }
            // or one of the specific connections?
            if (object.ReferenceEquals(connection, this.roPostbuch))
            {
                roPostbuch.Dispose();
                roPostbuch = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.rwPostbuch))
            {
                rwPostbuch.Dispose();
                rwPostbuch = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.checklist))
            {
                this.checklist.Dispose();
                this.checklist = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.vcfg))
            {
                this.vcfg.Dispose();
                this.vcfg = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.arcSrvConn))
            {
                this.arcSrvConn.Dispose();
                this.arcSrvConn = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.roCockpit))
            {
                roCockpit.Dispose();
                roCockpit = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.rwCockpit))
            {
                rwCockpit.Dispose();
                rwCockpit = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.kalender))
            {
                this.kalender.Dispose();
                this.kalender = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.zeit))
            {
                this.zeit.Dispose();
                this.zeit = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.info))
            {
                this.info.Dispose();
                this.info = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.haus))
            {
                this.haus.Dispose();
                this.haus = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.termin))
            {
                this.termin.Dispose();
                this.termin = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.ticket))
            {
                this.ticket.Dispose();
                this.ticket = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.processManager))
            {
                this.processManager.Dispose();
                this.processManager = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.vallaliaRew))
            {
                this.vallaliaRew.Dispose();
                this.vallaliaRew = null;
                return true;
            }
            if (object.ReferenceEquals(connection, this.vallaliaRwArc))
            {
                this.vallaliaRwArc.Dispose();
                this.vallaliaRwArc = null;
                return true;
            }

            foreach (var entry in this.orgs)
            {
                if (object.ReferenceEquals(entry.Value, connection))
                {
                    this.orgs.Remove(entry.Key);
                    connection.Dispose();
                    return true;
                }
            }

            foreach (var entry in this.adrs)
            {
                if (object.ReferenceEquals(entry.Value, connection))
                {
                    this.adrs.Remove(entry.Key);
                    connection.Dispose();
                    return true;
                }
            }

            foreach (var entry in this.mands)
            {
                if (object.ReferenceEquals(entry.Value, connection))
                {
                    this.mands.Remove(entry.Key);
                    connection.Dispose();
                    return true;
                }
            }
            // Connections are matched by reference only, so a connection this pool does not hold
            // is left undisposed and false is returned.
            return false;
        }

        /// <summary>
        /// Alle gespeicherten Datenbankverbindungen entfernen.
        /// </summary>
        public void DisposeConnections()
        {
            // Fields are set to null and dictionaries cleared, so the pool stays usable and the
            // next getter call opens a fresh connection.
            if (this.roPostbuch != null)
            {
                this.roPostbuch.Dispose();
                this.roPostbuch = null;
            }
            if (this.rwPostbuch != null)
            {
                this.rwPostbuch.Dispose();
                this.rwPostbuch = null;
            }
            if (this.checklist != null)
            {
                this.checklist.Dispose();
                this.checklist = null;
            }
            if (this.vcfg != null)
            {
                this.vcfg.Dispose();
                this.vcfg = null;
            }
            if (this.vallaliaRew != null)
            {
                this.vallaliaRew.Dispose();
                this.vallaliaRew = null;
            }
            if (this.vallaliaRwArc != null)
            {
                this.vallaliaRwArc.Dispose();
                this.vallaliaRwArc = null;
            }
            if (this.arcSrvConn != null)
            {
                this.arcSrvConn.Dispose();
                this.arcSrvConn = null;
            }
            if (this.roCockpit != null)
            {
                this.roCockpit.Dispose();
                this.roCockpit = null;
            }
            if (this.rwCockpit != null)
            {
                this.rwCockpit.Dispose();
                this.rwCockpit = null;
            }
            if (this.jetPb != null)
            {
                this.jetPb.Dispose();
                this.jetPb = null;
            }
            if (this.kalender != null)
            {
                this.kalender.Dispose();
                this.kalender = null;
            }
            if (this.zeit != null)
            {
                this.zeit.Dispose();
                this.zeit = null;
            }
            if (this.info != null)
            {
                this.info.Dispose();
                this.info = null;
            }
            if (this.haus != null)
            {
                this.haus.Dispose();
                this.haus = null;
            }
            if (this.termin != null)
            {
                this.termin.Dispose();
                this.termin = null;
            }
            if (this.ticket != null)
            {
                this.ticket.Dispose();
                this.ticket = null;
            }
            if (this.processManager != null)
            {
                this.processManager.Dispose();
                this.processManager = null;
            }

            DisposeConnections(this.orgs);
            DisposeConnections(this.adrs);
            DisposeConnections(this.vorgs);
            DisposeConnections(this.rwVorgs);
            DisposeConnections(this.stats);
            DisposeConnections(this.mands);
        }

        /// <summary>
        /// Anzahl der von dem Pool verwalteten Verbindungsobjekte.
        /// </summary>
        public int ConnectionCount
        {
            get
            {
                // Every cached connection field has to appear here and in DisposeConnections. A
                // field left out is neither counted nor released with the others.
                int count = this.adrs.Count + this.orgs.Count + this.vorgs.Count + this.rwVorgs.Count + this.stats.Count + this.mands.Count;
                if (this.roPostbuch != null)
                    ++count;
                if (this.rwPostbuch != null)
                    ++count;
                if (this.checklist != null)
                    ++count;
                if (this.vcfg != null)
                    ++count;
                if (this.vallaliaRew != null)
                    ++count;
                if (this.vallaliaRwArc != null)
                    ++count;
                if (this.arcSrvConn != null)
                    ++count;
                if (this.roCockpit != null)
                    ++count;
                if (this.rwCockpit != null)
                    ++count;
                if (this.jetPb != null)
                    ++count;
                if (this.kalender != null)
                    ++count;
                if (this.zeit != null)
                    ++count;
                if (this.info != null)
                    ++count;
                if (this.haus != null)
                    ++count;
                if (this.termin != null)
                    ++count;
                if (this.ticket != null)
                    ++count;
                if (this.processManager != null)
                    ++count;
                return count;
            }
        }

        /// <summary>
        /// Number of connections retrieved from the pool, but not opened by it. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static int CacheHits => cacheHits;

        /// <summary>
        /// Laufwerk der zentralen Datenbanken eines Bereichs.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <returns>Laufwerk der zentralen Datenbanken eines Bereichs.</returns>
        [CLSCompliant(false)]
        public string GetCentralDrive(uint bereichNr)
        {
            // Bereich 0 means the pool's own drive. Other Bereiche give their ZentralesLaufwerk in
            // lower case, matching wmDrive, which is stored in lower case as well.
            if (bereichNr == 0)
                return this.mappings == null ? this.wmDrive : this.mappings.InstallRoot;
            return this.GetBereich((int)bereichNr, true).ZentralesLaufwerk.ToLower();
        }

        /// <summary>
        /// Gibt einen Wert zurück, der bestimmt, ob ein Bereich zum gleichen Laufwerk wie die <see cref="VallaliaConnectionPool"/> gehört.
        /// </summary>
        /// <param name="bereichNr">Die Bereichsnummer.</param>
        /// <returns><see langword="true"/>, wenn die Bereichsnummer <paramref name="bereichNr"/> zum gleichen Laufwerk gehört und anderenfalls <see langword="false"/>.</returns>
        [CLSCompliant(false)]
        public bool IsBereichCentral(uint bereichNr)
        {
            // Unknown and unavailable Bereiche count as not central. Otherwise the drive names are
            // compared ignoring case.
            if (bereichNr == 0)
                return true; // Hauptlaufwerk
            var bereich = this.GetBereich((int)bereichNr, false);
            if (bereich == null || !bereich.Available)
                return false;
            return string.Equals(this.Laufwerk, bereich.ZentralesLaufwerk, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gibt den Bereichspfadnamen für die Bereichsnummer.
        /// </summary>
        /// <param name="bereichNr">Bereichsnummer.</param>
        public string GetBereichspfad(int bereichNr)
        {
            // false is passed, so an unavailable Bereich still yields its path. A Bereich number
            // that does not exist gives null from GetBereich, and Bereichspfad is read from it
            // directly.
            return GetBereich(bereichNr, false).Bereichspfad;
        }

        /// <summary>
        /// Geschlossene OLE-DB-Verbindungen aus dem Poolmanager entfernen.
        /// </summary>
        /// <remarks>
        /// Allgemeiner Anwendungsfall ist die Reparatur einer Datenbank.
        /// </remarks>
        public static void ReleaseOleDbPool()
        {
            ReleaseOleDbPool(true);
        }

        /// <summary>
        /// Geschlossene OLE-DB-Verbindungen aus dem Poolmanager entfernen.
        /// </summary>
        /// <param name="wait">Angabe, ob auf die Finalisierung der Verbindung gewartet werden soll.</param>
        /// <remarks>
        /// Allgemeiner Anwendungsfall ist die Reparatur einer Datenbank.
        /// </remarks>
        public static void ReleaseOleDbPool(bool wait)
        {
            // Nothing is released until OleDbConnectionClosed has been set to true.
            if (!OleDbConnectionClosed)
                return;

            OleDbConnection.ReleaseObjectPool();
            System.GC.Collect();
            // The first Collect leaves unreferenced connections waiting for finalization.
            // WaitForPendingFinalizers lets those finalizers run, and the second Collect reclaims
            // what they released. The flag is reset only after this full sequence, so a call with
            // wait false leaves it set and the next call releases the pool again.
            if (wait)
            {
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                OleDbConnectionClosed = false;
                Trace.TraceInformation("OleDbPool freigegeben.");
            }
        }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob Connection-Pooling genutzt werden kann (nur verfügbar in einer ausführbaren Programmdatei).
        /// </summary>
        /// <remarks>
        /// Betroffen ist nur die Datenbankanbindung mit der OLE-DB 4.0-Schnittstelle für Microsoft Access-Datenbanken. Über den Setter kann das Pooling deaktiviert werden.
        /// </remarks>
        public static bool IsOleDbPoolAvailable
        {
            get
            {
                if (oledbPoolingDisabled)
                    return false;

                // gotEntryAssembly is 0 while undetermined, 1 when an entry assembly exists
                // (pooling usable) and 2 when there is none. It is checked again under syncRoot so
                // the lookup is done once even when threads race.
                if (gotEntryAssembly == 0)
                {
                    lock (syncRoot)
                    {
                        if (gotEntryAssembly == 0)
                        {
                            if (Assembly.GetEntryAssembly() == null)
                            {
                                using (var proc = System.Diagnostics.Process.GetCurrentProcess())
                                {
                                    string procName = proc.ProcessName;
                                }
                                gotEntryAssembly = 2;
                            }
                            else
                                gotEntryAssembly = 1;
                        }
                    }
                }
                return gotEntryAssembly == 1;
            }
            // The setter only writes the disable flag. Setting true clears it but cannot make
            // pooling available in a process without an entry assembly, where the getter still
            // returns false.
            set { oledbPoolingDisabled = !value; }
        }

        /// <summary>
        /// Leert den Cache der Vorgangsbereiche.
        /// </summary>
        public static void ClearBereichCache()
        {
            DbInfoCache.ClearBereiche();
        }

        ///<summary>
        /// Nummer des einzigen Einzelplatzbereichs auf diesem Routingverzeichnis oder 0, wenn es mehrere Bereiche gibt.
        ///</summary>
        public int SingleBereichNr
        {
            get
            {
                var bereich = DbInfoCache.GetSingleBereich(this.Laufwerk);
                // 0 when the routing directory has several Bereiche or none.
                return bereich == null ? 0 : bereich.Nummer;
            }
        }

        #endregion

        #region Hilfsmethoden

        /// <summary>
        /// Gibt einen Vorgangsbereich zurück oder löst eine Exception aus.
        /// </summary>
        /// <param name="bereichNr">Nummer des Vorgangsbereichs.</param>
        /// <param name="throwIfUnavailable">When <see langword="true"/> an exception is thrown if the <see cref="Vorgangsbereich" /> is not available.</param>
        /// <returns><see cref="Vorgangsbereich"/></returns>
        private Vorgangsbereich GetBereich(int bereichNr, bool throwIfUnavailable)
        {
            // Numbers above int.MaxValue arrive here negative after the uint-to-int cast and are
            // rejected along with 0. For example, 3000000000 becomes -1294967296.
            if (bereichNr < 1)
                throw new ArgumentException($"Keine Bereichsnummer angegeben.", nameof(bereichNr));
            // GetOrg(0) goes through GetCentralDrive(0), which answers from wmDrive or InstallRoot
            // without calling GetBereich. So the Bereich lookup reads the org database of the
            // pool's own drive. GetCentralDrive must keep handling 0 itself, or GetOrg and
            // GetBereich would call each other without end.
            var bereich = DbInfoCache.GetBereich(this.Laufwerk, this.GetOrg(0), bereichNr);
            // In mapped mode a Bereich has its drives resolved once, when its Mappings are still
            // null. Later lookups of the same object skip this step.
            if (this.mappings != null && bereich != null && bereich.Mappings == null)
                bereich.ResolveDrives(this.mappings);

            if (throwIfUnavailable)
            {
                if (bereich == null)
                    throw new BereichNotFoundException((uint)bereichNr);
                if (!bereich.Available)
                    throw new BereichUnavailableException(bereichNr);
            }
            return bereich;
        }

        private string GetMappedMdbName(uint bereichNr, VallaliaDbTypEnum db)
        {
            if (this.mappings == null)
                throw new InvalidOperationException("Es sind keine Laufwerkmappings definiert.");
            VallaliaDbDefinition dbDef = VallaliaDbDefinition.GetDefinition(db);
            // Central databases come from the central data directory. With centralDataDir
            // "X:\winhmd\daten", Verzeichnis "v" and name "n", the result is
            // "X:\winhmd\daten\v\n.mdb".
            if (bereichNr == 0)
                return Path.Combine(this.centralDataDir, dbDef.Verzeichnis, dbDef.DatenbankName + ".mdb");
            var bereich = GetBereich((int)bereichNr, true);
            string mdb;
            switch (dbDef.DbTyp)
            {
                case VallaliaDatenbankTyp.ZentraleDatenbank:
                    // Central databases of a Bereich sit beside the parent of ZentralerPfad. With
                    // ZentralerPfad "X:\a\b" the result is "X:\a\<Verzeichnis>\<Name>.mdb".
                    // Vorgang databases sit directly in Bereichspfad without a Verzeichnis. Other
                    // database types throw.
                    mdb = Path.Combine(Directory.GetParent(bereich.ZentralerPfad).FullName, dbDef.Verzeichnis, dbDef.DatenbankName + ".mdb");
                    break;
                case VallaliaDatenbankTyp.Vorgangsdatenbank:
                    mdb = Path.Combine(bereich.Bereichspfad, dbDef.DatenbankName + ".mdb");
                    break;
                default:
                    throw new NotSupportedException($"Verbindungen zu Datenbanken vom Typ {dbDef.DbTyp} über UNC-Pfade werden nicht unterstützt.");
            }
            return mdb;
        }

        /// <summary>
        /// Disposes every connection in the dictionary and empties it.
        /// </summary>
        private static void DisposeConnections(System.Collections.IDictionary connections)
        {
            // Values are disposed first and the dictionary is cleared only after the loop, since
            // clearing inside it would invalidate the enumerator. Every value is cast to
            // VallaliaDbConnection, so only dictionaries with that value type may be passed.
            foreach (VallaliaDbConnection conn in connections.Values)
                conn.Dispose();
            connections.Clear();
        }

        /// <summary>
        /// Bereinigt nicht verwaltete und verwaltete Ressourcen. 
        /// </summary>
        /// <param name="disposing">Wenn auf <see langword="true"/> festgelegt, werden sowohl verwaltete als auch nicht verwaltete Ressourcen bereinigt. Wenn auf <see langword="false"/> festgelegt, 
        /// werden nur nicht verwaltete Ressourcen bereinigt.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the registration in the current thread's dictionary is removed here.
            // Connections are released only when disposing is true, because during finalization
            // they may already have been finalized themselves.
            if (activePools != null && activePools.TryGetValue(this.Laufwerk, out var wr) && object.ReferenceEquals(wr.Target, this))
                activePools.Remove(this.Laufwerk);
            if (disposing)
                this.DisposeConnections();
        }

        /// <summary>
        /// Bereinigt alle von VallaliaConnectionPool verwendeten Ressourcen.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do.
            System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Schlüssel für Verbindungen zu zentralen Datenbanken eines Laufwerks.
        /// </summary>
        [DebuggerDisplay("{dbDrive} ReadOnly: {readOnly}")]
        private class CentralDbKey : IEquatable<CentralDbKey>
        {
            private readonly bool readOnly;
            private readonly string dbDrive;
            private readonly int hashCode;

            internal CentralDbKey(string drive, bool readOnly)
            {
                this.dbDrive = drive;
                this.readOnly = readOnly;
                // Negating the hash for read-only keeps the two modes of one drive apart. If the
                // drive hashes to 12345, the read-only key hashes to -12345 and the writable key
                // to 12345. A drive hash of 0 gives both modes the same hash, and Equals still
                // separates them by readOnly. The hash ignores case just as Equals does, so drive
                // strings that differ only in case form one key.
                this.hashCode = (readOnly ? -1 : 1) * StringComparer.OrdinalIgnoreCase.GetHashCode(this.dbDrive);
            }

            public override int GetHashCode() => this.hashCode;

            /// <summary>
            /// Dictionary's default comparer uses this IEquatable Equals together with GetHashCode.
            /// Equals(object) is not overridden, so comparisons through object stay reference
            /// comparisons.
            /// </summary>
            public bool Equals(CentralDbKey other) =>
                other == null ? false :
                this.readOnly == other.readOnly && String.Equals(this.dbDrive, other.dbDrive, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Key for Mandant connections made of Mandant number, database type and mode.
        /// </summary>
        [DebuggerDisplay("{mdNummer} {dbTyp} R/W: {!readOnly}")]
        private class MandDbKey : IEquatable<MandDbKey>
        {
            private readonly int hashcode;
            private readonly bool readOnly;
            private readonly uint mdNummer;
            private readonly VallaliaDbTypEnum dbTyp;

            internal MandDbKey(uint mdNummer, VallaliaDbTypEnum dbTyp, bool readOnly)
            {
                this.mdNummer = mdNummer;
                this.readOnly = readOnly;
                this.dbTyp = dbTyp;
                // The number is combined with the type hash by XOR and the result is negated for
                // read-only. For example, a given Mandant and type produce hash h when writable
                // and -h when read-only.
                this.hashcode = (readOnly ? -1 : 1) * (mdNummer.GetHashCode() ^ dbTyp.GetHashCode());
            }

            public override int GetHashCode() => this.hashcode;

            public bool Equals(MandDbKey other)
            {
                if (other == null)
                    return false;
                if (object.ReferenceEquals(this, other))
                    return true;
                // Equal keys always have equal hash codes, since both are built from the same
                // three fields, so differing hashes end the comparison early.
                if (this.hashcode != other.hashcode)
                    return false;
                return this.readOnly == other.readOnly && this.mdNummer == other.mdNummer && this.dbTyp == other.dbTyp;
            }
        }
    }
}
