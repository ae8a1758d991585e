/*
 * Holds the bindable state of the Sachkonto edit dialog: command properties, enum-based selection
 * lists, autocomplete providers and change-notifying properties for the account, its current
 * period data and its archive status. InitializeSelectionLists fills the lists and presets each
 * selection backing field without raising notifications. After that, every KeyValuePair selection
 * setter except SelectedFachbereich compares by key, marks its SachkontoDisconnectedProperties
 * entry through SetPropertyValue and raises PropertyChanged. InitializeNavigation wires a
 * navigation model whose callback reloads CurrentDaten from _konto on a background task. Switching
 * TabIndex to 5 builds one KontoZuordnungModel per Kontenplan, and any change in those models
 * marks the KontenplanZuordnungen entry.
 */
using Vallalia;
using Vallalia.AuthLib;
using Vallalia.BusinessObjects;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Extensions;
using Vallalia.Common.OsTools.IO;
using Vallalia.Common.OsTools.Misc;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui.MvvmBase;
using Vallalia.Common.Ui.Services;
using Vallalia.Data;
using Vallalia.Data.Stammdaten;
using Vallalia.Events;
using Vallalia.Fibu;
using Vallalia.Interfaces;
using Vallalia.Navigation;
using DrariRia.BusinessObjects;
using DrariRia.UI.Converter;
using DrariRia.UI.Localization;
using DrariRia.UI.Models;
using DrariRia.UI.Providers;
using DrariRia.UI.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Vallalia.Common.Ui.Services.History;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Autobuchung;
using Vallalia.Rechnungswesen.Budget;
using static Vallalia.Rechnungswesen.BuchungTextbaustein;
using Microsoft.WindowsAPICodePack.Dialogs;
using Point = System.Windows.Point;
using EnumHelper = Vallalia.Common.OsTools.Misc.EnumHelper;

namespace DrariRia.UI.ViewModels
{
    internal partial class SachkontoEditViewModel : DialogEditViewModelBase
    {
		/// <summary>
		/// Each command has a private auto-property setter that raises no PropertyChanged. A
		/// binding that has already read one of these properties does not see a later reassignment,
		/// so the commands must be assigned before the view binds.
		/// </summary>
		public System.Windows.Input.ICommand SetArchiveValueCommand { get; private set; }
		public System.Windows.Input.ICommand HideInfoCommand { get; private set; }
		public System.Windows.Input.ICommand AddDavonPositionCommand { get; private set; }
		public System.Windows.Input.ICommand RemoveDavonPositionCommand { get; private set; }
		public System.Windows.Input.ICommand LastschriftPfadSelectCommand { get; private set; }
		public System.Windows.Input.ICommand LastschriftPfadRemoveCommand { get; private set; }
		public System.Windows.Input.ICommand UeberweisungPfadSelectCommand { get; private set; }
		public System.Windows.Input.ICommand UeberweisungPfadRemoveCommand { get; private set; }
		public System.Windows.Input.ICommand DeleteKontoCommand { get; private set; }
		public System.Windows.Input.ICommand StartCopyKontoCommand { get; private set; }
		public System.Windows.Input.ICommand CreateCopyKontoCommand { get; private set; }
		public System.Windows.Input.ICommand CancelCopyKontoCommand { get; private set; }

        /// <summary>
        /// Reads the id through _konto on every call, so it follows whichever account instance the
        /// view model holds at that moment.
        /// </summary>
        public long KontoId => _konto.Id;

        public bool HasEditRights
        {
            get { return _hasEditRights; }
            set
            {
                // An equal value returns early here, as in most setters below, so bindings get no
                // redundant notification.
                if (_hasEditRights == value)
                {
                    return;
                }

                _hasEditRights = value;
                OnPropertyChanged(nameof(HasEditRights));
            }
        }

        /// <summary>
        /// Evaluated on every read from the current application model instance, and never notified.
        /// IsKanzleiVersion is its negation, so exactly one of the two is true.
        /// </summary>
        public bool IsOnlineVersion => Vallalia.Applications.ApplicationModelBase<Vallalia.Applications.DefaultApplicationModel>.CurrentInstance.ApplicationScenario == Vallalia.Applications.ApplicationScenario.Online;
        public bool IsKanzleiVersion => !IsOnlineVersion;

