using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>The articles of a client or of an article group. Written from its callers (the article repository, 062's lists).</summary>
    [Serializable]
    public class ArtikelCollection
    {
        private readonly List<ArtikelBase> _artikel = new List<ArtikelBase>();

        public void Add(ArtikelBase artikel) => _artikel.Add(artikel);

        public bool Remove(ArtikelBase artikel) => _artikel.Remove(artikel);

        public IEnumerable<ArtikelBase> GetEnumerable() => _artikel;

        /// <summary>True when an article of the collection has this number.</summary>
        public bool ContainsArtikelnummer(string nummer) => _artikel.Any(x => x.DbData.Nummer == nummer);
    }
}
