using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace Vallalia.Config
{
	/// <summary>
	/// Verwaltung der vallalia.cfg-Datei im winhmd\programm - Verzeichnis
	/// Diese Klasse ist die einzige Schnittstelle, über die der Zugriff auf Einträge in der vallalia.cfg erlaubt ist.
	/// </summary>
	/// <remarks>
	/// Konfigurationseinstellungen, die auch von anderen Programmteilen benötigt werden, sollten in dieser Klasse
	/// requiriert werden (als Property mit Setter und Getter).
	/// Nur wenn die Einstellungen ausschließlich für eine Applikation genutzt werden, gehören diese in eine Klasse
	/// des jeweiligen Programms. Neue Applikationen zur Konfiguration müssen diese Klasse nutzen.
	/// </remarks>
	[DebuggerDisplay("{FileName}")]
	public class VallaliaCfg
	{
		public const int DefaultIndexingServicePort = 5435;
		public const int DefaultWebServicesAdminPort = 5436;
		readonly string winhmdParentDir, winhmdDirectory;

		bool userloginActive, userLoginChecked;

		const string DbServerSection = "DBSERVER";
		const int DbServerStandardPort = 5433;
		const string BackupSectionName = "PSQLBackup";
		const string DocIndexingSectionName = "DocIndexing";
		const string WebServicesSectionName = "WebServices";
		const string SettingsSection = "Einstellungen";
		const string CPSection = "COCKPITPRO";
		const int DefaultBackupServicePort = 5434;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly IniFile ini;

		/// <summary>
		/// Marked obsolete with error set to true, so any call to this overload fails to compile.
		/// </summary>
		[Obsolete("Überladung mit Laufwerk verwenden.", true), EditorBrowsable(EditorBrowsableState.Never)]
		public VallaliaCfg() : this(Config.Winmenue.ZentralesLaufwerk) { }

		public VallaliaCfg(string vallaliaLW) : this(vallaliaLW, false) { }

		/// <summary>
		/// Konstruktor der Klasse. Ist fileName false, muß path
		/// ein Laufwerk sein (also <b>nicht</b> Verzeichnis!). 
		/// </summary>
		/// <param name="path">Laufwerksangabe / Datei</param>
		/// <param name="isFileName">True, wenn path eine Datei ist</param>
		public VallaliaCfg(string path, bool isFileName)
		{
			// With isFileName false, path must be a drive or parent folder;
			// winhmd\programm\vallalia.cfg is appended to it.
			if (string.IsNullOrEmpty(path)) {
				throw new ArgumentException("Kein Pfad/Laufwerk angegeben.", "path");
			}
			if (isFileName) {
				ini = new IniFile(path);
			} else {
				ini = new IniFile(System.IO.Path.Combine(path, @"winhmd\programm\vallalia.cfg"));
			}

			// The winhmd folders are known only when the file lies directly in
			// ...\winhmd\programm. Otherwise both fields stay null, and WinhmdParentDirectory,
			// WinhmdDirectory and Laufwerk throw.
			var dir = new DirectoryInfo(System.IO.Path.GetDirectoryName(ini.FileName));
			if (dir.Parent != null && string.Equals(dir.Name, "programm", StringComparison.OrdinalIgnoreCase)) {
				dir = dir.Parent;
				// The comparison ignores case, so "WINHMD\Programm" is recognised as well.
				if (dir != null && string.Equals(dir.Name, "winhmd", StringComparison.OrdinalIgnoreCase)) {
					winhmdDirectory = dir.FullName;
					winhmdParentDir = dir.Parent.FullName;
				} // else Das Verzeichnis winhmd fehlt; dh. etwas stimmt nicht.
			}
		}

		/// <summary>
		/// Gibt den vollständigen Dateinamen der vallalia.cfg zurück, die diese Klasse verwaltet.
		/// </summary>
		public string FileName
		{
			get { return ini.FileName; }
		}

		/// <summary>
		/// Ehemaliger Zugriff aufs Laufwerk.
		/// </summary>
		/// <remarks>
		/// Die Klasse bietet mit Laufwerk keinen Zugriff mehr auf ein Laufwerk, sondern repräsentiert
		/// die zu verwaltende Datei selbst. Es sind neue Eigenschaften zur Steuerung hinzugekommen.
		/// </remarks>
		[Obsolete("Eine vallalia.cfg-Datei kann aus einem beliebigem Verzeichnis eingelesen werden. Die Eigenschaft Laufwerk gibt immer nur die Laufwerksangabe zurück. Die Eigenschaften WinhmdParentDirectory, WinhmdUNC oder FileName könnten passender sein.")]
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never), Browsable(false)]
		public string Laufwerk {
			// Only the root of the winhmd parent is returned, for example "s:\".
			get { return Path.GetPathRoot(WinhmdParentDirectory); }
		}
		/// <summary>
		/// Gibt das Verzeichnis über winhmd zurück. Falls die Datei winhmd\programm\vallalia.cfg ist, ist dies z.B. s:\
		/// </summary>
		public string WinhmdParentDirectory
		{
			get {
				if (string.IsNullOrEmpty(winhmdParentDir)) {
					throw new System.InvalidOperationException("Die Datei '" + ini.FileName + "' befindet sich nicht in einem 'winhmd\\programm' Verzeichnis.");
				}
				return winhmdParentDir;
			}
		}
		public string WinhmdDirectory
		{
			get {
				// Both fields are set together in the constructor, so checking the parent covers
				// winhmdDirectory too.
				if (string.IsNullOrEmpty(winhmdParentDir)) {
					throw new System.InvalidOperationException("Die Datei '" + ini.FileName + "' befindet sich nicht in einem 'winhmd\\programm' Verzeichnis.");
				}
				return winhmdDirectory;
			}
		}
		/// <summary>
		/// Gibt true zurück, wenn die enthaltenen Werte im Speicher nicht aktuell sind.
		/// </summary>
		public bool IsOutOfDate
		{
			get { return ini.IsOutOfDate; }
		}
		/// <summary>
		/// Gibt true zurück, wenn die vallalia.cfg-Datei vorhanden ist.
		/// </summary>
		public bool Exists
		{
			get { return ini.Exists; }
		}
		/// <summary>
		/// Gibt das Laufwerk der lokalen Datenbank zurück.
		/// </summary>
		/// <remarks>
		/// Die lokale Datenbank ist immer auf der gleichen Ebene wie die winhmd-Verzeichnisse im Auslieferungszustand
		/// installiert, es handelt sich also stets um das Laufwerk, auf dem winhmd\daten\vallalia angelegt ist.
		/// </remarks>
		public string ZDbLaufwerk
		{
			// This is the root of ZDbRootPath, so it throws in the same cases as ZDbPfad.
			get { return System.IO.Path.GetPathRoot(ZDbRootPath); }
		}
		/// <summary>
		/// Das Laufwerk, auf dem die Daten eines neu angelegten Mandanten liegen (113 PersonSyncManager); ohne Eintrag das
		/// Laufwerk dieser Konfigurationsdatei. // guess: the key and the fallback
		/// </summary>
		public string StdMandLaufwerk
		{
			get { return ini.GetValue(SettingsSection, "StdMandLaufwerk", System.IO.Path.GetPathRoot(FileName)); }
		}
		/// <summary>
		/// Gibt den Pfad über winhmd zurück, in dem programm und daten liegen. 
		/// </summary>
		/// <remarks>
		/// Das Verzeichnis <b>muß</b> auf eine Datenbank in einem winhmd\daten\vallalia Verzeichnis zeigen, ansonsten liegt die vorhandene
		/// Installation nicht im Auslieferungszustand vor.
		/// </remarks>
		/// <exception cref="System.InvalidOperationException">Die Konfigurationsdatei liegt nicht in winhmd\programm.</exception>
		public string ZDbRootPath
		{
			get {
				var dir = new DirectoryInfo(ZDbPfad);
				// This climbs three levels up from ZDbPfad, so "c:\winhmd\daten\vallalia" gives
				// "c:\". Without three parents the path cannot follow that layout and an exception
				// is thrown.
				if (dir.Parent != null && dir.Parent.Parent != null && dir.Parent.Parent.Parent != null)
					return dir.Parent.Parent.Parent.FullName;
				throw new InvalidOperationException("Die Konfigurationsdatei '" + FileName + "' liegt nicht in einem 'winhmd\\programm' Verzeichnis.");
			}
		}
		/// <summary>
		/// Gibt den Pfad des Datenhaltungsverzeichnisses selbst zurück. Z.B: c:\winhmd\daten\vallalia.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Die Konfigurationsdatei liegt nicht in winhmd\programm.</exception>
		public virtual string ZDbPfad
		{
			get {
				string defValue;
				// Without a winhmd parent there is no default. A missing ZdbPfad entry then leads
				// to the exception below.
				if (!string.IsNullOrEmpty(winhmdParentDir))
				{
					defValue = Path.Combine(winhmdParentDir, "winhmd\\daten\\vallalia");
				}
				else
				{
					defValue = string.Empty;
				}

				// An explicit ZdbPfad entry wins over the derived default. This is the only way a
				// file outside winhmd\programm yields a path instead of an exception.
				var val = ini.GetValue<string>(SettingsSection, "ZdbPfad", defValue);
				if (string.IsNullOrEmpty(val))
				{
					throw new System.InvalidOperationException("Die Konfigurationsdatei '" + FileName + "' liegt nicht in einem 'winhmd\\programm' Verzeichnis.");
				}

				// A relative entry is resolved against the process's current directory, not
				// against the folder of the cfg file.
				val = Path.GetFullPath(val);
				// GetDirectoryName drops the last path segment, which is expected to be a file
				// such as vallalia.adm. The built-in default has no file name, so
				// "s:\winhmd\daten\vallalia" becomes "s:\winhmd\daten" here and gets "vallalia"
				// appended again below.
				val = System.IO.Path.GetDirectoryName(val);		// Dateinamen entfernen, vallalia.adm muß entfernt werden
				// The result always ends in winhmd\daten\vallalia. A value ending in winhmd\daten
				// gets "vallalia" appended, one ending in winhmd gets "daten\vallalia", and any
				// other folder gets the full "winhmd\daten\vallalia" appended.
				if (!val.EndsWith(@"\winhmd\daten\vallalia", StringComparison.OrdinalIgnoreCase))
				{
					if (val.EndsWith(@"\winhmd\daten", StringComparison.OrdinalIgnoreCase))
					{
						val = Path.Combine(val, "vallalia");
					}
					else if (val.EndsWith(@"\winhmd", StringComparison.OrdinalIgnoreCase))
					{
						val = Path.Combine(val, "daten\\vallalia");
					}
					else
					{
						val = Path.Combine(val, "winhmd\\daten\\vallalia");
					}
				}

				return val;
			}
		}

        /// <summary>
        /// Gibt true zurück, wenn das ACE-Schema in den Datenbank-Verbindungen nicht benutzt wird.
        /// </summary>
        /// <remarks>
        /// Ist dort der Wert 1 eingetragen, wird das alte MD* Schema verwandt.
        /// </remarks>
        public bool DisableACE {
            get
            {
                return ini.GetValue<int>(SettingsSection, "DisableACE", 0) == 1;
            }
        }

        /// <summary>
        /// Falls true, kann das Microsoft OleDb Pooling deaktiviert werden.
        /// </summary>
        /// <remarks>
        /// Ein Triggern dieser Werte wird beim Setzen bewußt nicht durchgeführt; der Wert sollte eher selten geändert werden.
        /// </remarks>
        [DefaultValue(false)]
        public bool DisableOleDbPooling
        {
            get { return ini.GetValue<int>(SettingsSection, "DisableOleDbPooling", 0) == 1; }
            // False writes null instead of "0"; either way the getter reads false.
            set { ini.SetValue(SettingsSection, "DisableOleDbPooling", value ? "1" : null); }
        }
        /// <summary>
        /// Wert mit Einfluß auf Zugriffe auf Netzwerkressourcen.
        /// </summary>
        [Obsolete("Nicht mehr verwendet. Es werden keine UNC-PFade mehr eingesetzt.", true), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public bool DisableNetworkNameResolution
        {
            get { return ini.GetValue<int>(SettingsSection, "DisableNetworkNameResolution", 0) == 1; }
        }

		/// <summary>
		/// Gibt das Lizenzlaufwerk zurück.
		/// </summary>
		[Obsolete("Ersatzlos gestrichen. Die Lizenzen werden mittlerweile auf einem PostgreSQL Server verwaltet.", true), EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never), Browsable(false)]
		public string LizenzDatenbank
		{
			get {
				return ini.GetValue(SettingsSection, "LizenzDatenbank");
			}
		}
		/// <summary>
		/// True, wenn in die Datei geschrieben werden kann.
		/// </summary>
		public bool IsWritable
		{
			get { return ini.IsWritable; }
		}

		public bool CanRead
		{
			get { return ini.CanRead; }
		}

		/// <summary>
		/// Gibt true zurück, wenn das Geschäftsjahresende am Monatsende ist (keine Abgrenzung von Enddatum auf z.B. den 27. eines Monats).
		/// </summary>
		[DefaultValue(false)]
		public bool MatchWirtschaftsjahrEnde
		{
			get {
				// Only the exact string "1" enables this; "true" or "01" read as false.
				return ini.GetValue(SettingsSection, "MatchWjEnde", "0") == "1";
			}
		}

		/// <summary>
		/// Aktueller Server des Archivsystems.
		/// </summary>
		public string ArchivServerName
		{
			get { return ini.GetValue("Archiv", "Server"); }
			// The Archiv values are written through the static IniFile.SetValue with this file's
			// name instead of through the ini instance.
			set { IniFile.SetValue("Archiv", "Server", value, ini.FileName); }
		}
		/// <summary>
		/// Server Port. Ist kein gültiger Wert eingetragen, wird 0 zurückgegeben.
		/// </summary>
		public int ArchivServerPort
		{
			get {
				var p = ini.GetValue("Archiv", "Port");
				int port;
				// A missing or non-numeric port yields 0, which ArchivServerConfigured treats as
				// not configured.
				if (!string.IsNullOrEmpty(p) && int.TryParse(p, out port)) {
					return port;
				}
				return 0;
			}
			set { IniFile.SetValue("Archiv", "Port", value.ToString(), ini.FileName); }
		}
		/// <summary>
		/// Typ des Archivservers. Der Standardwert ist 2.
		/// </summary>
		public int ArchivServerType
		{
			get {
				int ret = 2;
				var p = ini.GetValue("Archiv", "ServerType");
				if (!string.IsNullOrEmpty(p))
				{
					// When the entry does not parse, TryParse overwrites ret with 0, so the result
					// is 0 rather than the default 2.
					int.TryParse(p, out ret);
				}
				return ret;
			}
			set { IniFile.SetValue("Archiv", "ServerType", value.ToString(), ini.FileName); }
		}
		/// <summary>
		/// Falls 0, wird Authentifizierung anhand der Windows-ID ausgeführt, ansonsten anhand des Benutzernamens
		/// (Standardwert für SQL Server/MySQL).
		/// </summary>
		public int ArchivServerAuthType
		{
			get {
				int ret = 0;
				var p = ini.GetValue("Archiv", "AuthType");
				if (!string.IsNullOrEmpty(p))
				{
					int.TryParse(p, out ret);
				}
				return ret;
			}
			set { IniFile.SetValue("Archiv", "AuthType", value.ToString(), ini.FileName); }
		}
		/// <summary>
		/// Name des Benutzers für Authentifizierung (nur, wenn AuthType nicht 0).
		/// </summary>
		public string ArchivServerUser
		{
			get { return ini.GetValue("Archiv", "User"); }
			set { IniFile.SetValue("Archiv", "User", value, ini.FileName); }
		}
		/// <summary>
		/// Passwort des Benutzers.
		/// </summary>
		public string ArchivServerPassword
		{
			get
			{
				return ini.GetValue("Archiv", "Pw");
			}
			set { IniFile.SetValue("Archiv", "Pw", value, ini.FileName); }
		}
		/// <summary>
		/// Name der Datenbank auf dem Server.
		/// </summary>
		public string ArchivServerDatabase
		{
			get { return ini.GetValue("Archiv", "DBName"); }
			set { IniFile.SetValue("Archiv", "DBName", value, ini.FileName); }
		}
		/// <summary>
		/// Gibt true zurück, wenn die Archivserver-Einstellungen vorhanden und korrekt sind.
		/// </summary>
		public bool ArchivServerConfigured
		{
			get
			{
				// Only server types 2 and 4 can count as configured, and both require a user name.
				// Any other type returns false even with server and port set.
				if (ArchivServerType != 0 && !string.IsNullOrEmpty(ArchivServerName) && ArchivServerPort > 0) {
					switch (ArchivServerType)
					{
						case 2:
						case 4:
							return !string.IsNullOrEmpty(ArchivServerUser);
					}
					return false;
				}
				return false;
			}
		}

		/// <summary>
		/// Falls true, ist der Remoting-Zugriff aktiv.
		/// </summary>
		public bool RemotingActive
		{
			get {
				// Only "1" counts as active, and a missing entry reads as false.
				return ini.GetValue("RemoteDB", "Active") == "1";
			}
			set { IniFile.SetValue("RemoteDB", "Active", value ? "1" : "0", ini.FileName); }
		}

		///<summary>
		///Stammverzeichnis der Releases für die Updateliste.
		///</summary>
		public string ReleaseRoot
		{
			get { return ini.GetValue("UpdateList", "ReleaseRoot"); }
			set { IniFile.SetValue("UpdateList", "ReleaseRoot", value, ini.FileName); }
		}
		/// <summary>
		/// Server-Skript für die Updateliste. Platzhalter {0} ist die Kundennummer, {1} die Updatenummer.
		/// </summary>
		public string UpdateListScript
		{
			get
			{
				// In the default script, {0} receives the customer number and {1} the update
				// number. An empty entry yields null, and any other value is trimmed.
				string st = ini.GetValue("UpdateList", "Script", "http://update.example/updates/queryupdlist.php?kdnr={0}&updc={1}");
				if (string.IsNullOrEmpty(st))
					return null;
				return st.Trim();
			}
			set { IniFile.SetValue("UpdateList", "Script", value, ini.FileName); }
		}
		/// <summary>
		/// Kundennummer, die von der Anwendung bevorzugt wird, wenn eine Anfrage gemacht wird, ob ein Update vorhanden ist.
		/// </summary>
		public int UpdateListLoginKundennummer
		{
			get
			{
				int i;
				// A missing entry falls back to 69999. An entry that is present but not a number
				// yields 0.
				if (int.TryParse(ini.GetValue("UpdateList", "LoginKdNr", "69999"), out i)) {
					return i;
				}
				return 0;
			}
			set { IniFile.SetValue("UpdateList", "LoginKdNr", value.ToString(), ini.FileName); }
		}
		/// <summary>
		/// Passwort für die Updateliste; es wird hexkodiert gespeichert.
		/// </summary>
		public string UpdateListPassword
		{
			get
			{
				return Vallalia.Common.Strings.DecodeHex(ini.GetValue("UpdateList", "Password"));
			}
			set { IniFile.SetValue("UpdateList", "Password", Vallalia.Common.Strings.EncodeHex(value), ini.FileName); }
		}
		/// <summary>
		/// Gibt den Grenzwert für die Zahl der Updates in der Updatemitteilung an.
		/// </summary>
		public int UpdateListLimit
		{
			get {
                int i;
                if (int.TryParse(ini.GetValue("UpdateList", "MaxDownloadCount", "20"), out i))
                {
                    return i;
                }
                // This is reached only when the stored entry is not a number.
                return 20;
			}
			// Values below 10 are raised to 10 when written, so setting 3 stores 10. The getter
			// does not clamp, so a smaller value entered by hand is returned as is.
			set { IniFile.SetValue("UpdateList", "MaxDownloadCount", Math.Max(10, value).ToString(), ini.FileName); }
		}

		/// <summary>
		/// Falls eine andere hmdbanko.exe verwendet werden soll, kann hier der Dateiname eingetragen werden, ansonsten null.
		/// </summary>
		public string VallaliaBankoSteuerungsdatei
		{
			get {
				return ini.GetValue("VallaliaBanko", "Steuerungsdatei");
			}
			set { IniFile.SetValue("VallaliaBanko", "Steuerungsdatei", value, ini.FileName); }
		}

		/// <summary>
		/// Gibt true zurück, wenn die Benutzeranmeldung aktiv ist.
		/// </summary>
		[Obsolete("Die Benutzerverwaltung ist immer aktiv mit PSQL. Daher Nutzung prüfen.", true)]
		public bool UserLoginActive
		{
			get {
				// The result is cached and recomputed only on first use or after the file changed
				// on disk.
				if (ini.IsOutOfDate || !userLoginChecked) {
					int i;
					int.TryParse(ini.GetValue(SettingsSection, "ZDbSetting", "0"), out i);
					int j;
					int.TryParse(ini.GetValue("UserLogin", "Logintype", "0"), out j);
					// ZDbSetting takes precedence. Logintype is consulted only when ZDbSetting is
					// 0, and then its five low bits are flipped with 31 before decoding.
					// Unparsable entries count as 0.
					if (i == 0 && j == 0) {
						userloginActive = false;
					} else {
						var decoded = (i == 0) ? Decode(j ^ 31) : Decode(i);
						// Login counts as active unless Decode returns 2, which happens when only
						// bit 64 is set.
						userloginActive = (decoded == 0x00 || decoded == 0x01);
					}
					userLoginChecked = true;
				}
				return userloginActive;
			}
		}

		/// <summary>
		/// Angabe, ob die Anmeldungen in einer Logdatei protokolliert werden sollen. Es wird '0' oder '1' unterstützt.
		/// </summary>
		[DefaultValue(0)]
		public int UserManagerLogMode
		{
			get { return ini.GetValue<int>("UserLogin", "Logging", 0); }
			set { ini.SetValue("UserLogin", "Logging", value); }
		}

		/// <summary>
		/// Die Protokollstufe. Der Standardwert ist '1'. Andere Werte als '1' sind in der Regel nur für Diagnosezwecke.
		/// </summary>
		[DefaultValue(1)]
		public int UserManagerLogLevel
		{
			get { return ini.GetValue<int>("UserLogin", "LogLevel", 1); }
			set { ini.SetValue("UserLogin", "LogLevel", value); }
		}

		/// <summary>
		/// Prüft beim Start eines vallalia-Programms, ob es auf einem anderen Server- oder Arbeitsplatz ausgeführt wird.
		/// Ist der Wert gesetzt, wird der Test unterdrückt.
		/// </summary>
		[DefaultValue(false)]
		public bool DisableAltDrvMdPwCheck
		{
			get {
				return ini.GetValue(SettingsSection, "DisableAltDrvMdPwCheck", "0") == "1";
			}
		}
		/// <summary>
		/// Prüft beim Start eines vallalia-Programms, auf welchem Server- oder Arbeitsplatz es ausgeführt wird.
		/// Nur der Ort kann geprüft werden, auf dem die vallalia.cfg liegt.
		/// </summary>
		[DefaultValue(false)]
		public bool EnableCentralOnlyMdPwCheck
		{
			get {
				return ini.GetValue(SettingsSection, "EnableCentralOnlyMdPwCheck", "0") == "1";
			}
		}
		public string DbServerAddress
		{
			get { return ini.GetValue(DbServerSection, "Server"); }
			set { ini.SetValue(DbServerSection, "Server", value); }
		}
		/// <summary>
		/// Port, auf dem der Datenbankserver erreichbar ist.
		/// </summary>
		/// <remarks>
		/// Standardport für PostgreSQL ist <see cref="DbServerStandardPort"/>.
		/// </remarks>
		public int DbServerPort
		{
			get { return ini.GetValue<int>(DbServerSection, "Port", DbServerStandardPort); }
			set { ini.SetValue(DbServerSection, "Port", value.ToString()); }
		}
		/// <summary>
		/// Der feste Benutzername für die Verbindung mit dem DB Server.
		/// </summary>
		[Obsolete("Gibt es nicht mehr, es ist immer hmdalternate.", true), EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public string AdminUserName {
			get { return "hmdalternate";
			}
		}
		/// <summary>
		/// Das Kennwort des DB Benutzers.
		/// </summary>
		public string AdminUserPassword
		{
			get { return ini.GetValue(DbServerSection, "DbPw");
			}
			set { ini.SetValue(DbServerSection, "DbPw", value); }
		}
		/// <summary>
		/// Gibt den Name der Datenbank auf dem DB Server zurück.
		/// </summary>
		public string DatabaseName
		{
			get { return ini.GetValue(DbServerSection, "Database"); }
			set { ini.SetValue(DbServerSection, "Database", value); }
		}
		/// <summary>
		/// SSL-Modus der Verbindung mit dem DB Server (leer: Standard des Treibers).
		/// </summary>
		public string PsqlSslMode
		{
			get { return ini.GetValue(DbServerSection, "SslMode"); }
		}
		/// <summary>
		/// Gibt an, ob die Verbindung mit dem DB Server komprimiert wird.
		/// </summary>
		public bool PsqlUseCompression
		{
			get { return ini.GetValue<int>(DbServerSection, "Compression", 0) == 1; }
		}
		/// <summary>
		/// Anhang an die Benutzernamen der Verbindung mit dem DB Server.
		/// </summary>
		public string PsqlUserNameSuffix
		{
			get { return ini.GetValue(DbServerSection, "UserNameSuffix"); }
		}
		/// <summary>
		/// Gibt an, ob Verbindungen mit dem DB Server im Pool gehalten werden.
		/// </summary>
		public bool PsqlUsePooling
		{
			get { return ini.GetValue<int>(DbServerSection, "Pooling", 1) == 1; }
		}
		/// <summary>
		/// Gibt true zurück, wenn Server-Einstellungen vorhanden sind.
		/// </summary>
		public bool DbServerConfigured
		{
			get {
				// A missing Port entry still counts, because the getter falls back to 5433.
				return (!string.IsNullOrEmpty(DbServerAddress) && DbServerPort > 0 && !string.IsNullOrEmpty(AdminUserPassword));
			}
		}
		/// <summary>
		/// Gibt eine Versionsobjekt zurück, in dem die kompatible Version der DB steht, falls konfiguriert.
		/// Ansonsten null/nothing.
		/// </summary>
		public Version CompatibleDbVersion
		{
			get {
				var y = ini.GetValue(DbServerSection, "CompatibleVersion");
				if (string.IsNullOrEmpty(y))
				{
					return null;
				} 
				// A malformed entry throws from the Version constructor instead of returning null.
				return new Version(y);
			}
			set { ini.SetValue(DbServerSection, "CompatibleVersion", value); }
		}
		/// <summary>
		/// Gibt das Datum zurück, ab dem CockpitPro v2 (SQL Server) aktiviert ist.
		/// </summary>
		[Obsolete("Ersatzlos gestrichen. Aktiv ab gibt es nur pro Mandant.", true), EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never), Browsable(false)]
		public DateTime CockpitProActive
		{
			get
			{
				var ds = ini.GetValue(CPSection, "AktivAb");
				if (string.IsNullOrEmpty(ds)) {
					return DateTime.MinValue;
				}
				// Only ddMMyyyy with exactly 8 characters is accepted; anything else counts as not
				// set and yields DateTime.MinValue.
				if (ds.Length != 8)
				{
					return DateTime.MinValue;
				}
				DateTime dvalue;
				if (DateTime.TryParseExact(ds, "ddMMyyyy", null, DateTimeStyles.None, out dvalue)) {
					return dvalue;
				} 
				return DateTime.MinValue;
			}
			set {
				// DateTime.MinValue removes the entry instead of storing a date.
				if (value > DateTime.MinValue) {
					ini.SetValue(CPSection, "AktivAb", value.ToString("ddMMyyyy"));
				} else {
					ini.SetValue(CPSection, "AktivAb", null);
				}
			}
		}
		/// <summary>
		/// Die Supervisoren des Cockpits.
		/// </summary>
		public string CockpitSupervisors
		{
			get { return ini.GetValue(CPSection, "Supervisors"); }
			set { ini.SetValue(CPSection, "Supervisors", value); }
		}
		public string CockpitSupervisorPassword
		{
			get { 
                return Vallalia.Common.Strings.DecodeHex(ini.GetValue(CPSection, "SuperVisorPw"));
			}
			set { ini.SetValue(CPSection, "SuperVisorPw", Vallalia.Common.Strings.EncodeHex(value)); }
		}
		/// <summary>
		/// Gibt true zurück, wenn die Korrespondenz an allgemeine Vorgänge geknüpft werden soll (über vorgang_corr).
		/// </summary>
		public bool CockpitKorrespondenzUeberVorgang
		{
			// The setter stores bool.ToString() ("True"/"False"), and the getter compares without
			// regard to case.
			get { return string.Equals(ini.GetValue(CPSection, "KorrespondenzUeberVorgang"), "True", StringComparison.OrdinalIgnoreCase); }
			set { ini.SetValue(CPSection, "KorrespondenzUeberVorgang", value.ToString()); }
		}
		/// <summary>
		/// Falls true, wird die Synchronisierung bestehender Aufgaben deaktiviert.
		/// </summary>
		public bool CockpitIgnoreBeschreibungSync
		{
			get
			{
				return ini.GetValue(CPSection, "IgnoreBeschreibungSync", "0") == "1";
			}
			set {
				ini.SetValue(CPSection, "IgnoreBeschreibungSync", value ? "1" : "0");
			}
		}
		/// <summary>
		/// Falls true, werden bestehende Aufgaben und deren Wertspalten synchronisiert (Auswirkung auch auf Infowertspalten).
		/// </summary>
		public bool CockpitAufgabenWertespaltenSync
		{
			get
			{
				return ini.GetValue(CPSection, "AufgabenWertespaltenSync", "0") == "1";
			}
			set
			{
				ini.SetValue(CPSection, "AufgabenWertespaltenSync", value ? "1" : "0");
			}
		}

		/// <summary>
		/// Der Servername für den Zugriff auf den Backup Dienst.
		/// </summary>
		public string BackupServer
		{
			get {
				return ini.GetValue(BackupSectionName, "Server");
			}
			set {
				ini.SetValue(BackupSectionName, "Server", value);
			}
		}
		/// <summary>
		/// Der Port zur Kommunikation mit dem Backup Dienst.
		/// </summary>
		[DefaultValue(DefaultBackupServicePort)]
		public int BackupServicePort
		{
			get {
				return ini.GetValue(BackupSectionName, "Port", DefaultBackupServicePort);
			}
			set { ini.SetValue(BackupSectionName, "Port", value); }
		}

		/// <summary>
		/// Falls true, kann der Dienst von vallalia.exe angestoßen werden.
		/// </summary>
		[DefaultValue(true)]
		public bool BackupAcceptsRemoteConnections
		{
			get {
				// A missing entry reads as 1, so remote start is allowed by default.
				return ini.GetValue(BackupSectionName, "RemoteAllowed", 1) == 1;
			}
			set { ini.SetValue(BackupSectionName, "RemoteAllowed", value ? 1 : 0); }
		}
		[Browsable(false), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public IEnumerable<long> EstUnlockers
		{
			get
			{
				// The list is stored hex-encoded as comma-separated numbers, so {12, 34} is
				// written as the hex form of "12,34". Being an iterator, the file entry is read
				// again on each enumeration.
				var data = Vallalia.Common.Strings.DecodeHex(ini.GetValue<string>("Est", "Unlock", null));
				if (string.IsNullOrEmpty(data)) {
					yield break;
				}
				var parts = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (var s in parts) {
					long lval;
					// Entries that do not parse as long are skipped silently.
					if (long.TryParse(s, out lval)) {
						yield return lval;
					}
				}

			}
			set {
				string data = string.Empty;
				// A null or empty sequence writes the encoded form of an empty string.
				if (value != null) {
					foreach (var s in value)
					{
						data += s.ToString() + ",";
					}
					data = data.TrimEnd(new char[] { ',' });
				}
				ini.SetValue("Est", "Unlock", Vallalia.Common.Strings.EncodeHex(data));
			}
		}

		/// <summary>
		/// Angabe des Servernamens des Dienstes zur Dokumentenindizierung. Falls leer, wird der Dienst nicht genutzt.
		/// </summary>
		public string DocIndexingServer
		{
			get
			{
				return ini.GetValue(DocIndexingSectionName, "Server");
			}
			set
			{
				// The entry is written only when the value changes, so assigning the current value
				// does not touch the file.
				if (value != DocIndexingServer) {
					ini.SetValue(DocIndexingSectionName, "Server", value);
				}
			}
		}
		/// <summary>
		/// Angabe des Dienstports für die Dokumentenindizierung (TCP).
		/// </summary>
		[DefaultValue(DefaultIndexingServicePort)]
		public int DocIndexingServicePort
		{
			get {
				return ini.GetValue(DocIndexingSectionName, "Port", DefaultIndexingServicePort);
			}
			set {
				// Same rule as for the server name: the port is written only on change.
				if (value!= DocIndexingServicePort)
				{ 
					ini.SetValue(DocIndexingSectionName, "Port", value);
				}
			}
		}
		/// <summary>
		/// Falls true, ist der Dokumentendienst konfiguriert.
		/// </summary>
		public bool DocIndexingConfigured
		{
			// Both server and a positive port are required; the port defaults to 5435 when
			// missing.
			get { return DocIndexingServicePort > 0 && !string.IsNullOrEmpty(DocIndexingServer); }
		}
		/// <summary>
		/// Angabe des Servernamens des Webservice-Dienstes. Falls leer, wird der Dienst nicht genutzt.
		/// </summary>
		public string WebServicesServer
		{
			get
			{
				return ini.GetValue(WebServicesSectionName, "Server");
			}
			set
			{
				if (value != WebServicesServer)
				{
					ini.SetValue(WebServicesSectionName, "Server", value);
				}
			}
		}
		/// <summary>
		/// Angabe des Dienstports für den Adminitrationsport des Diensts (TCP).
		/// </summary>
		[DefaultValue(DefaultWebServicesAdminPort)]
		public int WebServicesAdminPort
		{
			get
			{
				return ini.GetValue(WebServicesSectionName, "AdminPort", DefaultWebServicesAdminPort);
			}
			set
			{
				if (value != WebServicesAdminPort)
				{
					ini.SetValue(WebServicesSectionName, "AdminPort", value);
				}
			}
		}
		/// <summary>
		/// Falls nicht null/leer: Der Zertifikathash (SHA-1, 20 Byte) als Hexcode
		/// </summary>
		public string WebServicesCertificateHash
		{
			get { return ini.GetValue(WebServicesSectionName, "CertHash"); }
		}
		/// <summary>
		/// Falls true, ist der Webservices-Adminservice konfiguriert.
		/// </summary>
		public bool WebAdminServiceConfigured
		{
			// Both server and a positive admin port are required; the port defaults to 5436 when
			// missing.
			get { return WebServicesAdminPort > 0 && !string.IsNullOrEmpty(WebServicesServer); }
		}
		/// <summary>
		/// Name der ODBC-Datenquelle, die vom Bank-Dienst genutzt werden soll.
		/// </summary>
		[DefaultValue("BAB2VALLALIA")]
		public string BABOdbcDSN
		{
			get {
				return ini.GetValue("BAB", "DSN", "BAB2VALLALIA");
			}
		}

		/// <summary>
		/// Das zugrundeliegende IniFile.
		/// </summary>
		protected IniFile IniDocument
		{
			get { return ini; }
		}

		static int Decode(int value)
		{
			// This looks only at bits 4 and 64. It returns 1 when just bit 4 is set and 2 when
			// just bit 64 is set. When both or neither are set it returns 0, so 4 gives 1, 64
			// gives 2, and 68 gives 0.
			var xorA = (value & 4) == 4;
			var xorB = (value & 64) == 64;
			if (xorA != xorB) {
				return xorA ? 1 : 2;
			} 
			return 0;
		}
	}
}
