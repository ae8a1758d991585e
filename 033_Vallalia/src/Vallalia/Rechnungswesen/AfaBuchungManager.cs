using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaBuchung"/> (generierte Basis der AfA-Verwaltungsklassen).
    /// </summary>
    public class AfaBuchungManager : ManagerBase<AfaBuchung>
    {
        public AfaBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaBuchungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
