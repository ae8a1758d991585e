/*
 * Drives a window that lists a client's debtor and creditor accounts, lets the user filter them by
 * type and search text, and create, edit, delete or sync them with the predecessor program. The
 * constructor starts a background initialization that loads the window title and, if none was
 * given, the current fiscal year; only afterwards does the first search run. Every change to the
 * filter, and every successful create, edit or delete, reruns Searching, which hands a new page
 * loader to PagingData and restores the previous selection by id. HasChanges records whether any
 * of these actions changed data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Applications;
using Vallalia.BusinessObjects.Rechnungswesen;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Paging;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Paging;
using DrariRia.UI.Views.Starters;

namespace DrariRia.UI.ViewModels
{
    /// <summary>
    /// ViewModel für die Steuerung der Ansicht von Personenkonten-Stammdaten
    /// </summary>
    internal class PersonenkontenViewModel : WindowViewModelBase
    {
        #region Felder

        /// <summary>
        /// Client id for all repository calls and dialogs; Initialize only looks up a fiscal year
        /// when it is greater than zero.
        /// </summary>
        private readonly long _mandantId;
        /// <summary>
        /// Fixed at construction and overriding the filter toggles: with this set, debtors stay
        /// excluded even while ShowDebitoren is true.
        /// </summary>
        private readonly bool _hideDebitoren;
        private readonly bool _hideKreditoren;
        /// <summary>
        /// Fiscal year passed to the page loader; filled in by Initialize when the caller supplied
        /// none, otherwise it may stay null.
        /// </summary>
        private Wirtschaftsjahr _wj;
        /// <summary>
        /// The three show flags act as one radio group: exactly one is true after any setter that
        /// turns one on, and ShowAll starts as the selected one.
        /// </summary>
        private bool _showAll = true;
        private string _searchText;
        private IPagingData _pagingData;
        private KontoSearchResult _selectedKonto;
        private bool _showDebitoren;
        private bool _showKreditoren;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Leaves PagingData null and does not call Initialize, so nothing is loaded.
        /// </summary>
        private PersonenkontenViewModel()
        {
        }

        /// <summary>
        /// Allgemeiner Konstruktor
        /// </summary>
        public PersonenkontenViewModel(long mandantId, bool hideDebitoren, bool hideKreditoren, Wirtschaftsjahr wj = null)
        {
            _mandantId = mandantId;
            _hideDebitoren = hideDebitoren;
            _hideKreditoren = hideKreditoren;
            _wj = wj;

            // The sync command is hidden only in the FirmSoftCS application scenario.
            ShowSyncOption = DataFactoryRegistrar.Current.ApplicationScenario != ApplicationScenario.FirmSoftCS;

            PagingData = new PagingData();
            // Runs after PagingData is assigned because the search started at the end of
            // initialization calls SetItemsLoader on it.
            Initialize();
        }

        #endregion

        #region Initialization

        private void Initialize()
        {
            // In the designer no repositories are queried and no search runs.
            if (IsInDesignMode) return;

            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    using (var rep = ResolveRepository<IMandantRepository>())
                    {
                        // The title is the client name prefixed with a colon and a space.
                        Title = ": " + rep.GetName(_mandantId);
                    }
                    if (_wj == null && _mandantId > 0)
                    {
                        using (var rep = ResolveRepository<IFibuStammRepository>())
                        {
                            _wj = rep.GetCurrentFibuWirtschaftsjahr(_mandantId, true, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("SachkontenViewModel.Initialize: " + ex.Formatted());
                    // If loading fails, the window is closed once the user dismisses the error
                    // message.
                    ShowMessageBox(ex, b =>
                    {
                        Close(null, true);
                    });
                }
                finally
                {
                    IsBusy = false;
                }
            })
            .ContinueWith(t =>
            {
                Searching();
            });
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each access of a command property creates a new DelegateCommand, so the commands hold no
        /// state of their own.
        /// </summary>
        public ICommand EditKontoCommand
        {
            get
            {
                return new DelegateCommand(o =>
                    {
                        EditKonto();
                    },
                    o =>
                    {
                        // Editing is enabled by SelectedKonto, the single current row, not by the
                        // multi-selection list.
                        return SelectedKonto != null;
                    }); 
            }
        }

        public ICommand RemoveKontoCommand
        {
            get
            {
                return new DelegateCommand(o =>
                    {
                        DeleteKonten(false);
                    },
                    o =>
                    {
                        return SelectedKonto != null;
                    });
            }
        }

        public ICommand SyncAccessCommand
        {
            get
            {
                // No can-execute predicate here; SyncAccess itself returns early when nothing is
                // selected.
                return new DelegateCommand(o =>
                    {
                        SyncAccess();
                    });
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return new DelegateCommand(o =>
                {
                    Searching();
                });
            }
        }

        /// <summary>
        /// Command für Binding von ausgewählten Item(s)
        /// </summary>
        public ICommand SelectedItemsCommand
        {
            get
            {
                // The view passes its selected rows; a null list clears SelectedItems, and Cast
                // throws if any row is not a KontoSearchResult.
                return new DelegateCommand<System.Collections.IList>(o =>
                {
                    SelectedItems = o?.Cast<KontoSearchResult>().ToList();
                });
            }
        }

        /// <summary>
        /// Liste der kontextabhängigen Schaltflächen
        /// </summary>
        public IList<ContextMenuItem> CreateKontoItems
        {
            get
            {
                // Both entries open the same create dialog; the flag passed is true for a debtor
                // and false for a creditor.
                return new List<ContextMenuItem>
                {
                    new ContextMenuItem(this, "Debitor anlegen", '\uF007', o => CreateKonto(true)),
                    new ContextMenuItem(this, "Kreditor anlegen", '\uF007', o => CreateKonto(false))
                };
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set to true after a successful create, edit or delete, and only ever OR-ed in by the
        /// sync, so once true it stays true for the lifetime of the view model.
        /// </summary>
        public bool HasChanges { get; private set; }

        /// <summary>
        /// Alle Personenkonten anzeigen
        /// </summary>
        public bool ShowAll
        {
            get { return _showAll; }
            set
            {
                if (_showAll != value)
                {
                    // Only switching the option on changes state; a false value leaves the fields
                    // as they are, but the notifications still make the bound controls re-read the
                    // unchanged values.
                    if (value)
                    {
                        _showAll = true;
                        _showDebitoren = _showKreditoren = false;
                        // Searching reads the flags on a worker thread, so they are updated before
                        // it is called.
                        Searching();
                    }

                    OnPropertyChanged();
                    OnPropertyChanged("ShowDebitoren");
                    OnPropertyChanged("ShowKreditoren");
                }
            }
        }

        public bool ShowSyncOption { get; }

        /// <summary>
        /// Nur Debitoren anzeigen
        /// </summary>
        public bool ShowDebitoren
        {
            get { return _showDebitoren; }
            set
            {
                if (_showDebitoren != value)
                {
                    if (value)
                    {
                        _showDebitoren = true;
                        _showKreditoren = false;
                        _showAll = false;
                        Searching();
                    }

                    OnPropertyChanged();
                    OnPropertyChanged("ShowKreditoren");
                    OnPropertyChanged("ShowAll");
                }
            }
        }

        /// <summary>
        /// Nur Kreditoren anzeigen
        /// </summary>
        public bool ShowKreditoren
        {
            get { return _showKreditoren; }
            set
            {
                if (_showKreditoren != value)
                {
                    if (value)
                    {
                        _showKreditoren = true;
                        _showDebitoren = false;
                        _showAll = false;
                        Searching();
                    }

                    OnPropertyChanged();
                    OnPropertyChanged("ShowDebitoren");
                    OnPropertyChanged("ShowAll");
                }
            }
        }

        /// <summary>
        /// Eingabe zur Suche
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText != value)
                {
                    // Changing the text does not search by itself; the search runs through
                    // SearchCommand or a filter change.
                    _searchText = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liste der gesuchten und evtl. gefilterten Konten
        /// </summary>
        public IPagingData PagingData
        {
            get { return _pagingData; }
            set
            {
                if (!ReferenceEquals(_pagingData, value))
                {
                    _pagingData = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Aktuell ausgewählte Konten
        /// </summary>
        protected IList<KontoSearchResult> SelectedItems { get; set; }

        /// <summary>
        /// Zuletzt bzw. aktuell selektiertes Konto
        /// </summary>
        public KontoSearchResult SelectedKonto
        {
            get { return _selectedKonto; }
            set
            {
                if (!ReferenceEquals(_selectedKonto, value))
                {
                    _selectedKonto = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Liste der Personenkonten filtern.
        /// </summary>
        private void Searching()
        {
            Task.Run(() =>
            {
                try
                {
                    // The id is captured before the reload so the same account can be selected
                    // again once the new items have arrived.
                    var selectedId = SelectedKonto?.Id;

                    var parameters = new KontoSearchParameters
                    {
                        ExcludeSachkontenMandant = true,
                        IncludeDebitoren = !_hideDebitoren && (ShowAll || ShowDebitoren),
                        IncludeKreditoren = !_hideKreditoren && (ShowAll || ShowKreditoren),
                        IgnoreKontoValidity = true // Immer auch inaktive Konten anzeigen
                    };
                    var itemsLoader = new KontenPageItemsLoader(_wj, SearchText, parameters);

                    PagingData.SetItemsLoader(itemsLoader, true);

                    // Runs at ApplicationIdle on the owner's dispatcher so that it runs after the
                    // new items are shown; without an owner the selection is not restored.
                    Owner?.Dispatcher?.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                    {
                        // If the account is no longer in the list, FirstOrDefault yields null and
                        // the selection is cleared.
                        SelectedKonto = PagingData.ItemsSource.OfType<KontoSearchResult>().FirstOrDefault(x => x.Id == selectedId);
                    }));
                }
                catch (Exception ex)
                {
                    Trace.TraceError("PersonenkontenViewModel.Searching: " + ex.Formatted());
                    ShowMessageBox(ex);
                }
            });
        }

        private void CreateKonto(bool isDebitor)
        {
            // The dialog returns a number, and only a value above zero counts as a created
            // account.
            var result = KontoDialogStarter.ShowPersonenkontoCreateDialog(Owner, _mandantId, isDebitor);

            if (result > 0)
            {
                HasChanges = true;
                Searching();
            }
        }

        private void EditKonto()
        {
            if (SelectedKonto == null) return;

            var result = KontoDialogStarter.ShowPersonenkontoEditDialog(Owner, _mandantId, SelectedKonto.Id);

            // Only an explicit true result counts as saved; false or no result leaves the list
            // untouched.
            if (result == true)
            {
                HasChanges = true;
                Searching();
            }
        }

        /// <summary>
        /// Called twice: first unconfirmed from the command to show the question, then again with
        /// true from the Yes button, which does the actual deletion.
        /// </summary>
        private void DeleteKonten(bool isConfirmed)
        {
            // Both a null selection list and an empty one result in a count of zero, so nothing
            // happens.
            var itemsCount = SelectedItems?.Count ?? 0;
            if (itemsCount <= 0) return;

            if (!isConfirmed)
            {
                ShowMessageBox(
                    $"Sollen die ausgewählten Konten ({itemsCount}) unwiederbringlich gelöscht werden?", 
                    "Löschen von Konten", 
                    MbIcons.Question, null,
                    new MessageBoxButton(MbButtons.Yes, "Ja, wenn möglich die Konten löschen", b =>
                    {
                        // Recursing with true skips this question and goes on to the background
                        // deletion.
                        DeleteKonten(true);
                    }, 
                        "Die Konten werden dabei unwiederbringlich gelöscht, sofern bisher keine Buchungen auf dem jeweiligen Konto vorgenommen worden sind."),
                    new MessageBoxButton(MbButtons.No, "Nein, um Gottes Willen!", null, 
                        "Das Löschen der Konten wird abgebrochen.", true)
                    );

                return;
            }

            Task.Run(() => 
            {
                try
                {
                    IsBusy = true;
                    using (var rep = ResolveRepository<IKontoRepository>())
                    {
                        // The ids are copied into a list on the worker thread, and the repository
                        // reports its result text through the out parameter.
                        if (rep.DeletePersonenkonten(SelectedItems.Select(x => x.Id).ToList(), out string error))
                        {
                            HasChanges = true;
                            // Cleared before the message box is shown; the finally block clears it
                            // again for the failure paths.
                            IsBusy = false;
                            // On success the repository's message is shown as information, and the
                            // list is reloaded afterwards.
                            ShowMessageBox(error, "Löschen von Konten");
                            Searching();
                        }
                        else
                        {
                            // On failure the same message text is shown with an error icon, and
                            // the list is not reloaded.
                            ShowMessageBox(error, "Löschen von Konten", MbIcons.Error);
                        }
                    }

                }
                catch (Exception ex)
                {
                    Trace.TraceError("PersonenkontenViewModel.DeleteKonten: " + ex.Formatted());
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void SyncAccess()
        {
            var itemsCount = SelectedItems?.Count ?? 0;
            if (itemsCount <= 0) return;

            ShowMessageBox(
                $"Soll für die ausgewählten Konten ({itemsCount}) die Übernahme der Einstellungen aus dem Vorprogramm erfolgen?",
                "Übernahme aus Vorprogramm",
                MbIcons.Question, null,
                new MessageBoxButton(MbButtons.Yes, "Ja, für alle ausgewählten Konten", b =>
                {
                    // Select is deferred, so the ids are read from SelectedItems only when the
                    // repository enumerates them on the worker thread, not when the button is
                    // clicked.
                    SyncingAccess(SelectedItems.Select(x => x.Id));
                },
                    "Es wird die Synchronisation für alle in der Liste ausgewählten Konten durchgeführt."),
                new MessageBoxButton(MbButtons.No, "Nein, ich möchte nichts dergleichen tun", null,
                    "Die Aktion wird abgebrochen.", true)
            );
        }

        private void SyncingAccess(IEnumerable<long> ids)
        {
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    using (var rep = ResolveRepository<IKontoRepository>())
                    {
                        string message;
                        // The result is OR-ed in so that a sync that changes nothing does not
                        // clear changes made earlier.
                        HasChanges |= rep.SynchronizePersonenkontoWithAccess(_mandantId, ids, out message);
                        IsBusy = false;
                        // The repository's message is shown whether or not anything was
                        // synchronized.
                        ShowMessageBox(message, title: "Übernahme aus Vorprogramm");
                    }

                }
                catch (Exception ex)
                {
                    Trace.TraceError("PersonenkontenViewModel.SyncingAccess: " + ex.Formatted());
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        #endregion
    }
}
