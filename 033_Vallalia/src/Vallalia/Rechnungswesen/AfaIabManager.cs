using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaIab"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaIabManager : ManagerBase<AfaIab>
    {
        public AfaIabManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaIabManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaIabManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
