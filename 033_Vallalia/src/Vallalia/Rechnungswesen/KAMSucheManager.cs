using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="KAMSuche"/> (die Suchen des Kontoauszugsmanagers).
    /// </summary>
    public class KAMSucheManager : ManagerBase<KAMSuche>
    {
        public KAMSucheManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KAMSucheManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KAMSucheManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
