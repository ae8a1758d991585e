/*
 * Manages a paged, searchable list of Kostenstellen or Kostenträger for one Mandant, shown either
 * as a plain list or as a selection dialog. The constructor stores the mode flags and options,
 * then calls Initialize, which builds the title in the background and chains the first search.
 * Each search puts a new items loader into PagingData, then restores the selection by id on the UI
 * dispatcher. Create, edit and delete open dialogs or call the repository, set HasChanges on
 * success and run a new search, so the shared SelectedItem, SearchText and _isTraeger values
 * decide what the next search loads and reselects.
 */
namespace DrariRia.UI.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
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
    using Views.Starters;
    sealed class KostenstellenViewModel : WindowViewModelBase
    {
        #region localVariables

        /// <summary>
        /// Id of the Mandant whose entries are listed; the constructor rejects zero and negative
        /// values, so every loader and dialog gets a positive id.
        /// </summary>
        private readonly long _mandantId;
        /// <summary>
        /// Chooses Kostenträger over Kostenstellen; unlike the other settings it can change after
        /// construction through IsTraeger, which restarts the search.
        /// </summary>
        private bool _isTraeger;
        private bool _showToggleButtons;
        /// <summary>
        /// Optional dialog options; may be null, so every read goes through a null-conditional and
        /// falls back to no preselected id, no Stichtag and no toggle buttons.
        /// </summary>
        private readonly KostenstellenDialogOptions _parameters;
        private IPagingData _pagingData;
        private KostenstelleSearchResult _selectedItem;
        private bool _allowMultiSelection;
        private string _searchText;

        #endregion

        #region -- C'Tor(s) -----------------------------------------------

        public KostenstellenViewModel(long mandantId,
                                      bool isTraeger,
                                      bool isSelectionMode,
                                      KostenstellenDialogOptions parameters = null,
                                      bool allowMultiSelection = true)
        {
            // Rejects an id of 0 or below before any state is set, so no background work starts
            // for an invalid Mandant.
            if (mandantId <= 0) throw new ArgumentException("Die Id des Mandanten muss größer als 0 sein.", nameof(mandantId));

            IsSelectionMode = isSelectionMode;
            _mandantId = mandantId;
            _parameters = parameters;
            _allowMultiSelection = allowMultiSelection;
            _isTraeger = isTraeger;
            // Toggle buttons appear only in list mode and only when options exist and allow both
            // kinds; a selection dialog, or a list opened without options, gets false.
            ShowToggleButtons = !IsSelectionMode && (parameters?.CanShowStellenAndTraeger ?? false);

            // Initialize reads IsSelectionMode, ShowToggleButtons and _parameters, so it has to
            // run after all of them are assigned.
            Initialize();
        }

        #endregion

        #region privateMethods

        private void Initialize()
        {
            // PagingData is created before the design-mode check so bindings have an object even
            // in the designer, where no data is loaded.
            PagingData = new PagingData();

            if (IsInDesignMode) return;

            // The title lookup runs off the UI thread with IsBusy raised until finally. The
            // continuation then starts the first search with the preselected id from the options;
            // since exceptions are caught inside, it runs after a failed lookup as well.
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    // Selection mode takes precedence over the toggle flag: with IsSelectionMode
                    // false, ShowToggleButtons false and _isTraeger true the title is "Liste der
                    // Kostenträger".
                    Title = IsSelectionMode
                                    ? _isTraeger
                                          ? "Kostenträger auswählen"
                                          : "Kostenstellen auswählen"
                                    : ShowToggleButtons
                                        ? "Liste der Kostenstellen/-träger"
                                        : _isTraeger
                                            ? "Liste der Kostenträger"
                                            : "Liste der Kostenstellen";

                    // The Mandant name follows a colon; when GetName returns null the literal
                    // placeholder is used, e.g. "Kostenstellen auswählen: [Mandantenname]".
                    using (var repo = ResolveRepository<IMandantRepository>())
                    {
                        Title = Title
                                + ": "
                                + (repo.GetName(_mandantId, true) ?? "[Mandantenname]");
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"{nameof(KostenstellenViewModel)}.{nameof(Initialize)}: {ex.Formatted()}");
                    // On failure the message box's callback closes the window.
                    ShowMessageBox(ex, b => Close(null, true), false);
                }
                finally
                {
                    IsBusy = false;
                }
            }).ContinueWith(t => SearchingAsync(_parameters?.SelectedId));
        }

        /// <summary>
        /// Reloads the list from the current SearchText and mode; it returns the background task,
        /// but the callers shown do not await it.
        /// </summary>
        private Task SearchingAsync(long? id = null)
        {
            return Task.Run(() =>
                            {
                                try
                                {
                                    // The id to reselect comes from the argument, else the current
                                    // selection, else the options; a refresh without an argument
                                    // therefore keeps the current item when it is still in the
                                    // result.
                                    var selectedId = id ?? SelectedItem?.Id ?? _parameters?.SelectedId;

                                    // Dies sorgt dafür, dass bei der Selection Suche alle gültigen Einträge angezeigt werden
                                    var args = new KostenstelleSearchParameters
                                               {
                                                   IgnoreGueltigkeit = !IsSelectionMode,
                                                   Stichtag = _parameters?.Stichtag
                                               };

                                    // The loader takes SearchText and _isTraeger as they are now,
                                    // so later changes apply only on the next search.
                                    var pageItemsLoader = new KostenstellenPageItemsLoader(_mandantId, SearchText, args, _isTraeger);
                                    PagingData.SetItemsLoader(pageItemsLoader);

                                    // Wir müssen an dieser Stelle mit BeginInvoke und der Prio ApplicationIdle arbeiten,
                                    // um sicherzustellen dass der Setter des Paging - ItemSource die neuen Daten bereits
                                    // zugewiesen hat, wenn der SelectedItem - Setter abgearbeitet wird.
                                    Owner?.Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                                                                   new Action(() =>
                                                                              {
                                                                                  // If Owner or its dispatcher is null this step is
                                                                                  // skipped and the selection stays as it was. If
                                                                                  // selectedId is null or no loaded item matches,
                                                                                  // SelectedItem becomes null.
                                                                                  SelectedItem = PagingData.ItemsSource.OfType<KostenstelleSearchResult>().FirstOrDefault(x => x.Id == selectedId);

                                                                                  // In selection mode a result of exactly one item is
                                                                                  // selected automatically; with two or more items
                                                                                  // nothing is chosen.
                                                                                  if (SelectedItem == null && IsSelectionMode && PagingData.ItemsCount == 1)
                                                                                        SelectedItem = PagingData.ItemsSource.OfType<KostenstelleSearchResult>().FirstOrDefault();
                                                                              }));
                                }
                                catch (Exception ex)
                                {
                                    Trace.TraceError($"{nameof(KostenstellenViewModel)}.{nameof(SearchingAsync)}: {ex.Formatted()}");
                                    ShowMessageBox(ex, false);
                                }
                            });
        }

        /// <summary>
        /// Only a dialog result of true counts; false or null leaves HasChanges alone and skips the
        /// reload.
        /// </summary>
        private void CreateItem()
        {
            // The new-entry dialog gets the _isTraeger flag, while EditItem passes the selected id
            // instead.
            if (KostenstellenDialogStarter.ShowKostenstelleEditDialog(Owner, _mandantId, _isTraeger) == true)
            {
                HasChanges = true;
                SearchingAsync();
            }
        }

        private void EditItem()
        {
            // Guard for direct calls; the command is already disabled while nothing is selected.
            if (SelectedItem == null) 
                return;

            if (KostenstellenDialogStarter.ShowKostenstelleEditDialog(Owner, _mandantId, SelectedItem.Id) == true)
            {
                HasChanges = true;
                SearchingAsync();
            }
        }

        /// <summary>
        /// Deletion takes two calls: the first, with isConfirmed false, only asks the user, and the
        /// Confirm button calls back with true; Cancel has no action, so nothing more happens.
        /// </summary>
        private void DeleteItem(long id, bool isConfirmed)
        {
            // An id of 0 is what RemoveItemsCommand passes when nothing is selected, and it ends
            // the call without a question.
            if (id == 0) 
                return;

            if (!isConfirmed)
            {
                ShowMessageBox("Soll der ausgewählte Stammsatz unwiederbringlich gelöscht werden?",
                               "Löschen des Stammsatzes", 
                               MbIcons.Question,
                               null,
                               new MessageBoxButton(MbButtons.Confirm,
                                                    "Ja, wenn möglich Stammsatz löschen",
                                                    b => DeleteItem(id, true),
                                                    "Der Stammsatz wird dabei unwiederbringlich gelöscht, sofern der Stammsatz bisher nicht verwendet worden ist.",
                                                    false),
                               new MessageBoxButton(MbButtons.Cancel,
                                                    "Nein, um Gottes Willen!", 
                                                    null,
                                                    "Das Löschen des Stammsatzes wird abgebrochen.", 
                                                    true));

                return;
            }

            Task.Run(() =>
                     {
                         try
                         {
                             IsBusy = true;

                             using (var repo = ResolveRepository<IKostenstelleRepository>())
                             {
                                 // The repository reports a refusal through its return value and
                                 // errMsg instead of an exception; a warning then shows errMsg and
                                 // the list is not reloaded.
                                 if (repo.DeleteKostenstelle(id, out var errMsg))
                                 {
                                     ShowMessageBox("Der Stammsatz wurde erfolgreich gelöscht", null, "Löschen des Stammsatzes");

                                     HasChanges = true;
                                     // The reload runs without an id, so it looks for the deleted
                                     // item's id, finds no match and clears the selection, unless
                                     // selection mode picks a single remaining item.
                                     SearchingAsync();
                                 }
                                 else
                                    ShowMessageBox(errMsg, "Löschen des Stammsatzes", MbIcons.Warning);
                             }
                         }
                         catch (Exception ex)
                         {
                             Trace.TraceError($"{nameof(KostenstellenViewModel)}.{nameof(DeleteItem)}: {ex.Formatted()}");
                             ShowMessageBox(ex, false);
                         }
                         finally
                         {
                             IsBusy = false;
                         }
                     });
        }

        private void EditGroups()
        {
            // The group dialog opens for the same Mandant and kind; its result is not checked, so
            // HasChanges stays as it is and the list is not reloaded.
            KostenstellenDialogStarter.ShowKostenstellenGruppenDialog(Owner, _mandantId, _isTraeger, true);
        }
        #endregion

        #region publicMethods

        /// <summary>
        /// Closes the window with a true result only when an item is selected; otherwise the call
        /// does nothing.
        /// </summary>
        public void ApplySelection()
        {
            if (SelectedItem == null) 
                return;

            Close(true);
        }

        #endregion

        #region Eigenschaften/Properties

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand; the canExecute lambdas
        /// read SelectedItem, so Edit, Remove and Apply are available only while an item is
        /// selected.
        /// </summary>
        public ICommand CreateItemCommand => new DelegateCommand(_ => CreateItem());
        public ICommand EditItemCommand => new DelegateCommand(_ => EditItem(), _ => SelectedItem != null);

        public ICommand RemoveItemsCommand => new DelegateCommand(_ => DeleteItem(SelectedItem?.Id ?? 0, false),
                                                                  _ => SelectedItem != null);

        public ICommand SearchCommand => new DelegateCommand(_ => SearchingAsync());

        /// <summary>
        /// Stores the list control's selected items cast to KostenstelleSearchResult; a null list
        /// sets SelectedItems to null.
        /// </summary>
        public ICommand SelectedItemsCommand => new DelegateCommand<IList>(o => SelectedItems = o?.Cast<KostenstelleSearchResult>().ToList());
        public ICommand ApplySelectionCommand => new DelegateCommand(_ => ApplySelection(), _ => SelectedItem != null);
        public ICommand EditGroupsCommand => new DelegateCommand(_ => EditGroups());
        /// <summary>
        /// Set only after a successful create, edit or delete, and never reset to false.
        /// </summary>
        public bool HasChanges { get; private set; }
        public bool IsSelectionMode { get; }
        public bool IsTraeger
        {
            get => _isTraeger;

            set
            {
                if (_isTraeger != value)
                {
                    _isTraeger = value;
                    OnPropertyChanged(nameof(IsTraeger));
                    // SearchText is cleared before the reload because the new loader reads it, so
                    // switching kinds starts with an unfiltered list.
                    SearchText = null;
                    SearchingAsync();
                }
            }
        }

        public bool ShowToggleButtons
        {
            get => _showToggleButtons;

            set
            {
                if (_showToggleButtons != value)
                {
                    _showToggleButtons = value;
                    OnPropertyChanged(nameof(ShowToggleButtons));
                }
            }
        }

        public bool AllowMultiSelection
        {
            get => _allowMultiSelection;
            
            set
            {
                if (_allowMultiSelection != value)
                {
                   _allowMultiSelection = value; 
                   OnPropertyChanged(nameof(AllowMultiSelection));
                }
            }
        }

        public string SearchText
        {
            get => _searchText;

            set
            {
                // Changing the text only raises a notification; a new search runs through
                // SearchCommand or a change of IsTraeger.
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
        }

        public KostenstelleSearchResult SelectedItem
        {
            get => _selectedItem;

            set
            {
                // Equals on the search result decides whether a notification is raised, so
                // assigning an equal item again stays silent.
                if (!Equals(_selectedItem, value))
                {
                    _selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }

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

        private IList<KostenstelleSearchResult> SelectedItems { get; set; }

        #endregion
    }
}
