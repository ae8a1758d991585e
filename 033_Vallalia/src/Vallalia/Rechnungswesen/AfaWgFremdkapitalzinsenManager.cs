using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaWgFremdkapitalzinsen"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaWgFremdkapitalzinsenManager : ManagerBase<AfaWgFremdkapitalzinsen>
    {
        public AfaWgFremdkapitalzinsenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaWgFremdkapitalzinsenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaWgFremdkapitalzinsenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
