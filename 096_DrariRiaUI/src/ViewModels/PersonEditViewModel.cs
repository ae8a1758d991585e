/*
 * Backs a dialog for creating or editing a natural or juristic person. It loads the person through
 * IPersonRepository on a worker thread, copies its fields into bindable properties and writes them
 * back before saving. Values valid for a period live in Personendaten items, which a
 * ValidityRangeNavigationModel steps through; on each switch the editor values are stored into the
 * item being left and the new item's values are loaded. Saving copies the general, type-specific
 * and address fields to the Person, flushes the shown period item, turns the contact and bank
 * lists into deletion flags and additions, and calls SavePerson. Validation runs through the
 * string indexer and is suppressed until the asynchronous initialization has finished.
 */
using Vallalia;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Misc;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.ViewModels;
using DrariRia.UI.Models;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Linq;
using DrariRia.UI.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using EnumHelper = DrariRia.UI.Helpers.EnumHelper;

namespace DrariRia.UI.ViewModels
{
    /// <summary>
    /// ViewModel für die Bearbeitung natürlicher und juristischer Personen (nach § 1 BGB)
    /// Tag 700
    /// </summary>
    internal class PersonEditViewModel : DialogEditViewModelBase
    {
        #region Variablen

        /// <summary>
        /// Id of the person to load; it stays 0 in the create constructor, which makes Initialize
        /// keep the freshly built Person instead of querying the repository.
        /// </summary>
        private readonly long _personId;
        /// <summary>
        /// The period item whose values are currently shown in the editor properties;
        /// CurrentChanging writes back into it and CurrentChanged reads from it, and while it is
        /// null both do nothing.
        /// </summary>
        private Personendaten _current;
        /// <summary>
        /// Set in InitializeNavigation, which runs only after Initialize has completed without
        /// fault, so it stays null if loading failed.
        /// </summary>
        private ValidityRangeNavigationModel<Personendaten> _navigationModel;

        /// <summary>
        /// Error counts reported from outside for the address, contact and bank sections; they feed
        /// HasValidationErrors through the matching public properties.
        /// </summary>
        private int _validationErrorsAnschriftCount;
        private int _validationErrorsKontaktCount;
        private int _validationErrorsBankCount;
        /// <summary>
        /// True from construction until the last continuation after Initialize has run; while it is
        /// set, the validation indexer reports no errors, so the empty fields written during
        /// loading are not flagged.
        /// </summary>
        private bool _isInitializing;

        private string _name1;
        private string _name2;
        private string _briefanrede1;
        private string _briefanrede2;
        private string _zusatztext;
        private KeyValuePair<Geschlechter, string> _selectedAnrede;
        private string _titel1;
        private string _titel2;
        private string _titel3;
        private string _titel4;
        private string _vorname1;
        private string _vorname2;
        private DateTime? _geburtsdatum;
        private string _geburtsname;
        private string _geburtsort;
        private KeyValuePair<Familienstaende, string> _selectedFamilienstand;
        private DateTime? _familienstandSeit;
        private Land _selectedLand;
        private KeyValuePair<Konfessionen, string> _selectedKonfession;
        private string _erlernterBeruf;
        private string _ausgeuebterBeruf;
        private string _branche;
        private DateTime? _gruendungsdatum;
        private DateTime? _liquiditationsdatum;
        private ObservableCollection<Bankverbindung> _bankAccounts;
        private ObservableCollection<Kontakt> _contacts;
        private ObservableCollection<AnschriftEditModel> _anschriften;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Create mode: builds an empty natural or juristic person for the given owner and kind,
        /// and optionally pre-fills Name1 with the given name.
        /// </summary>
        public PersonEditViewModel(bool createNatuerlichePerson, PersonArt art, long? mandantId, string name = null)
        {
            // Person must exist before Initialize starts, because with _personId at 0 nothing is
            // loaded, and a null Person makes Initialize throw.
            Person = createNatuerlichePerson
                ? new NatuerlichePerson()
                : (Person)new JuristischePerson();
            // A missing mandantId becomes owner id 0.
            Person.OwnerMandantId = mandantId.GetValueOrDefault();
            Person.Art = art;

            _isInitializing = true;
            IsNew = true;
            // The first continuation is skipped when Initialize faults (NotOnFaulted), but the
            // second one has no options and runs in every case. So _isInitializing is always
            // cleared and Name1 is announced again, which lets the indexer validate it for the
            // first time.
            Initialize().ContinueWith(t =>
            {
                // Navigation and title update bound properties, so they run through the Dispatcher
                // rather than on the worker thread that completed the task.
                Dispatcher.Invoke(() =>
                {
                    InitializeNavigation(null);
                    SetTitle();

                    // Set after InitializeNavigation, because switching to the initial period item
                    // runs CurrentChanged, which copies Name1 from that item and would replace the
                    // given name.
                    Name1 = name;
                    FocusFirstElement();
                });

            }, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously).ContinueWith(task => { _isInitializing = false; OnPropertyChanged("Name1"); });
        }

