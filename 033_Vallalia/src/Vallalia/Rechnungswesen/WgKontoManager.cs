using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgKonto"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgKontoManager : ManagerBase<WgKonto>
    {
        public WgKontoManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgKontoManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgKontoManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
