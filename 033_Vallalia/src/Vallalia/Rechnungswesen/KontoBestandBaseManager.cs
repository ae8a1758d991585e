using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Bestandsbuchungen der Konten (Tabelle kontobestandbase) ohne Rücksicht auf ihre Art.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BmelvManager: Tabelle und Spalten der Id-Abfrage).</remarks>
    public class KontoBestandBaseManager : ManagerBase<KontoBestandBase>
    {
        public KontoBestandBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontoBestandBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KontoBestandBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Tierbestände sind die einzige Art der Bestandsbuchungen.</summary>
        protected override KontoBestandBase CreateObject(DbDataReader reader)
        {
            return new KontoBestandTiere();
        }
    }
}
