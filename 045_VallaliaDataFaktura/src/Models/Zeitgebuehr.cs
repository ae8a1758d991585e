/*
 * Booking article; its constructor sets the passed record's kind to time after the base
 * constructor runs.
 */
using System;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public class Zeitgebuehr : BuchungsartikelBase
    {
        public Zeitgebuehr(FakturaArtikelBase artikelBase) : base (artikelBase)
        {
            artikelBase.Art = ArtikelArt.Zeit;
        }
    }
}
