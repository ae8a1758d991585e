/*
 * Holds a change-tracked BaseObject with scalar values such as ProzessGuid, ProzessTyp,
 * Bezeichnung and SbZuord, plus three references: ProzessVorlage, Person and Mandant. Each
 * reference is kept twice, as the loaded object and as a long id, together with a Loaded flag. The
 * object setter pushes its Id through the id setter, and the id setter drops a loaded object whose
 * Id no longer matches. SetProzessVorlage, SetPerson and SetMandant assign object and id together
 * without setting Changed. BaseObjectEquals compares the scalars and the three ids, not the
 * referenced objects.
 */
using System;
using System.ComponentModel;
using System.Design;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using DrariRia;
using System.Security.Principal;
using Vallalia.Authentication;
using Vallalia.Enums;
using Vallalia.ApplicationServices;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
    [PurgeHook("Vallalia.Kanzlei.ProzessPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    [Serializable]
    [FirmenbezogenAttribute]
    public class Prozess : BaseObject
    {

        private System.Guid _prozessGuid;
        private short _prozessTyp;
        private short _prozessart;
        private string _bezeichnung;
        private short _bearbeitungsStatus;
        private string _adressCode;
        private int _mandantNr;
        private string _adressKommentar;
        private int _bereichNr;
        private System.DateTime _lastChanges;
        /// <summary>
        /// The array is a reference type, so the getter hands out the stored array itself. Changing
        /// its elements in place sets no Changed flag and raises no PropertyChanged.
        /// </summary>
        private byte[] _sbZuord;
        /// <summary>
        /// Zeitpunkt der letzten Synchronisation
        /// </summary>
        private System.DateTime _lastSyncDate;
        private bool _zeitMessen;
        private bool _zeitenOhneAuftrag;
        private short _eSTJahr;

        /// <summary>
        /// When one of these is null, the matching id field below supplies the id through the id
        /// getter.
        /// </summary>
        private Prozess _prozessVorlage;
        private Person _person;
        private Mandant _mandant;

        /// <summary>
        /// Nothing in this class sets these flags to true. The id setters reset them to false when
        /// they drop an object whose Id differs from the new id.
        /// </summary>
        private bool _prozessVorlageLoaded;
        private long _prozessVorlageId;

        private bool _personLoaded;
        private long _personId;

        private bool _mandantLoaded;
        private long _mandantId;

        public Prozess() { }

        [RequiredAttribute(true)]
        public virtual System.Guid ProzessGuid
        {
            get
            {
                return _prozessGuid;
            }
            set
            {
                if ((this._prozessGuid != value))
                {
                    _prozessGuid = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProzessGuid"));
                }
            }
        }

        [DisplayName("Prozesstyp")]
        [RequiredAttribute(true)]
        [DisplayFormat("0.")]
        public virtual short ProzessTyp
        {
            get
            {
                return _prozessTyp;
            }
            set
            {
                // No range check is made; any short value is stored and marks the object changed.
                if ((this._prozessTyp != value))
                {
                    _prozessTyp = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProzessTyp"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Prozessart
        {
            get
            {
                return _prozessart;
            }
            set
            {
                if ((this._prozessart != value))
                {
                    _prozessart = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Prozessart"));
                }
            }
        }

        [RequiredAttribute(true)]
        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }
            set
            {
                if ((this._bezeichnung != value))
                {
                    _bezeichnung = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        [DisplayName("Bearbeitungsstatus")]
        [DisplayFormat("0.")]
        public virtual short BearbeitungsStatus
        {
            get
            {
                return _bearbeitungsStatus;
            }
            set
            {
                if ((this._bearbeitungsStatus != value))
                {
                    _bearbeitungsStatus = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BearbeitungsStatus"));
                }
            }
        }

        [DisplayName("Adresscode")]
        public virtual string AdressCode
        {
            get
            {
                return _adressCode;
            }
            set
            {
                if ((this._adressCode != value))
                {
                    _adressCode = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AdressCode"));
                }
            }
        }

        [DisplayName("Mandantennummer")]
        [DisplayFormat("0.")]
        public virtual int MandantNr
        {
            get
            {
                return _mandantNr;
            }
            set
            {
                if ((this._mandantNr != value))
                {
                    _mandantNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MandantNr"));
                }
            }
        }

        public virtual string AdressKommentar
        {
            get
            {
                return _adressKommentar;
            }
            set
            {
                if ((this._adressKommentar != value))
                {
                    _adressKommentar = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AdressKommentar"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int BereichNr
        {
            get
            {
                return _bereichNr;
            }
            set
            {
                if ((this._bereichNr != value))
                {
                    _bereichNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BereichNr"));
                }
            }
        }

        public virtual System.DateTime LastChanges
        {
            get
            {
                return _lastChanges;
            }
            set
            {
                // DateTime equality compares Ticks only, so the same clock value with a different
                // Kind is not treated as a change.
                if ((this._lastChanges != value))
                {
                    _lastChanges = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LastChanges"));
                }
            }
        }

        public virtual byte[] SbZuord
        {
            get
            {
                return _sbZuord;
            }
            set
            {
                // Compares array references, not contents. Assigning a new array with identical
                // bytes still sets Changed and raises the event, while BaseObjectEquals delegates
                // the SbZuord check to Common.ArrayHelper.Equals.
                if ((_sbZuord != value))
                {
                    _sbZuord = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SbZuord"));
                }
            }
        }

        public virtual System.DateTime LastSyncDate
        {
            get
            {
                return _lastSyncDate;
            }
            set
            {
                if ((this._lastSyncDate != value))
                {
                    _lastSyncDate = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LastSyncDate"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ZeitMessen
        {
            get
            {
                return _zeitMessen;
            }
            set
            {
                if ((this._zeitMessen != value))
                {
                    _zeitMessen = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZeitMessen"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ZeitenOhneAuftrag
        {
            get
            {
                return _zeitenOhneAuftrag;
            }
            set
            {
                if ((this._zeitenOhneAuftrag != value))
                {
                    _zeitenOhneAuftrag = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZeitenOhneAuftrag"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short ESTJahr
        {
            get
            {
                return _eSTJahr;
            }
            set
            {
                if ((this._eSTJahr != value))
                {
                    _eSTJahr = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ESTJahr"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Prozess ProzessVorlage
        {
            get
            {
                return _prozessVorlage;
            }
            set
            {
                // The object casts force reference comparison. A different instance with the same
                // Id still counts as a change, and any == overload on Prozess is bypassed.
                if ((object)_prozessVorlage != (object)value)
                {
                    // The field is assigned before the id setter runs. That setter then sees the
                    // new object, finds its Id equal to the value and keeps the reference.
                    _prozessVorlage = value;
                    this.Changed = true;
                    // A null reference stores id 0. For example, assigning a Prozess with Id 7
                    // while the field holds 3 sets the field to 7 and raises ProzessVorlageId
                    // before ProzessVorlage. If the field already holds 7, only ProzessVorlage is
                    // raised.
                    this.ProzessVorlageId = value?.Id ?? 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProzessVorlage"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Person Person
        {
            get
            {
                return _person;
            }
            set
            {
                if ((object)_person != (object)value)
                {
                    _person = value;
                    this.Changed = true;
                    this.PersonId = value?.Id ?? 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Person"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {
                if ((object)_mandant != (object)value)
                {
                    _mandant = value;
                    this.Changed = true;
                    this.MandantId = value?.Id ?? 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        [Browsable(false)]
        public bool ProzessVorlageLoaded
        {
            get => _prozessVorlageLoaded;
            set => _prozessVorlageLoaded = value;
        }

        public virtual long ProzessVorlageId
        {
            // A loaded object's Id takes precedence over the stored field; the field is used only
            // while ProzessVorlage is null.
            get => ProzessVorlage?.Id ?? _prozessVorlageId;
            set
            {
                if (_prozessVorlageId == value) return;
                _prozessVorlageId = value;
                OnPropertyChanged("ProzessVorlageId");
                // Unlike the scalar setters, Changed is set after the event here, so a
                // ProzessVorlageId handler still sees the previous Changed value.
                Changed = true;
                // A loaded template whose Id differs from the new id is dropped. Worked case with
                // loaded Id 3 and value 5: setting ProzessVorlage to null re-enters this setter
                // with 0, which writes 0 and raises ProzessVorlageId. The next lines reset the
                // Loaded flag, write 5 back and raise ProzessVorlageId again. Afterwards the
                // object is null and the getter returns 5.
                if (_prozessVorlage != null && _prozessVorlage.Id != value)
                {
                    ProzessVorlage = null;
                    _prozessVorlageLoaded = false;
                    _prozessVorlageId = value;
                    OnPropertyChanged("ProzessVorlageId");
                }
            }
        }
        /// <summary>
        /// Assigns object and id directly, without Changed, without the mismatch check and without
        /// touching ProzessVorlageLoaded. With raisePropertyChanged false no event fires; with true
        /// only ProzessVorlage is raised, never ProzessVorlageId.
        /// </summary>
        protected internal void SetProzessVorlage(Prozess value, bool raisePropertyChanged)
        {
            _prozessVorlage = value;
            if (value == null) _prozessVorlageId = 0;
            else _prozessVorlageId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("ProzessVorlage");
        }

        [Browsable(false)]
        public bool PersonLoaded
        {
            get => _personLoaded;
            set => _personLoaded = value;
        }

        public virtual long PersonId
        {
            // Same precedence as ProzessVorlageId: Person.Id while a Person is loaded, otherwise
            // the stored _personId.
            get => Person?.Id ?? _personId;
            set
            {
                if (_personId == value) return;
                _personId = value;
                OnPropertyChanged("PersonId");
                Changed = true;
                // Same drop-and-restore sequence as for ProzessVorlageId: clearing Person
                // re-enters this setter with 0, then _personId is set back to value and PersonId
                // is raised again.
                if (_person != null && _person.Id != value)
                {
                    Person = null;
                    _personLoaded = false;
                    _personId = value;
                    OnPropertyChanged("PersonId");
                }
            }
        }
        /// <summary>
        /// Same direct assignment as SetProzessVorlage; Changed and PersonLoaded stay untouched.
        /// </summary>
        protected internal void SetPerson(Person value, bool raisePropertyChanged)
        {
            _person = value;
            if (value == null) _personId = 0;
            else _personId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Person");
        }

        [Browsable(false)]
        public bool MandantLoaded
        {
            get => _mandantLoaded;
            set => _mandantLoaded = value;
        }

        public virtual long MandantId
        {
            // Mandant.Id wins while a Mandant is loaded; otherwise the stored _mandantId is
            // returned.
            get => Mandant?.Id ?? _mandantId;
            set
            {
                if (_mandantId == value) return;
                _mandantId = value;
                OnPropertyChanged("MandantId");
                Changed = true;
                // Same drop-and-restore sequence: clearing Mandant re-enters this setter with 0,
                // then _mandantId is restored to value and MandantId is raised a second time.
                if (_mandant != null && _mandant.Id != value)
                {
                    Mandant = null;
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }
        /// <summary>
        /// Same direct assignment as SetProzessVorlage; Changed and MandantLoaded stay untouched.
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null) _mandantId = 0;
            else _mandantId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Mandant");
        }

        public override string ToString()
        {
            // Interpolation turns a null Bezeichnung into an empty string, so ToString never
            // returns null.
            return $"{Bezeichnung}";
        }
        public static bool BaseObjectEquals(Prozess x, Prozess y)
        {
            // Passes true for treatNullAndEmptyArrayAsEqual, which only the SbZuord comparison
            // receives, and no ignore predicate.
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// The three references take part only through ProzessVorlageId, PersonId and MandantId,
        /// whose getters fall back to the stored ids. An instance with a loaded Person of Id 4
        /// therefore equals one holding only _personId 4. A property the predicate accepts counts
        /// as equal. Because ?? binds before ?: and &amp;&amp; stops at the first difference, later
        /// properties are neither compared nor passed to the predicate.
        /// </summary>
        public static bool BaseObjectEquals(Prozess x, Prozess y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            // Identical references, including two nulls, are equal at once.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return
                (ignoreProperty?.Invoke("ProzessGuid") ?? false ? true : x.ProzessGuid == y.ProzessGuid) &&
                (ignoreProperty?.Invoke("ProzessTyp") ?? false ? true : x.ProzessTyp == y.ProzessTyp) &&
                (ignoreProperty?.Invoke("Prozessart") ?? false ? true : x.Prozessart == y.Prozessart) &&
                (ignoreProperty?.Invoke("Bezeichnung") ?? false ? true : x.Bezeichnung == y.Bezeichnung) &&
                (ignoreProperty?.Invoke("BearbeitungsStatus") ?? false ? true : x.BearbeitungsStatus == y.BearbeitungsStatus) &&
                (ignoreProperty?.Invoke("AdressCode") ?? false ? true : x.AdressCode == y.AdressCode) &&
                (ignoreProperty?.Invoke("MandantNr") ?? false ? true : x.MandantNr == y.MandantNr) &&
                (ignoreProperty?.Invoke("AdressKommentar") ?? false ? true : x.AdressKommentar == y.AdressKommentar) &&
                (ignoreProperty?.Invoke("BereichNr") ?? false ? true : x.BereichNr == y.BereichNr) &&
                (ignoreProperty?.Invoke("LastChanges") ?? false ? true : x.LastChanges == y.LastChanges) &&
                (ignoreProperty?.Invoke("SbZuord") ?? false ? true : Common.ArrayHelper.Equals(x.SbZuord, y.SbZuord, treatNullAndEmptyArrayAsEqual)) &&
                (ignoreProperty?.Invoke("LastSyncDate") ?? false ? true : x.LastSyncDate == y.LastSyncDate) &&
                (ignoreProperty?.Invoke("ZeitMessen") ?? false ? true : x.ZeitMessen == y.ZeitMessen) &&
                (ignoreProperty?.Invoke("ZeitenOhneAuftrag") ?? false ? true : x.ZeitenOhneAuftrag == y.ZeitenOhneAuftrag) &&
                (ignoreProperty?.Invoke("ESTJahr") ?? false ? true : x.ESTJahr == y.ESTJahr) &&
                (ignoreProperty?.Invoke("ProzessVorlageId") ?? false ? true : x.ProzessVorlageId == y.ProzessVorlageId) &&
                (ignoreProperty?.Invoke("PersonId") ?? false ? true : x.PersonId == y.PersonId) &&
                (ignoreProperty?.Invoke("MandantId") ?? false ? true : x.MandantId == y.MandantId);
        }
    }
}
