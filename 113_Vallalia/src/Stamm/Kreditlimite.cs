/*
 * Holds credit limits per account number, each with the day from which it applies. The constructor
 * groups the entries by account and sorts every group newest day first, so GetLimit can return the
 * first entry dated on or before the requested day. Unknown accounts, and days before an account's
 * earliest entry, give zero.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// KR-Limit.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class Kreditlimite
    {
        private readonly Dictionary<ulong, List<MandKredit>> kredite;
        internal Kreditlimite(IEnumerable<MandKredit> kredite)
        {
            this.kredite = new Dictionary<ulong, List<MandKredit>>();
            foreach (var item in kredite)
                this.Add(item);
            this.Sort();
        }
        /// <summary>
        /// Kredit-Limit des Kontos.
        /// </summary>
        public decimal GetLimit(ulong kontonummer, DateTime stichtag)
        {
            List<MandKredit> list;
            // For entries of 500 from day 10 and 800 from day 40, a query for day 25 skips 800 and
            // returns 500, while day 5 returns zero.
            if (!kredite.TryGetValue(kontonummer, out list))
                return decimal.Zero;
            foreach (var item in list)
            {
                if (item.Stichtag <= stichtag)
                    return item.Betrag;
            }
            return decimal.Zero;
        }
        /// <summary>
        /// Prüft auf ein existierendes Konto.
        /// </summary>
        public bool ContainsKonto(ulong kontonummer)
        {
            // True for any account with at least one entry, even if every entry lies after a
            // queried day.
            return kredite.ContainsKey(kontonummer);
        }
        private void Add(MandKredit kredit)
        {
            List<MandKredit> list;
            if (!kredite.TryGetValue(kredit.Kontonummer, out list))
            {
                list = new List<MandKredit>();
                kredite.Add(kredit.Kontonummer, list);
            }
            list.Add(kredit);
        }
        private void Sort()
        {
            Comparison<MandKredit> comparison = (k1, k2) =>
            {
                // Comparing k2 with k1 sorts descending by Stichtag; entries with equal days have
                // no fixed order, because List.Sort is not stable.
                return k2.Stichtag.CompareTo(k1.Stichtag);
            };
            foreach (var item in this.kredite.Values)
            {
                item.Sort(comparison);
            }
        }
    }
}
