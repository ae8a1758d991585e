using System;
using System.ComponentModel;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Sachbearbeiter.
    /// </summary>
    [Serializable]
    [DisplayName("Sachbearbeiter")]
    [PropertyDisplayOrder("SBNummer|Initialen|Person|Kennung")]
    public class SbBase : BaseObject
    {
        #region Fields

        private int _sBNummer;
        private string _initialen;
        private NatuerlichePerson _person;
        private Guid _kennung;
        private DateTime _beginn;
        private DateTime _ende;
        private Boolean _isAdmin;
        private Int32 _myVallaliaBerater;
        private string _myVallaliaBenutzer;
        private string _myVallaliaPw;
        private Byte[] _boundToSID;
        private Byte[] _rightsBlob;
        private string _mailIntern;
        private string _nebenstelle;
        private string _eurodataBenutzerkennung;
        private Boolean _personLoaded;
        private Int64 _personId;
        #endregion

        #region Constructors

        /// <summary>
        /// Initialisiert eine Instanz der Klasse Sachbearbeiter.
        /// </summary>
        public SbBase() : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Ruft den Wert SBNummer ab oder legt ihn fest.
        /// Die Sachbearbeiternummer.
        /// </summary>
        /// <value>Der Wert SBNummer .</value>
        [DisplayName("Nummer")]
        [Description("Die Nummer des Sachbearbeiters.")]
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual Int32 SBNummer
        {
            get
            {
                return _sBNummer;
            }
            set
            {
                // Setters set Changed and raise PropertyChanged only when the value really
                // differs, so assigning the current value again leaves the object unchanged.
                if (_sBNummer != value)
                {
                    _sBNummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SBNummer"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert Initialen ab oder legt ihn fest.
        /// Die Initialen der Person.
        /// </summary>
        /// <value>Der Wert Initialen .</value>
        [DisplayName("Initialen")]
        [Description("Die Initialen des Sachbearbeiters.")]
        [Required(true)]
        public virtual string Initialen
        {
            get
            {
                return _initialen;
            }
            set
            {
                if (_initialen != value)
                {
                    _initialen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Initialen"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert Person ab oder legt ihn fest.
        /// Die Personendaten dieser Person.
        /// </summary>
        /// <value>Der Wert Person .</value>
        [DisplayName("Person")]
        [Description("Die Personendaten des Sachbearbeiters.")]
        [Required(true)]
        [DefaultValue((string)null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        public virtual NatuerlichePerson Person
        {
            get
            {
                return _person;
            }
            set
            {
                // Compares by reference, so assigning a different instance of the same person
                // still counts as a change and sets Changed.
                if (!ReferenceEquals(_person, value))
                {
                    _person = value;
                    Changed = true;
                    // _person is assigned first. When the PersonId setter runs, it then sees the
                    // new person, whose Id matches, and keeps it. A null person gives id 0.
                    PersonId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert Kennung ab oder legt ihn fest.
        /// Die Kennung des Sachbearbeiters.
        /// </summary>
        /// <value>Der Wert Kennung .</value>
        [Description("Eindeutige Kennung des Sachbearbeiters.")]
        [ListBrowsable(false)]
        public virtual Guid Kennung
        {
            get
            {
                return _kennung;
            }
            set
            {
                if (_kennung != value)
                {
                    _kennung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert Beginn ab oder legt ihn fest.
        /// Datum der Einstellung des Sachbearbeiters.
        /// </summary>
        /// <value>Der Wert Beginn .</value>
        [DisplayName("Erster Arbeitstag")]
        [TypeConverter(typeof (DateConverter))]
        [ListBrowsable(false)]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Beginn
        {
            get
            {
                return _beginn;
            }
            set
            {
                if (_beginn != value)
                {
                    _beginn = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert Ende ab oder legt ihn fest.
        /// Datum der Kündigung des Sachbearbeiters.
        /// </summary>
        /// <value>Der Wert Ende .</value>
        [DisplayName("Letzter Arbeitstag")]
        [TypeConverter(typeof (DateConverter))]
        [ListBrowsable(false)]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Ende
        {
            get
            {
                return _ende;
            }
            set
            {
                if (_ende != value)
                {
                    _ende = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ende"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert IsAdmin ab oder legt ihn fest.
        /// Sachbearbeiter ist Administrator.
        /// </summary>
        /// <value>Der Wert IsAdmin .</value>
        [TypeConverter(typeof (Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean IsAdmin
        {
            get
            {
                return _isAdmin;
            }
            set
            {
                if (_isAdmin != value)
                {
                    _isAdmin = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsAdmin"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert MyVallaliaBerater ab oder legt ihn fest.
        /// Die MyVallalia-Nummer des Berater.
        /// </summary>
        /// <value>Der Wert MyVallaliaBerater .</value>
        [DisplayFormat("0.")]
        public virtual Int32 MyVallaliaBerater
        {
            get
            {
                return _myVallaliaBerater;
            }
            set
            {
                if (_myVallaliaBerater != value)
                {
                    _myVallaliaBerater = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MyVallaliaBerater"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert MyVallaliaBenutzer ab oder legt ihn fest.
        /// Der MyVallalia-Benutzer.
        /// </summary>
        /// <value>Der Wert MyVallaliaBenutzer .</value>
        public virtual string MyVallaliaBenutzer
        {
            get
            {
                return _myVallaliaBenutzer;
            }
            set
            {
                if (_myVallaliaBenutzer != value)
                {
                    _myVallaliaBenutzer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MyVallaliaBenutzer"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert MyVallaliaPw ab oder legt ihn fest.
        /// Passwort des Sachbearbeiters für MyVallalia.
        /// </summary>
        /// <value>Der Wert MyVallaliaPw .</value>
        public virtual string MyVallaliaPw
        {
            get
            {
                return _myVallaliaPw;
            }
            set
            {
                if (_myVallaliaPw != value)
                {
                    _myVallaliaPw = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MyVallaliaPw"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert BoundToSID ab oder legt ihn fest.
        /// </summary>
        /// <value>Der Wert BoundToSID .</value>
        public virtual Byte[] BoundToSID
        {
            get
            {
                return _boundToSID;
            }
            set
            {
                // Compares by reference. Changing the current array in place raises nothing, while
                // a new array with the same bytes still sets Changed.
                if (_boundToSID != value)
                {
                    _boundToSID = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BoundToSID"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert RightsBlob ab oder legt ihn fest.
        /// Rechte des Sachbearbeiters.
        /// </summary>
        /// <value>Der Wert RightsBlob .</value>
        public virtual Byte[] RightsBlob
        {
            get
            {
                return _rightsBlob;
            }
            set
            {
                // Same reference comparison as BoundToSID: changes made in place to the array go
                // unnoticed.
                if (_rightsBlob != value)
                {
                    _rightsBlob = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RightsBlob"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert MailIntern ab oder legt ihn fest.
        /// Die Firmenmailadresse.
        /// </summary>
        /// <value>Der Wert MailIntern .</value>
        [DisplayName("Interne Mailadresse")]
        [Description("Die firmeninterne Mailadresse des Sachbearbeiters")]
        public virtual string MailIntern
        {
            get
            {
                return _mailIntern;
            }
            set
            {
                if (_mailIntern != value)
                {
                    _mailIntern = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MailIntern"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert Nebenstelle ab oder legt ihn fest.
        /// Die Telefondurchwahl.
        /// </summary>
        /// <value>Der Wert Nebenstelle .</value>
        [Description("Die Nebenstellennummer des Sachbearbeiters")]
        public virtual string Nebenstelle
        {
            get
            {
                return _nebenstelle;
            }
            set
            {
                if (_nebenstelle != value)
                {
                    _nebenstelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nebenstelle"));
                }
            }
        }

        /// <summary>
        /// Ruft den Wert EurodataBenutzerkennung ab oder legt ihn fest.
        /// Benutzerkennung für das Eurodata System.
        /// </summary>
        /// <value>Der Wert EurodataBenutzerkennung .</value>
        [DisplayName("Benutzerkennung eurodata")]
        [Description("Die Benutzerkennung des Sachbearbeiters für das eurodata System")]
        public virtual string EurodataBenutzerkennung
        {
            get
            {
                return _eurodataBenutzerkennung;
            }
            set
            {
                if (_eurodataBenutzerkennung != value)
                {
                    _eurodataBenutzerkennung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EurodataBenutzerkennung"));
                }
            }
        }

        /// <summary>
        /// A plain flag with no change notification and no effect on Changed. The PersonId setter
        /// resets it when it drops the attached person.
        /// </summary>
        [Browsable(false)]
        public Boolean PersonLoaded
        {
            get
            {
                return _personLoaded;
            }
            set
            {
                _personLoaded = value;
            }
        }

        /// <summary>
        /// Ruft den Wert PersonId ab oder legt ihn fest.
        /// </summary>
        /// <value>Die Id der Person, sofern angegeben; sonst der gespeicherte Wert.</value>
        public virtual Int64 PersonId
        {
            get
            {
                // A set Person always wins over the stored id. While Person is set, _personId only
                // matters once Person is cleared.
                return Person?.Id ?? _personId;
            }
            set
            {
                if (_personId != value)
                {
                    _personId = value;
                    OnPropertyChanged("PersonId");
                    Changed = true;
                    // A new id that differs from the attached person's Id drops that person and
                    // marks it as not loaded, so Person and PersonId cannot point at different
                    // records.
                    if (_person != null && _person.Id != value)
                    {
                        // Clearing Person runs its setter, which sets PersonId to 0 and wipes
                        // _personId. The next lines restore the requested id and raise the
                        // notification again for it.
                        this.Person = null;
                        this._personLoaded = false;
                        this._personId = value;
                        OnPropertyChanged("PersonId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets Person and the id without setting Changed, for example when a person is attached
        /// after loading. PersonId never raises a notification here, and Person only does when
        /// raisePropertyChanged is true. A null value gives id 0.
        /// </summary>
        protected internal void SetPerson(NatuerlichePerson value, Boolean raisePropertyChanged)
        {
            _person = value;
            if (value == null)
            {
                _personId = 0;
            }
            else
            {
                _personId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Person");
            }
        }

        #endregion

        #region Methods

        public override String ToString()
        {
            // A null Person or Initialen adds nothing to the text, because string concatenation
            // treats null as empty.
            return SBNummer + " - " + Initialen + " " + Person;
        }


        public static bool BaseObjectEquals(SbBase x, SbBase y)
        {
            return SbBase.BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Compares field by field and stops at the first difference. ignoreProperty gets each
        /// property name and skips that field when it returns true. The
        /// treatNullAndEmptyArrayAsEqual flag only affects the two byte-array fields.
        /// </summary>
        public static bool BaseObjectEquals(SbBase x, SbBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y)) { return true; }
            if (x == null || y == null) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("SBNummer")) && x.SBNummer != y.SBNummer) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("Initialen")) && x.Initialen != y.Initialen) { return false; }
            // Compares PersonId rather than Person. Two records pointing at different instances of
            // a person with the same Id are therefore equal, and so is a record that holds only
            // the Id.
            if (!(ignoreProperty != null && ignoreProperty("PersonId")) && x.PersonId != y.PersonId) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("Kennung")) && x.Kennung != y.Kennung) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("Beginn")) && x.Beginn != y.Beginn) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("Ende")) && x.Ende != y.Ende) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("IsAdmin")) && x.IsAdmin != y.IsAdmin) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("MyVallaliaBerater")) && x.MyVallaliaBerater != y.MyVallaliaBerater) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("MyVallaliaBenutzer")) && x.MyVallaliaBenutzer != y.MyVallaliaBenutzer) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("MyVallaliaPw")) && x.MyVallaliaPw != y.MyVallaliaPw) { return false; }
            // Byte arrays are compared through ArrayHelper with the caller's flag, not by
            // reference as the setters do.
            if (!(ignoreProperty != null && ignoreProperty("BoundToSID")) && !ArrayHelper.Equals(x.BoundToSID, y.BoundToSID, treatNullAndEmptyArrayAsEqual)) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("RightsBlob")) && !ArrayHelper.Equals(x.RightsBlob, y.RightsBlob, treatNullAndEmptyArrayAsEqual)) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("MailIntern")) && x.MailIntern != y.MailIntern) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("Nebenstelle")) && x.Nebenstelle != y.Nebenstelle) { return false; }
            if (!(ignoreProperty != null && ignoreProperty("EurodataBenutzerkennung")) && x.EurodataBenutzerkennung != y.EurodataBenutzerkennung) { return false; }

            return true;
        }

        #endregion
    }
}