        public bool IsVerdichtbar
        {
            get { return _isVerdichtbar; }
            set
            {
                if (_isVerdichtbar == value)
                {
                    return;
                }

                _isVerdichtbar = value;
                OnPropertyChanged(nameof(IsVerdichtbar));
            }
        }

        /// <summary>
        /// Besides notifying, the setter asks for the account number mapping. That mapping is built
        /// only when the new index is 5.
        /// </summary>
        public int TabIndex
        {
            get { return _tabIndex; }
            set
            {
                if (_tabIndex == value)
                {
                    return;
                }

                _tabIndex = value;
                OnPropertyChanged(nameof(TabIndex));
                // The returned Task is discarded, so the setter returns before the mapping is
                // built. For example, setting 2 returns at once without marking anything, and
                // setting 5 starts the background build.
                InitializeKontoNummerZuordnung();
            }
        }

        /// <summary>
        /// Fills every selection list with pairs of an enum value and its display text, then
        /// presets the selection backing fields. Kontenzuordnungen and Kontenzuordnungen43 are
        /// filled by separate calls, and so are GegenstandswerteBilanz and Gegenstandswerte43, so
        /// each pair of lists backs its own selection.
        /// </summary>
        private void InitializeSelectionLists()
        {
            // The formatter builds each label as the Fachbereich number, a dash and the name, so a
            // value whose number is n and whose name is N shows as "n - N".
            Fachbereiche = EnumHelper.GetValues<Kontenfachbereiche>((fb, name) => $"{SachkontoFormatNummer.GetFachbereichNr(fb)} - {name}");
            Kontenzuordnungen = EnumHelper.GetValues<Kontenzuordnung>();
            Kontenzuordnungen43 = EnumHelper.GetValues<Kontenzuordnung>();
            Kontenarten = EnumHelper.GetValues<Kontenarten>();

            var kontenFunktionen = new List<KeyValuePair<Kontenfunktionen, string>>();

            // Only the functions returned by DefaultSettableStammFunktionen are offered, each
            // labelled with its enum description, not every value of Kontenfunktionen.
            foreach (var funktion in Sachkonto.DefaultSettableStammFunktionen())
            {
                kontenFunktionen.Add(new KeyValuePair<Kontenfunktionen, string>(funktion, funktion.GetEnumDescription()));
            }

            // The functions are sorted by their display description. After that, Undefiniert is moved
            // to the top so that it becomes the default picked at the end of this method.
            kontenFunktionen = kontenFunktionen.OrderBy(x => x.Value).ToList();

            // KeyValuePair is a struct, so when Undefiniert is absent this yields
            // default(KeyValuePair). That value is normally not in the list, so the Contains check
            // skips the move. SingleOrDefault throws if Undefiniert appears more than once.
            var empty = kontenFunktionen.SingleOrDefault(x => Equals(x.Key, Vallalia.Kontenfunktionen.Undefiniert));

            if (kontenFunktionen.Contains(empty))
            {
                kontenFunktionen.Remove(empty);
                kontenFunktionen.Insert(0, empty);
            }

            // Unlike the other lists, this one is wrapped in an ObservableCollection, so items
            // added or removed later reach the bound view.
            Kontenfunktionen = new ObservableCollection<KeyValuePair<Kontenfunktionen, string>>(kontenFunktionen);

            Kontenklassen = EnumHelper.GetValues<Kontenklassen>();
            GegenstandswerteBilanz = EnumHelper.GetValues<KontenGegenstandswerte>();
            Gegenstandswerte43 = EnumHelper.GetValues<KontenGegenstandswerte>();
            KapKontenEntwicklungsarten = EnumHelper.GetValues<KKEEntwicklungsarten>();
            Steuerbereiche = EnumHelper.GetValues<Steuerbereiche>();
            Umbuchungsfunktionen = EnumHelper.GetValues<SachkontoUmbKontotyp>();
            Verdichtungen = EnumHelper.GetValues<KontenVerdichtung>();

            // The backing fields are written directly instead of through the setters. No
            // SetPropertyValue runs and no PropertyChanged fires, so these defaults do not mark
            // the account as changed. On an empty list, FirstOrDefault yields a pair with the
            // enum's default key and a null label.
            _selectedFachbereich = Fachbereiche.FirstOrDefault();
            _selectedKontenzuordnung = Kontenzuordnungen.FirstOrDefault();
            _selectedKontenzuordnung43 = Kontenzuordnungen43.FirstOrDefault();
            _selectedKontenart = Kontenarten.FirstOrDefault();
            // When Undefiniert was moved to the front above, it becomes the preset function here.
            _selectedKontenfunktion = Kontenfunktionen.FirstOrDefault();
            _selectedKontenklasse = Kontenklassen.FirstOrDefault();
            _selectedGegenstandswertBilanz = GegenstandswerteBilanz.FirstOrDefault();
            _selectedGegenstandswert43 = Gegenstandswerte43.FirstOrDefault();
            _selectedKapKontenEntwicklungsart = KapKontenEntwicklungsarten.FirstOrDefault();
            _selectedSteuerbereich = Steuerbereiche.FirstOrDefault();
            _selectedUmbuchungsFunktion = Umbuchungsfunktionen.FirstOrDefault();
            _selectedVerdichtung = Verdichtungen.FirstOrDefault();
        }

