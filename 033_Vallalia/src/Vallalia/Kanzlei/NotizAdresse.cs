/*
 * Links one Notiz to an address given by Adresscode, with a BereichNr and an IsStandard flag.
 * Scalar setters store only on a real change, then set Changed and raise PropertyChanged. The
 * Notiz reference is mirrored into NotizId in both directions, and SetNotiz attaches an object
 * without marking the row changed. BaseObjectEquals matches two rows by NotizId and the three
 * scalar values, skipping any name the optional predicate accepts.
 */
using System;
using System.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
    [System.SerializableAttribute()]
    public class NotizAdresse : Vallalia.BaseObject
    {
        
        /// <summary>
        /// _notiz and _notizId form one reference. NotizId reports _notiz.Id while an object is
        /// attached and _notizId otherwise, with 0 standing for no reference.
        /// </summary>
        private Vallalia.Kanzlei.NotizBase _notiz;        
        private string _adresscode;        
        private int _bereichNr;        
        private bool _isStandard;
        private bool _notizLoaded;

        private long _notizId;

        public NotizAdresse()
        {
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [Vallalia.ComponentModel.ListBrowsableAttribute(false)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.NotizBase Notiz
        {
            get
            {
                return _notiz;
            }
            set
            {
                // Object identity decides the change. Because the field is assigned first, the
                // NotizId call below keeps the new object, since its Id matches.
                if (!ReferenceEquals(_notiz, value))
                {
                    _notiz = value;
                    Changed = true;
                    NotizId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Notiz"));
                }
            }
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual string Adresscode
        {
            get
            {
                return _adresscode;
            }
            set
            {
                // Strings compare by value here, so an equal code raises no event and leaves
                // Changed as it was.
                if (_adresscode != value)
                {
                    _adresscode = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Adresscode"));
                }
            }
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int BereichNr
        {
            get
            {
                return _bereichNr;
            }
            set
            {
                if (_bereichNr != value)
                {
                    _bereichNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BereichNr"));
                }
            }
        }
        
        /// <summary>
        /// The value is shown through a custom type converter, but the stored value is a plain
        /// bool.
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool IsStandard
        {
            get
            {
                return _isStandard;
            }
            set
            {
                if (_isStandard != value)
                {
                    _isStandard = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsStandard"));
                }
            }
        }

        #region Replacement for Reference Loaded-Property
        [System.ComponentModel.Browsable(false)]
        public bool NotizLoaded
        {
            get 
            {
                return _notizLoaded;
            }
            set
            {
                _notizLoaded = value;
            }
        }
        #endregion

        #region Replacement for Reference Id-Property
        public virtual long NotizId
        {
            get
            {
                // Prefers the attached object's Id over the stored field.
                return Notiz != null ? Notiz.Id : _notizId;
            }
            set
            {
                if (_notizId!=value)
                {
                    _notizId = value;
                    OnPropertyChanged("NotizId");
                    Changed = true;
                    
                    // Example: a Notiz with Id 3 is attached and NotizId is set to 8. The setter
                    // stores 8; nulling Notiz then writes 0 through this setter. The following
                    // lines put 8 back and clear NotizLoaded, leaving no object and id 8.
                    if (_notiz != null && _notiz.Id!=value)                    
                    {
                        Notiz = null;
                        _notizLoaded = false;
                        _notizId = value;
                        OnPropertyChanged("NotizId");
                    }

                }
            }
        }
        /// <summary>
        /// Writes the object and id directly, without Changed, the equality guard or the detach
        /// logic. Null gives id 0, and only the Notiz event is optionally raised.
        /// </summary>
        protected internal void SetNotiz(Vallalia.Kanzlei.NotizBase value, bool raisePropertyChanged)
        {
            _notiz = value;
            if (value == null)
                _notizId = 0;
            else
                _notizId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Notiz");
        }

        #endregion

        /// <summary>
        /// Shortcut that compares every field with no predicate.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizAdresse x, Vallalia.Kanzlei.NotizAdresse y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizAdresse x, Vallalia.Kanzlei.NotizAdresse y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) 
                        || (y == null)))
            {
                return false;
            }
            // Each test is predicate-accepts-name OR values-equal. The first failing field ends
            // the chain with false.
            if (((ignoreProperty != null) 
                        && ignoreProperty("NotizId") 
                        || (x.NotizId == y.NotizId)))
            {
                // Adresscode uses ordinal string equality, so codes that differ only in case do
                // not match.
                if (((ignoreProperty != null) 
                            && ignoreProperty("Adresscode") 
                            || (x.Adresscode == y.Adresscode)))
                {
                    if (((ignoreProperty != null) 
                                && ignoreProperty("BereichNr") 
                                || (x.BereichNr == y.BereichNr)))
                    {
                        if (((ignoreProperty != null) 
                                    && ignoreProperty("IsStandard") 
                                    || (x.IsStandard == y.IsStandard)))
                        {
                            return true;
                        }
                    }
                }
            }
            // Any compared field that differs ends here.
            return false;
        }
        
    }
}
