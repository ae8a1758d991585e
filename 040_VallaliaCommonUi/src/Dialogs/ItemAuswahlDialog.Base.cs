using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;

namespace Vallalia.Common.Ui.Dialogs
{
    /// <summary>
    /// Untyped selection dialog: a search field over a list of items. The typed layer
    /// <see cref="ItemAuswahlDialog{T}"/> supplies the items, the search, the validity check, the
    /// identity of two items and the columns. A double click, Enter or "Übernehmen" accepts the
    /// current item when it is valid; with <see cref="AllowNoneSelection"/> "Keine Auswahl" accepts
    /// no item.
    /// </summary>
    public abstract class ItemAuswahlDialog : WindowBaseExt
    {
        private readonly TextBox _searchTextBox;
        private readonly DataGrid _dataGrid;
        private readonly Button _newButton;
        private readonly Button _noneButton;
        private ListCollectionView _view;
        private object _selectedItem;
        private bool _loaded;

        protected ItemAuswahlDialog(string title, object selectedItem)
        {
            Title = title;
            IsDialog = true;
            Width = 600;
            Height = 500;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _selectedItem = selectedItem;

            _searchTextBox = new TextBox { Margin = new Thickness(8) };
            _searchTextBox.TextChanged += (_, _) => ApplySearch();
            _searchTextBox.PreviewKeyDown += SearchTextBoxOnPreviewKeyDown;

            _dataGrid = new DataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = true,
                SelectionMode = DataGridSelectionMode.Single,
                SelectionUnit = DataGridSelectionUnit.FullRow,
                CanUserAddRows = false,
                CanUserDeleteRows = false,
                HeadersVisibility = DataGridHeadersVisibility.Column,
                Margin = new Thickness(8, 0, 8, 0)
            };
            _dataGrid.MouseDoubleClick += (_, args) =>
            {
                if (args.OriginalSource is DependencyObject source && ItemsControl.ContainerFromElement(_dataGrid, source) is DataGridRow)
                {
                    Accept(_dataGrid.SelectedItem);
                }
            };
            _dataGrid.PreviewKeyDown += (_, args) =>
            {
                if (args.Key == Key.Enter)
                {
                    Accept(_dataGrid.SelectedItem);
                    args.Handled = true;
                }
            };

            var okButton = new Button { Content = "Übernehmen", MinWidth = 90, Margin = new Thickness(8, 0, 0, 0), IsDefault = false };
            okButton.Click += (_, _) => Accept(_dataGrid.SelectedItem);
            _noneButton = new Button { Content = "Keine Auswahl", MinWidth = 90, Margin = new Thickness(8, 0, 0, 0), Visibility = Visibility.Collapsed };
            _noneButton.Click += (_, _) => AcceptNone();
            _newButton = new Button { Content = "Neu", MinWidth = 90, Visibility = Visibility.Collapsed };
            var cancelButton = new Button { Content = "Abbrechen", MinWidth = 90, Margin = new Thickness(8, 0, 0, 0), IsCancel = true };

            var buttons = new DockPanel { Margin = new Thickness(8), LastChildFill = false };
            DockPanel.SetDock(_newButton, Dock.Left);
            buttons.Children.Add(_newButton);
            foreach (var button in new[] { cancelButton, _noneButton, okButton })
            {
                DockPanel.SetDock(button, Dock.Right);
                buttons.Children.Add(button);
            }

            var content = new DockPanel();
            DockPanel.SetDock(_searchTextBox, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            content.Children.Add(_searchTextBox);
            content.Children.Add(buttons);
            content.Children.Add(_dataGrid);

            BeginInit();
            Content = content;
            EndInit();

            Loaded += (_, _) =>
            {
                if (_dataGrid.Columns.Count == 0)
                {
                    BindingsAction(_dataGrid);
                    if (LastColumnFill && _dataGrid.Columns.Count > 0)
                    {
                        _dataGrid.Columns[_dataGrid.Columns.Count - 1].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    }
                }

                _noneButton.Visibility = AllowNoneSelection ? Visibility.Visible : Visibility.Collapsed;
                _newButton.Command = NewCommand;
                _newButton.Visibility = NewCommand == null ? Visibility.Collapsed : Visibility.Visible;
                LoadItems(false, _selectedItem);
                _loaded = true;
                _searchTextBox.Focus();
            };
        }

