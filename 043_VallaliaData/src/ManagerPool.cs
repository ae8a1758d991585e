using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Vallalia.Data;
using Vallalia.Security;

namespace Vallalia
{
    /// <summary>
    /// Hält die Datenbankverbindung eines Installationslaufwerks und je Managertyp eine Manager-Instanz, die diese
    /// Verbindung (und damit ihre Transaktion) teilt.
    /// </summary>
    [DebuggerDisplay("{Laufwerk} {managers.Count} managers, admin: {IsAdminPool}")]
    public class ManagerPool : IDisposable
    {
        private readonly string laufwerk;
        private readonly bool adminPool;
        private readonly bool ownConnection;
        private readonly Dictionary<Type, object> managers = new Dictionary<Type, object>();
        private VallaliaDbConnection connection;
        private bool disposed;
        private bool schemaChecked;

        /// <summary>
        /// Erstellt einen Pool für das Laufwerk. Die Verbindung wird beim ersten Zugriff mit den Zugangsdaten des
        /// angemeldeten Benutzers geöffnet.
        /// </summary>
        /// <param name="laufwerk">Das zentrale Laufwerk der Installation.</param>
        public ManagerPool(string laufwerk)
            : this(laufwerk, false)
        {
        }

        /// <summary>
        /// Erstellt einen Pool für das Laufwerk.
        /// </summary>
        /// <param name="laufwerk">Das zentrale Laufwerk der Installation.</param>
        /// <param name="adminPool"><c>true</c>, wenn die Verbindung mit dem administrativen Datenbankbenutzer geöffnet wird.</param>
        public ManagerPool(string laufwerk, bool adminPool)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            this.laufwerk = laufwerk;
            this.adminPool = adminPool;
            this.ownConnection = true;
        }

