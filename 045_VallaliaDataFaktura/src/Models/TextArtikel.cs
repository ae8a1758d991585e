/*
 * Wraps an article record and sets that record's kind to text during construction.
 */
using System;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public class TextArtikel : ArtikelBase
    {
        public TextArtikel(FakturaArtikelBase artikelBase) : base (artikelBase)
        {
            artikelBase.Art = ArtikelArt.Text;
        }
    }
}
