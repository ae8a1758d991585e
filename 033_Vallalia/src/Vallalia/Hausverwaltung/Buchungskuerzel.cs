using System;
using System.ComponentModel;
using Vallalia.ComponentModel;


namespace Vallalia.Hausverwaltung
{
    /// <summary>
    /// A business object representing a row in the database table 'Buchungskuerzel'.
    /// </summary>
    [Serializable()]
    public class Buchungskuerzel : BaseObject
    {
        #region Member fields
            
        /// <summary>
        /// A class variable representing the reference Referenz_Zuordnungobjekte_das_Buchungskuerzel_betrifft_0.
        /// </summary>
        private  Objekt _objekt;

        /// <summary>
        /// A class variable representing the value of the KuerzelHausgeld property.
        /// </summary>
        private  string _kuerzelHausgeld;

        /// <summary>
        /// A class variable representing the value of the KuerzelHeizkostenVz property.
        /// </summary>
        private  string _kuerzelHeizkostenVz;

        /// <summary>
        /// A class variable representing the value of the KuerzelMoeblierung property.
        /// </summary>
        private  string _kuerzelMoeblierung;

        /// <summary>
        /// A class variable representing the value of the KuerzelIHR property.
        /// </summary>
        private  string _kuerzelIHR;

        /// <summary>
        /// A class variable representing the value of the KuerzelMieteErloes property.
        /// </summary>
        private  string _kuerzelMieteErloes;

        /// <summary>
        /// A class variable representing the value of the KuerzelMieteAufwand property.
        /// </summary>
        private  string _kuerzelMieteAufwand;

        /// <summary>
        /// A class variable representing the value of the KuerzelMietgarantie property.
        /// </summary>
        private  string _kuerzelMietgarantie;

        /// <summary>
        /// A class variable representing the value of the KuerzelWasser property.
        /// </summary>
        private  string _kuerzelWasser;

        /// <summary>
        /// A class variable representing the value of the KuerzelStrom property.
        /// </summary>
        private  string _kuerzelStrom;

        /// <summary>
        /// A class variable representing the value of the BelegnummernAufbau property.
        /// </summary>
        private  string _belegnummernAufbau;

        /// <summary>
        /// A class variable representing the value of the TextHausgeld property.
        /// </summary>
        private  string _textHausgeld;

        /// <summary>
        /// A class variable representing the value of the TextHeizkostenVz property.
        /// </summary>
        private  string _textHeizkostenVz;

        /// <summary>
        /// A class variable representing the value of the TextWasser property.
        /// </summary>
        private  string _textWasser;

        /// <summary>
        /// A class variable representing the value of the TextStrom property.
        /// </summary>
        private  string _textStrom;

        /// <summary>
        /// A class variable representing the value of the TextMoeblierung property.
        /// </summary>
        private  string _textMoeblierung;

        /// <summary>
        /// A class variable representing the value of the TextIHR property.
        /// </summary>
        private  string _textIHR;

        /// <summary>
        /// A class variable representing the value of the TextMieteErloes property.
        /// </summary>
        private  string _textMieteErloes;

        /// <summary>
        /// A class variable representing the value of the TextMieteAufwand property.
        /// </summary>
        private  string _textMieteAufwand;

        /// <summary>
        /// A class variable representing the value of the TextMietgarantie property.
        /// </summary>
        private  string _textMietgarantie;

        /// <summary>
        /// A class variable representing the value of the Buchungstextaufbau property.
        /// </summary>
        private  string _buchungstextaufbau;

        /// <summary>
        /// A class variable representing the value of the TextHausgeldAbrechnung property.
        /// </summary>
        private  string _textHausgeldAbrechnung;

        /// <summary>
        /// A class variable representing the value of the TextHeizkostenVzAbrechnung property.
        /// </summary>
        private  string _textHeizkostenVzAbrechnung;

        /// <summary>
        /// A class variable representing the value of the TextWasserVzAbrechnung property.
        /// </summary>
        private  string _textWasserVzAbrechnung;

        /// <summary>
        /// A class variable representing the value of the TextStromVzAbrechnung property.
        /// </summary>
        private  string _textStromVzAbrechnung;

        /// <summary>
        /// A class variable representing the value of the TextIHRAbrechnung property.
        /// </summary>
        private  string _textIHRAbrechnung;

