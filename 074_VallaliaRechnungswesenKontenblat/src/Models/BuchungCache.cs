using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The posting lines loaded per fiscal year, account, posting type and load flag, so that switching
    /// between open sheets does not load them again. Used from the loader threads, so every access locks.
    /// </summary>
    internal static class BuchungCache
    {
        private static readonly object Lock = new object();

        private static readonly Dictionary<(long WirtschaftsjahrId, long KontoId, BuchungBilanzTypen Typ, bool MitFibu), List<ErfassungModel>> Cache =
            new Dictionary<(long, long, BuchungBilanzTypen, bool), List<ErfassungModel>>();

        /// <summary>The lines of the last load per year and account, whatever its type.</summary>
        private static readonly Dictionary<(long WirtschaftsjahrId, long KontoId), List<ErfassungModel>> Zuletzt =
            new Dictionary<(long, long), List<ErfassungModel>>();

        /// <summary>
        /// False when the lines are not cached; purgeCache first drops every cached load of this year and account,
        /// so the caller loads them afresh.
        /// </summary>
        public static bool TryGetValue(long wirtschaftsjahrId, long kontoId, BuchungBilanzTypen typ, bool loadWithFibuToHbOrHbToSb, bool purgeCache, out List<ErfassungModel> erfassungModelle)
        {
            lock (Lock)
            {
                if (purgeCache)
                {
                    foreach (var key in Cache.Keys.Where(k => k.WirtschaftsjahrId == wirtschaftsjahrId && k.KontoId == kontoId).ToList())
                        Cache.Remove(key);
                    Zuletzt.Remove((wirtschaftsjahrId, kontoId));
                }

                if (Cache.TryGetValue((wirtschaftsjahrId, kontoId, typ, loadWithFibuToHbOrHbToSb), out erfassungModelle))
                {
                    Zuletzt[(wirtschaftsjahrId, kontoId)] = erfassungModelle;
                    return true;
                }
                return false;
            }
        }

        public static void Add(long wirtschaftsjahrId, long kontoId, BuchungBilanzTypen typ, bool loadWithFibuToHbOrHbToSb, List<ErfassungModel> erfassungModelle)
        {
            lock (Lock)
            {
                Cache[(wirtschaftsjahrId, kontoId, typ, loadWithFibuToHbOrHbToSb)] = erfassungModelle;
                Zuletzt[(wirtschaftsjahrId, kontoId)] = erfassungModelle;
            }
        }

        /// <summary>
        /// The lines of the last load of this year and account that carry documents; false when there are none.
        /// </summary>
        public static bool TryGetValueBuchungenMitDokumenten(long wirtschaftsjahrId, long kontoId, out List<ErfassungModel> buchungenMitDokumenten)
        {
            lock (Lock)
            {
                buchungenMitDokumenten = Zuletzt.TryGetValue((wirtschaftsjahrId, kontoId), out var zuletzt)
                    ? zuletzt.Where(e => e.BuchungBilanzSeperated.HasDokumente).ToList()
                    : new List<ErfassungModel>();
                return buchungenMitDokumenten.Count > 0;
            }
        }
    }
}
