using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaIabBuchung"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaIabBuchungManager : ManagerBase<AfaIabBuchung>
    {
        public AfaIabBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaIabBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaIabBuchungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
