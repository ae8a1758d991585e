using System;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>One price of an article, wrapping the stored price data (DbData).</summary>
    [Serializable]
    public class Artikelpreis
    {
        public Artikelpreis(FakturaArtikelpreisBase artikelpreisBase)
        {
            DbData = artikelpreisBase ?? throw new ArgumentNullException(nameof(artikelpreisBase));
        }

        public FakturaArtikelpreisBase DbData { get; }

        public DateTime GueltigAb
        {
            get => DbData.GueltigAb;
            set => DbData.GueltigAb = value; // setter written from 062's article editor
        }

        public bool Standard => DbData.Standard;

        public decimal Betrag
        {
            get => DbData.Betrag;
            set => DbData.Betrag = value; // typed into 062's price grid
        }
    }
}
