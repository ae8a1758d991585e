using System;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>The price list of an article; a binding list, so that 062's price grid shows prices added and removed.</summary>
    [Serializable]
    public class Artikelpreise : BindingList<Artikelpreis>
    {
        private readonly ArtikelBase _artikel;

        public Artikelpreise(ArtikelBase artikel)
        {
            _artikel = artikel;
        }

        /// <summary>Creates a new price of this article, adds it to the list and returns its data.</summary>
        public new FakturaArtikelpreisBase AddNew()
        {
            var preis = new FakturaArtikelpreisBase { Artikel = _artikel.DbData };
            Add(new Artikelpreis(preis));
            return preis;
        }

        /// <summary>The amount of the price valid today (the latest one from before today, prices marked deleted left
        /// out), 0 when there is none. Written from 062's article list.</summary>
        public decimal StandardEinzelpreis
        {
            get
            {
                Artikelpreis gueltig = null;
                foreach (Artikelpreis preis in this)
                    if (!preis.DbData.Geloescht && preis.GueltigAb <= DateTime.Today && (gueltig == null || preis.GueltigAb > gueltig.GueltigAb))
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
                foreach (Artikelpreis preis in this)
                {
                    string error = ((System.ComponentModel.IDataErrorInfo)preis.DbData).Error;
                    if (!string.IsNullOrEmpty(error))
                        return error;
                }
                return null;
            }
        }
    }
}
