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

        /// <summary>The amount of the standard price valid today (the latest one from before today), 0 when there is
        /// none. Written from 062's article list.</summary>
        public decimal StandardEinzelpreis
        {
            get
            {
                Artikelpreis gueltig = null;
                foreach (Artikelpreis preis in _preise)
                    if (preis.Standard && preis.GueltigAb <= DateTime.Today && (gueltig == null || preis.GueltigAb > gueltig.GueltigAb))
                        gueltig = preis;
                return gueltig?.Betrag ?? 0m;
            }
        }

        /// <summary>The first input error of a price, null when there is none (written from 062's
        /// article dialog).</summary>
        public string Error
        {
            get
            {
                foreach (Artikelpreis preis in _preise)
                {
                    string error = ((System.ComponentModel.IDataErrorInfo)preis.DbData).Error;
                    if (!string.IsNullOrEmpty(error))
                        return error;
                }
                return null;
            }
        }

        /// <summary>Takes a price out of the list (written from 062's article editor).</summary>
        public bool Remove(Artikelpreis preis) => _preise.Remove(preis);

        public IEnumerator<Artikelpreis> GetEnumerator() => _preise.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
