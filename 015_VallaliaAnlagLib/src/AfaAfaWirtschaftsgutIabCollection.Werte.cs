using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Lookups and sums over the assignments, from their own values (AfaAfaWirtschaftsgutAfaIab), for
    /// the AfaNet placeholders of 078. A given IabId limits a sum to the assignments of that IAB.
    /// </summary>
    public partial class AfaAfaWirtschaftsgutIabCollection
    {
        /// <summary>The first assignment of the asset; null for none or no asset.</summary>
        public AfaAfaWirtschaftsgutAfaIab FindPerWirtschaftsgut(AfaWirtschaftsgut wg)
        {
            if (wg == null)
                return null;
            return lst.Find(find => ReferenceEquals(find.AfaWirtschaftsgut, wg) || (wg.Id != 0L && find.WirtschaftsgutId == wg.Id));
        }

        /// <summary>The assignment of the asset to the IAB; null for none or no asset.</summary>
        public AfaAfaWirtschaftsgutAfaIab FindPerWirtschaftsgutXiab(AfaWirtschaftsgut wg, long iabId)
        {
            if (wg == null)
                return null;
            return lst.Find(find => find.IabId == iabId && (ReferenceEquals(find.AfaWirtschaftsgut, wg) || (wg.Id != 0L && find.WirtschaftsgutId == wg.Id)));
        }

        /// <summary>True if an assignment's IAB was formed in a period ending within zr.</summary>
        public bool ExistsAfaAfaWirtschaftsgutAfaIabGebildetInZeitraum(AfaZeitraum zr)
        {
            return lst.Exists(find => find.GebildetInZeitraumEnde != DateTime.MinValue && AfaZeitraum.IsDatuminZeitraum(zr, find.GebildetInZeitraumEnde));
        }

        /// <summary>Cost of the IAB's assets, each counted once.</summary>
        public decimal GetSummeIabAhk(long iabId)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in GetUniqueWirtschaftsgutZuordnungen(iabId))
                summe += wgIab.GetTatsaechlicheAhkGesamt();
            return summe;
        }

        /// <summary>Cost of the IAB's assets less the reductions booked for them.</summary>
        public decimal GetSummeIabGeminderteAhk(long iabId)
        {
            return GetSummeIabAhk(iabId) - GetSummeMinderungsbetragImZeitraum(iabId, DateTime.MinValue, DateTime.MaxValue);
        }

        public decimal GetSummeMinderungsbetragImZeitraum(long iabId, DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                if (wgIab.IabId == iabId)
                    summe += wgIab.GetMinderungsbetragImZeitraum(von, bis);
            }
            return summe;
        }

        /// <summary>Cost of the assigned assets acquired from von to bis, each counted once.</summary>
        public decimal GetSummeAhkImZeitraum(DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            List<AfaWirtschaftsgut> gezaehlt = new List<AfaWirtschaftsgut>();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                if (wgIab.AfaWirtschaftsgut == null || gezaehlt.Contains(wgIab.AfaWirtschaftsgut))
                    continue;
                gezaehlt.Add(wgIab.AfaWirtschaftsgut);
                summe += wgIab.GetTatsaechlicheAhkImZeitraum(von, bis);
            }
            return summe;
        }

        public decimal GetSummeGeplanteAhkImZeitraum(DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
                summe += wgIab.GetSummeGeplanteAhkImZeitraum(von, bis);
            return summe;
        }

        public decimal GetSummeAufstockungInZeitraum(DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
                summe += wgIab.GetAufstockungsbetragImZeitraum(von, bis);
            return summe;
        }

        public decimal GetSummeAufstockungProzentInZeitraum(DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
                summe += wgIab.GetAufstockungsProzentImZeitraum(von, bis);
            return summe;
        }

        /// <summary>What a reversal can still take back of the deductions booked from von to bis.</summary>
        public decimal GetSummeBetragVorRgmImZeitraum(DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
                summe += wgIab.GetBetragVorRgmWjBildung(von, bis);
            return summe;
        }

        public decimal GetSummeBetragVorRgmImZeitraum(DateTime von, DateTime bis, long iabId)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                if (wgIab.IabId == iabId)
                    summe += wgIab.GetBetragVorRgmWjBildung(von, bis);
            }
            return summe;
        }

        /// <summary>Reversals (partial and full) booked from von to bis.</summary>
        public decimal GetSummeBetragDerRgmImZeitraum(DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
                summe += wgIab.GetBetragRgmImZeitraum(von, bis);
            return summe;
        }

        public decimal GetSummeBetragDerRgmImZeitraum(DateTime von, DateTime bis, long iabId)
        {
            decimal summe = 0m;
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                if (wgIab.IabId == iabId)
                    summe += wgIab.GetBetragRgmImZeitraum(von, bis);
            }
            return summe;
        }

        /// <summary>Per asset the first assignment of the IAB (assignments without asset once each).</summary>
        private List<AfaAfaWirtschaftsgutAfaIab> GetUniqueWirtschaftsgutZuordnungen(long iabId)
        {
            List<AfaAfaWirtschaftsgutAfaIab> result = new List<AfaAfaWirtschaftsgutAfaIab>();
            foreach (AfaAfaWirtschaftsgutAfaIab wgIab in lst)
            {
                if (wgIab.IabId != iabId)
                    continue;
                if (wgIab.AfaWirtschaftsgut != null && result.Exists(find => ReferenceEquals(find.AfaWirtschaftsgut, wgIab.AfaWirtschaftsgut)))
                    continue;
                result.Add(wgIab);
            }
            return result;
        }
    }
}
