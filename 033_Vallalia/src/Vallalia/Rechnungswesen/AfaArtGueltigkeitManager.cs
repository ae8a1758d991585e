using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaArtGueltigkeit"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaArtGueltigkeitManager : ManagerBase<AfaArtGueltigkeit>
    {
        public AfaArtGueltigkeitManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaArtGueltigkeitManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaArtGueltigkeitManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
