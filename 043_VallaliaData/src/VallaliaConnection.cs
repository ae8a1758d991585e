using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Npgsql;

namespace Vallalia.Data
{
    /// <summary>
    /// Öffnet die Datenbankverbindungen einer Installation und erzeugt Befehle, Adapter und Parameter
    /// passend zum Datenbankserver einer Verbindung.
    /// </summary>
    public static class VallaliaConnection
    {
        /// <summary>
        /// Platzhalter wie in <see cref="QueryParser"/>: @Name, nicht @@Name.
        /// </summary>
        private static readonly Regex placeholder = new Regex(@"([\@]{1,2}[\w\.]+)", RegexOptions.Singleline);

        /// <summary>
        /// Gibt an, ob für Access-Dateien der Treiber Microsoft.ACE.OLEDB.12.0 statt Microsoft.Jet.OLEDB.4.0 verwendet wird.
        /// Jet gibt es nur für 32-Bit-Prozesse.
        /// </summary>
        public static bool UseACE
        {
            get { return Environment.Is64BitProcess; }
        }

        #region Verbindungen

        /// <summary>
        /// Öffnet die Datenbank <paramref name="dbTyp"/> des Laufwerks für Lesen und Schreiben.
        /// </summary>
        [CLSCompliant(false)]
        public static VallaliaDbConnection GetConnection(VallaliaDbTypEnum dbTyp, string laufwerk, uint mandantOrBereichNummer)
        {
            return new VallaliaDbConnection(laufwerk, dbTyp, mandantOrBereichNummer, false);
        }

        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        public static VallaliaDbConnection GetConnection(VallaliaDbTypEnum dbTyp, uint mandantOrBereichNummer)
        {
            return GetConnection(dbTyp, Vallalia.Config.Winmenue.ZentralesLaufwerk, mandantOrBereichNummer);
        }

        /// <summary>
        /// Öffnet die Verbindung, die <paramref name="connectionString"/> beschreibt. Meldungen gehen in das Protokoll des Connectors.
        /// </summary>
        internal static DbConnection GetDbConnection(string wmDrive, bool readOnly, VallaliaConnectionString connectionString)
        {
            return OpenConnection(connectionString, readOnly, VallaliaCfgCache.GetCfg(wmDrive),
                msg => Logger.LogInfo("{0}", msg), msg => Logger.LogError("{0}", msg));
        }

        /// <summary>
        /// Öffnet die Verbindung, die <paramref name="connInfo"/> beschreibt: zum Datenbankserver, wenn eine
        /// Weiterleitung vorliegt, sonst zur Access-Datei.
        /// </summary>
        /// <exception cref="VallaliaDbException">Die Datenbank ist nicht verfügbar oder kann nicht geöffnet werden.</exception>
        internal static DbConnection OpenConnection(VallaliaConnectionString connInfo, bool readOnly, VallaliaCfg config, Action<string> info, Action<string> error)
        {
            if (connInfo == null)
                throw new ArgumentNullException(nameof(connInfo));

            DbConnection conn;
            switch (connInfo.ServerType)
            {
                case ServerTypes.PostgreSQL:
                    conn = new NpgsqlConnection(connInfo.AdoNetConnString);
                    break;
                case ServerTypes.MySQL:
                    conn = new MySqlConnection(connInfo.AdoNetConnString);
                    break;
                case ServerTypes.MSSQL:
                    conn = new SqlConnection(connInfo.AdoNetConnString);
                    break;
                case ServerTypes.Access:
                    if (!connInfo.Available)
                    {
                        string text = $"Die Datenbank {connInfo.MdbName} ist nicht verfügbar.";
                        error?.Invoke(text);
                        throw new VallaliaDbException(text);
                    }
                    // Schreibgeschützte Verbindungen teilen die Datei mit anderen Lesern und Schreibern.
                    conn = new OleDbConnection(connInfo.AdoNetConnString + (readOnly ? "Mode=Share Deny None;" : string.Empty));
                    break;
                default:
                    throw new NotSupportedException($"Datenbankserver {connInfo.ServerType} nicht unterstützt.");
            }

            try
            {
                conn.Open();
            }
            catch (Exception ex) when (!(ex is VallaliaDbException))
            {
                conn.Dispose();
                string text = $"Die Verbindung zu {connInfo} konnte nicht geöffnet werden: {ex.Message}";
                error?.Invoke(text);
                throw new VallaliaDbException(text, ex);
            }
            info?.Invoke($"Verbindung zu {connInfo} geöffnet{(readOnly ? " (nur lesen)" : string.Empty)}.");
            return conn;
        }

