using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaBuchErfassung"/> (generierte Basis der AfA-Verwaltungsklassen).
    /// </summary>
    public class AfaBuchErfassungManager : ManagerBase<AfaBuchErfassung>
    {
        public AfaBuchErfassungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaBuchErfassungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaBuchErfassungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