        /// <summary>
        /// The item chosen; before the dialog is closed, the item to preselect.
        /// </summary>
        public object SelectedItem
        {
            get => _selectedItem;
            set => _selectedItem = value;
        }

        /// <summary>
        /// Offers "Keine Auswahl", which closes the dialog with <see cref="SelectedItem"/> null.
        /// </summary>
        public bool AllowNoneSelection { get; set; }

        /// <summary>
        /// When set, a "Neu" button runs it.
        /// </summary>
        public ICommand NewCommand { get; set; }

        /// <summary>
        /// The last column takes the remaining width (default).
        /// </summary>
        public bool LastColumnFill { get; set; } = true;

        /// <summary>
        /// The text the list is filtered by.
        /// </summary>
        public string SearchText
        {
            get => _searchTextBox.Text;
            set => _searchTextBox.Text = value;
        }

        /// <summary>
        /// Shows the dialog modally over a window given by its handle.
        /// </summary>
        public bool? ShowDialog(IWin32Window owner)
        {
            if (owner != null && owner.Handle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = owner.Handle;
            }

            return ShowDialog();
        }

        protected abstract bool SearchPredicate(object obj, string searchString);

        protected abstract bool ValidPredicate(object obj);

        protected abstract List<object> GetItemsBase(bool purgeCache);

        protected abstract bool IsEqual(object item1, object item2);

        /// <summary>
        /// Adds the columns of the list.
        /// </summary>
        protected virtual void BindingsAction(DataGrid dataGrid)
        {
        }

        /// <summary>
        /// Loads the items again, bypassing caches, and selects the item equal to
        /// <paramref name="selectedItem"/>.
        /// </summary>
        protected void RefreshData(object selectedItem)
        {
            LoadItems(_loaded, selectedItem);
        }

        /// <summary>
        /// The items that match the search text: all of them while it is empty.
        /// </summary>
        internal static IEnumerable<object> Filter(IEnumerable<object> items, string searchText, Func<object, string, bool> searchPredicate)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return items;
            }

            var search = searchText.Trim();
            return items.Where(x => searchPredicate(x, search));
        }

        private void LoadItems(bool purgeCache, object selectedItem)
        {
            var items = GetItemsBase(purgeCache) ?? new List<object>();
            _view = new ListCollectionView(items);
            ApplySearch();
            _dataGrid.ItemsSource = _view;

            var match = selectedItem == null ? null : items.FirstOrDefault(x => IsEqual(x, selectedItem));
            if (match != null)
            {
                _dataGrid.SelectedItem = match;
                _dataGrid.ScrollIntoView(match);
            }
            else if (!_view.IsEmpty)
            {
                _dataGrid.SelectedIndex = 0;
            }
        }

        private void ApplySearch()
        {
            if (_view == null)
            {
                return;
            }

            var search = _searchTextBox.Text;
            var matches = new HashSet<object>(Filter(_view.SourceCollection.Cast<object>(), search, SearchPredicate));
            _view.Filter = string.IsNullOrWhiteSpace(search) ? null : matches.Contains;
            if (_dataGrid.SelectedItem == null && !_view.IsEmpty)
            {
                _dataGrid.SelectedIndex = 0;
            }
        }

        private void SearchTextBoxOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    if (_dataGrid.SelectedIndex < _dataGrid.Items.Count - 1)
                    {
                        _dataGrid.SelectedIndex++;
                        _dataGrid.ScrollIntoView(_dataGrid.SelectedItem);
                    }

                    e.Handled = true;
                    break;
                case Key.Up:
                    if (_dataGrid.SelectedIndex > 0)
                    {
                        _dataGrid.SelectedIndex--;
                        _dataGrid.ScrollIntoView(_dataGrid.SelectedItem);
                    }

                    e.Handled = true;
                    break;
                case Key.Enter:
                    Accept(_dataGrid.SelectedItem);
                    e.Handled = true;
                    break;
            }
        }

        private void Accept(object item)
        {
            if (item == null || !ValidPredicate(item))
            {
                return;
            }

            _selectedItem = item;
            DialogResult = true;
        }

        private void AcceptNone()
        {
            if (!AllowNoneSelection)
            {
                return;
            }

            _selectedItem = null;
            DialogResult = true;
        }
    }
}
