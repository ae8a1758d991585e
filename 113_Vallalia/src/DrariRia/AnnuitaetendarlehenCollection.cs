/*
 * Keeps the booking items of one loan in date order, with any Anfangsbestand item placed at the
 * front whatever index is requested. It derives figures from that order: a planning, entry or
 * mixed classification, the Sondertilgung sum, the distinct years, year changes around a given
 * item, the last non-Zins item and the Zins amount for a month. The loan, a number defaulting to 0
 * and an empty list of unrecognised entries are fixed at construction. The counting and summing
 * members rescan all items on every call.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using Vallalia.ComponentModel;

using DrariRia;

namespace DrariRia
{
    public class AnnuitaetendarlehenCollection : System.Collections.ObjectModel.Collection<AnnuitaetendarlehenItem>
    {
        private readonly MdBestandDarlehen darlehen;
        private readonly int vbMandantennummer;
        private readonly BindingListView<UnbekannteDarlehenerfassung> unbekannteErfassungen;

        /// <summary>
        /// Chains to the full constructor with 0 as the Mandant number, so the null check on
        /// darlehen still applies.
        /// </summary>
        internal AnnuitaetendarlehenCollection(MdBestandDarlehen darlehen)
          : this(darlehen, 0)
        {}

        internal AnnuitaetendarlehenCollection(MdBestandDarlehen darlehen, int vbMandantennummer)
        {
            if (darlehen == null)
            {
                throw new ArgumentNullException("darlehen");
            }

            this.darlehen = darlehen;
            this.vbMandantennummer = vbMandantennummer;
            // The list starts empty, and UnbekannteErfassungen returns this same instance for the
            // collection's lifetime, so callers fill it in place.
            this.unbekannteErfassungen = new BindingListView<UnbekannteDarlehenerfassung>();
        }

        /// <summary>
        /// Typ der Collection
        /// </summary>
        public DarlehenCollectionTyp CollectionTyp
        {
            get
            {
                // Korrektur items and generated loan items count as entries even when flagged as
                // planning; for example two plain planning items plus one Korrektur item give
                // Mischmasch.
                int countErfassungItems = 0, countPlanungsItems = 0;

                foreach (var item in this)
                {
                    if (item.IsPlanungsitem && !item.IsKorrekturitem && item.Typ != DarlehenItemTyp.GeneratedDarlehen)
                        countPlanungsItems++;
                    else
                        countErfassungItems++;
                }

                if (countPlanungsItems > 0 && countErfassungItems == 0)
                    return DarlehenCollectionTyp.Planung;

                if (countErfassungItems > 0 && countPlanungsItems == 0)
                    return DarlehenCollectionTyp.Erfassung;

                if (countErfassungItems > 0 && countPlanungsItems > 0)
                    return DarlehenCollectionTyp.Mischmasch;

                // Reached only when the collection is empty, since every item raises one of the
                // two counters.
                return DarlehenCollectionTyp.Unbekannt;
            }
        }

        public MdBestandDarlehen Darlehen
        {
            get { return this.darlehen; }
        }

        public int VbMandantennummer
        {
            get { return this.vbMandantennummer; }
        }

        public DateTime Darlehensbeginn
        {
            get { return darlehen.Beginndatum; }
        }

        public decimal SummeSondertilgung
        {
            get
            {
                // new decimal() is zero, so a collection without Sondertilgung items sums to 0.
                decimal result = new decimal();

                foreach (var item in this)
                {
                    if (item.Typ == DarlehenItemTyp.Sondertilgung)
                        result += item.Betrag;
                }

                return result;
            }
        }

        public BindingListView<UnbekannteDarlehenerfassung> UnbekannteErfassungen
        {
            get { return this.unbekannteErfassungen; }
        }

        /// <summary>
        /// Insert an <paramref name="item"/> sorted by Datum. An Anfangsbestand item is always inserted first
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void InsertItem(int index, AnnuitaetendarlehenItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // The requested index is never used; the position is always chosen here. An
            // Anfangsbestand goes to position 0 even if one already exists, pushing the existing
            // one down.
            if (item.Typ == DarlehenItemTyp.Anfangsbestand)
            {
                base.InsertItem(0, item);
                return;
            }

            // The strict comparison places a new item after all items with the same Datum, so
            // equal dates keep their insertion order; with items on the 5th and 10th, a new item
            // on the 10th lands after the existing one.
            for (int i = 0; i < this.Count; i++)
            {
                if (item.Datum < this[i].Datum)
                {
                    base.InsertItem(i, item);
                    return;
                }
            }

            base.InsertItem(this.Count, item);
        }

        public List<int> GetYears()
        {
            List<int> result = new List<int>();

            foreach (var item in this)
            {
                // Each year is kept once and the list is sorted ascending before it is returned,
                // so an empty collection gives an empty list.
                if (result.Contains(item.Datum.Year))
                    continue;

                result.Add(item.Datum.Year);
            }

            result.Sort();

            return result;
        }

        public bool YearChangedOnNextItem(AnnuitaetendarlehenItem item)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Matching is by reference, not by equality; an item that is not in the
                // collection, or is the last one, yields false. An item in December followed by
                // one in January of the next year yields true.
                if (!ReferenceEquals(this[i], item))
                    continue;

                if (i + 1 >= this.Count)
                    continue;

                if (this[i].Datum.Year != this[i + 1].Datum.Year)
                    return true;
            }

            return false;
        }

        public bool YearChangedOnPreviousItem(AnnuitaetendarlehenItem item)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (!ReferenceEquals(this[i], item))
                    continue;

                // The first item has no predecessor, so it yields false.
                if (i - 1 < 0)
                    continue;

                if (this[i].Datum.Year != this[i - 1].Datum.Year)
                    return true;
            }

            return false;
        }

        public AnnuitaetendarlehenItem GetLastItemNichtZins()
        {
            // Scans from the end; because items are kept in date order, this finds the latest
            // non-Zins item, or null when the collection is empty or holds only Zins items.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                if (this[i].Typ != DarlehenItemTyp.Zins)
                    return this[i];
            }

            return null;
        }

        /// <summary>
        /// Berechnet den fälligen Zinsbetrag zum Stichtag
        /// </summary>
        /// <param name="stichtag"></param>
        /// <returns></returns>
        internal decimal GetZinsbetrag(DateTime stichtag)
        {
            foreach (var item in this)
            {
                if (item.Typ != DarlehenItemTyp.Zins)
                    continue;

                // Only the month and year of stichtag matter and the day is ignored; the earliest
                // matching Zins item in collection order wins, and 0 is returned when none
                // matches.
                if (item.Datum.Month != stichtag.Month)
                    continue;

                if (item.Datum.Year != stichtag.Year)
                    continue;

                return item.Betrag;
            }

            return 0;
        }
    }

}
