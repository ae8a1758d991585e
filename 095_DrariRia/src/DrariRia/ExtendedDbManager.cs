using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Lädt die Listen der Auswahldialoge (öffentliche Einrichtungen) über die Manager eines Pools.
    /// </summary>
    public sealed class ExtendedDbManager : IDisposable
    {
        private readonly ManagerPool pool;

        public ExtendedDbManager(ManagerPool pool)
        {
            this.pool = pool ?? throw new ArgumentNullException(nameof(pool));
        }

        /// <summary>
        /// Lädt die nicht gelöschten Einrichtungen der Arten, nach Art und Name sortiert (Anschriften, soweit geladen).
        /// </summary>
        public List<OeffEinrichtungExtended> LoadOeffEinrichtungen(OeffEinrichtungExtendedTypes types, DateTime stichtag)
        {
            var result = new List<OeffEinrichtungExtended>();
            if ((types & OeffEinrichtungExtendedTypes.Bank) != 0)
                result.AddRange(pool.GetManager<BankManager>().LoadList(new long[0]).Values.Select(b => new OeffEinrichtungExtended(b)));
            foreach (var art in new[] { (OeffEinrichtungExtendedTypes.Finanzamt, typeof(Finanzamt)), (OeffEinrichtungExtendedTypes.Gemeinde, typeof(Gemeinde)),
                (OeffEinrichtungExtendedTypes.Behörde, typeof(Behoerde)) })
            {
                if ((types & art.Item1) == 0)
                    continue;
                var manager = pool.GetManager<BankManager>().GetManager(art.Item2);
                var list = (System.Collections.IDictionary)manager.GetType().GetMethod("LoadList", new[] { typeof(IEnumerable<long>) }).Invoke(manager, new object[] { new long[0] });
                result.AddRange(list.Values.Cast<OeffEinrichtung>().Select(o => new OeffEinrichtungExtended(o)));
            }
            return result.OrderBy(o => o.OeffEinrichtungTyp).ThenBy(o => o.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        public void Dispose()
        {
        }
    }
}
