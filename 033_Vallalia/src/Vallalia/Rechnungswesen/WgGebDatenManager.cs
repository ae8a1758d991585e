using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgGebDaten"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgGebDatenManager : ManagerBase<WgGebDaten>
    {
        public WgGebDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgGebDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgGebDatenManager(string laufwerk, VallaliaDbConnection connection)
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