        /// <summary>
        /// Trägt den Datenbankpfad für eine Datenbank ein, so dass folgende Verbindungen ihn verwenden. Eine Datenbank, für
        /// die der Zwischenspeicher schon eine Verbindungszeichenfolge hat, behält sie bis zu dessen Leeren (wie bei
        /// ConnectionStringCache.GetConnectionString).
        /// </summary>
        [CLSCompliant(false)]
        public static void AddDbInfo(string laufwerk, VallaliaDbTypEnum dbTyp, uint mandantOrBereichNummer, string mdbName, bool allowRedir)
        {
            if (ConnectionStringCache.TryGetValue(new VallaliaDbKey(laufwerk, dbTyp, mandantOrBereichNummer, allowRedir), out _))
                return;
            VallaliaCfg cfg = VallaliaCfgCache.GetCfg(laufwerk);
            ConnectionStringCache.AddConnectionString(laufwerk, dbTyp, mandantOrBereichNummer,
                new VallaliaConnectionString(mdbName, dbTyp, allowRedir, UseACE && !cfg.DisableACE, VallaliaConnectionPool.IsOleDbPoolAvailable && !cfg.DisableOleDbPooling));
        }

        /// <summary>
        /// Stellt fest, ob die Datenbank als Datei oder als Weiterleitung auf einen Server vorhanden ist.
        /// </summary>
        [CLSCompliant(false)]
        public static bool DatabaseExists(VallaliaDbTypEnum dbTyp, string laufwerk, uint mandantOrBereichNummer)
        {
            if (mandantOrBereichNummer > int.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(mandantOrBereichNummer), mandantOrBereichNummer, "Die Mandanten- oder Bereichsnummer ist zu groß.");
            string mdb = VallaliaDbUtils.GetDatabasePath(dbTyp, laufwerk, (int)mandantOrBereichNummer, false);
            if (string.IsNullOrEmpty(mdb))
                return false;
            return File.Exists(mdb) || new RedirFile(mdb).IsComplete;
        }

        /// <summary>
        /// Gibt das Verzeichnis der Rechnungswesen-Datenbank des Mandanten zurück.
        /// </summary>
        [CLSCompliant(false)]
        public static string GetMandantenRewPfad(string laufwerk, uint mandantennummer)
        {
            if (mandantennummer < 1 || mandantennummer > int.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(mandantennummer), mandantennummer, "Ungültige Mandantennummer.");
            return Path.GetDirectoryName(VallaliaDbUtils.GetDatabasePath(VallaliaDbTypEnum.Mand, laufwerk, (int)mandantennummer, true));
        }

        /// <summary>
        /// Gibt eine Verbindung über den Remote-Dienst zurück, wenn die Konfiguration für die Datenbank einen Server
        /// nennt, sonst <c>null</c>.
        /// </summary>
        [CLSCompliant(false)]
        public static RemoteConnection GetRemoteConnection(string laufwerk, VallaliaDbTypEnum dbTyp, uint bereichNr)
        {
            string mdb = VallaliaDbUtils.GetDatabasePath(dbTyp, laufwerk, (int)bereichNr, false);
            if (string.IsNullOrEmpty(mdb))
                return null;
            if (!VallaliaCfgCache.GetCfg(laufwerk).GetRemotingInfo(mdb, out string serverName, out string serverDbName))
                return null;
            return new RemoteConnection(serverName, serverDbName);
        }

        public static RemoteConnection GetRemoteConnection(string laufwerk, VallaliaDbTypEnum dbTyp)
        {
            return GetRemoteConnection(laufwerk, dbTyp, 0U);
        }

