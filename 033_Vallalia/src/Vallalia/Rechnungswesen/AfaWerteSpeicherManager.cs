using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaWerteSpeicher"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaWerteSpeicherManager : ManagerBase<AfaWerteSpeicher>
    {
        public AfaWerteSpeicherManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaWerteSpeicherManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaWerteSpeicherManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
