using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaArtErlaubteSAfa"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaArtErlaubteSAfaManager : ManagerBase<AfaArtErlaubteSAfa>
    {
        public AfaArtErlaubteSAfaManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaArtErlaubteSAfaManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaArtErlaubteSAfaManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
