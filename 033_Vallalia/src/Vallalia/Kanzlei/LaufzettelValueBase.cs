/*
 * Stores one value entry tied to three required references, Laufzettel, WerteZeile and
 * DataDescription, and holds a text, a decimal and a date payload. Every property setter writes
 * only when the new value differs, then sets the inherited Changed flag and raises
 * PropertyChanged. Each reference is kept as an object field and a numeric id field. The object
 * setter pushes its Id into the Id property, the Id setter detaches an object whose Id no longer
 * matches, and a Set method attaches an object without marking the entry changed. BaseObjectEquals
 * compares two entries by ids and payload values, not by object identity.
 */
using System;
using System.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
    [System.SerializableAttribute()]
    public class LaufzettelValueBase : Vallalia.BaseObject
    {
        
        /// <summary>
        /// Each reference pairs an object field with an id field below. While the object field is
        /// non-null, its Id is what the Id getter reports; otherwise the id field is reported, with
        /// 0 meaning no reference.
        /// </summary>
        private Vallalia.Kanzlei.LaufzettelBase _laufzettel;
        private Vallalia.Kanzlei.LaufzettelRowValue _werteZeile;
        private Vallalia.Kanzlei.LaufzettelDataDesc _dataDescription;
        private string _valueText;        
        private decimal _valueNumeric;        
        private System.DateTime _valueDate;
        /// <summary>
        /// The Loaded flags are plain storage. In this class, only an Id setter writes one, and it
        /// resets the flag to false when it detaches an object whose Id no longer matches.
        /// </summary>
        private bool _laufzettelLoaded;

        private long _laufzettelId;

        private bool _werteZeileLoaded;

        private long _werteZeileId;

        private bool _dataDescriptionLoaded;

        private long _dataDescriptionId;

        public LaufzettelValueBase()
        {
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.LaufzettelBase Laufzettel
        {
            get
            {
                return _laufzettel;
            }
            set
            {
                // ReferenceEquals decides the change, so a different instance carrying the same Id
                // still counts as a change and marks the entry changed.
                if (!ReferenceEquals(_laufzettel, value))
                {
                    // The field is assigned before LaufzettelId. That way the Id setter finds the
                    // new object, sees that its Id matches, and leaves it attached. Assigning null
                    // yields id 0.
                    _laufzettel = value;
                    Changed = true;
                    LaufzettelId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Laufzettel"));
                }
            }
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.LaufzettelRowValue WerteZeile
        {
            get
            {
                return _werteZeile;
            }
            set
            {
                // The WerteZeile setter follows the same order as Laufzettel: the object field
                // first, then the id, then the WerteZeile event.
                if (!ReferenceEquals(_werteZeile, value))
                {
                    _werteZeile = value;
                    Changed = true;
                    WerteZeileId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("WerteZeile"));
                }
            }
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.LaufzettelDataDesc DataDescription
        {
            get
            {
                return _dataDescription;
            }
            set
            {
                // DataDescription uses the same identity check and the same field-before-id order.
                if (!ReferenceEquals(_dataDescription, value))
                {
                    _dataDescription = value;
                    Changed = true;
                    DataDescriptionId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("DataDescription"));
                }
            }
        }
        
        public virtual string ValueText
        {
            get
            {
                return _valueText;
            }
            set
            {
                // String != compares contents, so assigning an equal string held in another
                // instance stores nothing and raises no event.
                if (_valueText != value)
                {
                    _valueText = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ValueText"));
                }
            }
        }
        
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal ValueNumeric
        {
            get
            {
                return _valueNumeric;
            }
            set
            {
                // Decimal comparison is by value. Replacing 1.0m with 1.00m counts as equal, so
                // nothing is raised and the stored scale stays that of 1.0m.
                if (_valueNumeric != value)
                {
                    _valueNumeric = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ValueNumeric"));
                }
            }
        }
        
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormatAttribute("dd.MM.yyyy")]
        public virtual System.DateTime ValueDate
        {
            get
            {
                return _valueDate;
            }
            set
            {
                // DateTime != compares ticks only, so a value that differs just in Kind is not
                // stored.
                if (_valueDate != value)
                {
                    _valueDate = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ValueDate"));
                }
            }
        }

        #region Replacement for Reference Loaded-Property
        /// <summary>
        /// Browsable(false) keeps this flag out of property grids and similar designers.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool LaufzettelLoaded
        {
            get 
            {
                return _laufzettelLoaded;
            }
            set
            {
                _laufzettelLoaded = value;
            }
        }
        #endregion

        #region Replacement for Reference Id-Property
        public virtual long LaufzettelId
        {
            get
            {
                // The getter prefers the attached object's Id. An Id the object receives after
                // being assigned therefore shows here, and the stored field is used only while no
                // object is attached.
                return Laufzettel != null ? Laufzettel.Id : _laufzettelId;
            }
            set
            {
                // The guard tests the stored field, not the getter's result.
                if (_laufzettelId!=value)
                {
                    _laufzettelId = value;
                    OnPropertyChanged("LaufzettelId");
                    Changed = true;
                    
                    // An attached object whose Id differs from the new id is detached, so the
                    // object and the id do not end up disagreeing.
                    if (_laufzettel != null && _laufzettel.Id!=value)                    
                    {
                        // Trace: an object with Id 5 is attached and LaufzettelId is set to 7. The
                        // field becomes 7. Assigning null to Laufzettel then calls this setter
                        // with 0, which writes 0 and raises LaufzettelId, and the Laufzettel event
                        // follows.
                        Laufzettel = null;
                        _laufzettelLoaded = false;
                        // This puts 7 back after the nested call left 0 in the field and raises
                        // LaufzettelId once more. The final state is no object, id 7, and
                        // LaufzettelLoaded false.
                        _laufzettelId = value;
                        OnPropertyChanged("LaufzettelId");
                    }

                }
            }
        }
        /// <summary>
        /// Attaches an object and its Id directly to the fields. It skips the equality guard, the
        /// Changed flag, the Loaded flag and the Id setter's detach logic. Passing null leaves id
        /// 0.
        /// </summary>
        protected internal void SetLaufzettel(Vallalia.Kanzlei.LaufzettelBase value, bool raisePropertyChanged)
        {
            _laufzettel = value;
            if (value == null)
                _laufzettelId = 0;
            else
                _laufzettelId = value.Id;
            // Only the Laufzettel event is raised, and only on request; LaufzettelId raises
            // nothing here.
            if (raisePropertyChanged)
                OnPropertyChanged("Laufzettel");
        }

        #endregion
        #region Replacement for Reference Loaded-Property
        [System.ComponentModel.Browsable(false)]
        public bool WerteZeileLoaded
        {
            get 
            {
                return _werteZeileLoaded;
            }
            set
            {
                _werteZeileLoaded = value;
            }
        }
        #endregion

        #region Replacement for Reference Id-Property
        public virtual long WerteZeileId
        {
            get
            {
                // WerteZeileId uses the same scheme as LaufzettelId: the getter prefers the
                // object's Id, the setter detaches an object whose Id differs and restores the new
                // id after the nested null assignment.
                return WerteZeile != null ? WerteZeile.Id : _werteZeileId;
            }
            set
            {
                if (_werteZeileId!=value)
                {
                    _werteZeileId = value;
                    OnPropertyChanged("WerteZeileId");
                    Changed = true;
                    
                    if (_werteZeile != null && _werteZeile.Id!=value)                    
                    {
                        WerteZeile = null;
                        _werteZeileLoaded = false;
                        _werteZeileId = value;
                        OnPropertyChanged("WerteZeileId");
                    }

                }
            }
        }
        /// <summary>
        /// Direct attach for WerteZeile, as in SetLaufzettel; Changed is left untouched.
        /// </summary>
        protected internal void SetWerteZeile(Vallalia.Kanzlei.LaufzettelRowValue value, bool raisePropertyChanged)
        {
            _werteZeile = value;
            if (value == null)
                _werteZeileId = 0;
            else
                _werteZeileId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("WerteZeile");
        }

        #endregion
        #region Replacement for Reference Loaded-Property
        [System.ComponentModel.Browsable(false)]
        public bool DataDescriptionLoaded
        {
            get 
            {
                return _dataDescriptionLoaded;
            }
            set
            {
                _dataDescriptionLoaded = value;
            }
        }
        #endregion

        #region Replacement for Reference Id-Property
        public virtual long DataDescriptionId
        {
            get
            {
                // DataDescriptionId behaves like LaufzettelId, including detaching a mismatched
                // object and setting DataDescriptionLoaded to false.
                return DataDescription != null ? DataDescription.Id : _dataDescriptionId;
            }
            set
            {
                if (_dataDescriptionId!=value)
                {
                    _dataDescriptionId = value;
                    OnPropertyChanged("DataDescriptionId");
                    Changed = true;
                    
                    if (_dataDescription != null && _dataDescription.Id!=value)                    
                    {
                        DataDescription = null;
                        _dataDescriptionLoaded = false;
                        _dataDescriptionId = value;
                        OnPropertyChanged("DataDescriptionId");
                    }

                }
            }
        }
        /// <summary>
        /// Direct attach for DataDescription without Changed or the Id setter's checks. It raises
        /// only DataDescription, and only when requested.
        /// </summary>
        protected internal void SetDataDescription(Vallalia.Kanzlei.LaufzettelDataDesc value, bool raisePropertyChanged)
        {
            _dataDescription = value;
            if (value == null)
                _dataDescriptionId = 0;
            else
                _dataDescriptionId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("DataDescription");
        }

        #endregion

        /// <summary>
        /// Compares every field, passing treatNullAndEmptyArrayAsEqual as true and no predicate.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Kanzlei.LaufzettelValueBase x, Vallalia.Kanzlei.LaufzettelValueBase y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(Vallalia.Kanzlei.LaufzettelValueBase x, Vallalia.Kanzlei.LaufzettelValueBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, including both being null, is equal; a single null is unequal.
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) 
                        || (y == null)))
            {
                return false;
            }
            // Each test parses as (ignoreProperty != null && ignoreProperty(name)) || values
            // equal. A field therefore passes when the predicate names it or when its values
            // agree. With no predicate, every field is compared.
            if (((ignoreProperty != null) 
                        && ignoreProperty("LaufzettelId") 
                        || (x.LaufzettelId == y.LaufzettelId)))
            {
                // References are compared through their Id getters. An entry holding only a stored
                // id matches one with a loaded object carrying that Id.
                if (((ignoreProperty != null) 
                            && ignoreProperty("WerteZeileId") 
                            || (x.WerteZeileId == y.WerteZeileId)))
                {
                    if (((ignoreProperty != null) 
                                && ignoreProperty("DataDescriptionId") 
                                || (x.DataDescriptionId == y.DataDescriptionId)))
                    {
                        // String == is ordinal and case-sensitive. Two nulls match, but null and
                        // empty do not.
                        if (((ignoreProperty != null) 
                                    && ignoreProperty("ValueText") 
                                    || (x.ValueText == y.ValueText)))
                        {
                            // Decimal equality ignores scale, so 2.50m matches 2.5m.
                            if (((ignoreProperty != null) 
                                        && ignoreProperty("ValueNumeric") 
                                        || (x.ValueNumeric == y.ValueNumeric)))
                            {
                                // DateTime == compares ticks and ignores Kind.
                                if (((ignoreProperty != null) 
                                            && ignoreProperty("ValueDate") 
                                            || (x.ValueDate == y.ValueDate)))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // Reached as soon as any compared field differs.
            return false;
        }
        
    }
}
