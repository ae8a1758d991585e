/*
 * Lets the user tick a subset of named items and returns the ticked ones. The constructor wraps
 * each INamedItem in a ChoosableItem, preselects the items passed in selectedItems and subscribes
 * to each wrapper's PropertyChanged. After any tick changes, ItemPropertyChanged recomputes
 * HasSelection and the three-state AlleChecked. Setting AlleChecked to true or false pushes that
 * value into every item, whose change events recompute the state again. Ok fills Result and
 * closes. Cancel closes with DialogResult false and leaves Result null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    internal sealed partial class ChooseModelsDialog
    {
        /// <summary>
        /// When AlleChecked becomes true or false, every item is set to that value. A null value
        /// means a mixed selection and leaves the items untouched. Example: with three unticked
        /// items, setting true ticks the first; the recompute sets AlleChecked to null, and that
        /// nested callback returns early. The loop keeps its captured value and ticks the other
        /// two, after which AlleChecked ends up true.
        /// </summary>
        public static readonly DependencyProperty AlleCheckedProperty = DependencyProperty.Register("AlleChecked", typeof(bool?), typeof(ChooseModelsDialog),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (o, args) =>
            {
                var dialog = o as ChooseModelsDialog;
                if ((dialog == null) || (!dialog.AlleChecked.HasValue)) return;
                var value = dialog.AlleChecked.Value;
                foreach (var i in dialog.Items)
                {
                    i.IsSelected = value;
                }
            }));

        /// <summary>
        /// This is true while at least one item is ticked, and it gates the Return shortcut in
        /// OnPreviewKeyUp.
        /// </summary>
        public static readonly DependencyProperty HasSelectionProperty = DependencyProperty.Register("HasSelection", typeof(bool), typeof(ChooseModelsDialog), new PropertyMetadata(false));
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<ChoosableItem>), typeof(ChooseModelsDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty DescriptionTitleProperty = DependencyProperty.Register("DescriptionTitle", typeof(string), typeof(ChooseModelsDialog), new PropertyMetadata(null));

        internal ChooseModelsDialog(Window owner, string title, string descriptionTitle, IEnumerable<INamedItem> namedItems, params INamedItem[] selectedItems)
        {
            InitializeComponent();
            Owner = owner;
            // Items must be assigned before the preselection loop and the initial
            // ItemPropertyChanged call, because both read it.
            Items = new ObservableCollection<ChoosableItem>(namedItems.Select(i => new ChoosableItem(i)));
            Title = title;
            DescriptionTitle = descriptionTitle;
            foreach (var choosableItem in Items)
            {
                // Preselection uses interface ==, which is reference identity, so only the same
                // instances as in namedItems are ticked. A null selectedItems array leaves every
                // item unticked.
                choosableItem.IsSelected = (selectedItems != null) && selectedItems.Any(ii => (ii == choosableItem.Item));
                choosableItem.PropertyChanged += ItemPropertyChanged;
            }
            // The handler ignores its arguments, so it is called once with nulls to derive
            // HasSelection and AlleChecked from the preselection.
            ItemPropertyChanged(null, null);
        }

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HasSelection = Items.Any(i => i.IsSelected);
            // All ticked maps to true, some ticked to null, none to false. With an empty list All
            // returns true, so AlleChecked is true while HasSelection is false.
            AlleChecked = Items.All(i => i.IsSelected) ? true : Items.Any(i => i.IsSelected) ? null : (bool?)false;
        }

        public IList<INamedItem> Result { get; private set; }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // When AlleChecked is true every item is taken, otherwise only the ticked ones. Both
            // keep the original order of namedItems.
            Result = (AlleChecked == true ? Items : Items.Where(i => i.IsSelected)).Select(i => i.Item).ToList();
            Close();
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Return confirms only when something is ticked; the key still reaches the base
            // handler either way.
            if (HasSelection)
            {
                if ((e.Key == Key.Return) || (e.Key == Key.Return))
                {
                    Ok_Click(null, null);
                }
            }
            base.OnPreviewKeyUp(e);
        }

        public bool? AlleChecked
        {
            get { return (bool?)GetValue(AlleCheckedProperty); }
            set { SetValue(AlleCheckedProperty, value); }
        }

        public bool HasSelection
        {
            get { return (bool)GetValue(HasSelectionProperty); }
            set { SetValue(HasSelectionProperty, value); }
        }

        public ObservableCollection<ChoosableItem> Items
        {
            get { return (ObservableCollection<ChoosableItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public string DescriptionTitle
        {
            get { return (string)GetValue(DescriptionTitleProperty); }
            set { SetValue(DescriptionTitleProperty, value); }
        }

        /// <summary>
        /// Wraps one INamedItem with a tick state that the dialog observes through PropertyChanged.
        /// </summary>
        internal sealed class ChoosableItem : INotifyPropertyChanged
        {
            private bool _isSelected;

            public ChoosableItem(INamedItem item)
            {
                Item = item;
            }

            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    // Assigning the current value raises no event, so repeated assignments from
                    // the AlleChecked loop do not trigger a recompute.
                    if (value == _isSelected) return;
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }

            public INamedItem Item { get; private set; }

            #region propertychanged

            public event PropertyChangedEventHandler PropertyChanged;

            [NotifyPropertyChangedInvocator]
            private void OnPropertyChanged(string propertyName)
            {
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }
    }
}