        public IList<KeyValuePair<Kontenfachbereiche, string>> Fachbereiche { get; private set; }
        
        /// <summary>
        /// Creates every autocomplete provider from the mandant id, the chart id and _stichtag, so
        /// those values must be set before this runs. Later changes to them are not passed on to
        /// the providers.
        /// </summary>
        private void InitializeAutoCompleteProviders()
        {
            // With a mandant (_mandantId > 0) the chart comes from _wj, and a null _wj gives 0.
            // Without one, SelectedKontenplan supplies it. For example, _mandantId 5 with _wj null
            // yields 0, and _mandantId 0 with a selected plan whose Id is 7 yields 7.
            var kontenplanId = (_mandantId > 0 ? _wj?.KontenplanId : SelectedKontenplan.Id) ?? 0;

            SteuerschluesselAutoCompleteProvider = new SteuerschluesselAutoCompleteProvider();

            // Archive accounts of the Kanzlei are included when the edited account carries the
            // Kanzlei archive flag or when a mandant is set. Vallalia archive accounts are
            // included only when the account carries the Vallalia flag.
            KontoAutoCompleteProvider = new KontoAutoCompleteProvider(_mandantId, kontenplanId, _stichtag)
            {
                IncludeSachkontenArchiv = _konto.ArchivKz == ArchivKennzeichnen.Kanzlei || _mandantId > 0,
                IncludeSachkontenVallaliaArchiv = _konto.ArchivKz == ArchivKennzeichnen.Vallalia
            };

            // The interim provider copies the archive flags of the main provider, so both must be
            // created in this order. It additionally restricts results to accounts with the
            // Interimskonto function.
            InterimKontoAutoCompleteProvider = new KontoAutoCompleteProvider(_mandantId, kontenplanId, _stichtag)
            {
                IncludeSachkontenArchiv = KontoAutoCompleteProvider.IncludeSachkontenArchiv,
                IncludeSachkontenVallaliaArchiv = KontoAutoCompleteProvider.IncludeSachkontenVallaliaArchiv,
                KontenFunktion = Vallalia.Kontenfunktionen.Interimskonto
            };

            // The Verdichtung field reuses the same provider instance, so any setting changed on
            // one provider applies to both.
            VerdichtungsKontoAutoCompleteProvider = KontoAutoCompleteProvider;

            // The Kostenstellen and Kostentraeger providers differ only in the boolean passed to
            // the constructor: false here and true for the Kostentraeger one.
            KostenstellenAutoCompleteProvider = new KostenstellenAutoCompleteProvider(_mandantId, false);
            KostentraegerAutoCompleteProvider = new KostenstellenAutoCompleteProvider(_mandantId, true);
        }

