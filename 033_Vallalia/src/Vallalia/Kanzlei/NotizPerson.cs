/*
 * Joins one Notiz to one person record and adds an IsStandard flag. Both references keep an object
 * field and an id field in step. The object setter pushes the object's Id into the Id property,
 * the Id setter detaches an object whose Id no longer matches, and SetNotiz and SetPerson attach
 * without touching Changed. Other setters change state only when the value differs, then set
 * Changed and raise PropertyChanged. BaseObjectEquals compares two links by NotizId, PersonId and
 * IsStandard.
 */
using System;
using System.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
    [System.SerializableAttribute()]
    public class NotizPerson : Vallalia.BaseObject
    {
        
        private Vallalia.Kanzlei.NotizBase _notiz;
        /// <summary>
        /// _person is typed DrariRia.Person. Only its Id is read in this class.
        /// </summary>
        private DrariRia.Person _person;        
        private bool _isStandard;
        private bool _notizLoaded;

        private long _notizId;

        /// <summary>
        /// The Loaded flags are plain storage; only the matching Id setter writes them, setting
        /// them to false on detach.
        /// </summary>
        private bool _personLoaded;

        private long _personId;

        public NotizPerson()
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
                // The field is set before NotizId so the Id setter sees a matching Id and keeps
                // the new object.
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
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Person Person
        {
            get
            {
                return _person;
            }
            set
            {
                // A different Person instance, even with the same Id, counts as a change. The
                // field is set before PersonId, so the id setter sees a match and keeps the
                // object.
                if (!ReferenceEquals(_person, value))
                {
                    _person = value;
                    Changed = true;
                    PersonId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }
        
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
                // Prefers the attached Notiz's Id; the stored field is used only while no object
                // is attached.
                return Notiz != null ? Notiz.Id : _notizId;
            }
            set
            {
                if (_notizId!=value)
                {
                    _notizId = value;
                    OnPropertyChanged("NotizId");
                    Changed = true;
                    
                    // A Notiz whose Id differs from the new id is detached.
                    if (_notiz != null && _notiz.Id!=value)                    
                    {
                        Notiz = null;
                        _notizLoaded = false;
                        // The nested Notiz = null drove the field to 0, so the new id is written
                        // back here.
                        _notizId = value;
                        OnPropertyChanged("NotizId");
                    }

                }
            }
        }
        /// <summary>
        /// Attaches without Changed or detach logic. Null leaves NotizId at 0, and only the Notiz
        /// event is optionally raised.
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
        #region Replacement for Reference Loaded-Property
        [System.ComponentModel.Browsable(false)]
        public bool PersonLoaded
        {
            get 
            {
                return _personLoaded;
            }
            set
            {
                _personLoaded = value;
            }
        }
        #endregion

        #region Replacement for Reference Id-Property
        public virtual long PersonId
        {
            get
            {
                // Prefers the attached Person's Id over the stored field.
                return Person != null ? Person.Id : _personId;
            }
            set
            {
                if (_personId!=value)
                {
                    _personId = value;
                    OnPropertyChanged("PersonId");
                    Changed = true;
                    
                    // Example: a Person with Id 20 is attached and PersonId is set to 21. The
                    // field becomes 21, and Person is set to null, which drives PersonId to 0.
                    // These lines then restore 21 and clear PersonLoaded. In total, PersonId
                    // events fire three times and the Person event once.
                    if (_person != null && _person.Id!=value)                    
                    {
                        Person = null;
                        _personLoaded = false;
                        _personId = value;
                        OnPropertyChanged("PersonId");
                    }

                }
            }
        }
        /// <summary>
        /// Attaches a person directly, so the row is not marked changed. Null leaves PersonId at 0.
        /// </summary>
        protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged)
        {
            _person = value;
            if (value == null)
                _personId = 0;
            else
                _personId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Person");
        }

        #endregion

        /// <summary>
        /// Compares all three fields with no predicate.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizPerson x, Vallalia.Kanzlei.NotizPerson y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizPerson x, Vallalia.Kanzlei.NotizPerson y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
            if (((ignoreProperty != null) 
                        && ignoreProperty("NotizId") 
                        || (x.NotizId == y.NotizId)))
            {
                // Ids are compared through the getters. A link with a loaded Person matches one
                // holding only the same stored id.
                if (((ignoreProperty != null) 
                            && ignoreProperty("PersonId") 
                            || (x.PersonId == y.PersonId)))
                {
                    if (((ignoreProperty != null) 
                                && ignoreProperty("IsStandard") 
                                || (x.IsStandard == y.IsStandard)))
                    {
                        return true;
                    }
                }
            }
            // Any differing, non-ignored field ends here.
            return false;
        }
        
    }
}
