/*
 * Links one Objekt to one Zusatzfeld and stores a string Data value for that pair. Setters set
 * Changed and raise PropertyChanged only when a value really changes. Each reference is paired
 * with a long id. The reference setter stores the instance first and then updates the id. Setting
 * an id that differs from an attached instance's Id detaches the instance and keeps the new id.
 * The protected internal Set methods attach a reference without marking the record changed, and
 * BaseObjectEquals compares ObjektId, ZusatzfeldId and Data.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
namespace Vallalia.Hausverwaltung
{
    [Serializable()]
    public class ObjektZusatzfeld : BaseObject
    {
    
        
        private Objekt _objekt;
        
        private Zusatzfeld _zusatzfeld;
        
        private string _data;
        
        public ObjektZusatzfeld()
        {
        }
        
        [Required(true)]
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
                    // Storing the instance before assigning ObjektId keeps the id setter from
                    // comparing the new id with the previous instance and detaching.
                    this._objekt = value;
                    this.Changed = true;
                    this.ObjektId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Zusatzfeld Zusatzfeld
        {
            get
            {
                return this._zusatzfeld;
            }
            set
            {
                // Compared by reference. Swapping in another instance with the same Id still sets
                // Changed and raises Zusatzfeld. ZusatzfeldId then already holds that id, so its
                // setter exits and raises nothing.
                if (((object)this._zusatzfeld != (object)value))
                {
                    this._zusatzfeld = value;
                    this.Changed = true;
                    this.ZusatzfeldId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Zusatzfeld"));
                }
            }
        }
        
        public virtual string Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // String inequality is ordinal, so null and an empty string count as different,
                // and switching between them marks the record changed.
                if ((this._data != value))
                {
                    this._data = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Data"));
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
        
        private long _objektId;
        
        public virtual long ObjektId
        {
            get
            {
                // Falls back to the stored field only while no Objekt instance is attached.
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
                        // Setting Objekt to null re-enters this setter with 0 and overwrites the
                        // field. The lines after it put the requested id back and raise ObjektId
                        // once more.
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
        
        private bool _zusatzfeldLoaded;
        
        [Browsable(false)]
        public bool ZusatzfeldLoaded
        {
            get
            {
                return _zusatzfeldLoaded;
            }
            set
            {
                _zusatzfeldLoaded = value;
            }
        }
        
        private long _zusatzfeldId;
        
        public virtual long ZusatzfeldId
        {
            get
            {
                // Reads the attached Zusatzfeld's Id when there is one, so that Id overrides
                // whatever the field holds.
                return this.Zusatzfeld == null ? this._zusatzfeldId : this.Zusatzfeld.Id;
            }
            set
            {
                if ((this._zusatzfeldId == value))
                {
                    return;
                }
                this._zusatzfeldId = value;
                this.OnPropertyChanged("ZusatzfeldId");
                this.Changed = true;
                if ((this._zusatzfeld != null))
                {
                    // Example with an instance of Id 9 attached and ZusatzfeldId set to 0. The
                    // field becomes 0, the event fires and Changed is set. Because 9 differs from
                    // 0, Zusatzfeld is set to null; its nested id assignment of 0 exits early, and
                    // then Zusatzfeld is raised. Finally the flag is cleared, the field is set to
                    // 0 again and ZusatzfeldId is raised a second time.
                    if ((this._zusatzfeld.Id != value))
                    {
                        this.Zusatzfeld = null;
                        this._zusatzfeldLoaded = false;
                        this._zusatzfeldId = value;
                        this.OnPropertyChanged("ZusatzfeldId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Bypasses change tracking: the reference and its Id (0 for null) are written straight
        /// into the fields. Only the Zusatzfeld event can be raised, and only when asked for.
        /// </summary>
        protected internal void SetZusatzfeld(Zusatzfeld value, bool raisePropertyChanged)
        {
            this._zusatzfeld = value;
            if ((value == null))
            {
                this._zusatzfeldId = 0;
            }
            else
            {
                this._zusatzfeldId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Zusatzfeld");
            }
        }
        
        public static bool BaseObjectEquals(ObjektZusatzfeld x, ObjektZusatzfeld y)
        {
            return ObjektZusatzfeld.BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Ids are read through their getters, so attached instances' Ids are compared. Data uses
        /// string equality, so two nulls match but null and an empty string do not. Returns false
        /// at the first property that differs and is not skipped by ignoreProperty.
        /// </summary>
        public static bool BaseObjectEquals(ObjektZusatzfeld x, ObjektZusatzfeld y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
                        && (((ignoreProperty != null && ignoreProperty.Invoke("ZusatzfeldId")) 
                        || (x.ZusatzfeldId == y.ZusatzfeldId)) 
                        && ((ignoreProperty != null && ignoreProperty.Invoke("Data")) 
                        || (x.Data == y.Data)))))
            {
                return true;
            }
            return false;
        }
    }
}
