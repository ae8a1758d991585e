using System;
using System.Collections;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>The price list of an article.</summary>
    [Serializable]
    public class Artikelpreise : IEnumerable<Artikelpreis>
    {
        private readonly ArtikelBase _artikel;
        private readonly List<Artikelpreis> _preise = new List<Artikelpreis>();

        public Artikelpreise(ArtikelBase artikel)
        {
            _artikel = artikel;
        }

        /// <summary>Creates a new price of this article, adds it to the list and returns its data.</summary>
        public FakturaArtikelpreisBase AddNew()
        {
            var preis = new FakturaArtikelpreisBase { Artikel = _artikel.DbData };
            _preise.Add(new Artikelpreis(preis));
            return preis;
        }

        public IEnumerator<Artikelpreis> GetEnumerator() => _preise.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
