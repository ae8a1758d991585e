using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
    /// <summary>
    /// Zwischenspeicher der Mahnbriefe je Konto und Mahnstufe.
    /// Geschrieben nach den Aufrufern (MahnbriefControl, MahnungenWriteForm; nicht im ersten Stand enthalten).
    /// </summary>
    internal class MahnbriefPrintedCollection : IEnumerable<MahnbriefPrinted>
    {
        private readonly List<MahnbriefPrinted> briefe = new List<MahnbriefPrinted>();

        /// <summary>
        /// Liefert den Brief des Kontos für die Mahnstufe (null = alle Stufen); legt ihn beim ersten Abruf an.
        /// </summary>
        public MahnbriefPrinted GetCreateBrief(MahnungKonto konto, int? mahnstufe)
        {
            foreach (MahnbriefPrinted brief in briefe)
            {
                if (ReferenceEquals(brief.Konto, konto) && brief.Mahnstufe == mahnstufe)
                {
                    return brief;
                }
            }
            MahnbriefPrinted neu = new MahnbriefPrinted(konto, mahnstufe);
            briefe.Add(neu);
            return neu;
        }

        public void Clear()
        {
            briefe.Clear();
        }

        public IEnumerator<MahnbriefPrinted> GetEnumerator()
        {
            return briefe.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
