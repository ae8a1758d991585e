/*
 * Report row for one IAB entry, built from a record (wgIab), an asset (iab) or both, plus an
 * optional collection of older assets. Each getter picks its source in a fixed order. ShowNumber
 * lets the owning collection hide a number that was already printed.
 */
using System;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaIabBerichtsObject
    {
        private AfaAfaWirtschaftsgutAfaIab wgIab;
        private AfaWirtschaftsgut iab;
        private AfaWirtschaftsgutCollection zugeordneteIabs;
        private AfaWirtschaftsgut zugewiesenerIab;
        private bool showNumber = true; // Wird zum Verstecken der (neuen) Nummer nach dem Ausdrucken der (alten) Nummer verwendet

        public AfaIabBerichtsObject(AfaAfaWirtschaftsgutAfaIab wgIab, AfaWirtschaftsgut iab, AfaWirtschaftsgutCollection zugeordneteAlteIabs)
        {
            this.wgIab = wgIab;
            this.iab = iab;

            this.zugeordneteIabs = zugeordneteAlteIabs;

            // Looks up iab.IABId in the collection. With no asset or no collection,
            // zugewiesenerIab stays null.
            if(iab != null && zugeordneteIabs != null)
            {
                zugewiesenerIab = zugeordneteIabs.Find(iab.IABId);
            }
        }

        public AfaAfaWirtschaftsgutAfaIab AfaIabWg
        {
            get
            {
                return wgIab;
            }
        }

        public AfaWirtschaftsgut Iab
        {
            get
            {
                return iab;
            }
        }

        public long Nummer
        {
            get
            {
                // Precedence is the matched older asset, then wgIab, then iab. iab is read without
                // a null check here, so it must be set whenever wgIab is null.
                if (zugewiesenerIab == null)
                {
                    if (wgIab != null)
                    {
                        return wgIab.Nummer;
                    }

                    return iab.Nummer;
                }

                return zugewiesenerIab.Nummer;
            }
        }

        public long GebildetInJahr
        {
            get
            {
                // Uses iab.IABDatumJahr when there is no record, otherwise the year of the
                // record's GebildetInZeitraumEnde. In the first case iab must be non-null.
                return (wgIab == null) ? iab.IABDatumJahr : wgIab.GebildetInZeitraumEnde.Year;
            }
        }

        public bool ShowNumber
        {
            get
            {
                return showNumber;
            }
            set
            {
                showNumber = value;
            }
        }

        public long WgNummer
        {
            get
            {
                // Unlike Nummer, the asset wins over the record here, and 0 means that neither one
                // supplies a number.
                if (iab != null)
                {
                    return iab.Nummer;
                }

                if (wgIab == null || wgIab.AfaWirtschaftsgut == null)
                {
                    return 0;
                }

                return wgIab.AfaWirtschaftsgut.Nummer;
            }
        }

        public DateTime Anschaffungsdatum
        {
            get
            {
                if (iab != null)
                {
                    return iab.Anschaffungsdatum;
                }

                // DateTime.MinValue stands for no date when neither the asset nor the record gives
                // one.
                if (wgIab == null || !wgIab.Anschaffungsdatum.HasValue)
                {
                    return DateTime.MinValue;
                }

                return wgIab.Anschaffungsdatum.Value;
            }
        }
    }
}
