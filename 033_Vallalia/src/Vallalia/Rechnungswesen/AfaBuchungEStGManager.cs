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

        /// <summary>Die Spalten der Tabelle für ein SELECT.</summary>
        public static string StandardFieldList
        {
            get { return ManagerColumns<AfaBuchungEStG>.FieldList; }
        }

        /// <summary>Die Tabelle für ein SELECT.</summary>
        public static string StandardFromList
        {
            get { return ManagerColumns<AfaBuchungEStG>.TableName; }
        }

        /// <summary>Füllt <paramref name="obj"/> aus den Spalten von <see cref="StandardFieldList"/> ab <paramref name="offset"/>.</summary>
        public static int LoadFromReader(DbDataReader reader, AfaBuchungEStG obj, int offset)
        {
            return ManagerColumns<AfaBuchungEStG>.Load(reader, obj, offset);
        }
    }
}
