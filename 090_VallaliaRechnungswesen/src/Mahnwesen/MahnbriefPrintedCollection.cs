using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    /// <summary>
    /// The letters of one dunning run: one <see cref="MahnbriefPrinted"/> per account and level,
    /// created on first request and kept in that order.
    /// </summary>
    internal class MahnbriefPrintedCollection : IEnumerable<MahnbriefPrinted>
    {
        private readonly List<MahnbriefPrinted> briefe = new List<MahnbriefPrinted>();

        /// <summary>
        /// Returns the letter of the account and level, creating it on first use.
        /// </summary>
        public MahnbriefPrinted GetCreateBrief(MahnungKonto konto, int? mahnstufe)
        {
            foreach (MahnbriefPrinted brief in briefe)
            {
                if (ReferenceEquals(brief.Konto, konto) && brief.Mahnstufe == mahnstufe)
                    return brief;
            }
            MahnbriefPrinted neu = new MahnbriefPrinted(konto, mahnstufe);
            briefe.Add(neu);
            return neu;
        }

        public void Clear()
        {
            briefe.Clear();
        }

        public IEnumerator<MahnbriefPrinted> GetEnumerator() => briefe.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
