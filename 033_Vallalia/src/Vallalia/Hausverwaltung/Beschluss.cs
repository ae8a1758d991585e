using System;
using System.ComponentModel;
using Vallalia.ComponentModel;


namespace Vallalia.Hausverwaltung
{
    /// <summary>
    /// A business object representing a row in the database table 'Gesellschaftsbeschluss'.
    /// </summary>
    [Serializable()]
    public class Beschluss : BaseObject
    {
        #region Member fields
            
        /// <summary>
        /// A class variable representing the reference Referenz_Gesellschaftsbeschluss_Objekt_0.
        /// </summary>
        private  Objekt _objekt;

        /// <summary>
        /// A class variable representing the value of the Datum property.
        /// </summary>
        private  System.DateTime _datum;

        /// <summary>
        /// A class variable representing the value of the Ort property.
        /// </summary>
        private  string _ort;

        /// <summary>
        /// A class variable representing the value of the Top property.
        /// </summary>
        private  short _top;

        /// <summary>
        /// A class variable representing the value of the Antragtext property.
        /// </summary>
        private  string _antragtext;

        /// <summary>
        /// A class variable representing the value of the Beschlusstext property.
        /// </summary>
        private  string _beschlusstext;


        /// <summary>
        /// True if the reference Objekt is loaded
        /// </summary>
        private bool _objektLoaded;    
        
        /// <summary>
        /// The underlying id of the Objekt property
        /// </summary>
        /// <remarks>
        /// This is used when loading business objects
        /// in order to link the information about the referencing
        /// table without loading the associated object immediately.
        /// </remarks>
        private long _objektId = 0;



        #endregion

        #region Constructors


        /// <summary>
        /// Initializes a new instance of the Beschluss class.
        /// </summary>
        public Beschluss()
        {
        }

        

        #endregion

        #region Public Properties           
        
