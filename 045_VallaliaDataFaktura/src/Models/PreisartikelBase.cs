/*
 * Abstract article base holding an Artikelpreise collection: the constructor rejects a record
 * whose MandantId is 0 before creating that collection, NachkommastellenPreis writes straight
 * through to DbData, and Changed also reports edits in contained prices.
 */
using System;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    [Serializable]
    public abstract class PreisartikelBase : ArtikelBase
    {
        protected PreisartikelBase(FakturaArtikelBase artikelBase)
            : base(artikelBase)
        {
            if (artikelBase.MandantId == 0)
            {
                throw new ArgumentException("Mandantenzuordnung fehlt.", nameof(artikelBase));
            }

            Artikelpreise = new Artikelpreise(this);
        }

        public virtual short NachkommastellenPreis
        {
            get => DbData.NachkommastellenPreis;
            set
            {
                // Equal values return early, so no change notification fires.
                if (DbData.NachkommastellenPreis == value)
                {
                    return;
                }

                DbData.NachkommastellenPreis = value;
                OnPropertyChanged(nameof(NachkommastellenPreis));
            }
        }

        public Artikelpreise Artikelpreise { get; }

        public override bool Changed
        {
            get
            {
                if (base.Changed)
                {
                    return true;
                }

                // Checked only when the base reports no change; the first price whose DbData is
                // changed ends the loop.
                foreach (Artikelpreis preis in Artikelpreise)
                {
                    if (preis.DbData.Changed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