        public SteuerschluesselAutoCompleteProvider SteuerschluesselAutoCompleteProvider { get; private set; }
        public KontoAutoCompleteProvider KontoAutoCompleteProvider { get; private set; }
        public KontoAutoCompleteProvider InterimKontoAutoCompleteProvider { get; private set; }
        public KontoAutoCompleteProvider VerdichtungsKontoAutoCompleteProvider { get; private set; }
        public KostenstellenAutoCompleteProvider KostenstellenAutoCompleteProvider { get; private set; }
        public KostenstellenAutoCompleteProvider KostentraegerAutoCompleteProvider { get; private set; }
        public IList<KeyValuePair<Kontenzuordnung, string>> Kontenzuordnungen { get; private set; }
        public IList<KeyValuePair<Kontenzuordnung, string>> Kontenzuordnungen43 { get; private set; }
        public IList<KeyValuePair<Kontenarten, string>> Kontenarten { get; private set; }
        public ObservableCollection<KeyValuePair<Kontenfunktionen, string>> Kontenfunktionen { get; private set; }
        public IList<KeyValuePair<Kontenklassen, string>> Kontenklassen { get; private set; }
        public IList<KeyValuePair<KontenGegenstandswerte, string>> GegenstandswerteBilanz { get; private set; }
        public IList<KeyValuePair<KontenGegenstandswerte, string>> Gegenstandswerte43 { get; private set; }
        public IList<KeyValuePair<KontenVerdichtung, string>> Verdichtungen { get; private set; }
        public IList<KeyValuePair<Steuerbereiche, string>> Steuerbereiche { get; private set; }
        public IList<KeyValuePair<SachkontoUmbKontotyp, string>> Umbuchungsfunktionen { get; private set; }
        public IList<KeyValuePair<KKEEntwicklungsarten, string>> KapKontenEntwicklungsarten { get; private set; }
        public IList<KeyValuePair<Waehrung, string>> Currencies { get; private set; }

        /// <summary>
        /// The reference comparison means that assigning a new list with the same items still
        /// counts as a change. The selection is cleared before notifying, so it never points into a
        /// list that has been replaced.
        /// </summary>
        public IList<BuchungTextbaustein> Textbausteine
        {
            get { return _textbausteine; }
            set
            {
                if (_textbausteine == value)
                {
                    return;
                }

                _textbausteine = value;
                SelectedTextbaustein = null;
                OnPropertyChanged("Textbausteine");
            }
        }

        /// <summary>
        /// Replacing the list clears SelectedWaehrung, in the same way as Textbausteine.
        /// </summary>
        public IList<Currency> Waehrungen
        {
            get { return _waehrungen; }
            set
            {
                if (_waehrungen == value)
                {
                    return;
                }

                _waehrungen = value;
                SelectedWaehrung = null;
                OnPropertyChanged(nameof(Waehrungen));
            }
        }

        /// <summary>
        /// The mapping built by the second InitializeKontoNummerZuordnung overload iterates this
        /// list, so it must be set before that build runs. NewKontoNummer is also notified so that
        /// bindings read it again.
        /// </summary>
        public IList<Kontenplan> Kontenplaene
        {
            get { return _kontenplaene; }
            set
            {
                if (_kontenplaene == value)
                {
                    return;
                }

                _kontenplaene = value;
                SelectedKontenplan = null;
                OnPropertyChanged(nameof(Kontenplaene));
                OnPropertyChanged(nameof(NewKontoNummer));
            }
        }

        /// <summary>
        /// InitializeAutoCompleteProviders reads this value when no mandant is set. Changing it
        /// afterwards does not rebuild the providers.
        /// </summary>
        public Kontenplan SelectedKontenplan
        {
            get { return _selectedKontenplan; }
            set
            {
                if (_selectedKontenplan == value)
                {
                    return;
                }

                _selectedKontenplan = value;
                OnPropertyChanged(nameof(SelectedKontenplan));
            }
        }

        public ValidityFromNavigationModel NavigationModel { get; private set; }

