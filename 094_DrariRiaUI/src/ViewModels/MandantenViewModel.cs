/*
 * Manages a paged, searchable list of Mandanten, shown either as a plain list or as a selection
 * dialog. Both constructors set the mode flags and call Initialize, which sets the title in the
 * background, may prefill SearchText with a preselected Mandant's name, then chains the first
 * search. Each search puts a new items loader into PagingData and, once the UI is idle, selects
 * the item whose id matches. ApplySelection closes the window with a true result when an item is
 * selected.
 */
namespace DrariRia.UI.ViewModels
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Common.OsTools.Diagnostics;
    using Common.Ui.Controls;
    using Common.Ui.Paging;
    using Common.Ui.Utils;
    using Data.Stammdaten.Repositories;
    using Models;
    using Paging;
    using Rechnungswesen;

    sealed class MandantenViewModel : WindowViewModelBase
    {
        #region localVariables

        private IPagingData _pagingData;
        private MandantSearchResult _selectedItem;
        private string _searchText;
        /// <summary>
        /// Optional options; only SelectedId is read, and null means no preselection and no
        /// prefilled search text.
        /// </summary>
        private readonly MandantDialogOptions _parameters;

        #endregion

        #region -- C'Tor(s) -----------------------------------------------

        public MandantenViewModel(bool isSelectionMode, bool allowMultiSelection = false)
        {
            IsSelectionMode = isSelectionMode;
            AllowMultiSelection = allowMultiSelection;

            Initialize();
        }

        /// <summary>
        /// The options are assigned before Initialize starts the background task.
        /// </summary>
        public MandantenViewModel(bool isSelectionMode, MandantDialogOptions parameters, bool allowMultiSelection = false)
        {
            IsSelectionMode = isSelectionMode;
            AllowMultiSelection = allowMultiSelection;
            _parameters = parameters;

            Initialize();
        }
        #endregion

        #region Eigenschaften/Properties
        public bool IsSelectionMode { get; }
        public bool AllowMultiSelection { get; }

        #endregion

        #region privateMethods
        private void Initialize()
        {
            // PagingData exists even in design mode so bindings resolve, but no data is loaded
            // there.
            PagingData = new PagingData();

            if (IsInDesignMode) return;

            // Title and name lookup run on a worker thread with IsBusy raised until finally. The
            // continuation then searches with the preselected id, even after a failure was caught.
            Task.Run(() =>
                     {
                         try
                         {
                             IsBusy = true;
                             Title = IsSelectionMode ? "Mandant auswählen" : "Liste der Mandanten";
                             
                             using (var repo = ResolveRepository<IMandantRepository>())
                             {
                                 // With a preselected id the Mandant's name is appended to
                                 // SearchText, so the first search is filtered to it; since
                                 // SearchText starts as null, null plus the name gives just the
                                 // name, and a null name appends an empty string.
                                 if (_parameters?.SelectedId != null)
                                 {
                                     SearchText += repo.GetName(_parameters.SelectedId.Value, false) ?? "";
                                 }

                             }
                         }
                         catch (Exception ex)
                         {
                             Trace.TraceError($"{nameof(MandantenViewModel)}.{nameof(Initialize)}: {ex.Formatted()}");
                             // A failure shows the exception, and the message box's callback
                             // closes the window.
                             ShowMessageBox(ex, b => Close(null, true), false);
                         }
                         finally
                         {
                             IsBusy = false;
                         }
                     }).ContinueWith(t => SearchingAsync(_parameters?.SelectedId));
        }

        private Task SearchingAsync(long? id = null)
        {
            return Task.Run(() =>
                            {
                                try
                                {
                                    // The id to reselect falls back from the argument to the
                                    // current selection to the options, so a plain refresh keeps
                                    // the current item when it is still loaded.
                                    var selectedId = id ?? SelectedItem?.Id ?? _parameters?.SelectedId;

                                    // Default parameters, so only SearchText narrows the Mandanten
                                    // loaded.
                                    var args = new MandantSearchParameters();
                                                
                                    var pageItemsLoader = new MandantenPageItemsLoader(SearchText, args);
                                    PagingData.SetItemsLoader(pageItemsLoader);

                                    /* Wir müssen an dieser Stelle mit BeginInvoke und der Prio ApplicationIdle arbeiten,
                                       um sicherzustellen dass der Setter des Paging - ItemSource die neuen Daten bereits
                                       zugewiesen hat, wenn der SelectedItem - Setter abgearbeitet wird.
                                    */
                                    Owner?.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                                                                  new Action(() =>
                                                                             {
                                                                                 // Runs only when Owner is set; a null or unmatched
                                                                                 // id leaves SelectedItem null.
                                                                                 SelectedItem = PagingData.ItemsSource.OfType<MandantSearchResult>().FirstOrDefault(x => x.Id == selectedId);

                                                                                 // In selection mode a single-item result is selected
                                                                                 // automatically; with more items the user has to
                                                                                 // pick one.
                                                                                 if (SelectedItem == null && IsSelectionMode && PagingData.ItemsCount == 1)
                                                                                     SelectedItem = PagingData.ItemsSource.OfType<MandantSearchResult>().FirstOrDefault();
                                                                             }));
                                }
                                catch (Exception ex)
                                {
                                    Trace.TraceError($"{nameof(MandantenViewModel)}.{nameof(SearchingAsync)}: {ex.Formatted()}");
                                    ShowMessageBox(ex, false);
                                }
                            });
        }

        #endregion

        #region publicMethods

        /// <summary>
        /// Closes with a true result only when an item is selected; otherwise nothing happens.
        /// </summary>
        public void ApplySelection()
        {
            if (SelectedItem == null) 
                return;

            Close(true);
        }

        #endregion

        public IPagingData PagingData
        {
            get => _pagingData;

            set
            {
                if (!Equals(_pagingData, value))
                {
                    _pagingData = value;
                    OnPropertyChanged(nameof(PagingData));
                }
            }
        }

        public MandantSearchResult SelectedItem
        {
            get => _selectedItem;

            set
            {
                if (!Equals(_selectedItem, value))
                {
                    _selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }


        public string SearchText
        {
            get => _searchText;

            set
            {
                // Setting the text only notifies bindings; the list reloads when SearchCommand
                // runs.
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
        }

        /// <summary>
        /// Each read returns a new command; Apply is enabled only while SelectedItem is not null.
        /// </summary>
        public ICommand SearchCommand => new DelegateCommand(_ => SearchingAsync());
        public ICommand ApplySelectionCommand => new DelegateCommand(_ => ApplySelection(), _ => SelectedItem != null);
    }
}
