/*
 * Backs a window that lists the Kostenstellen or Kostenträger of one client, either to maintain
 * them or to pick one in selection mode. Unlike the group window, the kind can change at runtime
 * through IsTraeger, which clears the search text and reloads. The toggle buttons for that switch
 * are shown only outside selection mode and only when the options allow both kinds. Initialize
 * builds the title on a worker task and chains the first search. Each search loads with validity
 * ignored and the options' Stichtag, then restores a selection on the dispatcher. Create, edit and
 * delete reload after success, and EditGroups opens the group dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Paging;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Paging;
using DrariRia.UI.Views.Starters;

namespace DrariRia.UI.ViewModels
{
    /// <summary>
    /// Datenkontext des Kostenstellen-Fensters
    /// </summary>
    internal sealed class KostenstellenViewModel : WindowViewModelBase
    {
        #region Fields

        private readonly long _mandantId;
        /// <summary>
        /// Not readonly because IsTraeger can switch the kind after construction.
        /// </summary>
        private bool _isTraeger;
        private bool _showToggleButtons;
        /// <summary>
        /// Optional options, possibly null; SelectedId, Stichtag and CanShowStellenAndTraeger are
        /// read from them.
        /// </summary>
        private readonly KostenstellenDialogOptions _parameters;
        private IPagingData _pagingData;
        /// <summary>
        /// Typed as SearchResult, so SelectedItemsCommand and the selection restore both work with
        /// that type.
        /// </summary>
        private SearchResult _selectedItem;

        private bool _allowMultiSelection;
        private string _searchText;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public KostenstellenViewModel(long mandantId, bool isTraeger, bool isSelectionMode, KostenstellenDialogOptions parameters = null,
            bool allowMultiSelection = true)
        {
            // Invalid ids are rejected before any state is set.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Die Id des Mandanten muss größer als 0 sein.", nameof(mandantId));
            }

            IsSelectionMode = isSelectionMode;
            _mandantId = mandantId;
            _parameters = parameters;
            _allowMultiSelection = allowMultiSelection;
            // Assigned to the field directly, so the IsTraeger setter, which would clear the
            // search text and start a reload, does not run during construction.
            _isTraeger = isTraeger;
            // Null options, or selection mode, give false; the buttons appear only when
            // CanShowStellenAndTraeger is explicitly true.
            ShowToggleButtons = IsSelectionMode == false && parameters?.CanShowStellenAndTraeger == true;
            // Called last because the list title built in Initialize depends on ShowToggleButtons
            // and IsTraeger.
            Initialize();
        }
        #endregion

        #region Public commands

        /// <summary>
        /// Kommando zum Hinzufügen einer Kostenstelle
        /// </summary>
        public System.Windows.Input.ICommand CreateItemCommand
        {
            // Has no CanExecute condition, so creating is always enabled.
            get { return new DelegateCommand((o) => CreateItem()); }
        }

        /// <summary>
        /// Kommando zum Öffnen der ausgewählten Kostenstelle
        /// </summary>
        public System.Windows.Input.ICommand EditItemCommand
        {
            get { return new DelegateCommand(o => EditItem(), o => SelectedItem != null); }
        }

        /// <summary>
        /// Kommando zum Löschen der ausgewählten Kostenstelle
        /// </summary>
        public System.Windows.Input.ICommand RemoveItemsCommand
        {
            // The id is taken when the command executes; without a selection it is 0, which
            // DeleteItem treats as nothing to do.
            get { return new DelegateCommand(o => DeleteItem(SelectedItem?.Id ?? 0, false), o => SelectedItem != null); }
        }

        /// <summary>
        /// Kommando zum Suchen von Kostenstellen
        /// </summary>
        public System.Windows.Input.ICommand SearchCommand
        {
            get { return new DelegateCommand((o) => SearchingAsync()); }
        }

        /// <summary>
        /// Kommando zur Anzeige der ausgewählten Items im Ui-View
        /// </summary>
        public System.Windows.Input.ICommand SelectedItemsCommand
        {
            // A null list from the view leaves SelectedItems null; Cast throws for rows that are
            // not SearchResult.
            get { return new DelegateCommand<IList>(o => SelectedItems = o?.Cast<SearchResult>().ToList()); }
        }

        /// <summary>
        /// Kommando zur Bestätigung der aktuellen Auswahl
        /// </summary>
        public System.Windows.Input.ICommand ApplySelectionCommand
        {
            get { return new DelegateCommand(o => ApplySelection(), (o) => SelectedItem != null); }
        }

        /// <summary>
        /// Kommando zum Editieren von Kostenstellen-Gruppen
        /// </summary>
        public System.Windows.Input.ICommand EditGroupsCommand
        {
            // Always enabled; it opens the group dialog for the current kind.
            get { return new DelegateCommand(o => EditGroups()); }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gibt den Wert an, ob Änderungen in den Kostenstellen vorgenommen wurden
        /// </summary>
        public bool HasChanges { get; private set; }

        /// <summary>
        /// Gibt den Wert an, ob der Modus zur Auswahl einer Kostenstelle verwendet wird
        /// </summary>
        public bool IsSelectionMode { get; }

        /// <summary>
        /// Ruft den Wert ab dem zu verwendenden Typs der Kostenstellen ab, der festlegt ob es sich um Kostenstellen oder Kostenträger handelt
        /// oder legt diesen fest.
        /// </summary>
        public bool IsTraeger
        {
            get { return _isTraeger; }
            set
            {
                // Only a real change triggers the reset and the reload.
                if (_isTraeger != value)
                {
                    _isTraeger = value;
                    OnPropertyChanged(nameof(IsTraeger));
                    // The search text of the previous kind is dropped, so the new kind is listed
                    // unfiltered.
                    SearchText = null;
                    // The reload is not awaited; SearchingAsync reads IsTraeger, so it lists the
                    // new kind.
                    SearchingAsync();
                }
            }
        }

        /// <summary>
        /// Gibt den Wert an, ob die Umschaltknöpfe der Kostenstelle/-träger angezeigt werden, oder legt diesen fest
        /// </summary>
        public bool ShowToggleButtons
        {
            get { return _showToggleButtons; }
            set
            {
                // The equality guard avoids redundant change notifications.
                if (_showToggleButtons != value)
                {
                    _showToggleButtons = value;
                    OnPropertyChanged(nameof(ShowToggleButtons));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert ab, der die Mehrfachauswahl aktiviert, oder legt diesen fest.
        /// </summary>
        public bool AllowMultiSelection
        {
            get
            {
                return _allowMultiSelection;
            }
            set
            {
                if (_allowMultiSelection != value)
                {
                    _allowMultiSelection = value;
                    OnPropertyChanged(nameof(AllowMultiSelection));
                }
            }
        }

        /// <summary>
        /// Ruft den zu suchenden Text ab, oder legt diesen fest.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
        }

        /// <summary>
        /// Aktuell ausgewählte Kostenstelle
        /// </summary>
        public SearchResult SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Compares by reference, so only a different instance raises the notification.
                if (ReferenceEquals(_selectedItem, value) == false)
                {
                    _selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }

        /// <summary>
        /// Ruft die Paging-Info ab oder legt diese fest
        /// </summary>
        public IPagingData PagingData
        {
            get
            {
                return _pagingData;
            }
            set
            {
                if (ReferenceEquals(_pagingData, value) == false)
                {
                    _pagingData = value;
                    OnPropertyChanged(nameof(PagingData));
                }
            }
        }

        /// <summary>
        /// Liste der ausgewählten Items in der Ui
        /// </summary>
        private IList<SearchResult> SelectedItems { get; set; }
        #endregion

        #region Implementations

        /// <summary>
        /// Legt die Datenquellenobjekte fest.
        /// </summary>
        private void Initialize()
        {
            // Created before the design-mode check so the bound view always has a paging source.
            PagingData = new PagingData();

            if (IsInDesignMode == true)
            {
                return;
            }

            // The title lookup runs off the UI thread; ContinueWith then searches with the
            // options' SelectedId whether the task succeeded or failed.
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    // Example: list mode with ShowToggleButtons true gives "Liste der
                    // Kostenstellen/-träger" whatever IsTraeger is; selection mode ignores
                    // ShowToggleButtons.
                    Title = (IsSelectionMode == true ? IsTraeger == true ? "Kostenträger auswählen" : "Kostenstellen auswählen" 
                        : ShowToggleButtons == true ? "Liste der Kostenstellen/-träger" : IsTraeger == true ? "Liste der Kostenträger" : "Liste der Kostenstellen");

                    using (var repo = ResolveRepository<IMandantRepository>())
                    {
                        // A missing client name is replaced by the bracketed placeholder.
                        Title += $": {repo.GetName(_mandantId) ?? "[Mandantenname]"}";
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KostenstellenViewModel.Initialize: " + ex.Formatted());
                    // If the title cannot be built, the window closes after the message is
                    // dismissed.
                    ShowMessageBox(ex, m => Close(null, true));
                }
                finally
                {
                    IsBusy = false;
                }
            }).ContinueWith(t => SearchingAsync(_parameters?.SelectedId));
        }

        /// <summary>
        /// Information aller Datensätze laden
        /// </summary>
        private Task SearchingAsync(long? id = null)
        {
            return Task.Run(() =>
            {
                try
                {
                    // IgnoreGueltigkeit is always true, and Stichtag is null when there are no
                    // options; both are passed to the loader.
                    var parameter = new KostenstelleSearchParameters()
                    {
                        IgnoreGueltigkeit = true,
                        Stichtag = _parameters?.Stichtag
                    };

                    // Order of preference: explicit id, then the current selection, then the
                    // options' SelectedId. For example, after IsTraeger switches with nothing
                    // selected, the options' SelectedId is tried again.
                    var selectedId = id ?? SelectedItem?.Id ?? _parameters?.SelectedId;

                    var loader = new KostenstellenPageItemsLoader(_mandantId, SearchText, parameter, IsTraeger);
                    // Reuses the shared PagingData and passes it a new loader with the current
                    // text and kind.
                    PagingData.SetItemsLoader(loader, true);

                    // Both Owner and its Dispatcher may be null; in that case no selection is
                    // restored.
                    Owner?.Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() =>
                    {
                        SelectedItem = PagingData.ItemsSource
                            .OfType<SearchResult>()
                            .FirstOrDefault(x => x.Id == selectedId);

                        // In selection mode, a single result row is selected automatically when no
                        // remembered id matched.
                        if (SelectedItem == null && IsSelectionMode && PagingData.ItemsCount == 1)
                        {
                            SelectedItem = PagingData.ItemsSource
                                .OfType<SearchResult>()
                                .FirstOrDefault();
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Trace.TraceError("SachkontenViewModel.SearchingAsync: " + ex.Formatted());
                    ShowMessageBox(ex);
                }
            });
        }

        /// <summary>
        /// Methode zum Hinzufügen einer Kostenstelle oder eines Kostenträgers
        /// </summary>
        private void CreateItem()
        {
            // The create dialog gets the current IsTraeger value, so it follows the toggle state
            // at the time of the click.
            var result = KostenstellenDialogStarter.ShowKostenstelleEditDialog(Owner, _mandantId, IsTraeger);
            if (result == true)
            {
                HasChanges = true;
                SearchingAsync();
            }
        }

        /// <summary>
        /// Methode zum Bearbeiten einer Kostenstelle oder eines Kostenträgers
        /// </summary>
        private void EditItem()
        {
            // Repeats the CanExecute guard for direct calls.
            if (SelectedItem == null)
            {
                return;
            }

            var result = KostenstellenDialogStarter.ShowKostenstelleEditDialog(Owner, _mandantId,  SelectedItem.Id);
            if (result == true)
            {
                HasChanges = true;
                SearchingAsync();
            }
        }

        /// <summary>
        /// Methode zum Löschen einer Kostenstelle oder eines Kostenträgers
        /// </summary>
        private void DeleteItem(long id, bool isConfirmed)
        {
            // An id of 0 comes from the command when nothing is selected and ends the call.
            if (id == 0)
            {
                return;
            }

            // The first call only asks; the Yes handler captures id and calls again with true, so
            // the same record is deleted even if the selection changes meanwhile.
            if (isConfirmed == false)
            {
                ShowMessageBox("Soll der ausgewählte Stammsatz unwiederbringlich gelöscht werden?", "Löschen des Stammsatzes",
                    MbIcons.Question, null, new MessageBoxButton(MbButtons.Yes, "Ja, wenn möglich Stammsatz löschen", b => DeleteItem(id, true),
                            "Der Stammsatz wird dabei unwiederbringlich gelöscht, sofern der Stammsatz bisher nicht verwendet worden ist.", false),
                        new MessageBoxButton(MbButtons.No, "Nein, um Gottes Willen!", null, "Das Löschen des Stammsatzes wird abgebrochen.", true));
                return;
            }

            // Deletion runs on a worker task with the busy flag set; the finally block clears it
            // on every path.
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;

                    using (var repo = ResolveRepository<IKostenstelleRepository>())
                    {
                        // On success a fixed text is shown and infoMsg is used only on failure,
                        // with an error icon.
                        if (repo.DeleteKostenstelle(id, out var infoMsg))
                        {
                            ShowMessageBox("Der Stammsatz wurde erfolgreich gelöscht", null, "Löschen des Stammsatzes");

                            HasChanges = true;
                            // The reload is not awaited; it runs in the background after the
                            // message.
                            SearchingAsync();
                        }
                        else
                        {
                            ShowMessageBox(infoMsg, "Löschen des Stammsatzes", MbIcons.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KostenstellenViewModel.DeleteItem: " + ex.Formatted());
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Zeigt einen Dialog zum Editieren von Kostenstellen-Gruppen an
        /// </summary>
        private void EditGroups()
        {
            // Uses the field, which IsTraeger keeps in sync; the dialog's return value is ignored,
            // so HasChanges and the list stay as they are.
            KostenstellenDialogStarter.ShowKostenstellenGruppenDialog(Owner, _mandantId, _isTraeger);
        }

        /// <summary>
        /// Bestätigt die aktuelle Auswahl der gewählten Kostenstelle
        /// </summary>
        public void ApplySelection()
        {
            // Without a current item the window stays open.
            if (SelectedItem == null)
            {
                return;
            }

            // Closes the window with a true result while SelectedItem holds the chosen record.
            Close(true);
        }
        #endregion
    }
}