        /// <summary>
        /// The three Disconnected property holders only notify when their reference changes. A
        /// change inside the same instance raises nothing here.
        /// </summary>
        public DisconnectedSachkontoProperties SachkontoProperties
        {
            get { return _sachkontoProperties; }
            set
            {
                if (_sachkontoProperties != value)
                {
                    _sachkontoProperties = value;
                    OnPropertyChanged("SachkontoProperties");
                }
            }
        }

        public DisconnectedSachkontodatenProperties SachkontodatenProperties
        {
            get { return _sachkontodatenProperties; }
            set
            {
                if (_sachkontodatenProperties != value)
                {
                    _sachkontodatenProperties = value;
                    OnPropertyChanged("SachkontodatenProperties");
                }
            }
        }

        public DisconnectedSachkontodatenExProperties SachkontodatenExProperties
        {
            get { return _sachkontodatenExProperties; }
            set
            {
                if (_sachkontodatenExProperties != value)
                {
                    _sachkontodatenExProperties = value;
                    OnPropertyChanged("SachkontodatenExProperties");
                }
            }
        }

        /// <summary>
        /// CurrentChanging runs while the old period data is still stored, and CurrentChanged runs
        /// after the notification. Code hooked into either one therefore sees the old value and
        /// then the new one, in that order.
        /// </summary>
        public Sachkontodaten CurrentDaten
        {
            get { return _currentDaten; }
            set
            {
                if (_currentDaten != value)
                {
                    CurrentChanging();
                    _currentDaten = value;
                    OnPropertyChanged("CurrentDaten");
                    CurrentChanged();
                }
            }
        }

        public Sachkonto ArchivKonto
        {
            get => _archivKonto;
            set
            {
                if (_archivKonto == value)
                {
                    return;
                }

                _archivKonto = value;
                OnPropertyChanged(nameof(ArchivKonto));
            }
        }

        /// <summary>
        /// The field only changes through this setter, and the string literal in the notification
        /// must match the property name for bindings to update.
        /// </summary>
        public bool IsVallaliaArchivKonto
        {
            get { return _isVallaliaArchivKonto; }
            set
            {
                if (_isVallaliaArchivKonto != value)
                {
                    _isVallaliaArchivKonto = value;
                    OnPropertyChanged("IsVallaliaArchivKonto");
                }
            }
        }

        /// <summary>
        /// IsOrHasArchivKonto has no backing field, so both archive setters raise its notification
        /// as well.
        /// </summary>
        public bool IsArchivKonto
        {
            get { return _isArchivKonto; }
            set
            {
                if (_isArchivKonto != value)
                {
                    _isArchivKonto = value;
                    OnPropertyChanged("IsArchivKonto");
                    OnPropertyChanged(nameof(IsOrHasArchivKonto));
                }
            }
        }

        public bool HasArchivKonto
        {
            get { return _hasArchivKonto; }
            set
            {
                if (_hasArchivKonto != value)
                {
                    _hasArchivKonto = value;
                    OnPropertyChanged(nameof(HasArchivKonto));
                    OnPropertyChanged(nameof(IsOrHasArchivKonto));
                }
            }
        }

        /// <summary>
        /// Computed on every read. It is true when either flag is set, for example IsArchivKonto
        /// false and HasArchivKonto true gives true.
        /// </summary>
        public bool IsOrHasArchivKonto => IsArchivKonto || HasArchivKonto;

        public bool HasKam
        {
            get { return _hasKam; }
            set
            {
                if (_hasKam != value)
                {
                    _hasKam = value;
                    OnPropertyChanged("HasKam");
                }
            }
        }

        /// <summary>
        /// The private setter raises no notification, so a binding only sees the value present when
        /// it first reads the property.
        /// </summary>
        public bool HasKamData { get; private set; }

        /// <summary>
        /// The getter is false whenever _forceHideMessage is set, whatever _showInfoMessage holds.
        /// The setter compares and notifies only on _showInfoMessage, so a change to
        /// _forceHideMessage alone raises nothing here.
        /// </summary>
        public bool ShowInfoMessage
        {
            get => _showInfoMessage && !_forceHideMessage;
            set
            {
                if (_showInfoMessage != value)
                {
                    _showInfoMessage = value;
                    OnPropertyChanged(nameof(ShowInfoMessage));
                }
            }
        }

