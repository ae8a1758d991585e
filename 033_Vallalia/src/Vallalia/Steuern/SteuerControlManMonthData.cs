/*
 * Holds one monthly amount for a Mandant and Bereich, keyed by a packed year-month number that
 * Jahr and Monat split apart. Each property setter ignores an unchanged value; otherwise it stores
 * the value, sets the inherited Changed flag and raises PropertyChanged. The Mandant reference and
 * the MandantId key are kept in step by their setters, and the key getter prefers the loaded
 * reference's Id. BaseObjectEquals compares two instances property by property through the key
 * rather than the reference, and can skip properties by name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia.Steuern;

namespace Vallalia.Steuern
{
    [Serializable]
    public class SteuerControlManMonthData : BaseObject
    {
        Mandant _mandant;
        SteuerControlBereich _bereich;
        /// <summary>
        /// Year and month packed as year times 100 plus month, which Jahr and Monat read back; no
        /// setter checks the range.
        /// </summary>
        int _jahrMonat;
        decimal _betrag;
        
        /// <summary>
        ///   Initializes a new instance of the <see cref="SteuerControlManMonthData"/> class.
        /// </summary>
        public SteuerControlManMonthData()
        {
        }
        
        #region properties
        
        /// <summary>
        /// Gets or sets the Mandant.
        /// </summary>
        /// <value>The Mandant.</value>
        [Required(true)]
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
                if (!object.ReferenceEquals(_mandant, value))
                {
                    // The field is assigned before MandantId so that the MandantId setter finds a
                    // reference whose Id matches the new key and leaves it alone; listeners get
                    // the MandantId event before the Mandant event.
                    _mandant = value;
                    Changed = true;
                    // A null reference resets the key to 0.
                    MandantId = value != null ? value.Id : 0;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the Bereich.
        /// </summary>
        /// <value>The Bereich.</value>
        [Required(true)]
        public virtual SteuerControlBereich Bereich
        {
            get
            {
                return _bereich;
            }
            set
            {
                if (_bereich != value)
                {
                    _bereich = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("Bereich"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the JahrMonat.
        /// </summary>
        /// <value>The JahrMonat.</value>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int JahrMonat
        {
            get
            {
                return _jahrMonat;
            }
            set
            {
                if (_jahrMonat != value)
                {
                    _jahrMonat = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("JahrMonat"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the Betrag.
        /// </summary>
        /// <value>The Betrag.</value>
        [DisplayFormat("N0")]
        public virtual decimal Betrag
        {
            get
            {
                return _betrag;
            }
            set
            {
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }
        
        #endregion
        
        #region Referenced
        
        #region Mandant
        bool _mandantLoaded = false;
        
        /// <summary>
        /// Gets a value indicating whether the Mandant reference has been loaded from DB.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get
            {
                return _mandantLoaded;
            }
            set
            {
                _mandantLoaded = value;
            }
        }
        
        long _mandantId;
        
        /// <summary>
        /// Gets or sets the Mandant id.
        /// This foreign key property can be set to save memory by avoiding network transmission of redundantly requested referenced objects.
        /// </summary>
        /// <value>The Mandant id.</value>
        public virtual long MandantId
        {
            get
            {
                // A loaded reference wins, so the key follows the reference's current Id; with no
                // reference the stored key is returned.
                return Mandant?.Id ?? _mandantId;
            }
            set
            {
                if (_mandantId == value)
                    return;
                
                _mandantId = value;
                OnPropertyChanged("MandantId");
                // Changed is set only after the event, so handlers of this first MandantId event
                // still see the previous Changed state.
                Changed = true;
                
                // Wenn der Verweis gesetzt, die ID aber anders ist, dann geht das schief
                if (_mandant != null && _mandant.Id != value)
                {
                    // Clearing through the Mandant setter zeroes the key as a side effect: for a
                    // loaded Mandant with Id 3 and a new value 5, the field goes 5, then 0, and is
                    // restored to 5 two lines down.
                    Mandant = null;
                    MandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }
        
        /// <summary>
        /// Sets the reference and key together without touching Changed or MandantLoaded, and
        /// raises only the Mandant event when asked; a null value leaves the key at 0.
        /// </summary>
        internal protected void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
                _mandantId = 0;
            else
                _mandantId = value.Id;
            
            if (raisePropertyChanged)
                OnPropertyChanged("Mandant");
        }
        #endregion Mandant
        #endregion
        
        #region Helpers
        public static bool BaseObjectEquals(SteuerControlManMonthData x, SteuerControlManMonthData y)
        {
            return BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Returns true for the same instance or for two nulls, and false when only one is null;
        /// otherwise each listed property must match unless ignoreProperty returns true for its
        /// name.
        /// </summary>
        public static bool BaseObjectEquals(SteuerControlManMonthData x, SteuerControlManMonthData y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
                    
            // MandantId is compared instead of the reference, so an instance holding only the key
            // 7 equals one holding a loaded Mandant with Id 7.
            return (
                (ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId
            ) && (
                (ignoreProperty != null && ignoreProperty("Bereich")) || x.Bereich == y.Bereich
            ) && (
                (ignoreProperty != null && ignoreProperty("JahrMonat")) || x.JahrMonat == y.JahrMonat
            ) &&
                ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag);
        }
        
        public int Jahr
        {
            get
            {
                // Integer division drops the month part: 123405 gives 1234.
                return JahrMonat / 100;
            }
        }
        
        public int Monat
        {
            get
            {
                // The remainder keeps the last two digits: 123405 gives 5, and a stored month
                // above 12 is returned as it is.
                return JahrMonat % 100;
            }
        }
        #endregion
	}
}
