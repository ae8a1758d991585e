using System;
using System.Text;
using System.ComponentModel;
using System.Security.Principal;
using System.Diagnostics;
using System.Xml.Serialization;

using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Security;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Stellt einen Sachbearbeiter dar.
    /// </summary>
    /// <remarks>
    /// <para>Ein Sachbearbeiter ist mindestens für eine Firma tätig.</para>
    /// <para>Ein Sachbearbeiter kann auf Wunsch über ein Datenbank-Login verfügen, welches
    /// an einen bestimmten Windows-Account gebunden ist.</para>
    /// <para>Ein Sachbearbeiter kann mehrere Firmen verwalten, allerdings ist die Verwaltung
    /// für jede Firma gekapselt.</para>
    /// <para>Außerdem kann ein Sachbearbeiter Administrator-Rechte erhalten, dies bedeutet, dass
    /// er sämtliche Privilegien für sämtliche Firmen hat. Er darf dementsprechend auch Clips für 
    /// sämtliche Tabellen erzeugen.</para>
    /// </remarks>
    [Serializable]
    [DebuggerDisplay("{SBNummer} {Initialen} {Vorname} {Name}")]
    [PropertyDisplayOrder("SBNummer|Initialen|HasRole|IsAdmin|FirmaNrClip|Name|Vorname")]
    public class Sachbearbeiter : SbBase, IAdmin, IDbUser, IEntity, IPrivilegeHolder, IEditableObject, ISupportActive
    {
        #region Fields
        /// <summary>
        /// The clerk's company assignments. Access rights are granted per assignment in AddFirma.
        /// </summary>
        private readonly FirmaDatenCollection<SBFirmen> firmen;
        private bool hasRole = false;
        /// <summary>
        /// 0 means no default company was found. NummerForStandardFirma then falls back to
        /// SBNummer.
        /// </summary>
        private int nummerForStandardFirma = 0;
        private bool isAdminOfStandardFirma;
        private PrivilegeCollection privileges;
        private readonly VertreterCollection vertreter;
        private bool vertreterLoaded;

        /// <summary>
        /// These caches are not serialized and are rebuilt on first access. The Person setter
        /// clears them.
        /// </summary>
        [NonSerialized()]
        private string fullName;
        [NonSerialized()]
        private string nameVorname;
        /// <summary>
        /// A snapshot taken by BeginEdit and dropped by EndEdit or CancelEdit.
        /// </summary>
        [NonSerialized()]
        private Sachbearbeiter editCopy;
        #endregion

        #region Constructor
        /// <summary>
        /// Konstruktor für Sachbearbeiter
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nur interne Verwendung.", true)]
        public Sachbearbeiter() : 
            base()
        {
            firmen = new FirmaDatenCollection<SBFirmen>();
            vertreter = new VertreterCollection(this);
        }

        /// <summary>
        /// Konstruktor für Sachbearbeiter
        /// </summary>
        /// <param name="firmen">Liste der Firmen (FirmaCollection) in der der Sachbearbeiter eingetragen ist.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Konstruktor Sachbearbeiter(FirmaCollection, long) verwenden.", true)]
        public Sachbearbeiter(FirmaCollection firmen)
            : this(firmen, 0)
        {
        }
        /// <summary>
        /// Konstruktor für Sachbearbeiter
        /// </summary>
        /// <param name="firmen">Liste der Firmen (FirmaCollection) in der der Sachbearbeiter eingetragen ist.</param>
        public Sachbearbeiter(FirmaCollection firmen, Int64 standardFirmaId)
            : base()
        {
            if (firmen == null)
            {
                throw new ArgumentNullException("firmen");
            }
            // Each company is wrapped with Changed false, so the initial assignments do not mark
            // the object as edited. The standard values are taken from the company whose Id
            // matches standardFirmaId.
            vertreter = new VertreterCollection(this);
            this.firmen = new FirmaDatenCollection<SBFirmen>();
            foreach (Firma firma in firmen)
            {
                SBFirmen sbfirma = new SBFirmen();
                sbfirma.Sachbearbeiter = this;
                sbfirma.Firma = firma;
                sbfirma.Changed = false;
                AddFirma(sbfirma, firma.Id == standardFirmaId);
            }
            SortFirmen();
            // A fresh identifier, so UserName is not null for a new clerk.
            Kennung = Guid.NewGuid();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Liefert die Datenbank-eindeutige Kennung des Objekts
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(true)]
        public override Int64 Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
            }
        }

        /// <summary>
        /// Gibt den Nachnamen des Sachbearbeiters wieder.
        /// </summary>
        public string Name
        {
            get
            {
                if (Person == null)
                {
                    return null;
                }
                return Person.Name1;
            }
        }

        /// <summary>
        /// Gibt den Vornamen des Sachbearbeiters wieder.
        /// </summary>
        public string Vorname
        {
            get
            {
                if (Person == null)
                {
                    return null;
                }
                return Person.Vorname1;
            }
        }

        /// <summary>
        /// Gibt den vollen Namen (Nachname, Vorname) zurück.
        /// </summary>
        public string FullName
        {
            get
            {
                if (Person == null)
                {
                    return null;
                }
                if (fullName == null)
                {
                    fullName = Person.GetFullName();
                }
                return fullName;
            }
        }

        /// <summary>
        /// Gibt den Namen und den Vornamen des Sachbearbeiters zurück.
        /// </summary>
        public string NameVorname
        {
            get
            {
                if (Person == null)
                {
                    return null;
                }
                if (nameVorname == null)
                {
                    // Empty parts are skipped by PrependSpace, and Trim removes the leading blank,
                    // so a missing Name1 does not leave a space in front.
                    nameVorname = Person.Name1
                        + Strings.PrependSpace(Person.Name2)
                        + Strings.PrependSpace(Person.Vorname1)
                        + Strings.PrependSpace(Person.Vorname2);
                    if (nameVorname == null)
                    {
                        nameVorname = string.Empty;
                    }
                    else
                    {
                        nameVorname = nameVorname.Trim();
                    }
                }
                return nameVorname;
            }
        }

        /// <summary>
        /// Gibt die Liste der Firmen des Sachbearbeiters zurück.
        /// </summary>
        [DisplayName("Firmenzugehörigkeit")]
        public FirmaDatenCollection<SBFirmen> Firmen
        {
            get
            {
                return firmen;
            }
        }

        /// <summary>
        /// Gibt die Personal- oder Sachbearbeiter-Nummer wieder.
        /// </summary>
        public override Int32 SBNummer
        {
            get
            {
                return base.SBNummer;
            }
            set
            {
                base.SBNummer = value;
            }
        }

        /// <summary>
        /// Gibt den Identifikator für das Windows-Security-Principal auf der Domäne wieder.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Guid Kennung
        {
            get
            {
                return base.Kennung;
            }
            set
            {
                base.Kennung = value;
            }
        }

        /// <summary>
        /// Gibt die natürliche Person des Sachbearbeiters wieder.
        /// </summary>
        [ListBrowsable(false)]
        public override NatuerlichePerson Person
        {
            get
            {
                return base.Person;
            }
            set
            {
                base.Person = value;
                fullName = null;
                nameVorname = null;
            }
        }

        [Description("Gibt an, ob der Sachbearbeiter ein Benutzerkonto für den Datenbankserver hat.")]
        [DisplayName("Benutzerkonto")]
        [DefaultValue(true)]
        [TypeConverter(typeof(JaNeinConverter))]
        public bool HasRole
        {
            get
            {
                return hasRole;
            }
            set
            {
                if (value != hasRole)
                {
                    hasRole = value;
                    OnPropertyChanged("HasRole");
                }
            }
        }

        [DisplayName("Admin")]
        [Description("Gibt an, ob dieser Sachbearbeiter ein firmenübergreifender Administrator ist.")]
        public override bool IsAdmin
        {
            get
            {
                return base.IsAdmin;
            }
            set
            {
                if (base.IsAdmin != value)
                {
                    base.IsAdmin = value;
                    // ResetBindings is skipped while initializing. Both clip texts read "alle" for
                    // admins, so listeners are always told.
                    if (!Initializing)
                    {
                        Firmen.ResetBindings();
                    }
                    OnPropertyChanged("FirmaNrClip");
                    OnPropertyChanged("FirmaAdminClip");
                }
            }
        }

        /// <summary>
        /// Nummer für die aktuell bearbeitete Firma.
        /// </summary>
        /// <remarks>Wenn sich die aktuelle Firma ändert, ändert sich auch
        /// die Nummer.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("SBNummer oder NummerForStandardFirma verwenden.", true)]
        [Browsable(false)]
        public int NummerForCurrentFirma
        {
            get
            {
                return SBNummer;
            }
        }

        /// <summary>
        /// Gibt an, ob der Sachbearbeiter aktuell ausgeschieden ist.
        /// </summary>
        [DisplayName("Ausgeschieden")]
        public bool IsAusgeschieden
        {
            get
            {
                // MinValue means no exit date is set.
                if (Ende == DateTime.MinValue)
                {
                    // Kein Austrittsdatum gesetzt -> Nicht ausgeschieden.
                    return false;
                }
                // The exit day itself still counts as active; the clerk is out from the next day.
                // Ende yesterday gives true, Ende today gives false. The check uses the local
                // date.
                return Ende.Date < DateTime.Today;
            }
        }

        /// <summary>
        /// Gibt die Nummer für die StandardFirma an.
        /// </summary>
        /// <remarks>Nummer für einen Sachbearbeiter einer Firma, die per 
        /// SetStandardFirma(...) gesetzt wurde. Normalerweise ist dies die
        /// Nummer die beim obersten Mandanten im Knoten Sachbearbeiter auf
        /// der Registerkarte Verwaltung im NummerNeu Feld bei einem Mandanten
        /// im Dialog eingetragen wird.</remarks>
        public int NummerForStandardFirma
        {
            get
            {
                // Values of 0 or less fall back to SBNummer.
                if (nummerForStandardFirma > 0)
                {
                    return nummerForStandardFirma;
                }
                else
                {
                    return SBNummer;
                }
            }
        }

        /// <summary>
        /// Gibt an, ob der Sachbearbeiter in der StandardFirma Administratorrechte hat
        /// </summary>
        public bool IsAdminOfStandardFirma
        {
            get
            {
                // A global admin is admin of every company, whatever the assignment says.
                if (IsAdmin)
                {
                    return true;
                }
                return isAdminOfStandardFirma;
            }
        }
        #endregion

        /// <summary>
        /// Liefert die Nummer für die übergebene Firmen-Id.
        /// </summary>
        /// <param name="firmaId">Die Datenbank-Kennunng der Firma.</param>
        /// <returns>Liefert -1 wenn der Sachbearbeiter nicht in 
        /// der angegebenen Firma gefunden wird, anderenfalls
        /// die Nummer.</returns>
        [Obsolete("Diese Methode liefert auch die Nummer für inaktive Firmen. Überladung NummerForFirma(long firmaId, bool includeDeleted) verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int NummerForFirma(long firmaId)
        {
            return NummerForFirma(firmaId, true);
        }

        /// <summary>
        /// Gibt die Nummer des Sachbearbeiters für die angegebene Firma zurück.
        /// </summary>
        /// <param name="firmaId">Die Datenbank-Kennunng der Firma.</param>
        /// <param name="includeDeleted">Gibt an, ob auch inaktive Firmenzuordnungen berücksichtigt werden.</param>
        /// <returns>Liefert -1 wenn der Sachbearbeiter nicht in 
        /// der angegebenen Firma gefunden wird, anderenfalls
        /// die Nummer.</returns>
        public int NummerForFirma(long firmaId, bool includeDeleted)
        {
            SBFirmen sbfirmen;
            if (firmen.TryGetValue(firmaId, out sbfirmen))
            {
                // Returns -1 both for an unknown company and for an inactive assignment when
                // includeDeleted is false.
                if (includeDeleted || sbfirmen.Aktiv)
                {
                    return sbfirmen.SbNrFirma;
                }
            }
            return -1;
        }

        #region Properties
        /// <summary>
        /// Ausgabetext für die NummerFirma-Spalte.
        /// </summary>
        [Description("Die Nummer der Firmen auf die der Sachbearbeiter zugreifen darf.")]
        [DisplayName("Firmen")]
        public string FirmaNrClip
        {
            get
            {
                if (IsAdmin)
                {
                    return "alle";
                }
                return firmen.FirmaNrClip;
            }
        }

        /// <summary>
        /// Ausgabetext für die AdminFirmen Spalte.
        /// </summary>
        [Description("Die Nummer der Firmen, die der Sachbearbeiter verwalten darf.")]
        [DisplayName("Admin-Firmen")]
        public string FirmaAdminClip
        {
            get
            {
                if (IsAdmin)
                {
                    return "alle";
                }
                return firmen.FirmaAdminClip;
            }
        }

        /// <summary>
        /// Liefert die von dem Sachbearbeiter verwalteten Firmen,
        /// als Liste der FirmenIds zurück.
        /// </summary>
        [Browsable(false)]
        public string FirmaIdClip
        {
            get
            {
                return firmen.FirmaIdClip;
            }
        }
        #endregion

        #region ToString Überschreibung
        /// <summary>
        /// Gibt eine textuelle Repäsentation des Objektes zurück.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string personalnr = SBNummer.ToString();
            string personaldaten = Strings.PrependSpace (Initialen) 
                + Strings.PrependSpace(Vorname) + Strings.PrependSpace(Name);
            return personalnr + Strings.PrependText (personaldaten, " -");
        }
        #endregion

        #region IAdmin-Member
        /// <summary>
        /// Gibt an, ob der Sachbearbeiter Administrator der Firma
        /// ist oder in einer der Firmen Admin ist.
        /// </summary>
        public bool HasAdminRights
        {
            get
            {
                return IsAdmin || firmen.ContainsAdmin;
            }
        }

        /// <summary>
        /// Berechtigung IsAdminOfFirma, erfolgt in der Firma immer.
        /// </summary>
        /// <returns>True, wenn der Sachbearbeiter den Admin in der angegebenen Firma hat.</returns>
        public bool IsAdminOfFirma(Int64 firmaId)
        {
            if (IsAdmin)
            {
                return true;
            }

            // The first assignment with this FirmaId decides. An inactive one gives false even if
            // its admin flag is set.
            foreach (SBFirmen firma in Firmen)
            {
                if (firma.FirmaId == firmaId)
                {
                    return (firma.Aktiv && firma.IsAdmin);
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Ruft die Datenbank-Blob-Repräsentation der Rechte ab oder legt sie fest.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override byte[] RightsBlob
        {
            get
            {
                // As long as Privileges was never read, the stored blob goes out unchanged.
                // Otherwise the current collection is serialized, so rights edited in memory are
                // what gets written.
                if (privileges == null)
                {
                    // Das vorhandene Rechte-Blob wurde noch nicht deserialisert, es können also 
                    // keine neuen Rechte eingetragen worden sein.
                    return base.RightsBlob;
                }
                return PrivilegeSerializer.Serialize(privileges);
            }
            set
            {
                base.RightsBlob = value;
                bool changed;
                // Setting the blob replaces the in-memory rights at once. The flag from
                // deserialization is not used here.
                privileges = PrivilegeSerializer.Deserialize(value, out changed);
            }
        }

        #region IPrivilegeHolder Members
        /// <summary>
        /// Gibt die Rechte des Sachbearbeiters zurück.
        /// </summary>
        public PrivilegeCollection Privileges
        {
            get
            {
                if (privileges == null)
                {
                    bool changed;
                    // Das vorhandene Rechte-Blob wurde noch nicht deserialisert, es können also 
                    // keine neuen Rechte eingetragen worden sein.
                    privileges = PrivilegeSerializer.Deserialize(RightsBlob, out changed);
                }
                return privileges;
            }
        }
        #endregion

        #region Security Identifier
        /// <summary>
        /// Gibt die Security-Identifier an, auf die das Login gebunden ist.
        /// </summary>
        public SecurityIdentifier BoundToSID
        {
            get
            {
                byte[] datasid = base.BoundToSID;
                if (datasid == null)
                {
                    return null;
                }
                // Stored in binary form and rebuilt on each read. A null blob means the login is
                // not bound.
                return new SecurityIdentifier(datasid, 0);
            }
            set
            {
                if (value == null)
                {
                    base.BoundToSID = null;
                }
                else
                {
                    // The buffer is sized by BinaryLength, so it holds exactly the binary form of
                    // the SID.
                    byte[] sid = new byte[value.BinaryLength];
                    value.GetBinaryForm(sid, 0);
                    base.BoundToSID = sid;
                }
            }
        }
        #endregion

        /// <summary>
        /// Liefert die Liste der Vertreter.
        /// </summary>
        public VertreterCollection Vertreter
        {
            get
            {
                return vertreter;
            }
        }

        /// <summary>
        /// Gibt an, ob die Vertreterliste bereits geladen wurde.
        /// </summary>
        public bool VertreterLoaded
        {
            get
            {
                return vertreterLoaded;
            }

            set
            {
                vertreterLoaded = value;
                // Raises a change on Vertreter even when the value stays the same.
                OnPropertyChanged("Vertreter");
            }
        }

        /// <summary>
        /// Liefert den Microsoft Windows Benutzernamen, der für den
        /// Sachbearbeiter in der Datenbank hinterlegt ist.
        /// </summary>
        internal string UserName
        {
            get
            {
                if (Kennung == Guid.Empty)
                {
                    return null;
                }
                // A fixed prefix plus the identifier in "D" format gives 5 + 36 = 41 characters.
                // Without an identifier there is no user name.
                return "hmdma" + Kennung.ToString("D").ToLower();
            }
        }

        #region Methoden für UI Validierung

        /// <summary>
        /// Ruft einen Fehlerstring zurück, der die Daten beschreibt, die dazu führen, dass die
        /// IsGueltig-Eigenschaft das Objekt als ungültig betrachtet.
        /// </summary>
        public override string Error
        {
            get
            {
                StringBuilder error = new StringBuilder();
                // "Ende" is not listed because GetColumnError checks it together with "Beginn".
                // Each message goes on its own line, and a valid object gives an empty string.
                string[] columns = new string[] 
                    { "Person", "SBNummer", "Initialen", "Beginn"};
                foreach (string column in columns)
                {
                    string msg = GetColumnError(column);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        error.AppendLine(msg);
                    }
                }
                return error.ToString();
            }
        }

        /// <summary>
        /// Ruft eine Fehlermeldung ab, die den Fehler in einer bestimmten Eigenschaft beschreibt.
        /// </summary>
        /// <param name="columnName">Eigenschaft, die überprüft werden soll.</param>
        /// <returns>Fehlermeldung im Falle eines Fehlers, anderenfalls null.</returns>
        protected override string GetColumnError(string columnName)
        {
            switch (columnName)
            {
                case "Person":
                    if (Person == null)
                    {
                        return "Wählen Sie bitte eine natürliche Person aus.";
                    }
                    break;
                case "SBNummer":
                    if (SBNummer <= 0)
                    {
                        return "Geben Sie bitte eine eindeutige Nummer an.";
                    }
                    break;
                case "Initialen":
                    if (string.IsNullOrEmpty(Initialen))
                    {
                        return "Geben Sie bitte die Initialen an.";
                    }
                    break;
                case "Beginn":
                case "Ende":
                    // A MinValue end date means unset and is not checked. An end date equal to the
                    // start date is allowed.
                    if ((Ende > DateTime.MinValue) && (Ende < Beginn))
                    {
                        return "Das Austrittsdatum kann nicht vor dem Eintrittsdatum liegen.";
                    }
                    break;
            }
            // The base checks run for every column, including those that passed here.
            return base.GetColumnError(columnName);
        }
        #endregion

        #region Methoden für Sachbearbeiter und Controller

        /// <summary>
        /// Fügt dem Sachbearbeiter eine Firma hinzu.
        /// </summary>
        /// <param name="firmenDaten">Firmenzuordnung, die hinzugefügt werden soll.</param>
        protected internal void AddFirma(SBFirmen firmenDaten)
        {
            AddFirma(firmenDaten, false);
        }

        /// <summary>
        /// Fügt dem Sachbearbeiter eine Firma hinzu.
        /// </summary>
        /// <param name="firmenDaten">Firmenzuordnung, die hinzugefügt werden soll.</param>
        /// <param name="isCurrentFirma">Gibt an, ob der Sachbearbeiter in dieser Firma arbeitet.</param>
        protected internal void AddFirma(SBFirmen firmenDaten, bool isCurrentFirma)
        {
            if (firmenDaten == null)
            {
                throw new ArgumentNullException("firmenDaten");
            }
            // Firmenzuordnung hinzufügen.
            firmen.Add(firmenDaten);

            // Standardwerte festlegen falls die Firma die Standardfirma ist.
            if (isCurrentFirma)
            {
                // The standard values are taken even from an inactive assignment.
                nummerForStandardFirma = firmenDaten.SbNrFirma;
                isAdminOfStandardFirma = firmenDaten.IsAdmin;
            }

            // Zugriffsrrechte festlegen.
            if (firmenDaten.Aktiv && !IsAdmin)
            {
                if (firmenDaten.IsAdmin)
                {
                    // Admin in dieser Datenbank.
                    Privileges[new PrivilegeKey(PrivilegeId.Administrator, firmenDaten.FirmaId)]
                        = AccessState.Granted;
                }
                else
                {
                    // User in dieser Datenbank.
                    Privileges[new PrivilegeKey(PrivilegeId.Anmelden, firmenDaten.FirmaId)]
                        = AccessState.Granted;
                }
            }
        }

        /// <summary>
        /// Prüft, ob die angegebene Firmen-Id vorhanden ist.
        /// </summary>
        /// <param name="firmaId">Firmen-Id.</param>
        /// <returns>True wenn die Firma vorhanden ist, anderenfalls false.</returns>
        protected internal bool ContainsFirma(Int64 firmaId)
        {
            // A linear search by FirmaId.
            return firmen.Exists(delegate(SBFirmen x) { return x.FirmaId == firmaId; });
        }

        protected internal void SortFirmen()
        {
            firmen.SortByFirmenNr();
        }
        #endregion

        #region Tansaktionsverwaltung
        /// <summary>
        /// Beginnt die Transaktion
        /// </summary>
        protected override void BeginTransaction()
        {
            // The base object begins first and the assignments after it. Commit and rollback run
            // in reverse, with the assignments first.
            base.BeginTransaction();
            foreach (SBFirmen sbfirmen in firmen)
            {
                ((ITransactableObject)sbfirmen).Begin();
            }
        }

        /// <summary>
        /// Übernimmt die Änderungen.
        /// </summary>
        protected override void CommitTranscation()
        {
            foreach (SBFirmen sbfirmen in firmen)
            {
                ((ITransactableObject)sbfirmen).Commit();
            }
            base.CommitTranscation();
        }

        /// <summary>
        /// Verwirft die Änderungen.
        /// </summary>
        protected override void RollbackTransaction()
        {
            foreach (SBFirmen sbfirmen in firmen)
            {
                ((ITransactableObject)sbfirmen).Rollback();
            }
            base.RollbackTransaction();
        }
        #endregion

        #region IDbUser Members
        string IDbUser.DisplayName
        {
            get { return NameVorname; }
        }

        string IDbUser.CreatedByToken
        {
            // Id 42 gives "sb42".
            get { return "sb" + Id; }
        }
        #endregion

        AccountType IEntity.EntityType
        {
            get
            {
                // Only a clerk with a server account who is not deleted counts as a user.
                if (HasRole && Geloescht == false)
                {
                    return AccountType.Sachbearbeiter;
                }
                return AccountType.DisabledSachbearbeiter;
            }
        }

        string IEntity.TypeName
        {
            get
            {
                return "Sachbearbeiter";
            }
        }

        string IEntity.Name
        {
            get
            {
                return NameVorname;
            }
        }

        string IPrivilegeHolder.Name
        {
            get
            {
                return NameVorname;
            }
        }

        bool IEntity.IsGroup
        {
            get
            {
                return false;
            }
        }

        #region IPrivilegeHolder Members
        /// <summary>
        /// Gibt das Zugriffsrecht zurück.
        /// </summary>
        /// <param name="privilege">Privileg</param>
        /// <param name="firmaId">FirmaId</param>
        /// <param name="bereichNr">Bereich</param>
        /// <returns>AccessState</returns>
        public AccessState GetPrivilege(PrivilegeId privilege, long firmaId, int bereichNr)
        {
            return GetPrivilege(new PrivilegeKey(privilege, firmaId, bereichNr));
        }

        /// <summary>
        /// Gibt das Zugriffsrecht zurück.
        /// </summary>
        /// <param name="key">Schlüssel</param>
        /// <returns>AccessState</returns>
        public AccessState GetPrivilege(PrivilegeKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            return Privileges[key];
        }

        void IEntity.SetPrivilege(PrivilegeId privilege, long firmaId, AccessState mask)
        {
            ((IEntity)this).SetPrivilegeValue(privilege, firmaId, 0, 0, mask);
        }

        void IEntity.SetPrivilegeValue(PrivilegeId privilege, long firmaId, int bereich, long objectId, AccessState mask)
        {
            // Note the order: BuildKey takes objectId before bereich.
            var key = Privilege.BuildKey(privilege, firmaId, objectId, bereich);
            // An unchanged value does nothing. While initializing, the new value is stored without
            // marking the object as changed.
            if (Privileges[key] != mask)
            {
                Privileges[key] = mask;
                if (!Initializing)
                {
                    Changed = true;
                }
            }
        }
        #endregion

        long IEntity.Nummer
        {
            get
            {
                return SBNummer;
            }
        }

        bool ISupportActive.IsActive
        {
            get
            {
                // Active means not yet gone as defined by IsAusgeschieden, so the exit day still
                // counts as active.
                return IsAusgeschieden == false;
            }
        }

        #region IEditableObject
        void IEditableObject.BeginEdit()
        {
            // A shallow copy with its own copy of the rights, taken only once. Nested BeginEdit
            // calls keep the first snapshot.
            if (editCopy == null)
            {
                editCopy = (Sachbearbeiter)MemberwiseClone();
                if (privileges != null)
                {
                    bool changed;
                    editCopy.privileges = PrivilegeSerializer.Deserialize(PrivilegeSerializer.Serialize(privileges), out changed);
                }
            }
        }

        void IEditableObject.CancelEdit()
        {
            if (editCopy != null)
            {
                // Only the rights blob is taken back, and only when Changed is set. Clearing
                // privileges makes the next access load the rights again from that blob.
                if (Changed)
                {
                    RightsBlob = editCopy.RightsBlob;
                    privileges = null;
                }
                editCopy = null;
            }
        }

        void IEditableObject.EndEdit()
        {
            editCopy = null;
        }
        #endregion
    }
}
