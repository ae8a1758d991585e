using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Artikel eines Bereichs, nach Artikelnummer.
    /// </summary>
    [Serializable]
    public class ArtikelList : IEnumerable<ArtikelBase>
    {
        private readonly Dictionary<string, ArtikelBase> artikel = new Dictionary<string, ArtikelBase>();
        // Die Bedeutung des Schalters geht aus den Aufrufern nicht hervor (alle übergeben false).
        private readonly bool schalter;
        private readonly AngelegenheitCollection angelegenheiten;

        /// <summary>
        /// Initialisiert eine leere Artikelliste mit den Angelegenheiten des Bereichs.
        /// </summary>
        public ArtikelList(bool schalter, AngelegenheitCollection angelegenheiten)
        {
            this.schalter = schalter;
            this.angelegenheiten = angelegenheiten;
        }

        /// <summary>Wahr, wenn ein Artikel mit der Nummer in der Liste steht.</summary>
        public bool Contains(string nummer)
        {
            return nummer != null && artikel.ContainsKey(nummer);
        }

        /// <summary>Sucht den Artikel mit der Nummer.</summary>
        public bool TryGetArtikel(string nummer, out ArtikelBase artikelBase)
        {
            artikelBase = null;
            return nummer != null && artikel.TryGetValue(nummer, out artikelBase);
        }

        /// <summary>Nimmt den Artikel unter seiner Nummer auf (ArtikelManager.LoadArtikelList).</summary>
        internal void Add(ArtikelBase artikelBase)
        {
            artikel[artikelBase.Nummer] = artikelBase;
        }

        /// <summary>Leert die Liste.</summary>
        public void Clear()
        {
            artikel.Clear();
        }

        public IEnumerator<ArtikelBase> GetEnumerator()
        {
            return artikel.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
