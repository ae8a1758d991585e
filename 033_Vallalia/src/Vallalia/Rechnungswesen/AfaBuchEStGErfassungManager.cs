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

        /// <summary>Die Spalten der Tabelle für ein SELECT.</summary>
        public static string StandardFieldList
        {
            get { return ManagerColumns<AfaBuchEStGErfassung>.FieldList; }
        }

        /// <summary>Die Tabelle für ein SELECT.</summary>
        public static string StandardFromList
        {
            get { return ManagerColumns<AfaBuchEStGErfassung>.TableName; }
        }

        /// <summary>Füllt <paramref name="obj"/> aus den Spalten von <see cref="StandardFieldList"/> ab <paramref name="offset"/>.</summary>
        public static int LoadFromReader(DbDataReader reader, AfaBuchEStGErfassung obj, int offset)
        {
            return ManagerColumns<AfaBuchEStGErfassung>.Load(reader, obj, offset);
        }
    }
}