        /// <summary>
        /// Serializes the background loads started by the navigation callback, so two period
        /// changes never assign CurrentDaten at the same time.
        /// </summary>
        private readonly object _navigationLock = new object();

        /// <summary>
        /// Builds the navigation model from _konto, wires its change callback and then loads the
        /// current period data once on the calling thread.
        /// </summary>
        private void InitializeNavigation()
        {
            NavigationModel = _konto.ToNavigationModel();

            // The callback runs on a thread-pool task, not the UI thread, one load at a time. It
            // keeps the previous IsBusy value and restores it in finally, so a busy state set by
            // someone else is not cleared when navigation finishes. The period is assigned on the
            // UI thread. Exceptions are traced and swallowed because nothing awaits the task.
            NavigationModel.NotifyItemChanged = () => System.Threading.Tasks.Task.Run(() => {
                lock (_navigationLock)
                {
                    // The name stands as written. It keeps the IsBusy value seen on entry.
                    var isBudy = IsBusy;

                    try
                    {
                        IsBusy = true;

                        var daten = _konto.CurrentDaten;
                        // The period data is read from _konto off the UI thread. Dispatcher.Invoke
                        // blocks until the UI thread has assigned it, so the lock stays held until
                        // then and a queued load cannot overtake an earlier one.
                        Dispatcher.Invoke(() => CurrentDaten = daten);
                    }
                    catch (Exception exception)
                    {
                        Trace.TraceError($@"{nameof(SachkontoEditViewModel)}.{nameof(InitializeNavigation)}: {exception.Formatted()}");
                    }
                    finally
                    {
                        IsBusy = isBudy;
                    }
                }
            });

            // This first load goes through the CurrentDaten setter, so CurrentChanging and
            // CurrentChanged run here as well.
            CurrentDaten = _konto.CurrentDaten;

            // The NavigationModel auto-property raises nothing on assignment, so its notification
            // is sent by hand once the callback is in place.
            OnPropertyChanged("NavigationModel");
        }

