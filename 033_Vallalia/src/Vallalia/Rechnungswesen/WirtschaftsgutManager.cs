using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="Wirtschaftsgut"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WirtschaftsgutManager : ManagerBase<Wirtschaftsgut>
    {
        public WirtschaftsgutManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WirtschaftsgutManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WirtschaftsgutManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Jede gespeicherte Fassung bleibt in der Historientabelle (die Versionsliste der Anlagenbuchhaltung liest sie).</summary>
        protected override bool WritesHistory
        {
            get { return true; }
        }
    }
}
