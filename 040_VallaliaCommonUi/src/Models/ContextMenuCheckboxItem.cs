/*
 * Checkbox variant of a context menu item whose checked state lives outside the item: `IsChecked`
 * reads it through the getter delegate and writes it through the setter delegate. A change
 * notification is raised only when the requested value differs from what the getter currently
 * reports.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Common.Ui.Models
{
    public sealed class ContextMenuCheckboxItem : ContextMenuItem
    {
        private readonly Func<bool> _getValue;
        private readonly Action<bool> _setValue;

        /// <summary>
        /// No action is passed to the base, so running the command invokes nothing and only
        /// re-queries `CanExecute`; the icon is always null.
        /// </summary>
        public ContextMenuCheckboxItem(object contextedItem, string title, Func<bool> getValue, Action<bool> setValue, INotifyPropertyChanged notifiingObject = null, Func<INotifyPropertyChanged, bool> predicate = null)
            : base(contextedItem, title, null, null, notifiingObject, predicate)
        {
            _getValue = getValue;
            _setValue = setValue;
        }


        public ContextMenuCheckboxItem(object contextedItem, string title, Action<object> action, Func<bool> getValue, Action<bool> setValue, INotifyPropertyChanged notifiingObject = null, Func<INotifyPropertyChanged, bool> predicate = null)
            : base(contextedItem, title, null, action, notifiingObject, predicate)
        {
            _getValue = getValue;
            _setValue = setValue;
        }

        public override bool IsCheckable => true;

        public override bool IsChecked
        {
            // With no getter supplied, the item always reads as unchecked.
            get =>  _getValue?.Invoke() ?? false;
            set
            {
                // Compares against the live external value rather than a cached field; e.g. if the
                // getter returns true, setting true returns here without calling the setter or
                // raising `PropertyChanged`.
                if (value == (_getValue?.Invoke() ?? false)) return;
                _setValue?.Invoke(value);
                OnPropertyChanged(nameof(IsChecked));
            }
        }
    }
}
