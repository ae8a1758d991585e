using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgDokument"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgDokumentManager : ManagerBase<WgDokument>
    {
        public WgDokumentManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgDokumentManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgDokumentManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
