using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Zuordnung der Umsatzsteuereinträge zu den abgegebenen Meldungen der UStVA 2 (<see cref="UStVASecondMeldungBuchung"/>).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public class UStVASecondMeldungBuchungManager : ManagerBase<UStVASecondMeldungBuchung>
    {
        public UStVASecondMeldungBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public UStVASecondMeldungBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public UStVASecondMeldungBuchungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Ids der Buchungen, von denen ein Umsatzsteuereintrag in einer Meldung steht.</summary>
        public HashSet<long> IsBuchungInMeldungen(IEnumerable<long> buchungIds, CancellationToken cancellationToken)
        {
            var result = new HashSet<long>();
            long[] ids = buchungIds?.Distinct().ToArray() ?? new long[0];
            string meldungBuchung = StandardFromList;
            string eintrag = ManagerBase<UStVASecondBuchung>.StandardFromList;
            for (int start = 0; start < ids.Length; start += 1000)
            {
                cancellationToken.ThrowIfCancellationRequested();
                long[] block = ids.Skip(start).Take(1000).ToArray();
                // Legt die beiden Tabellen an, falls es sie noch nicht gibt (lädt nichts).
                GetManager<UStVASecondBuchungManager>().LoadList(new long[] { 0 });
                LoadWhere("FALSE");
                string sql = "SELECT DISTINCT e.buchungid FROM " + meldungBuchung + " m JOIN " + eintrag + " e ON e.id = m.ustvabuchungid"
                    + " WHERE m.geloescht = FALSE AND e.geloescht = FALSE AND e.buchungid IN (" + SachkontenManager.Placeholders("b", block.Length) + ")";
                using (var reader = VallaliaDataConnector.ExecuteReader(Connection, sql, block.Cast<object>().ToArray()))
                {
                    while (reader.Read())
                        result.Add(System.Convert.ToInt64(reader.GetValue(0)));
                }
            }
            return result;
        }
    }
}
