using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgPosition"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgPositionManager : ManagerBase<WgPosition>
    {
        public WgPositionManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgPositionManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgPositionManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