        /// <summary>
        /// Gibt die Verbindung zum Archivserver der Installation zurück oder <c>null</c>, wenn keiner eingerichtet ist.
        /// </summary>
        public static VallaliaDbConnection GetArchivServerConnection(string laufwerk)
        {
            VallaliaCfg cfg = VallaliaCfgCache.GetCfg(laufwerk);
            if (!cfg.ArchivServerSet)
                return null;
            return new VallaliaDbConnection(cfg.ArchivServerType, cfg.ArchivServerName, cfg.ArchivServerPort,
                cfg.ArchivServerAuthType, cfg.ArchivServerUser, cfg.ArchivServerPassword, cfg.ArchivServerDatabase);
        }

        /// <summary>
        /// Gibt an, ob für die Installation ein Archivserver eingerichtet ist.
        /// </summary>
        public static bool ArchivServerActive(string laufwerk)
        {
            return VallaliaCfgCache.GetCfg(laufwerk).ArchivServerSet;
        }

        #endregion

        #region Befehle

        /// <summary>
        /// Erzeugt einen Befehl auf <paramref name="connection"/>. Die Werte in <paramref name="parameters"/> gehören der Reihe
        /// nach zu den Platzhaltern (@Name) der Anweisung.
        /// </summary>
        public static DbCommand CreateCommand(DbConnection connection, string parametrizedCommandText, params object[] parameters)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));
            if (connection is VallaliaDbConnection vc)
                return OwnConnectionWhileBusy(SqlFragmentParameters.Bind(vc.CreateCommand(CommandType.Text, parametrizedCommandText, parameters)));

            if (string.IsNullOrEmpty(parametrizedCommandText))
                throw new ArgumentException("Kein CommandText angegeben.");
            ServerTypes serverType = GetServerType(connection);
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = parametrizedCommandText;
            if (parameters != null)
            {
                foreach (var value in QueryParser.Flatten(parameters))
                    AddParam(cmd, value, serverType);
            }
            return SqlFragmentParameters.Bind(cmd);
        }

        /// <summary>
        /// Ein Befehl ohne Transaktion auf einer PostgreSQL-Verbindung, die noch die Zeilen eines anderen Befehls liest, erhält
        /// eine eigene Verbindung, wie die Anbieter der Installation (OLE DB) sie selbst öffnen; sie wird mit dem Befehl
        /// geschlossen, liest sie dann noch, mit der Verbindung, für die sie steht.
        /// </summary>
        private static DbCommand OwnConnectionWhileBusy(DbCommand cmd)
        {
            if (!(cmd.Connection is NpgsqlConnection busy) || cmd.Transaction != null
                || (busy.FullState & (ConnectionState.Fetching | ConnectionState.Executing)) == 0)
                return cmd;
            var own = (NpgsqlConnection)((ICloneable)busy).Clone();
            own.Open();
            cmd.Connection = own;
            cmd.Disposed += (s, e) =>
            {
                if ((own.FullState & ConnectionState.Fetching) == 0)
                    own.Dispose();
                else
                    busy.StateChange += (c, a) => { if (a.CurrentState == ConnectionState.Closed) own.Dispose(); };
            };
            return cmd;
        }

        /// <summary>
        /// Hängt einen Parameter mit dem Wert <paramref name="value"/> an. Bei Datenbankservern erhält er den Namen des
        /// Platzhalters an seiner Position in der Anweisung, bei Access zählt nur die Position.
        /// </summary>
        internal static void AddParam(DbCommand cmd, object value, ServerTypes serverType)
        {
            if (cmd == null)
                throw new ArgumentNullException(nameof(cmd));

            DbParameter parameter = cmd.CreateParameter();
            parameter.Direction = ParameterDirection.Input;
            if (value == null || value is DBNull)
            {
                parameter.Value = DBNull.Value;
            }
            else if (value is DateTime dt && serverType == ServerTypes.Access)
            {
                parameter.DbType = DbType.Date;
                parameter.Value = dt == DateTime.MinValue ? DateTime.FromOADate(0) : dt;
            }
            else if (value is uint u)
            {
                parameter.Value = (long)u;
            }
            else if (value is ushort us)
            {
                parameter.Value = (int)us;
            }
            else if (value.GetType().IsEnum)
            {
                parameter.Value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            }
            else
            {
                parameter.Value = value;
            }

            if (serverType != ServerTypes.Access)
            {
                string name = GetPlaceholderName(cmd.CommandText, cmd.Parameters.Count) ?? NameNextQuestionMark(cmd, cmd.Parameters.Count);
                if (name == null)
                    throw new VallaliaDbException($"Die Anweisung enthält keinen Platzhalter für den {cmd.Parameters.Count + 1}. Parameter:\r\n{cmd.CommandText}");
                parameter.ParameterName = name;
            }
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Macht das erste Fragezeichen außerhalb von Zeichenfolgen (der Platzhalter in Access-Schreibweise, den Anweisungen
        /// wie "UPDATE adressen SET IDNummer=? WHERE adresscode=?" auch auf Datenbankservern nutzen) zum Platzhalter
        /// @qp<paramref name="index"/> und gibt dessen Namen (ohne @) zurück, oder null, wenn keines mehr da ist.
        /// </summary>
        internal static string NameNextQuestionMark(DbCommand cmd, int index)
        {
            string sql = cmd.CommandText ?? string.Empty;
            bool quoted = false;
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] == '\'')
                    quoted = !quoted;
                else if (sql[i] == '?' && !quoted)
                {
                    string name = "qp" + index;
                    cmd.CommandText = sql.Substring(0, i) + "@" + name + sql.Substring(i + 1);
                    return name;
                }
            }
            return null;
        }

        /// <summary>
        /// Name (ohne @) des <paramref name="index"/>-ten Platzhalters außerhalb von Zeichenfolgen, oder null.
        /// </summary>
        private static string GetPlaceholderName(string sql, int index)
        {
            if (string.IsNullOrEmpty(sql))
                return null;
            bool quoted = false;
            int found = 0;
            foreach (string part in placeholder.Split(sql))
            {
                if (part.Length == 0)
                    continue;
                if (part.StartsWith("@") && !part.StartsWith("@@") && !quoted && !SqlFragmentParameters.IsRegistered(part))
                {
                    if (found++ == index)
                        return part.Substring(1);
                }
                foreach (char c in part)
                {
                    if (c == '\'')
                        quoted = !quoted;
                }
            }
            return null;
        }

        /// <summary>
        /// Erzeugt einen Datenadapter für den Anbieter der Verbindung.
        /// </summary>
        public static DbDataAdapter GetDataAdapter(DbConnection connection)
        {
            switch (Unwrap(connection))
            {
                case NpgsqlConnection _:
                    return new NpgsqlDataAdapter();
                case MySqlConnection _:
                    return new MySqlDataAdapter();
                case SqlConnection _:
                    return new SqlDataAdapter();
                case OleDbConnection _:
                    return new OleDbDataAdapter();
                default:
                    throw new NotSupportedException($"Verbindungen vom Typ {connection.GetType().Name} werden nicht unterstützt.");
            }
        }

        /// <summary>
        /// Erzeugt einen CommandBuilder für den Anbieter der Verbindung.
        /// </summary>
        public static DbCommandBuilder GetCommandBuilder(DbConnection connection)
        {
            switch (Unwrap(connection))
            {
                case NpgsqlConnection _:
                    return new NpgsqlCommandBuilder();
                case MySqlConnection _:
                    return new MySqlCommandBuilder();
                case SqlConnection _:
                    return new SqlCommandBuilder();
                case OleDbConnection _:
                    return new OleDbCommandBuilder();
                default:
                    throw new NotSupportedException($"Verbindungen vom Typ {connection.GetType().Name} werden nicht unterstützt.");
            }
        }

        private static DbConnection Unwrap(DbConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));
            return connection is VallaliaDbConnection vc ? vc.BaseConnection : connection;
        }

        private static ServerTypes GetServerType(DbConnection connection)
        {
            switch (Unwrap(connection))
            {
                case NpgsqlConnection _:
                    return ServerTypes.PostgreSQL;
                case MySqlConnection _:
                    return ServerTypes.MySQL;
                case SqlConnection _:
                    return ServerTypes.MSSQL;
                default:
                    return ServerTypes.Access;
            }
        }

        #endregion
    }
}
