using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaLog"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaLogManager : ManagerBase<AfaLog>
    {
        public AfaLogManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaLogManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaLogManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
