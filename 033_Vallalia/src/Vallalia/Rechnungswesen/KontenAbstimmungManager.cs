using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Kontenabstimmungen (Tabelle kontenabstimmung): Abstimmkennzeichen von Buchungen je Mandant,
    /// Wirtschaftsjahr und Konto.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public class KontenAbstimmungManager : ManagerBase<KontenAbstimmung>
    {
        public KontenAbstimmungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public KontenAbstimmungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public KontenAbstimmungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die nicht gelöschten Abstimmungen des Mandanten im Wirtschaftsjahr zu den Buchungen (alle des Wirtschaftsjahres,
        /// wenn keine Buchungs-Ids angegeben sind).
        /// </summary>
        public Dictionary<long, TResult> LoadAbstimmungen<TResult>(long mandantId, long wirtschaftsjahrId, IEnumerable<long> buchungIds)
            where TResult : KontenAbstimmung, new()
        {
            long[] bIds = buchungIds?.Distinct().ToArray() ?? new long[0];
            var values = new List<object> { mandantId, wirtschaftsjahrId };
            string sql = "SELECT id FROM " + StandardFromList + " WHERE geloescht = FALSE AND mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId";
            if (bIds.Length > 0)
            {
                sql += " AND buchungid IN (" + SachkontenManager.Placeholders("b", bIds.Length) + ")";
                values.AddRange(bIds.Cast<object>());
            }
            var ids = new List<long>();
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sql, values.ToArray()))
            {
                while (reader.Read())
                    ids.Add(System.Convert.ToInt64(reader.GetValue(0)));
            }
            if (ids.Count == 0)
                return new Dictionary<long, TResult>();
            return LoadList<TResult>(ids, null, false);
        }

        /// <summary>Markiert die Abstimmungen als gelöscht.</summary>
        public void DeleteAbstimmungen(IEnumerable<KontenAbstimmung> abstimmungen)
        {
            if (abstimmungen == null)
                throw new System.ArgumentNullException(nameof(abstimmungen));
            foreach (KontenAbstimmung abstimmung in abstimmungen)
                RemoveExisting(abstimmung);
        }
    }
}
