/*
 * Holds one stored value row as a change-tracked object. It carries a Mandant reference, a
 * Formualrart, a period number, a Kennzahl, two decimal amounts, a text, a Zusatz number and two
 * flags. Every setter acts only when the value really changes; it then sets Changed and raises
 * PropertyChanged with the property name, so tracking and data binding see each edit once. The
 * Mandant reference is held both as an object and as a long id, and the Mandant setter, MandantId
 * and SetMandant keep the two in step. The static BaseObjectEquals compares two rows field by
 * field and uses the id, not the object.
 */
#pragma warning disable CS0108
#region Auto generated objects
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Changed and both OnPropertyChanged overloads used below are not declared in this class. With
    /// Serializable, field-based serializers write the private fields, including the loaded flag
    /// and the cached id.
    /// </summary>
    [global::System.Serializable()]
    public class UStVAWerte : Vallalia.BaseObject
    {
        /// <summary>
        /// Create an instance of an 'UStVAWerte' with default values.
        /// </summary>
        public UStVAWerte()
        {
        }

        #region References

        /// <summary>
        /// Paired with _mandantId further down. While _mandant is set, MandantId reports its Id;
        /// while it is null, the cached id stands alone, as after only the id was assigned.
        /// </summary>
        private Mandant _mandant;
        private UStVAFormularArt _formualrart;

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
                // The guard compares references, not Ids. Assigning another instance with the same
                // Id still marks Changed and raises Mandant, but MandantId raises nothing because
                // the id has not changed.
                if (!object.ReferenceEquals(_mandant, value))
                {
                    // The object is stored before MandantId is updated, so inside the MandantId
                    // setter _mandant.Id already equals the new value and the branch that drops
                    // the object is skipped. Trace: _mandantId is 3 and an object with Id 5 is
                    // assigned. MandantId stores 5, raises MandantId, sets Changed, finds
                    // _mandant.Id == 5 and stops; then Mandant is raised.
                    _mandant = value;
                    _mandantLoaded = true;
                    this.Changed = true;
                    // A null reference maps to id 0, so clearing Mandant also clears the cached
                    // id.
                    this.MandantId = value != null ? value.Id : (long)0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        public virtual UStVAFormularArt Formualrart
        {
            get
            {
                return _formualrart;
            }
            set
            {
                if (_formualrart != value)
                {
                    _formualrart = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Formualrart"));
                }
            }
        }
        
        #endregion

        #region Properties

        private int _zeitraum;

        [DisplayFormat("0.")]
        public virtual int Zeitraum
        {
            get
            {
                return _zeitraum;
            }
            set
            {
                // Each value setter below uses this guard. An equal value returns without touching
                // Changed or raising an event, so re-assigning a loaded value leaves the row
                // unchanged.
                if (_zeitraum != value)
                {
                    _zeitraum = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zeitraum"));
                }
            }
        }        

        private short _kennzahl;

        [DisplayFormat("0.")]
        public virtual short Kennzahl
        {
            get
            {
                return _kennzahl;
            }
            set
            {
                if (_kennzahl != value)
                {
                    _kennzahl = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kennzahl"));
                }
            }
        }        

        private decimal _wert;

        [DisplayFormat("0.")]
        public virtual decimal Wert
        {
            get
            {
                return _wert;
            }
            set
            {
                // Decimal equality is numeric. Setting 2.50m over 2.5m is not a change: no event
                // fires and the stored value keeps its earlier scale.
                if (_wert != value)
                {
                    _wert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Wert"));
                }
            }
        }        

        private decimal _wertBemessung;

        [DisplayFormat("0.")]
        public virtual decimal WertBemessung
        {
            get
            {
                return _wertBemessung;
            }
            set
            {
                if (_wertBemessung != value)
                {
                    _wertBemessung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("WertBemessung"));
                }
            }
        }        

        private string _text;
    
        public virtual string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // String != compares content ordinally. Null and "" are different, so replacing
                // null with "" marks the row Changed.
                if (_text != value)
                {
                    _text = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }
        
        private short _zusatz;

        [DisplayFormat("0.")]
        public virtual short Zusatz
        {
            get
            {
                return _zusatz;
            }
            set
            {
                if (_zusatz != value)
                {
                    _zusatz = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zusatz"));
                }
            }
        }        

        private bool _konsolidiert;

        /// <summary>
        /// The TypeConverter attribute hands JaNeinConverter to TypeDescriptor-based consumers,
        /// such as property grids and binding, for converting this bool to and from text.
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Konsolidiert
        {
            get
            {
                return _konsolidiert;
            }
            set
            {
                if (_konsolidiert != value)
                {
                    _konsolidiert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Konsolidiert"));
                }
            }
        }        

        private bool _korrekturZM;

        [global::System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
        public virtual bool KorrekturZM
        {
            get
            {
                return _korrekturZM;
            }
            set
            {
                if (_korrekturZM != value)
                {
                    _korrekturZM = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorrekturZM"));
                }
            }
        }        
    
        #endregion
    
        #region Foreign Object Loading Fields

        /// <summary>
        /// This flag becomes true in the Mandant setter, even when null is assigned. It becomes
        /// false in the reset branch of MandantId. SetMandant leaves it as it is.
        /// </summary>
        private bool _mandantLoaded;
        private long _mandantId;

        /// <summary>
        /// Returns true if Mandant has already been loaded, or if it was never loaded but was set.  (false if just the ID was set).
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the Referring object ID.  You must save the referring object before you can use this.
        /// This is the same as calling {referring object}.Id
        /// </summary>
        public virtual long MandantId
        {
            get
            {
                // Reads through the virtual Mandant property, so a loaded object's Id takes
                // precedence over the cached _mandantId.
                return Mandant != null ? Mandant.Id : _mandantId;
            }
            set
            {
                if (_mandantId != value)
                {
                    _mandantId = value;
                    // MandantId is raised before Changed is set, so handlers of this first event
                    // still see the earlier Changed value.
                    OnPropertyChanged("MandantId");
                    Changed = true;
                    if (_mandant != null)
                    {
                        // Trace with a loaded object of Id 5 and a new id of 7. _mandantId becomes
                        // 7, then Mandant = null runs its setter. That setter marks the flag
                        // loaded, calls MandantId = 0 (storing 0 and raising MandantId) and raises
                        // Mandant. Back here the flag is cleared and 7 is stored again. Handlers
                        // therefore see MandantId raised three times, with 0 in between.
                        if (_mandant.Id != value)
                        {
                            this.Mandant = null; //Force reload next time it's accessed.
                            this._mandantLoaded = false;
                            // Needed because the nested Mandant = null call reset _mandantId to 0;
                            // without it the new id would be lost.
                            _mandantId = value;
                            OnPropertyChanged("MandantId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the Mandant reference from a value, and can raise a property changed event.
        /// This is not normal behavior and should only be used when doing complete database reloads and coordinating the reload of foreign keys.
        /// </summary>
        /// <param name="value">Value to set the referenced object to.  Pass in null for empty or to 'unload' the value.</param>
        /// <param name="raisePropertyChanged">True to raise a property changed event.  You should almost never do this.</param>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            // Writes both fields directly. There is no Changed flag and no MandantId event, so a
            // reload does not make the row look edited.
            _mandant = value;
            if (value == null)
                _mandantId = 0;
            else
                _mandantId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Mandant");
        }

        #endregion
    
        #region Equality Methods
        public static bool BaseObjectEquals(UStVAWerte x, UStVAWerte y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(UStVAWerte x, UStVAWerte y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Also covers the case where both arguments are null.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }
            
            // The reference is compared by id. Two rows holding different Mandant instances with
            // equal Ids match, and so does a row with only the id set against a loaded one.
            if (!((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId))
            {
                return false;
            }
            // The checks run in this fixed order and stop at the first mismatch. ignoreProperty is
            // asked once for each name reached and skips that check when it returns true. For
            // example, n => n == "Wert" makes rows that differ only in Wert compare equal.
            if (!((ignoreProperty != null && ignoreProperty("Formualrart")) || x.Formualrart == y.Formualrart))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Zeitraum")) || x.Zeitraum == y.Zeitraum))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Kennzahl")) || x.Kennzahl == y.Kennzahl))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Wert")) || x.Wert == y.Wert))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("WertBemessung")) || x.WertBemessung == y.WertBemessung))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Text")) || x.Text == y.Text))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Zusatz")) || x.Zusatz == y.Zusatz))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Konsolidiert")) || x.Konsolidiert == y.Konsolidiert))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("KorrekturZM")) || x.KorrekturZM == y.KorrekturZM))
            {
                return false;
            }


            return true;
        }
        #endregion
    }
    #endregion
} //end of root namespace
#pragma warning restore CS0108
