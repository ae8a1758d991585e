using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;

namespace DrariRia.UI.Controls
{
    /// <summary>
    /// Basis der Listen-Bearbeitungssteuerelemente: eine Liste von Einträgen, von denen der gewählte im
    /// eingebetteten Bearbeitungssteuerelement (<see cref="EditControl"/>) bearbeitet wird.
    /// </summary>
    public abstract class EditListControlBase<T> : UserControl where T : class
    {
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            nameof(Items), typeof(IList<T>), typeof(EditListControlBase<T>), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(T), typeof(EditListControlBase<T>), new PropertyMetadata(null, SelectedItemChanged));

        protected EditListControlBase()
        {
            AddCommand = new DelegateCommand(o => AddItem());
            RemoveCommand = new DelegateCommand(o => RemoveItem(), o => SelectedItem != null);
            ApplyChangesCommand = new DelegateCommand(o => ApplyChanges());
        }

        /// <summary>
        /// Das eingebettete Steuerelement, das den gewählten Eintrag bearbeitet.
        /// </summary>
        public abstract EditUserControlBase<T> EditControl { get; }

        protected abstract string RemovingTitle { get; }

        protected abstract string RemovingQuestion { get; }

        protected abstract T CreateItem();

        public IList<T> Items
        {
            get => (IList<T>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public T SelectedItem
        {
            get => (T)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }

        /// <summary>
        /// Übernimmt die Änderungen des gewählten Eintrags aus dem Bearbeitungssteuerelement.
        /// </summary>
        public ICommand ApplyChangesCommand { get; }

        public bool ApplyChanges()
        {
            return EditControl?.ApplyChanges() ?? true;
        }

        private void AddItem()
        {
            if (Items == null)
                return;
            var item = CreateItem();
            Items.Add(item);
            SelectedItem = item;
        }

        private void RemoveItem()
        {
            var item = SelectedItem;
            if (item == null || Items == null)
                return;
            this.ShowMessageBox(RemovingQuestion, result =>
            {
                if (result != MbButtons.Yes)
                    return;
                Items.Remove(item);
                SelectedItem = null;
            }, RemovingTitle, MbButtons.YesNo, MbButtons.No, MbIcons.Question);
        }

        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (EditListControlBase<T>)d;
            if (control.EditControl != null)
                control.EditControl.EditItem = (T)e.NewValue;
        }
    }
}
