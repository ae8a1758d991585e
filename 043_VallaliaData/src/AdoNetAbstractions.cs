namespace Vallalia.Data
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Vallalia.Config;
    using Vallalia.Data.MetaData;
    using MySql.Data.MySqlClient;
    using Npgsql;

    #region Connection

    /// <summary>
    /// Enthält eine Datenbankverbindung. Ersetzt <see cref="System.Data.OleDb.OleDbConnection"/>.
    /// Verwenden Sie <see cref="VallaliaConnection"/> um<see cref="VallaliaDbCommand"/> und <see cref="VallaliaDbDataReader"/>-Objekte zu erzeugen.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("Code"), DebuggerDisplay("{connectionInfo.ToString()} R/W: {!ReadOnly}")]
    public class VallaliaDbConnection : DbConnection
    {
        private DbConnection dbConnection;
        private readonly uint mandVorgNr;
        private readonly ServerTypes serverType;
        private readonly bool readOnly;
        private readonly VallaliaConnectionString connectionInfo;

        private DbTransaction enlistedIn;
        private EventHandler notice;
        private VallaliaDbTransaction lastTransaction;

        #region obs

        [Obsolete("VallaliaDbConnection(string laufwerk, string mdbName, bool readOnly) verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VallaliaDbConnection(string mdbName, bool readOnly)
            : this(Winmenue.ZentralesLaufwerk, mdbName, readOnly)
        {
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VallaliaDbConnection(VallaliaDbTypEnum datenbank)
            : this(datenbank, 0U)
        {
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VallaliaDbConnection(VallaliaDbTypEnum datenbank, bool readOnly)
            : this(datenbank, 0U, readOnly)
        {
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public VallaliaDbConnection(VallaliaDbTypEnum datenbank, uint mandantOrBereichNummer)
            : this(datenbank, mandantOrBereichNummer, false)
        {
        }

        [Obsolete("Überladung mit Laufwerk verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public VallaliaDbConnection(VallaliaDbTypEnum datenbank, uint mandantOrBereichNummer, bool readOnly)
            : this(Winmenue.ZentralesLaufwerk, datenbank, mandantOrBereichNummer, readOnly)
        {
        }

        [Obsolete("VallaliaDbConnection mit using verwenden oder Close() aufrufen.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Close(bool async) => Close();

        #endregion

        public VallaliaDbConnection(string laufwerk, string mdbName, bool readOnly)
            : this(laufwerk, 0U, readOnly,
                new VallaliaConnectionString(mdbName, VallaliaDbTypEnum.BaseData,
                    redirected: false,
                    dbEngineInstalled: VallaliaConnection.UseACE && !VallaliaCfgCache.GetCfg(laufwerk).DisableACE,
                    poolingAvailable: VallaliaConnectionPool.IsOleDbPoolAvailable && !VallaliaCfgCache.GetCfg(laufwerk).DisableOleDbPooling))
        {
        }

        [CLSCompliant(false)]
        public VallaliaDbConnection(string wmDrive, VallaliaDbTypEnum datenbank, uint mandantOrBereichNummer)
            : this(wmDrive, datenbank, mandantOrBereichNummer, false)
        {
        }

        public VallaliaDbConnection(string wmDrive, VallaliaDbTypEnum datenbank, bool readOnly)
            : this(wmDrive, datenbank, 0U, readOnly)
        {
        }

        /// <summary>
        /// Erstellt ein neues <see cref="VallaliaDbConnection"/>-Objekt.
        /// </summary>
        /// <param name="wmDrive">Zentrales Laufwerk auf dem das Arbeitsverzeichnis liegt.</param>
        /// <param name="datenbank">Gibt an welcher Datenbank Typ geöffnet werden soll.</param>
        /// <param name="mandantOrBereichNummer">Mandant für in BaseData- oder ConfigData. Vorgangsnummer für in Vorgang oder Dokumente.</param>
        /// <param name="readOnly">Gibt an, ob die Verbindung schreibgeschützt ist.</param>
        /// <exception cref="ArgumentException">Ein Datenbank-Typ ist ungültig.</exception>
        /// <exception cref="InvalidCastException">Der Datenbankpfad kann nicht ermittelt werden.</exception>
        /// <exception cref="OleDbException">Die Datenbank kann nicht geöffnet werden.</exception>
        [CLSCompliant(false)]
        public VallaliaDbConnection(string wmDrive, VallaliaDbTypEnum datenbank, uint mandantOrBereichNummer, bool readOnly)
            : this(wmDrive, mandantOrBereichNummer, readOnly, ConnectionStringCache.GetConnectionString(wmDrive, datenbank, mandantOrBereichNummer, true))
        {
            // Eine Datenbank auf einem Server erhält die Tabellen ihrer Art, bevor die erste Anweisung sie liest.
            DbChecker.CreateTables(this, datenbank);
        }

        private VallaliaDbConnection(string wmDrive, uint mandantOrBereichNummer, bool readOnly, VallaliaConnectionString connectionString)
        {
            mandVorgNr = mandantOrBereichNummer;
            this.readOnly = readOnly;
            try
            {
                // The field is assigned inside the call argument so connectionInfo is set even if
                // opening fails.
                dbConnection = VallaliaConnection.GetDbConnection(wmDrive, readOnly, connectionInfo = connectionString);

                // Redirected connection strings point to a database server; otherwise the connection
                // string's own type holds (Access for a file, the server's for a server string).
                if (connectionInfo.Redirected)
                {
                    serverType = connectionInfo.RedirInfo.ServerType;
                }
                else
                {
                    serverType = connectionInfo.ServerType;
                }
            }
            catch (VallaliaDbException)
            {
                throw;
            }
        }

        private VallaliaDbConnection(DbConnection baseConnection, VallaliaConnectionString connectionInfo, bool readOnly)
        {
            this.dbConnection = baseConnection ?? throw new ArgumentNullException(nameof(baseConnection));
            this.connectionInfo = connectionInfo ?? throw new ArgumentNullException(nameof(connectionInfo));
            this.serverType = connectionInfo.ServerType;
            this.readOnly = readOnly;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public VallaliaDbConnection(ServerTypes serverType, string serverName, int portNr, MsSQLAuthTypes authType, string username, string password, string database)
        {
            this.serverType = serverType;

            connectionInfo = new VallaliaConnectionString(serverType, serverName, portNr, authType, username, password, database);

            var connString = connectionInfo.AdoNetConnString;
            switch (serverType)
            {
                case ServerTypes.MySQL:
                    dbConnection = CreateMySqlConn(connString);
                    break;
                case ServerTypes.MSSQL:
                    dbConnection = new SqlConnection(connString);
                    break;
                case ServerTypes.PostgreSQL:
					// CommandTimeout 0 means commands never time out; the connect timeout is 120
					// seconds.
					var psqlConn = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(connString)
					{
						CommandTimeout = 0,
						SslMode = SslMode.Disable,
						Timeout = 120
                    }.ConnectionString);

					dbConnection = psqlConn;
                    break;
                case ServerTypes.None:
                case ServerTypes.Firebird:
                default:
                    throw new NotImplementedException();
            }

			// This constructor always returns an open connection; a failed open throws from the
			// constructor and the instance is never returned.
			dbConnection.Open();
        }

		public VallaliaDbConnection(string serverName, int portNr, string username, string password, string database, string sslMode = "Disable", bool useCompression = true, bool usePooling = false)
			: this(serverName, portNr, username, password, database, true, sslMode, useCompression, usePooling)
		{
		}

		public VallaliaDbConnection(string serverName, int portNr, string username, string password, string database, bool openConnection, string sslMode = "Disable", bool useCompression = true, bool usePooling = false)
		{
            // An empty or null sslMode keeps the enum default 0; any other text must name an
            // SslMode value, compared without regard to case.
            SslMode sslModeEnum = 0;
            if (!string.IsNullOrEmpty(sslMode) && !Enum.TryParse<SslMode>(sslMode, true, out sslModeEnum))
            {
				throw new ArgumentException($"SSL Mode '{sslMode}' ungültig.", "sslMode");
            }

            serverType = ServerTypes.PostgreSQL;
            connectionInfo = new VallaliaConnectionString(serverType, serverName, portNr, MsSQLAuthTypes.UserPassword, username, password, database);


			// Unlike the constructor above, pooling and SSL mode come from the caller here.
			var conN = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(connectionInfo.AdoNetConnString)
			{
				Timeout = 120,
				CommandTimeout = 0,
				Pooling = usePooling,
				SslMode = sslModeEnum
			}.ToString());

            // With openConnection false the caller must call Open before use.
            if (openConnection)
            {
                conN.Open();
            }

            dbConnection = conN;
		}

		/// <summary>
		/// Ermöglicht das Öffnen von Datenbanken, <b>ohne</b> Prüfung, ob sie verfügbar sind.
		/// </summary>
		/// <param name="mdbName">Arbeitsverzeichnis und Name der Datenbankdatei.</param>
		/// <param name="readOnly"><c>true</c>, um die Datenbank schreibgeschützt zu öffnen.</param>
		public static VallaliaDbConnection GetUncheckedConnection(string mdbName, bool readOnly, VallaliaCfg config = null)
		{
			if (string.IsNullOrEmpty(mdbName))
			{
				throw new ArgumentException("Kein Datenbankname angegeben.", nameof(mdbName));
			}

			var connInfo = new VallaliaConnectionString(mdbName, VallaliaDbTypEnum.BaseData, redirected: true,
					dbEngineInstalled: VallaliaConnection.UseACE && !(config?.DisableACE ?? false),
					poolingAvailable: VallaliaConnectionPool.IsOleDbPoolAvailable && !(config?.DisableOleDbPooling ?? false));

			// A missing file is accepted when the redirect information is complete, because the
			// database is then reached on a server.
			if (!File.Exists(mdbName) && !connInfo.RedirInfo.IsComplete)
			{
				throw new FileNotFoundException($"Datenbank {mdbName} wurde nicht gefunden.", mdbName);
			}

			return new VallaliaDbConnection(
				VallaliaConnection.OpenConnection(connInfo, readOnly, config, msg => System.Diagnostics.Trace.TraceInformation(msg), msg => System.Diagnostics.Trace.TraceError(msg)),
				connInfo, readOnly
			);
		}

		/// <summary>
		/// Tritt ein, wenn sich der Status der Verbindung ändert.
		/// </summary>
		public override event StateChangeEventHandler StateChange
        {
            add
            {
                CheckState();
                dbConnection.StateChange += value;
            }

            remove
            {
                CheckState();
                dbConnection.StateChange -= value;
            }
        }

        /// <summary>
        /// Occurs upon receipt of a notice message.
        /// </summary>
	    public event EventHandler Notice
	    {
	        add
	        {
	            // Notices are only forwarded for PostgreSQL connections; on other providers
	            // handlers are silently ignored.
	            if (dbConnection is NpgsqlConnection pgconn)
	            {
	                // The Npgsql handler is attached only once, when the first subscriber arrives,
	                // and detached again when the last one leaves, so the provider never holds
	                // more than one reference.
	                if (notice == null)
	                {
	                    pgconn.Notice += OnNpgsqlNotice;
                    }
	                notice += value;
                }
	        }

	        remove
	        {
	            if (dbConnection is NpgsqlConnection pgconn)
	            {
                    notice -= value;
	                if (notice == null)
	                {
	                    pgconn.Notice -= OnNpgsqlNotice;
                    }
                }
            }
	    }

        /// <summary>
        /// Startet eine <see cref="DbTransaction"/>.
        /// </summary>
        /// <param name="isolationLevel">Gibt die Levolationstiefe an.</param>
        /// <returns><see cref="DbTransaction"/>, das die Transaktion darstellt.</returns>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            CheckState();
            // A connection already enlisted in a System.Transactions transaction cannot also start
            // a plain ADO.NET transaction.
            if (enlistedIn != null)
            {
                throw new InvalidOperationException("Die Verbinung wurde bereits einer Transaktion hinzugefügt.");
            }

            return dbConnection.BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// Fügt dieser Verbindung eine vorhandene Transaktion hinzu
        /// </summary>
        /// <param name="transaction">Die nicht aufgelöste Transaktion.</param>
        public override void EnlistTransaction(System.Transactions.Transaction transaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            CheckState();

            // Only one System.Transactions enlistment is allowed at a time for Access; a second
            // call before completion throws instead of replacing the local transaction.
            if (serverType == ServerTypes.Access)
            {
                if (enlistedIn != null)
                {
                    throw new InvalidOperationException("Verbindung wird bereits in einer Transaktion verwendet.");
                }
                enlistedIn = dbConnection.BeginTransaction();
                // Access takes no part in distributed transactions, so a local transaction is
                // begun instead and finished from the TransactionCompleted callback.
                transaction.TransactionCompleted += OnTransactionCompleted;
                return;
            }
            // Other providers enlist themselves in the distributed transaction, and enlistedIn
            // stays null for them.
            dbConnection.EnlistTransaction(transaction);
        }

        /// <summary>
        /// Gibt die Transaktion zurück in der die Verbindung <see cref="EnlistTransaction" /> aufgerufen wurde.
        /// </summary>
        /// <value>Die einer <see cref="VallaliaDbConnection" /> hinzugefügte <see cref="DbTransaction" />.</value>
        public DbTransaction EnlistedInTransaction
        {
            get
            {
                CheckState();
                return enlistedIn;
            }
        }

        /// <summary>
        /// Ruft die Zeit bis der Versuch die Verbindung aufbauen abgebrochen wird.
        /// </summary>
        /// <value>Der Konfigurierte Verbindungs-Time-Out-Wert. Der Standardwert ist 15 Sekunden.</value>
        public override int ConnectionTimeout
        {
            get
            {
                CheckState();
                return dbConnection.ConnectionTimeout;
            }
        }

        /// <summary>
        /// Ändert die aktuelle Datenbank um den angegebenen Datenbanknamen.
        /// </summary>
        /// <param name="databaseName">Name der neuen Datenbank welche als aktuelle Datenbank verwendet wird. </param>
        /// <exception cref="ArgumentException">Der Datenbankname ist nicht gültig.</exception>
        /// <exception cref="InvalidOperationException">Die Verbindung ist nicht offen.</exception>
        /// <exception cref="VallaliaDbException">Die Datenbank wurde nicht gefunden oder auf sie kann nicht zugegriffen werden.</exception>
        /// <remarks>
        /// <para>
        /// Änderungen müssen zuerst an der Datenbankverbindung ausgeführt werden, falls in der Verbindungszeichnfolge
        /// "; Trusted_Connection=True" angegeben ist. Ändern Sie zuerst die Datenbank und rufen Sie danach die
        /// <see cref="M:Open" />-Methode auf.
        /// </para>
        /// <para>
        /// Stellen Sie sicher, dass der bestimmte Datenbankname gültig ist, bevor Sie diese Methode aufrufen. Der
        /// bestimmte Name wird zum Name des Datenbankschlüssels, also <c>db<paramref name="databaseName" /></c>, im Dateipfad
        /// verwendet, z. B.
        /// <c>C:\dbServer\data\<paramref name="databaseName" />.mdf</c>. Informationen zum Benennen des Datenbankschlüssel
        /// finden Sie unter Benennen eines Datenbankschlüssels.
        /// </para>
        /// </remarks>
        public override void ChangeDatabase(string databaseName)
        {
            CheckState();
            dbConnection.ChangeDatabase(databaseName);
        }

        /// <summary>
        /// Zeichenfolge die zum Öffnen einer Datenbank verwendet wird.
        /// </summary>
        /// <value>Die Verbindungszeichenfolge zum Öffnen der Datenbank. Der Standardwert ist eine leere Zeichenfolge (""). </value>
        public override string ConnectionString
        {
            get
            {
                CheckState();
                return dbConnection.ConnectionString;
            }

            set
            {
                CheckState();
                dbConnection.ConnectionString = value;
            }
        }

        /// <summary>
        /// Erstellt und gibt ein <see cref="DbCommand" />-Objekt zurück, das der <see cref="DbConnection" /> zugeordnet ist.
        /// </summary>
        /// <returns>Ein <see cref="DbCommand"/>-Objekt, das der Verbindung zugeordnet ist.</returns>
        protected override DbCommand CreateDbCommand()
        {
            CheckState();
            // Commands created here pick up the transaction started through StartTransaction
            // first; otherwise they get the Access enlistment transaction, which is null when
            // there is none.
            var cmd = dbConnection.CreateCommand();
            if (ActiveTransaction != null)
            {
                cmd.Transaction = ActiveTransaction.BaseTransaction;
            }
            else
            {
                cmd.Transaction = EnlistedInTransaction;
            }
            return cmd;
        }

        /// <summary>
        /// Ruft den Namen des Datenbankservers ab, zu dem die Verbindung hergestellt werden soll.
        /// </summary>
        /// <value>Der Servername oder Speicherort der Datei, in der die Datenbank gesucht wird. Der Standardwert ist eine leere Zeichenfolge (""). </value>
        public override string DataSource
        {
            get
            {
                CheckState();
                return dbConnection.DataSource;
            }
        }

        /// <summary>
        /// Ruft den aktuellen Datenbanknamen nach Verbindungssherstellung ab.
        /// </summary>
        /// <value>Der Name der Datenbank, die von dem <see cref="DbConnection"/>-Verbindungsobjekt verwendet wird.</value>
        public override string Database
        {
            get
            {
                CheckState();
                return dbConnection.Database;
            }
        }

        /// <summary>
        /// Öffnet eine Verbindung zu einer Datenbank mit den <see cref="DbConnection.ConnectionString" />-Eigenschaftseinstellungen.
        /// </summary>
        /// <exception cref="VallaliaDbException">Die Datenbank ist nicht von MicrosoftTM unterstützt oder die Verbindungszeichenfolge ist ungültig. </exception>
        /// <exception cref="InvalidOperationException">Es wird keine gültige Verbindungszeichenfolge verwendet. Überprüfen Sie die <see cref="DbConnection.ConnectionString" />. </exception>
        /// <remarks>
        /// <para>
        /// Verwenden Sie die Methode <see cref="Close" />, um eine Verbindung zu einer Datenbank zu schließen.
        /// </para>
        /// <para>
        /// Ein <see cref="DbConnection" />-Objekt schließt, wenn es außerhalb des Anwendungsbereichs verwendet wird.
        /// Eine geschlossene <see cref="DbConnection"/> ist jedoch nicht dasselbe wie „außerhalb des Bereichs“. Eine
        /// geschlossene Verbindung wird wieder geöffnet, wenn sie in einem anderen Bereich zurückgegeben wird.
        /// Demzufolge wird dadurch keine Ressource freigegeben.
        /// </para>
        /// </remarks>
        public override void Open()
        {
            CheckState();
            dbConnection.Open();
        }

        /// <summary>
        /// Ruft die Zeichenfolge ab, die die Serverversion dieser Datenbank enthält.
        /// </summary>
        /// <value>Die Zeichenfolge, die die vom Server zurückgegebene Version enthält. Das genaue Format ist abhängig von
        /// der Datenbank.</value>
        public override string ServerVersion
        {
            get
            {
                CheckState();
                return dbConnection.ServerVersion;
            }
        }

        /// <summary>
        /// Gibt den Status von <see cref="System.Data.ConnectionState" /> des Systems zurück.
        /// </summary>
        /// <value>Ein Bitkombination von <see cref="ConnectionState"/>-Werten, die den aktuellen Status der Verbindung darstellen.</value>
        /// <remarks>Der ConnectionState-Wert kann mit der Kombination Open und Connecting in .NET Framework 2.0 und höher auftreten.
        /// </remarks>
        public override ConnectionState State
        {
            get
            {
                CheckState();
                return dbConnection.State;
            }
        }

        /// <summary>
        /// Gibt Datenbankschemainformationen für die Datenquelle zurück.
        /// </summary>
        /// <returns>Ein <see cref="DataTable"/>-Objekt, das das Datenbankschema darstellt.</returns>
        public override DataTable GetSchema()
        {
            CheckState();
            return dbConnection.GetSchema();
        }

        /// <summary>
        /// Gibt Informationen zum Datenbankschema für die Datenquelle für die angegebene Schemasammlung zurück.
        /// </summary>
        /// <param name="collectionName">Ein <see cref="T:System.Array" />-Wert, der eine Schemasammlung aus <see cref="GetSchema()" /> angibt.</param>
        /// <returns>Ein <see cref="DataTable"/>-Objekt, das das Datenbankschema darstellt</returns>
        /// <exception cref="ArgumentException">Das Schema für den angegebenen <see param="collectionName" /> wurde nicht gefunden.</exception>
        public override DataTable GetSchema(String collectionName)
        {
            CheckState();
            return dbConnection.GetSchema(collectionName);
        }

        /// <summary>
        /// Gibt Informationen zum Datenbankschema für die Datenquelle für eine angegebene Schemasammlung zurück die die angegebenen Einschränkungen angewendet hat.
        /// </summary>
        /// <param name="collectionName">Ein <see cref="T:System.Array" />-Wert, der eine Schemasammlung oder eine über <see cref="GetSchema()" /> erhaltene Sammlung angibt.</param>
        /// <param name="restrictionValues">Ein Array, das den Einschränkungswert enthält, der beim Angeben der Einschränkungen von <see param="collectionName" /> verwendet wird.</param>
        /// <returns>Ein <see cref="DataTable"/>-Objekt, das das Datenbankschema darstellt.</returns>
        /// <exception cref="ArgumentException">Die angegebene <see param="collectionName" /> ist nicht in der Datenbank definiert.</exception>
        public override DataTable GetSchema(String collectionName, String[] restrictionValues)
        {
            CheckState();
            return dbConnection.GetSchema(collectionName, restrictionValues);
        }

        /// <summary>
        /// Schließt die Verbindung mit der Datenbank. Dies ist die bevorzugte Methode zum Schließen jeder offenen Verbindung.
        /// </summary>
        /// <exception cref="InvalidOperationException">Die Verbindung ist geschlossen.</exception>
        /// <remarks>
        /// <para><see cref="Close" />. speichert die Werte der Optionseinstellungen.</para>
        /// <para>Die <see cref="Close" />-Methode schließt die Datenbankverbindung und gibt den gesperrten Verbindungspool zurück.
        /// Wenn <see cref="Pooling"/> in der Verbindungszeichenfolge auf <c>true</c> festgelegt ist, wird die Verbindung im Pool
        /// verwaltet. Andernfalls wird die zugrunde liegende Verbindung mit dem Server geschlossen.
        /// </para></remarks>
        public override void Close()
        {
            CheckState();
            dbConnection.Close();
            // Only Access connections mark the OleDb pool, and only when it is available.
            if (ServerType == ServerTypes.Access && VallaliaConnectionPool.IsOleDbPoolAvailable)
            {
                VallaliaConnectionPool.OleDbConnectionClosed = true;
            }
        }

        /// <summary>
        /// Gibt die von der Instanz verwendeten nicht verwalteten Ressourcen frei und gibt optional die verwalteten
        /// Ressourcen ebenfalls frei.
        /// </summary>
        /// <param name="disposing"><c>true</c>, um sowohl verwaltete als auch nicht verwaltete Ressourcen freizugeben;
        /// <c>false</c>, um nur nicht verwaltete Ressourcen freizugeben.</param>
        protected override void Dispose(bool disposing)
        {
            var sw = Stopwatch.StartNew();
            if (disposing)
            {
                // A second Dispose finds the field null and skips this block, so disposing twice
                // does not fail.
                if (dbConnection != null)
                {
                    try
                    {
                        // An Access connection still enlisted stays open until the transaction
                        // completes; OnTransactionCompleted disposes it then.
                        if (enlistedIn == null)
                        {
                            dbConnection.Dispose();
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                    // Nulling the field makes every member that calls CheckState throw
                    // ObjectDisposedException from now on.
                    dbConnection = null;
                }
                GC.SuppressFinalize(this);
            }

            base.Dispose(disposing);

            // Only writable Access connections release the OleDb pool; read-only ones just mark it
            // as closed.
            if (disposing && serverType == ServerTypes.Access && VallaliaConnectionPool.IsOleDbPoolAvailable)
            {
                VallaliaConnectionPool.OleDbConnectionClosed = true;
                if (!readOnly)
                {
                    var sw2 = Stopwatch.StartNew();
                    VallaliaConnectionPool.ReleaseOleDbPool();
                }
            }
        }

		/// <summary>
		/// Ruft die Mandantennummer ab die zum öffnen der Verbindung verwendet wurde.
		/// </summary>
		/// <value>Die Mandantenummer.</value>
		[CLSCompliant(false)]
		public uint MandantVorgangsNummer
        {
            get { return mandVorgNr; }
        }

        /// <summary>
        /// Ruft den Vallalia-Datenbanktyp ab.
        /// </summary>
        /// <value>Der verwendete Datenbanktyp.</value>
        public VallaliaDbTypEnum DbTyp
        {
            get { return connectionInfo.DbTyp; }
        }

        ///<summary>
        /// Ruft den Typ des Datenbankservers ab.
        /// </summary>
        /// <value>Der verwendete Datenbankservertyp.</value>
        public ServerTypes ServerType
        {
            get { return serverType; }
        }

        /// <summary>
        /// Gibt an, ob eine <see cref="DbDataReader"/>-Objekt zurückgegeben wird, der im Nur-Lese-Modus geöffnet ist.
        /// </summary>
        /// <value><c><b>true</b></c> wenn der Abfrageresultat-<see cref="DbDataReader"/> im Nur-Lese-Modus erstellt wurde.</value>
        public bool ReadOnly
        {
            get { return readOnly; }
        }

        /// <summary>
        /// Erstellt ein <see cref="DbCommand"/>-Objekt, das mit <see cref="ActiveTransaction" /> assoziiert wird oder liefert <c>null</c> wenn es keine aktuelle Transaktion gibt.
        /// </summary>
        /// <param name="commandType">Typ des SQL-Befehls.</param>
        /// <param name="parametrizedCommandText">Text des SQL-Befehls.</param>
        /// <param name="parameters">Parameter.</param>
        /// <returns>Ein <see cref="DbCommand"/>-Objekt.</returns>
        /// <exception cref="ArgumentException">Parameter <paramref name="parametrizedCommandText" /> ist NULL oder leer.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DbCommand CreateCommand(CommandType commandType, string parametrizedCommandText, params object[] parameters)
        {
            if (string.IsNullOrEmpty(parametrizedCommandText))
            {
                throw new ArgumentException("Kein CommandText angegeben.");
            }

            var cmd = dbConnection.CreateCommand();

            // Without this the provider would reject a command run on a connection with an open
            // transaction; StartTransaction takes precedence over an Access enlistment.
            if (lastTransaction != null)
            {
                cmd.Transaction = lastTransaction.BaseTransaction;
            }
            else if (enlistedIn != null)
            {
                cmd.Transaction = enlistedIn;
            }

			cmd.CommandText = parametrizedCommandText;
			cmd.CommandType = commandType;

			// A null parameter array adds nothing. A null element is passed on as a null parameter
			// value.
			if (parameters != null)
			{
				foreach (var cur in parameters)
				{
					if (cur != null)
					{
						// Array elements are expanded into one parameter each, so { 1, new[] { 2,
						// 3 } } yields three parameters 1, 2, 3 in that order.
						var curArray = cur as Array;
						if (curArray != null)
						{
							// byte[] darf gar nicht expandiert werden
							// die PostgreSQL does funktioniert mit nachfolgendem Code nicht
							if (cur is byte[])
							{
								VallaliaConnection.AddParam(cmd, cur, this.serverType);
							}
							else
							{
								foreach (var cur2 in curArray)
								{
									VallaliaConnection.AddParam(cmd, cur2, this.serverType);
								}
							}
						}
						else
						{
							VallaliaConnection.AddParam(cmd, cur, this.serverType);
						}
					}
					else
					{
						VallaliaConnection.AddParam(cmd, cur, this.serverType);
					}
				}
			}

			return cmd;
        }

        /// <summary>
        /// Startet eine neue Datenbanktransaktion.
        /// </summary>
        /// <returns>Neue Transaktion oder <c>null</c>, wenn bereits eine Transaktion für diese Verbindung existiert.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public VallaliaDbTransaction StartTransaction()
        {
            return StartTransaction(IsolationLevel.Unspecified);
        }

        /// <summary>
        /// Startet eine neue Datenbanktransaktion.
        /// </summary>
        /// <param name="isolationLevel">Gibt an, ob die Transaktion beim Zugriff auf die Quelle von Änderungen beeinflusst wird, die von weiteren Benutzern vorgenommen werden.</param>
        /// <returns>Neue Transaktion oder <c>null</c>, wenn bereits eine Transaktion für diese Verbindung existiert.</returns>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public VallaliaDbTransaction StartTransaction(IsolationLevel isolationLevel)
        {
            // Only one transaction per connection is tracked; while one is active, null is
            // returned instead of a nested transaction, so callers must check the result.
            if (lastTransaction != null)
            {
                return null;
            }

            var trans = dbConnection.BeginTransaction(isolationLevel);
            // The wrapper clears lastTransaction through Completed when it is committed, rolled
            // back or disposed.
            return lastTransaction = new VallaliaDbTransaction(this, trans);
        }

        /// <summary>
        /// Transaktion, die für diese Verbindung eingeleitet wurde. Ist <c>null</c> wenn keine aktive Transaktion existiert.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public VallaliaDbTransaction ActiveTransaction
        {
            get { return lastTransaction; }
        }

        internal void ClearActiveTransaction() => lastTransaction = null;

        /// <summary>
        /// Der aktuell verwendete Datenbankprovider.
        /// </summary>
        internal string ProviderName
        {
            get
            {
                CheckState();
                // möglicherweise nicht portabel, aber gewünscht
                return dbConnection.GetType().Namespace;
            }
        }

        /// <summary>
        /// Liefert die Verbindungsinformationen.
        /// </summary>
        internal VallaliaConnectionString ConnectionInfo
        {
            get { return connectionInfo; }
        }

        /// <summary>
        /// Access-Verbindungsinformationen.
        /// </summary>
        public DbConnection BaseConnection
        {
            get { return dbConnection; }
        }

        /// <summary>
        /// Every wrapper member that touches the provider connection calls this first, so use after
        /// Dispose fails with ObjectDisposedException rather than NullReferenceException.
        /// </summary>
        private void CheckState()
        {
            if (dbConnection == null)
            {
                throw new ObjectDisposedException(typeof(VallaliaDbConnection).Name);
            }
        }

        /// <summary>
        /// Bereinigt nicht verwaltete Ressourcen synchron oder asynchron (abhängig vom der für die Verbindung verwendeten Datenbank)
        /// </summary>
        public async Task DisposeAsync()
        {
            var sw = Stopwatch.StartNew();

            // For PostgreSQL only the provider connection is disposed; the wrapper's field stays
            // set and the Access pool handling in Dispose is skipped.
            if (dbConnection is NpgsqlConnection pgconn)
            {
                await pgconn.DisposeAsync();
            }
            else
            {
                Dispose(true);
            }
        }

        #region Event-Handlers

        private void OnNpgsqlNotice(object sender, NpgsqlNoticeEventArgs e)
        {
            // The provider's sender and NpgsqlNoticeEventArgs are passed through unchanged, so
            // subscribers can cast the arguments to read the notice.
            notice?.Invoke(sender, e);
        }

        private void OnTransactionCompleted(object sender, System.Transactions.TransactionEventArgs e)
        {
            var conn = enlistedIn.Connection;
            switch (e.Transaction.TransactionInformation.Status)
            {
                case System.Transactions.TransactionStatus.Committed:
                    enlistedIn.Commit();
                    break;
                case System.Transactions.TransactionStatus.Aborted:
                    enlistedIn.Rollback();
                    break;
            }
            enlistedIn.Dispose();
            enlistedIn = null;
            if (dbConnection == null)
            {
                conn?.Dispose();
            }
        }

        #endregion Event-Handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DbConnection CreateMySqlConn(string connectionString)
        {
            return new MySqlConnection(connectionString);
        }
    }

    #endregion Connection

    #region Transaction

    /// <summary>
    /// Repräsentiert eine Datenbanktransaktion.
    /// </summary>
    [DebuggerDisplay("{IsolationLevel} Completed: {Completed}")]
    public class VallaliaDbTransaction : DbTransaction
    {
        private DbTransaction baseTransaction;
        private readonly VallaliaDbConnection connection;
        private bool completed;

        /// <summary>
        /// Tritt nach einem <see cref="Commit"/> ein.
        /// </summary>
        public event EventHandler Committed;

        /// <summary>
        /// Tritt nach einem <see cref="Rollback"/> ein.
        /// </summary>
        public event EventHandler Rolledback;

        internal VallaliaDbTransaction(VallaliaDbConnection connection, DbTransaction baseTransaction)
        {
            this.connection = connection ?? throw new ArgumentNullException(nameof(connection));
            this.baseTransaction = baseTransaction ?? throw new ArgumentNullException(nameof(baseTransaction));
        }

        /// <summary>
        /// <see cref="DbTransaction"/> dieses <see cref="VallaliaDbTransaction"/>-Objekts.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public DbTransaction BaseTransaction
        {
            get
            {
                ThrowIfDisposed();
                return baseTransaction;
            }
        }

        /// <summary>
        /// Gibt an, ob diese Transaktion abgeschlossen ist.
        /// </summary>
        public bool Completed
        {
            get
            {
                return completed;
            }
            private set
            {
                if (value && !completed)
                {
                    connection.ClearActiveTransaction();
                }

                completed = value;
            }
        }

        /// <summary>
        /// Ruft die Stufe der Transaktionssperre an diese Verbindung ab.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Diese Transaktion wurde bereits committed oder rolled back.</exception>
        public override IsolationLevel IsolationLevel
        {
            get
            {
                ThrowIfDisposed();
                return baseTransaction.IsolationLevel;
            }
        }

        /// <summary>
        /// Bestätigt dieses Transaktion.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Diese Transaktion wurde bereits committed oder rolled back.</exception>
        /// <exception cref="VallaliaDbException">Ein Fehler ist bei der Datenübertragung aufgetreten.</exception>
        public override void Commit()
        {
            ThrowIfDisposed();
            // Completed is set only after the provider commit succeeds; if Commit throws, the
            // transaction stays active on the connection.
            baseTransaction.Commit();
            Completed = true;
            OnCommitted(EventArgs.Empty);
        }

        /// <summary>
        /// Rollt eine anhängige Transaktion zurück.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Diese Transaktion wurde bereits committed oder rolled back.</exception>
        public override void Rollback()
        {
            ThrowIfDisposed();
            // Same ordering as Commit: a failing provider rollback leaves the transaction marked
            // as active.
            baseTransaction.Rollback();
            Completed = true;
            OnRolledback(EventArgs.Empty);
        }

        /// <summary>
        /// Zugehörige <see cref="Connection" /> dieser Transaktion.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Diese Transaction wurde bereits committed oder rolled back.</exception>
        protected override DbConnection DbConnection
        {
            get
            {
                ThrowIfDisposed();
                return baseTransaction.Connection;
            }
        }

        /// <summary>
        /// Gibt die Ressourcen frei, die von der <see cref="VallaliaDbTransaction" /> verwendet werden.
        /// </summary>
        /// <param name="disposing"><c>true</c> um die von diesem Objekt verwendeten verwalteten Ressourcen freizugeben;
        ///           <c>false</c> um nur die von diesem Objekt verwendeten nicht verwalteten Ressourcen freizugeben.</param>
        protected override void Dispose(bool disposing)
        {
            // Remembered before Completed is forced to true, so a transaction disposed without
            // Commit or Rollback raises Rolledback exactly once.
            bool alreadyCompleted = Completed;
            if (disposing
                && baseTransaction != null)
            {
                // Disposing the provider transaction without commit lets the provider roll it
                // back; nulling the field makes later members throw ObjectDisposedException.
                baseTransaction.Dispose();
                baseTransaction = null;
            }
            Completed = true;
            base.Dispose(disposing);

            // An explicit Commit or Rollback has already raised its event, so nothing is raised
            // again here.
            if (!alreadyCompleted)
            {
                OnRolledback(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The transaction counts as disposed once baseTransaction is null, which Dispose sets;
        /// Commit and Rollback alone do not clear it.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (baseTransaction == null)
            {
                throw new ObjectDisposedException(typeof (VallaliaDbTransaction).Name);
            }
        }

        /// <exclude/>
        protected virtual void OnCommitted(EventArgs e)
        {
            Committed?.Invoke(this, e);
        }

        /// <exclude/>
        protected virtual void OnRolledback(EventArgs e)
        {
            Rolledback?.Invoke(this, e);
        }
    }

    #endregion Transaction
}
