/*
 * Builds and holds the connection settings for one database target: either a local Access file
 * opened through the Jet or ACE OLE DB provider, or a MySQL, MSSQL or PostgreSQL server. The
 * Access constructor can read a redirect file for the database, and when that file is complete it
 * builds a server connection string in place of the file one. The ADO.NET string is fixed in the
 * constructor, while the OLE DB string is built on first read and cached. Every read of either
 * string first checks that the drive type recorded at construction has not changed. The admin user
 * name placed in Access strings comes from the running executable's file name; it is computed once
 * under a lock and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Vallalia.Common.OsDetection;
using Vallalia.IO;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using Npgsql;
using Path = System.IO.Path;

namespace Vallalia.Data
{
  /// <summary>
  /// One instance per database target; the main and server fields are readonly and set by a
  /// constructor, while availability, table checks and the OLE DB string are filled in later.
  /// </summary>
  internal class VallaliaConnectionString
  {
    #region Konstanten

    internal const string JetProviderName = "Microsoft.Jet.OLEDB.4.0";
    internal const string ACEProviderName = "Microsoft.ACE.OLEDB.12.0";
    /// <summary>
    /// Lock object for the one-time computation of adminUserName, so concurrent first reads do not
    /// race.
    /// </summary>
    private static readonly object syncRoot = new object();

    #endregion Konstanten

    #region Felder (Main)

    private readonly string adoConnectionString;
    private readonly bool isServer;
    private readonly VallaliaDbTypEnum dbTyp;
    /// <summary>
    /// Full path as passed in, kept even when a redirect sends the connection to a server.
    /// </summary>
    private readonly string mdbFullName;
    private readonly string directoryName;
    /// <summary>
    /// Stays null when the path does not start with a drive letter, for example a UNC path, which
    /// switches the drive check in CheckDriveType off.
    /// </summary>
    private readonly string driveName;
    /// <summary>
    /// Drive type seen at construction; CheckDriveType compares the drive's current type against
    /// this value.
    /// </summary>
    private readonly DriveType driveType;
    private readonly RedirFile redirInfo;
    /// <summary>
    /// Records whether the caller asked for redirect handling, even if no complete redirect file
    /// was found.
    /// </summary>
    private readonly bool redirAllowed;

    #endregion Felder (Main)

    #region Felder (Server)

    private readonly ServerTypes serverType;
    /// <summary>
    /// The server fields are filled only by the network constructor; a redirected Access connection
    /// keeps its server data in redirInfo, so these stay at their defaults there.
    /// </summary>
    private readonly string serverAddress;
    private readonly int portNr;
    private readonly MsSQLAuthTypes authType;
    private readonly string userName;
    private readonly string password;
    private readonly string database;

    #endregion Felder (Server)
    /// <summary>
    /// Set only on the non-redirected Access path, from the dbEngineInstalled argument; it stays
    /// false for servers and redirects.
    /// </summary>
    private readonly bool usingACEDriver;
    #region Felder (Verfügbarkeit)

    /// <summary>
    /// Cached result of Available; availableChecked marks that the check has run, so a false result
    /// is cached as well.
    /// </summary>
    private bool available;
    private bool availableChecked;

    #endregion Felder (Verfügbarkeit)

    #region Felder (Prüfungen)

    /// <summary>
    /// Created on the first AddCheckInfo call; null means no table check has been recorded yet.
    /// </summary>
    private List<TableCheckInfo> checkedTables;

    #endregion Felder (Prüfungen)

    #region Felder (Connection-String)

    /// <summary>
    /// Built on the first read of OleDbConnString and returned unchanged afterwards.
    /// </summary>
    [NonSerialized]
    private string oleDbConnString;

    #endregion Felder (Connection-String)

    #region Felder (Admin)

    /// <summary>
    /// Computed once per process by AdminUserName and shared by every instance.
    /// </summary>
    private static string adminUserName;

    #endregion Felder (Admin)

    #region Felder (EXE-Liste)

    /// <summary>
    /// Lookup table for GetAdminName: an executable's position here plus one decides which letters
    /// of the admin name are upper case. It has 31 entries, so the values run from 1 to 31 and fit
    /// in five bits. Null entries hold their positions but never match, because only a non-empty
    /// name is searched for.
    /// </summary>
    private static readonly string[] programs =
    {
        null,
        "hmdnetvb.exe",
        "cockpit.exe",
        null,
        "vallalia.doktodb.exe",
        "vallalia.beratungsmanager.exe",
        "vallalia.edtrmanager.exe",
        "vallalia.elsterpool.exe",
        "vallalia.euer.exe",
        "vallalia.fibu.opospro.exe",
        "vallalia.gewerbesteuer.exe",
        "vallalia.informationsystem.exe",
        "vallalia.kanzlei.maileingang.exe",
        "vallalia.stammdaten.exe",
        "vallalia.kanzlei.prozessmanager.exe",
        null,
        "vallalia.personupdater.exe",
        "vallalia.prozessmanager.exe",
        "vallalia.fibu.kontenmanager.exe",
        "vallalia.ticketmanager.exe",
        "vallalia.vorgang.exe",
        "aspcockpit.exe",
        "vallalia.kanzleistatistik.exe",
        "vallalia.anlag.exe",
        "starter.exe",
        "hmdprgtm.exe",
        "hmderg.exe",
        "vallaliacll.exe",
        "hmdtelmn.exe",
        null,
        null
    };

    #endregion Felder (EXE-Liste)

    #region Konstruktor

    /// <summary>
    /// Sets the process-wide Npgsql switch for legacy timestamp handling once, before any member of
    /// this class is first used.
    /// </summary>
    static VallaliaConnectionString()
    {
      AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
    }

    /// <summary>
    /// Konstruktor für MS Access-Datenbankverbindungen.
    /// </summary>
    /// <param name="accessDbFullName">Access-Datenbankdatei.</param>
    /// <param name="dbTyp">Datenbanktyp.</param>
    /// <param name="redirected">
    /// Weiterleitungsdatei nutzen. Ist diese vorhanden, wird ein Datenbankserver als Ziel verwendet.
    /// </param>
    /// <param name="dbEngineInstalled">Nutzung von Microsoft.ACE.OLEDB.12.0 gegenüber Microsoft.Jet.OLEDB.4.0</param>
    /// <param name="poolingAvailable">Verbindungspool aktivieren.</param>
    internal VallaliaConnectionString(string accessDbFullName, VallaliaDbTypEnum dbTyp, bool redirected, bool dbEngineInstalled, bool poolingAvailable)
    {
      // Also protects the accessDbFullName[0] read below, which would throw on an empty string.
      if (String.IsNullOrEmpty(accessDbFullName)) {
        throw new ArgumentException("Kein Datenbankname angegeben.", nameof(accessDbFullName));
      }

      this.dbTyp = dbTyp;
      mdbFullName = accessDbFullName;
      directoryName = Path.GetDirectoryName(accessDbFullName);

      // Wenn Datei auf Laufwerk liegt, bestimmen, ob Netzlaufwerkt, USB-Stick usw.
      if (global::Vallalia.IO.Path.IsDriveLetter(accessDbFullName[0])) {
        // For example, a path starting with "D" gives driveName "D:", whose type DriveInfo
        // reports.
        driveName = accessDbFullName[0] + ":";
        var drive = new DriveInfo(driveName);
        driveType = drive.DriveType;
      }

      // redirInfo is never null after this, so the IsComplete test below and its later reads need
      // no null check.
      redirAllowed = redirected;
      if (redirected) {
        this.redirInfo = new RedirFile(accessDbFullName);
      }
      else {
        this.redirInfo = RedirFile.Empty;
      }

      // A complete redirect turns the Access target into a server connection; serverType then
      // takes the redirect's type, so CheckDriveType skips the drive test unless that type is
      // Access.
      if (this.redirInfo.IsComplete) {
        this.adoConnectionString = GetNetConnectionString(this.redirInfo.ServerType,
                                                          this.redirInfo.ServerAddress,
                                                          this.redirInfo.PortNr,
                                                          this.redirInfo.AuthType,
                                                          this.redirInfo.UserName,
                                                          this.redirInfo.Password,
                                                          this.redirInfo.Database
                                                         );
        this.isServer = true;
        serverType = this.redirInfo.ServerType;
      }
      else {
        // True forces the vallalia registry path, with no registry lookup.
        this.adoConnectionString = VallaliaConnectionString.GetConnectionString(accessDbFullName,
                                                                           dbEngineInstalled,
                                                                           poolingAvailable,
                                                                           true
                                                                          );
        // Marks a plain Access file; CheckDriveType acts only on this type, and OleDbConnString
        // reuses the ADO string because isServer stays false.
        serverType = ServerTypes.Access;
        this.usingACEDriver = dbEngineInstalled;
      }
    }

    /// <summary>
    /// Konstruktor für Netzwerk-Datenbankverbindungen.
    /// </summary>
    internal VallaliaConnectionString(
      ServerTypes serverType
    , string serverName
    , int portNr
    , MsSQLAuthTypes authType
    , string username
    , string password
    , string database)
    {
      // Access files must use the other constructor, which deals with paths, drives and redirects.
      if (serverType == ServerTypes.Access) {
        throw new ArgumentException("Access-Datenbanken sind an dieser Stelle nicht unterstützt.");
      }

      // Custom marks a connection given directly by server settings rather than by a database
      // kind.
      dbTyp = VallaliaDbTypEnum.Custom;
      this.redirInfo = RedirFile.Empty;
      this.isServer = true;
      this.serverType = serverType;
      this.serverAddress = serverName;
      this.portNr = portNr;
      this.authType = authType;
      userName = username;
      this.password = password;
      this.database = database;
      // Throws NotSupportedException for types other than MySQL, MSSQL and PostgreSQL, so no
      // object is created for such a type.
      this.adoConnectionString = GetNetConnectionString(serverType,
                                                        serverName,
                                                        portNr,
                                                        authType,
                                                        username,
                                                        password,
                                                        database
                                                       );
    }

    #endregion Konstruktor

    #region Access Connection-String

    /// <summary>
    /// OLE DB Connect-String für Access-Datenbankdateien.
    /// </summary>
    internal static string GetConnectionString(string mdbName, bool useAce, bool enablePooling, bool? useVallaliaRegSettings)
    {
      string connString = "Provider = " + (useAce ? ACEProviderName : JetProviderName) + "; Data Source = " + mdbName
                          + "; Jet OLEDB:Database Locking Mode = 0; User ID = " + AdminUserName + ";";
      if (enablePooling) {
        // OLE DB Services=-1 enables all OLE DB services, session pooling among them.
        connString += "OLE DB Services=-1;";
      }

      // Null means the choice follows whether the vallalia Jet key exists. True or false skips
      // that lookup.
      if (useVallaliaRegSettings ?? VallaliaJetRegKeyExists) {
        connString += "Jet OLEDB:Registry Path=Software\\vallalia;";
      }

      return connString;
    }

    #endregion Access Connection-String

    #region Eigenschaften (Main)

    internal VallaliaDbTypEnum DbTyp
    {
      get
      {
        return dbTyp;
      }
    }

    #endregion Eigenschaften (Main)

    #region Eigenschaften (Server)

    internal ServerTypes ServerType
    {
      get
      {
        return serverType;
      }
    }

    internal string ServerAddress
    {
      get
      {
        return this.serverAddress;
      }
    }

    internal int PortNr
    {
      get
      {
        return this.portNr;
      }
    }

    internal MsSQLAuthTypes AuthType
    {
      get
      {
        return this.authType;
      }
    }

    internal string UserName
    {
      get
      {
        return this.userName;
      }
    }

    internal string Password
    {
      get
      {
        return this.password;
      }
    }

    internal string Database
    {
      get
      {
        return this.database;
      }
    }

    #endregion Eigenschaften (Server)

    internal bool UsingACE
    {
      get
      {
        return usingACEDriver;
      }
    }
    #region Connection-String

    /// <summary>
    /// The string is fixed at construction, but the drive check still runs on every read and throws
    /// if the drive type has changed.
    /// </summary>
    internal string AdoNetConnString
    {
      get
      {
        CheckDriveType();
        return this.adoConnectionString;
      }
    }

    internal string OleDbConnString
    {
      get
      {
        CheckDriveType();
        // Built only once; later reads return the cached string but still go through the drive
        // check above.
        if (this.oleDbConnString == null) {
          // The order matters: a complete redirect wins over the object's own server fields, and
          // for a plain Access file the ADO string is already an OLE DB string, so it is reused as
          // it is.
          if (this.Redirected) {
            this.oleDbConnString = VallaliaConnectionString.GetOleDbConnectionString(this.redirInfo.ServerType,
                                                                                this.redirInfo.ServerAddress,
                                                                                this.redirInfo.PortNr,
                                                                                this.redirInfo.AuthType,
                                                                                this.redirInfo.UserName,
                                                                                this.redirInfo.Password,
                                                                                this.redirInfo.Database
                                                                               );
          }
          else if (this.isServer) {
            this.oleDbConnString = VallaliaConnectionString.GetOleDbConnectionString(this.serverType,
                                                                                this.serverAddress,
                                                                                this.portNr,
                                                                                this.authType,
                                                                                this.userName,
                                                                                this.password,
                                                                                this.database
                                                                               );
          }
          else {
            this.oleDbConnString = this.adoConnectionString;
          }
        }
        return this.oleDbConnString;
      }
    }
    #endregion Connection-String

    #region Verfügbarkeit

    internal string DirectoryName
    {
      get
      {
        return this.directoryName;
      }
    }

    internal string MdbName
    {
      get
      {
        return this.mdbFullName;
      }
    }

    /// <summary>
    /// Zeigt an, ob eine Weiterleitung (HMDCONNECT.INI) vorliegt.
    /// </summary>
    internal bool Redirected
    {
      get
      {
        return this.redirInfo.IsComplete;
      }
    }

    internal bool RedirAllowed
    {
      get
      {
        return this.redirAllowed;
      }
    }

    /// <summary>
    /// Servers and complete redirects count as available without any connection test. A file is
    /// available only if it exists and can be opened for reading while others may still read and
    /// write; a failed open leaves the value false and only logs a warning. The result is cached
    /// for the object's lifetime, so a file that shows up later is not noticed.
    /// </summary>
    internal bool Available
    {
      get
      {
        if (availableChecked) {
          return this.available;
        }

        if (isServer || this.redirInfo.IsComplete) {
          this.available = true;
        }
        else {
          if (File.Exists(this.mdbFullName)) {
            try {
              // FileMode open file if exists
              // FileAccess open read only
              // FileShare allow others read and write
              // ContinueOnError wenn Datei existiert, aber nicht geöffnet (gesperrt) werden
              // kann, dann ist sie nicht verfügbar, jedoch soll kein Fehler gemeldet werden.
              using (File.Open(this.mdbFullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
              {
                this.available = true;
              }
            }
            catch (Exception e) {
              Trace.TraceWarning("Die Datenbank {0} konnte nicht im Lesemodus geöffnet werden: {1}",
                                 mdbFullName,
                                 e.Message
                                );
            }
          }
        }

        // Set after both branches, so a failed check is not repeated either.
        this.availableChecked = true;
        return this.available;
      }
    }

    internal RedirFile RedirInfo
    {
      get
      {
        return this.redirInfo;
      }
    }

    #endregion Verfügbarkeit

    #region Prüfungsmethoden

    internal bool IsCheckedWith(TableCheckInfo checkInfo)
    {
      if (this.checkedTables == null) {
        return false;
      }

      // List.Contains compares with TableCheckInfo's Equals, so equal check infos count as already
      // checked.
      return this.checkedTables.Contains(checkInfo);
    }

    /// <summary>
    /// Each check info is stored at most once; a duplicate returns without change.
    /// </summary>
    internal void AddCheckInfo(TableCheckInfo checkInfo)
    {
      if (this.checkedTables == null) {
        this.checkedTables = new List<TableCheckInfo>();
      }
      else if (this.checkedTables.Contains(checkInfo)) {
        // bei einer Prüfung erhalten statische Felder evtl falsche Werte, daher Doppelte Prüfung erOK.
        return;
      }

      this.checkedTables.Add(checkInfo);
    }

    /// <summary>
    /// Only Access targets with a drive letter are checked. Example: a database recorded on a
    /// Removable drive whose letter now reports Network or NoRootDirectory makes the next
    /// connection-string read log an error and throw InvalidOperationException.
    /// </summary>
    private void CheckDriveType()
    {
      // Prüfen, ob Verbindung zu angephangten Datenbankdatei als Server verwendet werden soll.
      // Dies ist der Fall, wenn die Datei auf USB-Stick oder externer Festplatte liegt und bereits
      // geöffnet ist. Normalerweise wird jedoch die nicht verfügbare Datenbankdatei gemeldet.
      if (
          this.serverType == ServerTypes.Access &&
          !String.IsNullOrEmpty(this.driveName)
        ) {
        var drive = new DriveInfo(this.driveName);
        if (drive.DriveType != this.driveType) {
          string text = string.Format("Typ des Laufwerks {0} hat sich von {1} auf {2} geändert. Verbindung zur {3} kann nicht erstellt werden.",
                                      driveName,
                                      driveType,
                                      drive.DriveType,
                                      mdbFullName
                                      );
          Logger.LogError(text);
          throw new InvalidOperationException(text);
        }
      }
    }

    #endregion Prüfungsmethoden

    #region Admin User

    /// <summary>
    /// Double-checked locking: the outer test skips the lock once the name is set, and the inner
    /// test stops a thread that waited on the lock from computing it again. If the executable name
    /// cannot be read, an empty name is passed on, and GetAdminName turns that into the default
    /// name.
    /// </summary>
    internal static string AdminUserName
    {
      get
      {
        if (adminUserName == null) {
          lock (VallaliaConnectionString.syncRoot) {
            if (adminUserName == null) {
              string exeName;
              try {
                using (Process prz = Process.GetCurrentProcess()) {
                  exeName = prz.MainModule.FileName;
                }
                // Only the lower-case file name is compared, so the folder and the letter case of
                // the executable do not matter.
                exeName = Path.GetFileName(exeName).ToLowerInvariant();
              }
              catch (Exception e) {
                Logger.LogWarning("Name der ausfühbraren Datei konnte nicht ermittelt werden: " + e.ToString());
                exeName = String.Empty;
              }
              adminUserName = GetAdminName(exeName);
            }
          }
        }

        return VallaliaConnectionString.adminUserName;
      }
    }

    /// <summary>
    /// Bestimmt den Administrator-Benutzernamen aus dem Executive-Dateinamen.
    /// </summary>
    /// <param name="exeName">Prozessmoduldateiname in Kleinbuchstaben.</param>
    /// <returns>Datenbankbenutzername.</returns>
    private static string GetAdminName(string exeName)
    {
      // Holds the one-based table position, or -1 when the executable is not in the table.
      int programIndex = -1;

      if (!String.IsNullOrEmpty(exeName)) {
        // sucht vom Anfang bis Ende nach Programm
        for (int i = 0; i < programs.Length; i++) {
          if (programs[i] == exeName) {
            // Plus one, so the first entry gives 1 and the value is never 0 once found.
            programIndex = i + 1;
            break;
          }
        }
      }

      // An unknown or empty executable name gives a fixed default name.
      if (programIndex == -1) {
        // Standardname
        return "admiN";
      }

      // Dez-Wert für 2-erPotenz erzeugen 2^4 = 16
      // Schleife muss von hoch nach niedrig gehen

      int numDigits = 5; // "admin"
      var sb = new StringBuilder(numDigits);

      // Since subtraction binds tighter than the shift, bit is 1 << (4 - i): 16 for the first
      // letter down to 1 for the last. Example: the entry at position 2 gives programIndex 3,
      // binary 00011, so only bits 2 and 1 are set and just the last two letters are upper case.
      for (int i = 0; i < numDigits; i++) {
        // für jede der fünf Stellen des Zeichenfolgenparameters
        int bit = 1 << 4 - i;
        // bit=16 < 2^(numDigits=5) = 32
        // bit=8  < 2^(numDigits=5) = 32
        // bit=4  < 2^(numDigits=5) = 32
        // bit=2  < 2^(numDigits=5) = 32
        // bit=1  < 2^(numDigits=5) = 32

        if ((programIndex & bit) != 0) {
          // bit (ist 2-err-Potenz) enthalten in programIndex
          sb.Append(Char.ToUpperInvariant("admin"[i]));
        }
        else {
          // bit nicht enthalten in programIndex, Kleinbuchstabe wird angehängt
          sb.Append("admin"[i]);
        }
      }
      return sb.ToString();
    }

    #endregion Admin User

    #region Hilfsmethoden

    /// <summary>
    /// The server form shows database, type, address and port but no user name or password.
    /// </summary>
    public override string ToString()
    {
      if (Redirected) {
        return this.redirInfo.ToString();
      }

      if (isServer) {
        return String.Format("{0} on {1} {2}:{3}", this.database, this.serverType, this.serverAddress, this.portNr);
      }

      return this.mdbFullName;
    }
    #endregion Hilfsmethoden

    #region NETWORK CONNECTIONS

    /// <summary>
    /// OLE DB Connect-String
    /// </summary>
    internal static string GetNetConnectionString(ServerTypes serverType, string serverName, int portNr, MsSQLAuthTypes authType, string username, string password, string database)
    {
      // Returns an ADO.NET provider string for MySQL, MSSQL or PostgreSQL; any other type, Access
      // included, throws NotSupportedException.
      switch (serverType) {
      case ServerTypes.MySQL:
        // MySQL pooling is switched off in this string.
        return string.Format("server={0};port={1};user id={2};password={3};pooling=false;database={4};",
                             serverName,
                             portNr,
                             username,
                             password,
                             database
                            );

      case ServerTypes.MSSQL: {
          string connString = string
                             .Format(
                                     "Persist Security Info=False;Data Source={0},{1};Network Library=DBMSSOCN;Pooling={2};",
                                     serverName,
                                     portNr,
                                     "true"
                                    );
          // With no database name no Initial Catalog is added, so the server uses the login's
          // default database.
          if (!String.IsNullOrEmpty(database)) {
            connString += "Initial Catalog=" + database + ";";
          }

          // Windows authentication uses SSPI and ignores the user name and password.
          if (authType == MsSQLAuthTypes.Windows) {
            connString += "Integrated Security=SSPI;";
          }
          else {
            connString += ";UID=" + username + ";PWD=" + password + ";";
          }
          return connString;
        }

      case ServerTypes.PostgreSQL: {
          string exeName;
          // The current executable's file name is sent as ApplicationName, and an empty database
          // name falls back to "postgres".
          using (Process prz = Process.GetCurrentProcess()) {
            exeName = Path.GetFileName(prz.MainModule.FileName);
          }
          return new NpgsqlConnectionStringBuilder {
            Host = serverName,
            Port = portNr,
            Database = string.IsNullOrEmpty(database) ? "postgres" : database,
            Username = username,
            Password = password,
            PersistSecurityInfo = false,
            SslMode = SslMode.Prefer,
            ApplicationName = exeName,
            Pooling = false,
            InternalCommandTimeout = -1
          }.ConnectionString;
        }

      default:
        throw new NotSupportedException(String.Format("Datenbankserver {0} nicht unterstützt.", serverType));
      }
    }

    /// <summary>
    /// OLE DB Connect-String
    /// </summary>
    /// <param name="serverType"></param>
    /// <param name="serverName"></param>
    /// <param name="portNr"></param>
    /// <param name="authType"></param>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="database"></param>
    /// <returns></returns>
    internal static string GetOleDbConnectionString(ServerTypes serverType, string serverName, int portNr, MsSQLAuthTypes authType, string username, string password, string database)
    {
      // MSSQL puts the SQLOLEDB provider in front of the ADO.NET string; PostgreSQL goes through
      // the MSDASQL ODBC bridge with the driver options in Extended Properties. Every other type,
      // MySQL included, throws NotImplementedException.
      switch (serverType) {
      case ServerTypes.MSSQL:
        return "Provider=SQLOLEDB.1;" + VallaliaConnectionString.GetNetConnectionString(serverType,
                                                                                   serverName,
                                                                                   portNr,
                                                                                   authType,
                                                                                   username,
                                                                                   password,
                                                                                   database
                                                                                  );

      case ServerTypes.PostgreSQL: {
          string connStr = "Provider=MSDASQL.1;Extended Properties=\"DRIVER={PostgreSQL Unicode};SERVER=" + serverName
                           + ";PORT=" + portNr + ";UID=" + username + ";PWD=" + password + ";DATABASE=";

          // An empty name falls back to template1 here, while GetNetConnectionString falls back to
          // postgres.
          if (string.IsNullOrEmpty(database)) {
            connStr += "template1;";
          }
          else {
            connStr += database + ";";
          }
          connStr +=
            "ByteaAsLongVarBinary=1;TextAsLongVarchar=1;Parse=1;MaxLongVarcharSize=-4;Optimizer=1;BoolsAsChar=0;Ksqo=1;LFConversion=0;RowVersioning=0;UnknownsAsLongVarchar=0;\"";

          return connStr;
        }

      case ServerTypes.Firebird:
      case ServerTypes.None:
      default:
        throw new NotImplementedException(String.Format("Sql-Server {0} nicht unterstützt.", serverType));
      }
    }

    /// <summary>
    /// Reads the 32-bit registry view of HKLM whatever the process bitness, opens the key
    /// read-only, and returns false when the key is missing.
    /// </summary>
    internal static bool VallaliaJetRegKeyExists
    {
      get
      {
        using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {
          using (RegistryKey jetKey = baseKey.OpenSubKey("SOFTWARE\\vallalia\\Engines\\Jet", false)) {
            return jetKey != null;
          }
        }
      }
    }

    #endregion Access/Network Connection-String
  }
}
