/*
 * Links a Person to a KundeninfoGruppe and adds a Sortindex. Both links are kept as object and
 * long id. Assigning an object writes its Id, and assigning a differing id drops the object, so
 * the id getters follow the linked object while one is set. All public setters notify and set
 * Changed only on a real change, while SetPerson and SetKundeninfoGruppe assign without setting
 * Changed. BaseObjectEquals compares both ids and the Sortindex.
 */
using System;
using System.ComponentModel;

using Vallalia;
using Vallalia.Core;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [Serializable]
    public class KundeninfoGruppePerson : BaseObject
    {
   
        #region Properties
	
        private Person _person;
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Person Person
        {
            get { return _person; }
            set 
            {
                // The field is assigned before PersonId so that the id setter finds a matching Id
                // and keeps the new link; null gives id 0.
                if(_person != value)
                {
                    _person = value;
                    Changed = true;
                    this.PersonId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }

        private KundeninfoGruppe _kundeninfoGruppe;
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual KundeninfoGruppe KundeninfoGruppe
        {
            get { return _kundeninfoGruppe; }
            set 
            {
                // Field first for the same reason; the KundeninfoGruppeId setter then leaves the
                // new group linked.
                if(_kundeninfoGruppe != value)
                {
                    _kundeninfoGruppe = value;
                    Changed = true;
                    this.KundeninfoGruppeId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("KundeninfoGruppe"));
                }
            }
        }


        /// <summary>
        /// Unlike the two links, Sortindex is not marked required; it does take part in
        /// BaseObjectEquals.
        /// </summary>
        private int _sortindex;
        [DisplayFormat("0.")]
        public virtual int Sortindex
        {
            get { return _sortindex; }
            set 
            {
                if(_sortindex != value)
                {
                    _sortindex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sortindex"));
                }
            }
        }
   
        private bool _personLoaded;
        [Browsable(false)]
        public bool PersonLoaded
        {
            get { return _personLoaded; }
            set { _personLoaded = value; }
        }
        
        private long _personId;
        public virtual long PersonId
        {
            // While a Person is linked, its Id is returned instead of the stored field.
            get { return (Person == null ? _personId : Person.Id); }
            set
            {
                if (_personId == value) return;
                _personId = value;
                OnPropertyChanged("PersonId");
                Changed = true;
                // Drops a linked Person whose Id differs. Example: Person Id 4 is linked and the
                // value is 9. Clearing Person resets the id to 0, so 9 is written back and
                // PersonLoaded is cleared.
                if (_person != null && _person.Id != value)
                { // unlink object
                    Person = null;
                    _personLoaded = false;
                    _personId = value;
                    OnPropertyChanged("PersonId");
                }
            }
        }
        /// <summary>
        /// Assigns the Person and its id without setting Changed or PersonLoaded; the "Person"
        /// notification is raised only on request.
        /// </summary>
        protected internal void SetPerson(Person value, bool raisePropertyChanged)
        {
            _person = value;
            if (value == null) _personId = 0;
            else _personId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Person");
        }
        
        
        
        private bool _kundeninfoGruppeLoaded;
        [Browsable(false)]
        public bool KundeninfoGruppeLoaded
        {
            get { return _kundeninfoGruppeLoaded; }
            set { _kundeninfoGruppeLoaded = value; }
        }
        
        private long _kundeninfoGruppeId;
        public virtual long KundeninfoGruppeId
        {
            // A linked group's Id takes precedence over the stored field.
            get { return (KundeninfoGruppe == null ? _kundeninfoGruppeId : KundeninfoGruppe.Id); }
            set
            {
                if (_kundeninfoGruppeId == value) return;
                _kundeninfoGruppeId = value;
                OnPropertyChanged("KundeninfoGruppeId");
                Changed = true;
                // Same unlink for the group: the Person-style reset to 0 is undone by storing
                // value again.
                if (_kundeninfoGruppe != null && _kundeninfoGruppe.Id != value)
                { // unlink object
                    KundeninfoGruppe = null;
                    _kundeninfoGruppeLoaded = false;
                    _kundeninfoGruppeId = value;
                    OnPropertyChanged("KundeninfoGruppeId");
                }
            }
        }
        /// <summary>
        /// Silent counterpart of the KundeninfoGruppe setter; Changed and KundeninfoGruppeLoaded
        /// stay as they are.
        /// </summary>
        protected internal void SetKundeninfoGruppe(KundeninfoGruppe value, bool raisePropertyChanged)
        {
            _kundeninfoGruppe = value;
            if (value == null) _kundeninfoGruppeId = 0;
            else _kundeninfoGruppeId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("KundeninfoGruppe");
        }
			
        #endregion Properties


        public KundeninfoGruppePerson()
        {
        }

   
        #region Methods

        /// <summary>
        /// Passes no ignore predicate, so PersonId, KundeninfoGruppeId and Sortindex must all
        /// match.
        /// </summary>
        public static bool BaseObjectEquals(KundeninfoGruppePerson x, KundeninfoGruppePerson y)
        {
            System.Predicate<string> predicate = null;
            return KundeninfoGruppePerson.BaseObjectEquals(x, y, true, predicate);
        }

        /// <summary>
        /// The same instance or two nulls count as equal, and one null as unequal. Each property is
        /// then compared unless ignoreProperty returns true for its name, stopping at the first
        /// mismatch.
        /// </summary>
        public static bool BaseObjectEquals(KundeninfoGruppePerson x, KundeninfoGruppePerson y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
                && ((ignoreProperty != null && ignoreProperty("KundeninfoGruppeId")) || x.KundeninfoGruppeId == y.KundeninfoGruppeId)
                && ((ignoreProperty != null && ignoreProperty("Sortindex")) || x.Sortindex == y.Sortindex);
        }
			
        #endregion Methods
    }
}
