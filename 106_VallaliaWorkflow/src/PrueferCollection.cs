/*
 * Observable list of WorkflowPruefer with a case-insensitive index on each reviewer's
 * User.DbKennung, which makes Contains(string) a dictionary lookup. The insert, remove and clear
 * overrides keep the index in step, and replacing an item by index is refused.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Workflow
{
    [Serializable]
    public class PrueferCollection : ObservableCollection<WorkflowPruefer>
    {
        private readonly Dictionary<string, WorkflowPruefer> dict;

        public PrueferCollection()
        {
            this.dict = new Dictionary<string, WorkflowPruefer>(StringComparer.OrdinalIgnoreCase);
        }

        protected override void InsertItem(int index, WorkflowPruefer item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            // Indexing first means a second reviewer with the same DbKennung, in any letter case,
            // throws before the list changes.
            this.dict.Add(item.User.DbKennung, item);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, WorkflowPruefer item)
        {
            throw new NotSupportedException();
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            this.dict.Remove(item.User.DbKennung);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            this.dict.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// A null dbKennung throws ArgumentNullException from the dictionary.
        /// </summary>
        public bool Contains(string dbKennung)
        {
            return this.dict.ContainsKey(dbKennung);
        }
    }
}
