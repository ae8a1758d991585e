/*
 * Drives a list of banks that also serves as a picker when IsSelectionMode is set. InitializeAsync
 * or SearchCommand starts a search. The search builds a BankenPageItemsLoader from the current
 * SearchText on a worker thread and gives it to PagingData. It then restores the earlier selection
 * on the owner's UI thread. SelectedItem is the state that the search, both commands and the view
 * share, and ApplySelection closes the window only while it holds a bank.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Paging;
using Vallalia.Common.Ui.Utils;
using DrariRia.UI.Paging;
using DrariRia.UI.Views;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace DrariRia.UI.ViewModels
{
    internal sealed class BankenViewModel : WindowViewModelBase, ICoreUiViewModel
    {
        private IPagingData _pagingData;

        /// <summary>
        /// The title depends on the mode. PagingData is created here so that it is never null when
        /// the first search calls SetItemsLoader on it.
        /// </summary>
        public BankenViewModel(bool isSelectionMode)
        {
            IsSelectionMode = isSelectionMode;
            Title = IsSelectionMode ? "Bank auswählen" : "Liste der Banken";

            PagingData = new PagingData();
        }

        public bool IsSelectionMode { get; }

        #region commands

        public ICommand SearchCommand
        {
            // Starts SearchingAsync without awaiting it and passes no can-execute predicate.
            get { return new DelegateCommand(o => SearchingAsync(), null); }
        }

        public ICommand ApplySelectionCommand
        {
            get
            {
                // The predicate disables the command while nothing is selected, and ApplySelection
                // checks the same condition again.
                return new DelegateCommand(o => ApplySelection(),
                                            o => SelectedItem != null);
            }
        }

        #endregion

        #region props

        public IPagingData PagingData
        {
            get { return _pagingData; }
            set
            {
                if (_pagingData == value) return;
                _pagingData = value;
                OnPropertyChanged(nameof(PagingData));
            }
        }

        private BankSearchResult _selectedItem;

        public BankSearchResult SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem == value) return;
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        private string _searchText;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText == value) return;
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        #endregion

        public async Task InitializeAsync()
        {
            await SearchingAsync();
        }

        private Task SearchingAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // The Id is read before the loader is replaced, so the old selection can be
                    // found again among the new items.
                    var selectedId = SelectedItem?.Id;

                    // A fresh, empty parameter object is used on every search; only SearchText
                    // narrows the result.
                    var param = new BankSearchParameters();
                    PagingData.SetItemsLoader(new BankenPageItemsLoader(SearchText, param), true);

                    // Selection is set on the owner's dispatcher at ApplicationIdle priority,
                    // after pending UI work. If Owner is null, no selection is restored.
                    Owner?.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                        {
                            SelectedItem = PagingData.ItemsSource.OfType<BankSearchResult>().FirstOrDefault(x => x.Id == selectedId);
                            // Example: in selection mode the old bank is absent and the search
                            // returns exactly one bank, so that bank is selected automatically.
                            if (SelectedItem == null && IsSelectionMode && PagingData.ItemsCount == 1)
                            {
                                SelectedItem = PagingData.ItemsSource.OfType<BankSearchResult>().FirstOrDefault();
                            }
                        }));
                }
                catch (Exception ex)
                {
                    // Only exceptions thrown while the loader is built reach this handler. The
                    // dispatched action runs later, outside this try.
                    Trace.TraceError("BankenViewModel.SearchingAsync: " + ex.Formatted());
                    ShowMessageBox(ex, false);
                }
            });
        }

        public void ApplySelection()
        {
            if (SelectedItem == null) return;
            Close(true, false);
        }
    }
}
