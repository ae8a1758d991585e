/*
 * Holds a change-tracked record that ties an Objekt to an EM stored as Eigentuemer, with a
 * required start date, an optional end date and a free-text Bemerkung. Setters ignore unchanged
 * values and otherwise set Changed and raise PropertyChanged. Each reference has a long id that
 * follows it. Assigning the reference rewrites the id, and assigning a different id detaches the
 * instance but keeps the id. The protected internal Set methods attach instances without marking
 * the record changed, and BaseObjectEquals compares the five data values.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
namespace Vallalia.Hausverwaltung
{
    [Serializable()]
    public class Verwaltungsbeirat : BaseObject
    {
    
        
        private Objekt _objekt;
        
        /// <summary>
        /// Its type is EM, but its id property is named after the property, EigentuemerId, not
        /// after the type.
        /// </summary>
        private EM _eigentuemer;
        
        private DateTime _beginn;
        
        private DateTime _ende;
        
        private string _bemerkung;
        
        public Verwaltungsbeirat()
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
                    this._objekt = value;
                    this.Changed = true;
                    // Runs after _objekt is assigned, so the id setter compares against the new
                    // instance and does not detach it. Null yields 0.
                    this.ObjektId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual EM Eigentuemer
        {
            get
            {
                return this._eigentuemer;
            }
            set
            {
                if (((object)this._eigentuemer != (object)value))
                {
                    this._eigentuemer = value;
                    this.Changed = true;
                    // A null Eigentuemer sets EigentuemerId to 0. If the id was already 0, the id
                    // setter returns at once and only the Eigentuemer event is raised.
                    this.EigentuemerId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Eigentuemer"));
                }
            }
        }
        
        [Required(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Beginn
        {
            get
            {
                return this._beginn;
            }
            set
            {
                // DateTime comparison uses Ticks and ignores Kind, so re-assigning the same moment
                // with another Kind raises nothing.
                if ((this._beginn != value))
                {
                    this._beginn = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
                }
            }
        }
        
        /// <summary>
        /// Not marked Required. An Ende that is never set stays default(DateTime), and two such
        /// records match on Ende in BaseObjectEquals.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Ende
        {
            get
            {
                return this._ende;
            }
            set
            {
                if ((this._ende != value))
                {
                    this._ende = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Ende"));
                }
            }
        }
        
        public virtual string Bemerkung
        {
            get
            {
                return this._bemerkung;
            }
            set
            {
                // Ordinal string comparison; null and an empty string count as different.
                if ((this._bemerkung != value))
                {
                    this._bemerkung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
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
                // Reads the attached Objekt's Id when one is present and falls back to the field
                // otherwise.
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
                        // The Objekt setter called here writes 0 into the id and raises Objekt.
                        // The following lines clear the loaded flag and write back the requested
                        // id.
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
        
        private bool _eigentuemerLoaded;
        
        /// <summary>
        /// Flag with no change tracking. Within the class it is only cleared, by EigentuemerId when
        /// it detaches a mismatched EM.
        /// </summary>
        [Browsable(false)]
        public bool EigentuemerLoaded
        {
            get
            {
                return _eigentuemerLoaded;
            }
            set
            {
                _eigentuemerLoaded = value;
            }
        }
        
        private long _eigentuemerId;
        
        public virtual long EigentuemerId
        {
            get
            {
                // Prefers the attached EM's Id over the field, so the result follows the
                // instance's current Id.
                return this.Eigentuemer == null ? this._eigentuemerId : this.Eigentuemer.Id;
            }
            set
            {
                // The comparison is with the field. It ends the nested call from the Eigentuemer
                // setter when the id is already stored, which prevents a duplicate event.
                if ((this._eigentuemerId == value))
                {
                    return;
                }
                this._eigentuemerId = value;
                this.OnPropertyChanged("EigentuemerId");
                this.Changed = true;
                if ((this._eigentuemer != null))
                {
                    // Example with an EM of Id 8 attached and EigentuemerId set to 8 while the
                    // field still holds 8: the setter exits at once. With a value of 10 instead,
                    // the field becomes 10, the mismatch detaches the EM through its setter, which
                    // sets the id to 0, and the field is then restored to 10. Listeners see
                    // EigentuemerId raised for 10, 0 and 10, plus one Eigentuemer event.
                    if ((this._eigentuemer.Id != value))
                    {
                        this.Eigentuemer = null;
                        this._eigentuemerLoaded = false;
                        this._eigentuemerId = value;
                        this.OnPropertyChanged("EigentuemerId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes the instance and its Id (0 for null) straight into the fields, without setting
        /// Changed or raising EigentuemerId. The Eigentuemer event is raised only on request.
        /// </summary>
        protected internal void SetEigentuemer(EM value, bool raisePropertyChanged)
        {
            this._eigentuemer = value;
            if ((value == null))
            {
                this._eigentuemerId = 0;
            }
            else
            {
                this._eigentuemerId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Eigentuemer");
            }
        }
        
        public static bool BaseObjectEquals(Verwaltungsbeirat x, Verwaltungsbeirat y)
        {
            return Verwaltungsbeirat.BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Two identical references, including two nulls, give true, and a single null gives false.
        /// Then ObjektId, EigentuemerId, Beginn, Ende and Bemerkung are compared in that order. Ids
        /// are read through their getters, and the DateTime values are compared by Ticks. A name
        /// accepted by ignoreProperty is skipped, and the first other difference returns false
        /// without consulting the predicate further.
        /// </summary>
        public static bool BaseObjectEquals(Verwaltungsbeirat x, Verwaltungsbeirat y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
                        && (((ignoreProperty != null && ignoreProperty.Invoke("EigentuemerId")) 
                        || (x.EigentuemerId == y.EigentuemerId)) 
                        && (((ignoreProperty != null && ignoreProperty.Invoke("Beginn")) 
                        || (x.Beginn == y.Beginn)) 
                        && (((ignoreProperty != null && ignoreProperty.Invoke("Ende")) 
                        || (x.Ende == y.Ende)) 
                        && ((ignoreProperty != null && ignoreProperty.Invoke("Bemerkung")) 
                        || (x.Bemerkung == y.Bemerkung)))))))
            {
                return true;
            }
            return false;
        }
    }
}
