/*
 * Holds a change-tracked record with references to an Objekt and an EM, a date, a free string
 * NutzerId and a short Schluessel. Each reference keeps a long id in step with it. Assigning the
 * reference updates the id, and assigning an id that differs from the attached instance's Id
 * detaches the instance while keeping the id. Neither reference carries the Required attribute, so
 * a record with both ids at 0 can be built here. BaseObjectEquals compares all five values, with
 * an optional predicate to skip some by name.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
namespace Vallalia.Hausverwaltung
{
    [Serializable()]
    public class Ordnungsbegriff : BaseObject
    {
    
        
        private Objekt _objekt;
        
        private EM _eM;
        
        private DateTime _datumPer;
        
        private string _nutzerId;
        
        private short _schluessel;
        
        public Ordnungsbegriff()
        {
        }
        
        /// <summary>
        /// Carries only the cascade-on-delete and null-default attributes, with no Required, unlike
        /// the references of the other record types shown.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt
        {
            get
            {
                return this._objekt;
            }
            set
            {
                if (((object)this._objekt != (object)value))
                {
                    this._objekt = value;
                    this.Changed = true;
                    // Runs after the field is stored, so the id setter sees a matching instance
                    // and does not detach it. For null it writes 0.
                    this.ObjektId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }
        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual EM EM
        {
            get
            {
                return this._eM;
            }
            set
            {
                if (((object)this._eM != (object)value))
                {
                    this._eM = value;
                    this.Changed = true;
                    // A null EM gives EMId 0. If EMId was already 0, the id setter exits without
                    // an event, and only EM is raised.
                    this.EMId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EM"));
                }
            }
        }
        
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumPer
        {
            get
            {
                return this._datumPer;
            }
            set
            {
                // DateTime inequality compares Ticks only, so two values differing just in Kind
                // count as equal and no event is raised.
                if ((this._datumPer != value))
                {
                    this._datumPer = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("DatumPer"));
                }
            }
        }
        
        public virtual string NutzerId
        {
            get
            {
                return this._nutzerId;
            }
            set
            {
                // NutzerId is a plain string with no reference, Loaded flag or Set method
                // attached. It is compared ordinally and case-sensitively.
                if ((this._nutzerId != value))
                {
                    this._nutzerId = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("NutzerId"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual short Schluessel
        {
            get
            {
                return this._schluessel;
            }
            set
            {
                if ((this._schluessel != value))
                {
                    this._schluessel = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Schluessel"));
                }
            }
        }
        
        private bool _objektLoaded;
        
        [Browsable(false)]
        public bool ObjektLoaded
        {
            get
            {
                return _objektLoaded;
            }
            set
            {
                _objektLoaded = value;
            }
        }
        
        /// <summary>
        /// Holds the Objekt id for use while no instance is attached; the getter ignores it
        /// otherwise.
        /// </summary>
        private long _objektId;
        
        public virtual long ObjektId
        {
            get
            {
                return this.Objekt == null ? this._objektId : this.Objekt.Id;
            }
            set
            {
                if ((this._objektId == value))
                {
                    return;
                }
                this._objektId = value;
                this.OnPropertyChanged("ObjektId");
                this.Changed = true;
                if ((this._objekt != null))
                {
                    if ((this._objekt.Id != value))
                    {
                        // Detaching goes through the Objekt setter, which raises Objekt and resets
                        // the id to 0. The following lines clear the loaded flag and restore the
                        // requested id.
                        this.Objekt = null;
                        this._objektLoaded = false;
                        this._objektId = value;
                        this.OnPropertyChanged("ObjektId");
                    }
                }
            }
        }
        
        protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
        {
            this._objekt = value;
            if ((value == null))
            {
                this._objektId = 0;
            }
            else
            {
                this._objektId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Objekt");
            }
        }
        
        /// <summary>
        /// Flag without change tracking: its public setter raises no event and does not set
        /// Changed. The EMId setter clears it when it detaches a mismatched EM.
        /// </summary>
        private bool _eMLoaded;
        
        [Browsable(false)]
        public bool EMLoaded
        {
            get
            {
                return _eMLoaded;
            }
            set
            {
                _eMLoaded = value;
            }
        }
        
        private long _eMId;
        
        public virtual long EMId
        {
            get
            {
                // Prefers the attached EM's Id, so the returned value can differ from _eMId if the
                // instance's Id changes after attachment.
                return this.EM == null ? this._eMId : this.EM.Id;
            }
            set
            {
                // Compared with the field, not the getter. This exit is what ends the nested call
                // when the EM setter passes an id that is already stored.
                if ((this._eMId == value))
                {
                    return;
                }
                this._eMId = value;
                this.OnPropertyChanged("EMId");
                this.Changed = true;
                if ((this._eM != null))
                {
                    // Example with an EM of Id 12 attached and EMId set to 15. The field becomes
                    // 15 and EMId is raised. Because 12 differs from 15, EM is set to null; that
                    // setter drives the id to 0, raises EMId and then raises EM. Afterwards the
                    // field returns to 15 and EMId is raised again, so a listener sees 15, 0 and
                    // 15. An EM whose Id already equals the new value is kept.
                    if ((this._eM.Id != value))
                    {
                        this.EM = null;
                        this._eMLoaded = false;
                        this._eMId = value;
                        this.OnPropertyChanged("EMId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets the reference and id fields directly, with 0 for null. Changed and EMId are not
        /// touched, and EM is raised only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetEM(EM value, bool raisePropertyChanged)
        {
            this._eM = value;
            if ((value == null))
            {
                this._eMId = 0;
            }
            else
            {
                this._eMId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("EM");
            }
        }
        
        public static bool BaseObjectEquals(Ordnungsbegriff x, Ordnungsbegriff y)
        {
            return Ordnungsbegriff.BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Example with ignoreProperty set to n =&gt; n == "DatumPer". Two records that differ only
        /// in DatumPer compare equal. If they also differ in EMId, the result is false after the
        /// predicate has been asked only about ObjektId and EMId, because the &amp;&amp; chain
        /// stops at the first mismatch. Identical references, including two nulls, return true
        /// before any property is read.
        /// </summary>
        public static bool BaseObjectEquals(Ordnungsbegriff x, Ordnungsbegriff y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) 
                        || (y == null)))
            {
                return false;
            }
            if ((((ignoreProperty != null && ignoreProperty.Invoke("ObjektId")) 
                        || (x.ObjektId == y.ObjektId)) 
                        && (((ignoreProperty != null && ignoreProperty.Invoke("EMId")) 
                        || (x.EMId == y.EMId)) 
                        && (((ignoreProperty != null && ignoreProperty.Invoke("DatumPer")) 
                        || (x.DatumPer == y.DatumPer)) 
                        && (((ignoreProperty != null && ignoreProperty.Invoke("NutzerId")) 
                        || (x.NutzerId == y.NutzerId)) 
                        && ((ignoreProperty != null && ignoreProperty.Invoke("Schluessel")) 
                        || (x.Schluessel == y.Schluessel)))))))
            {
                return true;
            }
            return false;
        }
    }
}
