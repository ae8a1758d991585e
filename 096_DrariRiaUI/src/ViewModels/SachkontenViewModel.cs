using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Paging;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Paging;
using DrariRia.UI.Views.Starters;

namespace DrariRia.UI.ViewModels
{
    /// <summary>
    /// Liste der Sachkonten eines Mandanten (mit den Archivkonten) für ein Wirtschaftsjahr: als Pflegeliste
    /// (Konten bearbeiten, Archivkonten in den Mandanten übernehmen) oder als Auswahl eines Kontos.
    /// </summary>
    internal class SachkontenViewModel : WindowViewModelBase
    {
        private readonly bool _selectMode;
        private readonly long _mandantId;
        private readonly bool _hideArchiv;
        private readonly SachkontenDialogOptions _options;
        private readonly bool _showInactives;
        private Wirtschaftsjahr _wj;
        private string _searchText;
        private KontoSearchResult _selectedKonto;

        public SachkontenViewModel(bool selectMode, long mandantId, Wirtschaftsjahr wj, bool hideArchiv, SachkontenDialogOptions options, bool showInactives)
        {
            if (mandantId <= 0)
                throw new ArgumentOutOfRangeException(nameof(mandantId));

            _selectMode = selectMode;
            _mandantId = mandantId;
            _wj = wj;
            _hideArchiv = hideArchiv;
            _options = options ?? new SachkontenDialogOptions();
            _showInactives = showInactives;
            PagingData = new PagingData();

            SearchCommand = new DelegateCommand(o => Searching());
            EditKontoCommand = new DelegateCommand(o => EditKonto(), o => SelectedKonto != null && !SelectedKonto.IsArchiv);
            FromArchivToMandantCommand = new DelegateCommand(o => FromArchivToMandant(), o => SelectedKonto != null && SelectedKonto.IsArchiv);
            ApplySelectionCommand = new DelegateCommand(o => ApplySelection(), o => SelectedKonto != null);

            if (IsInDesignMode)
                return;
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    using (var repo = ResolveRepository<IMandantRepository>(null))
                        Title = ": " + repo.GetName(_mandantId, true);
                    if (_wj == null)
                    {
                        using (var stammRepo = ResolveRepository<IFibuStammRepository>(null))
                            _wj = stammRepo.GetCurrentFibuWirtschaftsjahr(_mandantId, true, false);
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"{nameof(SachkontenViewModel)}.Initialize: {ex.Formatted()}");
                    ShowMessageBox(ex, b => Close(null, true));
                }
                finally
                {
                    IsBusy = false;
                }
            }).ContinueWith(t => Searching(_options.SelectedId));
        }

        /// <summary>
        /// Die Liste zeigt die Konten eines Mandanten (nicht nur Archivkonten).
        /// </summary>
        public bool IsMandant => _mandantId > 0;

        /// <summary>
        /// Archivkonten dürfen direkt gewählt werden, ohne sie vorher in den Mandanten zu übernehmen.
        /// </summary>
        public bool AllowArchivKontoSelection => _options.AllowArchivKontoSelection;

        public bool IsSelectMode => _selectMode;

        /// <summary>
        /// Es wurden Konten geändert oder übernommen.
        /// </summary>
        public bool HasChanges { get; private set; }

        public IPagingData PagingData { get; }

        public ICommand SearchCommand { get; }

        public ICommand EditKontoCommand { get; }

        public ICommand FromArchivToMandantCommand { get; }

        public ICommand ApplySelectionCommand { get; }

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (_searchText == value) return;
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        public KontoSearchResult SelectedKonto
        {
            get => _selectedKonto;
            set
            {
                if (ReferenceEquals(_selectedKonto, value)) return;
                _selectedKonto = value;
                OnPropertyChanged(nameof(SelectedKonto));
            }
        }

        /// <summary>
        /// Die Suchparameter der Liste: nur Sachkonten, die Archivkonten nur ohne hideArchiv.
        /// </summary>
        internal KontoSearchParameters GetSearchParameters()
        {
            return new KontoSearchParameters
            {
                WirtschaftsjahrId = _wj?.Id,
                ExcludeSachkontenMandant = false,
                IncludeSachkontenArchiv = !_hideArchiv,
                IncludeSachkontenVallaliaArchiv = !_hideArchiv,
                IncludeDebitoren = false,
                IncludeKreditoren = false,
                KontenFunktion = _options.KontenFunktion,
                OnlyFakturaRelevant = _options.OnlyFakturaRelevant,
                IgnoreKontoValidity = _showInactives,
                Stichtag = _options.Stichtag
            };
        }

        private void Searching(long? selectId = null)
        {
            Task.Run(() =>
            {
                try
                {
                    var selectedId = selectId ?? SelectedKonto?.Id;
                    PagingData.SetItemsLoader(new KontenPageItemsLoader(_wj, SearchText, GetSearchParameters()), true);
                    Owner?.Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)delegate
                    {
                        SelectedKonto = PagingData.ItemsSource.OfType<KontoSearchResult>().FirstOrDefault(x => x.Id == selectedId);
                    });
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"{nameof(SachkontenViewModel)}.Searching: {ex.Formatted()}");
                    ShowMessageBox(ex);
                }
            });
        }

        private void EditKonto()
        {
            if (SelectedKonto == null) return;
            var result = KontoDialogStarter.ShowSachkontoEditDialog(Owner, SelectedKonto.Id, _mandantId, new SachkontoEditOptionsModel { Wirtschaftsjahr = _wj });
            if (result == true)
            {
                HasChanges = true;
                Searching();
            }
        }

        /// <summary>
        /// Übernimmt das gewählte Archivkonto in den Mandanten und wählt das neue Mandantenkonto.
        /// </summary>
        private void FromArchivToMandant()
        {
            if (SelectedKonto == null || !SelectedKonto.IsArchiv) return;
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    long newId;
                    using (var repo = ResolveRepository<IKontoRepository>())
                        newId = repo.CopyArchivKontoToMandant(_mandantId, SelectedKonto.Id);
                    if (newId <= 0) return;
                    HasChanges = true;
                    Searching(newId);
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"{nameof(SachkontenViewModel)}.FromArchivToMandant: {ex.Formatted()}");
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Übernehmen des selektierten Kontos
        /// </summary>
        public void ApplySelection()
        {
            if (SelectedKonto == null)
                return;
            Close(true, false);
        }
    }
}
