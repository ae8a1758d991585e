using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Liste der importierten Wirtschaftsgüter
    /// </summary>
    [System.Serializable]
    public class ContaxImportWirtschaftsgutCollection:  IEnumerable<ContaxImportWirtschaftsgut>
    {
        private List<ContaxImportWirtschaftsgut> list;

        public int Count
        {
            get { return list.Count; }
        }
        
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ContaxImportWirtschaftsgutCollection()
        {
            list = new List<ContaxImportWirtschaftsgut>();
        }

        /// <summary>
        /// Sucht im Import nach dem ersten Wirtschaftsgut mit der passenden Satzart
        /// und liefert dieses importierte Wirtschaftsgut.
        /// Wenn nichts gefunden wird, wird null zurückgeliefert.
        /// </summary>
        /// <param name="satzart"></param>
        /// <returns></returns>
        public ContaxImportWirtschaftsgut Find(ContaxSatzart satzart)
        {
            // Compares only the Satzart and returns the first match in insertion order, or null
            // when the list is empty or nothing matches.
            return list.Find(f => f.Satzart == satzart);
        }

        /// <summary>
        /// Suchemethode mittels eindeutiger Inventarnummer
        /// Liefert eine Liste der Wirtschaftsgüter, da es pro Inventarnummer
        /// 2 Wirtschaftsgüter gibt, wenn das Wirtschaftsgut sowohl HB- als auch SB-
        /// bezogen Afa hat.
        /// </summary>
        /// <param name="inventarNr"></param>
        /// <returns></returns>
        public List<ContaxImportWirtschaftsgut> FindPerInventarNr(int inventarNr)
        {
            // Usually one or two entries, one per balance view; an empty list, not null, when the
            // number is unknown.
            return list.Where(x => x.Inventarnummer == inventarNr).ToList();
        }

        /// <summary>
        /// Sucht im Import nach dem Wirtschaftsgut mit der passenden Inventarnummer
        /// und liefert das Gegenkonto des Wirtschaftsgutes.
        /// Wenn nichts gefunden wird, wird das Nullkonto zurückgeliefert.
        /// </summary>
        /// <param name="invNr"></param>
        /// <returns></returns>
        public int GetGegenkonto(int invNr)
        {
            // Only the first asset with this number counts, so with HB and SB records the
            // Gegenkonto comes from whichever was added first.
            foreach (ContaxImportWirtschaftsgut impWg in this)
            {
                if (impWg.Inventarnummer == invNr)
                    return impWg.Gegenkonto;
            }
            return 0;
        }
        
        /// <summary>
        /// Add Methode
        /// </summary>
        /// <param name="wg"></param>
        public void Add(ContaxImportWirtschaftsgut wg)
        {
            // Assets flagged 'j' as full disposal are silently dropped, so Count and every lookup
            // never see them; any other flag value is kept.
            if (wg.Vollabgang != 'j')
                list.Add(wg);
        }

        /// <summary>
        /// Enumerator, um mittels for each über die Collection iterieren zu können
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ContaxImportWirtschaftsgut> GetEnumerator()
        {
            foreach (ContaxImportWirtschaftsgut wg in list)
            {
                yield return wg;
            }
        }

        /// <summary>
        /// Enumerator, um mittels for each über die Collection iterieren zu können
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
