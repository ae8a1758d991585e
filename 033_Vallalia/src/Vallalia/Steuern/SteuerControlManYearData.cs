/*
 * Holds one record per Mandant, Bereich and Jahr, made up of seven dates and an amount. Each
 * setter stores only a changed value, sets the inherited Changed flag and raises PropertyChanged
 * with the property's name. Mandant and MandantId are kept consistent by their setters, with the
 * loaded reference taking precedence when the key is read, while SetMandant assigns both without
 * change tracking. BaseObjectEquals compares two records property by property with an optional
 * name filter. HasValue reports whether any date has been filled in or the amount is nonzero.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia.Steuern;

namespace Vallalia.Steuern
{
    [Serializable]
    public class SteuerControlManYearData : BaseObject
    {
        Mandant _mandant;
        SteuerControlBereich _bereich;
        short _jahr;
        /// <summary>
        /// Unset dates stay at default(DateTime), which equals DateTime.MinValue; HasValue relies
        /// on this to tell a filled date from an empty one.
        /// </summary>
        DateTime _datumErstellung;
        DateTime _datumFreigabebrief;
        DateTime _datumVersandfreigabe;
        DateTime _datumElsterversand;
        DateTime _datumBescheidElektr;
        DateTime _datumPapierBescheid;
        DateTime _datumLStErm;
        /// <summary>
        /// Betrag counts toward HasValue only when nonzero, so an amount of 0 looks the same as no
        /// amount.
        /// </summary>
        decimal _betrag;
        
        /// <summary>
        ///   Initializes a new instance of the <see cref="SteuerControlManYearData"/> class.
        /// </summary>
        public SteuerControlManYearData()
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
                    // Assigning the field first means the MandantId setter on the next line checks
                    // the new reference, whose Id equals the new key, and so does not clear it.
                    _mandant = value;
                    Changed = true;
                    // Going through the MandantId property rather than the field also raises its
                    // change event; a null Mandant sets the key to 0.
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
                // What counts as a change depends on how the != operator behaves for
                // SteuerControlBereich.
                if (_bereich != value)
                {
                    _bereich = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("Bereich"));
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
                // Jahr is a short, so it cannot hold a year above 32767.
                if (_jahr != value)
                {
                    _jahr = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DatumErstellung.
        /// </summary>
        /// <value>The DatumErstellung.</value>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumErstellung
        {
            get
            {
                return _datumErstellung;
            }
            set
            {
                // DateTime equality compares ticks only, so assigning the same instant with a
                // different Kind raises no event and leaves Changed untouched; the same holds for
                // every date setter below.
                if (_datumErstellung != value)
                {
                    _datumErstellung = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumErstellung"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DatumFreigabebrief.
        /// </summary>
        /// <value>The DatumFreigabebrief.</value>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumFreigabebrief
        {
            get
            {
                return _datumFreigabebrief;
            }
            set
            {
                // The comparison includes the time of day, so a value that differs only in its
                // time still counts as a change, even though the dd.MM.yyyy display hides that
                // difference.
                if (_datumFreigabebrief != value)
                {
                    _datumFreigabebrief = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumFreigabebrief"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DatumVersandfreigabe.
        /// </summary>
        /// <value>The DatumVersandfreigabe.</value>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumVersandfreigabe
        {
            get
            {
                return _datumVersandfreigabe;
            }
            set
            {
                if (_datumVersandfreigabe != value)
                {
                    _datumVersandfreigabe = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumVersandfreigabe"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DatumElsterversand.
        /// </summary>
        /// <value>The DatumElsterversand.</value>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumElsterversand
        {
            get
            {
                return _datumElsterversand;
            }
            set
            {
                if (_datumElsterversand != value)
                {
                    _datumElsterversand = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumElsterversand"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DatumBescheidElektr.
        /// </summary>
        /// <value>The DatumBescheidElektr.</value>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumBescheidElektr
        {
            get
            {
                return _datumBescheidElektr;
            }
            set
            {
                if (_datumBescheidElektr != value)
                {
                    _datumBescheidElektr = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumBescheidElektr"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DatumPapierBescheid.
        /// </summary>
        /// <value>The DatumPapierBescheid.</value>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumPapierBescheid
        {
            get
            {
                return _datumPapierBescheid;
            }
            set
            {
                if (_datumPapierBescheid != value)
                {
                    _datumPapierBescheid = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumPapierBescheid"));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the DatumLStErm.
        /// </summary>
        /// <value>The DatumLStErm.</value>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime DatumLStErm
        {
            get
            {
                return _datumLStErm;
            }
            set
            {
                if (_datumLStErm != value)
                {
                    _datumLStErm = value;
                    Changed = true;
                    
                    OnPropertyChanged(new PropertyChangedEventArgs("DatumLStErm"));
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
                // Decimal equality ignores scale, so setting 1.0 over 1.00 counts as no change.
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
                // Plain flag with no change tracking and no event; MandantId clears it when it
                // drops a mismatching reference.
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
                // Reads the loaded reference's Id first and falls back to the stored key only when
                // no Mandant is attached.
                return Mandant?.Id ?? _mandantId;
            }
            set
            {
                // Setting the key to the value the field already holds does nothing, even if a
                // loaded Mandant has a different Id.
                if (_mandantId == value)
                    return;
                
                _mandantId = value;
                OnPropertyChanged("MandantId");
                // Changed is set after the event, so handlers of this first MandantId event still
                // see the previous Changed state.
                Changed = true;
                
                // Wenn der Verweis gesetzt, die ID aber anders ist, dann geht das schief
                if (_mandant != null && _mandant.Id != value)
                {
                    // Clearing through the Mandant setter also runs MandantId = 0, so for a new
                    // key 5 against a loaded Id 3 the field goes 5, then 0, and is set back to 5
                    // two lines down, with MandantId raised each time.
                    Mandant = null;
                    // The reference is no longer marked as loaded once it has been dropped for the
                    // new key.
                    MandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }
        
        /// <summary>
        /// Writes the reference and key straight into the fields, bypassing the equality checks,
        /// the Changed flag and MandantLoaded; with raisePropertyChanged false, no event is raised
        /// at all.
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
        /// <summary>
        /// Passes true for treatNullAndEmptyArrayAsEqual and no ignore filter, so every property is
        /// compared.
        /// </summary>
        public static bool BaseObjectEquals(SteuerControlManYearData x, SteuerControlManYearData y)
        {
            return BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// The same instance or two nulls give true, and exactly one null gives false; every
        /// remaining property must be equal unless ignoreProperty names it.
        /// </summary>
        public static bool BaseObjectEquals(SteuerControlManYearData x, SteuerControlManYearData y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
                    
            // The comparison goes through MandantId, so records pointing at different Mandant
            // instances with the same Id count as equal; && stops at the first differing property,
            // so ignoreProperty is not queried for the rest.
            return (
                (ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId
            ) && (
                (ignoreProperty != null && ignoreProperty("Bereich")) || x.Bereich == y.Bereich
            ) && (
                (ignoreProperty != null && ignoreProperty("Jahr")) || x.Jahr == y.Jahr
            ) && (
                (ignoreProperty != null && ignoreProperty("DatumErstellung")) || x.DatumErstellung == y.DatumErstellung
            ) && (
                (ignoreProperty != null && ignoreProperty("DatumFreigabebrief")) || x.DatumFreigabebrief == y.DatumFreigabebrief
            ) && (
                (ignoreProperty != null && ignoreProperty("DatumVersandfreigabe")) || x.DatumVersandfreigabe == y.DatumVersandfreigabe
            ) && (
                (ignoreProperty != null && ignoreProperty("DatumElsterversand")) || x.DatumElsterversand == y.DatumElsterversand
            ) && (
                (ignoreProperty != null && ignoreProperty("DatumBescheidElektr")) || x.DatumBescheidElektr == y.DatumBescheidElektr
            ) && (
                (ignoreProperty != null && ignoreProperty("DatumPapierBescheid")) || x.DatumPapierBescheid == y.DatumPapierBescheid
            ) && (
                (ignoreProperty != null && ignoreProperty("DatumLStErm")) || x.DatumLStErm == y.DatumLStErm
            ) &&
                ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag);
        }
        
        /// <summary>
        /// Mandant, Bereich and Jahr are not considered, so a new record with only those set
        /// reports false.
        /// </summary>
        public bool HasValue
        {
            get
            {
                // Any of the seven dates later than DateTime.MinValue, or a nonzero Betrag, makes
                // this true; a newly constructed record has every date at MinValue and Betrag at
                // 0, so it starts out false.
                return DatumErstellung > DateTime.MinValue || DatumFreigabebrief > DateTime.MinValue || DatumVersandfreigabe > DateTime.MinValue || DatumElsterversand > DateTime.MinValue || DatumBescheidElektr > DateTime.MinValue || DatumPapierBescheid > DateTime.MinValue || DatumLStErm > DateTime.MinValue || Betrag != 0M;
            }
        }
        #endregion
	}
}
