using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaGesetz"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaGesetzManager : ManagerBase<AfaGesetz>
    {
        public AfaGesetzManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaGesetzManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaGesetzManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
