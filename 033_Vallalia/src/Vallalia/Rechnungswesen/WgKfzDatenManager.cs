using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgKfzDaten"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgKfzDatenManager : ManagerBase<WgKfzDaten>
    {
        public WgKfzDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgKfzDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgKfzDatenManager(string laufwerk, VallaliaDbConnection connection)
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