        /// <summary>
        /// A class variable representing the value of the BuchungstextaufbauAbrechnung property.
        /// </summary>
        private  string _buchungstextaufbauAbrechnung;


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
        /// Initializes a new instance of the Buchungskuerzel class.
        /// </summary>
        public Buchungskuerzel()
        {
        }

        

        #endregion

        #region Public Properties           
        
        /// <summary>
        /// The Objekt associated with this Buchungskuerzel.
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
                // Assigning the same reference again leaves Changed, ObjektId and the
                // notifications untouched.
                if (this._objekt != value)
                {
                    this._objekt = value;
                   // The reference is stored before ObjektId is updated. As a result, the ObjektId
                   // setter sees an Objekt whose Id already equals the new value and keeps it
                   // instead of nulling it. Swapping these steps would make the setter discard the
                   // object that was just assigned.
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
        /// Gets or sets the value of the KuerzelHausgeld property.
        /// </summary>
        public virtual string KuerzelHausgeld
        {
            get
            {
                return this._kuerzelHausgeld;
            }

            set
            {
                // The string comparison is ordinal. Replacing null with an empty string, or
                // changing only the case, counts as a change, sets Changed and raises
                // PropertyChanged.
                if (this._kuerzelHausgeld != value)
                {
                    this._kuerzelHausgeld = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelHausgeld"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the KuerzelHeizkostenVz property.
        /// </summary>
        public virtual string KuerzelHeizkostenVz
        {
            get
            {
                return this._kuerzelHeizkostenVz;
            }

            set
            {
                if (this._kuerzelHeizkostenVz != value)
                {
                    this._kuerzelHeizkostenVz = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelHeizkostenVz"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the KuerzelMoeblierung property.
        /// </summary>
        public virtual string KuerzelMoeblierung
        {
            get
            {
                return this._kuerzelMoeblierung;
            }

            set
            {
                if (this._kuerzelMoeblierung != value)
                {
                    this._kuerzelMoeblierung = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelMoeblierung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the KuerzelIHR property.
        /// </summary>
        public virtual string KuerzelIHR
        {
            get
            {
                return this._kuerzelIHR;
            }

            set
            {
                if (this._kuerzelIHR != value)
                {
                    this._kuerzelIHR = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelIHR"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the KuerzelMieteErloes property.
        /// </summary>
        public virtual string KuerzelMieteErloes
        {
            get
            {
                return this._kuerzelMieteErloes;
            }

            set
            {
                if (this._kuerzelMieteErloes != value)
                {
                    this._kuerzelMieteErloes = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelMieteErloes"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the KuerzelMieteAufwand property.
        /// </summary>
        public virtual string KuerzelMieteAufwand
        {
            get
            {
                return this._kuerzelMieteAufwand;
            }

            set
            {
                if (this._kuerzelMieteAufwand != value)
                {
                    this._kuerzelMieteAufwand = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelMieteAufwand"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the KuerzelMietgarantie property.
        /// </summary>
        public virtual string KuerzelMietgarantie
        {
            get
            {
                return this._kuerzelMietgarantie;
            }

            set
            {
                if (this._kuerzelMietgarantie != value)
                {
                    this._kuerzelMietgarantie = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelMietgarantie"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the KuerzelWasser property.
        /// </summary>
        public virtual string KuerzelWasser
        {
            get
            {
                return this._kuerzelWasser;
            }

            set
            {
                if (this._kuerzelWasser != value)
                {
                    this._kuerzelWasser = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelWasser"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the KuerzelStrom property.
        /// </summary>
        public virtual string KuerzelStrom
        {
            get
            {
                return this._kuerzelStrom;
            }

            set
            {
                if (this._kuerzelStrom != value)
                {
                    this._kuerzelStrom = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("KuerzelStrom"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the BelegnummernAufbau property.
        /// </summary>
        public virtual string BelegnummernAufbau
        {
            get
            {
                return this._belegnummernAufbau;
            }

            set
            {
                // Every edit to the pattern, even one to whitespace, raises a notification and
                // marks the record as changed.
                if (this._belegnummernAufbau != value)
                {
                    this._belegnummernAufbau = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("BelegnummernAufbau"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextHausgeld property.
        /// </summary>
        public virtual string TextHausgeld
        {
            get
            {
                return this._textHausgeld;
            }

            set
            {
                if (this._textHausgeld != value)
                {
                    this._textHausgeld = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextHausgeld"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextHeizkostenVz property.
        /// </summary>
        public virtual string TextHeizkostenVz
        {
            get
            {
                return this._textHeizkostenVz;
            }

            set
            {
                if (this._textHeizkostenVz != value)
                {
                    this._textHeizkostenVz = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextHeizkostenVz"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextWasser property.
        /// </summary>
        public virtual string TextWasser
        {
            get
            {
                return this._textWasser;
            }

            set
            {
                if (this._textWasser != value)
                {
                    this._textWasser = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextWasser"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextStrom property.
        /// </summary>
        public virtual string TextStrom
        {
            get
            {
                return this._textStrom;
            }

            set
            {
                if (this._textStrom != value)
                {
                    this._textStrom = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextStrom"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextMoeblierung property.
        /// </summary>
        public virtual string TextMoeblierung
        {
            get
            {
                return this._textMoeblierung;
            }

            set
            {
                if (this._textMoeblierung != value)
                {
                    this._textMoeblierung = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextMoeblierung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextIHR property.
        /// </summary>
        public virtual string TextIHR
        {
            get
            {
                return this._textIHR;
            }

            set
            {
                if (this._textIHR != value)
                {
                    this._textIHR = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextIHR"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextMieteErloes property.
        /// </summary>
        public virtual string TextMieteErloes
        {
            get
            {
                return this._textMieteErloes;
            }

            set
            {
                if (this._textMieteErloes != value)
                {
                    this._textMieteErloes = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextMieteErloes"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextMieteAufwand property.
        /// </summary>
        public virtual string TextMieteAufwand
        {
            get
            {
                return this._textMieteAufwand;
            }

            set
            {
                if (this._textMieteAufwand != value)
                {
                    this._textMieteAufwand = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextMieteAufwand"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextMietgarantie property.
        /// </summary>
        public virtual string TextMietgarantie
        {
            get
            {
                return this._textMietgarantie;
            }

            set
            {
                if (this._textMietgarantie != value)
                {
                    this._textMietgarantie = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextMietgarantie"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Buchungstextaufbau property.
        /// </summary>
        public virtual string Buchungstextaufbau
        {
            get
            {
                return this._buchungstextaufbau;
            }

            set
            {
                // The same change rule applies to the booking text template. Observers are
                // notified for each assignment that differs.
                if (this._buchungstextaufbau != value)
                {
                    this._buchungstextaufbau = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("Buchungstextaufbau"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextHausgeldAbrechnung property.
        /// </summary>
        public virtual string TextHausgeldAbrechnung
        {
            get
            {
                return this._textHausgeldAbrechnung;
            }

            set
            {
                if (this._textHausgeldAbrechnung != value)
                {
                    this._textHausgeldAbrechnung = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextHausgeldAbrechnung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextHeizkostenVzAbrechnung property.
        /// </summary>
        public virtual string TextHeizkostenVzAbrechnung
        {
            get
            {
                return this._textHeizkostenVzAbrechnung;
            }

            set
            {
                if (this._textHeizkostenVzAbrechnung != value)
                {
                    this._textHeizkostenVzAbrechnung = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextHeizkostenVzAbrechnung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextWasserVzAbrechnung property.
        /// </summary>
        public virtual string TextWasserVzAbrechnung
        {
            get
            {
                return this._textWasserVzAbrechnung;
            }

            set
            {
                if (this._textWasserVzAbrechnung != value)
                {
                    this._textWasserVzAbrechnung = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextWasserVzAbrechnung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextStromVzAbrechnung property.
        /// </summary>
        public virtual string TextStromVzAbrechnung
        {
            get
            {
                return this._textStromVzAbrechnung;
            }

            set
            {
                if (this._textStromVzAbrechnung != value)
                {
                    this._textStromVzAbrechnung = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextStromVzAbrechnung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the TextIHRAbrechnung property.
        /// </summary>
        public virtual string TextIHRAbrechnung
        {
            get
            {
                return this._textIHRAbrechnung;
            }

            set
            {
                if (this._textIHRAbrechnung != value)
                {
                    this._textIHRAbrechnung = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("TextIHRAbrechnung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the BuchungstextaufbauAbrechnung property.
        /// </summary>
        public virtual string BuchungstextaufbauAbrechnung
        {
            get
            {
                return this._buchungstextaufbauAbrechnung;
            }

            set
            {
                if (this._buchungstextaufbauAbrechnung != value)
                {
                    this._buchungstextaufbauAbrechnung = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("BuchungstextaufbauAbrechnung"));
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
                // While an Objekt is attached, its Id is reported even if _objektId holds another
                // value. _objektId is only visible when the reference is null.
                return Objekt?.Id ?? _objektId;
            }
            set
            {
                // The guard compares the stored field, not the getter. A value equal to the loaded
                // object's Id but different from _objektId still goes through the whole setter.
                if(_objektId == value){
                    return;
                }
                _objektId = value;

                // Observers hear about the new id before Changed is set and before any reset of
                // Objekt. Handlers that run at this point may still see the old Objekt.
                OnPropertyChanged(nameof(ObjektId));
                Changed = true;

                // Nothing has to be reset when no object is loaded. Only the id changes, and
                // ObjektLoaded keeps its value.
                if(_objekt != null){
                    // If we have already loaded the referenced 
                    // foreign key in the Objekt property,
                    // and someone is trying to assigns the value
                    // of a different object,
                    // then we reset the object property.
                    if (_objekt.Id != value){
                        // Clearing Objekt re-enters this setter with 0, because _objekt is already
                        // null by then. That inner call sets _objektId to 0, notifies and marks
                        // the record as changed.
                        this.Objekt = null;
                        // The id no longer matches any loaded object, so the flag is cleared. Code
                        // that loads the reference lazily can then fetch the new one.
                        _objektLoaded = false;
                        // This undoes the 0 written by the nested call. Example: with Objekt Id 12
                        // loaded and ObjektId set to 20, _objektId goes 20, then 0, then back to
                        // 20.
                        _objektId = value;	
                        // A second notification follows, so observers finally read the restored id
                        // and not the 0 from the nested call.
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
             // This is the loading path. It leaves Changed and ObjektLoaded untouched and does not
             // go through the ObjektId setter, so the reset logic there never runs.
             this._objekt = value;
            // A null reference stores id 0, the same value the Objekt setter uses for null.
            if (value == null) {
               this._objektId = 0;
            }
            else {
               this._objektId = value.Id;
            } 

            // Only "Objekt" is announced. No separate notification is raised for ObjektId, even
            // though its value may have changed.
            if (raisePropertyChanged)
            {
                 this.OnPropertyChanged("Objekt");
            }
        }  


        #endregion

        #region Equality Methods
        /// <summary>
        /// This is the convenience overload. It passes true for the flag and no ignore predicate,
        /// so every listed field is compared.
        /// </summary>
        public static bool BaseObjectEquals(Buchungskuerzel x, Buchungskuerzel y)
        {
            return BaseObjectEquals(x,y,true);
        }

        /// <summary>
        /// Compares the id and all 25 text fields. ObjektId goes through its getter, so a loaded
        /// object and a bare id compare equal when the ids are the same. ignoreProperty receives
        /// each property name as produced by nameof. Renaming a property changes the name that
        /// callers must filter on.
        /// </summary>
        public static bool BaseObjectEquals(Buchungskuerzel x, Buchungskuerzel y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same reference, or two nulls, is equal without any field being read.
            if (Object.ReferenceEquals(x,y))
            {
                return true;
            }
            // Exactly one null at this point, so the result is unequal.
            if (x == null || y == null)
            {
                return false;
            }

            // The conditions nest in declaration order. The first field that differs and is not
            // ignored ends the chain, and the method returns false at the bottom.
            if (ignoreProperty?.Invoke(nameof(ObjektId)) == true || x.ObjektId == y.ObjektId) {
            // All string fields use ordinal, case-sensitive ==. Null and an empty string are
            // different, and so are codes that differ only by case or by trailing spaces.
            if (ignoreProperty?.Invoke(nameof(KuerzelHausgeld)) == true || x.KuerzelHausgeld == y.KuerzelHausgeld) {
            if (ignoreProperty?.Invoke(nameof(KuerzelHeizkostenVz)) == true || x.KuerzelHeizkostenVz == y.KuerzelHeizkostenVz) {
            if (ignoreProperty?.Invoke(nameof(KuerzelMoeblierung)) == true || x.KuerzelMoeblierung == y.KuerzelMoeblierung) {
            if (ignoreProperty?.Invoke(nameof(KuerzelIHR)) == true || x.KuerzelIHR == y.KuerzelIHR) {
            if (ignoreProperty?.Invoke(nameof(KuerzelMieteErloes)) == true || x.KuerzelMieteErloes == y.KuerzelMieteErloes) {
            if (ignoreProperty?.Invoke(nameof(KuerzelMieteAufwand)) == true || x.KuerzelMieteAufwand == y.KuerzelMieteAufwand) {
            if (ignoreProperty?.Invoke(nameof(KuerzelMietgarantie)) == true || x.KuerzelMietgarantie == y.KuerzelMietgarantie) {
            if (ignoreProperty?.Invoke(nameof(KuerzelWasser)) == true || x.KuerzelWasser == y.KuerzelWasser) {
            if (ignoreProperty?.Invoke(nameof(KuerzelStrom)) == true || x.KuerzelStrom == y.KuerzelStrom) {
            // BelegnummernAufbau and the Buchungstextaufbau fields are compared as raw strings.
            // Two patterns that produce the same output but are written differently count as
            // unequal.
            if (ignoreProperty?.Invoke(nameof(BelegnummernAufbau)) == true || x.BelegnummernAufbau == y.BelegnummernAufbau) {
            if (ignoreProperty?.Invoke(nameof(TextHausgeld)) == true || x.TextHausgeld == y.TextHausgeld) {
            if (ignoreProperty?.Invoke(nameof(TextHeizkostenVz)) == true || x.TextHeizkostenVz == y.TextHeizkostenVz) {
            if (ignoreProperty?.Invoke(nameof(TextWasser)) == true || x.TextWasser == y.TextWasser) {
            if (ignoreProperty?.Invoke(nameof(TextStrom)) == true || x.TextStrom == y.TextStrom) {
            if (ignoreProperty?.Invoke(nameof(TextMoeblierung)) == true || x.TextMoeblierung == y.TextMoeblierung) {
            if (ignoreProperty?.Invoke(nameof(TextIHR)) == true || x.TextIHR == y.TextIHR) {
            if (ignoreProperty?.Invoke(nameof(TextMieteErloes)) == true || x.TextMieteErloes == y.TextMieteErloes) {
            if (ignoreProperty?.Invoke(nameof(TextMieteAufwand)) == true || x.TextMieteAufwand == y.TextMieteAufwand) {
            if (ignoreProperty?.Invoke(nameof(TextMietgarantie)) == true || x.TextMietgarantie == y.TextMietgarantie) {
            if (ignoreProperty?.Invoke(nameof(Buchungstextaufbau)) == true || x.Buchungstextaufbau == y.Buchungstextaufbau) {
            if (ignoreProperty?.Invoke(nameof(TextHausgeldAbrechnung)) == true || x.TextHausgeldAbrechnung == y.TextHausgeldAbrechnung) {
            if (ignoreProperty?.Invoke(nameof(TextHeizkostenVzAbrechnung)) == true || x.TextHeizkostenVzAbrechnung == y.TextHeizkostenVzAbrechnung) {
            if (ignoreProperty?.Invoke(nameof(TextWasserVzAbrechnung)) == true || x.TextWasserVzAbrechnung == y.TextWasserVzAbrechnung) {
            if (ignoreProperty?.Invoke(nameof(TextStromVzAbrechnung)) == true || x.TextStromVzAbrechnung == y.TextStromVzAbrechnung) {
            if (ignoreProperty?.Invoke(nameof(TextIHRAbrechnung)) == true || x.TextIHRAbrechnung == y.TextIHRAbrechnung) {
            // Every field added to the class has to be inserted into this chain with another
            // closing brace. Otherwise the field is silently left out of the comparison.
            if (ignoreProperty?.Invoke(nameof(BuchungstextaufbauAbrechnung)) == true || x.BuchungstextaufbauAbrechnung == y.BuchungstextaufbauAbrechnung) {
                return true;
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
            }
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