        // ReSharper disable once UnusedMethodReturnValue.Local
        private Task InitializeKontoNummerZuordnung(bool force = false)
        {
            // The mapping is built at most once per view model. The flag is set before the task
            // starts and reset only when building fails, so a failed attempt can be retried on the
            // next tab switch.
            if (_isZuordnungInitalized)
            {
                return Task.CompletedTask;
            }

            if (!force && TabIndex != 5)
            {
                return Task.CompletedTask;
            }

            // The flag is set before the task starts. A second tab switch that arrives while the
            // task is still running then returns at the check above instead of starting a
            // parallel build.
            _isZuordnungInitalized = true;

            return Task.Run(() =>
            {
                try
                {
                    // Unlike the navigation callback, this build does not keep the previous IsBusy
                    // value. It always resets IsBusy to false when done.
                    IsBusy = true;

                    // No archive account is passed, so the models get no archive values from this
                    // path.
                    InitializeKontoNummerZuordnung(_konto, null);
                }
                catch (Exception exception)
                {
                    _isZuordnungInitalized = false;
                    Trace.TraceError($@"{nameof(SachkontoEditViewModel)}.{nameof(InitializeKontoNummerZuordnung)}: {exception.Formatted()}");
                    // The failure is traced and then also reported to the user, and because the
                    // flag was reset above, the next switch to tab 5 tries again.
                    ShowMessageBox(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Rebuilds KontoZuordnungen with one model per Kontenplan. It first unsubscribes the
        /// handler from the models of any earlier list, so replaced models can no longer mark the
        /// account as changed. The ?. skips that step when no list exists yet.
        /// </summary>
        private void InitializeKontoNummerZuordnung(Sachkonto konto, Sachkonto archiv)
        {
            KontoZuordnungen?.ToList().ForEach(x => x.PropertyChanged -= KontoNummerZuordnungChanging);

            var kontoZuordnungen = new List<KontoZuordnungModel>();
            foreach (var kontenplan in _kontenplaene)
            {
                // Models follow the order of _kontenplaene. An empty plan list gives an empty
                // mapping.
                kontoZuordnungen.Add(new KontoZuordnungModel(konto, kontenplan));
            }

            if (archiv != null)
            {
                // Archive values are applied before the handler is attached below. Any
                // PropertyChanged raised while applying them therefore does not mark
                // KontenplanZuordnungen.
                kontoZuordnungen.ForEach(x => x.SetArchivValues(archiv));
            }

            kontoZuordnungen.ForEach(x => x.PropertyChanged += KontoNummerZuordnungChanging);

            KontoZuordnungen = kontoZuordnungen;
        }

        /// <summary>
        /// Ignores which model and which property changed. Any change in any mapping model marks
        /// KontenplanZuordnungen through SetPropertyValue.
        /// </summary>
        private void KontoNummerZuordnungChanging(object sender, PropertyChangedEventArgs args)
        {
            SetPropertyValue(SachkontoDisconnectedProperties.KontenplanZuordnungen, false);
        }

        /// <summary>
        /// A new account gets a fixed title, and an existing one shows Nummer and BezeichnungFibu.
        /// The mandant number is appended in both cases. For example, Nummer "1200",
        /// BezeichnungFibu "Bank" and _mandantNr 10 give "1200 - Bank (Mandant 10)".
        /// </summary>
        protected override void SetTitle()
        {
            Title = (IsNew ? "Sachkonto neu anlegen" : $"{Nummer} - {BezeichnungFibu}")
                    + $" (Mandant {_mandantNr})"
                ;
        }

        /// <summary>
        /// Uses a reference comparison on the search result. The field is stored before
        /// ApplyHauptkontoSettings runs, so those settings are derived from the new Hauptkonto.
        /// </summary>
        public ISearchResult UnterkontoVon
        {
            get { return _unterkontoVon; }
            set
            {
                if (_unterkontoVon == value)
                {
                    return;
                }

                _unterkontoVon = value;

                SetPropertyValue(SachkontoDisconnectedProperties.Hauptkonto, false);
                OnPropertyChanged(nameof(UnterkontoVon));

                ApplyHauptkontoSettings();
            }
        }

        public string Nummer
        {
            get { return _nummer; }
            set
            {
                if (_nummer == value)
                {
                    return;
                }

                _nummer = value;
                OnPropertyChanged("Nummer");
            }
        }

        /// <summary>
        /// Empty or whitespace-only input is stored as null, so "  " and "" both end up as null.
        /// The comparison uses the raw value, so such input still raises a notification when the
        /// field was already null.
        /// </summary>
        public string Indexnummer
        {
            get { return _indexnummer; }
            set
            {
                if (_indexnummer != value)
                {
                    _indexnummer = !string.IsNullOrWhiteSpace(value) ? value : null;
                    OnPropertyChanged("Indexnummer");
                }
            }
        }

        /// <summary>
        /// The comparison uses only the key, so a pair with the same key but another label is
        /// ignored. Unlike the other selection setters, this one calls no SetPropertyValue, so a
        /// new Fachbereich does not mark any disconnected property here.
        /// </summary>
        public KeyValuePair<Kontenfachbereiche, string> SelectedFachbereich
        {
            get { return _selectedFachbereich; }
            set
            {
                if (_selectedFachbereich.Key != value.Key)
                {
                    _selectedFachbereich = value;
                    OnPropertyChanged("SelectedFachbereich");
                }
            }
        }

        /// <summary>
        /// Like the selection setters that follow, it stores the pair, marks its matching
        /// SachkontoDisconnectedProperties entry and notifies only when the key differs.
        /// </summary>
        public KeyValuePair<Kontenzuordnung, string> SelectedKontenzuordnung
        {
            get { return _selectedKontenzuordnung; }
            set
            {
                if (_selectedKontenzuordnung.Key != value.Key)
                {
                    _selectedKontenzuordnung = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.Kontenzuordnung, false);
                    OnPropertyChanged(nameof(SelectedKontenzuordnung));
                }
            }
        }

        public KeyValuePair<Kontenzuordnung, string> SelectedKontenzuordnung43
        {
            get { return _selectedKontenzuordnung43; }
            set
            {
                if (_selectedKontenzuordnung43.Key != value.Key)
                {
                    _selectedKontenzuordnung43 = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.Kontenzuordnung43, false);
                    OnPropertyChanged(nameof(SelectedKontenzuordnung43));
                }
            }
        }

        public KeyValuePair<Kontenarten, string> SelectedKontenart
        {
            get { return _selectedKontenart; }
            set
            {
                if (_selectedKontenart.Key != value.Key)
                {
                    _selectedKontenart = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.Kontenart, false);
                    OnPropertyChanged(nameof(SelectedKontenart));
                }
            }
        }

        /// <summary>
        /// CanIgnoreUstVa is notified as well, so that bindings read it again after the function
        /// changes.
        /// </summary>
        public KeyValuePair<Kontenfunktionen, string> SelectedKontenfunktion
        {
            get { return _selectedKontenfunktion; }
            set
            {
                if (_selectedKontenfunktion.Key != value.Key)
                {
                    _selectedKontenfunktion = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.Funktion, false);
                    OnPropertyChanged(nameof(SelectedKontenfunktion));
                    OnPropertyChanged(nameof(CanIgnoreUstVa));
                }
            }
        }

        public KeyValuePair<Kontenklassen, string> SelectedKontenklasse
        {
            get { return _selectedKontenklasse; }
            set
            {
                if (_selectedKontenklasse.Key != value.Key)
                {
                    _selectedKontenklasse = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.Klasse, false);
                    OnPropertyChanged(nameof(SelectedKontenklasse));
                }
            }
        }

