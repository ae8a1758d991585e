using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="GliederungAbgleichDokument"/> (die Protokolle der Gliederungsabgleiche).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (073 DokumentReflector).</remarks>
    public class GliederungAbgleichDokumentManager : ManagerBase<GliederungAbgleichDokument>
    {
        public GliederungAbgleichDokumentManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GliederungAbgleichDokumentManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GliederungAbgleichDokumentManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
