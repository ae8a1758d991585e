/*
 * Backs a window that lists the Kostenstellen or Kostenträger groups of one client, either to
 * maintain them or to pick one in selection mode. The constructor checks the client id, stores its
 * arguments and calls Initialize. Initialize builds the window title on a worker task and then
 * chains a first search that preselects the id from the dialog options. Each search swaps the
 * loader of the shared PagingData and then restores a selection by id on the owner's dispatcher.
 * Create, edit and delete set HasChanges and rerun the search after success, while ApplySelection
 * closes the window with a positive result.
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
using DrariRia.UI.Models;
using DrariRia.UI.Paging;
using DrariRia.UI.Views.Starters;

namespace DrariRia.UI.ViewModels
{
    /// <summary>
    /// Datenkontext des Kostenstellen-Gruppen-Fensters
    /// </summary>
    internal sealed class KostenstellenGruppenViewModel : WindowViewModelBase
    {
        #region Fields

        /// <summary>
        /// Client id that scopes the title lookup, the search loader and the edit dialogs; the
        /// constructor rejects zero or negative values, so it is always positive.
        /// </summary>
        private readonly long _mandantId;
        /// <summary>
        /// Chooses the Kostenträger or Kostenstellen variant for titles, messages, the loader and
        /// the create dialog, and stays fixed for the lifetime of the instance.
        /// </summary>
        private readonly bool _isTraeger;
        /// <summary>
        /// Optional dialog options, possibly null; only SelectedId is read here, as the id to
        /// preselect after the first search.
        /// </summary>
        private readonly DialogOptionsBase _parameters;

        /// <summary>
        /// Paging source bound to the list; it is created once in Initialize, and each search
        /// replaces only its loader, not the object.
        /// </summary>
        private IPagingData _pagingData;
        private ISearchResult _selectedItem;

        private bool _allowMultiSelection;
        private string _searchText;

        #endregion

        #region Constructors

        /// <inheritdoc />
        private KostenstellenGruppenViewModel()
        {
        }

        /// <inheritdoc />
        public KostenstellenGruppenViewModel(long mandantId, bool isTraeger, bool isSelectionMode, DialogOptionsBase parameters = null,
            bool allowMultiSelection = true)
        {
            // Invalid ids are rejected before any field is set, so no half-initialized instance is
            // ever returned.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Die Id des Mandanten muss größer als 0 sein.", nameof(mandantId));
            }

            IsSelectionMode = isSelectionMode;
            _mandantId = mandantId;
            _isTraeger = isTraeger;
            _parameters = parameters;
            _allowMultiSelection = allowMultiSelection;
            // Must run after the field assignments, because the worker task in Initialize reads
            // IsSelectionMode, _isTraeger and _parameters.
            Initialize();
        }
        #endregion

        #region Public commands

        /// <summary>
        /// Kommando zum Hinzufügen einer Kostenstellen-Gruppe
        /// </summary>
        public System.Windows.Input.ICommand CreateCommand
        {
            get
            {
                // Each read of the property creates a new command; CanExecute depends only on the
                // client id, which the constructor already forces to be positive.
                return new DelegateCommand(o => CreateGruppe(), o => _mandantId > 0);
            }
        }

        /// <summary>
        /// Kommando zum Öffnen der ausgewählten Kostenstellen-Gruppe
        /// </summary>
        public System.Windows.Input.ICommand EditCommand
        {
            get { return new DelegateCommand(o => EditGruppe(), o => SelectedItem != null); }
        }

        /// <summary>
        /// Kommando zum Löschen der ausgewählten Kostenstellen-Gruppe
        /// </summary>
        public System.Windows.Input.ICommand RemoveCommand
        {
            // Enabled only after SelectedItemsCommand has reported at least one row; a null list
            // counts as none, because a lifted comparison of null with 0 yields false.
            get { return new DelegateCommand(o => DeleteGruppe(false), o => SelectedItems?.Count > 0); }
        }

        /// <summary>
        /// Kommando zum Suchen von Kostenstellen-Gruppen
        /// </summary>
        public System.Windows.Input.ICommand SearchCommand
        {
            // The returned Task is not awaited, so errors surface only through the catch inside
            // SearchingAsync.
            get { return new DelegateCommand((o) => SearchingAsync()); }
        }

        /// <summary>
        /// Kommando zur Anzeige der ausgewählten Items im Ui-View
        /// </summary>
        public System.Windows.Input.ICommand SelectedItemsCommand
        {
            // The view passes its selected rows as a non-generic IList; Cast throws if a row is
            // not an ISearchResult, and a null argument leaves SelectedItems null.
            get { return new DelegateCommand<IList>(o => SelectedItems = o?.Cast<ISearchResult>().ToList()); }
        }

        /// <summary>
        /// Kommando zur Bestätigung der aktuellen Auswahl
        /// </summary>
        public System.Windows.Input.ICommand ApplySelectionCommand
        {
            // Confirming is possible only while a single current item exists; ApplySelection
            // checks this again.
            get { return new DelegateCommand(o => ApplySelection(), (o) => SelectedItem != null); }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gibt den Wert an, ob Änderungen in den Kostenstellen-Gruppen vorgenommen wurden
        /// </summary>
        public bool HasChanges { get; private set; }

        /// <summary>
        /// Gibt den Wert an, ob der Modus zur Auswahl einer Kostenstellen-Gruppe verwendet wird
        /// </summary>
        public bool IsSelectionMode { get; }

        /// <summary>
        /// Ruft den Wert ab, der die Mehrfachauswahl aktiviert, oder legt diesen fest.
        /// </summary>
        public bool AllowMultiSelection
        {
            get { return _allowMultiSelection; }
            set
            {
                // The equality guard prevents change notifications when the same value is assigned
                // again.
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
                // Compares the text by value; setting it does not start a search, so SearchCommand
                // has to be executed.
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
        }

        /// <summary>
        /// Liste der ausgewählten Items in der Ui
        /// </summary>
        private IList<ISearchResult> SelectedItems { get; set; }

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
                // Compares by reference, so assigning an equal but distinct object still raises
                // the notification.
                if (ReferenceEquals(_pagingData, value) == false)
                {
                    _pagingData = value;
                    OnPropertyChanged(nameof(PagingData));
                }
            }
        }

        /// <summary>
        /// Aktuell ausgewählte Kostenstellen-Gruppe
        /// </summary>
        public ISearchResult SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (ReferenceEquals(_selectedItem, value) == false)
                {
                    _selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }
        #endregion

        #region Implementations

        /// <summary>
        /// Legt das Datenquellenobjekt fest und initialisiert dieses
        /// </summary>
        private void Initialize()
        {
            // Created before the design-mode check so that the bound view has a paging source even
            // in the designer.
            PagingData = new PagingData();

            // In the designer, neither the repository nor the search is touched.
            if (IsInDesignMode == true)
            {
                return;
            }

            // Title and name lookup run off the UI thread; the chained ContinueWith starts the
            // first search whether this task succeeded or failed.
            Task.Run(() =>
            {
                try
                {
                    // Example: selection mode with _isTraeger false gives "Kostenstellengruppe
                    // auswählen", to which ": " and the client name are appended.
                    Title = (IsSelectionMode == true
                        ? _isTraeger ? "Kostenträgergruppe auswählen" : "Kostenstellengruppe auswählen"
                        : _isTraeger ? "Liste der Kostenträgergruppen" : "Liste der Kostenstellengruppen");

                    using (var repo = ResolveRepository<IMandantRepository>())
                    {
                        // A missing client name is replaced by the bracketed placeholder, so the
                        // title always gets a suffix.
                        Title += $": {repo.GetName(_mandantId) ?? "[Mandantenname]"}";
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KostenstellenGruppenViewModel.Initialize: " + ex.Formatted());
                    // If the title cannot be built, the window is closed when the message box is
                    // dismissed.
                    ShowMessageBox(ex, m => Close(null, true), false);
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
        private Task SearchingAsync(long? solmerexId = null)
        {
            return Task.Run(() =>
            {
                try
                {
                    // An explicit id wins; otherwise the current selection's id is kept so that a
                    // refresh reselects the same row. For example, after editing group 17 the
                    // reload selects id 17 again if it is still listed.
                    var selectedId = solmerexId ?? SelectedItem?.Id;

                    var loader = new KostenstellenGruppePageItemsLoader(_mandantId, SearchText, null, _isTraeger);
                    // The shared PagingData is reloaded in place, so the bound list updates
                    // without a new PagingData instance.
                    PagingData.SetItemsLoader(loader, true);

                    // The selection is restored on the UI dispatcher at ApplicationIdle priority,
                    // after pending higher-priority work; without an Owner, nothing is selected.
                    Owner?.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() =>
                    {
                        SelectedItem = PagingData.ItemsSource.OfType<ISearchResult>().FirstOrDefault(x => x.Id == selectedId);

                        // In selection mode, a result with exactly one row is selected
                        // automatically when no remembered id matched.
                        if (SelectedItem == null && IsSelectionMode && PagingData.ItemsCount == 1)
                        {
                            SelectedItem = PagingData.ItemsSource.OfType<Vallalia.Rechnungswesen.KontoSearchResult>().FirstOrDefault();
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KostenstellenGruppenViewModel.SearchingAsync: " + ex.Formatted());
                    // Search errors are logged and shown; the exception does not leave the task.
                    ShowMessageBox(ex);
                }
            });
        }

        /// <summary>
        /// Methode zum Hinzufügen einer Kostenstellen- oder Kostenträgergruppe
        /// </summary>
        private void CreateGruppe()
        {
            // The dialog result is a nullable bool; only an explicit true counts as a saved
            // change.
            var result = KostenstellenDialogStarter.ShowKostenstellengruppeEditDialog(Owner, _mandantId, _isTraeger);
            if (result == true)
            {
                HasChanges = true;
                // The reload is not awaited; it starts after the dialog has closed.
                SearchingAsync();
            }
        }

        /// <summary>
        /// Methode zum Bearbeiten einer Kostenstellen- oder Kostenträgergruppe
        /// </summary>
        private void EditGruppe()
        {
            // Repeats the CanExecute check for direct calls.
            if (SelectedItem == null)
            {
                return;
            }

            // The edit dialog is opened with the selected group's id instead of the _isTraeger
            // flag.
            var result = KostenstellenDialogStarter.ShowKostenstellengruppeEditDialog(Owner, _mandantId, SelectedItem.Id);
            if (result == true)
            {
                HasChanges = true;
                SearchingAsync();
            }
        }

        /// <summary>
        /// Methode zum Löschen einer Kostenstellen- oder Kostenträgergruppe
        /// </summary>
        private void DeleteGruppe(bool isConfirmed)
        {
            if (SelectedItem == null)
            {
                return;
            }

            // The first call only asks Yes or No; the Yes button's handler calls this method again
            // with true, so the deletion runs only after confirmation and No does nothing.
            if (isConfirmed == false)
            {
                var typeName = _isTraeger ? "Kostenträgergruppe" : "Kostenstellengruppe";

                ShowMessageBox($"Sollen die ausgewählte {typeName} gelöscht werden?", $"Löschen von {typeName}n",
                    MbIcons.Question, null, new MessageBoxButton(MbButtons.Yes, $"Ja, die {typeName} löschen", b => DeleteGruppe(true),
                            $"Die {typeName} wird dabei gelöscht. Zugeordnete {typeName}n werden dabei entfernt " +
                            "und müssen gegebenenfalls neu gesetzt werden.", false),
                        new MessageBoxButton(MbButtons.No, "Nein, das Löschen abbrechen!", null, $"Das Löschen der {typeName} wird abgebrochen.", true));
                return;
            }

            // Deletion runs on a worker task that reads SelectedItem there, so it uses the row
            // that is selected when the task runs.
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    var typeName = _isTraeger ? "Kostenträgergruppe" : "Kostenstellengruppe";

                    using (var repo = ResolveRepository<IKostenstelleRepository>())
                    {
                        // The repository's infoMsg is shown in both branches, as information on
                        // success and with an error icon on failure.
                        if (repo.DeleteKostenstellenGruppe(SelectedItem.Id, out var infoMsg))
                        {
                            HasChanges = true;
                            // The busy flag is cleared before the message box and the reload; the
                            // finally block clears it again.
                            IsBusy = false;
                            ShowMessageBox(infoMsg, $"Löschen von {typeName}");
                            SearchingAsync();
                        }
                        else
                        {
                            ShowMessageBox(infoMsg, $"Löschen von {typeName}", MbIcons.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KostenstellenGruppenViewModel.DeleteGruppe: " + ex.Formatted());
                    // Repository exceptions are logged and shown, and the finally block still
                    // resets IsBusy.
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Bestätigt die aktuelle Auswahl der gewählten Kostenstellen-Gruppe
        /// </summary>
        public void ApplySelection()
        {
            // Without a current item the window stays open.
            if (SelectedItem == null)
            {
                return;
            }

            // Closes the window with a true result while SelectedItem still holds the chosen
            // group.
            Close(true);
        }

        #endregion
    }
}
