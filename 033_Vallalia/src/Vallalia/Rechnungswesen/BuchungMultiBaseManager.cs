using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Verknüpfungen von Haupt- und Teilbuchungen (Tabelle buchungmultibase); die Spaltenliste und das Einlesen einer Zeile für die von Hand geschriebenen
    /// Abfragen (StandardFieldList, StandardFromList, LoadFromReader) gibt <see cref="ManagerBase{T}"/>.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet.</remarks>
    public class BuchungMultiBaseManager : ManagerBase<BuchungMultiBase>
    {
        public BuchungMultiBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungMultiBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungMultiBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die nicht gelöschten Verknüpfungen der Art <paramref name="art"/>, deren Haupt- oder Unterbuchung eine der Buchungen ist,
        /// je Id dieser Buchung.
        /// </summary>
        public Dictionary<long, TResult> LoadByBuchungen<TResult>(IEnumerable<long> buchungIds, BuchungMultiArt art) where TResult : BuchungMultiBase, new()
        {
            var result = new Dictionary<long, TResult>();
            long[] ids = buchungIds?.Distinct().ToArray() ?? new long[0];
            if (ids.Length == 0)
                return result;
            var values = new List<object> { art };
            values.AddRange(ids.Cast<object>());
            values.AddRange(ids.Cast<object>());
            var set = new HashSet<long>(ids);
            foreach (TResult multi in LoadWhere<TResult>(false, "art = @Art AND (buchunghauptid IN (" + SachkontenManager.Placeholders("h", ids.Length)
                + ") OR buchungunterid IN (" + SachkontenManager.Placeholders("u", ids.Length) + "))", values.ToArray()).Values)
            {
                if (set.Contains(multi.BuchungHauptId)) result[multi.BuchungHauptId] = multi;
                if (set.Contains(multi.BuchungUnterId)) result[multi.BuchungUnterId] = multi;
            }
            return result;
        }
    }
}
