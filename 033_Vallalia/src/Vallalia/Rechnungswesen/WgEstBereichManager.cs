using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="WgEstBereich"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class WgEstBereichManager : ManagerBase<WgEstBereich>
    {
        public WgEstBereichManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public WgEstBereichManager(ManagerPool pool)
            : base(pool)
        {
        }

        public WgEstBereichManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
