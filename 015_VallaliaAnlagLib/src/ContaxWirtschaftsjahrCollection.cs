using System.Collections;
using System.Collections.Generic;
namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Auflistung der Wirtschaftsjahre im  ContaxImport
    /// </summary>
    [System.Serializable]
    public class ContaxWirtschaftsjahrCollection:  IEnumerable<ContaxWirtschaftsjahr>
    {
        /// <summary>
        /// Keyed by fiscal year, so there is at most one entry per Jahr. Enumeration follows the
        /// dictionary, not a guaranteed year order.
        /// </summary>
        private readonly Dictionary<int, ContaxWirtschaftsjahr> dictionary;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ContaxWirtschaftsjahrCollection()
        {
            dictionary = new Dictionary<int, ContaxWirtschaftsjahr>();
        }

        /// <summary>
        /// AddMethode
        /// </summary>
        /// <param name="wj"></param>
        public void Add(ContaxWirtschaftsjahr wj)
        {
            // A second fiscal year with the same Jahr is dropped without an error, and the first
            // one keeps its Beginn and Ende.
            if (Exist(wj) == false)
                dictionary.Add(wj.Jahr, wj);
        }

        /// <summary>
        /// Prüfung, ob ein Wirtschaftsjahr in der Collection schon enthalten ist
        /// </summary>
        /// <param name="wj"></param>
        /// <returns></returns>
        public bool Exist(ContaxWirtschaftsjahr wj)
        {
            return dictionary.ContainsKey(wj.Jahr);
        }

        /// <summary>
        /// Enumerator, um mittels for each über die WJ's iterieren zu können
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ContaxWirtschaftsjahr> GetEnumerator()
        {
            foreach (ContaxWirtschaftsjahr wj in dictionary.Values)
            {
                yield return wj;
            }
        }

        /// <summary>
        /// Enumerator, um mittels for each über die WJ's iterieren zu können
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
