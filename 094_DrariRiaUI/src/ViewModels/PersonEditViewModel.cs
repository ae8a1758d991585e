/*
 * Backs a dialog that creates or edits a person, either natural or juristic. It copies a domain
 * Person into bindable properties and writes them back on save. Either constructor starts
 * Initialize, which loads or keeps the Person on a worker thread and fills lookup lists, bank
 * accounts, contacts and addresses; the UI thread then sets up the validity-range navigation, the
 * title and the focus. Name and the type-specific personal fields belong to one dated record at a
 * time: CurrentChanging stores the form into the record being left, and CurrentChanged fills the
 * form from the new one. ApplyingAsync writes everything back and saves through the repository.
 */
using Vallalia.BusinessObjects;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Linq;
using Vallalia.Properties;
using DrariRia.UI.Models;
using DrariRia.UI.Views;
using Vallalia.Vertragsplatzverwaltung.ViewModel;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace DrariRia.UI.ViewModels
{
    /// <summary>
    /// Edit model for one Person. The form fields mirror either the Person itself (addresses,
    /// dates, letter fields) or the dated record held in _current (names, titles, family status and
    /// the like), and each group is written back by a different method.
    /// </summary>
    internal class PersonEditViewModel : DialogEditViewModelBase
    {
        /// <summary>
        /// Stays 0 when the create constructor is used, which makes Initialize skip loading and
        /// keep the Person built in that constructor.
        /// </summary>
        private readonly long _personId;

        /// <summary>
        /// The dated record whose values the form currently shows. It is only replaced through the
        /// navigation callback, so CurrentChanging always writes into the record the user was
        /// editing.
        /// </summary>
        private Personendaten _current;

        /// <summary>
        /// Fixed list of three entries exposed to the view; nothing in this class reads it.
        /// </summary>
        public IList<string> Briefanreden { get; } = new List<string>()
        {
            "r Herr *,",
            " Frau *,",
            " Damen und Herren,",
        };

        /// <summary>
        /// Errors for the dated record being shown. Its count is pushed to the navigation model,
        /// not added into HasValidationErrors.
        /// </summary>
        public IDictionary<string, string> ValidationErrorsCurrent { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Errors that apply to the person as a whole. Its count is part of HasValidationErrors.
        /// </summary>
        public IDictionary<string, string> ValidationErrorsCommon { get; } = new Dictionary<string, string>();

        #region ctor + Init

        /// <summary>
        /// Create path: builds an empty natural or juristic person owned by the given mandant (0
        /// when mandantId is null) and starts the same asynchronous initialization as the edit
        /// path.
        /// </summary>
        public PersonEditViewModel(bool createNatuerlichePerson, PersonArt art, long? mandantId, string name = null)
        {
            if (createNatuerlichePerson)
            {
                Person = new NatuerlichePerson();
            }
            else
            {
                Person = new JuristischePerson();
            }

            Person.OwnerMandantId = mandantId.GetValueOrDefault();
            Person.Art = art;

            // Set before Initialize starts, so the indexer suppresses validation messages while
            // the form is being filled.
            _isInitializing = true;
            IsNew = true;
            // The first continuation runs only if Initialize did not fault, because on failure
            // Initialize has already shown the error and closed the dialog. ExecuteSynchronously
            // keeps it on the thread that finished the task, and Dispatcher.Invoke then moves the
            // UI work to the dispatcher thread.
            Initialize().ContinueWith(_ =>
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    InitializeNavigation(null);
                    SetTitle();

                    // The optional name is applied after navigation has been set up. It is
                    // assigned last because loading the first record through CurrentChanged
                    // overwrites Name1.
                    Name1 = name;

                    FocusFirstElement();
                }));
            }, TaskContinuationOptions.NotOnFaulted |
               TaskContinuationOptions.ExecuteSynchronously).ContinueWith(_ =>
            {
                _isInitializing = false;
                OnPropertyChanged(() => Name1);
            });
        }

        /// <summary>
        /// Edit path: loads the person with the given id. stichtag is passed to the navigation
        /// model, which uses it to choose the initial dated record.
        /// </summary>
        public PersonEditViewModel(long personId, DateTime? stichtag = null)
        {
            _personId = personId;
            _isInitializing = true;
            IsNew = false;
            Initialize().ContinueWith(_ =>
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    InitializeNavigation(stichtag);
                    SetTitle();

                    FocusFirstElement();
                }));
            },
            TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously
            ).ContinueWith(_ =>
            {
                _isInitializing = false;
                OnPropertyChanged(() => Name1);
            });
        }

        /// <summary>
        /// Fills the enum lookup lists on the calling thread, then does all repository work on the
        /// thread pool. The returned task faults on any load error, and the constructors rely on
        /// that to skip the UI setup.
        /// </summary>
        private Task Initialize()
        {
            InitializeSectionLists();

            return Task.Run(() =>
            {
                try
                {
                    // IsBusy covers the whole load and is reset in finally, even when an exception
                    // is rethrown.
                    IsBusy = true;

                    // Only a positive id triggers a load; for a new person the instance from the
                    // constructor is used unchanged.
                    if (_personId > 0)
                    {
                        // Laden ..
                        using (IPersonRepository repository = ResolveRepository<IPersonRepository>())
                        {
                            Person = repository.GetEditablePerson(_personId);
                            OnPropertyChanged(() => Person);
                        }
                    }

                    // Catches both a repository that returns null and an edit constructor called
                    // with an id of 0 or less, since Person is never set on that path.
                    if (Person == null)
                    {
                        throw new Exception("Die Person konnte nicht geladen bzw. erstellt werden: " + _personId);
                    }

                    using (ILandRepository repository = ResolveRepository<ILandRepository>())
                    {
                        // A new Land with only the nationality text set is placed at index 0.
                        // CurrentChanged falls back to the first entry when no stored nationality
                        // matches, so this placeholder is what gets selected then.
                        Laender = repository.GetLaender().InsertItem(0,
                            new Land { BezeichnungStaatsangehoerigkeit = "unbekannt" });
                    }

                    // Filters twice: first the assignments that are not deleted, then the bank
                    // accounts themselves that are not deleted. This produces the working list
                    // that ApplyingAsync later compares against the Person.
                    BankAccounts = new ObservableCollection<Bankverbindung>(Person.Bankverbindungen.FindAll(x => !x.Geloescht)
                        .Select(x => x.Eigenschaft)
                        .Where(x => !x.Geloescht));

                    Contacts = new ObservableCollection<Kontakt>(Person.Kontakte.FindAll(x => !x.Geloescht)
                        .Select(x => x.Eigenschaft)
                        .Where(x => !x.Geloescht));

                    // The concrete type decides which address slots and dates are loaded and sets
                    // IsNatuerlich. Any other Person subtype aborts the load.
                    if (Person is NatuerlichePerson natPer)
                    {
                        InitializeNatuerlich(natPer);
                    }
                    else if (Person is JuristischePerson jurPer)
                    {
                        InitializeJuristisch(jurPer);
                    }
                    else
                    {
                        throw new Exception("Die geladene Person ist weder natürlich noch juristisch: " + _personId);
                    }

                    Briefanrede1 = Person.Briefanrede;
                    Briefanrede2 = Person.Briefanrede2;
                    Zusatztext = Person.Zusatztext;

                    // Called again here so that, on the edit path, the title includes the loaded
                    // name; the UI continuation calls it once more.
                    SetTitle();
                }
                catch (Exception ex)
                {
                    // The error is logged, and the message box callback closes the dialog when the
                    // user dismisses it. It is then rethrown so the task faults and the
                    // constructor skips navigation setup.
                    Trace.TraceError("PersonEditViewModel.ApplyingAsync: " + ex.Formatted());

                    ShowMessageBox(ex, _ =>
                    {
                        Close(null, true);
                    });

                    throw;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Runs before the worker thread starts, so the lookup lists and default selections exist
        /// before any binding reads them. The backing fields are written directly, so no change
        /// notifications or validation fire.
        /// </summary>
        private void InitializeSectionLists()
        {
            Anreden = EnumHelper.GetValues<Geschlechter>();
            Familienstaende = EnumHelper.GetValues<Familienstaende>();
            Konfessionen = EnumHelper.GetValues<Konfessionen>();

            _selectedAnrede = Anreden.FirstOrDefault();
            _selectedFamilienstand = Familienstaende.FirstOrDefault();
            _selectedKonfession = Konfessionen.FirstOrDefault();
        }

        /// <summary>
        /// Loads the fields for a juristic person. DateTime.MinValue is the stored form of "no
        /// date" and is shown as null; ApplyJuristisch maps null back to MinValue.
        /// </summary>
        private void InitializeJuristisch(JuristischePerson person)
        {
            IsNatuerlich = false;

            Gruendungsdatum = person.Gruendungsdatum == DateTime.MinValue ? null : (DateTime?)person.Gruendungsdatum;
            Liquiditationsdatum = person.Liquidationsdatum == DateTime.MinValue
                ? null
                : (DateTime?)person.Liquidationsdatum;

            // Six address slots are checked in a fixed order, and only those that are present
            // become rows. A company with only a billing address therefore gets a single
            // Rechnungsanschrift row.
            List<AnschriftEditModel> list = new List<AnschriftEditModel>();
            InitializeAdresses(list, AnschriftEditType.Unternehmensanschrift, person.AnschriftUntern?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Rechnungsanschrift, person.AnschriftRechnung?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Lieferanschrift, person.AnschriftLieferung?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Abholanschrift, person.AnschriftAbholung?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Zustellanschrift, person.AnschriftZustelllung?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Postfachanschrift, person.AnschriftPostfach?.Eigenschaft);
            Anschriften = new ObservableCollection<AnschriftEditModel>(list);
        }

        /// <summary>
        /// Loads the fields for a natural person, with the same MinValue-to-null mapping for the
        /// birth date.
        /// </summary>
        private void InitializeNatuerlich(NatuerlichePerson person)
        {
            IsNatuerlich = true;

            Geburtsdatum = person.Geburtsdatum == DateTime.MinValue ? null : (DateTime?)person.Geburtsdatum;
            Geburtsname = person.Geburtsname;
            Geburtsort = person.Geburtsort;

            // Eight slots are checked here; home and holiday addresses exist only for natural
            // persons.
            List<AnschriftEditModel> list = new List<AnschriftEditModel>();
            InitializeAdresses(list, AnschriftEditType.Wohnanschrift, person.AnschriftWohnort?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Unternehmensanschrift, person.AnschriftUntern?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Rechnungsanschrift, person.AnschriftRechnung?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Lieferanschrift, person.AnschriftLieferung?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Abholanschrift, person.AnschriftAbholung?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Zustellanschrift, person.AnschriftZustelllung?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Urlaubsanschrift, person.AnschriftUrlaub?.Eigenschaft);
            InitializeAdresses(list, AnschriftEditType.Postfachanschrift, person.AnschriftPostfach?.Eigenschaft);
            Anschriften = new ObservableCollection<AnschriftEditModel>(list);
        }

        /// <summary>
        /// Builds the navigation over the person's dated records and installs the callback that
        /// swaps the form between records. It must run after Initialize, because it reads Person
        /// and the lookup lists that CurrentChanged uses.
        /// </summary>
        private void InitializeNavigation(DateTime? stichtag)
        {
            NavigationModel = Person.ToNavigationModel(stichtag);
            // When the same record is reported again, nothing happens, so the form is not saved
            // and reloaded over itself. Example: switching from record A to B first copies the
            // edits into A, then sets _current to B and shows B's values.
            NavigationModel.NotifyItemChanged = daten =>
            {
                if (_current == daten)
                {
                    return;
                }

                CurrentChanging();
                _current = daten;
                CurrentChanged();
            };
            // Fires the callback for the initial record, which fills the form through
            // CurrentChanged.
            NavigationModel.NotifyCurrentItemChanged();

            OnPropertyChanged(() => NavigationModel);
        }

        /// <summary>
        /// Adds one row for the given type when the address exists. A null address adds nothing, so
        /// Anschriften holds only the slots that are in use.
        /// </summary>
        private void InitializeAdresses(IList<AnschriftEditModel> list, AnschriftEditType type, Anschrift anschrift)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            if (anschrift == null)
            {
                return;
            }

            list.Add(new AnschriftEditModel { Type = type, Anschrift = anschrift });
        }

        #endregion


        #region Properties

        /// <summary>
        /// For an existing person the full name is appended and the result is trimmed. With an
        /// empty name, for example, the title becomes "Person bearbeiten:" with no trailing space.
        /// </summary>
        protected override void SetTitle()
        {
            Title = IsNew ? "Person neu anlegen" : ("Person bearbeiten: " + Person.GetFullName()).Trim();
        }

        /// <summary>
        /// Set by a constructor or by the load in Initialize. On the edit path it stays null until
        /// the load has finished.
        /// </summary>
        public Person Person { get; private set; }

        public long Id
        {
            get { return Person.Id; }
        }

        public bool IsNatuerlich { get; private set; }

        /// <summary>
        /// Derived from IsNatuerlich, so exactly one of the two is true after loading.
        /// </summary>
        public bool IsJuristisch
        {
            get { return !IsNatuerlich; }
        }

        /// <summary>
        /// Nationality choices, with the placeholder entry at index 0.
        /// </summary>
        public IList<Land> Laender { get; private set; }

        public IList<KeyValuePair<Geschlechter, string>> Anreden { get; private set; }
        public IList<KeyValuePair<Familienstaende, string>> Familienstaende { get; private set; }
        public IList<KeyValuePair<Konfessionen, string>> Konfessionen { get; private set; }

        private ValidityRangeNavigationModel<Personendaten> _navigationModel;

        /// <summary>
        /// Holds the dated records of the person; the setter raises a change only when a different
        /// instance is assigned.
        /// </summary>
        public ValidityRangeNavigationModel<Personendaten> NavigationModel
        {
            get { return _navigationModel; }
            set
            {
                if (_navigationModel != value)
                {
                    _navigationModel = value;
                    OnPropertyChanged(() => NavigationModel);
                }
            }
        }

        private string _name1;

        /// <summary>
        /// Belongs to the current dated record: CurrentChanged fills it and CurrentChanging writes
        /// it back. It is validated by the indexer as a required field.
        /// </summary>
        public string Name1
        {
            get { return _name1; }
            set
            {
                if (_name1 != value)
                {
                    _name1 = value;
                    OnPropertyChanged(() => Name1);
                }
            }
        }

        private string _name2;

        public string Name2
        {
            get { return _name2; }
            set
            {
                if (_name2 != value)
                {
                    _name2 = value;
                    OnPropertyChanged(() => Name2);
                }
            }
        }

        private string _briefanrede1;

        /// <summary>
        /// Briefanrede1, Briefanrede2 and Zusatztext belong to the Person rather than to a dated
        /// record, so they are loaded once in Initialize and written back directly in
        /// ApplyingAsync.
        /// </summary>
        public string Briefanrede1
        {
            get { return _briefanrede1; }
            set
            {
                if (_briefanrede1 != value)
                {
                    _briefanrede1 = value;
                    OnPropertyChanged(() => Briefanrede1);
                }
            }
        }

        private string _briefanrede2;

        public string Briefanrede2
        {
            get { return _briefanrede2; }
            set
            {
                if (_briefanrede2 != value)
                {
                    _briefanrede2 = value;
                    OnPropertyChanged(() => Briefanrede2);
                }
            }
        }

        private string _zusatztext;

        public string Zusatztext
        {
            get { return _zusatztext; }
            set
            {
                if (_zusatztext != value)
                {
                    _zusatztext = value;
                    OnPropertyChanged(() => Zusatztext);
                }
            }
        }

        private KeyValuePair<Geschlechter, string> _selectedAnrede;

        /// <summary>
        /// Equality is checked on the enum key only, so assigning a pair with the same key but
        /// different text keeps the old pair and raises nothing. SelectedFamilienstand and
        /// SelectedKonfession behave the same way.
        /// </summary>
        public KeyValuePair<Geschlechter, string> SelectedAnrede
        {
            get { return _selectedAnrede; }
            set
            {
                if (_selectedAnrede.Key != value.Key)
                {
                    _selectedAnrede = value;
                    OnPropertyChanged(() => SelectedAnrede);
                }
            }
        }

        private string _titel1;

        public string Titel1
        {
            get { return _titel1; }
            set
            {
                if (_titel1 != value)
                {
                    _titel1 = value;
                    OnPropertyChanged(() => Titel1);
                }
            }
        }

        private string _titel2;

        public string Titel2
        {
            get { return _titel2; }
            set
            {
                if (_titel2 != value)
                {
                    _titel2 = value;
                    OnPropertyChanged(() => Titel2);
                }
            }
        }

        private string _titel3;

        public string Titel3
        {
            get { return _titel3; }
            set
            {
                if (_titel3 != value)
                {
                    _titel3 = value;
                    OnPropertyChanged(() => Titel3);
                }
            }
        }

        private string _titel4;

        public string Titel4
        {
            get { return _titel4; }
            set
            {
                if (_titel4 != value)
                {
                    _titel4 = value;
                    OnPropertyChanged(() => Titel4);
                }
            }
        }

        private string _vorname1;

        public string Vorname1
        {
            get { return _vorname1; }
            set
            {
                if (_vorname1 != value)
                {
                    _vorname1 = value;
                    OnPropertyChanged(() => Vorname1);
                }
            }
        }

        private string _vorname2;

        public string Vorname2
        {
            get { return _vorname2; }
            set
            {
                if (_vorname2 != value)
                {
                    _vorname2 = value;
                    OnPropertyChanged(() => Vorname2);
                }
            }
        }

        private DateTime? _geburtsdatum;

        /// <summary>
        /// Null here stands for DateTime.MinValue on the Person.
        /// </summary>
        public DateTime? Geburtsdatum
        {
            get { return _geburtsdatum; }
            set
            {
                if (_geburtsdatum != value)
                {
                    _geburtsdatum = value;
                    OnPropertyChanged(() => Geburtsdatum);
                }
            }
        }

        private string _geburtsname;

        public string Geburtsname
        {
            get { return _geburtsname; }
            set
            {
                if (_geburtsname != value)
                {
                    _geburtsname = value;
                    OnPropertyChanged(() => Geburtsname);
                }
            }
        }

        private string _geburtsort;

        public string Geburtsort
        {
            get { return _geburtsort; }
            set
            {
                if (_geburtsort != value)
                {
                    _geburtsort = value;
                    OnPropertyChanged(() => Geburtsort);
                }
            }
        }

        private KeyValuePair<Familienstaende, string> _selectedFamilienstand;

        public KeyValuePair<Familienstaende, string> SelectedFamilienstand
        {
            get { return _selectedFamilienstand; }
            set
            {
                if (_selectedFamilienstand.Key != value.Key)
                {
                    _selectedFamilienstand = value;
                    OnPropertyChanged(() => SelectedFamilienstand);
                }
            }
        }

        private DateTime? _familienstandSeit;

        /// <summary>
        /// Part of the dated record; null is stored as DateTime.MinValue by CurrentChanging.
        /// </summary>
        public DateTime? FamilienstandSeit
        {
            get { return _familienstandSeit; }
            set
            {
                if (_familienstandSeit != value)
                {
                    _familienstandSeit = value;
                    OnPropertyChanged(() => FamilienstandSeit);
                }
            }
        }

        private Land _selectedLand;

        /// <summary>
        /// Compared by reference, so only an instance from Laender counts as a change.
        /// </summary>
        public Land SelectedLand
        {
            get { return _selectedLand; }
            set
            {
                if (_selectedLand != value)
                {
                    _selectedLand = value;
                    OnPropertyChanged(() => SelectedLand);
                }
            }
        }

        private KeyValuePair<Konfessionen, string> _selectedKonfession;

        public KeyValuePair<Konfessionen, string> SelectedKonfession
        {
            get { return _selectedKonfession; }
            set
            {
                if (_selectedKonfession.Key != value.Key)
                {
                    _selectedKonfession = value;
                    OnPropertyChanged(() => SelectedKonfession);
                }
            }
        }

        private string _erlernterBeruf;

        public string ErlernterBeruf
        {
            get { return _erlernterBeruf; }
            set
            {
                if (_erlernterBeruf != value)
                {
                    _erlernterBeruf = value;
                    OnPropertyChanged(() => ErlernterBeruf);
                }
            }
        }

        private string _ausgeuebterBeruf;

        public string AusgeuebterBeruf
        {
            get { return _ausgeuebterBeruf; }
            set
            {
                if (_ausgeuebterBeruf != value)
                {
                    _ausgeuebterBeruf = value;
                    OnPropertyChanged(() => AusgeuebterBeruf);
                }
            }
        }

        private string _branche;

        public string Branche
        {
            get { return _branche; }
            set
            {
                if (_branche != value)
                {
                    _branche = value;
                    OnPropertyChanged(() => Branche);
                }
            }
        }

        private DateTime? _gruendungsdatum;

        /// <summary>
        /// Null here stands for DateTime.MinValue on the Person, both when loading and when saving.
        /// </summary>
        public DateTime? Gruendungsdatum
        {
            get { return _gruendungsdatum; }
            set
            {
                if (_gruendungsdatum != value)
                {
                    _gruendungsdatum = value;
                    OnPropertyChanged(() => Gruendungsdatum);
                }
            }
        }

        private DateTime? _liquiditationsdatum;

        public DateTime? Liquiditationsdatum
        {
            get { return _liquiditationsdatum; }
            set
            {
                if (_liquiditationsdatum != value)
                {
                    _liquiditationsdatum = value;
                    OnPropertyChanged(() => Liquiditationsdatum);
                }
            }
        }

        private ObservableCollection<Bankverbindung> _bankAccounts;

        /// <summary>
        /// Working copy of the person's active bank accounts. On save, entries with Id 0 are added,
        /// and saved accounts missing from this list are marked deleted.
        /// </summary>
        public ObservableCollection<Bankverbindung> BankAccounts
        {
            get { return _bankAccounts; }
            set
            {
                if (_bankAccounts != value)
                {
                    _bankAccounts = value;
                    OnPropertyChanged(() => BankAccounts);
                }
            }
        }

        private ObservableCollection<Kontakt> _contacts;

        /// <summary>
        /// Working copy of the person's active contacts, reconciled the same way as BankAccounts on
        /// save.
        /// </summary>
        public ObservableCollection<Kontakt> Contacts
        {
            get { return _contacts; }
            set
            {
                if (_contacts != value)
                {
                    _contacts = value;
                    OnPropertyChanged(() => Contacts);
                }
            }
        }

        private ObservableCollection<AnschriftEditModel> _anschriften;

        /// <summary>
        /// One row per address slot in use. GetAnschrift looks rows up by type, so each type should
        /// occur at most once.
        /// </summary>
        public ObservableCollection<AnschriftEditModel> Anschriften
        {
            get { return _anschriften; }
            set
            {
                if (_anschriften != value)
                {
                    _anschriften = value;
                    OnPropertyChanged(() => Anschriften);
                }
            }
        }

        #endregion


        #region Get + Set Daten

        /// <summary>
        /// Copies the form into the record being left. Name1 and Name2 go to every record type, and
        /// the remaining fields only to the matching natural or juristic record. Without this call,
        /// edits made before switching records or saving would be lost.
        /// </summary>
        private void CurrentChanging()
        {
            if (_current == null)
            {
                return;
            }

            _current.Name1 = Name1;
            _current.Name2 = Name2;

            if (_current is NatPersDaten natPer)
            {
                natPer.Geschlecht = SelectedAnrede.Key;
                natPer.Titel1 = Titel1;
                natPer.Titel2 = Titel2;
                natPer.Titel3 = Titel3;
                natPer.Titel4 = Titel4;
                natPer.Vorname1 = Vorname1;
                natPer.Vorname2 = Vorname2;

                natPer.Familienstand = SelectedFamilienstand.Key;
                // A cleared date is stored as DateTime.MinValue, the same marker that
                // CurrentChanged turns back into null.
                natPer.FamilienstandSeit = FamilienstandSeit ?? DateTime.MinValue;

                // With no nationality selected, 0 is stored. Selecting the placeholder stores
                // whatever Id that new Land carries.
                natPer.StaatsangehoerigId = SelectedLand?.Id ?? 0L;

                natPer.Konfession = SelectedKonfession.Key;
                natPer.BerufErlernt = ErlernterBeruf;
                natPer.BerufTaetig = AusgeuebterBeruf;
            }

            if (_current is JurPersDaten jurPer)
            {
                jurPer.Branche = Branche;
            }
        }

        /// <summary>
        /// Fills the form from the new record. Each assignment goes through a property setter, so
        /// the view is notified of every field that changed.
        /// </summary>
        private void CurrentChanged()
        {
            if (_current == null)
            {
                return;
            }

            Name1 = _current.Name1;
            Name2 = _current.Name2;

            switch (_current)
            {
                case NatPersDaten nat:
                    Titel1 = nat.Titel1;
                    Titel2 = nat.Titel2;
                    Titel3 = nat.Titel3;
                    Titel4 = nat.Titel4;
                    Vorname1 = nat.Vorname1;
                    Vorname2 = nat.Vorname2;

                    FamilienstandSeit = nat.FamilienstandSeit == DateTime.MinValue
                        ? null
                        : (DateTime?)nat.FamilienstandSeit;

                    // Falls back to the first country, which is the placeholder, when the stored
                    // id matches no entry.
                    SelectedLand = Laender.FirstOrDefault(x => x.Id == nat.StaatsangehoerigId)
                                   ?? Laender.FirstOrDefault();

                    ErlernterBeruf = nat.BerufErlernt;
                    AusgeuebterBeruf = nat.BerufTaetig;

                    // InsertItem adds the list's first entry as fallback to the filtered sequence,
                    // so a stored value without a match still yields a valid selection. The same
                    // pattern is used for family status and confession.
                    SelectedAnrede = Anreden
                        .Where(x => x.Key == nat.Geschlecht)
                        .InsertItem(Anreden.FirstOrDefault())
                        .FirstOrDefault();
                    SelectedFamilienstand = Familienstaende
                        .Where(x => x.Key == nat.Familienstand)
                        .InsertItem(Familienstaende.FirstOrDefault())
                        .FirstOrDefault();
                    SelectedKonfession = Konfessionen
                        .Where(x => x.Key == nat.Konfession)
                        .InsertItem(Konfessionen.FirstOrDefault())
                        .FirstOrDefault();
                    break;

                case JurPersDaten jurPer:
                    Branche = jurPer.Branche;
                    break;
            }
        }

        /// <summary>
        /// Returns the address row of the given type as its base type, or null when no row exists.
        /// </summary>
        private Anschrift GetAnschrift(AnschriftEditType type)
        {
            return GetAnschrift<Anschrift>(type);
        }

        /// <summary>
        /// OfType returns null when the row's address is not a T; SetAnschrift then handles that
        /// slot as having no new address. SingleOrDefault throws when two rows share the type.
        /// </summary>
        private T GetAnschrift<T>(AnschriftEditType type) where T : Anschrift
        {
            return Anschriften.Where(x => x.Type == type).Select(x => x.Anschrift).OfType<T>().SingleOrDefault();
        }

        /// <summary>
        /// Writes the person-level fields of a natural person. It returns at once for a juristic
        /// person, so it can be called unconditionally next to ApplyJuristisch.
        /// </summary>
        private void ApplyNatuerlich()
        {
            if (!(Person is NatuerlichePerson natPer))
            {
                return;
            }

            natPer.Geburtsdatum = Geburtsdatum ?? DateTime.MinValue;
            natPer.Geburtsname = Geburtsname;
            natPer.Geburtsort = Geburtsort;

            // Home, delivery and pickup addresses are read as StrassenAnschrift, and the PO box as
            // PostfachAnschrift; the other slots accept any Anschrift.
            SetAnschrift(natPer.AnschriftWohnort, GetAnschrift<StrassenAnschrift>(AnschriftEditType.Wohnanschrift),
                natPer.SetAnschriftWohnort);
            SetAnschrift(natPer.AnschriftUntern, GetAnschrift(AnschriftEditType.Unternehmensanschrift),
                natPer.SetAnschriftUntern);
            SetAnschrift(natPer.AnschriftRechnung, GetAnschrift(AnschriftEditType.Rechnungsanschrift),
                natPer.SetAnschriftRechnung);
            SetAnschrift(natPer.AnschriftLieferung, GetAnschrift<StrassenAnschrift>(AnschriftEditType.Lieferanschrift),
                natPer.SetAnschriftLieferung);
            SetAnschrift(natPer.AnschriftAbholung, GetAnschrift<StrassenAnschrift>(AnschriftEditType.Abholanschrift),
                natPer.SetAnschriftAbholung);
            SetAnschrift(natPer.AnschriftZustelllung, GetAnschrift(AnschriftEditType.Zustellanschrift),
                natPer.SetAnschriftZustelllung);
            SetAnschrift(natPer.AnschriftUrlaub, GetAnschrift(AnschriftEditType.Urlaubsanschrift),
                natPer.SetAnschriftUrlaub);
            SetAnschrift(natPer.AnschriftPostfach, GetAnschrift<PostfachAnschrift>(AnschriftEditType.Postfachanschrift),
                natPer.SetAnschriftPostfach);
        }

        /// <summary>
        /// Counterpart to ApplyNatuerlich for juristic persons, with the six slots that exist there
        /// and the same MinValue mapping for null dates.
        /// </summary>
        private void ApplyJuristisch()
        {
            if (!(Person is JuristischePerson jurPer))
            {
                return;
            }

            jurPer.Gruendungsdatum = Gruendungsdatum ?? DateTime.MinValue;
            jurPer.Liquidationsdatum = Liquiditationsdatum ?? DateTime.MinValue;

            SetAnschrift(jurPer.AnschriftUntern, GetAnschrift(AnschriftEditType.Unternehmensanschrift),
                jurPer.SetAnschriftUntern);
            SetAnschrift(jurPer.AnschriftRechnung, GetAnschrift(AnschriftEditType.Rechnungsanschrift),
                jurPer.SetAnschriftRechnung);
            SetAnschrift(jurPer.AnschriftLieferung, GetAnschrift<StrassenAnschrift>(AnschriftEditType.Lieferanschrift),
                jurPer.SetAnschriftLieferung);
            SetAnschrift(jurPer.AnschriftAbholung, GetAnschrift<StrassenAnschrift>(AnschriftEditType.Abholanschrift),
                jurPer.SetAnschriftAbholung);
            SetAnschrift(jurPer.AnschriftZustelllung, GetAnschrift(AnschriftEditType.Zustellanschrift),
                jurPer.SetAnschriftZustelllung);
            SetAnschrift(jurPer.AnschriftPostfach, GetAnschrift<PostfachAnschrift>(AnschriftEditType.Postfachanschrift),
                jurPer.SetAnschriftPostfach);
        }

        /// <summary>
        /// Reconciles one address slot. With no old address and a new one that is null or
        /// unchanged, nothing happens. A removed address marks both the assignment and the address
        /// as deleted; otherwise the new address is set for the full range MinValue to MaxValue.
        /// </summary>
        private static void SetAnschrift<T>(StichtagZuordnung<T> alt, T neu, Action<T, DateTime, DateTime> actionSetAnschrift)
            where T : Anschrift
        {
            // An empty slot is read as null, so both a missing assignment and one without an
            // address count as "no old address".
            var altData = alt == null ? default(T) : alt.Eigenschaft;

            if (altData == null)
            {
                if (neu == null || !neu.Changed)
                {
                    return;
                }
            }

            // This point is only reached with a null new address when an old address exists, so
            // alt is not null here.
            if (neu == null)
            {
                alt.Geloescht = true;
                alt.Eigenschaft.Geloescht = true;
                return;
            }

            actionSetAnschrift(neu, DateTime.MinValue, DateTime.MaxValue);
        }

        #endregion


        /// <summary>
        /// Saves the dialog. It returns false when a save is already running, when the owner is not
        /// an IPersonEditDialog, when the view refuses its changes, or when saving throws;
        /// otherwise it returns true.
        /// </summary>
        protected override async Task<bool> ApplyingAsync(bool wantsToClose)
        {
            // Guards against a second save starting while the first, or the initial load, still
            // holds IsBusy.
            if (IsBusy)
            {
                return false;
            }

            try
            {
                IsBusy = true;

                return await Task.Run(() =>
                {
                    if (!(Owner is IPersonEditDialog view))
                    {
                        return false;
                    }

                    // Gives the view a chance to commit its pending edits or block the save,
                    // before the view model copies its own fields.
                    if (!view.ApplyChanges())
                    {
                        return false;
                    }

                    Person.Briefanrede = Briefanrede1;
                    Person.Briefanrede2 = Briefanrede2;
                    Person.Zusatztext = Zusatztext;

                    ApplyNatuerlich();
                    ApplyJuristisch();
                    // Flushes the form into the record being shown, because those fields reach the
                    // Person only through this call.
                    CurrentChanging();


                    // A saved contact (its Id above 0) that is no longer in Contacts has its
                    // assignment marked deleted. Example: contacts 5 and 7 are saved and the list
                    // holds only 7, so the assignment of 5 is flagged.
                    Person.Kontakte.FindAll(_ => true)
                        .Where(x => x.Eigenschaft?.Id > 0 && Contacts.All(y => x.EigenschaftId != y.Id))
                        .ForEach(x => x.Geloescht = true);

                    // Contacts still at Id 0 are new and are attached for the full date range.
                    foreach (Kontakt contact in Contacts.Where(x => x.Id == 0))
                    {
                        Person.AddKontakte(contact, DateTime.MinValue, DateTime.MaxValue);
                    }

                    // Same reconciliation for bank accounts: saved ones dropped from the list are
                    // marked deleted, and new ones are added afterwards.
                    Person.Bankverbindungen.FindAll(_ => true)
                        .Where(x => x.Eigenschaft?.Id > 0 && BankAccounts.All(y => x.EigenschaftId != y.Id))
                        .ForEach(x => x.Geloescht = true);

                    foreach (Bankverbindung bank in BankAccounts.Where(x => x.Id == 0))
                    {
                        Person.AddBankverbindungen(bank, DateTime.MinValue, DateTime.MaxValue);
                    }

                    using (IPersonRepository repository = ResolveRepository<IPersonRepository>())
                    {
                        // SavePerson reports whether anything was written. HasSavedChanges stays
                        // true once any save wrote data, and IsNew is cleared by the first save
                        // that does. Example: the first save of a new person returns true, so
                        // IsNew becomes false and stays false after later saves.
                        bool hasChanges = repository.SavePerson(Person);
                        HasSavedChanges |= hasChanges;
                        IsNew &= !hasChanges;
                    }

                    return true;
                });
            }
            catch (Exception e)
            {
                Trace.TraceError("PersonEditViewModel.ApplyingAsync: " + e.Formatted());

                var msgException = new Exception("Es ist ein Fehler beim Speichern aufgetreten.\n" + e.Message, e);
                ShowMessageBox(msgException, map: false);

                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// True when any person-level, bank, contact or address error exists. Example: one missing
        /// name and no other errors gives 1, so the value is true.
        /// </summary>
        public override bool HasValidationErrors => (ValidationErrorsCommon.Count +
                                                     ValidationErrorsBankCount +
                                                     ValidationErrorsKontaktCount +
                                                     ValidationErrorsAnschriftCount) > 0;
        
        private int _validationErrorsAnschriftCount;

        /// <summary>
        /// Each count setter also raises HasValidationErrors, because that value is derived from
        /// all the counts.
        /// </summary>
        public int ValidationErrorsBankCount
        {
            get { return _validationErrorsBankCount; }
            set
            {
                if (_validationErrorsBankCount != value)
                {
                    _validationErrorsBankCount = value;
                    OnPropertyChanged(() => ValidationErrorsBankCount);
                    OnPropertyChanged(() => HasValidationErrors);
                }
            }
        }

        public int ValidationErrorsAnschriftCount
        {
            get { return _validationErrorsAnschriftCount; }
            set
            {
                if (_validationErrorsAnschriftCount != value)
                {
                    _validationErrorsAnschriftCount = value;
                    OnPropertyChanged(() => ValidationErrorsAnschriftCount);
                    OnPropertyChanged(() => HasValidationErrors);
                }
            }
        }

        private int _validationErrorsKontaktCount;

        public int ValidationErrorsKontaktCount
        {
            get { return _validationErrorsKontaktCount; }
            set
            {
                if (_validationErrorsKontaktCount != value)
                {
                    _validationErrorsKontaktCount = value;
                    OnPropertyChanged(() => ValidationErrorsKontaktCount);
                    OnPropertyChanged(() => HasValidationErrors);
                }
            }
        }

        private int _validationErrorsBankCount;

        /// <summary>
        /// True from construction until the init continuations finish; while set, the indexer
        /// reports no errors.
        /// </summary>
        private bool _isInitializing;

        /// <summary>
        /// Pushes the number of errors for the shown record to the navigation model. It does
        /// nothing before navigation exists.
        /// </summary>
        private void SetCurrentErrors()
        {
            if (NavigationModel == null)
            {
                return;
            }

            NavigationModel.CurrentErrorsCount = ValidationErrorsCurrent.Count;
        }

        /// <summary>
        /// Per-property validation read by the bindings. Only Name1 has a rule; every other column
        /// returns null.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (_isInitializing)
                {
                    return null;
                }

                string errorText = null;
                bool validateCommon = false, validateCurrent = false;

                switch (columnName)
                {
                    case "Name1":
                        // Null, empty or whitespace-only names fail. For example, a name of "  "
                        // produces the required-name message.
                        if (string.IsNullOrWhiteSpace(Name1))
                        {
                            errorText = "Es muss zwingend ein Name angegeben werden";
                        }

                        validateCommon = true;
                        break;
                }

                if (validateCommon)
                {
                    // The column is passed to SetValidationError with its message, or with null
                    // when valid, and the common error dictionary is then announced as changed.
                    SetValidationError(ValidationErrorsCommon, columnName, errorText);
                    OnPropertyChanged(() => ValidationErrorsCommon);
                }

                if (validateCurrent)
                {
                    SetValidationError(ValidationErrorsCurrent, columnName, errorText);
                    SetCurrentErrors();
                }

                // Raised on every query, so HasValidationErrors is re-read after each validation.
                OnPropertyChanged(() => HasValidationErrors);
                return errorText;
            }
        }
    }
}
