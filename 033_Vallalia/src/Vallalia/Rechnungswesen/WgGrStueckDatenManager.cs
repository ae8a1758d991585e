using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgGrStueckDaten"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgGrStueckDatenManager : ManagerBase<WgGrStueckDaten>
    {
        public WgGrStueckDatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgGrStueckDatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgGrStueckDatenManager(string laufwerk, VallaliaDbConnection connection)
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
