using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaBuchEStGErfassung"/> (generierte Basis der AfA-Verwaltungsklassen).
    /// </summary>
    public class AfaBuchEStGErfassungManager : ManagerBase<AfaBuchEStGErfassung>
    {
        public AfaBuchEStGErfassungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaBuchEStGErfassungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaBuchEStGErfassungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
