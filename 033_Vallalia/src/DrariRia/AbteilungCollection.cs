/*
 * Holds departments in a filterable binding list and adds lookup by Id and a per-company subset.
 * GetAbteilung builds an Id dictionary on first use. Every override that inserts, removes,
 * replaces or clears items, or applies or removes a filter, discards that dictionary. The next
 * lookup then rebuilds it from whatever the list enumerates at that moment.
 */
using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;


namespace DrariRia
{
    /// <summary>
    /// Type-safe collection of Abteilungn.
    /// </summary>
    [Serializable]
    public class AbteilungCollection : BindingListView<Abteilung>
    {
        /// <summary>
        /// Lookup cache, null until it is first needed. It is not serialized, so a deserialized
        /// collection rebuilds it on its next lookup.
        /// </summary>
        [NonSerialized]
        private Dictionary<long, Abteilung> idDict;

        /// <summary>
        /// Ctor
        /// </summary>
        public AbteilungCollection()
            : base(true)
        {
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        public AbteilungCollection(List<Abteilung> list)
            : base(list, true)
        {
        }

        /// <summary>
        /// gibt nur die AbteilungCollection für diese Firma zurück.
        /// </summary>
        /// <param name="firmaId"></param>
        /// <returns></returns>
        public AbteilungCollection ForFirma(long firmaId)
        {
            // Departments with ErstelltVonFirmaId 0 are kept for every firmaId, alongside those of
            // that company. The result is a new collection with its own cache.
            return new AbteilungCollection(FindAll(x => x.ErstelltVonFirmaId == 0 || x.ErstelltVonFirmaId == firmaId));
        }

        public Abteilung GetAbteilung(long abteilungId)
        {
            Abteilung searched;
            if (idDict == null)
            {
                idDict = new Dictionary<long, Abteilung>(Count);
                foreach (Abteilung obj in this)
                {
                    // Items with an Id of 0 or below are left out, so looking them up returns
                    // null. Two items with the same positive Id make Dictionary.Add throw.
                    if (obj.Id > 0)
                        idDict.Add(obj.Id, obj);
                }
            }

            if (!idDict.TryGetValue(abteilungId, out searched))
            {
                return null;
            }

            return searched;
        }


        override protected void InsertItem(int index, Abteilung item)
        {
            base.InsertItem(index, item);
            idDict = null;
        }

        override protected void RemoveItem(int index)
        {
            base.RemoveItem(index);
            idDict = null;
        }

        override protected void SetItem(int index, Abteilung item)
        {
            base.SetItem(index, item);
            idDict = null;
        }

        override protected void ClearItems()
        {
            base.ClearItems();
            idDict = null;
        }

        override public void ApplyCustomFilter(BindingListView<Abteilung>.ICustomFilter filter)
        {
            base.ApplyCustomFilter(filter);
            this.idDict = null;
        }

        public override string Filter
        {
            get
            {
                return base.Filter;
            }
            set
            {
                base.Filter = value;
                this.idDict = null;
            }
        }

        override protected void ApplyFilter(string filter)
        {
            base.ApplyFilter(filter);
            this.idDict = null;
        }

        override public void RemoveFilter()
        {
            base.RemoveFilter();
            this.idDict = null;
        }

        override public void RemoveLastFilter()
        {
            base.RemoveLastFilter();
            this.idDict = null;
        }
    }
}
