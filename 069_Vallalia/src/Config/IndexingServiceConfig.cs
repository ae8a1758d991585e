using Vallalia.Kanzlei;
using Vallalia.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace Vallalia.Config {
    /// <summary>
    /// Konfigurationseinstellungen des Indizierungsdienstes für die Dokumente einer Kanzleiinstallation.
    /// </summary>
    [DebuggerDisplay("Local: {isLocalInstance}, FileName: {fileName}")]
    [Guid("0B8FD23C-2FD6-44BF-B4BC-B031E0DEBB29")]
    [Serializable]
    public sealed class IndexingServiceConfig : IDataErrorInfo {
        /// <summary>
        /// Die Vorgabe für das maximal akzeptierte Alter einer angezeigten Datei.
        /// </summary>
        public const int DefaultMaxAccessAttachmentAge = 3;

        /// <summary>
        /// Die Vorgabe für die Pausendauer nach Übertragung einer Datei bei Mehrkernbetrieb bzw. für die Dauer zwischen der Auswahl von Dateien.
        /// </summary>
        public const int DefaultThrottleSeconds = 20;

        /// <summary>
        /// Das Unterverzeichnis des Arbeitspfads.
        /// </summary>
        public static readonly string WorkingDirName = "VallaliaDocIdxSvc";

        /// <summary>
        /// Die Größe des Zwischenspeichers für jeden Indexerstellungsprozess.
        /// <para>Die Größe muss auf 64 KB aufgerundet sein.</para>
        /// </summary>
        public static readonly int BufferSize = 2*64*1024;

        private static IndexingServiceConfig defaultInstance;

        private readonly string fileName;
        private readonly int cpuCount;

        private int maxConcurrentJobs;
        private bool useExternalMailFilter;
        private string workingPath;

        [NonSerialized]
        private readonly bool isLocalInstance;
        [NonSerialized]
        private string workingDirectory;

        private SortedDictionary<string, VallaliaInstallConfig> configDict;
        [NonSerialized]
        private System.Collections.ObjectModel.ReadOnlyCollection<VallaliaInstallConfig> configCollection;
        private string networkUserName;
        private string networkUserEncryptedPassword;
        [NonSerialized]
        private WindowsIdentity networkUser;
        [NonSerialized]
        private Exception networkUserException;
        /// <summary>
        /// Erzeugt ein neues Server-Konfigurations-Objekt.
        /// </summary>
        public IndexingServiceConfig() {
            ServicePort = 5435;
            cpuCount = Environment.ProcessorCount;
            if (cpuCount < 1) {
                cpuCount = 1;
            }
            MaxConcurrentJobs = cpuCount;
            ThrottleSeconds = DefaultThrottleSeconds;
            MaxAccessAttachmentAge = DefaultMaxAccessAttachmentAge;
            WeekPlan = new WeekTimePlan();
            ProxySettings = new ProxySettings();
            isLocalInstance = true;
        }

        /// <summary>
        /// Erzeugt das Konfigurations-Objekt für die angegebene Konfigurationsdatei.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal IndexingServiceConfig(string fileName)
            : this() {
            this.fileName = fileName;
        }

        /// <summary>
        /// Liefert ein gemeinsames Konfigurationsobjekt der lokalen Instanz.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IndexingServiceConfig Default {
            get {
                if (defaultInstance == null) {
                    defaultInstance = IndexingConfigManager.GetLocalConfig();
                    if (defaultInstance == null) {
                        defaultInstance = new IndexingServiceConfig();
                    }
                }
                return defaultInstance;
            }
        }

        /// <summary>
        /// Die Zeitpläne der einzelnen Tage für die Arbeit des Dienstes.
        /// </summary>
        public WeekTimePlan WeekPlan { get; private set; }

        /// <summary>
        /// Die Angaben zur Proxy-Konfiguration.
        /// </summary>
        public ProxySettings ProxySettings { get; private set; }

        /// <summary>
        /// Gibt an, ob der Dienst externe Programm-Komponenten zum Filtern einer eingebetteten Outlook-Mail nutzt.
        /// </summary>
        [DefaultValue(false)]
        public bool UseExternalMailFilter {
            get {
                if (isLocalInstance)
                    return useExternalMailFilter;

                return useExternalMailFilter && ServerHasEmlIFilter;
            }
            set { useExternalMailFilter = value; }
        }

        /// <summary>
        /// Die Portnummer, auf der der Dienst Anfragen beantwortet.
        /// </summary>
        [DefaultValue(5435)]
        public int ServicePort { get; set; }

        /// <summary>
        /// Informiert die laufenden Indexierungsjobs über die Pause, die sie bei einer Indexierung vornehmen sollen.
        /// </summary>
        [DefaultValue(IndexingServiceConfig.DefaultThrottleSeconds)]
        public int ThrottleSeconds { get; set; }
        /// <summary>
        /// Liefert die Anzahl der Installationen in der Konfigurationdatei des Servers.
        /// </summary>
        public int VallaliaRootCount {
            get {
                if (configDict != null)
                    return configDict.Count;

                return 0;
            }
        }

        /// <summary>
        /// Liefert eine schreibgeschützte Auflistung der bekannten Installationsverzeichnisse.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<VallaliaInstallConfig> VallaliaConfigs {
            get {
                if (configCollection == null) {
                    List<VallaliaInstallConfig> configList;
                    if (configDict == null)
                        configList = new List<VallaliaInstallConfig>();
                    else
                        configList = new List<VallaliaInstallConfig>(configDict.Values);

                    configCollection = configList.AsReadOnly();
                }
                return configCollection;
            }
        }

        /// <summary>
        /// Liefert die maximale Anzahler der Prozesse, die gleichzeitg zum Indizieren von Dateien
        /// gestartet werden dürfen.
        /// </summary>
        public int MaxConcurrentJobs {
            get { return maxConcurrentJobs; }
            set {
                if (value < 1) {
                    maxConcurrentJobs = 1;
                }
                else if (value > cpuCount) {
                    maxConcurrentJobs = cpuCount;
                }
                else {
                    maxConcurrentJobs = value;
                }
            }
        }

        /// <summary>
        /// Liefert oder setzt Zeitspanne, in Tagen, die die Anhangsdateien gesichert werden sollen
        /// um insbesondere wiederholte Extraktion des Textinhalts in Zeitfensterkonfiguration zu vermeiden.
        /// </summary>
        /// <value>Die Zeitspanne in Tagen.</value>
        /// <remarks>Default ist 3 Tage.</remarks>
        [DefaultValue(3)]
        public int MaxAccessAttachmentAge { get; set; }

        /// <summary>
        /// Liefert die Anzahl der Prozessorkerne.
        /// </summary>
        public int CPUCount {
            get { return cpuCount; }
        }

        /// <summary>
        /// Legt fest, ob die VallaliaUpdIni-Prüfung beim Start des Dienstes abgeschaltet ist.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public bool VallaliaUpdIniCheckingDisabled { get; set; }

        /// <summary>
        /// Liefert einen Wert, der angibt, ob der Administratorzugriff zur Laufzeit per Clientanwendung zulässig ist.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowRemoteAdmin { get; set; }

        /// <summary>
        /// Liefert eine Prüfsumme des Kennworts, das zum Zugriff auf die geschützen Serveranwendungs-Funktionen benötigt wird.
        /// </summary>
        public string RemoteAdminPassHash { get; set; }

        /// <summary>
        /// Der lokale Pfad des Arbeitsverzeichnisses. Wird hieran etwas geändert,
        /// ändert sich auch das Verzeichnis im Objekt <see cref="WorkingDirectory"/>.
        /// </summary>
        public string WorkingPath {
            get { return workingPath; }
            set {
                if (value != workingPath) {
                    workingDirectory = null;
                    workingPath = value;
                }
            }
        }

        /// <summary>
        /// Liefert das Unterverzeichnis <see cref="WorkingDirName"/> im Arbeitspfad, oder eine leere Zeichenfolge, wenn kein Arbeitspfad hinterlegt ist.
        /// </summary>
        public string WorkingDirectory {
            get {
                if (workingDirectory == null) {
                    if (string.IsNullOrEmpty(WorkingPath)) {
                        workingDirectory = string.Empty;
                    }
                    else {
                        workingDirectory = System.IO.Path.Combine(WorkingPath, WorkingDirName);
                    }
                }
                return workingDirectory;
            }
        }

        /// <summary>
        /// Gibt an, ob die lokale Konfiguration des Servers feststellen konnte, dass der hinterlegte IFilter .eml-Dateien nativ unterstützt.
        /// </summary>
        public bool ServerHasEmlIFilter { get; set; }

        /// <summary>
        /// Programmspezifische Fehler zum Objekt.
        /// </summary>
        public string Error {
            get {
                StringBuilder sb = new StringBuilder();
                if (VallaliaRootCount == 0) {
                    sb.AppendLine("Keine Installationen angegeben.");
                }

                foreach (string prop in new string[] { "WorkingPath", "ServicePort", "MaxConcurrentJobs", "AllowRemoteAdmin" }) {
                    string msg = ((IDataErrorInfo)this)[prop];
                    if (!string.IsNullOrEmpty(msg)) {
                        sb.AppendLine(msg);
                    }
                }

                return sb.ToString().Trim();
            }
        }

        /// <summary>
        /// Liefert den Windows-Benutzernamen, unter dessen Benutzerkontext ein Indexierungthread ausgeführt werden soll.
        /// </summary>
        public string NetworkUserName {
            get {
                return networkUserName;
            }
            set {
                if (networkUserName != value) {
                    networkUserName = value;
                    // Der Benutzer wird nach Änderung der Eigenschaft neu angemeldet.
                    networkUserException = null;
                }
            }
        }

        /// <summary>
        /// Liefert den Sicherheitsschlüssel für den angegebenen <see cref="NetworkUserName"/>.
        /// </summary>
        public string NetworkUserEncryptedPassword {
            get {
                return networkUserEncryptedPassword;
            }
            set {
                if (networkUserEncryptedPassword != value) {
                    networkUserEncryptedPassword = value;
                    // Der Benutzer wird nach Änderung der Eigenschaft neu angemeldet.
                    networkUserException = null;
                }
            }
        }

        /// <summary>
        /// Fügt ein Installationsverzeichnis hinzu.
        /// </summary>
        /// <param name="rootDir">Der vollständige UNC-Pfad des Verzeichnisses, in dem die Kanzleiinstallation liegt. Das Verzeichnis
        /// muss die Datei programm\vallalia.cfg enthalten.</param>
        /// <returns>Ein <see cref="VallaliaInstallConfig"/>-Objekt.</returns>
        /// <exception cref="ArgumentException"><paramref name="rootDir"/> ist Null oder leer oder bereits enthalten.</exception>
        public VallaliaInstallConfig AddVallaliaRoot(string rootDir) {
            if (string.IsNullOrEmpty(rootDir)) {
                throw new ArgumentException("Kein zentrales Verzeichnis angegeben.");
            }

            if (configDict == null) {
                configDict = new SortedDictionary<string, VallaliaInstallConfig>(StringComparer.OrdinalIgnoreCase);
            }
            else if (configDict.ContainsKey(rootDir)) {
                throw new ArgumentException(string.Format("Das zentrale Verzeichnis '{0}' ist bereits in der Liste der Installationsverzeichnisse enthalten.", rootDir));
            }

            VallaliaInstallConfig configItem = new VallaliaInstallConfig(GetConfigNameForRoot(rootDir));
            configDict.Add(rootDir, configItem);
            configCollection = null;

            return configItem;
        }

        /// <summary>
        /// Entfernt das zentrale Verzeichnis der Kanzleiinstallation.
        /// </summary>
        /// <param name="rootDir">Ein zentrales Verzeichnis.</param>
        /// <returns>Der Wert True, wenn im Objekt ein Verzeichnis mit diesem Namen vorhanden war und erfolgreich entfernt wurde, andernfalls False.</returns>
        public bool RemoveRoot(string rootDir) {
            if (string.IsNullOrEmpty(rootDir))
                return false;

            if (configDict == null)
                return false;

            bool result = configDict.Remove(rootDir);
            configCollection = null;
            return result;
        }

        /// <summary>
        /// Prüft, ob das angegebene Verzeichnis als zentrale Installationsverzeichnis hinterlegt ist.
        /// </summary>
        /// <param name="rootDir">Der Name eines zentralen Installationsverzeichnisses.</param>
        /// <returns>Der Wert True, wenn das Verzeichnis im Objekt hinterlegt ist, ansonsten False.</returns>
        /// <exception cref="ArgumentException"><paramref name="rootDir"/> ist Null oder leer.</exception>
        public bool ContainsRoot(string rootDir) {
            if (string.IsNullOrEmpty(rootDir)) {
                throw new ArgumentException("Kein zentrales Verzeichnis angegeben.");
            }

            if (configDict == null)
                return false;

            return configDict.ContainsKey(rootDir);
        }
        #region Dienstverwaltung

        private static string GetConfigNameForRoot(string winhmdPath) {
            return Path.Combine(winhmdPath, "programm\\vallalia.cfg");
        }
        #endregion Dienstverwaltung

        /// <summary>
        /// Meldet den im Objekt hinterlegen Netzwerkbenutzer an.
        /// </summary>
        /// <returns>Ein <see cref="WindowsIdentity"/>-Objekt, oder Null, wenn <see cref="NetworkUserName"/> Null oder leer ist.</returns>
        public WindowsIdentity LogonNetworkUser() {
            return LogonNetworkUser(false);
        }

        /// <summary>
        /// Meldet den im Objekt hinterlegen Netzwerkbenutzer an.
        /// </summary>
        /// <param name="throwOnError">Steuert die Behandlung von Ausnahmen bei der Anmeldung.
        /// <para><see langword="false" /> verbirgt die Ausnahme und alle Trace-Meldungen enthalten die Ausnahme-Nachricht; <see langword="true" /> reicht
        /// die bei der Anmeldung ausgelöste Ausnahme weiter.</para>.</param>
        /// <returns>Ein <see cref="WindowsIdentity"/>-Objekt, oder Null, wenn <see cref="NetworkUserName"/> Null oder leer ist.</returns>
        public WindowsIdentity LogonNetworkUser(bool throwOnError = false) {
            if (networkUser != null) {
                networkUser.Dispose();
                networkUser = null;
            }
            if (string.IsNullOrEmpty(NetworkUserName) || string.IsNullOrEmpty(NetworkUserEncryptedPassword)) {
                return null;
            }
            if (networkUserException != null) {
                if (throwOnError) {
                    throw networkUserException;
                }
                else {
                    return null;
                }
            }

            SecureString password = null;
            try {
                NTAccount account;

                IndexingConfigManager.DecryptCredentials(NetworkUserName, NetworkUserEncryptedPassword, out account, out password);

                string domain;
                string user;
                WindowsUserManager.SplitFQDN(NetworkUserName, out domain, out user);

                networkUser = WindowsUserManager.LogonUser(user, domain, password, LogonType.NewCredentials);
                networkUserException = null;
                return networkUser;
            }
            catch (FormatException ex) {
                networkUserException = ex;
                if (throwOnError)
                    throw;
                Trace.TraceWarning("Die gespeicherte Zugangsdaten für den Netzwerkbenutzer sind falsch: {0}", ex.Message);
            }
            catch (CryptographicException ex) {
                networkUserException = ex;
                if (throwOnError)
                    throw;
                Trace.TraceWarning(ex.Message);
            }
            catch (IdentityNotMappedException ex) {
                networkUserException = ex;
                if (throwOnError)
                    throw;
                Trace.TraceWarning("Ein Konto mit dem Benutzernamen {0} konnte nicht gefunden werden: {1}", NetworkUserName, ex.Message);
            }
            catch (Win32Exception ex) {
                networkUserException = ex;
                if (throwOnError)
                    throw;
                Trace.TraceWarning("Eine Anmeldung mit den gespeicherten Zugangsdaten war nich möglich: {0}", ex.Message);
            }
            catch (Exception ex) {
                networkUserException = ex;
                if (throwOnError)
                    throw;
                Trace.TraceWarning(ex.Message);
            }
            finally {
                if (password != null)
                    password.Dispose();
            }

            return null;
        }

        /// <summary>
        /// Beginnt eine Impersonalisierung des im Objekt hinterlegten Netzwerkbenutzers.
        /// </summary>
        /// <returns>Ein <see cref="WindowsImpersonationContext"/>-Objekt, oder Null, wenn keine Identität hinterlegt ist oder die Anmeldung fehlschlägt.</returns>
        public WindowsImpersonationContext ImpersonateNetworkUser() {
            if ((networkUser == null) && (LogonNetworkUser() == null)) {
                return null;
            }

            if (WindowsIdentity.GetCurrent(true) == networkUser) {
                // im aktuellen Anmeldekontext ist bereits die zu impersonalisierende Identität registriert
                return null;
            }
            try {
                return networkUser.Impersonate();
            }
            catch (ObjectDisposedException) {
                // die Identität muss neu angemeldet werden
                if (LogonNetworkUser() == null) {
                    return null;
                }
                return networkUser.Impersonate();
            }
        }
        #region IDataErrorInfo-Member
        string IDataErrorInfo.this[string columnName] {
            get {
                switch (columnName) {
                    case "WorkingPath":
                        if (string.IsNullOrEmpty(WorkingPath)) {
                            return "Kein Arbeitsverzeichnis hinterlegt.";
                        }
                        break;
                    case "ServicePort":
                        if (ServicePort < 1 || ServicePort > 65535) {
                            return "Die TCP-Portnummer für den entfernten Zugriff ist ungültig. Sie muss zwischen 1 und 65535 liegen.";
                        }
                        break;
                    case "MaxConcurrentJobs":
                        if (isLocalInstance && MaxConcurrentJobs > Environment.ProcessorCount) {
                            return "Die maximale Anzahl gleichzeitiger Jobs ist größer, als die Gesamtanzahl der Prozessorkerne.";
                        }
                        break;
                    case "AllowRemoteAdmin":
                        if (AllowRemoteAdmin && string.IsNullOrEmpty(RemoteAdminPassHash)) {
                            return "Die entfernte Administration ist nur in Verbindung mit einem Kennwort möglich.";
                        }
                        break;
                    case "NetworkUserName":
                        if (string.IsNullOrEmpty(NetworkUserName)) {
                            return "Kein Benutzername für den Netzwerkzugriff angegeben.";
                        }
                        break;
                    case "NetworkUserEncryptedPassword":
                        if (string.IsNullOrEmpty(NetworkUserEncryptedPassword)) {
                            return "Kein Kennwort für den Netzwerkzugriff angegeben.";
                        }
                        break;
                }

                return string.Empty;
            }
        }
        #endregion IDataErrorInfo-Member
    }
}
