using System;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// A priced article that is posted to the revenue accounts of its data (EinheitArtikel, Zeitgebuehr). Written from
    /// its callers, which only construct it.
    /// </summary>
    [Serializable]
    public abstract class BuchungsartikelBase : PreisartikelBase
    {
        protected BuchungsartikelBase(FakturaArtikelBase artikelBase)
            : base(artikelBase)
        {
        }
    }
}
