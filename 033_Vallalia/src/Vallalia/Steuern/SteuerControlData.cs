using System;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;
using Vallalia.Steuern;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Record for one Mandant, Jahr and Bereich that links the calculation document and its date.
    /// Each setter sets Changed and raises PropertyChanged only when the value really differs, so
    /// assigning the same value leaves the record unchanged.
    /// </summary>
    [Serializable]
    [DokumentActivatorAttribute("Vallalia.ComponentModel.SteuerControlDokumentActivator, Vallalia.SteuercontrolLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=c2a3f16698084010")]
    [DebuggerDisplay("{Bereich} {Jahr} {Berechnung}")]
    public class SteuerControlData : BaseObject
    {
        Mandant _mandant;
        short _jahr;
        SteuerControlBereich _bereich;
        DokBase _berechnung;
        DateTime _datumBerechnung;
        
        /// <summary>
        ///   Initializes a new instance of the <see cref="SteuerControlData"/> class.
        /// </summary>
        public SteuerControlData()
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
                // Compared by reference, not by Id, so a different instance with the same Id still
                // counts as a change and goes on to sync MandantId.
                if (!object.ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    // Keeps the foreign key in step with the reference. Clearing to null gives an
                    // Id of 0, and the MandantId setter then sees a null reference and keeps that
                    // 0.
                    MandantId = value != null ? value.Id : 0;
                    
                    // Raised after MandantId has been updated, so listeners of Mandant already
                    // read the new Id.
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the Jahr.
        /// </summary>
        /// <value>The Jahr.</value>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual short Jahr
        {
            get
            {
                return _jahr;
            }
            set
            {
                if (_jahr != value)
                {
                    _jahr = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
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
        /// Gets or sets the Berechnung.
        /// </summary>
        /// <value>The Berechnung.</value>
        [FullDisplayName("Steuerberechnung")]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase Berechnung
        {
            get
            {
                return _berechnung;
            }
            set
            {
                // Same reference comparison as Mandant: another instance with the same Id is still
                // assigned and reported.
                if (!object.ReferenceEquals(_berechnung, value))
                {
                    _berechnung = value;
                    Changed = true;
                    // Keeps BerechnungId in step; null gives 0.
                    BerechnungId = value != null ? value.Id : 0;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DatumBerechnung.
        /// </summary>
        /// <value>The DatumBerechnung.</value>
        public virtual DateTime DatumBerechnung
        {
            get
            {
                return _datumBerechnung;
            }
            set
            {
                if (_datumBerechnung != value)
                {
                    _datumBerechnung = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumBerechnung"));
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
                // The loaded reference wins over the stored key. While Mandant is set, this
                // returns its Id even if _mandantId was never written.
                return Mandant?.Id ?? _mandantId;
            }
            set
            {
                // Compares against the stored key, not the getter, so setting the Id the reference
                // already has, while _mandantId is stale, still writes and marks the record
                // changed.
                if (_mandantId == value)
                    return;
                
                _mandantId = value;
                OnPropertyChanged("MandantId");
                Changed = true;
                
                // Wenn der Verweis gesetzt, die ID aber anders ist, dann geht das schief
                if (_mandant != null && _mandant.Id != value)
                {
                    Mandant = null;
                    // Marks the reference as not loaded so it is fetched again for the new key.
                    MandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }
        
        /// <summary>
        /// Sets reference and key together without touching Changed and without going through the
        /// MandantId setter, for filling from storage. PropertyChanged for Mandant only when asked;
        /// none is raised for MandantId.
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
        
        #region Berechnung
        bool _berechnungLoaded = false;
        
        /// <summary>
        /// Gets a value indicating whether the Berechnung reference has been loaded from DB.
        /// </summary>
        [Browsable(false)]
        public bool BerechnungLoaded
        {
            get
            {
                return _berechnungLoaded;
            }
            set
            {
                _berechnungLoaded = value;
            }
        }
        
        long _berechnungId;
        
        /// <summary>
        /// Gets or sets the Berechnung id.
        /// This foreign key property can be set to save memory by avoiding network transmission of redundantly requested referenced objects.
        /// </summary>
        /// <value>The Berechnung id.</value>
        public virtual long BerechnungId
        {
            get
            {
                // Loaded reference wins over the stored key, as with MandantId.
                return Berechnung?.Id ?? _berechnungId;
            }
            set
            {
                if (_berechnungId == value)
                    return;
                
                _berechnungId = value;
                OnPropertyChanged("BerechnungId");
                Changed = true;
                
                // Wenn der Verweis gesetzt, die ID aber anders ist, dann geht das schief
                if (_berechnung != null && _berechnung.Id != value)
                {
                    Berechnung = null;
                    BerechnungLoaded = false;
                    _berechnungId = value;
                    OnPropertyChanged("BerechnungId");
                }
            }
        }

        /// <summary>
        /// Counterpart of SetMandant for the document: no Changed flag and no BerechnungId
        /// notification.
        /// </summary>
        internal protected void SetBerechnung(DokBase value, bool raisePropertyChanged)
        {
            _berechnung = value;
            if (value == null)
                _berechnungId = 0;
            else
                _berechnungId = value.Id;
            
            if (raisePropertyChanged)
                OnPropertyChanged("Berechnung");
        }
        #endregion Berechnung
        #endregion
        #region Helpers
        /// <summary>
        /// Compares with treatNullAndEmptyArrayAsEqual set to true. That flag is not read by the
        /// comparison below, since the record has no array fields.
        /// </summary>
        public static bool BaseObjectEquals(SteuerControlData x, SteuerControlData y)
        {
            return BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Field-by-field equality on stored values; references are compared through their Ids
        /// only. ignoreProperty receives a property name and skips that field when it returns true.
        /// Two nulls are equal, one null is not.
        /// </summary>
        public static bool BaseObjectEquals(SteuerControlData x, SteuerControlData y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
                    
            return (
                (ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId
            ) && (
                (ignoreProperty != null && ignoreProperty("Jahr")) || x.Jahr == y.Jahr
            ) && (
                (ignoreProperty != null && ignoreProperty("Bereich")) || x.Bereich == y.Bereich
            ) && (
                (ignoreProperty != null && ignoreProperty("BerechnungId")) || x.BerechnungId == y.BerechnungId
            ) &&
                ((ignoreProperty != null && ignoreProperty("DatumBerechnung")) || x.DatumBerechnung == y.DatumBerechnung);
        }
        #endregion
	}
}
