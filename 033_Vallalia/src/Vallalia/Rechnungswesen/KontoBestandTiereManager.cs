using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Tierbestandsbuchungen (<see cref="KontoBestandTiere"/>, Tabelle kontobestandbase).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BmelvManager).</remarks>
    public class KontoBestandTiereManager : ManagerBase<KontoBestandTiere>
    {
        public KontoBestandTiereManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontoBestandTiereManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KontoBestandTiereManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
