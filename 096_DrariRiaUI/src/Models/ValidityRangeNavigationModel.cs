/*
 * Navigation over periods whose current entry is an IStichtagZuordnung, with changes reported as
 * its typed Eigenschaft.
 */
using System;
using Vallalia;

namespace DrariRia.UI.Models
{
    public class ValidityRangeNavigationModel<T> : ValidityNavigationModelBase where T : BaseObject
    {
        public IStichtagZuordnung CurrentItem { get; set; }

        /// <summary>
        /// CurrentItem must be set, and its Eigenschaft must be a T, or the cast fails.
        /// </summary>
        public void NotifyCurrentItemChanged()
        {
            this.NotifyItemChanged((T)this.CurrentItem.Eigenschaft);
        }

        public Action<T> NotifyItemChanged { get; set; } = o => { };
    }
}
