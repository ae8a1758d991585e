using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WirtschaftsgutChanges"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WirtschaftsgutChangesManager : ManagerBase<WirtschaftsgutChanges>
    {
        public WirtschaftsgutChangesManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WirtschaftsgutChangesManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WirtschaftsgutChangesManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
