using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaIab"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaIabManager : ManagerBase<AfaIab>
    {
        public AfaIabManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaIabManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaIabManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Ob im Wirtschaftsjahr ein (nicht gelöschter) Investitionsabzugsbetrag gebildet ist (Aufrufer: 095 EditMandantControl,
        /// das ein solches Wirtschaftsjahr nicht entfernen lässt).
        /// </summary>
        public bool HasIabGebildetImWirtschaftsjahr(long wirtschaftsjahrId)
        {
            return LoadWhere("gebildetinwirtschaftsjahrid = @wirtschaftsjahrid", wirtschaftsjahrId).Count > 0;
        }
    }
}
