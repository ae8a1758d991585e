/*
 * Imports address records from the legacy Access files (hmdadr.mdb for addresses, hmdorg.mdb for
 * client and tax data) into the database as natural or legal persons, with contacts, bank links,
 * addresses, tax duties, clients and address-code-to-person mappings. Static entry points create a
 * short-lived importer; the constructor builds one ManagerPool, and every manager and transaction
 * is taken from it. Most methods rely on two caches that must be refreshed before use: _ac2Pid
 * (address code to person id) and _mandImport (legacy client number to client id). New records are
 * created through CreatePerson, existing ones are merged through UpdatePerson and the Update
 * helpers, and a client's debtor and creditor accounts are synced by ImportDebitorenKreditoren.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Messaging;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Vallalia.Steuern;
using Vallalia.Warenwirtschaft;
using Vallalia.ComponentModel;

namespace DrariRia.Import
{
    #region class definition

    /// <summary>
    /// Importiert Personen aus einer älteren Version in die Datenbank.
    /// </summary>
    public class PersonImporter : MarshalByRefObject, IDisposable
    {
        #region instance variables

        /// <summary>
        /// Der Manager für natürliche Personen.
        /// </summary>
        private NatuerlichePersonManager _npMgr;

        /// <summary>
        /// Der Manager für juristische Personen.
        /// </summary>
        private JuristischePersonManager _jpMgr;

        /// <summary>
        /// Like _npMgr and _jpMgr, this field is assigned only when the constructor's
        /// onlySimpleConnection flag is false. On an importer built with that flag all three stay
        /// null, so any method that calls them directly (UpdatePerson, CreateLinkToMandant,
        /// CreateMandant, the Link methods) fails with a NullReferenceException.
        /// </summary>
        private MandantManager _mMgr;

        /// <summary>
        /// Die Verbindung zur HMDADR.MDB.
        /// </summary>
        private VallaliaDbConnection _adr;

        /// <summary>
        /// Die HMDORG.MDB Datenbankverbindung 
        /// </summary>
        private VallaliaDbConnection _org;

        /// <summary>
        /// Der Readonly-Zugriff auf die Mandantenliste in der Access-Datenbank
        /// </summary>
        [Obsolete("Eigenschaft Mandanten verwenden.")]
        private MandantCollection<MandantBase> _mandanten;

        /// <summary>
        /// Enthält den Pfad zum Laufwerk.
        /// </summary>
        private readonly string _laufwerk;

        /// <summary>
        /// Enthält die Firma.
        /// </summary>
        private readonly Firma _firma;

        /// <summary>
        /// Enthält den Pfad zur Datenbank.
        /// </summary>
        private readonly string _datenPfad;

        /// <summary>
        /// Die benutzten Manager.
        /// </summary>
        private ManagerPool _pool;

        /// <summary>
        /// Gibt an, ob die Reinigung lizenziert ist.
        /// </summary>
        private bool _hasReinigungLizenz;

        /// <summary>
        /// Enthält die importierbaren Banken. Der Key ist die Bankleitzahl.
        /// </summary>
        private Dictionary<uint, Bank> _banken;

        /// <summary>
        /// Enthält die importierbaren Steuernummern. Der Key ist die Steuerberaternummer.
        /// </summary>
        private Dictionary<uint, List<SteuerNummer>> _mandantenSteuerNr;

        /// <summary>
        /// Enthält die Kontaktarten.
        /// </summary>
        private readonly Dictionary<string, Kontaktarten> _kontaktArten;

        /// <summary>
        /// Enthält die importierbaren Finazämter. Der Key ist die Finanzamtsummer.
        /// </summary>
        private Dictionary<int, long> _finanzaemter;

        /// <summary>
        /// Maps a legacy address code to the id of the person created for it, ignoring case.
        /// LoadAdresscodeToPersonId clears it and refills it from the database.
        /// CreateAdressToPerson and CreatePerson add entries as persons are created. Because every
        /// create path checks this map first, it is also what stops an address from being imported
        /// twice in one run.
        /// </summary>
        private readonly Dictionary<string, long> _ac2Pid;

        /// <summary>
        /// Maps a legacy client number to the id of the client imported for this firm.
        /// LoadMandImport fills it from the non-deleted MandImport rows. CreateMandant and
        /// CreateLinkToMandant add an entry as soon as they insert a MandImport row, so later
        /// lookups in the same run find the new client.
        /// </summary>
        private readonly Dictionary<int, long> _mandImport;

        /// <summary>
        /// Addresses reachable through the links of the addresses being imported. It is rebuilt by
        /// LoadAllVerknuepfungen whenever CreatePerson loads extra data. CreateBeziehungen falls
        /// back to it when a linked address is not in the import list itself.
        /// </summary>
        private AdressenList<MandantenAdresse> _listVerknuepfungen;

        /// <summary>
        /// Address codes already visited by LoadMandantenkreisVerknuepfungen during one
        /// LoadAllVerknuepfungen call. It is cleared at the start of each call and stops the
        /// recursion from cycling when two addresses link to each other.
        /// </summary>
        private readonly List<string> _verknuepfungenTmp;

        /// <summary>
        /// CreatePerson calls UpdateZis on this object with the address code of each person it
        /// creates, after the address mapping is written.
        /// </summary>
        private readonly KundeninfoSyncManager _kundeninfoSync;

        #endregion instance variables

        #region static variables

        /// <summary>
        /// A single converter shared by all instances and used by ValidateSteuerIdNummer. A
        /// FormatException it throws is logged as a warning, and that tax id is then dropped rather
        /// than stored.
        /// </summary>
        private static readonly SteuerIdNummerConverter StIdNrConverter = new SteuerIdNummerConverter();

        /// <summary>
        /// Backing field for the TraceSource property. The property creates it on first access, and
        /// it is then shared by all instances of the class.
        /// </summary>
        [Obsolete("Eigenschaft TraceSource verwenden")]
        private static TraceSource traceSource = null;

        #endregion static variables

        #region constructors

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="laufwerk">Das Zentrallaufwerk.</param>
        /// <param name="firma">Die benutzte Firma.</param>
        public PersonImporter(string laufwerk, Firma firma) : this(laufwerk, null, firma) { }

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="laufwerk">Das Zentrallaufwerk.</param>
        /// <param name="conn">Die zu verwendende Datenbankverbindung.</param>
        /// <param name="firma">Die benutzte Firma.</param>
        public PersonImporter(string laufwerk, VallaliaDbConnection conn, Firma firma) :
            this(laufwerk, conn, firma, false) {
        }

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="laufwerk">Das Zentrallaufwerk.</param>
        /// <param name="conn">Die zu verwendende Datenbankverbindung.</param>
        /// <param name="firma">Die benutzte Firma.</param>
        /// <param name="onlySimpleConnection">
        /// Gibt true zurück, wenn die Wrapper-Klasse VallaliaConnectionPool nicht angewandt werden soll. 
        /// Somit kann mehr Ram durch die DBManager freigegeben werden.
        /// </param>
        public PersonImporter(string laufwerk, VallaliaDbConnection conn, Firma firma, bool onlySimpleConnection)
        {
            // The drive must be a non-empty string. The firm must not be null (checked on the next
            // lines) because its AccessPfad gives the data path and its Id filters every query on
            // mappings, imports and firm assignments.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", nameof(laufwerk));

            _laufwerk = laufwerk;
            _firma = firma ?? throw new ArgumentNullException(nameof(firma));
            // Base folder of the Access data. AdrConn, OrgConn and CreateAdressverknuepfung append
            // the file sub-path to it.
            _datenPfad = firma.AccessPfad;
            // Every manager, query connection and transaction in this class comes from this pool,
            // so their writes can share the pool's transaction. Dispose releases the pool.
            _pool = new ManagerPool(laufwerk, conn);

            // Uses a case-insensitive comparer, so "abc01" and "ABC01" are treated as the same
            // address code in every lookup on this map.
            _ac2Pid = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
            _mandImport = new Dictionary<int, long>();
            _finanzaemter = new Dictionary<int, long>();
            _listVerknuepfungen = new AdressenList<MandantenAdresse>();
            _verknuepfungenTmp = new List<string>();
            // Maps the legacy communication type text, ignoring case, to a contact kind. For
            // example "Telefon 2" becomes Telefon and "Pager" becomes Mobil. ImportKontakte and
            // UpdateKontakte skip any entry whose type text is not in this table, so such entries
            // never become contacts.
            _kontaktArten = new Dictionary<string, Kontaktarten>(StringComparer.OrdinalIgnoreCase)
            {
                { "email", Kontaktarten.EMail },
                { "fax", Kontaktarten.Fax },
                { "telefax", Kontaktarten.Fax },
                { "telefax 1", Kontaktarten.Fax },
                { "telefon", Kontaktarten.Telefon },
                { "telefon 1", Kontaktarten.Telefon },
                { "telefon 2", Kontaktarten.Telefon },
                { "isdn", Kontaktarten.Telefon },
                { "analog", Kontaktarten.Telefon },
                { "handy", Kontaktarten.Mobil },
                { "handy 1", Kontaktarten.Mobil },
                { "pager", Kontaktarten.Mobil },
                { "internet", Kontaktarten.HomePage }
            };

            // With onlySimpleConnection set, the three manager fields stay null. The
            // AdresscodeImport overload uses that mode for an importer that only calls
            // IsAdresscodeImported, which reaches its managers through _pool.
            if (!onlySimpleConnection)
            {
                _npMgr = _pool.GetManager<NatuerlichePersonManager>();
                _jpMgr = _pool.GetManager<JuristischePersonManager>();
                _mMgr = _pool.GetManager<MandantManager>();
            }

            // Created last because it needs the pool that was just built.
            _kundeninfoSync = new KundeninfoSyncManager(laufwerk, _pool, firma);
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Lazily creates a TraceSource named after the class, at Information level. The save
        /// methods use it to log each insert, update and remove they perform.
        /// </summary>
        private static TraceSource TraceSource
        {
            get
            {
                if (traceSource == null)
                {
                    traceSource = new TraceSource(nameof(PersonImporter));
                    traceSource.Switch.Level = SourceLevels.Information;
                }

                return traceSource;
            }
        }

        /// <summary>
        /// Der Readonly-Zugriff auf die HMDADR.MDB.
        /// </summary>
        private VallaliaDbConnection AdrConn
        {
            [UsesTable("hmdadr.tdf")]
            get
            {
                // Opens hmdadr.mdb on first access, passing true as the last argument, and keeps
                // the connection in _adr until Dispose. CreateAdressverknuepfung opens its own
                // connection with false for its insert instead of using this one.
                if (_adr == null)
                    _adr = new VallaliaDbConnection(_laufwerk, Path.Combine(_datenPfad, @"vallalia\hmdadr.mdb"), true);
                return _adr;
            }
        }

        /// <summary>
        /// Gibt den Access-Zugriff auf die HMDORG.MDB zurück.
        /// </summary>
        private VallaliaDbConnection OrgConn
        {
            [UsesTable("hmdorg.tdf")]
            get
            {
                // Opens hmdorg.mdb lazily in the same way as AdrConn. The legacy client list, tax
                // numbers, Gegenstand texts and partner data are read through it.
                if (_org == null)
                    _org = new VallaliaDbConnection(_laufwerk, Path.Combine(_datenPfad, @"vallalia\hmdorg.mdb"), true);
                return _org;
            }
        }

        /// <summary>
        /// Contact groups of the current firm. CreateKontaktgruppenZuordnung loads them once per
        /// instance and matches them to address selections by Bezeichnung.
        /// </summary>
        private List<Kontaktgruppe> Kontaktgruppen { get; set; }

        /// <summary>
        /// Gibt an, ob bereite eine Migration der Kontaktgruppen stattgefunden hat.
        /// </summary>
        private bool? KontaktgruppenMigrated { get; set; }

        /// <summary>
        /// Der Pool aller Adressen der Altversion.
        /// </summary>
        public AdressenList<MandantenAdresse> VBAdressenPool { get; set; }

        #endregion properties

        #region static methods

        /// <summary>
        /// Returns true without showing anything when PrecheckImportPerson says no import is needed
        /// or the address code already has a person for this firm. Otherwise it shows
        /// MandantUebernahmeDialog and returns its ImportSuccessful flag. The precheck may itself
        /// undelete an imported client or assign a client that has no firm before returning false.
        /// </summary>
        public static bool ImportPersonDialog(IWin32Window owner, string laufwerk, Firma firma, string adresscode,
            bool showAllAdress)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            if (firma == null)
                throw new ArgumentNullException(nameof(firma), "Keine Firma angegeben.");

            using (var import = new PersonImporter(laufwerk, firma))
            {
                // PrecheckImportPerson throws ArgumentNullException when the code is not in
                // hmdadr.mdb, so an unknown code never reaches the dialog.
                bool check = import.PrecheckImportPerson(adresscode);

                // The "already imported" check reloads the address mappings from the database, so
                // it sees persons imported by earlier runs as well.
                if (check && !import.IsAdresscodeAllrdyImported(adresscode))
                {
                    using (var dlg = new MandantUebernahmeDialog(laufwerk, firma, adresscode))
                    {
                        dlg.ShowDialog(owner);
                        return dlg.ImportSuccessful;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks whether the address code or the client number already has data in the database.
        /// Validates the arguments, then delegates to the overload with a null connection.
        /// </summary>
        public static bool AdresscodeImport(string laufwerk, Firma firma, string adresscode, int mdnr)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            if (firma == null)
                throw new ArgumentNullException("Keine Firma angegeben.");

            return AdresscodeImport(laufwerk, null, firma, adresscode, mdnr);
        }

        /// <summary>
        /// Returns true when the client number resolves to an existing client, or when the address
        /// code is mapped to a person for this firm. The importer lives only for this one check.
        /// </summary>
        public static bool AdresscodeImport(string laufwerk, VallaliaDbConnection conn, Firma firma, string adresscode, int mdnr)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            if (firma == null)
                throw new ArgumentNullException("Keine Firma angegeben.");

            Trace.WriteLine("Folgender Adresscode wird geprüft, ob in PSQL enthalten: " + adresscode);

            using (PersonImporter import = new PersonImporter(laufwerk, conn, firma))
            {
                return import.IsAdresscodeImported(adresscode, mdnr);
            }
        }

        /// <summary>
        /// Same check as the previous overload, but forwards onlySimpleConnection so the importer
        /// does not fetch the three person and client managers.
        /// </summary>
        public static bool AdresscodeImport(string laufwerk, VallaliaDbConnection conn, Firma firma, string adresscode, int mdnr, bool onlySimpleConnection)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            if (firma == null)
                throw new ArgumentNullException("Keine Firma angegeben.");

            Trace.WriteLine("Folgender Adresscode wird geprüft, ob in PSQL enthalten: " + adresscode);

            using (PersonImporter import = new PersonImporter(laufwerk, conn, firma, onlySimpleConnection))
            {
                return import.IsAdresscodeImported(adresscode, mdnr);
            }
        }

        /// <summary>
        /// Ermittelt die PersonId zum angegebenen Adresscode. Ist keine Zuordnung vorhanden, wird ein Auswahldialog angezeigt.
        /// </summary>
        public static long FindPerson(IWin32Window owner, string laufwerk, string adresscode)
        {
            // FindPerson tries the stored AdresseToPerson mapping first and returns its PersonId.
            // Only when no mapping exists does it show PersonImportSelectionForm, and then it
            // returns whatever id the form holds after it closes.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException(nameof(laufwerk));
            if (string.IsNullOrEmpty(adresscode))
                throw new ArgumentNullException(nameof(adresscode));

            using (AdresseToPersonManager adrMgr = new AdresseToPersonManager(laufwerk))
            {
                AdresseToPerson adrToPer = adrMgr.FindAdresscode(adresscode);
                if (adrToPer != null)
                    return adrToPer.PersonId;
            }

            using (PersonImportSelectionForm dlg = new PersonImportSelectionForm(laufwerk, adresscode))
            {
                dlg.ShowDialog(owner);
                return dlg.PersonId;
            }
        }

        /// <summary>
        /// Lädt bzw. übernimmt die Person des Steuerpflichtigen zum angegebenen Adresscode.
        /// </summary>
        public static NatuerlichePerson LoadEstPerson(string laufwerk, string adresscode, string acAdressverknuepfung)
        {
            // LoadEstPerson has two paths. If the code is already mapped, it loads that person
            // and, when a link target is given, records the "Steuerpflichtiger" link in Access. If
            // not mapped, it imports the address as a natural person with all extra data and links
            // it the same way. It returns null when the address cannot be loaded or no person was
            // created.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException(nameof(laufwerk));
            if (string.IsNullOrEmpty(adresscode))
                throw new ArgumentNullException(nameof(adresscode));

            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                AdresseToPerson adrToPer = pool.GetManager<AdresseToPersonManager>().FindAdresscode(adresscode);
                if (adrToPer != null)
                {
                    // TryGetValue leaves estPerson null when the mapped id does not load as a
                    // natural person. For example, a legal person mapped to this code makes the
                    // method return null without importing anything.
                    pool.GetManager<NatuerlichePersonManager>().LoadList<NatuerlichePerson>(new long[] { adrToPer.PersonId }, DateTime.MinValue)
                        .TryGetValue(adrToPer.PersonId, out NatuerlichePerson estPerson);

                    if (estPerson != null)
                    {
                        using (PersonImporter import = new PersonImporter(laufwerk, MainManager.GetFirma(laufwerk)))
                        {
                            // A fresh importer is used because LoadMandantenAdresse and
                            // CreateAdressverknuepfung need the Access connections and the firm's
                            // data path.
                            MandantenAdresse estAdresse = import.LoadMandantenAdresse(adresscode, false);
                            if (estAdresse != null && !string.IsNullOrEmpty(acAdressverknuepfung))
                            {
                                MandantenAdresse zielAdresse = import.LoadMandantenAdresse(acAdressverknuepfung, false);
                                if (zielAdresse != null)
                                    import.CreateAdressverknuepfung(zielAdresse, estAdresse, "Steuerpflichtiger");
                            }
                        }
                    }

                    return estPerson;
                }
            }

            using (PersonImporter import = new PersonImporter(laufwerk, MainManager.GetFirma(laufwerk)))
            {
                MandantenAdresse estAdresse = import.LoadMandantenAdresse(adresscode, false);
                if (estAdresse == null)
                    return null;
                // Forces the Person type so CreatePerson builds a natural person whatever the
                // legacy type is. With type Keine, CreatePerson would throw NotSupportedException.
                estAdresse.Mandantentyp = Mandantentyp.Person;
                AdressenList<MandantenAdresse> importList = new AdressenList<MandantenAdresse>();
                importList.Add(estAdresse);

                // Passing true for the extra data loads tax offices, tax numbers and linked
                // addresses, so spouses linked to this address are imported in the same run. The
                // result has no entry when the name is empty or the code was already mapped.
                if (import.CreatePerson(importList, true, null).TryGetValue(estAdresse.Adresscode, out Person pers))
                {
                    if (!string.IsNullOrEmpty(acAdressverknuepfung))
                    {
                        MandantenAdresse zielAdresse = import.LoadMandantenAdresse(acAdressverknuepfung, false);
                        if (zielAdresse != null)
                            import.CreateAdressverknuepfung(zielAdresse, estAdresse, "Steuerpflichtiger");
                    }

                    // The cast holds because the type was forced to Person above, which makes
                    // CreatePerson call CreateNatuerlichePerson.
                    return (NatuerlichePerson)pers;
                }
            }

            return null;
        }

        /// <summary>
        /// Ermittelt die MandantId zum angegebenen Adresscode und legt den Mandanten bei Bedarf an.
        /// </summary>
        public static long FindMandant(IWin32Window owner, string laufwerk, string adresscode, int mandantnummer)
        {
            // FindMandant works in this order: read the stored mapping and its person; ask
            // FindMandantId for an existing or just-assigned client; show a selection form when
            // nothing is mapped; otherwise create a client for the mapped person, using a type the
            // user picks for legal persons. It returns 0 when no type is chosen or creation fails.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException(nameof(laufwerk));
            if (string.IsNullOrEmpty(adresscode))
                throw new ArgumentNullException(nameof(adresscode));
            // A non-positive client number is rejected before anything is loaded.
            if (mandantnummer <= 0)
                throw new ArgumentNullException(nameof(mandantnummer));

            long mandantId;
            Firma firma = MainManager.GetFirma(laufwerk);
            AdresseToPerson adrToPer;

            using (AdresseToPersonManager adrMgr = new AdresseToPersonManager(laufwerk))
            {
                adrToPer = adrMgr.FindAdresscode(adresscode);
                if (adrToPer != null)
                    adrMgr.LoadPerson(adrToPer, false);
            }

            using (PersonImporter import = new PersonImporter(laufwerk, firma))
            {
                // FindMandantId can change data before it returns: it may undelete an imported
                // client, or assign a client that has no firm to this firm.
                mandantId = import.FindMandantId(adresscode);
                if (mandantId > 0)
                    return mandantId;

                if (adrToPer == null)
                {
                    using (MandantImportSelectionForm dlg = new MandantImportSelectionForm(laufwerk, adresscode, mandantnummer))
                    {
                        // The dialog appears in the taskbar when there is no owner window to
                        // anchor it.
                        dlg.ShowInTaskbar = owner == null;
                        dlg.ShowDialog(owner);
                        return dlg.MandantId;
                    }
                }

                // A mapping whose person could not be loaded returns the value found above, which
                // is 0 at this point.
                if (adrToPer.Person == null)
                    return mandantId;

                Mandantentyp typ = Mandantentyp.Keine;
                if (adrToPer.Person is NatuerlichePerson)
                {
                    typ = Mandantentyp.Person;
                }
                else if (adrToPer.Person is JuristischePerson)
                {
                    // Only a legal person asks the user for a type. A natural person is always
                    // created as type Person.
                    using (MandantentypSelectionDialog dlg = new MandantentypSelectionDialog())
                    {
                        if (dlg.ShowDialog(owner) == DialogResult.OK)
                            typ = dlg.Typ;
                    }
                }

                if (typ == Mandantentyp.Keine)
                {
                    MessageBox.Show(owner, "Es wurde kein Mandantentyp angegeben.", "Mandantentyp", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }

                // This returns 0 when the address cannot be reloaded, when its client data folder
                // is unreachable, or when it has no legacy client. In those cases a warning is
                // shown and 0 is returned.
                mandantId = import.CreateMandantForAllrdyExistsPerson(adresscode, adrToPer.Person, typ);
                if (mandantId <= 0)
                {
                    MessageBox.Show(owner, "Der Mandant mit der Nummer " + mandantnummer + " wurde nicht gefunden. Bitte überprüfen Sie die Stammdaten.",
                        "Mandatennummer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return mandantId;
        }

        #endregion static methods

        #region public methods

        /// <summary>
        /// Returns the non-deleted clients with the given number, each with its firm assignments
        /// loaded. When no row matches, it returns an empty list and loads nothing.
        /// </summary>
        public List<T> SearchPSQLMandanten<T>(int nummer) where T : Mandant, new()
        {
            List<long> mdIds = new List<long>();

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(_pool.Connection,
            "SELECT id FROM Mandant WHERE geloescht = FALSE AND nummer=@nummer;", nummer))
            {
                while (dr.Read())
                {
                    mdIds.Add(VallaliaSQLValues.GetLong(dr, 0));
                }
            }

            List<T> mandList = new List<T>();

            if (mdIds.Count > 0)
            {
                MandantManager mdMgr = _pool.GetManager<MandantManager>();
                // LoadList returns a dictionary keyed by id. Only its values are kept, so the
                // order follows that dictionary.
                mandList.AddRange(mdMgr.LoadList<T>(mdIds, null, false).Values);
                foreach (T mandant in mandList)
                {
                    Mandant mdItem = mandant as Mandant;
                    mdMgr.LoadFirmen(mdItem);
                }
            }

            return mandList;
        }

        private bool IsAdresscodeAllrdyImported(string adresscode)
        {
            // Reloads _ac2Pid before checking, so the answer reflects the database rather than
            // entries added earlier in this instance.
            this.LoadAdresscodeToPersonId();
            return _ac2Pid.ContainsKey(adresscode);
        }

        /// <summary>
        /// Returns true when the caller should go on to import. For a client address it returns
        /// false when the number is already assigned to a firm, when it was already imported (a
        /// deleted client is undeleted together with this firm's assignment, and its link is
        /// rebuilt), or when a client without a firm exists and gets assigned. Non-client addresses
        /// always return true.
        /// </summary>
        internal bool PrecheckImportPerson(string adresscode)
        {
            Trace.WriteLine($"PrecheckImportPerson: Lade VB-Mandantendaten mit Adresscode >{adresscode}< .");
            MandantenAdresse mdAdr = LoadMandantenAdresse(adresscode, false);
            if (mdAdr == null)
                throw new ArgumentNullException(nameof(adresscode), "Der angegebene Adresscode >" + adresscode + "< wurde nicht gefunden.");

            MandantManager mdMgr = _pool.GetManager<MandantManager>();
            if (mdAdr.IsMandant)
            {
                // The legacy client number is cast to int for every lookup against the database
                // client tables.
                if (mdMgr.FindMandantWithFirmenzuordnung((int)mdAdr.Mandant.Nummer) > 0)
                {
                    Trace.WriteLine($"PrecheckImportPerson: Mandant {mdAdr.Mandant.Nummer} ist bereits einer Firma zugeordnet.");
                    return false;
                }

                long importedId = 0;
                if (mdAdr.Mandant != null)
                    importedId = mdMgr.FindMandantImport((int)mdAdr.Mandant.Nummer);

                if (importedId > 0)
                {
                    Trace.WriteLine($"PrecheckImportPerson: Mandant {mdAdr.Mandant.Nummer} ist bereits übernommen (MandantId: {importedId}).");
                    Mandant mandant = mdMgr.LoadMandant<Mandant>(importedId);
                    if (mandant != null && mandant.Geloescht)
                    {
                        // Undelete, restore the firm assignment and relink all run in one
                        // transaction. Commit is called only when StartTransaction returned a
                        // transaction object.
                        using (VallaliaDbTransaction trans = _pool.StartTransaction())
                        {
                            mdMgr.Undelete(mandant.Id);
                            mdMgr.LoadFirmen(mandant);
                            MandantFirmenManager mfMgr = _pool.GetManager<MandantFirmenManager>();
                            // Only this firm's deleted assignment is restored. Assignments to
                            // other firms are left as they are.
                            foreach (MandantFirmen mdFirma in mandant.Firmen)
                            {
                                if (mdFirma.Geloescht && mdFirma.FirmaId == _firma.Id)
                                    mfMgr.Undelete(mdFirma.Id);
                            }

                            CreateLinkToMandant(mandant, mdAdr);
                            trans?.Commit();
                        }
                    }

                    return false;
                }

                long ohneFirmaId = mdMgr.FindMandantWithoutFirmAssignment((int)mdAdr.Mandant.Nummer);
                if (ohneFirmaId > 0)
                {
                    Mandant mandant = mdMgr.LoadMandant<Mandant>(ohneFirmaId);
                    if (mandant != null)
                    {
                        FirmaCollection firmen = _pool.GetManager<FirmaManager>().LoadFirmen(false);
                        bool zuordnen = true;
                        // The question is asked only when more than one firm exists; with a single
                        // firm the client is assigned at once. Answering No skips the assignment,
                        // so the method returns true and the import may go on to create another
                        // client.
                        if (firmen.Count > 1 && MessageBox.Show(string.Format("Es besteht bereits der Mandant \"{0} - {1}\" ohne Firmenzuordnung. Ist dies der Mandant den Sie öffnen möchten?", mandant.Nummer, mandant.Bezeichnung),
                                "Mandant ohne Firmenzuordnung gefunden", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            zuordnen = false;
                        }

                        if (zuordnen)
                        {
                            using (VallaliaDbTransaction trans = _pool.StartTransaction())
                            {
                                MandantFirmenManager mfMgr = _pool.GetManager<MandantFirmenManager>();
                                // The firm-specific client number is set to the client's own
                                // number, and the assignment is created active.
                                MandantFirmen mdFirma = new MandantFirmen() { Firma = _firma, Mandant = mandant, MdNrFirma = mandant.Nummer, Aktiv = true };
                                mfMgr.InsertNew(mdFirma);
                                trans?.Commit();
                            }

                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Follows the same decision steps as PrecheckImportPerson but returns a client id instead
        /// of a flag: the assigned id, the imported id (after any undelete), or the id of a client
        /// without a firm once it has been assigned. It returns 0 for non-client addresses, when
        /// the user declines, or when nothing matches.
        /// </summary>
        private long FindMandantId(string adresscode)
        {
            Trace.WriteLine("PrecheckImportPerson: Lade VB-Mandantendaten mit Adresscode >" + adresscode + "< .");
            MandantenAdresse mdAdr = LoadMandantenAdresse(adresscode, false);
            if (mdAdr == null)
                throw new ArgumentNullException(nameof(adresscode), "Der angegebene Adresscode >" + adresscode + "< wurde nicht gefunden.");

            MandantManager mdMgr = _pool.GetManager<MandantManager>();
            if (mdAdr.IsMandant)
            {
                // A client already assigned to any firm is returned as is; no import data is
                // checked.
                long mdId = mdMgr.FindMandantWithFirmenzuordnung((int)mdAdr.Mandant.Nummer);
                if (mdId > 0)
                {
                    Trace.WriteLine($"PrecheckImportPerson: Mandant {mdAdr.Mandant.Nummer} ist bereits einer Firma zugeordnet.");
                    return mdId;
                }

                if (mdAdr.Mandant != null)
                    mdId = mdMgr.FindMandantImport((int)mdAdr.Mandant.Nummer);

                if (mdId > 0)
                {
                    Trace.WriteLine($"PrecheckImportPerson: Mandant {mdAdr.Mandant.Nummer} ist bereits übernommen (MandantId: {mdId}).");
                    Mandant mandant = mdMgr.LoadMandant<Mandant>(mdId);
                    if (mandant != null && mandant.Geloescht)
                    {
                        using (VallaliaDbTransaction trans = _pool.StartTransaction())
                        {
                            mdMgr.Undelete(mandant.Id);
                            mdMgr.LoadFirmen(mandant);
                            MandantFirmenManager mfMgr = _pool.GetManager<MandantFirmenManager>();
                            foreach (MandantFirmen mdFirma in mandant.Firmen)
                            {
                                if (mdFirma.Geloescht && mdFirma.FirmaId == _firma.Id)
                                    mfMgr.Undelete(mdFirma.Id);
                            }

                            CreateLinkToMandant(mandant, mdAdr);
                            trans?.Commit();
                        }
                    }

                    return mdId;
                }

                long ohneFirmaId = mdMgr.FindMandantWithoutFirmAssignment((int)mdAdr.Mandant.Nummer);
                if (ohneFirmaId > 0)
                {
                    Mandant mandant = mdMgr.LoadMandant<Mandant>(ohneFirmaId);
                    if (mandant != null)
                    {
                        FirmaCollection firmen = _pool.GetManager<FirmaManager>().LoadFirmen(false);
                        bool zuordnen = true;
                        if (firmen.Count > 1 && MessageBox.Show(string.Format("Es besteht bereits der Mandant \"{0} - {1}\" ohne Firmenzuordnung. Ist dies der Mandant den Sie öffnen möchten?", mandant.Nummer, mandant.Bezeichnung),
                                "Mandant ohne Firmenzuordnung gefunden", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            zuordnen = false;
                        }

                        if (zuordnen)
                        {
                            using (VallaliaDbTransaction trans = _pool.StartTransaction())
                            {
                                MandantFirmenManager mfMgr = _pool.GetManager<MandantFirmenManager>();
                                MandantFirmen mdFirma = new MandantFirmen() { Firma = _firma, Mandant = mandant, MdNrFirma = mandant.Nummer, Aktiv = true };
                                mfMgr.InsertNew(mdFirma);
                                trans?.Commit();
                            }

                            // The id is returned only after the new firm assignment has been
                            // committed.
                            return mandant.Id;
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Used when a person exists but its client does not. It applies the chosen type to the
        /// reloaded address, refreshes _mandImport, refreshes the person in its own transaction,
        /// then runs the full CreateMandant. It returns 0 when the address or person is missing.
        /// </summary>
        private long CreateMandantForAllrdyExistsPerson(string adresscode, Person person, Mandantentyp typ)
        {
            MandantenAdresse mdAdr = LoadMandantenAdresse(adresscode, false);
            if (mdAdr == null || person == null)
                return 0;

            mdAdr.Mandantentyp = typ;
            LoadMandImport();
            // withMdCheck is false because CreateMandant runs on the next line anyway.
            UpdatePerson(adresscode, false, true);
            return CreateMandant(person, mdAdr, false);
        }

        /// <summary>
        /// Ties an existing client to a legacy address. It adds a MandImport row if the legacy
        /// number is not yet mapped, writes the address-to-person mapping, and refreshes the person
        /// from Access, all in one transaction. It returns the client's person, loading it first if
        /// needed.
        /// </summary>
        public Person CreateLinkToMandant(Mandant md, MandantenAdresse mdAdr)
        {
            this.LoadMandImport();

            if (md.Person == null)
                _mMgr.LoadPerson(md, false);

            using (VallaliaDbTransaction trans = _pool.StartTransaction())
            {
                // The cache entry is added before the row is inserted, so a second call for the
                // same number in this run does not insert a duplicate row.
                if (!_mandImport.ContainsKey((int)mdAdr.Mandant.Nummer))
                {
                    _mandImport.Add((int)mdAdr.Mandantennummer, md.Id);
                    MandImportManager mIMgr = _pool.GetManager<MandImportManager>();
                    MandImport mImport = new MandImport();
                    mImport.Firma = _firma;
                    mImport.OldNummer = (int)mdAdr.Mandantennummer;
                    mImport.Mandant = md;
                    mIMgr.InsertNew(mImport);
                }

                // Reloads the mappings so CreateAdressToPerson skips a code that was mapped in an
                // earlier run.
                LoadAdresscodeToPersonId();
                CreateAdressToPerson(md.Person, mdAdr);
                // Passes transact false so the person update joins the transaction opened above
                // instead of opening its own.
                UpdatePerson(mdAdr.Adresscode, false, false);
                trans?.Commit();
            }
            return md.Person;
        }

        /// <summary>
        /// Returns without changes when the code is not mapped, when its mapping is marked deleted,
        /// when the Access address is missing, or when the person cannot be loaded. Otherwise it
        /// merges the Access data into the natural or legal person. With withMdCheck it also
        /// ensures the client exists. transact decides whether it opens its own transaction.
        /// </summary>
        public void UpdatePerson(string adresscode, bool withMdCheck, bool transact)
        {
            this.LoadAdresscodeToPersonId();
            if (!_ac2Pid.ContainsKey(adresscode))
                return;

            long pId;

            if (!_ac2Pid.TryGetValue(adresscode, out pId))
            {
                return;
            }

            AdresseToPersonManager adrMgr = _pool.GetManager<AdresseToPersonManager>();
            // A mapping marked deleted means the person is not refreshed from Access.
            AdresseToPerson adrToPer = adrMgr.FindPersonId(pId, false);
            if (adrToPer != null && adrToPer.Geloescht)
                return;

            LoadMandImport();
            // Banks are reloaded on each call because UpdateBankdaten resolves bank codes through
            // _banken.
            _banken = LoadBanken();
            MandantenAdresse mdAdr = LoadMandantenAdresse(adresscode, false);
            if (mdAdr == null)
                return;

            NatuerlichePerson np = null;
            JuristischePerson jp = null;

            // One id is requested. The loop takes the first returned person and stops.
            IDictionary col = _pool.GetManager<PersonManager>().LoadPersonen(new long[] { pId }, false);
            Person pers = null;
            foreach (Person p in col.Values)
            {
                np = p as NatuerlichePerson;
                jp = p as JuristischePerson;
                pers = p;
                break;
            }

            if (pers == null)
                return;

            // LoadAllProperties fills in the contacts, bank links, addresses and tax data that the
            // Update helpers compare with and change.
            if (np != null)
                _npMgr.LoadAllProperties(np, false);

            if (jp != null)
                _jpMgr.LoadAllProperties(jp, false);

            // With transact false the variable is null. C# allows using on null, so the writes run
            // in the caller's transaction.
            using (DbTransaction trans = transact ? _pool.StartTransaction() : null)
            {
                if (np != null)
                {
                    UpdateNatuerlichePerson(mdAdr, np);
                }
                else if (jp != null)
                {
                    UpdateJuristischeperson(mdAdr, jp);
                }

                // With onlyCreateMandant true, an already imported client is only undeleted and
                // returned, not re-saved.
                if (withMdCheck)
                    CreateMandant(pers, mdAdr, true);

                trans?.Commit();
            }
        }

        /// <summary>
        /// Merges one Access address into the person with the given id, without mapping checks,
        /// cache loads or its own transaction. The caller must have loaded _banken first, because
        /// UpdateBankdaten reads it without a null check.
        /// </summary>
        public void UpdatePerson(MandantenAdresse ma, long pId)
        {
            NatuerlichePerson np = null;
            JuristischePerson jp = null;

            IDictionary col = _pool.GetManager<PersonManager>().LoadPersonen(new long[] { pId }, false);
            Person pers = null;
            foreach (Person p in col.Values)
            {
                np = p as NatuerlichePerson;
                jp = p as JuristischePerson;
                pers = p;
                break;
            }

            if (pers == null)
                return;

            if (np != null)
                _npMgr.LoadAllProperties(np, false);

            if (jp != null)
                _jpMgr.LoadAllProperties(jp, false);

            if (np != null)
            {
                UpdateNatuerlichePerson(ma, np);
            }
            else if (jp != null)
            {
                UpdateJuristischeperson(ma, jp);
            }
        }

        /// <summary>
        /// Refreshes a debtor or creditor person. It uses the person the caller already loaded in
        /// bulk, or loads it by id when none was passed. A person marked deleted is undeleted
        /// before the Access data is merged into it.
        /// </summary>
        private void UpdateMandantPerson(MandantenAdresse ma, long pId, Person pers)
        {
            NatuerlichePerson np = null;
            JuristischePerson jp = null;
            PersonManager pMgr = _pool.GetManager<PersonManager>();

            if (pers == null)
                pers = pMgr.LoadPerson(pId);

            if (pers == null)
                return;

            np = pers as NatuerlichePerson;
            jp = pers as JuristischePerson;

            if (np != null)
                _npMgr.LoadAllProperties(np, false);

            if (jp != null)
                _jpMgr.LoadAllProperties(jp, false);

            if (np != null)
            {
                if (np.Geloescht)
                    _npMgr.Undelete(np.Id);

                UpdateNatuerlichePerson(ma, np);
            }
            else if (jp != null)
            {
                if (jp.Geloescht)
                    _jpMgr.Undelete(jp.Id);

                UpdateJuristischeperson(ma, jp);
            }
        }

        private void UpdateJuristischeperson(MandantenAdresse ma, JuristischePerson jp)
        {
            // Name1 and Branche always come from Access. The sole-trader fields below are set only
            // when the database reports the legal person as an Einzelunternehmen.
            jp.Daten.Eigenschaft.Branche = ma.Branche;
            jp.Daten.Eigenschaft.Name1 = ma.Name;
            if (_pool.GetManager<JuristischePersonManager>().IsEinzelunternehmen(jp.Id))
            {
                if (ma.Anrede != null)
                {
                    // The salutation is read from the Anrede text. "Herr Dr." gives Maennlich,
                    // "Frau" gives Weiblich, any other text gives Unbekannt, and a null Anrede
                    // leaves the stored value unchanged.
                    if (ma.Anrede.Contains("Herr") || ma.Anrede.Contains("Herrn"))
                    {
                        jp.Daten.Eigenschaft.EinzelunternehmenAnrede = Geschlechter.Maennlich;
                    }
                    else if (ma.Anrede.Contains("Frau"))
                    {
                        jp.Daten.Eigenschaft.EinzelunternehmenAnrede = Geschlechter.Weiblich;
                    }
                    else
                    {
                        jp.Daten.Eigenschaft.EinzelunternehmenAnrede = Geschlechter.Unbekannt;
                    }
                }

                jp.Daten.Eigenschaft.EinzelunternehmenTitel1 = ma.Titel;
                jp.Daten.Eigenschaft.EinzelunternehmenVorname1 = ma.Vorname;
            }

            // Contacts, banks and tax duties are merged in memory first.
            // UpdateSaveJuristischePerson then writes only what was marked changed.
            UpdateKontakte(jp, ma);
            UpdateBankdaten(jp, ma);
            UpdateSteuerpflichten(jp, ma);

            // These empty objects are what reach the save method when the address has neither
            // street nor P.O. box. The save writes an address only when its PLZ or Postfach is set
            // and it is marked changed.
            StrassenAnschrift branchenAdresse = new StrassenAnschrift();
            PostfachAnschrift branchenPostfach = new PostfachAnschrift();
            if (!string.IsNullOrEmpty(ma.StrasseNr))
            {
                branchenAdresse = this.UpdateWohnUnterAnschrift(ma, null, jp);
            }
            else if (!string.IsNullOrEmpty(ma.Postfach))
            {
                branchenPostfach = this.UpdatePostfachAnschrift(ma, null, jp);
            }

            // KdNummer is cast to int for the customer number.
            jp.Kundennummer = (int)ma.KdNummer;
            jp.Briefanrede = ma.Briefanrede;
            jp.Briefanrede2 = ma.Briefanrede2;
            UpdateSaveJuristischePerson(jp, branchenAdresse, branchenPostfach);
        }

        /// <summary>
        /// Writes only the changed parts of a legal person: the person row, its data (relinked over
        /// the full date range), the business address and P.O. box (updated when they have an id,
        /// otherwise inserted and linked), contacts, bank links and tax duties. Unlike the
        /// natural-person save, it does not reset the Changed flags afterwards.
        /// </summary>
        private void UpdateSaveJuristischePerson(JuristischePerson jp, StrassenAnschrift str, PostfachAnschrift pa)
        {
            if (jp.Changed)
            {
                _jpMgr.UpdateExisting(jp);
                TraceSource.TraceInformation("JuristischePerson wird updated - npId:" + jp.Id.ToString());
            }

            if (jp.Daten.Eigenschaft.Changed)
            {
                _pool.GetManager<JurPersDatenManager>().UpdateExisting(jp.Daten.Eigenschaft);
                _jpMgr.SetDaten(DateTime.MinValue, DateTime.MaxValue,
                    jp.Id, jp.Daten.Eigenschaft.Id);
                TraceSource.TraceInformation("JurPersDaten wird updated - npId:" + jp.Id.ToString() + "  EigenschaftsId:" + jp.Daten.Eigenschaft.Id.ToString());
            }

            // Writes the business address only when it has a PLZ and is marked changed. An Id of 0
            // means a new address, which is inserted and then linked over the full date range.
            if (str != null && str.PLZ != null && str.Changed)
            {
                StrassenAnschriftManager strMgr = _pool.GetManager<StrassenAnschriftManager>();
                if (str.Id > 0)
                {
                    strMgr.UpdateExisting(str);
                    TraceSource.TraceInformation("AnschriftUntern wird updated - strId:" + str.Id.ToString());
                }
                else
                {
                    strMgr.InsertNew(str);
                    _jpMgr.SetAnschriftUntern(DateTime.MinValue, DateTime.MaxValue,
                        jp.Id, str.Id);
                    TraceSource.TraceInformation("AnschriftUntern wird neu angelegt - jpId" + jp.Id.ToString() + "strId:" + str.Id.ToString());
                }
            }

            if (pa != null && pa.Postfach != null && pa.Changed)
            {
                PostfachAnschriftManager PAMgr = _pool.GetManager<PostfachAnschriftManager>();
                if (pa.Id > 0)
                {
                    PAMgr.UpdateExisting(pa);
                    TraceSource.TraceInformation("PostfachAnschrift wird updated - paId:" + pa.Id.ToString());
                }
                else
                {
                    PAMgr.InsertNew(pa);
                    _jpMgr.SetAnschriftPostfach(DateTime.MinValue, DateTime.MaxValue,
                        jp.Id, pa.Id);
                    TraceSource.TraceInformation("PostfachAnschrift wird neu angelegt - jpId" + jp.Id.ToString() + "paId:" + pa.Id.ToString());
                }
            }

            PersonManager mgr = _pool.GetManager<PersonManager>();
            KontaktManager kontaktmgr = _pool.GetManager<KontaktManager>();
            // A changed contact that has an id is removed when marked deleted, or otherwise
            // undeleted and updated. A changed contact without an id is inserted and linked to the
            // person.
            foreach (StichtagZuordnung<Kontakt> kontakt in jp.Kontakte)
            {
                if (kontakt.Eigenschaft.Changed)
                {
                    if (kontakt.EigenschaftId > 0)
                    {
                        if (kontakt.Eigenschaft.Geloescht)
                        {
                            kontaktmgr.RemoveExisting(kontakt.EigenschaftId);
                            TraceSource.TraceInformation("Kontakt wird removed - KontaktId:" + kontakt.EigenschaftId.ToString());
                        }
                        else
                        {
                            kontaktmgr.Undelete(kontakt.EigenschaftId);
                            kontaktmgr.UpdateExisting(kontakt.Eigenschaft);
                            TraceSource.TraceInformation("Kontakt wird updated - KontaktId:" + kontakt.EigenschaftId.ToString());
                        }
                    }
                    else
                    {
                        kontaktmgr.InsertNew(kontakt.Eigenschaft);
                        mgr.AddKontakte(kontakt.GueltigAb,
                            kontakt.GueltigBis, jp.Id,
                            kontakt.Eigenschaft.Id);
                        TraceSource.TraceInformation("Kontakt wird neu hinzugefügt - KontaktId:" + kontakt.EigenschaftId.ToString());
                    }
                }
            }

            BankverbindungManager bankMgr = _pool.GetManager<BankverbindungManager>();
            foreach (StichtagZuordnung<Bankverbindung> bank in jp.Bankverbindungen)
            {
                // A link marked deleted (UpdateBankdaten does this for links missing in Access)
                // removes only the person-to-bank link row. The bank connection record is handled
                // in the branch below.
                if (bank.Changed && bank.Geloescht)
                {
                    _pool.GetManager<PersonManager>().RemoveBankverbindungen(bank.Id);
                    TraceSource.TraceInformation("Bankverbindung (removepersonbankverbindungen) - personbankverbindungen.Id:" + bank.Id.ToString());
                }
                else if (bank.Eigenschaft.Changed)
                {
                    if (bank.EigenschaftId > 0)
                    {
                        if (bank.Eigenschaft.Geloescht)
                        {
                            bankMgr.RemoveExisting(bank.Eigenschaft);
                            TraceSource.TraceInformation("Bank wird removed - BankId:" + bank.EigenschaftId.ToString());
                        }
                        else
                        {
                            bankMgr.UpdateExisting(bank.Eigenschaft);
                            TraceSource.TraceInformation("Bank wird updated - BankId:" + bank.EigenschaftId.ToString());
                        }
                    }
                    else
                    {
                        bankMgr.InsertNew(bank.Eigenschaft);
                        mgr.AddBankverbindungen(bank.GueltigAb,
                            bank.GueltigBis, jp.Id,
                            bank.Eigenschaft.Id);
                        TraceSource.TraceInformation("Bank wird neu hinzugefügt - BankId:" + bank.EigenschaftId.ToString());
                    }
                }
            }

            // Tax duties are saved last, through the same routine used for natural persons.
            SaveSteuerpflichten(jp);
        }

        private void UpdateNatuerlichePerson(MandantenAdresse ma, NatuerlichePerson np)
        {
            // Without loaded person data there is nothing to write to, so the method logs the
            // address code and returns.
            if (np.Daten?.Eigenschaft == null)
            {
                Trace.WriteLine("Der Adresscode >" + ma.Adresscode + "< konnte durch UpdateNatuerlichePerson nicht aktualisiert werden.");
                return;
            }

            np.Daten.Eigenschaft.Name1 = ma.Name;
            np.Daten.Eigenschaft.Vorname1 = ma.Vorname;
            np.Daten.Eigenschaft.Titel1 = ma.Titel;
            np.Daten.Eigenschaft.Titel2 = ma.Titel2;
            np.Daten.Eigenschaft.Titel3 = ma.Titel3;
            np.Daten.Eigenschaft.Titel4 = ma.Titel4;
            np.Daten.Eigenschaft.BerufTaetig = ma.Branche;
            // Gender is read from the Anrede text in the same way as for sole traders. A null
            // Anrede keeps the stored gender.
            if (ma.Anrede != null)
            {
                if (ma.Anrede.Contains("Herr") || ma.Anrede.Contains("Herrn"))
                {
                    np.Daten.Eigenschaft.Geschlecht = Geschlechter.Maennlich;
                }
                else if (ma.Anrede.Contains("Frau"))
                {
                    np.Daten.Eigenschaft.Geschlecht = Geschlechter.Weiblich;
                }
                else
                {
                    np.Daten.Eigenschaft.Geschlecht = Geschlechter.Unbekannt;
                }
            }
            UpdateKontakte(np, ma);
            UpdateBankdaten(np, ma);
            UpdateSteuerpflichten(np, ma);
            // As in the legal-person update, these empty objects reach the save when the address
            // has neither street nor P.O. box.
            StrassenAnschrift privatAdresse = new StrassenAnschrift();
            PostfachAnschrift privatPostfach = new PostfachAnschrift();
            if (!string.IsNullOrEmpty(ma.StrasseNr))
            {
                privatAdresse = this.UpdateWohnUnterAnschrift(ma, np, null);
            }
            else if (!string.IsNullOrEmpty(ma.Postfach))
            {
                privatPostfach = this.UpdatePostfachAnschrift(ma, np, null);
            }
            np.Geburtsdatum = ma.Geburtsdatum;
            // Spaces are removed, and the result is stored only when it has fewer than 12
            // characters. For example "12 345 678 901" becomes "12345678901" (11 characters) and
            // is stored; anything longer leaves the stored id unchanged.
            if (!string.IsNullOrEmpty(ma.SteuerIdNummer))
            {
                string trimmedStIdNr = ma.SteuerIdNummer.Replace(" ", "");
                if (trimmedStIdNr.Length < 12)
                {
                    np.SteuerIDNr = trimmedStIdNr;
                }
            }
            np.Kundennummer = (int)ma.KdNummer;
            np.Briefanrede = ma.Briefanrede;
            np.Briefanrede2 = ma.Briefanrede2;
            np.Geburtsname = ma.Geburtsname;
            // The free text is copied only when the Reinigung licence was found. Only
            // CreateDebitorenKreditorenPersonen sets that flag, so other paths leave Zusatztext
            // unchanged.
            if (this._hasReinigungLizenz)
                np.Zusatztext = ma.Adressinfo;
            UpdateSaveNatuerlichePerson(np, privatAdresse, privatPostfach);
        }

        /// <summary>
        /// Does the same selective writes as the legal-person save, but also resets every Changed
        /// flag and stores the link ids returned by SetDaten, SetAnschriftWohnort, AddKontakte and
        /// AddBankverbindungen on the in-memory assignments. A second save of the same object
        /// therefore writes only what changed again.
        /// </summary>
        private void UpdateSaveNatuerlichePerson(NatuerlichePerson np, StrassenAnschrift str, PostfachAnschrift pa)
        {
            if (np.Changed)
            {
                _npMgr.UpdateExisting(np);
                np.Changed = false;
                TraceSource.TraceInformation("NatürlichePerson wird updated - npId:" + np.Id.ToString());
            }

            if (np.Daten.Eigenschaft.Changed)
            {
                _pool.GetManager<NatPersDatenManager>().UpdateExisting(np.Daten.Eigenschaft);
                np.Daten.Eigenschaft.Changed = false;
                np.Daten.Id = _npMgr.SetDaten(DateTime.MinValue, DateTime.MaxValue,
                    np.Id, np.Daten.Eigenschaft.Id);
                np.Daten.Changed = false;
                TraceSource.TraceInformation("NatPersDaten wird updated - npId:" + np.Id.ToString() + "  EigenschaftsId:" + np.Daten.Eigenschaft.Id.ToString());
            }

            if (str != null && str.PLZ != null && str.Changed)
            {
                StrassenAnschriftManager strMgr = _pool.GetManager<StrassenAnschriftManager>();
                if (str.Id > 0)
                {
                    strMgr.UpdateExisting(str);
                    str.Changed = false;
                    TraceSource.TraceInformation("StrassenAnschrift wird updated - strId:" + str.Id.ToString());
                }
                else
                {
                    strMgr.InsertNew(str);
                    str.Changed = false;
                    long cId = _npMgr.SetAnschriftWohnort(DateTime.MinValue, DateTime.MaxValue,
                          np.Id, str.Id);
                    // The new link id is stored only when the person's current residence
                    // assignment wraps this exact address object.
                    if (np.AnschriftWohnort?.Eigenschaft == str)
                    {
                        np.AnschriftWohnort.Id = cId;
                        np.AnschriftWohnort.Changed = false;
                    }
                    TraceSource.TraceInformation("StrassenAnschrift wird neu angelegt - npId" + np.Id.ToString() + "strId:" + str.Id.ToString());
                }
            }

            if (pa != null && pa.Postfach != null && pa.Changed)
            {
                PostfachAnschriftManager PAMgr = _pool.GetManager<PostfachAnschriftManager>();
                if (pa.Id > 0)
                {
                    PAMgr.UpdateExisting(pa);
                    pa.Changed = false;
                    TraceSource.TraceInformation("PostfachAnschrift wird updated - paId:" + pa.Id.ToString());
                }
                else
                {
                    PAMgr.InsertNew(pa);
                    pa.Changed = false;
                    long cId = _npMgr.SetAnschriftPostfach(DateTime.MinValue, DateTime.MaxValue,
                        np.Id, pa.Id);
                    if (np.AnschriftPostfach?.Eigenschaft == pa)
                    {
                        np.AnschriftPostfach.Id = cId;
                        np.AnschriftPostfach.Changed = false;
                    }
                    TraceSource.TraceInformation("PostfachAnschrift wird neu angelegt - npId" + np.Id.ToString() + "paId:" + pa.Id.ToString());
                }
            }

            PersonManager mgr = _pool.GetManager<PersonManager>();
            KontaktManager kontaktmgr = _pool.GetManager<KontaktManager>();
            foreach (StichtagZuordnung<Kontakt> kontakt in np.Kontakte)
            {
                if (kontakt.Eigenschaft.Changed)
                {
                    if (kontakt.EigenschaftId > 0)
                    {
                        if (kontakt.Eigenschaft.Geloescht)
                        {
                            kontaktmgr.RemoveExisting(kontakt.EigenschaftId);
                            kontakt.Eigenschaft.Changed = false;
                            TraceSource.TraceInformation("Kontakt wird removed - KontaktId:" + kontakt.EigenschaftId.ToString());
                        }
                        else
                        {
                            kontaktmgr.Undelete(kontakt.EigenschaftId);
                            kontaktmgr.UpdateExisting(kontakt.Eigenschaft);
                            kontakt.Eigenschaft.Changed = false;
                            TraceSource.TraceInformation("Kontakt wird updated - KontaktId:" + kontakt.EigenschaftId.ToString());
                        }
                    }
                    else
                    {
                        kontaktmgr.InsertNew(kontakt.Eigenschaft);
                        kontakt.Eigenschaft.Changed = false;
                        kontakt.Id = mgr.AddKontakte(kontakt.GueltigAb,
                            kontakt.GueltigBis, np.Id,
                            kontakt.Eigenschaft.Id);
                        kontakt.Changed = false;
                        TraceSource.TraceInformation("Kontakt wird neu hinzugefügt - KontaktId:" + kontakt.EigenschaftId.ToString());
                    }
                }
            }

            BankverbindungManager bankMgr = _pool.GetManager<BankverbindungManager>();
            foreach (StichtagZuordnung<Bankverbindung> bank in np.Bankverbindungen)
            {
                // A link marked deleted has only its person-to-bank row removed. The flag is then
                // reset so the row is not removed a second time.
                if (bank.Changed && bank.Geloescht)
                {
                    _pool.GetManager<PersonManager>().RemoveBankverbindungen(bank.Id);
                    bank.Changed = false;
                    TraceSource.TraceInformation("Bankverbindung (removepersonbankverbindungen) - personbankverbindungen.Id:" + bank.Id.ToString());
                }
                else if (bank.Eigenschaft.Changed)
                {
                    if (bank.EigenschaftId > 0)
                    {
                        if (bank.Eigenschaft.Geloescht)
                        {
                            bankMgr.RemoveExisting(bank.Eigenschaft);
                            bank.Eigenschaft.Changed = false;
                            TraceSource.TraceInformation("Bank wird removed - BankId:" + bank.EigenschaftId.ToString());
                        }
                        else
                        {
                            bankMgr.UpdateExisting(bank.Eigenschaft);
                            bank.Eigenschaft.Changed = false;
                            TraceSource.TraceInformation("Bank wird updated - BankId:" + bank.EigenschaftId.ToString());
                        }
                    }
                    else
                    {
                        bankMgr.InsertNew(bank.Eigenschaft);
                        bank.Eigenschaft.Changed = false;
                        bank.Id = mgr.AddBankverbindungen(bank.GueltigAb,
                            bank.GueltigBis, np.Id,
                            bank.Eigenschaft.Id);
                        bank.Changed = false;
                        TraceSource.TraceInformation("Bank wird neu hinzugefügt - BankId:" + bank.EigenschaftId.ToString());
                    }
                }
            }

            SaveSteuerpflichten(np);
        }

        /// <summary>
        /// Handles each tax duty that is new (Id 0) or changed. A deleted one is removed with its
        /// link when it had been saved (Id not 0); a deleted unsaved one is only cleared. Otherwise
        /// the duty record is inserted or updated, and then its link is added (Id 0) or modified.
        /// The flags are reset at the end, so a second call writes nothing.
        /// </summary>
        private void SaveSteuerpflichten(Person person)
        {
            PersonManager mgr = _pool.GetManager<PersonManager>();
            SteuerpflichtManager steuerpflichtmgr = _pool.GetManager<SteuerpflichtManager>();
            foreach (StichtagZuordnung<Steuerpflicht> steuerpflicht in person.Steuerpflichten)
            {
                if (steuerpflicht.Changed || steuerpflicht.Id == 0 || steuerpflicht.Eigenschaft.Changed)
                {
                    if (steuerpflicht.Geloescht)
                    {
                        if (steuerpflicht.Id != 0)
                        {
                            TraceSource.TraceInformation("Steuerpflicht wird removed - SteuerpflichtId:" + steuerpflicht.EigenschaftId.ToString());
                            mgr.RemoveSteuerpflichten(steuerpflicht.Id);
                            steuerpflichtmgr.RemoveExisting(steuerpflicht.Eigenschaft);
                        }
                    }
                    else
                    {
                        if (steuerpflicht.Eigenschaft.Id == 0)
                        {
                            steuerpflichtmgr.InsertNew(steuerpflicht.Eigenschaft);
                            TraceSource.TraceInformation("Steuerpflicht wird neu hinzugefügt - SteuerpflichtId:" + steuerpflicht.EigenschaftId.ToString());
                        }
                        else if (steuerpflicht.Eigenschaft.Changed)
                        {
                            steuerpflichtmgr.UpdateExisting(steuerpflicht.Eigenschaft);
                            TraceSource.TraceInformation("Steuerpflicht wird updated - SteuerpflichtId:" + steuerpflicht.EigenschaftId.ToString());
                        }

                        // The link is added after the duty record because AddSteuerpflichten needs
                        // the duty's id.
                        if (steuerpflicht.Id == 0)
                        {
                            steuerpflicht.Id = mgr.AddSteuerpflichten(steuerpflicht.GueltigAb, steuerpflicht.GueltigBis, person.Id, steuerpflicht.Eigenschaft.Id);
                        }
                        else if (steuerpflicht.Changed)
                        {
                            mgr.ModifySteuerpflichten(steuerpflicht);
                        }
                    }

                    steuerpflicht.Changed = false;
                    steuerpflicht.Eigenschaft.Changed = false;
                }
            }
        }

        /// <summary>
        /// Merges contacts in three passes. First, each Access entry of a known type updates a
        /// contact with the same kind and number (reviving it if deleted) or becomes a new contact.
        /// Second, every active contact without such a match is marked deleted. Third, if no active
        /// e-mail is marked standard, the first active e-mail becomes the standard.
        /// </summary>
        private void UpdateKontakte(Person pers, MandantenAdresse adresse)
        {
            // Speichere neue Kontakte an
            foreach (Kommunikationseintrag kom in adresse.Kommunikationsdaten)
            {
                // Despite its name, this becomes true when an existing contact matched, which
                // means no new contact is added.
                bool newInsert = false;
                if (_kontaktArten.TryGetValue(kom.Art, out Kontaktarten kontaktart))
                {
                    foreach (StichtagZuordnung<Kontakt> item in pers.Kontakte)
                    {
                        // A match needs the same kind and the same number text. For example, a Fax
                        // with the same digits as an existing Telefon gives a second contact.
                        if (item.Eigenschaft.Art == kontaktart && item.Eigenschaft.Nummer == kom.Nummer)
                        {
                            if (item.Eigenschaft.Geloescht)
                            {
                                item.Eigenschaft.Geloescht = false;
                            }

                            item.Eigenschaft.Bemerkung = kom.Bemerkung;
                            item.Eigenschaft.Rundschreiben = kom.Rundschreiben;
                            newInsert = true;
                            break;
                        }
                    }

                    if (!newInsert)
                    {
                        Kontakt newKontakt = new Kontakt();
                        newKontakt.Art = kontaktart;
                        newKontakt.Nummer = kom.Nummer;
                        newKontakt.Bemerkung = kom.Bemerkung;
                        newKontakt.Rundschreiben = kom.Rundschreiben;

                        pers.AddKontakte(newKontakt, DateTime.MinValue, DateTime.MaxValue);
                    }
                }
            }

            // Lösche nicht mehr vorhandene Kontakte
            foreach (StichtagZuordnung<Kontakt> item in pers.Kontakte)
            {
                bool isInAddress = false;
                foreach (Kommunikationseintrag kom in adresse.Kommunikationsdaten)
                {
                    // The kind is compared as well as the number, so a number kept under another
                    // kind in Access still deletes this contact.
                    if (kom.Nummer == item.Eigenschaft.Nummer && _kontaktArten.TryGetValue(kom.Art, out Kontaktarten kontaktart))
                    {
                        if (item.Eigenschaft.Art == kontaktart)
                        {
                            isInAddress = true;
                        }
                    }
                }

                // The Changed flag is set explicitly so the save step sees the deletion and
                // removes the contact.
                if (!isInAddress && !item.Eigenschaft.Geloescht)
                {
                    item.Eigenschaft.Geloescht = true;
                    item.Eigenschaft.Changed = true;
                }
            }

            List<StichtagZuordnung<Kontakt>> emailKontakte = null;
            Predicate<StichtagZuordnung<Kontakt>> predicate = x => !x.Geloescht && !x.Eigenschaft.Geloescht && x.Eigenschaft.Art == Kontaktarten.EMail && x.Eigenschaft.Standard;
            emailKontakte = pers.Kontakte.FindAll(predicate);
            // First looks for an active standard e-mail. Only when none exists is the first active
            // e-mail promoted.
            if (emailKontakte?.Count == 0)
            {
                predicate = x => !x.Geloescht && !x.Eigenschaft.Geloescht && x.Eigenschaft.Art == Kontaktarten.EMail;
                emailKontakte = pers.Kontakte.FindAll(predicate);
                if (emailKontakte.Count > 0)
                    emailKontakte[0].Eigenschaft.Standard = true;
            }
        }

        /// <summary>
        /// Runs only for client addresses (number above 0). It loads the tax-office map when empty,
        /// makes sure the person's duties are loaded, and resolves the tax offices of the active
        /// ones. Each Access tax number then updates the existing duty of the same kind, or becomes
        /// a new duty. A new duty is attached only when its tax-office number is known.
        /// </summary>
        private void UpdateSteuerpflichten(Person person, MandantenAdresse adresse)
        {
            // Steuerpflichten werden nur für Mandanten importiert
            if (adresse.Mandantennummer <= 0)
                return;

            if (_finanzaemter == null || _finanzaemter.Count <= 0)
                _finanzaemter = LoadFinanzaemter();

            if (!person.SteuerpflichtenLoaded)
                _pool.GetManager<PersonManager>().LoadSteuerpflichten(person, false);

            List<Steuerpflicht> personSteuerpflichten = new List<Steuerpflicht>();

            foreach (StichtagZuordnung<Steuerpflicht> stZuordnung in person.Steuerpflichten)
            {
                // Only active duties that already have a tax office are candidates for reuse.
                // Deleted duties and duties without a tax office are never matched.
                if (stZuordnung.Eigenschaft != null && stZuordnung.Eigenschaft.FAId > 0 && !stZuordnung.Eigenschaft.Geloescht)
                {
                    personSteuerpflichten.Add(stZuordnung.Eigenschaft);
                }
            }

            if (personSteuerpflichten.Count > 0)
            {
                _pool.GetManager<SteuerpflichtManager>().LoadFA<Finanzamt>(personSteuerpflichten, null);
            }

            foreach (MandantenFinanzamt item in SteuernummerManager.LoadSteuernummer(OrgConn, adresse.Mandantennummer))
            {
                // 13 ist die maximale Länge der FA.Steuernummer im PSQL.
                if (item.Steuernummer.Length > 13)
                {
                    Trace.TraceError("Die Steuernummer " + item.Steuernummer + " konnte nicht übernommen werden, da diese mehr als 13 Zeichen beinhaltet.");
                    continue;
                }

                Steuerpflicht currentSteuernummer = null;
                // Each legacy tax kind maps to one duty kind. Undefined or unknown kinds are
                // skipped by the continue statements.
                switch (item.SteuerArt)
                {
                    case MandantFinanzamtSteuerArt.Umsatzsteuer:
                        currentSteuernummer = personSteuerpflichten.Find(sp => sp.Steuerart == Steuerarten.Umsatzsteuer);
                        if (currentSteuernummer == null)
                            currentSteuernummer = new Steuerpflicht() { Steuerart = Steuerarten.Umsatzsteuer };
                        break;
                    case MandantFinanzamtSteuerArt.BauabzugssteuerId:
                        currentSteuernummer = personSteuerpflichten.Find(sp => sp.Steuerart == Steuerarten.Bauabzugssteuer);
                        if (currentSteuernummer == null)
                            currentSteuernummer = new Steuerpflicht() { Steuerart = Steuerarten.Bauabzugssteuer };
                        break;
                    case MandantFinanzamtSteuerArt.Lohnsteuer:
                        currentSteuernummer = personSteuerpflichten.Find(sp => sp.Steuerart == Steuerarten.Lohnsteuer);
                        if (currentSteuernummer == null)
                            currentSteuernummer = new Steuerpflicht() { Steuerart = Steuerarten.Lohnsteuer };
                        break;
                    case MandantFinanzamtSteuerArt.Koerperschaftsteuer:
                        currentSteuernummer = personSteuerpflichten.Find(sp => sp.Steuerart == Steuerarten.Koerperschaftsteuer);
                        if (currentSteuernummer == null)
                            currentSteuernummer = new Steuerpflicht() { Steuerart = Steuerarten.Koerperschaftsteuer };
                        break;
                    case MandantFinanzamtSteuerArt.Gewerbesteuer:
                        currentSteuernummer = personSteuerpflichten.Find(sp => sp.Steuerart == Steuerarten.Gewerbesteuer);
                        if (currentSteuernummer == null)
                            currentSteuernummer = new Steuerpflicht() { Steuerart = Steuerarten.Gewerbesteuer };
                        break;
                    case MandantFinanzamtSteuerArt.GrunderwerbsteuerId:
                        currentSteuernummer = personSteuerpflichten.Find(sp => sp.Steuerart == Steuerarten.GrESt);
                        if (currentSteuernummer == null)
                            currentSteuernummer = new Steuerpflicht() { Steuerart = Steuerarten.GrESt };
                        break;
                    case MandantFinanzamtSteuerArt.Erbschafts_Schenkungssteuer:
                        currentSteuernummer = personSteuerpflichten.Find(sp => sp.Steuerart == Steuerarten.Erbschaftsteuer);
                        if (currentSteuernummer == null)
                            currentSteuernummer = new Steuerpflicht() { Steuerart = Steuerarten.Erbschaftsteuer };
                        break;
                    case MandantFinanzamtSteuerArt.SteuerIdNr:
                        currentSteuernummer = personSteuerpflichten.Find(sp => sp.Steuerart == Steuerarten.SteuerId);
                        if (currentSteuernummer == null)
                            currentSteuernummer = new Steuerpflicht() { Steuerart = Steuerarten.SteuerId };
                        break;
                    case MandantFinanzamtSteuerArt.Undefiniert:
                        continue;
                    default:
                        continue;
                }

                if (currentSteuernummer != null)
                {
                    currentSteuernummer.StNr = item.Steuernummer;
                    long faId;
                    // An unknown tax-office number leaves a new duty unattached. An existing duty
                    // still keeps the new StNr set above, but its tax office stays as it was.
                    if (_finanzaemter.TryGetValue((int)item.FinanzamtsNummer, out faId))
                    {
                        currentSteuernummer.FAId = faId;
                        if (currentSteuernummer.Id == 0)
                            person.AddSteuerpflichten(currentSteuernummer, DateTime.MinValue, DateTime.MaxValue);
                    }
                }
            }
        }

        /// <summary>
        /// Merges bank links. Bank objects are loaded for the existing links. Each Access
        /// connection whose bank code is known updates a matching domestic link, found by AccessId
        /// first and then by bank code plus account number, or becomes a new link. Links that no
        /// Access connection matched are marked deleted at the end.
        /// </summary>
        private void UpdateBankdaten(Person pers, MandantenAdresse adresse)
        {
            List<Bankverbindung> bankenList = new List<Bankverbindung>();
            foreach (StichtagZuordnung<Bankverbindung> bzv in pers.Bankverbindungen)
            {
                if (bzv.Eigenschaft.BankId > 0)
                    bankenList.Add(bzv.Eigenschaft);
            }

            if (bankenList.Count > 0)
            {
                _pool.GetManager<BankverbindungManager>().LoadBank<Bank>(bankenList, null);
            }

            // Holds the links that will be marked deleted unless an Access connection matches
            // them. Deleted links, links without a bank, and foreign bank links are excluded, so
            // this method never deletes a foreign link.
            List<StichtagZuordnung<Bankverbindung>> geloeschteBanken = pers.Bankverbindungen.Cast<StichtagZuordnung<Bankverbindung>>().Where(x => !x.Eigenschaft.Geloescht && x.Eigenschaft.Bank != null && !x.Eigenschaft.AuslandBank).ToList();
            foreach (Vallalia.Stamm.Bankverbindung bv in adresse.Bankverbindungen)
            {
                Bank selBank;
                if (_banken.TryGetValue(bv.Bankleitzahl, out selBank))
                {
                    StichtagZuordnung<Bankverbindung> sameBankverbindung = geloeschteBanken.FirstOrDefault(x => x.Eigenschaft?.AccessId == bv.ID)
                        ?? geloeschteBanken.FirstOrDefault(x => x.Eigenschaft.Bank.BLZ == bv.Bankleitzahl && x.Eigenschaft.Kontonummer == bv.Kontonummer);

                    if (sameBankverbindung != null)
                    {
                        sameBankverbindung.Eigenschaft.AccessId = bv.ID;
                        sameBankverbindung.Eigenschaft.IBAN = bv.Iban;
                        // The bank object is replaced only when the bank code now resolves to a
                        // different bank record.
                        if (sameBankverbindung.Eigenschaft.BankId != selBank.Id)
                        {
                            sameBankverbindung.Eigenschaft.Bank = selBank;
                        }

                        sameBankverbindung.Eigenschaft.Kontonummer = bv.Kontonummer;
                        // A matched link leaves the candidate list, so it is not marked deleted at
                        // the end and cannot match a second Access connection.
                        geloeschteBanken.Remove(sameBankverbindung);
                    }
                    else
                    {
                        Bankverbindung newBank = new Bankverbindung();
                        newBank.AccessId = bv.ID;
                        newBank.Bank = selBank;
                        // New links start with OnlineBanking enabled, as in ImportBankdaten.
                        newBank.OnlineBanking = true;
                        newBank.Kontonummer = bv.Kontonummer;
                        newBank.IBAN = bv.Iban;
                        pers.AddBankverbindungen(newBank, DateTime.MinValue, DateTime.MaxValue);
                    }
                }
                else
                {
                    Trace.TraceWarning($"{nameof(UpdateBankdaten)}: Die in Access gespeicherte Bankverbindung mit der Bankleitzahl {bv.Bankleitzahl} wurde in PSQL nicht gefunden.");
                }
            }

            foreach (StichtagZuordnung<Bankverbindung> bv in geloeschteBanken)
            {
                bv.Geloescht = true;
            }
        }

        /// <summary>
        /// Reuses the person's existing street address object, so its Id is kept and the save
        /// updates it rather than inserting a new one; a new object is used only when none exists.
        /// It returns null when the address is null or both persons are null.
        /// </summary>
        private StrassenAnschrift UpdateWohnUnterAnschrift(MandantenAdresse adresse, NatuerlichePerson np, JuristischePerson jp)
        {
            if (adresse == null)
                return null;
            if (np == null && jp == null)
                return null;

            StrassenAnschrift wohnort = null;
            if (np != null)
            {
                wohnort = np.AnschriftWohnort.Eigenschaft;
            }
            else if (jp != null)
            {
                wohnort = (StrassenAnschrift)jp.AnschriftUntern.Eigenschaft;
            }

            if (wohnort == null)
            {
                wohnort = new StrassenAnschrift();
            }

            if (!string.IsNullOrEmpty(adresse.Land))
            {
                LandManager lndMgr = _pool.GetManager<LandManager>();
                // The country code "D" (ignoring surrounding spaces) is looked up as "DE". An
                // unknown code leaves LandId unchanged.
                Land importLand = lndMgr.LoadLand(adresse.Land.Trim() == "D" ? "DE" : adresse.Land, false);
                if (importLand != null)
                    wohnort.LandId = importLand.Id;
            }

            // The state text comes from the enum's description. Only when the enum is Undefiniert
            // is the ESt state text used instead.
            if (adresse.Bundesland != Vallalia.Stamm.BundeslandEnum.Undefiniert)
            {
                DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(Vallalia.Stamm.BundeslandEnum));
                wohnort.Bundesland = dec.ConvertToString(adresse.Bundesland);
            }
            else if (!string.IsNullOrEmpty(adresse.EstBundesland))
            {
                wohnort.Bundesland = adresse.EstBundesland;
            }

            if (!string.IsNullOrEmpty(adresse.Postleitzahl))
            {
                // The PLZ is cut to 8 characters. For example "123456789" becomes "12345678", and
                // a missing value becomes an empty string.
                if (adresse.Postleitzahl.Length > 0 && adresse.Postleitzahl.Length < 9)
                {
                    wohnort.PLZ = adresse.Postleitzahl;
                }
                else if (adresse.Postleitzahl.Length > 8)
                {
                    wohnort.PLZ = adresse.Postleitzahl.Substring(0, 8);
                }
                else
                {
                    wohnort.PLZ = string.Empty;
                }
            }
            else
            {
                wohnort.PLZ = string.Empty;
            }

            wohnort.Ort = adresse.Ort;

            // The combined street text is split into street, house number and suffix. If it cannot
            // be parsed, the whole text goes into Strasse and both number fields are cleared.
            ConvertedStrasse convStrasse = ConvertedStrasse.Convert(adresse.StrasseNr);

            if (convStrasse.IsValid)
            {
                wohnort.Strasse = convStrasse.Strasse;
                wohnort.Hausnummer = convStrasse.Hausnummer;
                wohnort.HausnummerZusatz = convStrasse.Hausnummerzusatz;
            }
            else
            {
                wohnort.Strasse = adresse.StrasseNr;
                wohnort.Hausnummer = null;
                wohnort.HausnummerZusatz = null;
            }

            if (np != null)
            {
                np.SetAnschriftWohnort(wohnort, DateTime.MinValue, DateTime.MaxValue);
            }
            else
            {
                jp.SetAnschriftUntern(wohnort, DateTime.MinValue, DateTime.MaxValue);
            }

            return wohnort;
        }

        /// <summary>
        /// Builds or updates the P.O. box address. It reuses the existing object so its Id is kept,
        /// cuts PLZ and box number to 8 characters, and looks up the country only for codes longer
        /// than two characters. Any exception is rethrown with the address code added.
        /// </summary>
        private PostfachAnschrift UpdatePostfachAnschrift(MandantenAdresse adresse, NatuerlichePerson np, JuristischePerson jp)
        {
            if (adresse == null)
                return null;
            if (np == null && jp == null)
                return null;

            PostfachAnschrift wohnort = new PostfachAnschrift();
            try
            {
                if (np != null)
                {
                    wohnort = np.AnschriftPostfach.Eigenschaft;
                }
                else if (jp != null)
                {
                    wohnort = jp.AnschriftPostfach.Eigenschaft;
                }

                if (wohnort == null)
                {
                    wohnort = new PostfachAnschrift();
                }


                // Unlike the street address, "D" or two-letter codes are not looked up here, so
                // Land stays unchanged for them.
                if (!string.IsNullOrEmpty(adresse.Land) && adresse.Land.Length > 2)
                {
                    LandManager lndMgr = _pool.GetManager<LandManager>();
                    wohnort.Land = lndMgr.LoadLand(adresse.Land, false);
                }

                if (!string.IsNullOrEmpty(adresse.Postleitzahl))
                {
                    if (adresse.Postleitzahl.Length > 0 && adresse.Postleitzahl.Length < 9)
                    {
                        wohnort.PLZ = adresse.Postleitzahl;
                    }
                    else if (adresse.Postleitzahl.Length > 8)
                    {
                        wohnort.PLZ = adresse.Postleitzahl.Substring(0, 8);
                    }
                    else
                    {
                        wohnort.PLZ = string.Empty;
                    }
                }
                else
                {
                    wohnort.PLZ = string.Empty;
                }

                if (adresse.Bundesland != Vallalia.Stamm.BundeslandEnum.Undefiniert)
                {
                    DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(Vallalia.Stamm.BundeslandEnum));
                    wohnort.Bundesland = dec.ConvertToString(adresse.Bundesland);
                }

                // The box number is cut to 8 characters in the same way as the PLZ. For example
                // "1234567890" becomes "12345678".
                if (!string.IsNullOrEmpty(adresse.Postfach))
                {
                    if (adresse.Postfach.Length > 0 && adresse.Postfach.Length < 9)
                    {
                        wohnort.Postfach = adresse.Postfach;
                    }
                    else if (adresse.Postfach.Length > 8)
                    {
                        wohnort.Postfach = adresse.Postfach.Substring(0, 8);
                    }
                    else
                    {
                        wohnort.Postfach = string.Empty;
                    }
                }
                else
                {
                    wohnort.Postfach = string.Empty;
                }

                wohnort.Ort = adresse.Ort;

                if (np != null)
                {
                    np.SetAnschriftPostfach(wohnort, DateTime.MinValue, DateTime.MaxValue);
                }
                else
                {
                    jp.SetAnschriftPostfach(wohnort, DateTime.MinValue, DateTime.MaxValue);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Fehler bei der Aktualisierung einer Anschrift. Adresscode: " + adresse.Adresscode,
                    ex);
            }

            return wohnort;
        }

        /// <summary>
        /// Erstellt die Personen in PSQL anhand der übergebenen Adressen.
        /// </summary>
        /// <param name="mandantenAdresseList">Eine AdressenList des Types <see cref="MandantenAdresse"/>.</param>
        /// <param name="loadZusatzdaten">Gibt an, ob die importierbaren Banken und Finazämter (Steuerdaten) geladen werden sollen.</param>
        /// <param name="restrictAccess">Gibt an, ob der Zugriff beschränkt werden soll.
        /// <para>Ist der Parameter auf true gesetzt, triggert der Datenbankserver den Zugriff der angelegten Person
        /// auf die Firma von der man importiert hat.</para></param>
        /// <param name="progressChanged">Callback zur Darstellung einer ProgressBar</param>
        /// <returns></returns>
        [Obsolete("Methode ohne restrictAccess Überladung verwenden. Der Firmenzugriff wird nun global gesteuert.")]
        public Dictionary<string, Person> CreatePerson(AdressenList<MandantenAdresse> mandantenAdresseList,
            bool loadZusatzdaten, bool restrictAccess, ProgressChangedDelegate progressChanged)
        {
            // Forwards to the current overload without the restrictAccess argument.
            return CreatePerson(mandantenAdresseList, loadZusatzdaten, progressChanged);
        }

        /// <summary>
        /// Erstellt die Personen in PSQL anhand der übergebenen Adressen.
        /// </summary>
        /// <param name="mandantenAdresseList">Eine AdressenList des Types <see cref="MandantenAdresse"/>.</param>
        /// <param name="loadZusatzdaten">Gibt an, ob die importierbaren Banken und Finazämter (Steuerdaten) geladen werden sollen.</param>
        /// <param name="progressChanged">Callback zur Darstellung einer ProgressBar</param>
        /// <returns></returns>
        public Dictionary<string, Person> CreatePerson(AdressenList<MandantenAdresse> mandantenAdresseList,
            bool loadZusatzdaten, ProgressChangedDelegate progressChanged)
        {
            // Wraps the optional callback. Percent -1 reports only a status text, and -2 signals
            // the end of the run.
            void SetProgress(string status, int percentComplete)
            {
                progressChanged?.Invoke(status, percentComplete);
            }

            if (mandantenAdresseList == null)
                throw new ArgumentNullException(nameof(mandantenAdresseList), "AdressenList darf nicht NULL sein.");

            // Reloads both caches so addresses imported and clients mapped in earlier runs are
            // skipped or reused.
            LoadAdresscodeToPersonId();
            LoadMandImport();
            _banken = LoadBanken();
            if (loadZusatzdaten)
            {
                _finanzaemter = LoadFinanzaemter();
                _mandantenSteuerNr = LoadSteuern();
                _listVerknuepfungen = LoadAllVerknuepfungen(_mandantenSteuerNr, mandantenAdresseList);
            }

            Dictionary<string, Person> importedPersons = new Dictionary<string, Person>(mandantenAdresseList.Count, StringComparer.OrdinalIgnoreCase);
            Dictionary<string, long> tempPers = new Dictionary<string, long>(mandantenAdresseList.Count, StringComparer.OrdinalIgnoreCase);
            int count = mandantenAdresseList.Count;
            int i = 0;

            foreach (MandantenAdresse adresse in mandantenAdresseList)
            {
                // Addresses without a name are skipped with a trace line, and the progress counter
                // is not advanced for them.
                if (string.IsNullOrEmpty(adresse.Name))
                {
                    System.Diagnostics.Trace.WriteLine("Der Adresscode >" + adresse.Adresscode + "< konnte durch CreatePerson nicht angelegt werden. Das Namens-Feld in der Adresse ist leer.");
                    continue;
                }

                SetProgress(adresse.FullName(false) + " wird übernommen...", -1);


                if (adresse.FehlerHandling != FehlerAuswahl.Ueberspringen)
                {
                    // tempPers collects the codes created for this one address, including spouses
                    // created through recursion. It is cleared for each address.
                    tempPers.Clear();

                    using (DbTransaction trans = _pool.StartTransaction())
                    {
                        CreatePerson(adresse, mandantenAdresseList, tempPers, importedPersons, loadZusatzdaten);

                        trans?.Commit();
                    }

                    // Codes are added to the shared cache after the commit. Entries already added
                    // by CreateAdressToPerson are skipped.
                    foreach (KeyValuePair<string, long> personItem in tempPers)
                    {
                        if (!_ac2Pid.ContainsKey(personItem.Key))
                        {
                            _ac2Pid.Add(personItem.Key, personItem.Value);
                        }
                    }
                }

                // PsqlMandant is set by CreateMandant when it saves the client. So this branch
                // runs only for a sole-trader client handled in this run that has a separate ESt
                // address.
                if (adresse.PsqlMandant != null && adresse.PsqlMandant.Typ == MandantTyp.Einzelunternehmen
                    && adresse.EstAdresse != null)
                {
                    // Bei einem Einzelunternehmen kann es einen importierbaren Steuerpflichtigen ungleich der Mandantenadresse geben.
                    SetProgress(adresse.EstAdresse.FullName(false) + "(ESt-Adresse) wird übernommen...", -1);
                    tempPers.Clear();
                    using (DbTransaction trans = _pool.StartTransaction())
                    {
                        CreatePerson(adresse.EstAdresse, mandantenAdresseList, tempPers, importedPersons, loadZusatzdaten);

                        trans?.Commit();
                    }

                    Person pers;
                    // The ESt person is set only when it was created in this run and is a natural
                    // person. An ESt address imported in an earlier run is not assigned here.
                    if (importedPersons.TryGetValue(adresse.EstAdresse.Adresscode, out pers))
                    {
                        if (pers is NatuerlichePerson estPerson)
                        {
                            // The assignment starts at a fixed date in the code and is open-ended.
                            // SaveEstPersonen then stores it for the client.
                            adresse.PsqlMandant.SetEstPerson(estPerson, new DateTime(2009, 01, 01), DateTime.MaxValue);
                            _mMgr.SaveEstPersonen(adresse.PsqlMandant.Id, new[] { adresse.PsqlMandant.EstPerson });
                        }
                    }

                    foreach (KeyValuePair<string, long> personItem in tempPers)
                    {
                        if (!_ac2Pid.ContainsKey(personItem.Key))
                        {
                            _ac2Pid.Add(personItem.Key, personItem.Value);
                        }
                    }

                    // The link is also recorded in Access, so the address data shows the ESt
                    // address as the client's Steuerpflichtiger.
                    this.CreateAdressverknuepfung(adresse, adresse.EstAdresse, "Steuerpflichtiger");
                }

                i++;
                // Progress is computed in floating point and then truncated. For example, after 3
                // of 8 addresses: 3 / 8.0 = 0.375, which gives 37.
                int result = (int)(100 * (i / (double)count));
                SetProgress(null, result);
            }

            // Setze den Text für die Statusleiste "" und mache
            // das Progresscontrol unsichtbar.
            SetProgress(string.Empty, -2);
            return importedPersons;
        }

        /// <summary>
        /// Records a link between two addresses in hmdadr.mdb. Only the relation
        /// "Steuerpflichtiger" is accepted. The target's links must already be loaded, otherwise a
        /// warning is logged and nothing is written. An existing direct link with the same code and
        /// relation is kept as it is.
        /// </summary>
        [ReadWriteDbAccess]
        internal void CreateAdressverknuepfung(Adresse zielAdresse, Adresse zuVerknuepfendeAdresse, string bezug)
        {
            if (zielAdresse == null)
                throw new ArgumentNullException(nameof(zielAdresse));
            if (zuVerknuepfendeAdresse == null)
                throw new ArgumentNullException(nameof(zuVerknuepfendeAdresse));
            if (string.IsNullOrEmpty(bezug))
                throw new ArgumentNullException(nameof(bezug));

            if (bezug != "Steuerpflichtiger")
                throw new ArgumentException("Der Bezug '" + bezug + "' wird nicht unterstützt.", nameof(bezug));

            if (!zielAdresse.VerknuepfungenLoaded)
            {
                Trace.TraceWarning("Adressverknüpfungen zu Adresscode " + zielAdresse.Adresscode + " nicht geladen. Anlage einer neuen Adressverknüpfung nicht möglich!");
                return;
            }

            // Matches only direct links with the same relation text and linked code.
            bool alleinVerknuepft = zielAdresse.Verknuepfungen.Find(x => x.Direkt && x.VerknuepfteAdresse.Adresscode == zuVerknuepfendeAdresse.Adresscode && x.Beziehung == bezug) != null;

            if (alleinVerknuepft)
            {
                Trace.TraceInformation("Adressverknüpfung mit Bezug " + bezug + " zwischen " + zielAdresse.Adresscode + " und " + zuVerknuepfendeAdresse.Adresscode + " existiert bereits.");
                return;
            }

            // The link is added to the in-memory list before the insert, so later checks on the
            // same object in this run find it.
            zielAdresse.Verknuepfungen.Add(new AdressenVerknuepfung(zuVerknuepfendeAdresse, bezug, true));
            Trace.TraceInformation("Anlage einer Access-Adress-Verknüpfung (Ziel-Adresse: '" + zielAdresse.Adresscode + "', zu verknüpfende Adresse: '" + zuVerknuepfendeAdresse.Adresscode + "', Bezug: '" + bezug + "').");

            // A separate connection is opened with false as its last argument for the insert; the
            // cached AdrConn is not used for it.
            using (VallaliaDbConnection adrZugriff = new VallaliaDbConnection(_laufwerk, Path.Combine(_datenPfad, @"vallalia\hmdadr.mdb"), false))
            {
                const string sql = @"INSERT INTO adressenverknue (Adressbezug, Adresscode, Verknuepfung) VALUES (?, ?, ?)";
                VallaliaDataConnector.ExecuteNonQuery(adrZugriff, sql, bezug, zielAdresse.Adresscode, zuVerknuepfendeAdresse.Adresscode);
            }
        }

        /// <summary>
        /// Creates one person when its code is neither in this round's tempPers nor already mapped.
        /// Person gives a natural person; Unternehmen and Einzelunternehmen give a legal person;
        /// any other type throws NotSupportedException, which leaves the caller's transaction
        /// uncommitted. Relations and tax duties are added when extra data is requested; a client
        /// is created for client addresses. The mapping is then written and the person returned in
        /// importedPersons.
        /// </summary>
        private void CreatePerson(MandantenAdresse adresse, AdressenList<MandantenAdresse> lMaImport, Dictionary<string, long> tempPers, Dictionary<string, Person> importedPersons, bool loadZusatzdaten)
        {
            if (string.IsNullOrEmpty(adresse.Name))
            {
                System.Diagnostics.Trace.WriteLine("Der Adresscode >" + adresse.Adresscode + "< konnte durch CreatePerson nicht angelegt werden. Das Namens-Feld in der Adresse ist leer.");
                return;
            }

            // Wenn es noch keinen gleichen Adresscode in PSQL gibt, dann erstelle die Person.
            if (!tempPers.ContainsKey(adresse.Adresscode) && !_ac2Pid.ContainsKey(adresse.Adresscode))
            {
                Person pers;
                if (adresse.Mandantentyp == Mandantentyp.Person)
                {
                    pers = CreateNatuerlichePerson(adresse);
                    // The code is added to tempPers at once, so a spouse that links back to this
                    // address during CreateBeziehungen does not create this person a second time.
                    tempPers.Add(adresse.Adresscode, pers.Id);
                }
                else if (adresse.Mandantentyp == Mandantentyp.Unternehmen ||
                         adresse.Mandantentyp == Mandantentyp.Einzelunternehmen)
                {
                    pers = CreateJuristischePerson(adresse);
                    tempPers.Add(adresse.Adresscode, pers.Id);
                }
                else
                {
                    throw new NotSupportedException("Personentyp wird nicht unterstützt.");
                }

                if (loadZusatzdaten)
                {
                    // Relations run before the tax duties. They may recursively create linked
                    // persons within the same transaction.
                    CreateBeziehungen(adresse, lMaImport, pers, tempPers, importedPersons);
                    UpdateSteuerpflichten(pers, adresse);
                    SaveSteuerpflichten(pers);
                }

                if (adresse.IsMandant)
                {
                    CreateMandant(pers, adresse, false);
                }

                // The mapping is written last. CreateAdressToPerson also adds the code to _ac2Pid,
                // which is how persons created through recursion become visible to later
                // addresses.
                this.CreateAdressToPerson(pers, adresse);
                _kundeninfoSync.UpdateZis(adresse.Adresscode, false);
                importedPersons.Add(adresse.Adresscode, pers);
            }
        }

        /// <summary>
        /// Erstellt Kontaktgruppen-Zuordnungen
        /// </summary>
        /// <param name="adresse">Die Adresse</param>
        /// <param name="person">Die Person</param>
        private void CreateKontaktgruppenZuordnung(MandantenAdresse adresse, Person person)
        {
            // The migration check and the group list are cached for the instance. A null flag
            // means the check has not run yet; false means group assignments are skipped for the
            // whole run.
            if (this.KontaktgruppenMigrated == null)
                this.KontaktgruppenMigrated = _pool.GetManager<KontaktgruppeManager>().IsMigratedOnCurrentFirma();
            if (this.KontaktgruppenMigrated == false)
                return;

            if (this.Kontaktgruppen == null)
                this.Kontaktgruppen = new List<Kontaktgruppe>(_pool.GetManager<KontaktgruppeManager>().Load().Values);
            if (this.Kontaktgruppen.Count == 0)
                return;

            // Selections are loaded on demand through a temporary Adressen object on the read-only
            // address connection.
            if (!adresse.SelektionenLoaded)
            {
                using (Adressen adrMgr = new Adressen(this.AdrConn))
                {
                    adrMgr.LoadAdressSelektionen(adresse);
                }
            }

            foreach (Vallalia.Stamm.AdressenSelektion adressenselektion in adresse.Selektionsarten)
            {
                // A selection becomes a group assignment only when a group has exactly the same
                // Bezeichnung. Comparison is case-sensitive.
                Kontaktgruppe kontaktgruppe = this.Kontaktgruppen.Find(x => x.Bezeichnung == adressenselektion.Bezeichnung);
                if (kontaktgruppe != null)
                    person.AddKontaktgruppeId(kontaktgruppe.Id);
            }
        }

        /// <summary>
        /// Erstellt eine natürliche Person anhand der angegebenen Adresse.
        /// </summary>
        /// <param name="adresse">Die Adresse.</param>
        private NatuerlichePerson CreateNatuerlichePerson(MandantenAdresse adresse)
        {
            NatuerlichePerson person = new NatuerlichePerson();
            NatPersDaten daten = new NatPersDaten()
            {
                Name1 = adresse.Name,
                Vorname1 = adresse.Vorname,
                Titel1 = adresse.Titel,
                Titel2 = adresse.Titel2,
                Titel3 = adresse.Titel3,
                Titel4 = adresse.Titel4,
                BerufTaetig = adresse.Branche
            };

            if (adresse.Anrede != null)
            {
                if (adresse.Anrede.Contains("Herr") || adresse.Anrede.Contains("Herrn"))
                {
                    daten.Geschlecht = Geschlechter.Maennlich;
                }
                else if (adresse.Anrede.Contains("Frau"))
                {
                    daten.Geschlecht = Geschlechter.Weiblich;
                }
                else
                {
                    daten.Geschlecht = Geschlechter.Unbekannt;
                }
            }

            daten.Familienstand = adresse.Familienstand;
            daten.Konfession = Konfessionen.Unbekannt;
            person.SetDaten(daten, DateTime.MinValue, DateTime.MaxValue);

            ImportKontakte(person, adresse);
            ImportBankdaten(person, adresse);
            // These empty objects are what reach SaveNatuerlichePerson when neither street nor box
            // is given. The save inserts them only when PLZ or Postfach is non-null.
            StrassenAnschrift wohnort = new StrassenAnschrift();
            PostfachAnschrift postAnschrift = new PostfachAnschrift();
            if (!string.IsNullOrEmpty(adresse.StrasseNr))
            {
                wohnort = this.CreateWohnUnterAnschrift(adresse, person, null);
            }
            else if (!string.IsNullOrEmpty(adresse.Postfach))
            {
                postAnschrift = this.CreatePostfachAnschrift(adresse, person, null);
            }

            person.Geburtsdatum = adresse.Geburtsdatum;
            // The ESt tax id is tried first. When it is missing or fails validation, the address's
            // own tax id is tried next. Either value is stored only in the form returned by the
            // converter.
            if (!string.IsNullOrEmpty(adresse.EstSteuerId))
            {
                person.SteuerIDNr = ValidateSteuerIdNummer(adresse.EstSteuerId, adresse);
            }
            if (string.IsNullOrEmpty(person.SteuerIDNr) && !string.IsNullOrEmpty(adresse.SteuerIdNummer))
            {
                person.SteuerIDNr = ValidateSteuerIdNummer(adresse.SteuerIdNummer, adresse);
            }
            person.Kundennummer = (int)adresse.KdNummer;
            person.Debitorennummer = adresse.Debitorennummer;
            person.Kreditorennummer = adresse.Kreditorennummer;
            person.Art = adresse.PersonArt;
            person.OwnerMandantId = adresse.OwnerMandant;
            person.Briefanrede = adresse.Briefanrede;
            person.Briefanrede2 = adresse.Briefanrede2;
            person.Geburtsname = adresse.Geburtsname;
            this.CreateKontaktgruppenZuordnung(adresse, person);
            // The person's firm release is set before the save, so SaveNatuerlichePerson can store
            // the firm assignments when they are loaded.
            _pool.GetManager<PersonManager>().SetStandardFirmenfreigabe(person);

            SaveNatuerlichePerson(person, wohnort, postAnschrift);

            return person;
        }

        /// <summary>
        /// Inserts a new natural person with everything attached. The person goes first, because
        /// its Id is needed by the data link, the address links, the contacts and the bank links
        /// that follow. Changed flags are reset and the returned link ids are stored on the
        /// assignments.
        /// </summary>
        private void SaveNatuerlichePerson(NatuerlichePerson np, StrassenAnschrift str, PostfachAnschrift pa)
        {
            _npMgr.InsertNew(np);
            np.Changed = false;
            _pool.GetManager<NatPersDatenManager>().InsertNew(np.Daten.Eigenschaft);
            np.Daten.Eigenschaft.Changed = false;
            np.Daten.Id = _npMgr.SetDaten(DateTime.MinValue, DateTime.MaxValue, np.Id, np.Daten.Eigenschaft.Id);
            np.Daten.Changed = false;

            // A street address is inserted only when its PLZ is non-null. CreateWohnUnterAnschrift
            // always sets PLZ, at least to an empty string.
            if (str != null && str.PLZ != null)
            {
                _pool.GetManager<StrassenAnschriftManager>().InsertNew(str);
                str.Changed = false;
                long cId = _npMgr.SetAnschriftWohnort(DateTime.MinValue, DateTime.MaxValue,
                      np.Id, str.Id);
                if (np.AnschriftWohnort?.Eigenschaft == str)
                {
                    np.AnschriftWohnort.Id = cId;
                    np.AnschriftWohnort.Changed = false;
                }
            }

            if (pa != null && pa.Postfach != null)
            {
                _pool.GetManager<PostfachAnschriftManager>().InsertNew(pa);
                pa.Changed = false;
                long cId = _npMgr.SetAnschriftPostfach(DateTime.MinValue, DateTime.MaxValue, np.Id, pa.Id);
                if (np.AnschriftPostfach?.Eigenschaft == pa)
                {
                    np.AnschriftPostfach.Id = cId;
                    np.AnschriftPostfach.Changed = false;
                }
            }

            PersonManager mgr = _pool.GetManager<PersonManager>();
            KontaktManager kontaktmgr = _pool.GetManager<KontaktManager>();
            foreach (StichtagZuordnung<Kontakt> item in np.Kontakte)
            {
                kontaktmgr.InsertNew(item.Eigenschaft);
                item.Eigenschaft.Changed = false;
                item.Id = mgr.AddKontakte(item.GueltigAb,
                    item.GueltigBis, np.Id,
                    item.Eigenschaft.Id);
                item.Changed = false;
            }

            BankverbindungManager bankMgr = _pool.GetManager<BankverbindungManager>();
            foreach (StichtagZuordnung<Bankverbindung> item in np.Bankverbindungen)
            {
                bankMgr.InsertNew(item.Eigenschaft);
                item.Eigenschaft.Changed = false;
                item.Id = mgr.AddBankverbindungen(item.GueltigAb,
                    item.GueltigBis, np.Id,
                    item.Eigenschaft.Id);
                item.Changed = false;
            }

            // Firm assignments are written only when they are loaded on the person, for example
            // after SetStandardFirmenfreigabe.
            if (np.FirmenLoaded)
            {
                _pool.GetManager<PersonManager>().SaveFirmen(np);
            }
        }

        /// <summary>
        /// Erstellt eine juristische Person anhand der angegebenen Adresse.
        /// </summary>
        /// <param name="adresse">Die Adresse.</param>
        private JuristischePerson CreateJuristischePerson(MandantenAdresse adresse)
        {
            JuristischePerson person = new JuristischePerson();
            JurPersDaten juristischePersonDaten = new JurPersDaten()
            {
                Branche = adresse.Branche,
                Name1 = adresse.Name
            };
            if (adresse.Mandantentyp == Mandantentyp.Einzelunternehmen)
            {
                juristischePersonDaten.EinzelunternehmenVorname1 = adresse.Vorname;
                juristischePersonDaten.EinzelunternehmenTitel1 = adresse.Titel;
                if (adresse.Anrede != null)
                {
                    // The same Anrede rule as for natural persons: "Herr" gives Maennlich, "Frau"
                    // gives Weiblich, other text gives Unbekannt.
                    if (adresse.Anrede.Contains("Herr") || adresse.Anrede.Contains("Herrn"))
                    {
                        juristischePersonDaten.EinzelunternehmenAnrede = Geschlechter.Maennlich;
                    }
                    else if (adresse.Anrede.Contains("Frau"))
                    {
                        juristischePersonDaten.EinzelunternehmenAnrede = Geschlechter.Weiblich;
                    }
                    else
                    {
                        juristischePersonDaten.EinzelunternehmenAnrede = Geschlechter.Unbekannt;
                    }
                }
            }
            person.SetDaten(juristischePersonDaten, DateTime.MinValue, DateTime.MaxValue);

            ImportKontakte(person, adresse);
            ImportBankdaten(person, adresse);
            StrassenAnschrift branchenAdresse = new StrassenAnschrift();
            PostfachAnschrift branchenPostfach = new PostfachAnschrift();
            if (!string.IsNullOrEmpty(adresse.StrasseNr))
            {
                branchenAdresse = this.CreateWohnUnterAnschrift(adresse, null, person);
            }
            else if (!string.IsNullOrEmpty(adresse.Postfach))
            {
                branchenPostfach = this.CreatePostfachAnschrift(adresse, null, person);
            }

            person.Art = adresse.PersonArt;

            person.Kundennummer = (int)adresse.KdNummer;
            person.Debitorennummer = adresse.Debitorennummer;
            person.Kreditorennummer = adresse.Kreditorennummer;
            person.Art = adresse.PersonArt;
            person.OwnerMandantId = adresse.OwnerMandant;
            person.Briefanrede = adresse.Briefanrede;
            person.Briefanrede2 = adresse.Briefanrede2;
            CreateKontaktgruppenZuordnung(adresse, person);
            _pool.GetManager<PersonManager>().SetStandardFirmenfreigabe(person);
            SaveJuristischePerson(person, branchenAdresse, branchenPostfach);

            return person;
        }

        /// <summary>
        /// Same insert order as SaveNatuerlichePerson. Here str and pa are read without null
        /// checks, so both must be objects; CreateJuristischePerson always passes objects, because
        /// the create helpers return null only for a null address or two null persons.
        /// </summary>
        private void SaveJuristischePerson(JuristischePerson jp, StrassenAnschrift str, PostfachAnschrift pa)
        {
            _jpMgr.InsertNew(jp);
            jp.Changed = false;
            _pool.GetManager<JurPersDatenManager>().InsertNew(jp.Daten.Eigenschaft);
            jp.Daten.Eigenschaft.Changed = false;
            jp.Daten.Id = _jpMgr.SetDaten(DateTime.MinValue, DateTime.MaxValue,
                jp.Id, jp.Daten.Eigenschaft.Id);
            jp.Daten.Changed = false;

            // A new business address is inserted and linked over the full date range only when its
            // PLZ is set.
            if (str.PLZ != null)
            {
                _pool.GetManager<StrassenAnschriftManager>().InsertNew(str);
                str.Changed = false;
                long cId = _jpMgr.SetAnschriftUntern(DateTime.MinValue, DateTime.MaxValue,
                      jp.Id, str.Id);
                if (jp.AnschriftUntern?.Eigenschaft == str)
                {
                    jp.AnschriftUntern.Id = cId;
                    jp.AnschriftUntern.Changed = false;
                }
            }

            if (pa.Postfach != null)
            {
                _pool.GetManager<PostfachAnschriftManager>().InsertNew(pa);
                pa.Changed = false;
                long cId = _jpMgr.SetAnschriftPostfach(DateTime.MinValue, DateTime.MaxValue,
                    jp.Id, pa.Id);
                if (jp.AnschriftPostfach?.Eigenschaft == pa)
                {
                    jp.AnschriftPostfach.Id = cId;
                    jp.AnschriftPostfach.Changed = false;
                }
            }

            PersonManager mgr = _pool.GetManager<PersonManager>();
            KontaktManager kontaktmgr = _pool.GetManager<KontaktManager>();
            foreach (StichtagZuordnung<Kontakt> item in jp.Kontakte)
            {
                kontaktmgr.InsertNew(item.Eigenschaft);
                item.Eigenschaft.Changed = false;
                item.Id = mgr.AddKontakte(item.GueltigAb,
                    item.GueltigBis, jp.Id,
                    item.Eigenschaft.Id);
                item.Changed = false;
            }

            BankverbindungManager bankMgr = _pool.GetManager<BankverbindungManager>();
            foreach (StichtagZuordnung<Bankverbindung> item in jp.Bankverbindungen)
            {
                bankMgr.InsertNew(item.Eigenschaft);
                item.Eigenschaft.Changed = false;
                item.Id = mgr.AddBankverbindungen(item.GueltigAb,
                    item.GueltigBis, jp.Id,
                    item.Eigenschaft.Id);
                item.Changed = false;
            }

            if (jp.FirmenLoaded)
            {
                _pool.GetManager<PersonManager>().SaveFirmen(jp);
            }
        }

        /// <summary>
        /// Creates a new street address. The country code "D" is looked up as "DE". The state comes
        /// from the enum text or the ESt state. PLZ is cut to 8 characters and then has apostrophes
        /// removed. Unlike the update method, the whole street text is stored in Strasse without
        /// being split.
        /// </summary>
        private StrassenAnschrift CreateWohnUnterAnschrift(MandantenAdresse adresse, NatuerlichePerson np, JuristischePerson jp)
        {
            if (adresse == null)
                return null;
            if (np == null && jp == null)
                return null;

            StrassenAnschrift wohnort = new StrassenAnschrift();
            if (!string.IsNullOrEmpty(adresse.Land))
            {
                LandManager lndMgr = _pool.GetManager<LandManager>();
                Land importLand = lndMgr.LoadLand(adresse.Land.Trim() == "D" ? "DE" : adresse.Land, false);
                if (importLand != null)
                    wohnort.LandId = importLand.Id;
            }

            if (adresse.Bundesland != Vallalia.Stamm.BundeslandEnum.Undefiniert)
            {
                DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(Vallalia.Stamm.BundeslandEnum));
                wohnort.Bundesland = dec.ConvertToString(adresse.Bundesland);
            }
            else if (!string.IsNullOrEmpty(adresse.EstBundesland))
            {
                wohnort.Bundesland = adresse.EstBundesland;
            }

            if (!string.IsNullOrEmpty(adresse.Postleitzahl))
            {
                if (adresse.Postleitzahl.Length > 0 && adresse.Postleitzahl.Length < 9)
                {
                    wohnort.PLZ = adresse.Postleitzahl;
                }
                else if (adresse.Postleitzahl.Length > 8)
                {
                    wohnort.PLZ = adresse.Postleitzahl.Substring(0, 8);
                }
                else
                {
                    wohnort.PLZ = string.Empty;
                }
            }
            else
            {
                wohnort.PLZ = string.Empty;
            }

            // Apostrophes are removed after truncation. For example "'123456789" (10 characters)
            // becomes "'1234567" and then "1234567".
            if (!string.IsNullOrEmpty(wohnort.PLZ))
            {
                //Entferne ', die unabsichtlich mit importiert werden
                wohnort.PLZ = wohnort.PLZ.Replace("'", "");
            }

            wohnort.Ort = adresse.Ort;
            wohnort.Strasse = adresse.StrasseNr;

            if (np != null)
            {
                np.SetAnschriftWohnort(wohnort, DateTime.MinValue, DateTime.MaxValue);
            }
            else
            {
                jp.SetAnschriftUntern(wohnort, DateTime.MinValue, DateTime.MaxValue);
            }

            return wohnort;
        }

        /// <summary>
        /// Creates a new P.O. box address with the same rules as UpdatePostfachAnschrift: country
        /// only for codes longer than two characters, PLZ and box cut to 8 characters. Any failure
        /// is rethrown with the address code.
        /// </summary>
        private PostfachAnschrift CreatePostfachAnschrift(MandantenAdresse adresse, NatuerlichePerson np, JuristischePerson jp)
        {
            if (adresse == null)
                return null;
            if (np == null && jp == null)
                return null;

            PostfachAnschrift wohnort = new PostfachAnschrift();
            try
            {

                if (!string.IsNullOrEmpty(adresse.Land) && adresse.Land.Length > 2)
                {
                    LandManager lndMgr = _pool.GetManager<LandManager>();
                    wohnort.Land = lndMgr.LoadLand(adresse.Land, false);
                }

                if (!string.IsNullOrEmpty(adresse.Postleitzahl))
                {
                    if (adresse.Postleitzahl.Length > 0 && adresse.Postleitzahl.Length < 9)
                    {
                        wohnort.PLZ = adresse.Postleitzahl;
                    }
                    else if (adresse.Postleitzahl.Length > 8)
                    {
                        wohnort.PLZ = adresse.Postleitzahl.Substring(0, 8);
                    }
                    else
                    {
                        wohnort.PLZ = string.Empty;
                    }
                }
                else
                {
                    wohnort.PLZ = string.Empty;
                }

                if (adresse.Bundesland != Vallalia.Stamm.BundeslandEnum.Undefiniert)
                {
                    DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(Vallalia.Stamm.BundeslandEnum));
                    wohnort.Bundesland = dec.ConvertToString(adresse.Bundesland);
                }

                if (!string.IsNullOrEmpty(adresse.Postfach))
                {
                    if (adresse.Postfach.Length > 0 && adresse.Postfach.Length < 9)
                    {
                        wohnort.Postfach = adresse.Postfach;
                    }
                    else if (adresse.Postfach.Length > 8)
                    {
                        wohnort.Postfach = adresse.Postfach.Substring(0, 8);
                    }
                    else
                    {
                        wohnort.Postfach = string.Empty;
                    }
                }
                else
                {
                    wohnort.Postfach = string.Empty;
                }

                wohnort.Ort = adresse.Ort;

                if (np != null)
                {
                    np.SetAnschriftPostfach(wohnort, DateTime.MinValue, DateTime.MaxValue);
                }
                else
                {
                    jp.SetAnschriftPostfach(wohnort, DateTime.MinValue, DateTime.MaxValue);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Fehler bei der anlage einer Anschrift. Adresscode: " + adresse.Adresscode,
                    ex);
            }

            return wohnort;
        }

        /// <summary>
        /// Erstellt die Beziehungen der angebenenen Adresse.
        /// </summary>
        /// <param name="adresse"></param>
        /// <param name="lMaImport"></param>
        /// <param name="pers"></param>
        /// <param name="tempPers"></param>
        /// <param name="importedPersons"></param>
        private void CreateBeziehungen(MandantenAdresse adresse, AdressenList<MandantenAdresse> lMaImport,
            Person pers, Dictionary<string, long> tempPers, Dictionary<string, Person> importedPersons)
        {
            foreach (AdressenVerknuepfung item in adresse.Verknuepfungen)
            {
                // Spouse relations are compared without regard to case. Other indirect relations
                // are ignored.
                if (item.Direkt || string.Equals(item.Beziehung, "Ehefrau", StringComparison.OrdinalIgnoreCase) || string.Equals(item.Beziehung, "Ehemann", StringComparison.OrdinalIgnoreCase))
                {
                    if (!_ac2Pid.ContainsKey(item.VerknuepfteAdresse.Adresscode)
                        && !tempPers.ContainsKey(item.VerknuepfteAdresse.Adresscode))
                    {
                        MandantenAdresse adrTemp;
                        if (lMaImport.TryGetAdresse(item.VerknuepfteAdresse.Adresscode, out adrTemp))
                        {
                            // An address of type Keine ends the whole loop with break, so the
                            // remaining links of this address are not handled.
                            if (adrTemp.Mandantentyp == Mandantentyp.Keine)
                                break;

                            CreatePerson(adrTemp, lMaImport, tempPers, importedPersons, true);
                        }
                        else if (_listVerknuepfungen.TryGetAdresse(item.VerknuepfteAdresse.Adresscode, out adrTemp))
                        {
                            CreatePerson(adrTemp, lMaImport, tempPers, importedPersons, true);
                        }
                    }

                    long id = 0;
                    long tempPid;
                    // Persons created by the recursive call above are already in _ac2Pid, because
                    // CreateAdressToPerson adds them. The tempPers branch below covers any code
                    // that is only in tempPers.
                    if (_ac2Pid.TryGetValue(item.VerknuepfteAdresse.Adresscode, out tempPid))
                    {
                        id = tempPid;
                        if (_pool.GetManager<PersonManager>().IsPersonIdNatuerlich(id) && !(pers is JuristischePerson))
                        {
                            if (string.Equals(item.Beziehung, "Ehemann", StringComparison.OrdinalIgnoreCase) || string.Equals(item.Beziehung, "Ehefrau", StringComparison.OrdinalIgnoreCase))
                            {
                                NatPersDatenManager npdMgr = _pool.GetManager<NatPersDatenManager>();
                                NatuerlichePerson taetige = _npMgr.LoadFull<NatuerlichePerson>(id);
                                // Loads the full partner and points its EhegatteId back to the
                                // person being imported.
                                taetige.Daten.Eigenschaft.EhegatteId = pers.Id;
                                npdMgr.UpdateExisting(taetige.Daten.Eigenschaft);
                            }
                        }
                    }
                    else if (tempPers.TryGetValue(item.VerknuepfteAdresse.Adresscode, out tempPid))
                    {
                        id = tempPid;
                    }

                    if (id != 0 && _pool.GetManager<PersonManager>().IsPersonIdNatuerlich(id) && !(pers is JuristischePerson))
                    {
                        if (string.Equals(item.Beziehung, "Ehemann", StringComparison.OrdinalIgnoreCase) || string.Equals(item.Beziehung, "Ehefrau", StringComparison.OrdinalIgnoreCase))
                        {
                            NatPersDatenManager npdMgr = _pool.GetManager<NatPersDatenManager>();
                            if (pers is NatuerlichePerson p)
                            {
                                // The person being imported gets the partner's id as EhegatteId,
                                // completing the two-way link.
                                p.Daten.Eigenschaft.EhegatteId = id;
                                npdMgr.UpdateExisting(p.Daten.Eigenschaft);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates or updates the client for an address. It returns 0 when the client data folder
        /// is unreachable or the address has no legacy client. An existing imported client is
        /// either only undeleted (onlyCreateMandant) or fully refreshed. Otherwise an active client
        /// of the same person, number and firm is reused, or a new client is built and saved with
        /// its MandImport row and imported periods.
        /// </summary>
        private long CreateMandant(Person pers, MandantenAdresse adresse, bool onlyCreateMandant)
        {
            if (!adresse.MdOrdnerErreichbar)
                return 0;

            if (adresse.Mandant == null)
                return 0;

            Mandant mandant = null;
            bool newMandant = false;
            int mdNr = (int)adresse.Mandantennummer;
            long idNr;

            // The legacy number is resolved through _mandImport, so LoadMandImport must have run
            // before this call.
            if (_mandImport.TryGetValue(mdNr, out idNr))
            {
                mandant = _mMgr.LoadFull<Mandant>(idNr);
            }

            if (mandant == null)
            {
                System.Diagnostics.Trace.TraceInformation(string.Format("Zu der Mandantennummer {0} existieren keine Importinformationen. Es wird versucht den Mandant in PSQL anzulegen.", adresse.Mandantennummer));

                // Before creating a client, checks that this person has no active client with the
                // same number in this firm. Such a client is returned instead of being duplicated.
                long existId = CheckAktivPsqlMandant(pers.Id, (int)adresse.Mandantennummer);
                if (existId > 0)
                {
                    System.Diagnostics.Trace.TraceWarning(string.Format("Der Mandant kann nicht angelegt werden, da dieser bereits in der gleichen Firma existiert (MandantId: {0}).", existId));
                    return existId;
                }

                newMandant = true;
                mandant = new Mandant()
                {
                    Nummer = (int)adresse.Mandantennummer,
                    Person = pers,
                    GegenstandDesUnternehmens = adresse.GegenstandDesUnternehmens,
                    CreditorIdentifier = adresse.Mandant?.Rechnungswesen?.CreditorIdentifier,
                };
            }
            else if (onlyCreateMandant)
            {
                // In the undelete-only mode, the client, this firm's assignment and the MandImport
                // row are each restored only when marked deleted. The id is returned without
                // saving anything else.
                if (mandant.Geloescht)
                {
                    _mMgr.LoadFirmen(mandant);
                    _mMgr.Undelete(mandant.Id);
                    MandantFirmenManager mfMgr = _pool.GetManager<MandantFirmenManager>();
                    foreach (MandantFirmen firma in mandant.Firmen)
                    {
                        if (firma.Geloescht && firma.FirmaId == _firma.Id)
                        {
                            mfMgr.Undelete(firma.Id);
                        }
                    }

                    MandImportManager mIMgr = _pool.GetManager<MandImportManager>();
                    MandImport mandImport = mIMgr.FindVbMdnrInMandImport((int)adresse.Mandantennummer);
                    if (mandImport != null && mandImport.Geloescht)
                    {
                        mIMgr.Undelete(mandImport.Id);
                    }
                }

                return mandant.Id;
            }

            // Reached for a new client or a full refresh of an existing one. Firm assignments are
            // loaded so the firm-specific number can be set below.
            _mMgr.LoadFirmen(mandant);
            string mdBezeichnung = adresse.Mandant.Name;
            if (!string.IsNullOrEmpty(mdBezeichnung))
            {
                // The description is cut to 50 characters. For example, a 60-character legacy name
                // keeps its first 50 characters. An empty legacy name keeps the current
                // description.
                mandant.Bezeichnung = mdBezeichnung.Length > 50 ? adresse.Mandant.Name.Substring(0, 50) : adresse.Mandant.Name;
            }

            // Firm-specific numbering is set only when more than one non-deleted firm exists.
            bool multiMode = _pool.Firmen.Count(x => !x.Geloescht) > 1;
            if (multiMode)
            {
                MandantFirmen firmaZuordnung = mandant.Firmen[_firma.Id];
                firmaZuordnung.MdNrFirma = (int)adresse.Mandantennummer;
                firmaZuordnung.Aktiv = true;
            }

            // The address type decides the client type. Keine throws NotSupportedException, and
            // any other value throws ArgumentOutOfRangeException.
            switch (adresse.Mandantentyp)
            {
                case Mandantentyp.Person:
                    mandant.Typ = MandantTyp.Person;
                    break;
                case Mandantentyp.Unternehmen:
                    mandant.Typ = MandantTyp.Unternehmen;
                    break;
                case Mandantentyp.Einzelunternehmen:
                    mandant.Typ = MandantTyp.Einzelunternehmen;
                    break;
                case Mandantentyp.Keine:
                    throw new NotSupportedException("Mandantentyp 'Keine' wird nicht unterstützt");
                default:
                    throw new ArgumentOutOfRangeException();
            }

            _mMgr.SaveMandant(mandant);
            System.Diagnostics.Trace.TraceInformation("Mandant angelegt: " + mandant.Nummer);
            // The MandImport row is written only for a client created in this call. An existing
            // client already has its row.
            if (newMandant)
            {
                _mandImport.Add(mdNr, mandant.Id);
                MandImportManager mIMgr = _pool.GetManager<MandImportManager>();
                MandImport mandImport = new MandImport();
                mandImport.Firma = _firma;
                mandImport.OldNummer = mdNr;
                mandImport.Mandant = mandant;
                mIMgr.InsertNew(mandImport);
            }

            // Periods are imported through a separate connection pool for the drive, alongside the
            // importer's own pool.
            using (VallaliaConnectionPool conn = new VallaliaConnectionPool(_laufwerk))
            {
                ZeitraumManager.ImportZeitraeume(mandant, _pool, conn);
            }

            // Storing the client on the address is what lets CreatePerson attach the ESt person
            // for sole traders.
            adresse.PsqlMandant = mandant;
            return mandant.Id;
        }

        /// <summary>
        /// Returns the id of the first non-deleted client of the person whose firm assignment for
        /// this firm is active and carries the given number, or 0 when none does. It throws for a
        /// person id of 0 or a non-positive number.
        /// </summary>
        private long CheckAktivPsqlMandant(long personId, int mdnr)
        {
            if (personId == 0)
                throw new ArgumentException("Keine Person.Id angegeben.", nameof(personId));
            if (mdnr <= 0)
                throw new ArgumentException("Ungültige Mandantennummer angegeben.", nameof(mdnr));

            List<long> mdIds = new List<long>();

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(this._pool.Connection, $"SELECT id FROM {MandantManager.StandardFromList} WHERE geloescht = false AND personid=@personid", personId))
            {
                while (dr.Read())
                {
                    mdIds.Add(VallaliaSQLValues.GetLong(dr, 0));
                }
            }

            foreach (long mdId in mdIds)
            {
                Mandant mandant = _pool.GetManager<MandantManager>().LoadMandant<Mandant>(mdId);
                foreach (MandantFirmen firma in mandant.Firmen)
                {
                    if (firma.FirmaId == _firma.Id && firma.Aktiv && firma.MdNrFirma == mdnr)
                    {
                        return mandant.Id;
                    }
                }
            }

            return 0;
        }

        private void CreateAdressToPerson(Person pers, MandantenAdresse adresse)
            => this.CreateAdressToPerson(pers, adresse, 0);

        /// <summary>
        /// Writes the address-to-person mapping for the current firm only when the code is not yet
        /// in _ac2Pid, then adds it there. A positive client number tags the mapping as a debtor or
        /// creditor mapping. The plain LoadAdresscodeToPersonId excludes such mappings, and the
        /// overload with a client number loads them.
        /// </summary>
        private void CreateAdressToPerson(Person pers, MandantenAdresse adresse, int zugewieseneMdNr)
        {
            AdresseToPersonManager mgr = _pool.GetManager<AdresseToPersonManager>();
            if (!_ac2Pid.ContainsKey(adresse.Adresscode))
            {
                AdresseToPerson item = new AdresseToPerson()
                {
                    Adresscode = adresse.Adresscode,
                    Person = pers,
                    ImportFirmaId = _firma.Id
                };

                if (zugewieseneMdNr > 0)
                    item.Mandantennummer = zugewieseneMdNr;

                mgr.InsertNew(item);

                _ac2Pid.Add(adresse.Adresscode, item.PersonId);
            }
        }

        /// <summary>
        /// Adds one contact for each communication entry whose type is in the kind table, over the
        /// full date range. Unlike UpdateKontakte, it neither copies the circular flag nor picks a
        /// standard e-mail.
        /// </summary>
        private void ImportKontakte(Person person, MandantenAdresse adresse)
        {
            foreach (Kommunikationseintrag kom in adresse.Kommunikationsdaten)
            {
                if (_kontaktArten.TryGetValue(kom.Art, out Kontaktarten kontaktart))
                {
                    Kontakt newContakt = new Kontakt();
                    newContakt.Art = kontaktart;
                    newContakt.Nummer = kom.Nummer;
                    newContakt.Bemerkung = kom.Bemerkung;
                    person.AddKontakte(newContakt, DateTime.MinValue, DateTime.MaxValue);
                }
            }
        }

        /// <summary>
        /// Adds a bank link for each Access connection whose bank code is in _banken. Unknown bank
        /// codes are skipped without a trace, unlike in UpdateBankdaten. _banken must be loaded
        /// beforehand.
        /// </summary>
        private void ImportBankdaten(Person person, MandantenAdresse adresse)
        {
            foreach (Vallalia.Stamm.Bankverbindung bv in adresse.Bankverbindungen)
            {
                Bank selBank;
                if (_banken.TryGetValue(bv.Bankleitzahl, out selBank))
                {
                    Bankverbindung bank = new Bankverbindung();
                    bank.AccessId = bv.ID;
                    bank.Bank = selBank;
                    bank.OnlineBanking = true;
                    bank.Kontonummer = bv.Kontonummer;
                    bank.IBAN = bv.Iban;
                    person.AddBankverbindungen(bank, DateTime.MinValue, DateTime.MaxValue);
                }
            }
        }

        /// <summary>
        /// Requests the bank list from BankManager.LoadList with an empty id array and keys the
        /// non-deleted banks by bank code. When several banks share a code, the first one returned
        /// is kept.
        /// </summary>
        [CLSCompliant(false)]
        public Dictionary<uint, Bank> LoadBanken()
        {
            Dictionary<uint, Bank> banken;
            BankManager bmgr = _pool.GetManager<BankManager>();
            Dictionary<long, Bank> bLookup = bmgr.LoadList(Array.Empty<long>());
            banken = new Dictionary<uint, Bank>(bLookup.Count);
            foreach (Bank item in bLookup.Values)
            {
                if (!item.Geloescht && !banken.ContainsKey((uint)item.BLZ))
                {
                    banken.Add((uint)item.BLZ, item);
                }
            }

            return banken;
        }

        /// <summary>
        /// Maps each non-deleted tax office's number to its id. Dictionary.Add throws if two
        /// non-deleted offices share a number.
        /// </summary>
        public Dictionary<int, long> LoadFinanzaemter()
        {
            Dictionary<int, long> faemter = new Dictionary<int, long>();
            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(_pool.Connection,
            "SELECT nummer, id FROM finanzamt WHERE geloescht = false;"))
            {
                while (dr.Read())
                {
                    faemter.Add(VallaliaSQLValues.GetInt(dr, 0), VallaliaSQLValues.GetInt(dr, 1));
                }
            }

            return faemter;
        }

        /// <summary>
        /// Refills _ac2Pid with this firm's mappings that have no client number, which excludes
        /// debtor and creditor mappings. Because the map ignores case, two rows whose codes differ
        /// only in case make Add throw.
        /// </summary>
        private void LoadAdresscodeToPersonId()
        {
            _ac2Pid.Clear();

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(_pool.Connection,
                "SELECT adresscode, personid FROM AdresseToPerson WHERE importfirmaid=@importfirmaid AND (mandantennummer = 0 OR mandantennummer is NULL);",
                _firma.Id))
            {
                while (dr.Read())
                {
                    _ac2Pid.Add(VallaliaSQLValues.GetString(dr, 0), VallaliaSQLValues.GetLong(dr, 1));
                }
            }
        }

        /// <summary>
        /// Refills _ac2Pid with only the mappings tagged with one legacy client number. These are
        /// the debtor and creditor persons that ImportDebitorenKreditoren and Removeneedless work
        /// on.
        /// </summary>
        private void LoadAdresscodeToPersonId(int oldMdNr)
        {
            _ac2Pid.Clear();

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(_pool.Connection,
                "SELECT adresscode, personid FROM AdresseToPerson WHERE importfirmaid=@importfirmaid AND mandantennummer=@mandantennummer;",
                _firma.Id, oldMdNr))
            {
                while (dr.Read())
                {
                    _ac2Pid.Add(VallaliaSQLValues.GetString(dr, 0), VallaliaSQLValues.GetLong(dr, 1));
                }
            }
        }

        /// <summary>
        /// Refills the legacy-number-to-client map with this firm's non-deleted MandImport rows.
        /// </summary>
        private void LoadMandImport()
        {
            _mandImport.Clear();

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(_pool.Connection,
            "SELECT oldnummer, mandantid FROM MandImport WHERE geloescht=false AND firmaid=@firmaid;", _firma.Id))
            {
                while (dr.Read())
                {
                    _mandImport.Add(VallaliaSQLValues.GetInt(dr, 0), VallaliaSQLValues.GetLong(dr, 1));
                }
            }
        }

        /// <summary>
        /// Returns the legacy number of the first matching MandImport row for the client, or 0 when
        /// there is none. It also clears _mandImport, which stays empty until LoadMandImport is
        /// called again.
        /// </summary>
        public int LoadMandImport(long mandantid)
        {
            _mandImport.Clear();

            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(_pool.Connection,
            "SELECT oldnummer FROM MandImport WHERE geloescht=false AND firmaid=@firmaid AND mandantid = @mandantid;", _firma.Id, mandantid))
            {
                if (dr.Read())
                {
                    return VallaliaSQLValues.GetInt(dr, 0);
                }
            }

            return 0;
        }

        /// <summary>
        /// Prüft, ob in den übergebenen Adressen für nicht-vorhandene Bankverbindungen/Finanzämtern ein Fehler registriert wird.
        /// </summary>
        /// <param name="adressen">Zu prüfende Adressen.</param>
        /// <returns>True, fall keine Fehler bzgl. fehlender Bankverbindungen/Finanzämter oder keine Mandanten-Adressen dabei sind.</returns>
        public bool CheckAdressen(IEnumerable<MandantenAdresse> adressen)
        {
            _banken = this.LoadBanken();
            Dictionary<int, long> faemter = this.LoadFinanzaemter();
            Dictionary<uint, List<SteuerNummer>> psqlStrNr = this.LoadSteuern();
            var result = CheckAdressen(adressen, _banken, faemter, psqlStrNr);

            return result;
        }

        /// <summary>
        /// Rebuilds each address's Fehler list and returns false if any address has a problem: a
        /// client whose data folder is unreachable, a bank code with no bank, or a tax number of
        /// the address's client whose tax office is unknown. Each message is added once per
        /// address.
        /// </summary>
        [CLSCompliant(false)]
        public static bool CheckAdressen(IEnumerable<MandantenAdresse> adressen, Dictionary<uint, Bank> banken, Dictionary<int, long> finanzaemter, Dictionary<uint, List<SteuerNummer>> steuernnr)
        {
            bool result = true;
            foreach (MandantenAdresse mdadresse in adressen)
            {
                mdadresse.Fehler.Clear();
                if (mdadresse.IsMandant && !mdadresse.MdOrdnerErreichbar)
                {
                    mdadresse.Fehler.Add("Die Übernahme zu diesem Mandanten ist nicht möglich, da die Mandantendatenbank nicht erreichbar ist.");
                    result = false;
                }

                foreach (Vallalia.Stamm.Bankverbindung bv in mdadresse.Bankverbindungen)
                {
                    if (!banken.ContainsKey(bv.Bankleitzahl))
                    {
                        string fehler = "Bank zur Bankleitzahl " + bv.Bankleitzahl + " nicht gefunden.";
                        if (!mdadresse.Fehler.Contains(fehler))
                        {
                            mdadresse.Fehler.Add(fehler);
                        }

                        result = false;
                    }
                }

                foreach (KeyValuePair<uint, List<SteuerNummer>> kvp in steuernnr)
                {
                    // Steuerdaten auf Existenz prüfen
                    if (kvp.Key == mdadresse.Mandantennummer)
                    {
                        foreach (SteuerNummer sd in kvp.Value)
                        {
                            if (!finanzaemter.ContainsKey((int)sd.Finanzanmtsnummer))
                            {
                                string fehler = "Finanzamt zur Finanzamtnummer " + sd.Finanzanmtsnummer +
                                                " nicht gefunden.";
                                if (!mdadresse.Fehler.Contains(fehler))
                                {
                                    mdadresse.Fehler.Add(fehler);
                                }

                                result = false;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when the client number resolves to a client, or when the address code is
        /// mapped to a person for this firm. Either one alone is enough.
        /// </summary>
        public bool IsAdresscodeImported(string adresscode, int mdnr)
        {
            if (string.IsNullOrEmpty(adresscode))
                throw new ArgumentNullException(nameof(adresscode), "Adresscode darf nicht NULL oder leer sein.");

            bool ret = false;

            if (mdnr > 0)
            {
                long mdid = _pool.GetManager<MandantManager>().FindMandant(mdnr);
                if (mdid > 0)
                {
                    Trace.WriteLine($"IsAdresscodeImported: Folgende MandantId {mdid} wurde für Mandantennummer {mdnr} ermittelt");
                    ret = true;
                }
            }

            // The mappings are reloaded here, so the check also sees persons imported by other
            // instances.
            this.LoadAdresscodeToPersonId();
            if (_ac2Pid.TryGetValue(adresscode, out long pId))
            {
                Trace.WriteLine($"IsAdresscodeImported: Folgende PersonId {pId} wurde für Adresscode {adresscode} ermittelt");
                ret = true;
            }

            Trace.WriteLine("IsAdresscodeImported: Für folgenden Adresscode " + adresscode + " wurde keine Person in PSQL gefunden.");

            return ret;
        }

        /// <summary>
        /// Removes from the list every address already mapped to a person and returns those codes
        /// with their person ids. With no mappings at all, it returns an empty map and leaves the
        /// list untouched.
        /// </summary>
        public Dictionary<string, long> RemoveExisting(AdressenList<MandantenAdresse> adressen)
        {
            if (adressen == null)
                throw new ArgumentNullException(nameof(adressen), "AdressenList darf nicht NULL sein.");

            LoadAdresscodeToPersonId();
            int count = _ac2Pid.Count;
            Dictionary<string, long> existLookup = new Dictionary<string, long>(count, StringComparer.OrdinalIgnoreCase);
            if (count == 0)
                return existLookup;

            List<MandantenAdresse> forRemovingList = new List<MandantenAdresse>(count);
            foreach (MandantenAdresse item in adressen)
            {
                if (_ac2Pid.TryGetValue(item.Adresscode, out long existingPersonId))
                {
                    existLookup.Add(item.Adresscode, existingPersonId);
                    forRemovingList.Add(item);
                }
            }

            adressen.RemoveAll(forRemovingList);
            return existLookup;
        }

        /// <summary>
        /// Loads the Access addresses carrying the given selections, with the NurOhneNummer client
        /// flag, and drops those already imported.
        /// </summary>
        internal AdressenList<MandantenAdresse> LoadMandantenAdressen(uint[] selektionen)
        {
            List<MandantenAdresse> al = AdressenManager.LoadAdressen<MandantenAdresse>(this.AdrConn, new List<string>(), selektionen, AdressLoaderFlags.All, LoadMandantenFlags.NurOhneNummer);

            this.LoadAdresscodeToPersonId();
            al.RemoveAll(delegate (MandantenAdresse x) { return _ac2Pid.ContainsKey(x.Adresscode); });

            return new AdressenList<MandantenAdresse>(al);
        }

        /// <summary>
        /// Chooses the source set by the query. A single address code is used when it is set, the
        /// number is 0 and F5 was not pressed; all addresses when the number is 0; otherwise the
        /// client circle for the number. Unless SearchAllAdress is set, addresses without a client
        /// number or carrying certain selections are dropped. The rest get the imported flag, the
        /// legacy client, folder reachability, tax id and Gegenstand.
        /// </summary>
        public AdressenList<MandantenAdresse> LoadMandantenAdressen(MandantVonBis mdVonBis)
        {
            List<MandantenAdresse> adressen;

            if (!string.IsNullOrEmpty(mdVonBis.Adresscode) && mdVonBis.MandantNr == 0 && !mdVonBis.F5Pressed)
            {
                adressen = AdressenManager.LoadAdressen<MandantenAdresse>(this.AdrConn, new[] { mdVonBis.Adresscode }, null, AdressLoaderFlags.All);
            }
            else if (mdVonBis.MandantNr == 0)
            {
                adressen = AdressenManager.LoadAdressen<MandantenAdresse>(this.AdrConn, null, null, AdressLoaderFlags.All);
            }
            else
            {
                adressen = LoadMandantenkreis(mdVonBis.MandantNr, mdVonBis.F5Pressed);
            }

            if (!mdVonBis.SearchAllAdress)
            {
                //Entferne unwichtige Adressen
                adressen.RemoveAll(delegate (MandantenAdresse adresse)
                         {
                             // An address is dropped when its client number is 0 or it carries any
                             // of the selections 3, 8, 4 or 5.
                             if (adresse.Mandantennummer == 0 ||
                                adresse.Selektionsarten.TryGetSelection(3u, out AdressenSelektion adSel) ||
                                adresse.Selektionsarten.TryGetSelection(8u, out adSel) ||
                                adresse.Selektionsarten.TryGetSelection(4u, out adSel) ||
                                adresse.Selektionsarten.TryGetSelection(5u, out adSel))
                                 return true;


                             return false;
                         }
               );
            }

            AdressenList<MandantenAdresse> liMdAdr = new AdressenList<MandantenAdresse>(adressen);
            if (liMdAdr.Count == 0)
            {
                return liMdAdr;
            }

            LoadAdresscodeToPersonId();
            Dictionary<uint, List<SteuerNummer>> mdSteuerNummern = LoadSteuern();
            // For more than five addresses, the Gegenstand texts are loaded in one query. For
            // example, six addresses give one bulk load, while five addresses give five single
            // lookups further down.
            Dictionary<int, string> gegDesUnt = liMdAdr.Count > 5 ? MandantenManager.LoadGegenstandDerUnternehmer(this.OrgConn) : null;
            foreach (MandantenAdresse item in liMdAdr)
            {
                if (_ac2Pid.ContainsKey(item.Adresscode))
                {
                    item.Importiert = true;
                }

                if (mdVonBis.SearchAllAdress)
                {
                    item.IsAdressAllowed = true;
                }

                // The legacy client is attached only when the address has a client customer number
                // and its number is in the Mandanten list. Folder reachability is checked on disk
                // at that moment.
                if (item.MdKdNr > 0 && Mandanten.TryGetValue(item.Mandantennummer, out MandantBase mandant))
                {
                    item.MdOrdnerErreichbar = Directory.Exists(mandant.DatenPfad);
                    item.Mandant = mandant;
                }

                if (item.Mandant != null)
                {
                    SetSteuerIdNr(item, mdSteuerNummern, liMdAdr);
                    if (gegDesUnt == null)
                        item.GegenstandDesUnternehmens = MandantenManager.GetGegenstandDesUnternehmens(this.OrgConn, item.Mandantennummer);
                    else
                    {
                        if (gegDesUnt.TryGetValue((int)item.Mandantennummer, out string gegStr))
                            item.GegenstandDesUnternehmens = gegStr;
                    }

                    if (item.Mandantentyp == Mandantentyp.Keine)
                    {
                        if (item.MdOrdnerErreichbar && !item.MdOrdnerErreichbar)
                        {
                            item.Mandantentyp = Mandantentyp.Keine;
                        }
                    }
                }
            }

            return liMdAdr;
        }

        /// <summary>
        /// Loads every tax number from hmdorg.mdb, keyed by legacy client number, by passing an
        /// empty number array.
        /// </summary>
        [CLSCompliant(false)]
        public Dictionary<uint, List<SteuerNummer>> LoadSteuern()
        {
            return SteuernummerManager.LoadSteuernummer(this.OrgConn, Array.Empty<uint>());
        }

        /// <summary>
        /// Returns the tax id as normalized by the converter, or null. Null comes back for an empty
        /// input or when conversion fails; format errors are traced as warnings, other errors as
        /// errors.
        /// </summary>
        internal static string ValidateSteuerIdNummer(string nummer, Adresse adresse)
        {
            if (string.IsNullOrEmpty(nummer))
                return null;

            try
            {
                return StIdNrConverter.ConvertFrom(nummer) as string;
            }
            catch (FormatException ex)
            {
                Trace.TraceWarning("Steuer-Identifikationsnummer '{0}' des Mandanten {1} {2} {3} hat einen ungültigen Aufbau: {4}",
                    nummer, adresse.MdKdNr, adresse.Name, adresse.Vorname, ex.Message);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Steuer-Identifikationsnummer '{0}' des Mandanten {1} {2} {3} ist ungültig: {4}",
                    nummer, adresse.MdKdNr, adresse.Name, adresse.Vorname, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// The legacy client list from hmdorg.mdb, loaded on first access and kept for the lifetime
        /// of the instance.
        /// </summary>
        internal MandantCollection<MandantBase> Mandanten
        {
            get
            {
                if (_mandanten == null)
                {
                    _mandanten = new MandantCollection<MandantBase>(MandantenManager.LoadMandanten<MandantBase>(this.OrgConn));
                }

                return _mandanten;
            }
        }

        /// <summary>
        /// Loads the address without extra data and returns its client number, or 0 when the code
        /// is not found.
        /// </summary>
        public int GetMandantenNr(string adresscode)
        {
            Adresse adresse = AdressenManager.LoadAdresse<Adresse>(this.AdrConn, adresscode, AdressLoaderFlags.None);
            if (adresse != null)
                return (int)adresse.Mandantennummer;

            return 0;
        }

        /// <summary>
        /// Loads one Access address with all extra data and attaches its legacy client. Folder
        /// reachability and the tax id are set only for a client address with a non-zero customer
        /// number. When asked, it also loads the address linked as "Steuerpflichtiger". That
        /// recursive load uses false, so it stops after one level. All tax numbers are read on
        /// every call.
        /// </summary>
        public MandantenAdresse LoadMandantenAdresse(string adresscode, bool loadEstAdresse = false)
        {
            MandantenAdresse ma = AdressenManager.LoadAdresse<MandantenAdresse>(this.AdrConn, adresscode, AdressLoaderFlags.All);
            if (ma == null)
                return null;

            ma.Mandant = MandantenManager.LoadMandant<MandantBase>(this.OrgConn, ma.Mandantennummer);
            Dictionary<uint, List<SteuerNummer>> mandantenSteuerNr = LoadSteuern();
            if (ma.Mandant != null && ma.MdKdNr != 0)
            {
                ma.MdOrdnerErreichbar = Directory.Exists(ma.Mandant.DatenPfad);
                SetSteuerIdNr(ma, mandantenSteuerNr, null);
            }

            ma.GegenstandDesUnternehmens = MandantenManager.GetGegenstandDesUnternehmens(this.OrgConn, ma.Mandantennummer);

            if (loadEstAdresse)
            {
                // Only a direct link with exactly the relation "Steuerpflichtiger" counts as the
                // ESt address.
                AdressenVerknuepfung estVerknuepfung = ma.Verknuepfungen.DirekteVerknuepfungen.Find(x => x.Direkt && x.Beziehung == "Steuerpflichtiger");
                if (estVerknuepfung != null)
                    ma.EstAdresse = LoadMandantenAdresse(estVerknuepfung.VerknuepfteAdresse.Adresscode);
            }

            return ma;
        }

        /// <summary>
        /// Collects the address codes for one client number, or, when F5 was pressed, for all
        /// numbers from von upward. It then loads those addresses in full, or returns an empty list
        /// when no code matched.
        /// </summary>
        private List<MandantenAdresse> LoadMandantenkreis(int von, bool f5pressed)
        {
            List<string> vbMdKreisAdrCodes = new List<string>();

            if (f5pressed)
            {
                const string sql = @"SELECT Adresscode FROM adressen WHERE MdNummer>=@von;";
                using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(AdrConn, sql, von))
                {
                    while (dr.Read())
                    {
                        vbMdKreisAdrCodes.Add(VallaliaSQLValues.GetString(dr, 0));
                    }
                }
            }
            else
            {
                const string sql = @"SELECT Adresscode FROM adressen WHERE MdNummer=@von;";
                using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(AdrConn, sql, von))
                {
                    while (dr.Read())
                    {
                        vbMdKreisAdrCodes.Add(VallaliaSQLValues.GetString(dr, 0));
                    }
                }
            }

            if (vbMdKreisAdrCodes.Count == 0)
                return new List<MandantenAdresse>();

            return AdressenManager.LoadAdressen<MandantenAdresse>(this.AdrConn, vbMdKreisAdrCodes, null, AdressLoaderFlags.All);
        }

        /// <summary>
        /// Copies tax ids from the client's tax numbers. An "idnr" entry sets the address's own tax
        /// id, and a later one overwrites an earlier one. An "idnr (weitere)" entry marked
        /// "(Ehefrau)" goes to the first linked address whose relation contains "Ehefrau", but only
        /// when that address is found in the given list; with a null list nothing is set.
        /// </summary>
        private static void SetSteuerIdNr(MandantenAdresse adresse, Dictionary<uint, List<SteuerNummer>> mdSteuerNummern, AdressenList<MandantenAdresse> adressen)
        {
            if (mdSteuerNummern.TryGetValue(adresse.Mandantennummer, out List<SteuerNummer> steuerNr))
            {
                foreach (SteuerNummer sNr in steuerNr)
                {
                    if (string.Equals(sNr.SteuerArt, "idnr", StringComparison.OrdinalIgnoreCase))
                    {
                        adresse.SteuerIdNummer = sNr.Steuernummer;
                    }

                    if (string.Equals(sNr.SteuerArt, "idnr (weitere)", StringComparison.OrdinalIgnoreCase))
                    {
                        string j = string.Empty;

                        if (sNr is SteuerIdNummer steuerIdNummer)
                        {
                            if (steuerIdNummer.IdNummerVon.Contains("(Ehefrau)"))
                            {
                                j = "Ehefrau";
                            }
                        }

                        if (!String.IsNullOrEmpty(j))
                            foreach (AdressenVerknuepfung acc in adresse.Verknuepfungen)
                            {
                                if (acc.Beziehung.Contains("Ehefrau") && j == "Ehefrau")
                                {
                                    if (adressen == null)
                                        break;

                                    adressen.TryGetAdresse(acc.VerknuepfteAdresse.Adresscode, out MandantenAdresse mdAdresse);
                                    if (mdAdresse == null)
                                        break;

                                    mdAdresse.SteuerIdNummer = ((SteuerIdNummer)sNr).Steuernummer;

                                    break;
                                }
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the mappings and sets Importiert on each address of the list whose code is
        /// already mapped.
        /// </summary>
        public void SetAllrdyImportedProp(AdressenList<MandantenAdresse> al)
        {
            LoadAdresscodeToPersonId();

            foreach (MandantenAdresse item in al)
            {
                if (_ac2Pid.ContainsKey(item.Adresscode))
                {
                    item.Importiert = true;
                }
            }
        }

        /// <summary>
        /// Creates partners for the client from the mapped addresses flagged as partners. It uses
        /// the current _ac2Pid without reloading it, so the mappings must already be loaded. Dates
        /// up to year 1900 are left unset. Shares come from fractions or paid-in capital, and
        /// account lists are converted through the chart of accounts. Partners deleted in Access
        /// are marked deleted only after a save, and the client is then saved again.
        /// </summary>
        internal void LinkGesellschafterToMandant(Mandant md, AdressenList<MandantenAdresse> al, decimal stammkapital,
            Sachkonten sachkonten, int ktoplanNr)
        {
            md.Stammkapital = stammkapital;
            _mMgr.SaveMandant(md);
            List<Gesellschafter> gfremove = new List<Gesellschafter>();

            foreach (MandantenAdresse adr in al)
            {
                if (_ac2Pid.TryGetValue(adr.Adresscode, out long personid))
                {
                    if (adr.IsGesellschafter)
                    {
                        GesellschafterManager ggMgr = _pool.GetManager<GesellschafterManager>();
                        Gesellschafter gf = ggMgr.CreateNewGesellschafter(md);
                        gf.PersonId = personid;
                        if (adr.GesEintrittsdatum.Date.Year > 1900)
                            gf.Eintrittsdatum = adr.GesEintrittsdatum;
                        if (adr.GesAustrittsdatum.Date.Year > 1900)
                            gf.Austrittsdatum = adr.GesAustrittsdatum;
                        gf.KapitalAnteil = adr.GesStammkapital;

                        if (adr.GesellschafterIsGeloescht)
                        {
                            gfremove.Add(gf);
                        }

                        switch (adr.GesBerechnungsArt)
                        {
                            case GesellschafterBerechnungsArt.NachZaehlerNenner:
                                {
                                    foreach (GesellBeteiligung bete in adr.GesBeteiligungen)
                                    {
                                        // The percentage is the rounded fraction. For example 1/3
                                        // gives 0.33333333333 (11 decimal places).
                                        PersonImporter.Fraction f = new PersonImporter.Fraction(bete.Zaehler, bete.Nenner);

                                        GesellschafterKapital kap = new GesellschafterKapital();
                                        kap.KapitalAnteilZaehler = bete.Zaehler;
                                        kap.KapitalAnteilNenner = bete.Nenner;
                                        // A zero or negative part gives 0 instead of dividing; a
                                        // zero denominator would otherwise throw in the decimal
                                        // division.
                                        if (bete.Zaehler > 0 && bete.Nenner > 0)
                                        {
                                            kap.KapitalAnteilProzent = f.ToDecimal();
                                        }
                                        else
                                        {
                                            kap.KapitalAnteilProzent = 0.0M;
                                        }

                                        gf.AddKapital(kap, bete.Ab, DateTime.MaxValue);
                                    }
                                }
                                break;
                            case GesellschafterBerechnungsArt.NachKapital:
                                {
                                    foreach (GesellBeteiligung bete in adr.GesBeteiligungen)
                                    {
                                        GesellschafterKapital kap = new GesellschafterKapital();
                                        kap.EingezahltesKapital = bete.Kapital;
                                        gf.AddKapital(kap, bete.Ab, DateTime.MaxValue);
                                    }
                                }
                                break;
                        }

                        gf.KontenIndizesBeteiligung = GetKontenIndizes(adr.GesKontenVorabgewinn, sachkonten, ktoplanNr);
                        gf.KontenIndizesEinlagen = GetKontenIndizes(adr.GesKontenEinlagen, sachkonten, ktoplanNr);
                        gf.KontenIndizesEntnahmen = GetKontenIndizes(adr.GesKontenEntnahmen, sachkonten, ktoplanNr);
                        gf.KontenIndizesFestkapital = GetKontenIndizes(adr.GesKontenFestkapital, sachkonten, ktoplanNr);
                        gf.KontenIndizesSonderbetriebsausgaben = GetKontenIndizes(adr.GesKontenSBAusgaben, sachkonten, ktoplanNr);
                        gf.KontenIndizesSonderbetriebseinnahmen = GetKontenIndizes(adr.GesKontenSBEinnahmen, sachkonten, ktoplanNr);
                        gf.KontenIndizesVariablesKapital = GetKontenIndizes(adr.GesKontenVariablesKapital, sachkonten, ktoplanNr);
                        gf.FSTAnteilHalbeinkuenfte = adr.GesFSTAnteilHalbeinkuenfte;
                        gf.FSTAnteilProzunterbetKapG = adr.GesFSTAnteilProzunterbetKapG;
                        gf.FSTBeteiligungIstNach = adr.GesFSTBeteiligungIstNach;
                        gf.FSTEinlageLtHandelsregister = (decimal)adr.GesFSTEinlageLtHandelsregister;
                        gf.FSTVorlageAnschreiben = adr.GesFSTVorlageAnschreiben;
                        gf.FSTZeichennummer = adr.GesFSTZeichennummer;
                    }
                }
            }

            _mMgr.SaveMandant(md);

            if (gfremove.Count > 0)
            {
                foreach (Gesellschafter item in gfremove)
                {
                    item.Geloescht = true;
                }

                _mMgr.SaveMandant(md);
            }
        }

        /// <summary>
        /// Creates a managing director for each mapped address flagged as one, with a fully loaded
        /// person and dates after year 1900. It relies on the existing _ac2Pid. The client is saved
        /// before and after the loop.
        /// </summary>
        internal void LinkGeschaeftsfuehrerToMandant(Mandant md, AdressenList<MandantenAdresse> al, decimal stammkapital,
            Sachkonten sachkonten, int ktoplanNr)
        {
            _mMgr.SaveMandant(md);

            foreach (MandantenAdresse adr in al)
            {
                if (_ac2Pid.TryGetValue(adr.Adresscode, out long personid))
                {
                    if (adr.IsGeschaeftsfuehrer)
                    {
                        GeschaeftsfuehrerManager ggMgr = _pool.GetManager<GeschaeftsfuehrerManager>();
                        Geschaeftsfuehrer gf = ggMgr.CreateNewGeschaeftsfuehrer(md);
                        Person person = _pool.GetManager<PersonManager>().LoadPerson(personid);
                        gf.Person = person;
                        if (adr.GeschEintrittsdatum.Date.Year > 1900)
                            gf.Eintrittsdatum = adr.GeschEintrittsdatum;
                        if (adr.GeschAustrittsdatum.Date.Year > 1900)
                            gf.Austrittsdatum = adr.GeschAustrittsdatum;
                    }
                }
            }

            _mMgr.SaveMandant(md);
        }

        /// <summary>
        /// Combines the two Link methods in one pass: managing directors and partners are created
        /// from the same mapped addresses. Unlike LinkGesellschafterToMandant, fraction shares here
        /// store numerator and denominator without computing a percentage.
        /// </summary>
        public void LinkGesToMandant(Mandant md, AdressenList<MandantenAdresse> al, decimal stammkapital,
            Sachkonten sachkonten, int ktoplanNr)
        {
            md.Stammkapital = stammkapital;
            _mMgr.SaveMandant(md);
            List<Gesellschafter> gfremove = new List<Gesellschafter>();

            foreach (MandantenAdresse adr in al)
            {
                if (_ac2Pid.TryGetValue(adr.Adresscode, out long personid))
                {
                    if (adr.IsGeschaeftsfuehrer)
                    {
                        GeschaeftsfuehrerManager ggMgr = _pool.GetManager<GeschaeftsfuehrerManager>();
                        Geschaeftsfuehrer gf = ggMgr.CreateNewGeschaeftsfuehrer(md);
                        Person person = _pool.GetManager<PersonManager>().LoadPerson(personid);
                        gf.Person = person;
                        if (adr.GeschEintrittsdatum.Date.Year > 1900)
                            gf.Eintrittsdatum = adr.GeschEintrittsdatum;
                        if (adr.GeschAustrittsdatum.Date.Year > 1900)
                            gf.Austrittsdatum = adr.GeschAustrittsdatum;
                    }

                    if (adr.IsGesellschafter)
                    {
                        GesellschafterManager ggMgr = _pool.GetManager<GesellschafterManager>();
                        Gesellschafter gf = ggMgr.CreateNewGesellschafter(md);
                        gf.PersonId = personid;
                        if (adr.GesEintrittsdatum.Date.Year > 1900)
                            gf.Eintrittsdatum = adr.GesEintrittsdatum;
                        if (adr.GesAustrittsdatum.Date.Year > 1900)
                            gf.Austrittsdatum = adr.GesAustrittsdatum;
                        gf.KapitalAnteil = adr.GesStammkapital;
                        if (adr.GesellschafterIsGeloescht)
                        {
                            gfremove.Add(gf);
                        }

                        if (adr.GesBerechnungsArt == GesellschafterBerechnungsArt.NachZaehlerNenner)
                        {
                            foreach (GesellBeteiligung bete in adr.GesBeteiligungen)
                            {
                                GesellschafterKapital kap = new GesellschafterKapital();
                                kap.KapitalAnteilZaehler = bete.Zaehler;
                                kap.KapitalAnteilNenner = bete.Nenner;
                                gf.AddKapital(kap, bete.Ab, DateTime.MaxValue);
                            }
                        }
                        else if (adr.GesBerechnungsArt == GesellschafterBerechnungsArt.NachKapital)
                        {
                            foreach (GesellBeteiligung bete in adr.GesBeteiligungen)
                            {
                                GesellschafterKapital kap = new GesellschafterKapital();
                                kap.EingezahltesKapital = bete.Kapital;
                                gf.AddKapital(kap, bete.Ab, DateTime.MaxValue);
                            }
                        }

                        gf.KontenIndizesBeteiligung = GetKontenIndizes(adr.GesKontenVorabgewinn, sachkonten, ktoplanNr);
                        gf.KontenIndizesEinlagen = GetKontenIndizes(adr.GesKontenEinlagen, sachkonten, ktoplanNr);
                        gf.KontenIndizesEntnahmen = GetKontenIndizes(adr.GesKontenEntnahmen, sachkonten, ktoplanNr);
                        gf.KontenIndizesFestkapital = GetKontenIndizes(adr.GesKontenFestkapital, sachkonten, ktoplanNr);
                        gf.KontenIndizesSonderbetriebsausgaben = GetKontenIndizes(adr.GesKontenSBAusgaben, sachkonten, ktoplanNr);
                        gf.KontenIndizesSonderbetriebseinnahmen = GetKontenIndizes(adr.GesKontenSBEinnahmen, sachkonten, ktoplanNr);
                        gf.KontenIndizesVariablesKapital = GetKontenIndizes(adr.GesKontenVariablesKapital, sachkonten, ktoplanNr);
                        gf.FSTAnteilHalbeinkuenfte = adr.GesFSTAnteilHalbeinkuenfte;
                        gf.FSTAnteilProzunterbetKapG = adr.GesFSTAnteilProzunterbetKapG;
                        gf.FSTBeteiligungIstNach = adr.GesFSTBeteiligungIstNach;
                        gf.FSTEinlageLtHandelsregister = (decimal)adr.GesFSTEinlageLtHandelsregister;
                        gf.FSTVorlageAnschreiben = adr.GesFSTVorlageAnschreiben;
                        gf.FSTZeichennummer = adr.GesFSTZeichennummer;
                    }
                }
            }

            _mMgr.SaveMandant(md);

            if (gfremove.Count > 0)
            {
                foreach (Gesellschafter item in gfremove)
                {
                    item.Geloescht = true;
                }

                _mMgr.SaveMandant(md);
            }
        }

        /// <summary>
        /// Gibt die zu den Konten zugehörigen Indizes zurück.
        /// </summary>
        /// <param name="kontenString">Eine semikolongetrennte Liste von Konten. Die Konten können Nummer Typ ganze Zahl haben.</param>
        /// <param name="sachkonten">Die Sachkontenliste</param>
        /// <param name="kontenplanNr">Die Nummer des gegebenen Kontenplans</param>
        /// <returns></returns>
        private string GetKontenIndizes(string kontenString, Sachkonten sachkonten, int kontenplanNr)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(kontenString))
            {
                string[] strIndizes = kontenString.Split(';');
                foreach (string strIndizeTeil in strIndizes)
                {
                    if (int.TryParse(strIndizeTeil, out int oldIndex))
                    {
                        Sachkonto sk = sachkonten.FindKontoByPlan(kontenplanNr, oldIndex.ToString());
                        if (sk != null)
                        {
                            if (string.IsNullOrEmpty(result))
                            {
                                result = sk.Nummer.ToString();
                            }
                            else
                            {
                                result += Strings.PrependText(sk.Nummer.ToString(), "; ");
                            }
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Prüft, ob Gesellschafter und Geschäftsführer aus der Altversion übernommen werden können.
        /// </summary>
        public bool DoGesImport(Mandant md)
        {
            _mMgr.LoadGeschaeftsfuehrer(md);
            _mMgr.LoadGesellschafter(md);
            if (md.Geschaeftsfuehrer.Count > 0 || md.Gesellschafter.Count > 0)
            {
                return false;
            }
            else
            {
                int vbMdNr = _mMgr.FindAbgleichVbMandant(md.Id);
                if (vbMdNr > 0)
                {
                    Vallalia.Stamm.GesellschafterCollection gesellschafter = Vallalia.Stamm.GesellschafterManager.GetGesellschafter(OrgConn, AdrConn, (uint)vbMdNr);
                    Vallalia.Stamm.GeschaeftsfuehrerCollection geschaeftsfuehrer = Vallalia.Stamm.GeschaeftsfuehrerManager.GetGeschaeftsfuehrer(OrgConn, AdrConn, (uint)vbMdNr);
                    if (gesellschafter.Count < 1 && geschaeftsfuehrer.Count < 1)
                    {
                        return false;
                    }
                    else
                    {
                        int adresscnt = 0;
                        foreach (Vallalia.Stamm.Geschaeftsfuehrer gf in geschaeftsfuehrer)
                        {
                            if (gf.Adresse == null)
                            {
                                adresscnt++;
                            }
                        }
                        int adresscntg = 0;
                        foreach (Vallalia.Stamm.Gesellschafter gg in gesellschafter)
                        {
                            if (gg.Adresse == null)
                            {
                                adresscntg++;
                            }
                        }

                        // When every legacy entry lacks an address, nothing could be mapped to
                        // persons, so no import is offered.
                        if ((gesellschafter.Count == adresscntg) && geschaeftsfuehrer.Count == adresscnt)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Shows the import dialog and returns true only when it closes with OK.
        /// </summary>
        public static bool DialogImportGfGs(IWin32Window owner, string laufwerk, Mandant mandant, Firma firma)
        {
            using (GesImportDialog dlg = new GesImportDialog(laufwerk, mandant, firma))
            {
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the set of addresses to import together with their linked spouses. The full
        /// Access address pool is loaded once and cached in VBAdressenPool. Links are then followed
        /// recursively from each input address, and the inputs are appended. Finally each address
        /// gets its legacy client (when its folder is reachable) and its tax ids.
        /// </summary>
        [CLSCompliant(false)]
        public AdressenList<MandantenAdresse> LoadAllVerknuepfungen(Dictionary<uint, List<SteuerNummer>> mdSteuerNummern, IEnumerable<MandantenAdresse> mdKreisAdressen)
        {
            List<string> mdKreisAllrdyInsert = new List<string>();
            foreach (MandantenAdresse item in mdKreisAdressen)
            {
                mdKreisAllrdyInsert.Add(item.Adresscode);
            }

            if (this.VBAdressenPool == null)
            {
                var adr = AdressenManager.LoadAdressen<MandantenAdresse>(this.AdrConn, null, null, AdressLoaderFlags.All);
                this.VBAdressenPool = new AdressenList<MandantenAdresse>(adr);
            }

            AdressenList<MandantenAdresse> allVerknuepfungen = new AdressenList<MandantenAdresse>();
            _verknuepfungenTmp.Clear();
            foreach (MandantenAdresse item in mdKreisAdressen)
            {
                this.LoadMandantenkreisVerknuepfungen(item, mdKreisAllrdyInsert, this.VBAdressenPool, allVerknuepfungen);
            }

            allVerknuepfungen.AddRange(mdKreisAdressen);

            // Initialisiere die MandantenAdressen
            foreach (MandantenAdresse item in allVerknuepfungen)
            {
                if (item.MdKdNr > 0 && item.Mandant == null && Mandanten.TryGetValue(item.Mandantennummer, out MandantBase mandant))
                {
                    item.MdOrdnerErreichbar = Directory.Exists(mandant.DatenPfad);
                    if (item.MdOrdnerErreichbar)
                    {
                        // The type is saved before the legacy client is assigned and restored
                        // afterwards, so the type set for the import is kept.
                        Mandantentyp typ = item.Mandantentyp;
                        item.Mandant = mandant;

                        item.Mandantentyp = typ;
                    }
                }

                if (item.Mandant != null)
                {
                    SetSteuerIdNr(item, mdSteuerNummern, allVerknuepfungen);
                }
            }

            return allVerknuepfungen;
        }

        /// <summary>
        /// Follows direct and spouse links through the pool, visiting each code once. A linked
        /// spouse not yet collected is forced to type Person and added. Other direct links are not
        /// added, but are followed further when they have links of their own.
        /// </summary>
        private void LoadMandantenkreisVerknuepfungen(MandantenAdresse ma, List<string> mdKreisAllrdyInsert, AdressenList<MandantenAdresse> adressenPool, AdressenList<MandantenAdresse> adressen)
        {
            if (_verknuepfungenTmp.Contains(ma.Adresscode))
                return;

            _verknuepfungenTmp.Add(ma.Adresscode);

            foreach (AdressenVerknuepfung acc in ma.Verknuepfungen)
            {
                if (acc.Direkt || acc.Beziehung == "Ehefrau" || acc.Beziehung == "Ehemann")
                {

                    if (adressenPool.TryGetAdresse(acc.VerknuepfteAdresse.Adresscode, out MandantenAdresse madre) && !mdKreisAllrdyInsert.Contains(acc.VerknuepfteAdresse.Adresscode))
                    {
                        if (acc.Beziehung == "Ehefrau" || acc.Beziehung == "Ehemann")
                        {
                            madre.Mandantentyp = Mandantentyp.Person;
                            adressen.Add(madre);
                            mdKreisAllrdyInsert.Add(madre.Adresscode);
                        }

                        if (madre.Verknuepfungen.Count > 0)
                        {
                            this.LoadMandantenkreisVerknuepfungen(madre, mdKreisAllrdyInsert, adressenPool, adressen);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shortcut that lets the legacy client number be looked up from the client id.
        /// </summary>
        public static bool ImportDebitorenKreditoren(string laufwerk, long mdId)
        {
            return ImportDebitorenKreditoren(laufwerk, mdId, 0);
        }

        /// <summary>
        /// Importiert alle Debitoren und Kreditoren-Adresse aus einem Mandanten
        /// </summary>
        /// <param name="laufwerk">Das aktuelle Laufwerk.</param>
        /// <param name="mdId">Die PSQL-MandantenId</param>
        /// <param name="useVbMdNr">Die VBMandantenId - Wird die hier angegeben so wird es genutzt.</param>
        public static bool ImportDebitorenKreditoren(string laufwerk, long mdId, int useVbMdNr)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (mdId == 0)
                throw new ArgumentNullException(nameof(mdId), "Keine gültige MandantenId angegeben.");

            Trace.WriteLine("Aktualisierung der Debitoren/Kreditoren Adressen für die MandantenId >" + mdId + "<.");

            using (PersonImporter pi = new PersonImporter(laufwerk, null, MainManager.GetFirma(laufwerk)))
            {
                return pi.ImportDebitorenKreditoren(mdId, useVbMdNr);
            }
        }

        /// <summary>
        /// Importiert alle Debitoren und Kreditoren-Adresse aus einem Mandanten
        /// </summary>
        /// <param name="pgMdId">Die PSQL-MandantenId.</param>
        [UsesTable(VallaliaDbTypEnum.Rew)]
        private bool ImportDebitorenKreditoren(long pgMdId, int useVbMdNr)
        {
            if (pgMdId == 0)
                throw new ArgumentNullException(nameof(pgMdId));

            MandantManager mdMgr = _pool.GetManager<MandantManager>();

            int vbMdNr;

            if (useVbMdNr == 0)
                vbMdNr = mdMgr.FindVbMandant(pgMdId);
            else
                vbMdNr = useVbMdNr;

            if (vbMdNr <= 0)
                return false;

            MandantBase vbMandant = MandantenManager.LoadMandant<MandantBase>(this.OrgConn, (uint)vbMdNr);
            if (vbMandant == null)
                return false;

            if (!Directory.Exists(vbMandant.DatenPfad))
                return false;

            // Only this client's debtor and creditor mappings are loaded. Removeneedless deletes
            // the unseen ones among exactly this set.
            this.LoadAdresscodeToPersonId(vbMdNr);
            _banken = LoadBanken();

            var vbDebitoren = new Vallalia.Stamm.PersKonten();
            var vbKreditoren = new Vallalia.Stamm.PersKonten();

            List<(int, MandantenAdresse)> mdAdressen;
            using (VallaliaDbConnection mdZugriff = new VallaliaDbConnection(_laufwerk, VallaliaDbTypEnum.Rew, (uint)vbMdNr))
            {
                if (VallaliaDbUtils.IsTableInDatabase(mdZugriff, "Debitoren"))
                {
                    vbDebitoren = Vallalia.Stamm.PersKontenManager.GetDebitoren(mdZugriff);
                }

                if (VallaliaDbUtils.IsTableInDatabase(mdZugriff, "Kreditoren"))
                {
                    vbKreditoren = Vallalia.Stamm.PersKontenManager.GetKreditoren(mdZugriff);
                }

                // Addresses come from hmdadr.mdb when the client uses the address archive,
                // otherwise from the client's own database.
                Vallalia.Stamm.PersKontenManager.LoadAdressenExt<MandantenAdresse>(vbMandant.Rechnungswesen.Adressenarchiv ? this.AdrConn : mdZugriff, vbDebitoren, AdressLoaderFlags.None);
                Vallalia.Stamm.PersKontenManager.LoadAdressenExt<MandantenAdresse>(vbMandant.Rechnungswesen.Adressenarchiv ? this.AdrConn : mdZugriff, vbKreditoren, AdressLoaderFlags.None);

                mdAdressen = GetDebitorenKreditoren(mdZugriff, vbMandant, vbDebitoren, vbKreditoren);
            }

            if (mdAdressen == null || mdAdressen.Count == 0)
                return true;

            const int chunkSize = 50000;

            var chunkConn = new VallaliaConnectionPool(_laufwerk);
            try
            {
                // Distinct, non-zero account numbers in ascending order. For example [0, 10005,
                // 10002, 10005] gives [10002, 10005]. Each block of up to 50000 numbers is synced
                // and committed separately.
                var mandantenList = mdAdressen.Select(x => x.Item1).Where(x => x != 0).Distinct().OrderBy(x => x).ToList();
                while (mandantenList.Count > 0)
                {
                    var tempMandanten = mandantenList.Take(chunkSize).ToList();
                    mandantenList = mandantenList.Skip(chunkSize).ToList();

                    using (var trans = _pool.StartTransaction())
                    {
                        PersonenkontenSync.AccessToPostgre(_pool, chunkConn, pgMdId, (int)vbMdNr, (long)vbMandant.Rechnungswesen.Kontenrahmen, tempMandanten.Select(x => (long)x),
                            vbDebitoren, vbKreditoren, _banken);

                        trans?.Commit();
                    }
                    GC.Collect();
                }
            }
            finally
            {
                chunkConn?.Dispose();
            }

            List<long> removeneedlesslist = new List<long>();

            // Auch hier ist ein chunk erforderlich!
            using (var trans = _pool.StartTransaction())
            {
                // Maps each debtor or creditor account number, as text and ignoring case, to its
                // account id. When debtor and creditor share a number, the first id found is kept.
                var nrsWithId = _pool.GetManager<PersonenkontenManager>().LoadNummernMandant(pgMdId, KontenTypen.Debitor)
                    .Union(_pool.GetManager<PersonenkontenManager>().LoadNummernMandant(pgMdId, KontenTypen.Kreditor))
                    .GroupBy(x => x.Value, x => x.Key, StringComparer.OrdinalIgnoreCase).ToDictionary(x => x.Key, x => x.First(), StringComparer.OrdinalIgnoreCase);

                // Pairs without an address or code are dropped. Their account was still synced
                // above, but no person is linked to it.
                var tempAdressen = mdAdressen.Where(x => x.Item2 != null && !string.IsNullOrEmpty(x.Item2.Adresscode)).ToList();

                while (tempAdressen.Count > 0)
                {
                    GC.Collect();
                    var chunk = tempAdressen.Take(5000).ToList();
                    tempAdressen = tempAdressen.Skip(5000).ToList();

                    // Each block of 5000 addresses loads only the accounts whose numbers exist in
                    // the map.
                    var mandantenPersonenkontenIds = chunk.Select(x => nrsWithId.TryGetValue(x.Item1.ToString(), out long personenkontenid) ? personenkontenid : 0).Where(x => x != 0).ToList();
                    if (mandantenPersonenkontenIds.Count > 0)
                    {
                        var pkMgr = _pool.GetManager<PersonenkontenManager>();
                        var mandantenPersonenkontenDict = pkMgr.LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(pgMdId, ArchivKennzeichnen.None, mandantenPersonenkontenIds);

                        var mdAdrIds = chunk.Select(x => PersonId(x)).Where(x => x != 0).Distinct().ToList();
                        Dictionary<long, Person> personenDict = new Dictionary<long, Person>();
                        if (mdAdrIds.Count > 0)
                        {
                            // Persons of the block are loaded in bulk together with their tax
                            // duties, contacts, billing addresses, business addresses and, for
                            // natural persons, residence addresses, so UpdateMandantPerson can
                            // merge without loading them one by one.
                            personenDict = this._pool.GetManager<PersonManager>().LoadPersonen(mdAdrIds, false);

                            if (personenDict.Count > 0)
                            {
                                this._pool.GetManager<PersonManager>().LoadSteuerpflichten(personenDict.Values, false);
                                foreach (Person p in personenDict.Values) this._pool.GetManager<PersonManager>().LoadKontakte(p, false);
                                foreach (Person p in personenDict.Values) this._pool.GetManager<PersonManager>().LoadAnschriftRechnung(p, false);
                                var juristischePersonen = personenDict.Values.Where(x => x is JuristischePerson).Select(x => (JuristischePerson)x).ToList();
                                if (juristischePersonen.Count > 0)
                                    juristischePersonen.ForEach(p => this._pool.GetManager<JuristischePersonManager>().LoadAnschriftUntern(p, false));

                                var naturlichePersonen = personenDict.Values.Where(x => x is NatuerlichePerson).Select(x => (NatuerlichePerson)x).ToList();
                                if (naturlichePersonen.Count > 0)
                                {
                                    naturlichePersonen.ForEach(p => this._pool.GetManager<NatuerlichePersonManager>().LoadAnschriftUntern(p, false));
                                    naturlichePersonen.ForEach(p => this._pool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(p, false));
                                }
                            }
                        }

                        foreach (MandantenAdresse item in chunk.Select(x => x.Item2))
                        {
                            if (item != null && !string.IsNullOrEmpty(item.Adresscode))
                            {
                                long pId;
                                if (_ac2Pid.TryGetValue(item.Adresscode, out pId))
                                {
                                    item.OwnerMandant = pgMdId;
                                    personenDict.TryGetValue(pId, out Person pers);
                                    UpdateMandantPerson(item, pId, pers);
                                    removeneedlesslist.Add(pId);
                                }
                                else
                                {
                                    item.OwnerMandant = pgMdId;
                                    // An unmapped address always becomes a natural person, since
                                    // GetDebitorenKreditoren set its type to Person.
                                    NatuerlichePerson pers = CreateNatuerlichePerson(item);

                                    //Benötigt ein Akt. in PSQL, um im Umfeld des Vergleichskontos einen Zugriff zu erlauben.
                                    this.CreateAdressToPerson(pers, item, vbMdNr);

                                    pers.OwnerMandantId = pgMdId;
                                    pId = pers.Id;
                                    removeneedlesslist.Add(pers.Id);
                                }

                                // The debtor flag is tested first. The matching account, if found,
                                // gets this person as its holder.
                                if ((item.PersonArt & PersonArt.Debitor) == PersonArt.Debitor)
                                {
                                    Personenkonto q = mandantenPersonenkontenDict.FindKontoByIdxNr(item.Debitorennummer.ToString());
                                    if (q != null)
                                    {
                                        q.CurrentDaten.PersonId = pId;
                                    }
                                }
                                else if ((item.PersonArt & PersonArt.Kreditor) == PersonArt.Kreditor)
                                {
                                    Personenkonto q = mandantenPersonenkontenDict.FindKontoByIdxNr(item.Kreditorennummer.ToString());
                                    if (q != null)
                                    {
                                        q.CurrentDaten.PersonId = pId;
                                    }
                                }
                            }
                        }

                        // Returns the mapped person id for a pair, or 0 when the address or its
                        // code is missing or not mapped.
                        long PersonId(ValueTuple<int, MandantenAdresse> x)
                        {
                            return x.Item2 != null && !string.IsNullOrEmpty(x.Item2.Adresscode) ? _ac2Pid.TryGetValue(x.Item2.Adresscode, out long personId) ? personId : 0 : 0;
                        }

                        if (mandantenPersonenkontenDict.Count > 0)
                            pkMgr.SavePersonenkonten(mandantenPersonenkontenDict);
                    }
                }

                // Removes the persons of this client's mappings whose ids were not collected
                // above. It runs once, after all blocks, inside the same transaction.
                Removeneedless(removeneedlesslist);

                trans?.Commit();
            }

            return true;
        }

        /// <summary>
        /// Importiert alle Debitoren und Kreditoren-Kriwy (Annahmestellen). 
        /// </summary>
        /// <param name="laufwerk">Das aktuelle Laufwerk.</param>
        /// <param name="mdId">Die PSQL-MandantenId</param>
        /// <param name="importAnnahme">Gibt an ob Annahmestellen angelegt werden.</param>
        /// <param name="isCancelled">Fragt ab, ob der Vorgang abgebrochen wurde.</param>
        public static bool ImportDebitorenKreditorenKriwy(string laufwerk, long mdId, bool importAnnahme, IsCancelledCallback isCancelled)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
            if (mdId == 0)
                throw new ArgumentNullException("Keine gültige MandantenId angegeben.");

            Trace.WriteLine("Aktualisierung der Debitoren/Kreditoren Adressen für die MandantenId >" + mdId + "<.");

            using (PersonImporter pi = new PersonImporter(laufwerk, null, MainManager.GetFirma(laufwerk)))
            {
                return pi.CreateDebitorenKreditorenPersonen(mdId, importAnnahme, isCancelled);
            }
        }

        /// <summary>
        /// Creates or updates one person for each debtor and creditor address of the client in a
        /// single transaction, without syncing accounts. Persons not seen are removed, and the
        /// acceptance points are rebuilt on request. isCancelled is checked for each address and
        /// between steps. Returning false at those points leaves the transaction uncommitted. The
        /// callback must not be null.
        /// </summary>
        private bool CreateDebitorenKreditorenPersonen(long mdId, bool importAnnahme, PersonImporter.IsCancelledCallback isCancelled)
        {
            // This licence flag decides whether UpdateNatuerlichePerson copies the address info
            // into Zusatztext.
            _hasReinigungLizenz = VallaliaLizenz.KanzleiLizenzOk(this._laufwerk, VallaliaLizenzKey.Reinigung);

            int vbMdNr = _pool.GetManager<MandantManager>().FindVbMandant(mdId);
            if (vbMdNr < 1)
                return false;

            MandantBase vbMandant = MandantenManager.LoadMandant<MandantBase>(this.OrgConn, (uint)vbMdNr);
            if (vbMandant == null)
                return false;

            if (!Directory.Exists(vbMandant.DatenPfad))
                return false;

            this.LoadAdresscodeToPersonId(vbMdNr);
            _banken = LoadBanken();

            List<long> personen = new List<long>();
            List<long> personenAnnahme = new List<long>();

            Trace.WriteLine($"Rechnungswesen.Adressenarchiv >{vbMandant.Rechnungswesen.Adressenarchiv}<.");

            Vallalia.Stamm.PersKonten vbDebitoren = new Vallalia.Stamm.PersKonten();
            Vallalia.Stamm.PersKonten vbKreditoren = new Vallalia.Stamm.PersKonten();

            List<(int, MandantenAdresse)> mdAdressen = null;

            using (VallaliaDbConnection mdZugriff = new VallaliaDbConnection(_laufwerk, VallaliaDbTypEnum.Rew, (uint)vbMdNr))
            {
                if (VallaliaDbUtils.IsTableInDatabase(mdZugriff, "Debitoren"))
                {
                    vbDebitoren = Vallalia.Stamm.PersKontenManager.GetDebitoren(mdZugriff);
                }

                if (VallaliaDbUtils.IsTableInDatabase(mdZugriff, "Kreditoren"))
                {
                    vbKreditoren = Vallalia.Stamm.PersKontenManager.GetKreditoren(mdZugriff);
                }

                mdAdressen = GetDebitorenKreditoren(mdZugriff, vbMandant, vbDebitoren, vbKreditoren);
            }

            if (mdAdressen == null)
                return true;

            using (var trans = _pool.StartTransaction())
            {
                foreach (var assign in mdAdressen)
                {
                    MandantenAdresse item = assign.Item2;
                    if (isCancelled.Invoke())
                        return false;

                    if (item != null && !string.IsNullOrEmpty(item.Adresscode))
                    {
                        long pId;
                        if (_ac2Pid.TryGetValue(item.Adresscode, out pId))
                        {
                            item.OwnerMandant = mdId;
                            this.UpdateMandantPerson(item, pId, null);
                            // Only pure debtors numbered from 10001 to 10999 (inclusive) are
                            // collected as acceptance points.
                            if (item.PersonArt == PersonArt.Debitor && item.Debitorennummer >= 10001 && item.Debitorennummer <= 10999)
                                personenAnnahme.Add(pId);

                            personen.Add(pId);
                        }
                        else
                        {
                            item.OwnerMandant = mdId;
                            NatuerlichePerson pers = CreateNatuerlichePerson(item);

                            //Benötigt ein Akt. in PSQL, um im Umfeld des Vergleichskontos einen Zugriff zu erlauben.
                            this.CreateAdressToPerson(pers, item, vbMdNr);
                            if (item.PersonArt == PersonArt.Debitor && item.Debitorennummer >= 10001 && item.Debitorennummer <= 10999)
                                personenAnnahme.Add(pers.Id);

                            personen.Add(pers.Id);
                        }
                    }
                }

                if (isCancelled.Invoke())
                    return false;

                Removeneedless(personen);

                if (isCancelled.Invoke())
                    return false;

                if (importAnnahme)
                {
                    this.ImportAnnahmestellen(personenAnnahme);
                }

                trans?.Commit();
            }

            return true;
        }

        /// <summary>
        /// Reconciles the acceptance-point list with the given person ids. A matching existing
        /// entry is undeleted if needed and kept. A missing one is created together with its
        /// customer record. Existing entries not matched in this run are removed. An id given twice
        /// matches only once, because a matched entry leaves the list, so its second occurrence
        /// creates a new entry.
        /// </summary>
        private void ImportAnnahmestellen(List<long> kriwyAnnahmestellen)
        {
            WakriAnStelleManager kriwytestManager = _pool.GetManager<WakriAnStelleManager>();
            WaKriKundeManager kundenManager = _pool.GetManager<WaKriKundeManager>();

            //Lade bereits vorhandene Annahmestellen
            List<WakriAnStelle> wakriAnStelleList = new List<WakriAnStelle>(kriwytestManager.LoadList(Array.Empty<long>()).Values);

            foreach (long kundeId in kriwyAnnahmestellen)
            {
                WakriAnStelle anStelle = wakriAnStelleList.Find(_w => (_w.AnnahmestelleId == kundeId));
                if (anStelle != null)
                {
                    //Ist der Datensatz als gelöscht gekennzeichnet, wird er wiederhergestellt.
                    if (anStelle.Geloescht)
                        kriwytestManager.Undelete(anStelle.Id);

                    wakriAnStelleList.Remove(anStelle);
                }
                else
                {
                    WakriAnStelle neueAnstelle = new WakriAnStelle();

                    neueAnstelle.AnnahmestelleId = kundeId;

                    kriwytestManager.InsertNew(neueAnstelle);

                    WaKriKunde wakrikunde = new WaKriKunde();
                    wakrikunde.KundeId = kundeId;
                    wakrikunde.Annahme = neueAnstelle;

                    kundenManager.InsertNew(wakrikunde);
                }
            }

            foreach (WakriAnStelle elem in wakriAnStelleList)
            {
                kriwytestManager.RemoveExisting(elem);
            }
        }

        /// <summary>
        /// Loads and removes every person in the current _ac2Pid whose id is not in the given list,
        /// as a natural or legal person according to its type. The mappings themselves stay in
        /// place. The count is traced.
        /// </summary>
        private void Removeneedless(List<long> gIds)
        {
            PersonManager pMgr = _pool.GetManager<PersonManager>();

            //Konvertiert den List<> in ein Dictionary<> - LINQ 
            var gIdsAssigned = gIds.Distinct().ToDictionary(x => x, x => new object());

            int loeschcount = 0;
            foreach (long personIdRemove in _ac2Pid.Values)
            {
                if (!gIdsAssigned.ContainsKey(personIdRemove))
                {
                    Person p = pMgr.LoadPerson(personIdRemove);
                    if (p != null)
                    {
                        loeschcount++;
                        if (p is NatuerlichePerson)
                        {
                            _npMgr.RemoveExisting((NatuerlichePerson)p);
                        }
                        else if (p is JuristischePerson)
                        {
                            _jpMgr.RemoveExisting((JuristischePerson)p);
                        }
                    }
                }
            }

            Trace.WriteLine("Es wurden >" + loeschcount + "< alte Debitoren/Kreditoren aus PSQL entfernt.");
        }

        /// <summary>
        /// Pairs each debtor and then each creditor account number with its address. The preloaded
        /// address is used when its code matches the account's code; otherwise the address is
        /// loaded from the archive or from the client's database. Found addresses get the account
        /// number, the debtor or creditor kind and type Person. A pair is added even when no
        /// address was found, with a null address.
        /// </summary>
        private List<(int, MandantenAdresse)> GetDebitorenKreditoren(Vallalia.Data.VallaliaDbConnection mandrew, Vallalia.Stamm.MandantBase mb, Vallalia.Stamm.PersKonten vbDebitoren, Vallalia.Stamm.PersKonten vbKreditoren)
        {
            var mdAdressen = new List<(int, MandantenAdresse)>();

            foreach (Vallalia.Stamm.PersKonto item in vbDebitoren)
            {
                MandantenAdresse adr = ((object)item.Adresse) as MandantenAdresse;
                if (adr == null || !string.Equals(adr.Adresscode, item.Adresscode, StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.IsNullOrEmpty(item.Adresscode))
                    {
                        if (!mb.Rechnungswesen.Adressenarchiv)
                            adr = Vallalia.Stamm.AdressenManager.LoadAdresse<MandantenAdresse>(mandrew, item.Adresscode, AdressLoaderFlags.None);
                        else
                            adr = Vallalia.Stamm.AdressenManager.LoadAdresse<MandantenAdresse>(this.AdrConn, item.Adresscode, AdressLoaderFlags.None);
                    }
                }

                if (adr != null)
                {
                    adr.Debitorennummer = (int)item.Nummer;
                    adr.PersonArt = PersonArt.Debitor;
                    adr.Mandantentyp = Mandantentyp.Person;
                }

                mdAdressen.Add(new ValueTuple<int, MandantenAdresse>((int)item.Nummer, adr));
            }

            foreach (Vallalia.Stamm.PersKonto item in vbKreditoren)
            {
                MandantenAdresse adr = ((object)item.Adresse) as MandantenAdresse;
                if (adr == null || !string.Equals(adr.Adresscode, item.Adresscode, StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.IsNullOrEmpty(item.Adresscode))
                    {
                        if (!mb.Rechnungswesen.Adressenarchiv)
                            adr = Vallalia.Stamm.AdressenManager.LoadAdresse<MandantenAdresse>(mandrew, item.Adresscode, AdressLoaderFlags.None);
                        else
                            adr = Vallalia.Stamm.AdressenManager.LoadAdresse<MandantenAdresse>(this.AdrConn, item.Adresscode, AdressLoaderFlags.None);
                    }
                }

                if (adr != null)
                {
                    adr.Kreditorennummer = (int)item.Nummer;
                    adr.PersonArt = PersonArt.Kreditor;
                    adr.Mandantentyp = Mandantentyp.Person;
                }

                mdAdressen.Add(new ValueTuple<int, MandantenAdresse>((int)item.Nummer, adr));
            }

            return mdAdressen;
        }

        #region IDisposable Support

        /// <summary>
        /// Releases the Access connections and the manager pool and drops the cached data.
        /// Suppresses finalization, as the class has no finalizer work of its own.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work. Fields are set to null after disposing so a second
        /// Dispose call skips them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_adr != null) { _adr.Dispose(); _adr = null; }
                if (_org != null) { _org.Dispose(); _org = null; }
                if (_pool != null) { _pool.Dispose(); _pool = null; }
                _npMgr = null;
                _jpMgr = null;
                _mMgr = null;
                _banken = null;
                _mandantenSteuerNr = null;
                _listVerknuepfungen = null;
                _mandanten = null;
            }
        }
        #endregion

        #region Fraction
        /// <summary>
        /// A simple numerator and denominator pair. LinkGesellschafterToMandant uses it to turn
        /// share fractions into decimals.
        /// </summary>
        private class Fraction
        {
            public Fraction(long zaehler, long nenner)
            {
                this.Numerator = zaehler;
                this.Denominator = nenner;
            }

            /// <summary>
            /// Rounds to 11 decimal places first, so the decimal-to-fraction loop ends within a
            /// bounded number of steps.
            /// </summary>
            public Fraction(decimal d)
            {
                this.ConvertDecimalToFraction(Math.Round(d, 11));
            }

            public long Numerator { get; set; }
            public long Denominator { get; set; }

            public decimal ToDecimal()
            {
                // Divides and rounds to 11 places. For example 3/8 gives 0.375. A denominator of 0
                // throws DivideByZeroException.
                return Math.Round(Convert.ToDecimal(this.Numerator) / Convert.ToDecimal(this.Denominator), 11);
            }

            /// <summary>
            /// Multiplies by 10 until no fractional part is left, counting the steps, then reduces
            /// by the greatest common divisor. For example 0.375 becomes 375/1000, the divisor is
            /// 125, and the result is 3/8. The value 0 gives 0/1.
            /// </summary>
            private void ConvertDecimalToFraction(decimal d)
            {
                decimal f = d;
                int i = 0;
                while (f % 1 != 0)
                {
                    f = f * 10;
                    i++;
                }

                this.Numerator = Convert.ToInt64(f);
                this.Denominator = Convert.ToInt64(Math.Pow(10, i));
                long latestGCD = this.GreatestCommonDivider();
                this.Numerator = this.Numerator / latestGCD;
                this.Denominator = this.Denominator / latestGCD;
            }

            /// <summary>
            /// Euclid's algorithm by repeated subtraction on absolute values. For (375, 1000),
            /// subtracting reaches (125, 0) and returns 125. When one value is 0, it returns the
            /// other.
            /// </summary>
            private long GreatestCommonDivider()
            {
                long numerator = Math.Abs(this.Numerator);
                long denominator = Math.Abs(this.Denominator);

                while (numerator != 0 && denominator != 0)
                {
                    if (numerator > denominator)
                    {
                        numerator -= denominator;
                    }
                    else
                    {
                        denominator -= numerator;
                    }
                }

                return numerator + denominator;
            }
        }
        #endregion

        /// <summary>
        /// Fragt den aus dem Aufrufer auszuführenden Cancel-Zustand ab.
        /// </summary>
        public delegate bool IsCancelledCallback();
    }
    #endregion class definition
}