        /// <summary>
        /// Erstellt einen Pool, dessen Manager die übergebene Verbindung verwenden. Der Pool schließt sie nicht.
        /// Ohne Verbindung (<c>null</c>, wie die Bearbeitungs-Controls sie weiterreichen) öffnet der Pool eine eigene.
        /// </summary>
        /// <param name="laufwerk">Das zentrale Laufwerk der Installation.</param>
        /// <param name="connection">Die offene Verbindung zur Datenbank oder <c>null</c>.</param>
        public ManagerPool(string laufwerk, VallaliaDbConnection connection)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));
            this.laufwerk = laufwerk;
            this.connection = connection;
            this.ownConnection = connection == null;
        }

        /// <summary>
        /// Erstellt einen Pool mit der administrativen Verbindung.
        /// </summary>
        public static ManagerPool CreateAdminPool(string laufwerk)
        {
            return new ManagerPool(laufwerk, true);
        }

        /// <summary>
        /// Das zentrale Laufwerk der Installation.
        /// </summary>
        public string Laufwerk
        {
            get { return laufwerk; }
        }

        /// <summary>
        /// Gibt an, ob die Verbindung mit dem administrativen Datenbankbenutzer geöffnet wird.
        /// </summary>
        public bool IsAdminPool
        {
            get { return adminPool; }
        }

        /// <summary>
        /// Die Verbindung, die alle Manager des Pools verwenden.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Der Pool wurde freigegeben.</exception>
        public VallaliaDbConnection Connection
        {
            get
            {
                CheckDisposed();
                if (connection == null)
                    connection = OpenConnection();
                if (!schemaChecked)
                {
                    schemaChecked = true;
                    ManagerBase.EnsureSchema(this);
                }
                return connection;
            }
        }

        /// <summary>
        /// Die Id der Standardfirma des angemeldeten Benutzers auf diesem Laufwerk.
        /// </summary>
        public long StandardFirmaId
        {
            get { return AuthContext.GetStandardFirmaId(laufwerk); }
        }

        /// <summary>
        /// Die Firmen der Installation, auch gelöschte (je Pool einmal geladen).
        /// </summary>
        public DrariRia.FirmaCollection Firmen
        {
            get
            {
                CheckDisposed();
                if (firmen == null)
                    firmen = GetManager<DrariRia.FirmaManager>().LoadFirmen(true);
                return firmen;
            }
        }

        private DrariRia.FirmaCollection firmen;

        /// <summary>
        /// Die (nicht gelöschten) Sachbearbeiter der Installation (je Pool einmal geladen).
        /// </summary>
        public DrariRia.SachbearbeiterCollection Sachbearbeiter
        {
            get
            {
                CheckDisposed();
                if (sachbearbeiter == null)
                    sachbearbeiter = new DrariRia.SachbearbeiterCollection(new List<DrariRia.Sachbearbeiter>(GetManager<DrariRia.SachbearbeiterManager>().LoadList(null).Values));
                return sachbearbeiter;
            }
        }

        private DrariRia.SachbearbeiterCollection sachbearbeiter;

        /// <summary>
        /// Der Benutzer zu einer in den Protokollfeldern (ErstelltVon, GeaendertVon, ...) gespeicherten Benutzerkennung: der
        /// Sachbearbeiter mit dieser Kennung (Guid); <c>null</c>, wenn es keinen gibt (die Aufrufer zeigen dann die Kennung selbst,
        /// z. B. den Windows-Benutzernamen, den die Manager dieses Builds eintragen).
        /// </summary>
        public Vallalia.IDbUser GetUserFromUserId(string userId)
        {
            if (string.IsNullOrEmpty(userId) || !Guid.TryParse(userId, out Guid kennung))
                return null;
            foreach (DrariRia.Sachbearbeiter sb in Sachbearbeiter)
            {
                if (sb.Kennung == kennung)
                    return sb;
            }
            return null;
        }

        /// <summary>
        /// Die Firma, in der der angemeldete Benutzer arbeitet (seine <see cref="StandardFirmaId"/>); <c>null</c>, wenn es sie
        /// nicht gibt.
        /// </summary>
        public DrariRia.Firma CurrentFirma
        {
            get { return Firmen.TryGetValue(StandardFirmaId, out DrariRia.Firma firma) ? firma : null; }
        }

        /// <summary>
        /// Der Sachbearbeiter des angemeldeten Benutzers (nach seiner SB-Nummer); <c>null</c>, wenn niemand angemeldet ist.
        /// </summary>
        public DrariRia.Sachbearbeiter LoggedInSachbearbeiter
        {
            get
            {
                IAccount account = AuthContext.GetAuthenticatedUser(laufwerk, false);
                return account == null ? null : Sachbearbeiter.FindWithNummer(account.SBNummer);
            }
        }

        /// <summary>
        /// Der ASP-Benutzer des angemeldeten Benutzers (nach seinem Benutzernamen); <c>null</c>, wenn niemand angemeldet ist.
        /// </summary>
        public DrariRia.ASPUser LoggedInASPUser
        {
            get
            {
                IAccount account = AuthContext.GetAuthenticatedUser(laufwerk, false);
                if (account == null)
                    return null;
                foreach (DrariRia.ASPUser user in GetManager<DrariRia.ASPUserBaseManager>().LoadAllUsers())
                {
                    if (string.Equals(user.Benutzername, account.Name, StringComparison.OrdinalIgnoreCase))
                        return user;
                }
                return null;
            }
        }

        /// <summary>
        /// Gibt den Manager des Typs <typeparamref name="T"/> zurück. Je Pool gibt es von jedem Typ eine Instanz; sie wird
        /// beim ersten Aufruf mit diesem Pool erstellt.
        /// </summary>
        /// <exception cref="MissingMethodException">Der Typ hat keinen Konstruktor mit einem <see cref="ManagerPool"/>.</exception>
        public T GetManager<T>() where T : class
        {
            CheckDisposed();
            if (!managers.TryGetValue(typeof(T), out object manager))
            {
                try
                {
                    manager = Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { this }, null);
                }
                catch (TargetInvocationException tiex) when (tiex.InnerException != null)
                {
                    throw tiex.InnerException;
                }
                managers.Add(typeof(T), manager);
            }
            return (T)manager;
        }

        /// <summary>
        /// Gibt den Manager zurück, der Objekte des Typs <paramref name="objectType"/> verwaltet (wie
        /// <see cref="ManagerBase.GetManager(Type)"/>).
        /// </summary>
        public ManagerBase GetManager(Type objectType)
        {
            if (objectType == null)
                throw new ArgumentNullException(nameof(objectType));
            MethodInfo get = typeof(ManagerPool).GetMethod(nameof(GetManager), Type.EmptyTypes).MakeGenericMethod(ManagerBase.ManagerTypeOf(objectType));
            try
            {
                return (ManagerBase)get.Invoke(this, null);
            }
            catch (TargetInvocationException tiex) when (tiex.InnerException != null)
            {
                throw tiex.InnerException;
            }
        }

        /// <summary>
        /// Startet eine Transaktion auf der Verbindung des Pools.
        /// </summary>
        /// <returns>Die neue Transaktion oder <c>null</c>, wenn auf der Verbindung bereits eine läuft; diese gilt dann weiter.</returns>
        public VallaliaDbTransaction StartTransaction()
        {
            return Connection.StartTransaction();
        }

        /// <inheritdoc cref="StartTransaction()"/>
        public VallaliaDbTransaction StartTransaction(IsolationLevel isolationLevel)
        {
            return Connection.StartTransaction(isolationLevel);
        }

        /// <summary>
        /// Erstellt einen Befehl auf der Verbindung des Pools, in der laufenden Transaktion.
        /// </summary>
        public DbCommand CreateCommand()
        {
            return Connection.CreateCommand();
        }

        /// <summary>
        /// Erstellt einen Befehl mit dem Text <paramref name="commandText"/>, der abgebrochen wird, wenn
        /// <paramref name="cancellationToken"/> es verlangt.
        /// </summary>
        public DbCommand CreateCommand(string commandText, CancellationToken cancellationToken)
        {
            var cmd = Connection.CreateCommand();
            cmd.CommandText = commandText;
            return new AutoCancelCommand(cmd, cancellationToken);
        }

        /// <summary>
        /// Öffnet die Verbindung zum Datenbankserver, der in der vallalia.cfg des Laufwerks eingetragen ist.
        /// </summary>
        private VallaliaDbConnection OpenConnection()
        {
            // Das Kennwort des administrativen Benutzers steht verschlüsselt in der vallalia.cfg; nur hmdmenue.dll
            // kann es entschlüsseln (siehe ServiceServerConfig).
            if (adminPool)
                throw new NotSupportedException("Die administrative Verbindung für " + laufwerk + " benötigt das Kennwort aus hmdmenue.dll.");

            VallaliaCfg cfg = VallaliaCfgCache.GetCfg(laufwerk);
            if (!cfg.DbServerConfigured || string.IsNullOrEmpty(cfg.DatabaseName))
                throw new InvalidOperationException("Für das Laufwerk " + laufwerk + " ist keine PostgreSQL-Datenbank konfiguriert.");
            AuthContext.GetDbCredentials(laufwerk, out string userName, out string password);
            return new VallaliaDbConnection(cfg.DbServerAddress, cfg.DbServerPort, userName, password, cfg.DatabaseName);
        }

        private void CheckDisposed()
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(ManagerPool));
        }

        /// <summary>
        /// Gibt die Manager frei und schließt die Verbindung, wenn der Pool sie geöffnet hat. Eine laufende Transaktion
        /// wird dabei zurückgesetzt.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
            if (!disposing)
                return;
            foreach (var manager in managers.Values)
            {
                (manager as IDisposable)?.Dispose();
            }
            managers.Clear();
            if (ownConnection && connection != null)
            {
                connection.ActiveTransaction?.Dispose();
                connection.Dispose();
            }
            connection = null;
        }
    }
}
