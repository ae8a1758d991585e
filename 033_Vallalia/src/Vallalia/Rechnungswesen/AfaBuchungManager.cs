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

        /// <summary>Die Spalten der Tabelle für ein SELECT.</summary>
        public static string StandardFieldList
        {
            get { return ManagerColumns<AfaBuchung>.FieldList; }
        }

        /// <summary>Die Tabelle für ein SELECT.</summary>
        public static string StandardFromList
        {
            get { return ManagerColumns<AfaBuchung>.TableName; }
        }

        /// <summary>Füllt <paramref name="obj"/> aus den Spalten von <see cref="StandardFieldList"/> ab <paramref name="offset"/>.</summary>
        public static int LoadFromReader(DbDataReader reader, AfaBuchung obj, int offset)
        {
            return ManagerColumns<AfaBuchung>.Load(reader, obj, offset);
        }
    }
}
