using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaStandort"/>.
    /// </summary>
    public class AfaStandortManager : ManagerBase<AfaStandort>
    {
        public AfaStandortManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaStandortManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaStandortManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
