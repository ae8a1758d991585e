using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Lädt die Listen der Auswahldialoge (öffentliche Einrichtungen, Personen) über die Manager eines Pools.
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

        /// <summary>
        /// Lädt die Personen mit den Ids (keine Ids: keine Person) mit ihren Daten und Anschriften samt Land, nach Name
        /// sortiert. Aufrufer: PersonForm.OnShown.
        /// </summary>
        /// <param name="stichtag">Der Stichtag der Listen; die Personen und ihre Anschriften dieses Stands sind nicht datiert.</param>
        public List<PersonExtended> LoadPersonen(IEnumerable<long> personIds, DateTime stichtag)
        {
            long[] ids = (personIds ?? new long[0]).Distinct().ToArray();
            if (ids.Length == 0)
                return new List<PersonExtended>();
            PersonManager manager = pool.GetManager<PersonManager>();
            var result = new List<PersonExtended>();
            foreach (Person person in manager.LoadPersonen(ids, false).Values)
            {
                manager.LoadAnschriften(person, true, false);
                result.Add(new PersonExtended(person));
            }
            result.Sort();
            return result;
        }

        /// <summary>Lädt die Person mit der Id wie <see cref="LoadPersonen"/>; <c>null</c>, wenn es sie nicht gibt.</summary>
        public PersonExtended LoadPersonDirect(long personId, DateTime stichtag)
        {
            return LoadPersonen(new[] { personId }, stichtag).FirstOrDefault();
        }

        public void Dispose()
        {
        }
    }
}
