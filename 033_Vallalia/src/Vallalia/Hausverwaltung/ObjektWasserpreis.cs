/*
 * Keeps one change-tracked record that points at an Objekt and carries a date, a decimal amount
 * and an HVWasserpreisart value. Each setter ignores an assignment that changes nothing; otherwise
 * it sets Changed and raises PropertyChanged. The Objekt reference and ObjektId are kept in step
 * both ways. Assigning the reference rewrites the id, and assigning an id that differs from an
 * attached reference's Id detaches that reference. BaseObjectEquals compares two records by value.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
namespace Vallalia.Hausverwaltung
{
    [Serializable()]
    public class ObjektWasserpreis : BaseObject
    {
    
        
        private Objekt _objekt;
        
        private DateTime _per;
        
        private decimal _betrag;
        
        private HVWasserpreisart _art;
        
        public ObjektWasserpreis()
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
                // Casting both sides to object forces a reference comparison, so a different
                // instance counts as a change even if Objekt defines its own equality.
                if (((object)this._objekt != (object)value))
                {
                    // The field is stored before ObjektId is assigned, so the id setter sees the
                    // new instance, finds its Id equal and keeps it. With the old instance still
                    // in place, the id setter would see a mismatch and detach it in the middle of
                    // this assignment. A null value maps to id 0.
                    this._objekt = value;
                    this.Changed = true;
                    this.ObjektId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }
        
        [Required(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Per
        {
            get
            {
                return this._per;
            }
            set
            {
                if ((this._per != value))
                {
                    this._per = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Per"));
                }
            }
        }
        
        [DisplayFormat("0.00")]
        public virtual decimal Betrag
        {
            get
            {
                return this._betrag;
            }
            set
            {
                // decimal comparison is numeric, so assigning 2.50m over 2.5m is a no-op and
                // raises no event.
                if ((this._betrag != value))
                {
                    this._betrag = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }
        
        public virtual HVWasserpreisart Art
        {
            get
            {
                return this._art;
            }
            set
            {
                if ((this._art != value))
                {
                    this._art = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Art"));
                }
            }
        }
        
        private bool _objektLoaded;
        
        /// <summary>
        /// Plain flag: its setter neither sets Changed nor raises PropertyChanged. Within the class
        /// it is only ever cleared, by the ObjektId setter when that setter detaches an instance.
        /// </summary>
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
                // An attached instance wins, so the result follows that instance's current Id even
                // if it differs from the stored field.
                return this.Objekt == null ? this._objektId : this.Objekt.Id;
            }
            set
            {
                // The early exit compares with the field, not the getter. It is also what stops
                // the nested call from the Objekt setter from raising a duplicate event when the
                // id is already right.
                if ((this._objektId == value))
                {
                    return;
                }
                this._objektId = value;
                this.OnPropertyChanged("ObjektId");
                this.Changed = true;
                if ((this._objekt != null))
                {
                    // Example with an instance of Id 5 attached and ObjektId set to 7. The field
                    // becomes 7 and ObjektId is raised. Because of the mismatch, Objekt is set to
                    // null; its setter sets the id to 0, raises ObjektId and then raises Objekt.
                    // Finally the field is restored to 7, the loaded flag is cleared and ObjektId
                    // is raised a third time.
                    if ((this._objekt.Id != value))
                    {
                        this.Objekt = null;
                        this._objektLoaded = false;
                        this._objektId = value;
                        this.OnPropertyChanged("ObjektId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Attaches an instance and copies its Id, or 0 for null. It does not set Changed and does
        /// not raise ObjektId; the Objekt event is optional and ObjektLoaded is left untouched.
        /// </summary>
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
        
        public static bool BaseObjectEquals(ObjektWasserpreis x, ObjektWasserpreis y)
        {
            return ObjektWasserpreis.BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// The same reference, including two nulls, gives true, and exactly one null gives false.
        /// Otherwise ObjektId, Per, Betrag and Art are compared in that order, reading ids through
        /// their getters. A name for which ignoreProperty returns true is skipped. The &amp;&amp;
        /// chain stops at the first mismatch, so later names are never passed to the predicate.
        /// </summary>
        public static bool BaseObjectEquals(ObjektWasserpreis x, ObjektWasserpreis y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
                        && (((ignoreProperty != null && ignoreProperty.Invoke("Per")) 
                        || (x.Per == y.Per)) 
                        && (((ignoreProperty != null && ignoreProperty.Invoke("Betrag")) 
                        || (x.Betrag == y.Betrag)) 
                        && ((ignoreProperty != null && ignoreProperty.Invoke("Art")) 
                        || (x.Art == y.Art))))))
            {
                return true;
            }
            return false;
        }
    }
}
