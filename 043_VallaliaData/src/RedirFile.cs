/*
 * Describes where an Access database is redirected to a database server. The redirect is stored in
 * an INI-style file named after the database path plus ".srv". Refresh reads the [Redirect]
 * section into the fields, keeping earlier values for numbers that do not parse. It sets
 * IsComplete only when server, database, port and a user name (or MSSQL integrated auth) are
 * present. The constructor and Load both end in Refresh. Create validates its arguments, writes
 * the same keys with user and password passed through Strings.EncodeHex, and returns a new
 * instance that reads the file back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Vallalia.Common;
using Vallalia.Config;

namespace Vallalia.Data
{
    /// <summary>Enthält die Umleitungsinformationen für die Runtime Datenbank Verbindung.</summary>
    [Serializable]
    [DebuggerDisplay("{IsComplete ? ServerAddress : MdbName}")]
    public class RedirFile : MarshalByRefObject
    {
        /// <summary>
        /// Path of the .srv file. Refresh reads from it and returns false at once when it is null
        /// or empty.
        /// </summary>
        private string fullName;
        /// <summary>
        /// Database path without the .srv suffix. Load sets it to null when the file name lacks
        /// that suffix.
        /// </summary>
        private string mdbName;
        private string serverAddress;
        private ushort portNr;
        private MsSQLAuthTypes authType;
        private string userName;
        private string password;
        private string database;
        /// <summary>
        /// Stays Access as long as no Type entry parses as an integer.
        /// </summary>
        private ServerTypes serverType = ServerTypes.Access;
        /// <summary>
        /// Recomputed by every Refresh. True only when the file holds enough data to connect, as
        /// checked at the end of Refresh.
        /// </summary>
        private bool isComplete;
        private bool exists;

        /// <summary>
        /// Used by Empty. Every field keeps its default and fullName is null, so Refresh would
        /// return false.
        /// </summary>
        private RedirFile() { }

        public RedirFile(string mdbName)
        {
            if (string.IsNullOrEmpty(mdbName)) { throw new ArgumentException("Kein Datenbankname angegeben.", nameof(mdbName)); }
            // The suffix is appended to the whole name, so "C:\db\x.mdb" looks for
            // "C:\db\x.mdb.srv". Refresh then loads it at once.
            this.fullName = mdbName + ".srv";
            this.mdbName = mdbName;
            this.Refresh();
        }

        public string MdbName
        {
            get { return (this.mdbName); }
        }

        public bool Exists
        {
            get { return (this.exists); }
        }

        public bool IsComplete
        {
            get { return (this.isComplete); }
        }

        public string FileName
        {
            get { return (this.fullName); }
        }

        public ServerTypes ServerType
        {
            get { return (this.serverType); }
        }

        public string ServerAddress
        {
            get { return (this.serverAddress); }
        }

        [CLSCompliant(false)]
        public ushort PortNr
        {
            get { return (this.portNr); }
        }

        public MsSQLAuthTypes AuthType
        {
            get { return (this.authType); }
        }

        public string UserName
        {
            get { return (this.userName); }
        }

        public string Password
        {
            get { return (this.password); }
        }

        public string Database
        {
            get { return (this.database); }
        }

        /// <summary>Lädt die Einstellungen aus der .srv-Datei.</summary>
        /// <param name="redirFileName">Der Name der zu ladenden Datei.</param>
        /// <returns>True wenn alle nötigen Angaben gültig sind.</returns>
        public bool Load(string redirFileName)
        {
            if (string.IsNullOrEmpty(redirFileName)) { throw new ArgumentException("Kein Dateiname angegeben."); }
            this.fullName = redirFileName;
            // Only a name ending in ".srv", in any case, yields an MdbName, cut by the four suffix
            // characters; "a.SRV" gives "a".
            if (redirFileName.EndsWith(".srv", StringComparison.OrdinalIgnoreCase))
            {
                this.mdbName = redirFileName.Substring(0, redirFileName.Length - 4);
            }
            else
            {
                // Cleared so a previous MdbName is not left paired with an unrelated file.
                this.mdbName = null;
            }
            return (this.Refresh());
        }

        /// <summary>Lädt die Einstellungen erneut aus der .srv-Datei.</summary>
        /// <returns>True wenn alle nötigen Angaben gültig sind.</returns>
        public bool Refresh()
        {
            // Both flags are reset first, so every early return below leaves the instance marked
            // incomplete.
            isComplete = false;
            exists = false;
            if (string.IsNullOrEmpty(fullName)) { return (false); }
            exists = File.Exists(fullName);
            if (!exists) { return (false); }

            var ini = new IniFile(fullName);

            int type;
            // A value that does not parse leaves the previous serverType unchanged rather than
            // resetting it; the same holds for AuthType.
            if (int.TryParse(ini.GetValue("Redirect", "Type", "0"), out type)) { this.serverType = (ServerTypes)type; }

            int auth;
            if (int.TryParse(ini.GetValue("Redirect", "AuthType", "0"), out auth)) { this.authType = (MsSQLAuthTypes)auth; }

            this.serverAddress = ini.GetValue("Redirect", "Server");

            ushort port;
            // The port must parse as 0 to 65535. Anything else, such as "70000" or "-1", keeps the
            // earlier port.
            if (ushort.TryParse(ini.GetValue("Redirect", "Port", "0"), out port))
            {
                this.portNr = (ushort)port;
            }

            // User and password are stored hex-encoded, as Create writes them with
            // Strings.EncodeHex, and are decoded here.
            this.userName = Strings.DecodeHex(ini.GetValue("Redirect", "User"));
            this.password = Strings.DecodeHex(ini.GetValue("Redirect", "Password"));
            this.database = ini.GetValue("Redirect", "Database");

            // Server, database and a nonzero port are needed for every server type. If any is
            // missing, isComplete stays false from the reset above.
            if (!string.IsNullOrEmpty(this.serverAddress)
                && !string.IsNullOrEmpty(this.database)
                && this.portNr > 0)
            {
                string user = this.userName;
                // Server types not listed here, including the default Access, never become
                // complete.
                switch (this.serverType)
                {
                    case ServerTypes.MySQL:
                    case ServerTypes.PostgreSQL:
                        this.isComplete = !string.IsNullOrEmpty(user);
                        break;
                    // For MSSQL, integrated authentication needs no user name. Any auth type other
                    // than the two listed leaves the redirect incomplete.
                    case ServerTypes.MSSQL:
                        switch (this.authType)
                        {
                            case MsSQLAuthTypes.Integrated:
                                this.isComplete = true;
                                break;
                            case MsSQLAuthTypes.UserPassword:
                                this.isComplete = !string.IsNullOrEmpty(user);
                                break;
                        }
                        break;
                }
            }

            return (this.IsComplete);
        }

        public override string ToString()
        {
            // A complete redirect prints as server:port.database, for example "srv01:5432.kasse".
            // Otherwise the default type name is returned.
            if (this.IsComplete)
            {
                return $"{serverAddress}:{portNr}.{database}";
            }
            else
            {
                return base.ToString();
            }
        }

        /// <summary>Erstellt eine Runtime-Datenbank Umleitungsinfo-Datei (.srv).</summary>
        /// <param name="mdbName">Access-Datei-Pfad der Datenbank.</param>
        /// <param name="serverType">Datenbanktyp auf den umgeleitet werden soll.</param>
        /// <param name="serverAddress">Server-Adresse auf den umgeleitet werden soll.</param>
        /// <param name="portNr">Portnummer des Servers auf den umgeleitet werden soll.</param>
        /// <param name="authType">Authentifizierungsmethode für den Server auf den umgeleitet werden soll. Wird nur für Server vom Typ MSSQL verwendet.</param>
        /// <param name="userName">Benutzername für den Server auf den umgeleitet werden soll. Nur für Authentifizierungsmethode <see cref="MsSQLAuthTypes.UserPassword">UserPassword</see> erforderlich.</param>
        /// <param name="password">Password für den Server auf den umgeleitet werden soll. Ist erforderlich für die Authentifizierungsmethode <see cref="MsSQLAuthTypes.UserPassword">UserPassword</see>.</param>
        /// <param name="database">Datenbankname auf den umgeleitet werden soll.</param>
        /// <returns>Die neue Umleitungsinfo-Datei mit den übergebenen Einstellungen.</returns>
        [CLSCompliant(false)]
        public static RedirFile Create(string mdbName, ServerTypes serverType, string serverAddress, ushort portNr, MsSQLAuthTypes authType, string userName, string password, string database)
        {
            if (string.IsNullOrEmpty(mdbName)) { throw new ArgumentException("Kein Access-Datenbankname angegeben."); }
            // Undefined enum values are rejected before the per-type checks, so the switch below
            // sees only declared members.
            if (!Enum.IsDefined(typeof(ServerTypes), serverType)) { throw new InvalidEnumArgumentException(nameof(serverType), (int)serverType, typeof(ServerTypes)); }
            if (!Enum.IsDefined(typeof(MsSQLAuthTypes), authType)) { throw new InvalidEnumArgumentException(nameof(authType), (int)authType, typeof(MsSQLAuthTypes)); }
            switch (serverType)
            {
                case ServerTypes.MySQL:
                case ServerTypes.PostgreSQL:
                    if (string.IsNullOrEmpty(userName)) { throw new ArgumentException("Kein Benutzername angegeben."); }
                    // MySQL and PostgreSQL accept only UserPassword, so a file written here for
                    // them always carries a user name.
                    if (authType != MsSQLAuthTypes.UserPassword) { throw new ArgumentException($"Authentifizierungsmethode {authType} für den Servertyp {serverType} ungültig."); }
                    break;
                case ServerTypes.MSSQL:
                    switch (authType)
                    {
                        case MsSQLAuthTypes.Integrated:
                            break;
                        case MsSQLAuthTypes.UserPassword:
                            if (string.IsNullOrEmpty(userName)) { throw new ArgumentException("Kein Benutzername angegeben."); }
                            break;
                        default:
                            throw new ArgumentException("Authentifizierungsmethode " + authType.ToString() + " für Microsoft SQL Server ungültig");
                    }
                    break;
                default:
                    // Access and any other type cannot be a redirect target; only MySQL,
                    // PostgreSQL and MSSQL get a file.
                    throw new NotImplementedException("Zur Zeit werden nur folgende Servertypen unterstützt: MySql, MSSQL, PostgreSQL.");
            }
            if (string.IsNullOrEmpty(serverAddress)) { throw new ArgumentException("Kein Servername angegeben."); }
            // Port 0 is refused because Refresh treats a zero port as incomplete.
            if (portNr == 0) { throw new ArgumentException("Keine Portnummer angegeben."); }
            if (string.IsNullOrEmpty(database)) { throw new ArgumentException("Kein Server-Datenbankname angegeben."); }

            // Builds the [Redirect] section with the keys Refresh reads. Enums are written as
            // their integer values so that int.TryParse can read them back.
            var sb = new StringBuilder();
            sb.AppendLine("[Redirect]");
            sb.AppendFormat("Type={0}{1}", (int)serverType, Environment.NewLine);
            sb.AppendFormat("AuthType={0}{1}", (int)authType, Environment.NewLine);
            sb.AppendFormat("Server={0}{1}", serverAddress, Environment.NewLine);
            sb.AppendFormat("Port={0}{1}", portNr, Environment.NewLine);
            sb.AppendFormat("User={0}{1}", Strings.EncodeHex(userName), Environment.NewLine);
            sb.AppendFormat("Password={0}{1}", Strings.EncodeHex(password), Environment.NewLine);
            sb.AppendFormat("Database={0}{1}", database, Environment.NewLine);

            // Overwrites any existing .srv file, since append is false.
            using (var sw = new StreamWriter(mdbName + ".srv", false, Encoding.Default))
            {
                sw.Write(sb.ToString());
            }

            // Returns an instance built from the file just written, so its properties reflect what
            // Refresh parses back rather than the arguments themselves.
            return new RedirFile(mdbName);
        }

        /// <summary>Löscht eine Umleitungsinfo-Datei.</summary>
        /// <param name="fullRedirFileName">Der Pfad der zu löschenden Datei.</param>
        public static void Delete(string fullRedirFileName)
        {
            // A missing file is ignored instead of raising an error.
            if (File.Exists(fullRedirFileName)) { File.Delete(fullRedirFileName); }
        }

        /// <summary>
        /// Each access builds a new instance with no file name, which reports Exists and IsComplete
        /// as false.
        /// </summary>
        public static RedirFile Empty
        {
            get { return (new RedirFile()); }
        }

        /// <summary>
        /// Runs before serialization, so the serialized copy carries the file's state at that
        /// moment rather than at load time.
        /// </summary>
        [OnSerializing]
        private void BeforeSerializing(StreamingContext context)
        {
            this.Refresh();
        }
    }
}
