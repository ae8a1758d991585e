/*
 * Observable list of PruefungModel entries that rejects null items, refreshes the NameClip summary
 * on every change, and finds entries by the user's DbKennung ignoring case. An entry's Status
 * means pending when null, agreed when true and rejected when false, as HatZugestimmt,
 * HatAbgelehnt and ResetStatus use it. Equals compares two collections by user and status, in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace Vallalia.Workflow
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Count: {Count}, {NameClip}" )]
    public class PruefungCollection : ObservableCollection<PruefungModel>
    {
        /// <summary>
        /// An empty collection gives "[&lt;keine&gt;]"; otherwise the users' NummerNameVorname
        /// values are joined with ", " inside brackets.
        /// </summary>
        public string NameClip => $"[{(this.Count ==0 ? "<keine>": string.Join(", ",this.Select(x=>x.User.NummerNameVorname)))}]";

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // NameClip is computed, so its change is announced after every collection change.
            this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(this.NameClip)));
        }

        protected override void SetItem(int index, PruefungModel item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            base.SetItem(index, item);
        }

        protected override void InsertItem(int index, PruefungModel item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            base.InsertItem(index, item);
        }

        public void AddRange(IEnumerable<PruefungModel> items)
        {
            this.AddRange(items,true);
        }

        public bool HatAbgelehnt(string userDbKennung)
        {
            return this.TryGetPruefung(userDbKennung, out _, 
                x =>  false.Equals(x.Status));
        }

        public bool HatZugestimmt(string userDbKennung)
        {
            return this.TryGetPruefung(userDbKennung, out _,
                x => true.Equals(x.Status));
        }

        public bool ContainsUser(string dbKennung)
        {
            return this.TryGetPruefung(dbKennung, out _, null);
        }

        public bool TryGetPruefung(string dbKennung, out PruefungModel item, Predicate<PruefungModel> include)
        {
            // Linear scan; a null include admits every entry, and the first entry passing both
            // tests wins.
            item = this.FirstOrDefault(x =>  ( include?.Invoke(x) ?? true) && string.Equals(x.User.DbKennung,dbKennung, StringComparison.OrdinalIgnoreCase));
            return item != null;
        }

        public void ResetStatus(IWorkflowUser ignoreUser = null)
        {
            foreach (var item in this)
            {
                // Entries of ignoreUser keep their status; a null ignoreUser resets every entry.
                if (ignoreUser != null && ignoreUser.Equals(item.User)) continue;
                item.Status = null;
            }
        }

        /// <summary>
        /// Each entry needs a partner with the same DbKennung and Status on the other side, checked
        /// in both directions; counts are not compared, so [A agreed, A agreed] equals [A agreed].
        /// </summary>
        public bool Equals(PruefungCollection other)
        {
            if (other == null)
                return false;
            var ig = new HashSet<PruefungModel>();
            foreach (var item in this)
            {
                if (!other.TryGetPruefung(item.User.DbKennung, out var otherItem,x=>x.Status == item.Status))
                    return false;
                ig.Add(otherItem);
            }
            foreach (var item in other)
            {
                if (ig.Contains(item)) continue;
                if(!this.TryGetPruefung(item.User.DbKennung, out var _, x => x.Status == item.Status))
                    return false;
            }
            return true;
        }
    }
}
