using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die OSS-Sondermeldungen der Buchungen (<see cref="BuchungSondermeldungOSS"/>). Zu einer Buchung gibt es
    /// eine Folge von Meldungen; die letzte (höchster Zähler) gilt.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public class BuchungSondermeldungOSSManager : ManagerBase<BuchungSondermeldungOSS>
    {
        public BuchungSondermeldungOSSManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungSondermeldungOSSManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungSondermeldungOSSManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die jeweils letzte Sondermeldung (höchster Zähler) der Buchungen.</summary>
        public Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds)
        {
            return LoadLastSondermeldungOSS(buchungIds, CancellationToken.None);
        }

        private Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds, CancellationToken cancellationToken)
        {
            var result = new Dictionary<long, BuchungSondermeldungOSS>();
            long[] ids = buchungIds?.Distinct().ToArray() ?? new long[0];
            for (int start = 0; start < ids.Length; start += 1000)
            {
                cancellationToken.ThrowIfCancellationRequested();
                long[] block = ids.Skip(start).Take(1000).ToArray();
                foreach (BuchungSondermeldungOSS meldung in LoadWhere("buchungid IN (" + SachkontenManager.Placeholders("b", block.Length) + ")",
                    block.Cast<object>().ToArray()).Values.OrderBy(m => m.Zaehler).ThenBy(m => m.Id))
                {
                    result[meldung.BuchungId] = meldung;
                }
            }
            return result;
        }

        /// <summary>
        /// Die letzte Sondermeldung der Buchungen in der kurzen Form für Listen (Umsatzart, Ursprungs- und Bestimmungsland,
        /// Storno).
        /// </summary>
        public Dictionary<long, BuchungSondermeldungOSSSimple> LoadLastSondermeldungOSSSimple(IEnumerable<long> buchungIds, CancellationToken cancellationToken)
        {
            Dictionary<long, BuchungSondermeldungOSS> meldungen = LoadLastSondermeldungOSS(buchungIds, cancellationToken);
            var landIds = meldungen.Values.SelectMany(m => new[] { m.UrsprungslandId, m.BestimmungslandId }).Where(id => id != 0).Distinct().ToList();
            Dictionary<long, Land> laender = landIds.Count == 0 ? new Dictionary<long, Land>()
                : GetManager<LandManager>().LoadList(landIds, System.DateTime.Today);
            var result = new Dictionary<long, BuchungSondermeldungOSSSimple>();
            foreach (var paar in meldungen)
            {
                BuchungSondermeldungOSS m = paar.Value;
                laender.TryGetValue(m.UrsprungslandId, out Land ursprung);
                laender.TryGetValue(m.BestimmungslandId, out Land bestimmung);
                result.Add(paar.Key, new BuchungSondermeldungOSSSimple(m.Umsatzart,
                    ursprung?.ISOCode2, ursprung?.Name, ursprung?.Kennung ?? default(KnownLand),
                    bestimmung?.ISOCode2, bestimmung?.Name, bestimmung?.Kennung ?? default(KnownLand),
                    m.Korrekturstatus == SondermeldungOSSKorrekturstatuse.Storno));
            }
            return result;
        }
    }
}