        public KeyValuePair<KontenGegenstandswerte, string> SelectedGegenstandswertBilanz
        {
            get { return _selectedGegenstandswertBilanz; }
            set
            {
                if (_selectedGegenstandswertBilanz.Key != value.Key)
                {
                     _selectedGegenstandswertBilanz = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.GegenstandswertBilanz, false);
                    OnPropertyChanged(nameof(SelectedGegenstandswertBilanz));
                }
            }
        }

        public KeyValuePair<KontenGegenstandswerte, string> SelectedGegenstandswert43
        {
            get { return _selectedGegenstandswert43; }
            set
            {
                if (_selectedGegenstandswert43.Key != value.Key)
                {
                    _selectedGegenstandswert43 = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.Gegenstandswert43, false);
                    OnPropertyChanged(nameof(SelectedGegenstandswert43));
                }
            }
        }

        public KeyValuePair<KKEEntwicklungsarten, string> SelectedKapKontenEntwicklungsart
        {
            get { return _selectedKapKontenEntwicklungsart; }
            set
            {
                if (_selectedKapKontenEntwicklungsart.Key != value.Key)
                {
                    _selectedKapKontenEntwicklungsart = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.Kapitalkontenentwicklung, false);
                    OnPropertyChanged("SelectedKapKontenEntwicklungsart");
                }
            }
        }

        public KeyValuePair<Steuerbereiche, string> SelectedSteuerbereich
        {
            get { return _selectedSteuerbereich; }
            set
            {
                if (_selectedSteuerbereich.Key != value.Key)
                {
                    _selectedSteuerbereich = value;
                    SetPropertyValue(SachkontoDisconnectedProperties.Steuerbereich, false);
                    OnPropertyChanged(nameof(SelectedSteuerbereich));
                }
            }
        }

        /// <summary>
        /// Uses a reference comparison: a different search result object for the same key still
        /// counts as a change and marks Steuerschluessel.
        /// </summary>
        public ISearchResult Steuerschluessel
        {
            get { return _steuerschluessel; }
            set
            {
                if (_steuerschluessel == value)
                {
                    return;
                }

                _steuerschluessel = value;
                SetPropertyValue(SachkontoDisconnectedProperties.Steuerschluessel, false);
                OnPropertyChanged(nameof(Steuerschluessel));
            }
        }
    }
}
