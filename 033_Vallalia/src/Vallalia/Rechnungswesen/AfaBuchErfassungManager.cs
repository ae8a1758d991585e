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

        /// <summary>Die Spalten der Tabelle für ein SELECT.</summary>
        public static string StandardFieldList
        {
            get { return ManagerColumns<AfaBuchErfassung>.FieldList; }
        }

        /// <summary>Die Tabelle für ein SELECT.</summary>
        public static string StandardFromList
        {
            get { return ManagerColumns<AfaBuchErfassung>.TableName; }
        }

        /// <summary>Füllt <paramref name="obj"/> aus den Spalten von <see cref="StandardFieldList"/> ab <paramref name="offset"/>.</summary>
        public static int LoadFromReader(DbDataReader reader, AfaBuchErfassung obj, int offset)
        {
            return ManagerColumns<AfaBuchErfassung>.Load(reader, obj, offset);
        }
    }
}
