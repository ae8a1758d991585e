/*
 * Subclass of EinheitArtikel whose constructor only hands the FakturaArtikelBase record to its
 * base.
 */
using System;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public class LagerArtikel : EinheitArtikel
    {
        public LagerArtikel(DrariRia.FakturaArtikelBase artikelBase)
            : base(artikelBase)
        { }
    }
}