        /// <summary>
        /// Edit mode: loads the person with the given id; stichtag is passed on to
        /// ToNavigationModel when the navigation is built.
        /// </summary>
        public PersonEditViewModel(long personId, DateTime? stichtag = null)
        {
            _personId = personId;
            _isInitializing = true;
            IsNew = false;
            Initialize().ContinueWith(t =>
            {
                Dispatcher.Invoke(() =>
                {
                    InitializeNavigation(stichtag);
                    SetTitle();
                    FocusFirstElement();
                });

            }, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.ExecuteSynchronously).ContinueWith(task => { _isInitializing = false; OnPropertyChanged("Name1"); });
        }

        #endregion

        #region Initialisieung

        /// <summary>
        /// Fills the drop-down lists on the calling thread, then on a worker thread loads or checks
        /// the Person and fills the country list, the contact and bank lists and the type-specific
        /// fields. The returned task faults when loading fails, and the constructors use that to
        /// skip building the navigation.
        /// </summary>
        private Task Initialize()
        {
            // Runs synchronously before Task.Run, so Anreden, Familienstaende and Konfessionen
            // exist before CurrentChanged looks up selections in them.
            InitializeSectionLists();

            return Task.Run(() =>
            {
                try
                {
                    // Reset in the finally block, so IsBusy is cleared on success and on failure
                    // alike.
                    IsBusy = true;

                    // Only an existing id loads from the repository; in create mode the Person
                    // built by the constructor is used as is.
                    if (_personId > 0)
                    {
                        using (var repo = ResolveRepository<IPersonRepository>())
                        {
                            Person = repo.GetEditablePerson(_personId);
                            OnPropertyChanged("Person");
                        }
                    }
                    // Covers a load that produced no person; the exception ends in the catch block
                    // below.
                    if (Person == null)
                        throw new Exception("Die Person konnte nicht geladen bzw. erstellt werden: " + _personId);

                    // An extra Land named 'unbekannt' is inserted with index 0 into the country
                    // list; CurrentChanged falls back to Laender.FirstOrDefault() when no country
                    // matches the stored citizenship id.
                    using (var repo = ResolveRepository<ILandRepository>())
                        Laender = repo.GetLaender().InsertItem(0, new Land { BezeichnungStaatsangehoerigkeit = "unbekannt" });

                    // Unterdaten aus den BindingLists mappen
                    // Nur die gültigen Unterdaten abbilden, nicht die gelöschten!!!
                    // Tag 628
                    BankAccounts = new ObservableCollection<Bankverbindung>(Person.Bankverbindungen
                        .FindAll(x => !x.Geloescht).Select(x => x.Eigenschaft).Where(x => !x.Geloescht));
                    // As with BankAccounts, only links not flagged Geloescht whose contact is also
                    // not flagged Geloescht are taken over. Applying later compares this list
                    // against Person.Kontakte to find removed and new contacts.
                    Contacts = new ObservableCollection<Kontakt>(Person.Kontakte
                        .FindAll(x => !x.Geloescht).Select(x => x.Eigenschaft).Where(x => !x.Geloescht));

                    // Selects the type-specific setup; any other Person subtype is treated as an
                    // error and ends in the catch block below.
                    if (Person is NatuerlichePerson)
                        InitializeNatuerlich((NatuerlichePerson)Person);
                    else if (Person is JuristischePerson)
                        InitializeJuristisch((JuristischePerson)Person);
                    else
                        throw new Exception("Die geladene Person ist weder natürlich noch juristisch: " + _personId);

                    // Letter salutations and the additional text are shared by both kinds of
                    // person and are read directly from Person.
                    Briefanrede1 = Person.Briefanrede;
                    Briefanrede2 = Person.Briefanrede2;
                    Zusatztext = Person.Zusatztext;
                    SetTitle();
                }
                catch (Exception ex)
                {
                    // Failures are logged and shown in a message box whose callback closes the
                    // dialog. They are then rethrown, so the returned task faults and the
                    // constructors skip the navigation setup.
                    System.Diagnostics.Trace.TraceError("PersonEditViewModel.Applying: " + ex.Formatted());
                    ShowMessageBox(ex, b => Close(null, true), false);
                    throw;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Builds the enum-based selection lists and preselects their first entry. The backing
        /// fields are written directly, so no change notification is raised here.
        /// </summary>
        private void InitializeSectionLists()
        {
            // Drop-Down-Listen laden
            // Tag 695
            Anreden = EnumHelper.GetValues<Geschlechter>();
            Familienstaende = EnumHelper.GetValues<Familienstaende>();
            Konfessionen = EnumHelper.GetValues<Konfessionen>();
            _selectedAnrede = Anreden.FirstOrDefault();
            _selectedFamilienstand = Familienstaende.FirstOrDefault();
            _selectedKonfession = Konfessionen.FirstOrDefault();
        }

        /// <summary>
        /// Sets up the juristic-person fields. A founding or liquidation date of DateTime.MinValue
        /// is shown as an empty date. Only addresses that exist are added, in a fixed order; unlike
        /// the natural-person variant, there is no Wohnanschrift or Urlaubsanschrift entry.
        /// </summary>
        private void InitializeJuristisch(JuristischePerson person)
        {
            IsNatuerlich = false;
            Gruendungsdatum = person.Gruendungsdatum == DateTime.MinValue ? (DateTime?)null : person.Gruendungsdatum;
            Liquiditationsdatum = person.Liquidationsdatum == DateTime.MinValue ? (DateTime?)null : person.Liquidationsdatum;
            var tmp = new List<AnschriftEditModel>();
            InitializeAdresses(tmp, AnschriftEditType.Unternehmensanschrift, person.AnschriftUntern?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Rechnungsanschrift, person.AnschriftRechnung?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Lieferanschrift, person.AnschriftLieferung?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Abholanschrift, person.AnschriftAbholung?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Zustellanschrift, person.AnschriftZustelllung?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Postfachanschrift, person.AnschriftPostfach?.Eigenschaft);
            // The finished list replaces Anschriften as a whole, so one change notification covers
            // all entries.
            Anschriften = new ObservableCollection<AnschriftEditModel>(tmp);
        }

        /// <summary>
        /// Natural persons also get Wohnanschrift and Urlaubsanschrift entries, and a stored birth
        /// date of DateTime.MinValue is shown as empty. For example, a person with only a Wohnort
        /// and a Postfach address ends up with two entries: Wohnanschrift first and
        /// Postfachanschrift last.
        /// </summary>
        private void InitializeNatuerlich(NatuerlichePerson person)
        {
            IsNatuerlich = true;
            Geburtsdatum = person.Geburtsdatum == DateTime.MinValue ? (DateTime?)null : person.Geburtsdatum;
            Geburtsname = person.Geburtsname;
            Geburtsort = person.Geburtsort;
            var tmp = new List<AnschriftEditModel>();
            InitializeAdresses(tmp, AnschriftEditType.Wohnanschrift, person.AnschriftWohnort?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Unternehmensanschrift, person.AnschriftUntern?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Rechnungsanschrift, person.AnschriftRechnung?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Lieferanschrift, person.AnschriftLieferung?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Abholanschrift, person.AnschriftAbholung?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Zustellanschrift, person.AnschriftZustelllung?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Urlaubsanschrift, person.AnschriftUrlaub?.Eigenschaft);
            InitializeAdresses(tmp, AnschriftEditType.Postfachanschrift, person.AnschriftPostfach?.Eigenschaft);
            Anschriften = new ObservableCollection<AnschriftEditModel>(tmp);
        }

        /// <summary>
        /// Builds the period navigation for Person and wires its item-change callback to the pair
        /// CurrentChanging and CurrentChanged.
        /// </summary>
        private void InitializeNavigation(DateTime? stichtag)
        {
            NavigationModel = Person.ToNavigationModel(stichtag);
            NavigationModel.NotifyItemChanged = daten =>
            {
                // Re-selecting the same item is ignored, so the editor values are not written back
                // and reloaded needlessly.
                if (_current == daten)
                    return;

                // The order matters: editor values must be stored into the old item before
                // _current points to the new one, or the edits would be written into the newly
                // selected item.
                CurrentChanging();
                _current = daten;
                CurrentChanged();
            };
            // Raises the callback for the initial item. This fills the editor properties from it;
            // CurrentChanging does nothing yet because _current is still null.
            NavigationModel.NotifyCurrentItemChanged();
            OnPropertyChanged("NavigationModel");
        }

        /// <summary>
        /// Adds an entry of the given type only when the address exists, so absent addresses leave
        /// no gap in the list; a null list is rejected as a caller error.
        /// </summary>
        private void InitializeAdresses(IList<AnschriftEditModel> list, AnschriftEditType type, Anschrift anschrift)
        {
            if (list == null)
                throw new ArgumentNullException(nameof(list));
            if (anschrift == null)
                return;

            list.Add(new AnschriftEditModel { Type = type, Anschrift = anschrift });
        }

        /// <summary>
        /// For an existing person the title includes GetFullName(). Trim removes surrounding
        /// blanks, for example the trailing space after the colon when the full name is empty.
        /// </summary>
        protected override void SetTitle() => Title = (IsNew ? "Person neu anlegen" : "Person bearbeiten: " + Person.GetFullName()).Trim();
        #endregion

        #region Properties

        public Person Person { get; private set; }
        /// <summary>
        /// Reads through Person, so it must not be used before Person is set.
        /// </summary>
        public long Id => Person.Id;

        /// <summary>
        /// Set by InitializeNatuerlich or InitializeJuristisch; IsJuristisch is only its negation,
        /// so it reads true before loading has finished.
        /// </summary>
        public bool IsNatuerlich { get; private set; }
        public bool IsJuristisch => !IsNatuerlich;
        public IList<string> Briefanreden { get; } = new List<string>
        {
            "r Herr *,", " Frau *,", " Damen und Herren,"
        };
        public IList<Land> Laender { get; private set; }
        public IList<KeyValuePair<Geschlechter, string>> Anreden { get; private set; }
        public IList<KeyValuePair<Familienstaende, string>> Familienstaende { get; private set; }
        public IList<KeyValuePair<Konfessionen, string>> Konfessionen { get; private set; }
        public ValidityRangeNavigationModel<Personendaten> NavigationModel
        {
            get { return _navigationModel; }
            set
            {
                if (_navigationModel == value)
                    return;
                _navigationModel = value;
                OnPropertyChanged("NavigationModel");
            }
        }
        public string Name1
        {
            get { return _name1; }
            set
            {
                if (_name1 == value)
                    return;
                _name1 = value;
                OnPropertyChanged("Name1");
            }
        }
        public string Name2
        {
            get { return _name2; }
            set
            {
                if (_name2 == value)
                    return;
                _name2 = value;
                OnPropertyChanged("Name2");
            }
        }
        public string Briefanrede1
        {
            get { return _briefanrede1; }
            set
            {
                if (_briefanrede1 == value)
                    return;
                _briefanrede1 = value;
                OnPropertyChanged("Briefanrede1");
            }
        }
        public string Briefanrede2
        {
            get { return _briefanrede2; }
            set
            {
                if (_briefanrede2 == value)
                    return;
                _briefanrede2 = value;
                OnPropertyChanged("Briefanrede2");
            }
        }
        public string Zusatztext
        {
            get { return _zusatztext; }
            set
            {
                if (_zusatztext == value)
                    return;
                _zusatztext = value;
                OnPropertyChanged("Zusatztext");
            }
        }
        /// <summary>
        /// The Selected* setters compare only the enum Key, so a pair with the same key but
        /// different text raises no notification and the old pair is kept.
        /// </summary>
        public KeyValuePair<Geschlechter, string> SelectedAnrede
        {
            get { return _selectedAnrede; }
            set
            {
                if (_selectedAnrede.Key == value.Key)
                    return;
                _selectedAnrede = value;
                OnPropertyChanged("SelectedAnrede");
            }
        }
        public string Titel1
        {
            get { return _titel1; }
            set
            {
                if (_titel1 == value)
                    return;
                _titel1 = value;
                OnPropertyChanged("Titel1");
            }
        }
        public string Titel2
        {
            get { return _titel2; }
            set
            {
                if (_titel2 == value)
                    return;
                _titel2 = value;
                OnPropertyChanged("Titel2");
            }
        }
        public string Titel3
        {
            get { return _titel3; }
            set
            {
                if (_titel3 == value)
                    return;
                _titel3 = value;
                OnPropertyChanged("Titel3");
            }
        }
        public string Titel4
        {
            get { return _titel4; }
            set
            {
                if (_titel4 == value)
                    return;
                _titel4 = value;
                OnPropertyChanged("Titel4");
            }
        }
        public string Vorname1
        {
            get { return _vorname1; }
            set
            {
                if (_vorname1 == value)
                    return;
                _vorname1 = value;
                OnPropertyChanged("Vorname1");
            }
        }
        public string Vorname2
        {
            get { return _vorname2; }
            set
            {
                if (_vorname2 == value)
                    return;
                _vorname2 = value;
                OnPropertyChanged("Vorname2");
            }
        }
        public DateTime? Geburtsdatum
        {
            get { return _geburtsdatum; }
            set
            {
                if (_geburtsdatum == value)
                    return;
                _geburtsdatum = value;
                OnPropertyChanged("Geburtsdatum");
            }
        }
        public string Geburtsname
        {
            get { return _geburtsname; }
            set
            {
                if (_geburtsname == value)
                    return;
                _geburtsname = value;
                OnPropertyChanged("Geburtsname");
            }
        }
        public string Geburtsort
        {
            get { return _geburtsort; }
            set
            {
                if (_geburtsort == value)
                    return;
                _geburtsort = value;
                OnPropertyChanged("Geburtsort");
            }
        }
        public KeyValuePair<Familienstaende, string> SelectedFamilienstand
        {
            get { return _selectedFamilienstand; }
            set
            {
                if (_selectedFamilienstand.Key == value.Key)
                    return;
                _selectedFamilienstand = value;
                OnPropertyChanged("SelectedFamilienstand");
            }
        }
        public DateTime? FamilienstandSeit
        {
            get { return _familienstandSeit; }
            set
            {
                if (_familienstandSeit == value)
                    return;
                _familienstandSeit = value;
                OnPropertyChanged("FamilienstandSeit");
            }
        }
        /// <summary>
        /// Compared by reference; CurrentChanged assigns an instance taken from Laender.
        /// </summary>
        public Land SelectedLand
        {
            get { return _selectedLand; }
            set
            {
                if (_selectedLand == value)
                    return;
                _selectedLand = value;
                OnPropertyChanged("SelectedLand");
            }
        }
        public KeyValuePair<Konfessionen, string> SelectedKonfession
        {
            get { return _selectedKonfession; }
            set
            {
                if (_selectedKonfession.Key == value.Key)
                    return;
                _selectedKonfession = value;
                OnPropertyChanged("SelectedKonfession");
            }
        }
        public string ErlernterBeruf
        {
            get { return _erlernterBeruf; }
            set
            {
                if (_erlernterBeruf == value)
                    return;
                _erlernterBeruf = value;
                OnPropertyChanged("ErlernterBeruf");
            }
        }
        public string AusgeuebterBeruf
        {
            get { return _ausgeuebterBeruf; }
            set
            {
                if (_ausgeuebterBeruf == value)
                    return;
                _ausgeuebterBeruf = value;
                OnPropertyChanged("AusgeuebterBeruf");
            }
        }
        public string Branche
        {
            get { return _branche; }
            set
            {
                if (_branche == value)
                    return;
                _branche = value;
                OnPropertyChanged("Branche");
            }
        }
        public DateTime? Gruendungsdatum
        {
            get { return _gruendungsdatum; }
            set
            {
                if (_gruendungsdatum == value)
                    return;
                _gruendungsdatum = value;
                OnPropertyChanged("Gruendungsdatum");
            }
        }
        public DateTime? Liquiditationsdatum
        {
            get { return _liquiditationsdatum; }
            set
            {
                if (_liquiditationsdatum == value)
                    return;
                _liquiditationsdatum = value;
                OnPropertyChanged("Liquiditationsdatum");
            }
        }
        /// <summary>
        /// Edited by the dialog; Applying treats entries with Id 0 as new, and stored entries
        /// missing from this list as removed.
        /// </summary>
        public ObservableCollection<Bankverbindung> BankAccounts
        {
            get { return _bankAccounts; }
            set
            {
                if (_bankAccounts == value)
                    return;
                _bankAccounts = value;
                OnPropertyChanged("BankAccounts");
            }
        }
        public ObservableCollection<Kontakt> Contacts
        {
            get { return _contacts; }
            set
            {
                if (_contacts == value)
                    return;
                _contacts = value;
                OnPropertyChanged("Contacts");
            }
        }
        public ObservableCollection<AnschriftEditModel> Anschriften
        {
            get { return _anschriften; }
            set
            {
                if (_anschriften == value)
                    return;
                _anschriften = value;
                OnPropertyChanged("Anschriften");
            }
        }
        /// <summary>
        /// Per-field messages for the current period item and for the common fields; the indexer
        /// keeps them up to date through SetValidationError.
        /// </summary>
        public IDictionary<string, string> ValidationErrorsCurrent { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> ValidationErrorsCommon { get; } = new Dictionary<string, string>();

        #endregion

        #region Navigation

        /// <summary>
        /// Copies the editor values into the period item being left. A null date becomes
        /// DateTime.MinValue and a missing country becomes id 0, the same values that
        /// CurrentChanged maps back to empty and to the first country.
        /// </summary>
        private void CurrentChanging()
        {
            if (_current == null)
                return;

            // Toolkitinformationen sichern
            _current.Name1 = Name1;
            _current.Name2 = Name2;
            // Each cast is checked on its own, so only the block matching the item's type writes;
            // an item of neither type receives only Name1 and Name2.
            var nat = _current as NatPersDaten;
            if (nat != null)
            {
                nat.Geschlecht = SelectedAnrede.Key;
                nat.Titel1 = Titel1;
                nat.Titel2 = Titel2;
                nat.Titel3 = Titel3;
                nat.Titel4 = Titel4;
                nat.Vorname1 = Vorname1;
                nat.Vorname2 = Vorname2;
                nat.Familienstand = SelectedFamilienstand.Key;
                nat.FamilienstandSeit = FamilienstandSeit ?? DateTime.MinValue;
                nat.StaatsangehoerigId = SelectedLand?.Id ?? 0;
                nat.Konfession = SelectedKonfession.Key;
                nat.BerufErlernt = ErlernterBeruf;
                nat.BerufTaetig = AusgeuebterBeruf;
            }
            var jur = _current as JurPersDaten;
            if (jur != null)
            {
                jur.Branche = Branche;
            }
        }

        /// <summary>
        /// Loads the editor properties from the newly selected period item. DateTime.MinValue dates
        /// become empty, and ids that match no list entry fall back to the first entry of that
        /// list.
        /// </summary>
        private void CurrentChanged()
        {
            if (_current == null)
                return;

            Name1 = _current.Name1;
            Name2 = _current.Name2;
            var nat = _current as NatPersDaten;
            if (nat != null)
            {
                Titel1 = nat.Titel1;
                Titel2 = nat.Titel2;
                Titel3 = nat.Titel3;
                Titel4 = nat.Titel4;
                Vorname1 = nat.Vorname1;
                Vorname2 = nat.Vorname2;
                FamilienstandSeit = nat.FamilienstandSeit == DateTime.MinValue ? (DateTime?)null : nat.FamilienstandSeit;
                // When no country has the stored id, for example the 0 written by CurrentChanging
                // for no selection, the first entry of Laender is selected.
                SelectedLand = Laender.FirstOrDefault(x => x.Id == nat.StaatsangehoerigId) ?? Laender.FirstOrDefault();
                ErlernterBeruf = nat.BerufErlernt;
                AusgeuebterBeruf = nat.BerufTaetig;
                // The first entry of each list is passed to InsertItem as the fallback for a
                // stored key that matches no entry.
                SelectedAnrede = Anreden.Where(x => x.Key == nat.Geschlecht).InsertItem(Anreden.FirstOrDefault()).FirstOrDefault();
                SelectedFamilienstand = Familienstaende.Where(x => x.Key == nat.Familienstand).InsertItem(Familienstaende.FirstOrDefault()).FirstOrDefault();
                SelectedKonfession = Konfessionen.Where(x => x.Key == nat.Konfession).InsertItem(Konfessionen.FirstOrDefault()).FirstOrDefault();
            }
            var jur = _current as JurPersDaten;
            if (jur != null)
            {
                Branche = jur.Branche;
            }
        }
        #endregion

        #region Speichern

        /// <summary>
        /// GetAnschrift&lt;T&gt; returns the address of the given type only if it is a T, and null
        /// otherwise; SingleOrDefault throws if Anschriften holds two entries of the same type. For
        /// example, a Lieferanschrift entry whose address is not a StrassenAnschrift yields null.
        /// </summary>
        private Anschrift GetAnschrift(AnschriftEditType type) => GetAnschrift<Anschrift>(type);
        private T GetAnschrift<T>(AnschriftEditType type) where T : Anschrift =>
            Anschriften.Where(x => x.Type == type).Select(x => x.Anschrift).OfType<T>().SingleOrDefault();

        /// <summary>
        /// Writes the natural-person fields back and does nothing for a juristic person, so
        /// Applying can call both Apply methods in turn. Every address is set with the validity
        /// range DateTime.MinValue to DateTime.MaxValue, and an empty birth date is stored as
        /// DateTime.MinValue.
        /// </summary>
        private void ApplyNatuerlich()
        {
            var nat = Person as NatuerlichePerson;
            if (nat == null)
                return;

            nat.Geburtsdatum = Geburtsdatum ?? DateTime.MinValue;
            nat.Geburtsname = Geburtsname;
            nat.Geburtsort = Geburtsort;
            // Tag 701
            nat.SetAnschriftWohnort(GetAnschrift<StrassenAnschrift>(AnschriftEditType.Wohnanschrift), DateTime.MinValue, DateTime.MaxValue);
            nat.SetAnschriftUntern(GetAnschrift(AnschriftEditType.Unternehmensanschrift), DateTime.MinValue, DateTime.MaxValue);
            nat.SetAnschriftRechnung(GetAnschrift(AnschriftEditType.Rechnungsanschrift), DateTime.MinValue, DateTime.MaxValue);
            nat.SetAnschriftLieferung(GetAnschrift<StrassenAnschrift>(AnschriftEditType.Lieferanschrift), DateTime.MinValue, DateTime.MaxValue);
            nat.SetAnschriftAbholung(GetAnschrift<StrassenAnschrift>(AnschriftEditType.Abholanschrift), DateTime.MinValue, DateTime.MaxValue);
            nat.SetAnschriftZustelllung(GetAnschrift(AnschriftEditType.Zustellanschrift), DateTime.MinValue, DateTime.MaxValue);
            nat.SetAnschriftUrlaub(GetAnschrift(AnschriftEditType.Urlaubsanschrift), DateTime.MinValue, DateTime.MaxValue);
            nat.SetAnschriftPostfach(GetAnschrift<PostfachAnschrift>(AnschriftEditType.Postfachanschrift), DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Juristic counterpart: empty founding or liquidation dates are stored as
        /// DateTime.MinValue, which is the value InitializeJuristisch maps back to empty.
        /// </summary>
        private void ApplyJuristisch()
        {
            var jur = Person as JuristischePerson;
            if (jur == null)
                return;

            jur.Gruendungsdatum = Gruendungsdatum ?? DateTime.MinValue;
            jur.Liquidationsdatum = Liquiditationsdatum ?? DateTime.MinValue;
            jur.SetAnschriftUntern(GetAnschrift(AnschriftEditType.Unternehmensanschrift), DateTime.MinValue, DateTime.MaxValue);
            jur.SetAnschriftRechnung(GetAnschrift(AnschriftEditType.Rechnungsanschrift), DateTime.MinValue, DateTime.MaxValue);
            jur.SetAnschriftLieferung(GetAnschrift<StrassenAnschrift>(AnschriftEditType.Lieferanschrift), DateTime.MinValue, DateTime.MaxValue);
            jur.SetAnschriftAbholung(GetAnschrift<StrassenAnschrift>(AnschriftEditType.Abholanschrift), DateTime.MinValue, DateTime.MaxValue);
            jur.SetAnschriftZustelllung(GetAnschrift(AnschriftEditType.Zustellanschrift), DateTime.MinValue, DateTime.MaxValue);
            jur.SetAnschriftPostfach(GetAnschrift<PostfachAnschrift>(AnschriftEditType.Postfachanschrift), DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Saves the edits on a worker thread. The task yields true on success, and false when
        /// busy, when the owning dialog rejects its changes, or when saving throws.
        /// </summary>
        protected override Task<bool> Applying(bool wantsToClose)
        {
            // A call made while a load or save is still running is answered with false at once.
            if (IsBusy)
                return Task.FromResult(false);

            return Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    // An owner that is not an IPersonEditDialog gives null, which does not stop
                    // saving; only an explicit false aborts. The early return still runs the
                    // finally block, which clears IsBusy.
                    var contacts = (Owner as IPersonEditDialog)?.ApplyChanges();
                    if (contacts == false)
                        return false;

                    // Tag 700
                    Person.Briefanrede = Briefanrede1;
                    Person.Briefanrede2 = Briefanrede2;
                    Person.Zusatztext = Zusatztext;
                    ApplyNatuerlich();
                    ApplyJuristisch();

                    // Flushes the editor fields into the currently shown period item before
                    // SavePerson runs, since that item's values otherwise exist only in the view
                    // model properties.
                    CurrentChanging();

                    // Unterdaten (Kontakte) per Diff persistieren
                    Person.Kontakte
                        .FindAll(x => true)
                        .Where(x => x.Eigenschaft?.Id > 0 && Contacts.All(y => x.EigenschaftId != y.Id))
                        .ForEach(x => x.Geloescht = true);

                    // Contacts are synchronised by diff. Each existing link whose contact has an
                    // Id above 0 but is no longer in Contacts is flagged Geloescht, and each
                    // contact with Id 0 is added with unlimited validity. For example, with stored
                    // contacts 5 and 7 and a list now holding 5 plus a new one, 7 is flagged, 5
                    // stays and the new one is added.
                    foreach (var contact in Contacts.Where(x => x.Id == 0))
                        Person.AddKontakte(contact, DateTime.MinValue, DateTime.MaxValue);

                    // Unterdaten (Bankverbindungen) per Diff persistieren
                    Person.Bankverbindungen
                        .FindAll(x => true)
                        .Where(x => x.Eigenschaft?.Id > 0 && BankAccounts.All(y => x.EigenschaftId != y.Id))
                        .ForEach(x => x.Geloescht = true);

                    // Bank accounts follow the same diff as the contacts: missing stored accounts
                    // are flagged Geloescht, and accounts with Id 0 are added.
                    foreach (var account in BankAccounts.Where(x => x.Id == 0))
                        Person.AddBankverbindungen(account, DateTime.MinValue, DateTime.MaxValue);

                    using (var repo = ResolveRepository<IPersonRepository>())
                    {
                        var saved = repo.SavePerson(Person);
                        // HasSavedChanges accumulates with |=, so one successful save keeps it
                        // true. IsNew &= !saved turns it false after a successful save and leaves
                        // it unchanged after a failed one.
                        HasSavedChanges |= saved;
                        IsNew &= !saved;
                    }
                }
                catch (Exception ex)
                {
                    // The shown message wraps the original exception; false is returned instead of
                    // rethrowing, so the caller only sees a failed save.
                    System.Diagnostics.Trace.TraceError("PersonEditViewModel.Applying: " + ex.Formatted());
                    var newEx = new Exception("Es ist ein Fehler beim Speichern aufgetreten.\n" + ex.Message, ex);
                    ShowMessageBox(newEx, false);
                    return false;
                }
                finally
                {
                    IsBusy = false;
                }
                return true;
            });
        }
        #endregion

        #region Validation

        /// <summary>
        /// True as soon as any of the four sources reports an error; for example, one common error
        /// plus two contact errors gives 3, so the result is true.
        /// </summary>
        public override bool HasValidationErrors => (ValidationErrorsCommon.Count
            + ValidationErrorsBankCount + ValidationErrorsKontaktCount + ValidationErrorsAnschriftCount) > 0;

        /// <summary>
        /// Each count setter also announces HasValidationErrors, because that property is derived
        /// from the counts.
        /// </summary>
        public int ValidationErrorsBankCount
        {
            get { return _validationErrorsBankCount; }
            set
            {
                if (_validationErrorsBankCount == value) return;
                _validationErrorsBankCount = value;
                OnPropertyChanged("ValidationErrorsBankCount");
                OnPropertyChanged("HasValidationErrors");
            }
        }
        public int ValidationErrorsAnschriftCount
        {
            get { return _validationErrorsAnschriftCount; }
            set
            {
                if (_validationErrorsAnschriftCount == value) return;
                _validationErrorsAnschriftCount = value;
                OnPropertyChanged("ValidationErrorsAnschriftCount");
                OnPropertyChanged("HasValidationErrors");
            }
        }
        public int ValidationErrorsKontaktCount
        {
            get { return _validationErrorsKontaktCount; }
            set
            {
                if (_validationErrorsKontaktCount == value) return;
                _validationErrorsKontaktCount = value;
                OnPropertyChanged("ValidationErrorsKontaktCount");
                OnPropertyChanged("HasValidationErrors");
            }
        }

        /// <summary>
        /// Passes the number of errors of the current period item to the navigation model; before
        /// InitializeNavigation there is nothing to update.
        /// </summary>
        private void SetCurrentErrors()
        {
            if (NavigationModel == null)
                return;
            NavigationModel.CurrentErrorsCount = ValidationErrorsCurrent.Count;
        }

        /// <summary>
        /// Validation entry point for each bound property: it computes the message, records it in
        /// the common or current-item dictionary and returns it, where null means valid. Only Name1
        /// is checked, and it counts as a common field, so an empty or whitespace-only Name1 yields
        /// the required-name message.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // Returning null here keeps the fields that are not yet loaded from showing
                // errors; the constructors' final continuation announces Name1 again once this
                // flag is cleared.
                if (_isInitializing)
                    return null;

                string result = null;
                bool common = false, current = false;
                switch (columnName)
                {
                    case "Name1":
                        if (string.IsNullOrWhiteSpace(Name1))
                            result = "Es muss zwingend ein Name angegeben werden";
                        common = true;
                        break;
                }

                // Common errors update ValidationErrorsCommon; current-item errors also update the
                // error count on the navigation model.
                if (common)
                {
                    SetValidationError(ValidationErrorsCommon, columnName, result, false);
                    OnPropertyChanged("ValidationErrorsCommon");
                }
                if (current)
                {
                    SetValidationError(ValidationErrorsCurrent, columnName, result, false);
                    SetCurrentErrors();
                }
                // Announced on every query, because ValidationErrorsCommon.Count may have changed
                // through SetValidationError.
                OnPropertyChanged("HasValidationErrors");
                return result;
            }
        }
        #endregion
    }
}
