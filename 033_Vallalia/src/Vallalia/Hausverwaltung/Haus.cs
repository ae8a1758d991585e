/*
 * Holds one house record as a change-tracked object. Each data property setter compares the old
 * and new value, and only on a real change sets Changed and raises PropertyChanged with the
 * property name. The two references, Objekt and Sachbearbeiter, are each paired with a long Id
 * field and a Loaded flag. Assigning a reference writes its Id through the matching Id property,
 * and assigning a different Id drops the loaded reference, so the Id read back always matches a
 * loaded reference. SetObjekt and SetSachbearbeiter fill a reference without marking the record
 * changed, and BaseObjectEquals compares two records field by field, using Ids in place of the
 * referenced objects.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Hausverwaltung
{
    [Serializable]
    public class Haus : BaseObject
    {
        /// <summary>
        /// Loaded referenced object. It may be null while _objektId still holds the Id of an object
        /// that is not loaded, which is why ObjektId falls back to that field.
        /// </summary>
        private Objekt _objekt;
        private short _position;
        private Guid _positionGuid;
        private short _nummer;
        private string _bezeichnung;
        private DateTime _beginn;
        private DateTime _ende;
        private decimal _gesamtanteile;
        private bool _umbuchungVerbrauchskosten;
        private int _kontoWasser;
        private int _mandantWasser;
        private int _kontoKanal;
        private int _mandantKanal;
        private int _kostenstelle;
        private int _mandantKostenstelle;
        /// <summary>
        /// Paired with _sachbearbeiterId and _sachbearbeiterLoaded further down, in the same way
        /// _objekt is paired with _objektId and _objektLoaded.
        /// </summary>
        private SbBase _sachbearbeiter;
        private int _bLZ;
        private string _kontonummer;
        private string _iBAN;

        public Haus() : base() { }

        #region Public Properties
        /// <summary>
        /// Cascade is the action declared for when the referenced Objekt is deleted; Sachbearbeiter
        /// below declares SetNull instead.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt
        {
            get
            {
                return _objekt;
            }
            set
            {
                // Compared by reference rather than Equals, so a different instance carrying the
                // same Id still counts as a change and re-runs the Id sync below.
                if (!ReferenceEquals(_objekt, value))
                {
                    _objekt = value;
                    Changed = true;
                    // Keeps ObjektId in step before the Objekt event fires. For a new Objekt with
                    // Id 5, the Id setter stores 5 and leaves the reference alone, because its Id
                    // already matches. For null it stores 0, so handlers of the Objekt event
                    // already read the new Id.
                    ObjektId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Position
        {
            get
            {
                return _position;
            }
            set
            {
                // An assignment of an equal value raises no event and leaves Changed untouched;
                // the setters below repeat this pattern.
                if (_position != value)
                {
                    _position = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Position"));
                }
            }
        }

        public virtual Guid PositionGuid
        {
            get
            {
                return _positionGuid;
            }
            set
            {
                if (_positionGuid != value)
                {
                    _positionGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PositionGuid"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Nummer
        {
            get
            {
                return _nummer;
            }
            set
            {
                if (_nummer != value)
                {
                    _nummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }
            set
            {
                // String != compares contents, so assigning an equal string held in another
                // instance is ignored, while null and the empty string count as different values.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }


        [DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(DateConverter))]
        public virtual DateTime Beginn
        {
            get
            {
                return _beginn;
            }
            set
            {
                // DateTime != compares ticks only, so an assignment that differs from the stored
                // value only in Kind is not treated as a change.
                if (_beginn != value)
                {
                    _beginn = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
                }
            }
        }

        [DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(DateConverter))]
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

        [DisplayFormat("0.")]
        public virtual decimal Gesamtanteile
        {
            get
            {
                return _gesamtanteile;
            }
            set
            {
                // Decimal != compares numeric value, so replacing 1.0 with 1.00 changes only the
                // scale and is not treated as a change.
                if (_gesamtanteile != value)
                {
                    _gesamtanteile = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gesamtanteile"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool UmbuchungVerbrauchskosten
        {
            get
            {
                return _umbuchungVerbrauchskosten;
            }
            set
            {
                if (_umbuchungVerbrauchskosten != value)
                {
                    _umbuchungVerbrauchskosten = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UmbuchungVerbrauchskosten"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int KontoWasser
        {
            get
            {
                return _kontoWasser;
            }
            set
            {
                if (_kontoWasser != value)
                {
                    _kontoWasser = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoWasser"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int MandantWasser
        {
            get
            {
                return _mandantWasser;
            }
            set
            {
                if (_mandantWasser != value)
                {
                    _mandantWasser = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandantWasser"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int KontoKanal
        {
            get
            {
                return _kontoKanal;
            }
            set
            {
                if (_kontoKanal != value)
                {
                    _kontoKanal = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoKanal"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int MandantKanal
        {
            get
            {
                return _mandantKanal;
            }
            set
            {
                if (_mandantKanal != value)
                {
                    _mandantKanal = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandantKanal"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Kostenstelle
        {
            get
            {
                return _kostenstelle;
            }
            set
            {
                if (_kostenstelle != value)
                {
                    _kostenstelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int MandantKostenstelle
        {
            get
            {
                return _mandantKostenstelle;
            }
            set
            {
                if (_mandantKostenstelle != value)
                {
                    _mandantKostenstelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MandantKostenstelle"));
                }
            }
        }

        /// <summary>
        /// SetNull, unlike the Cascade declared on Objekt, is the action declared for when the
        /// referenced Sachbearbeiter is deleted.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual SbBase Sachbearbeiter
        {
            get
            {
                return _sachbearbeiter;
            }
            set
            {
                if (!ReferenceEquals(_sachbearbeiter, value))
                {
                    _sachbearbeiter = value;
                    Changed = true;
                    // Same sync as Objekt: the Id is written through SachbearbeiterId, giving 0
                    // for null, before the Sachbearbeiter event is raised.
                    SachbearbeiterId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int BLZ
        {
            get
            {
                return _bLZ;
            }
            set
            {
                if (_bLZ != value)
                {
                    _bLZ = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BLZ"));
                }
            }
        }

        public virtual string Kontonummer
        {
            get
            {
                return _kontonummer;
            }
            set
            {
                if (_kontonummer != value)
                {
                    _kontonummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontonummer"));
                }
            }
        }

        public virtual string IBAN
        {
            get
            {
                return _iBAN;
            }
            set
            {
                if (_iBAN != value)
                {
                    _iBAN = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IBAN"));
                }
            }
        }

        #endregion

        #region Referenz-Objekt-ID'S
        /// <summary>
        /// Within this class the flag is cleared only when a mismatching Id drops the reference;
        /// otherwise it is set from outside through ObjektLoaded.
        /// </summary>
        private bool _objektLoaded;
        /// <summary>
        /// Authoritative only while _objekt is null; while an Objekt is loaded, ObjektId reports
        /// that object's Id instead.
        /// </summary>
        private long _objektId;
        private bool _sachbearbeiterLoaded;
        private long _sachbearbeiterId;


        #region ObjektId, ObjektLoaded, SetObjekt
        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        [Browsable(false)]
        public bool ObjektLoaded
        {
            get { return _objektLoaded; }
            set { _objektLoaded = value; }
        }

        /// <summary>
        /// Id of the corresponding Objekt object.
        /// </summary>
        public virtual long ObjektId
        {
            get
            {
                // Prefers the loaded object's Id, so an Id that object receives after it was
                // assigned is seen here even though _objektId still holds the earlier value.
                return Objekt == null ? _objektId : Objekt.Id;
            }
            set
            {
                // Compared with the stored field, not the getter, so a stale _objektId makes even
                // the Id of the loaded Objekt count as a change; the reference is then kept,
                // because its Id matches.
                if (_objektId != value)
                {
                    _objektId = value;
                    OnPropertyChanged("ObjektId");
                    Changed = true;
                    // A loaded Objekt with another Id is dropped. Trace with _objekt.Id 5 and
                    // value 9: _objektId becomes 9. Objekt = null then runs that setter, whose
                    // ObjektId = 0 call resets _objektId to 0 and raises ObjektId. The lines below
                    // mark the reference unloaded, restore 9 and raise ObjektId again.
                    if ((_objekt != null) && (_objekt.Id != value))
                    {
                        this.Objekt = null;
                        _objektLoaded = false;
                        // Needed because the nested Objekt = null call has just reset _objektId to
                        // 0; without this line the requested Id would be lost.
                        _objektId = value;
                        OnPropertyChanged("ObjektId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
        {
            // Writes the reference and its Id directly, with no equality check. Changed is not
            // set, ObjektLoaded is untouched and no ObjektId event is raised, so filling the
            // reference does not mark the record as edited.
            _objekt = value;
            if (value == null)
                _objektId = 0L;
            else
                _objektId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Objekt");
        }
        #endregion

        #region SachbearbeiterId, SachbearbeiterLoaded, SetSachbearbeiter
        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        [Browsable(false)]
        public bool SachbearbeiterLoaded
        {
            get { return _sachbearbeiterLoaded; }
            set { _sachbearbeiterLoaded = value; }
        }

        /// <summary>
        /// Id of the corresponding Sachbearbeiter object.
        /// </summary>
        public virtual long SachbearbeiterId
        {
            get
            {
                // Like ObjektId, reads the Id through a loaded Sachbearbeiter and falls back to
                // the stored field only when none is loaded.
                return Sachbearbeiter == null ? _sachbearbeiterId : Sachbearbeiter.Id;
            }
            set
            {
                if (_sachbearbeiterId != value)
                {
                    _sachbearbeiterId = value;
                    OnPropertyChanged("SachbearbeiterId");
                    Changed = true;
                    // A loaded Sachbearbeiter whose Id differs is dropped, and its flag is
                    // cleared. The nested Sachbearbeiter = null call resets _sachbearbeiterId to 0
                    // through this same setter.
                    if ((_sachbearbeiter != null) && (_sachbearbeiter.Id != value))
                    {
                        this.Sachbearbeiter = null;
                        _sachbearbeiterLoaded = false;
                        // Restores the requested Id after the nested call zeroed it; without this
                        // line the new Id would read back as 0.
                        _sachbearbeiterId = value;
                        OnPropertyChanged("SachbearbeiterId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            // Counterpart of SetObjekt: sets the reference and derives its Id (0 for null) without
            // touching Changed or SachbearbeiterLoaded, and raises only the Sachbearbeiter event
            // when asked.
            _sachbearbeiter = value;
            if (value == null)
                _sachbearbeiterId = 0L;
            else
                _sachbearbeiterId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Sachbearbeiter");

        }
        #endregion

        #endregion

        #region Equality
        /// <summary>
        /// Vergleicht die Werte zweier Haus-Objekte und gibt das Ergebnis als Boolean-Wert zurück.
        /// </summary>

        public static bool BaseObjectEquals(Haus x, Haus y)
        {
            // Uses treatNullAndEmptyArrayAsEqual = true and passes no predicate, so every listed
            // field is compared.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(Haus x, Haus y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal; if exactly one side is null, the objects
            // are unequal.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // A clause passes if ignoreProperty returns true for that name or the values match,
            // and && stops at the first mismatch. References are compared by ObjektId and
            // SachbearbeiterId, so a record with nothing loaded equals a loaded one with the same
            // Ids. Strings use ==, so a null Bezeichnung differs from an empty one.
            if (((ignoreProperty != null && ignoreProperty("ObjektId")) || (x.ObjektId == y.ObjektId)) &&
                ((ignoreProperty != null && ignoreProperty("Position")) || (x.Position == y.Position)) &&
                ((ignoreProperty != null && ignoreProperty("PositionGuid")) || (x.PositionGuid == y.PositionGuid)) &&
                ((ignoreProperty != null && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer)) &&
                ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) &&
                ((ignoreProperty != null && ignoreProperty("Beginn")) || (x.Beginn == y.Beginn)) &&
                ((ignoreProperty != null && ignoreProperty("Ende")) || (x.Ende == y.Ende)) &&
                ((ignoreProperty != null && ignoreProperty("Gesamtanteile")) || (x.Gesamtanteile == y.Gesamtanteile)) &&
                ((ignoreProperty != null && ignoreProperty("UmbuchungVerbrauchskosten")) || (x.UmbuchungVerbrauchskosten == y.UmbuchungVerbrauchskosten)) &&
                ((ignoreProperty != null && ignoreProperty("KontoWasser")) || (x.KontoWasser == y.KontoWasser)) &&
                ((ignoreProperty != null && ignoreProperty("MandantWasser")) || (x.MandantWasser == y.MandantWasser)) &&
                ((ignoreProperty != null && ignoreProperty("KontoKanal")) || (x.KontoKanal == y.KontoKanal)) &&
                ((ignoreProperty != null && ignoreProperty("MandantKanal")) || (x.MandantKanal == y.MandantKanal)) &&
                ((ignoreProperty != null && ignoreProperty("Kostenstelle")) || (x.Kostenstelle == y.Kostenstelle)) &&
                ((ignoreProperty != null && ignoreProperty("MandantKostenstelle")) || (x.MandantKostenstelle == y.MandantKostenstelle)) &&
                ((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId)) &&
                ((ignoreProperty != null && ignoreProperty("BLZ")) || (x.BLZ == y.BLZ)) &&
                ((ignoreProperty != null && ignoreProperty("Kontonummer")) || (x.Kontonummer == y.Kontonummer)) &&
                ((ignoreProperty != null && ignoreProperty("IBAN")) || (x.IBAN == y.IBAN)))
                return true;
            return false;
        }
        #endregion
    }
}
