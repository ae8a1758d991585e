/*
 * Wraps condensed bookings as asset-grid rows and gathers them in a collection keyed and sorted by
 * date. Each row reads its values live from its booking. The collection keeps at most one row per
 * date and sorts on the first enumeration after a change.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AnlagengitterZeile
    {
        private AfaBerichtsBuchung bu;

        /// <summary>
        /// Throws ArgumentNullException for a null booking, so every property can read it directly.
        /// </summary>
        public AnlagengitterZeile(AfaBerichtsBuchung berichtsBuchung)
        {
            if (berichtsBuchung == null)
            {
                throw new ArgumentNullException("berichtsBuchung");
            }

            bu = berichtsBuchung;
        }

        public DateTime Datum { get { return bu.Buchungsdatum; } }

        public decimal AHK { get { return bu.AHK; } }

        public decimal Zugang { get { return bu.Zugang; } }

        public decimal Abgang { get { return bu.Abgang; } }

        public decimal Umbuchung { get { return bu.Umbuchung; } }

        /// <summary>
        /// The current-year figure combines regular, special, AHK-deduction and unplanned
        /// depreciation.
        /// </summary>
        public decimal AfaLfd { get { return bu.AfaLaufend + bu.SAfaLfd + bu.AHKAbzugsbetrag + bu.AusserPlanAfA; } }

        public decimal Zuschreibung { get { return bu.ZuschreibungenWj; } }

        /// <summary>
        /// The accumulated total adds booked special depreciation and the sum of AHK reductions to
        /// accumulated regular depreciation.
        /// </summary>
        public decimal AfaKum { get { return bu.AfaKum + bu.SonderafaGebucht + bu.SummeAHKMinderungen; } }

        public decimal Restbuchwert { get { return bu.BuchwertAktuell; } }
    }

    [Serializable]
    public class AnlagegengitterZeileCollection : IEnumerable<AnlagengitterZeile>
    {
        private List<AnlagengitterZeile> list;
        private Boolean isSorted;

        public AnlagegengitterZeileCollection()
        {

        }

        public void Add(AnlagengitterZeile zeile)
        {
            if (list == null)
            {
                list = new List<AnlagengitterZeile>();
            }

            // A row whose Datum matches an existing row is ignored, so the first one added wins.
            if (!Exist(zeile))
            {
                list.Add(zeile);
                isSorted = false;
            }
        }

        public Boolean Exist(AnlagengitterZeile zeile)
        {
            if (list == null)
            {
                return false;
            }
            return list.Exists(new Predicate<AnlagengitterZeile>(find => find.Datum == zeile.Datum));
        }

        private void Sort()
        {
            if (list == null)
            {
                return;
            }
            list.Sort(new Comparison<AnlagengitterZeile>((x, y) => { return x.Datum.CompareTo(y.Datum); }));

            isSorted = true;
        }

        public IEnumerator<AnlagengitterZeile> GetEnumerator()
        {
            if (list == null)
                yield break;

            // Sorting waits until enumeration and is repeated only after an Add has cleared
            // isSorted.
            if (!isSorted)
                Sort();

            foreach (AnlagengitterZeile zeile in list)
                yield return zeile;
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
