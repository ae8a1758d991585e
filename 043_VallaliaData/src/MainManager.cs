using Vallalia.Security;

namespace Vallalia.Data
{
    /// <summary>
    /// Zugang zur Datenbank eines Laufwerks für Aufrufer, die ohne <see cref="ManagerPool"/> eigene Abfragen stellen,
    /// und Basis der Manager, die ihre Befehle selbst aufbauen.
    /// </summary>
    public abstract class MainManager : ManagerBase
    {
        protected MainManager(string laufwerk)
            : base(laufwerk)
        {
        }

        protected MainManager(ManagerPool pool)
            : base(pool)
        {
        }

        protected abstract void InitializeInsertCommand(System.Data.Common.DbCommand command);

        protected abstract void InitializeUpdateCommand(System.Data.Common.DbCommand command);

        protected abstract void InitializeDeleteCommand(System.Data.Common.DbCommand command);

        /// <summary>
        /// Eine neue Verbindung zum Datenbankserver, der in der vallalia.cfg des Laufwerks eingetragen ist
        /// (wie ein <see cref="ManagerPool"/> sie öffnet); der Aufrufer gibt sie frei.
        /// </summary>
        public static VallaliaDbConnection GetConnection(string laufwerk)
        {
            VallaliaCfg cfg = VallaliaCfgCache.GetCfg(laufwerk);
            if (!cfg.DbServerConfigured || string.IsNullOrEmpty(cfg.DatabaseName))
                throw new System.InvalidOperationException("Für das Laufwerk " + laufwerk + " ist keine PostgreSQL-Datenbank konfiguriert.");
            AuthContext.GetDbCredentials(laufwerk, out string userName, out string password);
            return new VallaliaDbConnection(cfg.DbServerAddress, cfg.DbServerPort, userName, password, cfg.DatabaseName);
        }

        /// <summary>
        /// Die Firma des angemeldeten Benutzers auf dem Laufwerk (<see cref="ManagerPool.CurrentFirma"/>); <c>null</c>, wenn
        /// es sie nicht gibt (Aufrufer: 095 EditKundeninfoControl, PersonImporter, EditMandantControl).
        /// </summary>
        public static DrariRia.Firma GetFirma(string laufwerk)
        {
            using (var pool = new ManagerPool(laufwerk))
                return pool.CurrentFirma;
        }
    }
}
