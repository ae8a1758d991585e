using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaBerechnungZyklus"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaBerechnungZyklusManager : ManagerBase<AfaBerechnungZyklus>
    {
        public AfaBerechnungZyklusManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaBerechnungZyklusManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaBerechnungZyklusManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
