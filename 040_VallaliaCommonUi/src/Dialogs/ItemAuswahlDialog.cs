/*
 * Gives a non-generic item selection dialog a typed layer: each base hook that takes objects casts
 * them to T and passes them to the abstract typed methods a subclass implements, for searching,
 * validating, comparing and loading items.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Ui.Dialogs
{
    public abstract class ItemAuswahlDialog<T> : ItemAuswahlDialog where T : class
    {
        protected ItemAuswahlDialog(string title, T selectedItem) : base(title, selectedItem)
        {
        }

        public T SelectedItem
        {
            // A base selection that isn't a T reads as null, because of the "as" cast.
            get => base.SelectedItem as T;
            set => base.SelectedItem = value;
        }

        protected override bool SearchPredicate(object obj, string searchString) =>
            Search(obj as T, searchString);

        protected override bool ValidPredicate(object obj) =>
            Validate(obj as T);

        protected override List<object> GetItemsBase(bool purgeCache) =>
            new List<object>(GetItems(purgeCache));

        protected abstract IList<T> GetItems(bool cleanupCache);

        protected void ReloadData(T selectedItem)
        {
            // A null argument falls back to the current selection, so a reload keeps what was
            // selected.
            var selectedItemBackup = selectedItem ?? SelectedItem;
            RefreshData(selectedItemBackup);
        }

        protected override bool IsEqual(object item1, object item2) =>
            Equals(item1 as T, item2 as T);

        /// <summary>
        /// A null value gives false, since the lifted comparison null &gt; -1 is false; an empty
        /// search string matches at index 0, so it gives true.
        /// </summary>
        protected bool Contains(string value, string searchString) =>
            value?.IndexOf(searchString, StringComparison.InvariantCultureIgnoreCase) > -1;

        protected abstract bool Search(T item, string searchString);

        protected abstract bool Validate(T item);

        protected abstract bool Equals(T item1, T item2);
    }
}