        /// <summary>
        /// The Objekt associated with this Beschluss.
        /// </summary>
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
                // This skips the change flag, the id sync and the notification when the same value
                // is assigned again.
                if (this._objekt != value)
                {
                    this._objekt = value;
                   // _objekt is assigned before ObjektId. When the ObjektId setter then runs, it
                   // finds a loaded object whose Id already matches, so it does not clear the
                   // object just set.
                   Changed = true;

                   // Update the referencing property
                   // to keep both values in sync
                   ObjektId = (value == null) ? 0 : value.Id;

                    // Notify observers about the changed object.
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }

        
        /// <summary>
        /// Gets or sets the value of the Datum property.
        /// </summary>
        [Required(true)]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Datum
        {
            get
            {
                return this._datum;
            }

            set
            {
                // Any difference in ticks, including the time of day, marks the record as changed,
                // even though only the date is displayed.
                if (this._datum != value)
                {
                    this._datum = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Ort property.
        /// </summary>
        public virtual string Ort
        {
            get
            {
                return this._ort;
            }

            set
            {
                if (this._ort != value)
                {
                    this._ort = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("Ort"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Top property.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual short Top
        {
            // Top is a short and is shown with the format "0.", so 3 displays as "3.".
            get
            {
                return this._top;
            }

            set
            {
                if (this._top != value)
                {
                    this._top = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("Top"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Antragtext property.
        /// </summary>
        public virtual string Antragtext
        {
            get
            {
                return this._antragtext;
            }

            set
            {
                if (this._antragtext != value)
                {
                    this._antragtext = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("Antragtext"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Beschlusstext property.
        /// </summary>
        public virtual string Beschlusstext
        {
            get
            {
                return this._beschlusstext;
            }

            set
            {
                if (this._beschlusstext != value)
                {
                    this._beschlusstext = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("Beschlusstext"));
                }
            }
        }



        #endregion

        #region Public ForeignKey properties


        /// <summary>
        /// True if the value of the Objekt property is loaded.
        /// </summary>
        [Browsable(false)]
        public bool ObjektLoaded {
            get
            {
                return this._objektLoaded;
            }

            set
            {
                this._objektLoaded = value;
            }
        }        

        /// <summary>
        /// Gets or sets the value of the underlying referencing objekt id.
        /// For verbose name resolution, use the Objekt property instead.
        /// </summary>
        public virtual long ObjektId {
            get
            {
                // A loaded Objekt takes precedence over the stored id. The stored id is only used
                // while no object is attached.
                return Objekt?.Id ?? _objektId;
            }
            set
            {
                // The check is against the stored id, not the getter. If a loaded object's Id
                // differs from _objektId, the setter still proceeds.
                if(_objektId == value){
                    return;
                }
                _objektId = value;

                OnPropertyChanged(nameof(ObjektId));
                Changed = true;

                if(_objekt != null){
                    // If we have already loaded the referenced 
                    // foreign key in the Objekt property,
                    // and someone is trying to assigns the value
                    // of a different object,
                    // then we reset the object property.
                    if (_objekt.Id != value){
                        // Setting Objekt to null calls this setter again with 0, because _objekt
                        // is already null at that point. That call overwrites _objektId with 0 and
                        // raises its own notification.
                        this.Objekt = null;
                        _objektLoaded = false;
                        // This restores the requested id after the nested call cleared it.
                        // Example: with an Objekt of Id 5 loaded and ObjektId set to 7, the field
                        // goes 7 → 0 → 7.
                        _objektId = value;	
                        OnPropertyChanged(nameof(ObjektId));

                    }

                }
                
            }
        }

        #endregion  

        #region Internal Methods   
        
        /// <summary>
        /// Set the value of the Objekt property. This method
        /// is used in code execute when loading an
        /// object from the database (e.g the callback objects
        /// during eager loading). The property is updated
        /// without issuing a DocumentChanged event.
        /// </summary>
        /// <param name="value">The new value</param>
        /// <param name="raisePropertyChanged">If true a PropertyChanged event will be raised.</param>       
        protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
        {
             // This path used for loading does not set Changed and does not touch ObjektLoaded. It
             // also bypasses the ObjektId setter, so no reset logic runs.
             this._objekt = value;
            if (value == null) {
               this._objektId = 0;
            }
            else {
               this._objektId = value.Id;
            } 

            // Without the flag, no observer hears about the new reference or its id.
            if (raisePropertyChanged)
            {
                 this.OnPropertyChanged("Objekt");
            }
        }  


        #endregion

        #region Equality Methods
        /// <summary>
        /// Compares with the flag set to true. Two null references are equal, and a null compared
        /// with an instance is not.
        /// </summary>
        public static bool BaseObjectEquals(Beschluss x, Beschluss y)
        {
            return BaseObjectEquals(x,y,true);
        }

        /// <summary>
        /// Compares field by field. ObjektId is read through its getter, so a record holding a
        /// loaded Objekt and one holding only the id are equal when the ids match. ignoreProperty
        /// is called with each property name, as given by nameof, and a true result skips that
        /// field. A null predicate means every field is compared.
        /// </summary>
        public static bool BaseObjectEquals(Beschluss x, Beschluss y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (Object.ReferenceEquals(x,y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // Each nested condition must pass before the next one is checked. The first field that
            // differs and is not ignored drops through to the final false.
            if (ignoreProperty?.Invoke(nameof(ObjektId)) == true || x.ObjektId == y.ObjektId) {
            // DateTime equality compares ticks. Two dates that show the same dd.MM.yyyy value but
            // have different times are therefore unequal.
            if (ignoreProperty?.Invoke(nameof(Datum)) == true || x.Datum == y.Datum) {
            // String == is an ordinal, case-sensitive comparison. Null and an empty string count
            // as different.
            if (ignoreProperty?.Invoke(nameof(Ort)) == true || x.Ort == y.Ort) {
            if (ignoreProperty?.Invoke(nameof(Top)) == true || x.Top == y.Top) {
            if (ignoreProperty?.Invoke(nameof(Antragtext)) == true || x.Antragtext == y.Antragtext) {
            if (ignoreProperty?.Invoke(nameof(Beschlusstext)) == true || x.Beschlusstext == y.Beschlusstext) {
                return true;
            }
            }
            }
            }
            }
            }
            return false;
         }
        #endregion
    }
}
