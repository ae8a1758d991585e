using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgFoerdermittelDaten"/>.
    /// </summary>
    public class WgFoerdermittelDatenManager : ManagerBase<WgFoerdermittelDaten>
    {
        public WgFoerdermittelDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgFoerdermittelDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgFoerdermittelDatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
