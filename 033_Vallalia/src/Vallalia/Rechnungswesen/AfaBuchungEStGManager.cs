using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaBuchungEStG"/> (generierte Basis der AfA-Verwaltungsklassen).
    /// </summary>
    public class AfaBuchungEStGManager : ManagerBase<AfaBuchungEStG>
    {
        public AfaBuchungEStGManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaBuchungEStGManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaBuchungEStGManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
