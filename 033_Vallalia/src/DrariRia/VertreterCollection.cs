/*
 * Holds the substitutes of one owning Sachbearbeiter, wrapping each added person in an SbVertreter
 * that points back to the owner. Every insert or replace rejects the owner itself, and outside an
 * init block each change renumbers Prio in list order. BeginInit and EndInit nest through a
 * counter; only the outermost EndInit sorts by existing Prio and renumbers, which lets AddRange
 * defer that work during bulk loads.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [Serializable]
    public class VertreterCollection : Collection<SbVertreter>, ISupportInitialize
    {
        #region Felder

        /// <summary>
        /// Nesting depth of BeginInit calls; at zero, changes renumber immediately.
        /// </summary>
        private int initCounter = 0;
        private readonly Sachbearbeiter owner;

        #endregion

        #region Konstruktor

        public VertreterCollection(Sachbearbeiter owner)
        {
            this.owner = owner;
        }

        #endregion

        #region BeginInit, EndInit

        public void BeginInit()
        {
            this.initCounter++;
        }

        public void EndInit()
        {
            // An EndInit without a matching BeginInit leaves the counter at zero and does nothing.
            if (this.initCounter > 0 && --this.initCounter == 0)
            {
                // Sorting first keeps the order given by the current Prio values, and renumbering
                // then closes gaps.
                this.SortByPrio();
                this.UpdatePrio();
            }
        }

        #endregion

        #region Contains

        public bool Contains(long sachbearbeiterId)
        {
            foreach (SbVertreter vertreter in this.Items)
            {
                // Linear scan matching the substitute's id, not the owner's.
                if (vertreter.VertreterId == sachbearbeiterId)
                    return true;
            }

            return false;
        }

        #endregion

        #region Add

        public SbVertreter Add(Sachbearbeiter item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            SbVertreter vertreter = new SbVertreter { Sb = this.owner, Vertreter = item };
            // Collection.Add goes through the overridden InsertItem, so the self-substitution
            // check applies here too.
            base.Add(vertreter);
            return vertreter;
        }

        #endregion

        #region Insert

        public SbVertreter Insert(int index, Sachbearbeiter item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            SbVertreter vertreter = new SbVertreter { Sb = this.owner, Vertreter = item };
            this.InsertItem(index, vertreter);
            return vertreter;
        }

        #endregion

        #region AddRange

        public void AddRange(IEnumerable<Sachbearbeiter> vertreter)
        {
            if (vertreter == null) 
                throw new ArgumentNullException("vertreter");

            this.BeginInit();

            foreach (var sb in vertreter)
            {
                base.Add(new SbVertreter { Sb = this.owner, Vertreter = sb, VertreterLoaded = true });
            }

            // Numbers the new items in load order before EndInit sorts them; inside an outer init
            // block EndInit does not reach zero, so sorting waits for that block.
            this.UpdatePrio();
            this.EndInit();

            this.owner.VertreterLoaded = true;
        }

        #endregion

        #region InsertItem, SetItem, RemoveItem

        protected override void InsertItem(int index, SbVertreter item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            // Ids are compared only when the owner has a positive Id; otherwise only the same
            // reference is rejected.
            if (ReferenceEquals(item.Vertreter, this.owner) || (this.owner.Id > 0 && item.VertreterId == this.owner.Id))
                throw new ArgumentException("Ein Sachbearbeiter kann nicht sich selbst vertreten.");

            // Sets the back reference to the owner even for items built elsewhere.
            item.Sb = this.owner;
            base.InsertItem(index, item);

            if (this.initCounter == 0)
            {
                this.UpdatePrio();
                this.owner.VertreterLoaded = true;
            }
        }

        protected override void SetItem(int index, SbVertreter item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (ReferenceEquals(item.Vertreter, this.owner) || (this.owner.Id > 0 && item.VertreterId == this.owner.Id))
                throw new ArgumentException("Ein Sachbearbeiter kann nicht sich selbst vertreten.");

            item.Sb = this.owner;
            base.SetItem(index, item);

            if (this.initCounter == 0)
                this.UpdatePrio();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // Removal renumbers but leaves the owner's loaded flag unchanged.
            if (this.initCounter == 0)
                this.UpdatePrio();
        }

        #endregion

        #region Owner

        public Sachbearbeiter Owner
        {
            get { return this.owner; }
        }

        #endregion

        #region SortByPrio, UpdatePrio

        /// <summary>
        /// The cast holds because Collection's parameterless constructor backs Items with a List;
        /// sorts ascending by Prio.
        /// </summary>
        private void SortByPrio()
        {
            ((List<SbVertreter>)this.Items).Sort(new StableComparer<SbVertreter>((x, y) => x.Prio.CompareTo(y.Prio), this.Items));
        }

        private void UpdatePrio()
        {
            int prio = 0;

            for (int i = 0; i < this.Count; i++)
            {
                var svt = this[i];

                // Deleted entries take the current number without advancing it, so A, deleted B, C
                // get 0, 1, 1.
                if (svt.Geloescht)
                {
                    svt.Prio = prio;
                }
                else
                {
                    svt.Prio = prio++;
                }
            }
        }

        #endregion
    }
}
