/*
 * Drives an account selection window for one Mandant. The constructor checks the id and starts a
 * background initialization that puts the Mandant name into the title, looks up the current Fibu
 * Wirtschaftsjahr when none was passed, and writes the year and fixed filter flags into the search
 * parameters. The first search runs only after that succeeds. Each search builds a
 * KontenPageItemsLoader from the year, SearchText and those parameters and hands it to PagingData.
 * It then reselects the previous account by Id on the UI dispatcher. ApplySelection closes the
 * window once an account is selected.
 */
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Paging;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Paging;
using DrariRia.UI.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Diagnostics;

namespace DrariRia.UI.ViewModels
{
    internal class KontenSelectViewModel : WindowViewModelBase
    {
        private readonly long _mandantId;
        private readonly KontenDialogOptions _options;
        private Wirtschaftsjahr _wj;
        private string _searchText;
        private IPagingData _pagingData;
        private KontoSearchResult _selectedKonto;

        private KontenSelectViewModel() { }

        public KontenSelectViewModel(long mandantId, KontenDialogOptions options, Wirtschaftsjahr wj = null)
        {
            if (mandantId <= 0)
                throw new ArgumentOutOfRangeException(nameof(mandantId));

            _mandantId = mandantId;
            // A null options argument becomes a fresh KontenDialogOptions. A passed instance is
            // written to by Initialize, so the caller sees those parameter changes.
            _options = options ?? new KontenDialogOptions(null);

            _wj = wj;
            // PagingData must exist before Initialize, because the search started after
            // initialization calls SetItemsLoader on it.
            PagingData = new PagingData();
            Initialize();
        }

        private void Initialize()
        {
            if (IsInDesignMode)
                return;

            // Written by the worker and read by the continuation. ContinueWith runs however the
            // first task ended, so this flag alone keeps a failed initialization from starting a
            // search.
            var initialized = false;
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;

                    using (var repo = ResolveRepository<IMandantRepository>(null))
                    {
                        Title = ": " + repo.GetName(_mandantId, true);
                    }

                    // The lookup runs only when the caller gave no year. A null result leaves
                    // WirtschaftsjahrId null.
                    if (_wj == null && _mandantId > 0)
                    {
                        using (var stammRepo = ResolveRepository<IFibuStammRepository>(null))
                            _wj = stammRepo.GetCurrentFibuWirtschaftsjahr(_mandantId, true, false);
                    }

                    // These values overwrite whatever the caller set: both kinds of archived
                    // Sachkonten are excluded and Konto validity is ignored.
                    _options.Parameters.WirtschaftsjahrId = _wj?.Id;
                    _options.Parameters.IncludeSachkontenArchiv = false; 
                    _options.Parameters.IncludeSachkontenVallaliaArchiv = false;
                    _options.Parameters.IgnoreKontoValidity = true;
                    initialized = true;
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"{nameof(KontenSelectViewModel)}.{nameof(Initialize)}: {ex.Formatted()}");
                    // The window closes from the message box callback. IsBusy is still reset by
                    // finally.
                    ShowMessageBox(ex, (b) =>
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
                if (initialized)
                    Searching();
            });
        }

        public ICommand ApplySelectionCommand => new DelegateCommand(o => ApplySelection(),
            o => SelectedKonto != null);

        public ICommand SearchCommand => new DelegateCommand(o => Searching());

        /// <summary>
        /// A null list yields null SelectedItems. An element that is not a KontoSearchResult makes
        /// Cast throw.
        /// </summary>
        public ICommand SelectedItemsCommand => new DelegateCommand<IList>(o => SelectedItems = o?.Cast<KontoSearchResult>().ToList());

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
        }

        public IPagingData PagingData
        {
            get => _pagingData;
            set
            {
                // Compared by reference, so assigning a different but equal object still raises
                // PropertyChanged.
                if (!ReferenceEquals(_pagingData, value))
                {
                    _pagingData = value;
                    OnPropertyChanged(nameof(PagingData));
                }
            }
        }

        protected IList<KontoSearchResult> SelectedItems { get; set; }

        public KontoSearchResult SelectedKonto
        {
            get => _selectedKonto;
            set
            {
                if (!ReferenceEquals(_selectedKonto, value))
                {
                    _selectedKonto = value;
                    OnPropertyChanged(nameof(SelectedKonto));
                }
            }
        }

        private void Searching()
        {
            Task.Run(() =>
            {
                try
                {
                    // The Id is read before the loader is replaced, so the same account can be
                    // found again in the new results.
                    var selectedId = SelectedKonto?.Id;

                    KontoSearchParameters param = _options.Parameters;

                    var loader = new KontenPageItemsLoader(_wj, SearchText, param);

                    PagingData.SetItemsLoader(loader, true);

                    // Reselection runs on the owner window's dispatcher at ApplicationIdle
                    // priority; without an Owner it is skipped. Example: Id 42 was selected; if
                    // the new items hold Id 42 it is selected again, otherwise FirstOrDefault sets
                    // SelectedKonto to null.
                    Owner?.Dispatcher?.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action) delegate()
                    {
                        SelectedKonto = PagingData.ItemsSource.OfType<KontoSearchResult>().FirstOrDefault(x => x.Id == selectedId);
                    });
                }
                catch (Exception ex)
                {
                    // Unlike in Initialize, a failed search leaves the window open.
                    Trace.TraceError($"{nameof(KontenSelectViewModel)}.{nameof(Searching)}: {ex.Formatted()}");
                    ShowMessageBox(ex);
                }
            });
        }

        /// <summary>
        /// Übernehmen des selektierten Kontos
        /// </summary>
        public void ApplySelection()
        {
            if (null == SelectedKonto)
                return;

            Close(true, false);
        }
    }
}
