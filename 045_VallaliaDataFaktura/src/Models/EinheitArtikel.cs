using System;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// An article sold by the unit (also the base of LagerArtikel). Written from its callers, which only construct it.
    /// </summary>
    [Serializable]
    public class EinheitArtikel : BuchungsartikelBase
    {
        public EinheitArtikel(FakturaArtikelBase artikelBase)
            : base(artikelBase)
        {
        }
    }
}
