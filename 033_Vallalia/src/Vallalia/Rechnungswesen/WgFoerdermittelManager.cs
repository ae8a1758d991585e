using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgFoerdermittel"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgFoerdermittelManager : ManagerBase<WgFoerdermittel>
    {
        public WgFoerdermittelManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgFoerdermittelManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgFoerdermittelManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
