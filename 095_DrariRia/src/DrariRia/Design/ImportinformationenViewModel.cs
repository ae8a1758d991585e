/*
 * Holds the editable state behind the import dialog: a contact's address code link and, for each
 * of the contact's mandants, one MandantImportFreigabe row per firm telling whether the mandant is
 * released there and under which number. LoadRequiredData fills this from the database on a worker
 * thread; rows edit the shared Mandant objects in place, so rows of one mandant see each other's
 * changes. ValidateAndSave checks address code and number uniqueness, then writes the link, the
 * mandants, process records and firm release tasks in one transaction. GetChangedMandantennummer
 * then reports which mandant numbers moved, so the caller can update the archive afterwards.
 */
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Stamm;
using DrariRia.Firmenfreigabe;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace DrariRia.Design
{
    partial class EditImportForm
    {
        /// <summary>
        /// View model bound to the dialog; its change events refresh the text boxes, while the grid
        /// binds to MandantenImportinformationen.
        /// </summary>
        internal class ImportinformationenViewModel : INotifyPropertyChanged
        {
            #region Fields
            private readonly string _laufwerk;
            /// <summary>
            /// Not readonly: when only a mandant id is given, LoadRequiredData resolves the person
            /// id from that mandant.
            /// </summary>
            private long _personId;
            private readonly long _mandantId;
            /// <summary>
            /// Mandants of the prior-program Access database, filled by LoadAccessMandanten and
            /// searched by SetAdresscodeFromMandant.
            /// </summary>
            private readonly List<MandantBase> _accessMandanten;
            private bool _geloeschteFirmenVisible;
            private readonly GueltigeFirmenFilter _firmenFilter;
            #endregion

            #region Constructor
            internal ImportinformationenViewModel(string laufwerk, long personId, long mandantId)
            {
                _laufwerk = laufwerk ?? throw new ArgumentNullException("laufwerk");
                _personId = personId;
                _mandantId = mandantId;
                MandantenImportinformationen = new BindingListView<MandantImportFreigabe>();
                _accessMandanten = new List<MandantBase>();

                _firmenFilter = new GueltigeFirmenFilter();
            }
            #endregion

            #region Properties
            public Person Person { get; set; }
            public bool Saved { get; private set; }
            public bool IsAdmin { get; private set; }
            public BindingListView<MandantImportFreigabe> MandantenImportinformationen { get; }
            /// <summary>
            /// Counts distinct mandant ids among the rows, e.g. two mandants with four firms each
            /// give eight rows but a count of 2; the grid groups rows only when this exceeds 1.
            /// </summary>
            public int MandantenCount
            {
                get
                {
                    var mands = new List<long>();

                    foreach (var item in MandantenImportinformationen)
                    {
                        if (item.Mandant != null && !mands.Contains(item.Mandant.Id))
                            mands.Add(item.Mandant.Id);
                    }

                    return mands.Count;
                }
            }
            public bool GeloeschteFirmenVisible
            {
                get
                {
                    return _geloeschteFirmenVisible;
                }
                // Clears any filter first, then hides rows of deleted firms again unless they
                // should be shown.
                set
                {
                    _geloeschteFirmenVisible = value;
                    MandantenImportinformationen.RemoveFilter();

                    if (!_geloeschteFirmenVisible)
                        MandantenImportinformationen.ApplyCustomFilter(_firmenFilter);
                }
            }
            /// <summary>
            /// True as soon as any row reports text through its Error property.
            /// </summary>
            public bool HasMandantenImportinformationenErrors
            {
                get
                {
                    if (MandantenImportinformationen == null)
                        return false;

                    foreach (MandantImportFreigabe item in MandantenImportinformationen)
                    {
                        if (!String.IsNullOrEmpty(item.Error))
                            return true;
                    }

                    return false;
                }
            }

            /// <summary>
            /// Reads and writes through Person; the setter also raises changes for the dependent
            /// code and firm texts.
            /// </summary>
            public AdresseToPerson ImportinformationPerson
            {
                get { return Person?.ImportInformation; }
                // Without a loaded Person the value is dropped, but the change events are still
                // raised.
                private set
                {
                    if (Person != null)
                        Person.ImportInformation = value;

                    OnPropertyChanged(nameof(ImportinformationPerson));
                    OnPropertyChanged(nameof(ImportAdresscode));
                    OnPropertyChanged(nameof(ImportAdresscodeFirma));
                }
            }
            public string ImportPersonInfotext
            {
                get
                {
                    return "Der Kontakt mit dem Namen '" + Person.GetFullName() + "' wurde mit folgenden Importinformationen erfasst:";
                }
            }
            public string ImportAdresscode
            {
                get { return ImportinformationPerson?.Adresscode; }
                set
                {
                    // The first code for a contact without a link creates one in the standard
                    // firm.
                    if (ImportinformationPerson == null)
                        ImportinformationPerson = new AdresseToPerson { ImportFirmaId = StandardFirmaId, Person = Person };

                    ImportinformationPerson.Adresscode = value;

                    // Any code entered here ties the link to the standard firm, even if it was
                    // imported from another firm.
                    if (ImportinformationPerson.ImportFirmaId != StandardFirmaId)
                        ImportinformationPerson.ImportFirmaId = StandardFirmaId;

                    OnPropertyChanged(nameof(ImportAdresscode));
                    OnPropertyChanged(nameof(ImportAdresscodeFirma));
                }
            }
            public string ImportAdresscodeFirma
            {
                get
                {
                    // Formats the firm the link points to, e.g. number 3 and name Zentrale give "3
                    // - Zentrale"; null when there is no link or no matching firm.
                    if (Firmen.Find(x => { return x.Id == ImportinformationPerson?.ImportFirmaId; }) is Firma foundedFirma)
                        return $"{foundedFirma.Nummer} - {foundedFirma.Bezeichnung}";

                    return null;
                }
            }

            /// <summary>
            /// Id of the standard firm from the manager pool; 0 until LoadRequiredData ran, which
            /// SetPersonImportinformation rejects.
            /// </summary>
            public long StandardFirmaId { get; private set; }
            public FirmaCollection Firmen { get; set; }
            public List<MandantBase> AccessMandanten => _accessMandanten;
            #endregion

            #region Methods
            /// <summary>
            /// Runs on the worker thread; everything comes from the one ManagerPool opened here.
            /// </summary>
            public void LoadRequiredData()
            {
                var allMandanten = new List<Mandant>();

                using (var pool = new ManagerPool(_laufwerk))
                {
                    // Drives the Enabled binding of the delete button.
                    IsAdmin = pool.LoggedInSachbearbeiter.IsAdmin;

                    // Firms are loaded only once, with deleted firms included, since the toggle
                    // can show them.
                    if (Firmen == null)
                        Firmen = pool.GetManager<FirmaManager>().LoadFirmen(true);

                    StandardFirmaId = pool.StandardFirmaId;

                    // When started from a mandant, the person behind it determines which mandants
                    // are shown.
                    if (_mandantId > 0)
                    {
                        Mandant mandant = pool.GetManager<MandantManager>().LoadMandant<Mandant>(_mandantId);
                        _personId = mandant.PersonId;
                    }

                    if (_personId > 0)
                    {
                        Person thisPerson;

                        // If the person is not found, the method returns here, before sorting and
                        // the deleted-firm filter are applied.
                        if (!pool.GetManager<PersonManager>().LoadPersonen(new[] { _personId }, false).TryGetValue(_personId, out thisPerson))
                            return;

                        Person = thisPerson;

                        if (Person.Id > 0 && !Person.ImportInformationLoaded)
                            pool.GetManager<PersonManager>().LoadImportinformation(Person, false);

                        // Kept to detect in Validate and Save whether the address code changed.
                        OldAdresscode = Person?.ImportInformation?.Adresscode;

                        pool.GetManager<PersonManager>().LoadMandanten(Person, false);
                        allMandanten.AddRange(Person.Mandanten);
                    }

                    foreach (Mandant item in allMandanten)
                    {
                        if (!item.ImportInformationLoaded)
                            pool.GetManager<MandantManager>().LoadImportinformation(item);

                        if (!item.FirmenLoaded)
                            pool.GetManager<MandantManager>().LoadFirmen(item);

                        // Every mandant gets one row per firm, released or not, e.g. two mandants
                        // and four firms give eight rows.
                        foreach (Firma firma in Firmen)
                            MandantenImportinformationen.Add(new MandantImportFreigabe(item, firma));
                    }
                }

                // Sorting by mandant id and then firm number keeps a mandant's rows together,
                // which the grid grouping relies on.
                MandantenImportinformationen.Sort(Comparison);
                // Setting the property applies the filter that hides deleted firms.
                GeloeschteFirmenVisible = false;
            }
            private int Comparison(MandantImportFreigabe x, MandantImportFreigabe y)
            {
                // 1. Sortiere nach Mandanten-Id
                int result = x.Mandant.Id.CompareTo(y.Mandant.Id);

                // 2. Sortiere nach Firmennummer
                if (result == 0)
                    result = x.Firmanummer.CompareTo(y.Firmanummer);

                return result;
            }

            /// <summary>
            /// Address code as loaded, compared with the current one to decide on the uniqueness
            /// check and the process update.
            /// </summary>
            public string OldAdresscode { get; private set; }
            public int OldMandantennummer { get; private set; }
            /// <summary>
            /// Appends to the list; the form calls it only while the list is empty.
            /// </summary>
            public void LoadAccessMandanten()
            {
                using (var conn = new VallaliaDbConnection(_laufwerk, VallaliaDbTypEnum.Access, true))
                {
                    _accessMandanten.AddRange(MandantenManager.LoadMandanten<MandantBase>(conn));
                }
            }
            public void SetPersonImportinformation(string adresscode, int? mdnr)
            {
                if (String.IsNullOrEmpty(adresscode))
                    throw new ArgumentNullException(nameof(adresscode));

                // Requires LoadRequiredData to have set the standard firm.
                if (StandardFirmaId == 0)
                    throw new InvalidOperationException();

                ImportAdresscode = adresscode;

                // Only standard-firm rows are released, and their prior-program number is set only
                // for a positive mdnr; null or 0 leaves numbers as they are.
                foreach (var mIfr in MandantenImportinformationen)
                {
                    if (mIfr.FirmaId == StandardFirmaId)
                    {
                        mIfr.Freigabe = true;

                        if (mdnr.HasValue && mdnr > 0)
                            mIfr.MandantennummerVorprogramm = mdnr.Value;
                    }
                }
            }
            /// <summary>
            /// Adresscode und Firma wird gesetzt
            /// </summary>
            /// <exception cref="InvalidOperationException"></exception>
            public void SetAdresscodeFromMandant(int accessMdnr)
            {
                // Unknown numbers are ignored; a known mandant without address code throws, after
                // the caller has already set the row's number.
                var mand = AccessMandanten.Find(x => { return x.Nummer == accessMdnr; });

                if (mand == null)
                    return;
                if (String.IsNullOrEmpty(mand.Adresscode))
                    throw new InvalidOperationException($"Der Adresscode von Mandantennummer '{accessMdnr}' ist leer. Das anpassen der Importinformation von der Person ist nicht möglich.");

                // Passes null so the row numbers set by the caller are not changed again.
                SetPersonImportinformation(mand.Adresscode, null);
            }
            public void DeleteAdressverknuepfung()
            {
                if (ImportinformationPerson == null)
                    return;

                // Removes the stored link at once through an admin pool, outside any save
                // transaction.
                using (var pool = ManagerPool.CreateAdminPool(_laufwerk))
                {
                    pool.GetManager<AdresseToPersonManager>().RemoveForever(ImportinformationPerson.Id);
                }

                // Clearing raises the change events, so the bound text boxes empty.
                ImportinformationPerson = null;
            }

            public bool ValidateAndSave(out string errorText)
            {
                string valErrText;

                using (var pool = new ManagerPool(_laufwerk))
                {
                    // Save runs only if validation found nothing; both use the same pool.
                    if (Validate(pool, out valErrText))
                        Save(pool);
                }

                errorText = valErrText;
                return String.IsNullOrEmpty(errorText);
            }
            public bool Validate(ManagerPool pool, out string errorText)
            {
                errorText = null;

                // Uniqueness is checked only for a standard-firm link whose code changed; the
                // link's own id is passed so the contact does not conflict with itself.
                if (ImportinformationPerson?.ImportFirmaId == StandardFirmaId &&
                    OldAdresscode != ImportAdresscode &&
                    pool.GetManager<AdresseToPersonManager>().AdresscodeExistsInStandardFirma(ImportAdresscode, ImportinformationPerson.Id))
                    errorText += $"Der Adresscode '{ImportAdresscode}' wird bereits von einer anderen Person verwendet.{Environment.NewLine}";

                // Every active firm link is checked, so a mandant's number is verified in each
                // firm it is released in, excluding the mandant itself.
                foreach (var mIfr in MandantenImportinformationen)
                {
                    var mfirma = mIfr.CurrentMandantFirmen;

                    if (mfirma != null && mfirma.Aktiv &&
                        pool.GetManager<MandantFirmenManager>().MandantennummerExists(mfirma.MdNrFirma, mfirma.FirmaId, mIfr.Mandant.Id, false))
                        errorText += $"Die Mandantennummer {mfirma.MdNrFirma} in der Firma {mfirma.FirmenNr} wird bereits von einem anderen Mandanten verwendet.{Environment.NewLine}";
                }

                // errorText starts null and += adds one line per problem; any text means failure.
                return String.IsNullOrEmpty(errorText);
            }
            public void Save()
            {
                using (var pool = new ManagerPool(_laufwerk))
                {
                    Save(pool);
                }
            }
            public void Save(ManagerPool pool)
            {
                // All writes share one transaction, and the commit at the end makes them visible
                // together.
                using (var dbTrans = pool.StartTransaction())
                {
                    if (ImportinformationPerson != null && ImportinformationPerson.Changed)
                    {
                        // A changed code is copied into the contact's process record, if one
                        // exists.
                        if (ImportinformationPerson.Adresscode != OldAdresscode)
                        {
                            var prozess = pool.GetManager<ProzessManager>().FindPersonProzess(ImportinformationPerson.PersonId);

                            if (prozess != null)
                            {
                                prozess.AdressCode = ImportinformationPerson.Adresscode;

                                if (prozess.Changed)
                                    pool.GetManager<ProzessManager>().UpdateExisting(prozess);
                            }
                        }

                        // Id 0 means the link was created in this dialog and has no stored record
                        // yet.
                        if (ImportinformationPerson.Id == 0) //Import ist neu geworden
                        {
                            pool.GetManager<AdresseToPersonManager>().InsertNew(ImportinformationPerson);
                        }
                        else
                        {
                            if (ImportinformationPerson.Changed)
                                pool.GetManager<AdresseToPersonManager>().UpdateExisting(ImportinformationPerson);
                        }

                        // Passes the contact to PersonSyncManager.UpdateAdresse after its link
                        // changed; the out value is discarded.
                        using (var syncMgr = new PersonSyncManager(pool))
                        {
                            syncMgr.UpdateAdresse(Person, false, out _);
                        }
                    }

                    foreach (var mIfr in MandantenImportinformationen)
                    {
                        // Drops unsaved firm links that have no number or are marked deleted
                        // before the mandant is saved.
                        MandantFirmenCleanUp(mIfr.Mandant);

                        // Rows of one mandant share its object, so the same mandant is saved once
                        // per firm row.
                        pool.GetManager<MandantManager>().SaveMandant(mIfr.Mandant);

                        // Only the standard-firm row carries a number move into the mandant's
                        // process record, e.g. old 1000 and current 2000 sets the process to this
                        // row's firm link number.
                        if (mIfr.FirmaId == StandardFirmaId && mIfr.OldMandantennummer != mIfr.Mandant.Nummer)
                        {
                            var prozess = pool.GetManager<ProzessManager>().FindMandantProzess(mIfr.Mandant.Id);

                            if (prozess != null)
                            {
                                prozess.MandantNr = mIfr.MandantFirmenMandantennummer;

                                if (prozess.Changed)
                                    pool.GetManager<ProzessManager>().UpdateExisting(prozess);
                            }
                        }
                    }

                    // Release tasks compare the contact's relations with the firm ids that have an
                    // active release.
                    FirmReleaseTasks firmReleaseTasks;

                    //Generieren von Aktionen die Anpassungen an den Firmen vornehmen
                    firmReleaseTasks = RelationsManager.LoadRelationsFromPersonId(pool, Person.Id)
                                                        .DetermineFirmsRelease(GetNeededFirmenReleases().ToArray());
                    pool.GetManager<FirmReleaseTasksManager>().ExecuteTasks(firmReleaseTasks);


                    // Commits only when the pool returned a transaction.
                    if (dbTrans != null)
                        dbTrans.Commit();
                }

                // Set only after the whole run succeeded; the form reads it through its Saved
                // property.
                Saved = true;
            }

            /// <summary>
            /// Uses the same condition as the process update in Save; Mandant.Nummer was changed
            /// through MandantennummerVorprogramm, while OldMandantennummer keeps the loaded value.
            /// </summary>
            public Dictionary<int, int> GetChangedMandantennummer()
            {
                //old - new

                var changedMandantennummer = new Dictionary<int, int>();

                foreach (var mIfr in MandantenImportinformationen)
                {
                    if (mIfr.FirmaId == StandardFirmaId && mIfr.OldMandantennummer != mIfr.Mandant.Nummer)
                        changedMandantennummer.Add(mIfr.OldMandantennummer, mIfr.Mandant.Nummer);
                }

                return changedMandantennummer;
            }
            #endregion

            #region Hilfsmethoden
            private void MandantFirmenCleanUp(Mandant mandant)
            {
                var toRemove = new List<MandantFirmen>();

                foreach (MandantFirmen mf in mandant.Firmen)
                {
                    // && binds tighter than ||, so both cases require Id 0: unsaved links with no
                    // number, or unsaved links already marked deleted.
                    if (mf.Id == 0 && mf.MdNrFirma == 0 ||
                        mf.Id == 0 && mf.Geloescht)
                        toRemove.Add(mf);
                }
                // Removed after the loop, so the collection is not changed while it is iterated.
                if (toRemove.Count > 0)
                    mandant.Firmen.RemoveAll(toRemove);
            }
            /// <summary>
            /// Firm ids of released rows; a firm appears once for each mandant released in it.
            /// </summary>
            private List<long> GetNeededFirmenReleases()
            {
                var needed = new List<long>();

                foreach (var mIfr in MandantenImportinformationen)
                {
                    if (mIfr.Freigabe)
                        needed.Add(mIfr.FirmaId);
                }

                return needed;
            }
            #endregion

            #region Embedded classes
            /// <summary>
            /// Hides rows whose firm is deleted; applied while the toggle is off.
            /// </summary>
            private class GueltigeFirmenFilter : BindingListView<MandantImportFreigabe>.ICustomFilter
            {
                public string Description => "Filter für die Anzeige von gültigen Firmen";

                public bool Include(MandantImportFreigabe item)
                {
                    if (item.FirmaGeloescht)
                        return false;

                    return true;
                }
            }
            #endregion

            #region INPC
            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }

        /// <summary>
        /// One grid row: a mandant paired with one firm, editing the mandant's firm link and import
        /// record in place.
        /// </summary>
        internal class MandantImportFreigabe : INotifyPropertyChanged, IDataErrorInfo
        {
            #region Fields
            private readonly Mandant _mandant;
            private readonly Firma _firma;
            #endregion

            #region Constructor
            public MandantImportFreigabe(Mandant mandant, Firma firma)
            {
                _mandant = mandant ?? throw new ArgumentNullException("mandant");
                _firma = firma ?? throw new ArgumentNullException("firma");

                // Number before any edit in the dialog; compared with Mandant.Nummer to find moved
                // mandants.
                OldMandantennummer = mandant.Nummer;
            }
            #endregion

            #region Properties
            public int OldMandantennummer { get;  }

            /// <summary>
            /// Link of this mandant to this firm, or null when none exists.
            /// </summary>
            public MandantFirmen CurrentMandantFirmen
            {
                get
                {
                    _mandant.Firmen.TryGetValue(_firma.Id, out MandantFirmen mandantFirma);

                    return mandantFirma;
                }
            }
            public bool Freigabe
            {
                get
                {
                    var mandantFirma = CurrentMandantFirmen;

                    // Released means a link exists and is active.
                    return (mandantFirma != null && mandantFirma.Aktiv);;
                }
                set
                {
                    var mandantFirma = CurrentMandantFirmen;

                    // Releasing a firm without a link creates one with the mandant's current
                    // number; unreleasing without a link does nothing.
                    if (mandantFirma == null && value)
                    {
                        mandantFirma = new MandantFirmen()
                        {
                            FirmaId = _firma.Id,
                            MandantId = _mandant.Id,
                            MdNrFirma = _mandant.Nummer
                        };
                        _mandant.Firmen.Add(mandantFirma);
                    }
                    if (mandantFirma == null)
                        return;

                    if (mandantFirma.Aktiv == value)
                        return;

                    mandantFirma.Aktiv = value;

                    // Activating a link that has no number gives it the mandant number.
                    if (mandantFirma.Aktiv && mandantFirma.MdNrFirma == 0)
                        mandantFirma.MdNrFirma = Mandant.Nummer;

                    OnPropertyChanged(nameof(Freigabe));
                    OnPropertyChanged(nameof(MandantFirmenMandantennummer));
                }
            }
            public short Firmanummer => _firma.Nummer;
            public long FirmaId => _firma.Id;
            public string MandantenString => $"{Mandant.Nummer} - {Mandant.Bezeichnung}";
            /// <summary>
            /// Mdnr aus dem Vorprogramm, Setzt auch die MdnrIn der Firma aus (for now)
            /// </summary>
            public int MandantennummerVorprogramm
            {
                get
                {
                    // A mandant has one import record tied to one firm, so only that firm's row
                    // shows the number; the other rows return 0, which the grid shows blank.
                    if (_mandant.ImportInformation == null ||
                        _mandant.ImportInformation.FirmaId != _firma.Id)
                        return 0;

                    return _mandant.ImportInformation.OldNummer;
                }
                set
                {
                    // A positive number creates the import record when missing; 0 on a mandant
                    // without one changes nothing but still raises the events.
                    if (_mandant.ImportInformation == null && value > 0)
                    {
                        _mandant.ImportInformation = new MandImport
                        {
                            FirmaId = _firma.Id,
                            OldNummer = value,
                            MandantId = _mandant.Id
                        };
                    }
                    if (_mandant.ImportInformation != null)
                    {
                        _mandant.ImportInformation.OldNummer = value;
                        // Moves the import record to this firm, so the row that showed the number
                        // before now returns 0.
                        _mandant.ImportInformation.FirmaId = _firma.Id;

                        // Changes the mandant's own number for all its rows, e.g. 1234 also makes
                        // this firm's link number 1234 and releases the firm.
                        _mandant.Nummer = value;
                        MandantFirmenMandantennummer = value;

                        Freigabe = true;
                    }
                    

                    OnPropertyChanged(nameof(MandantennummerVorprogramm));
                    OnPropertyChanged(nameof(Firmenbezeichnung));
                    OnPropertyChanged(nameof(FrimenAccesPfad));
                    OnPropertyChanged(nameof(MandantenString));
                }
            }
            public int MandantFirmenMandantennummer
            {
                get
                {
                    var mandantFirma = CurrentMandantFirmen;
                    return mandantFirma != null ? mandantFirma.MdNrFirma : 0;
                }
                set
                {
                    var mandantFirma = CurrentMandantFirmen;

                    // A positive number on a firm without a link creates an active link.
                    if (mandantFirma == null && value > 0)
                    {
                        mandantFirma = new MandantFirmen
                        {

                            Aktiv = true,
                            FirmaId = _firma.Id,
                            MandantId = _mandant.Id,
                            MdNrFirma = value
                        };
                        _mandant.Firmen.Add(mandantFirma);
                    }
                    if (mandantFirma == null)
                        return;
                    if (mandantFirma.MdNrFirma == value)
                        return;

                    mandantFirma.MdNrFirma = value;

                    OnPropertyChanged(nameof(Freigabe));
                    OnPropertyChanged(nameof(MandantFirmenMandantennummer));
                    OnPropertyChanged(nameof(MandantenString));
                }
            }
            public string Firmenbezeichnung => _firma.Bezeichnung;
            public string FrimenAccesPfad => _firma.AccessPfad;
            public bool FirmaGeloescht => _firma.Geloescht;
            public Mandant Mandant
            {
                get { return _mandant; }
            }
            #endregion

            #region INPC
            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion

            #region IDataErrorInfo implementation
            /// <summary>
            /// Joins the messages of both checked columns, one per line, trimmed; an empty string
            /// means the row is valid.
            /// </summary>
            public string Error
            {
                get
                {
                    string[] clumnNames =
                    {
                        "Freigabe",
                        "MandantFirmenMandantennummer"
                    };
                    var err = new StringBuilder();

                    foreach (var colN in clumnNames)
                    {
                        string prop = (this as IDataErrorInfo)[colN];

                        if (!String.IsNullOrEmpty(prop))
                            err.AppendLine(prop);
                    }
                   
                    return err.ToString().Trim();
                }
            }
            string IDataErrorInfo.this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Freigabe":
                            // Fails every row of a mandant whose firm links contain no active one.
                            if (_mandant != null && !_mandant.Firmen.ContainsAktive)
                                return "Es muss mindestens eine Aktive Freigabe bestehen.";

                            // The firm the mandant was imported from must stay released.
                            if (!Freigabe && (_mandant?.ImportInformation?.FirmaId == FirmaId))
                                return "Die Firmenfreigabe muss immer erfolgen, wenn aus dieser auch Importiert wurde.";

                            break;
                        case "MandantFirmenMandantennummer":
                            // A released firm needs a non-zero number.
                            if (Freigabe && MandantFirmenMandantennummer == 0)
                                return "Mandantennummer fehlt.";

                            break;
                    }

                    return String.Empty;
                }
            }
            #endregion
        }
    }
}
