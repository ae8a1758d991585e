using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// BerichtZusatzdaten.
    /// </summary>
    [Serializable]
    public class BerichtZusatzdaten : BerichtZusatzdatenDefinition
    {
        private string wert;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="BerichtZusatzdaten"/> Klasse.
        /// </summary>
        public BerichtZusatzdaten()
        { }
        /// <summary>
        /// Zusatzdatenwert.
        /// </summary>
        public string Wert
        {
            get { return wert; }
            set { wert = value; }
        }
    }
    /// <summary>
    /// BerichtZusatzdaten.
    /// </summary>
    /// <typeparam name="T">Type der BerichtZusatzdatenDefinition.</typeparam>
    [Serializable]
    public class BerichtZusatzdatenCollection<T> : IEnumerable<T>
        where T : BerichtZusatzdatenDefinition
    {
        private readonly List<T> list;
        private readonly Dictionary<int, T> objekte;

        /// <summary>
        /// Duplicate Nummer values make Dictionary.Add throw, so each definition number may appear
        /// only once. The sequence is enumerated twice, so it must be repeatable.
        /// </summary>
        protected internal BerichtZusatzdatenCollection(IEnumerable<T> collection)
        {
            this.list = new List<T>(collection);
            this.objekte = new Dictionary<int, T>();
            foreach (var item in collection)
            {
                objekte.Add(item.Nummer, item);
            }
        }

        /// <summary>
        /// Versucht ein BerichtZusatzdaten über die Definitionsnummer zu laden.
        /// </summary>
        /// <param name="nummer">Die Definitionsnummer.</param>
        /// <param name="item">Das gefunden BerichtZusatzdaten, oder <b>NULL</b>.</param>
        /// <returns>True bei Erfolg, sonst false.</returns>
        public bool TryGetNummer(int nummer, out T item)
        {
            // Lookup by number is constant time; a missing number gives false and a default item.
            return objekte.TryGetValue(nummer, out item);
        }

        #region IEnumerable<BerichtZusatzdaten> Members

        public IEnumerator<T> GetEnumerator()
        {
            // Enumeration keeps the order the items were given in, not number order.
            return list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion
    }
}
