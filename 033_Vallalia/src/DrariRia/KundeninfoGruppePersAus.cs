/*
 * Links one Person to one KundeninfoGruppe, both marked required, with no further data. Each side
 * is held as an object reference and as a long id. Setting a reference writes its Id, and setting
 * a different id clears the reference, so while an object is linked the id getters return that
 * object's Id. Setters raise PropertyChanged and set Changed only on a real change, whereas
 * SetPerson and SetKundeninfoGruppe assign without setting Changed. BaseObjectEquals treats two
 * links as equal when both ids match.
 */
using System;
using System.ComponentModel;

using Vallalia;
using Vallalia.Core;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [Serializable]
    public class KundeninfoGruppePersAus : BaseObject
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
                // The field is assigned before the id so that the PersonId setter sees a matching
                // Id and keeps the new Person; null gives id 0.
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
                // Same order as for Person: field first, then KundeninfoGruppeId.
                if(_kundeninfoGruppe != value)
                {
                    _kundeninfoGruppe = value;
                    Changed = true;
                    this.KundeninfoGruppeId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("KundeninfoGruppe"));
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
            // A linked Person's Id takes precedence over the stored field.
            get { return (Person == null ? _personId : Person.Id); }
            set
            {
                if (_personId == value) return;
                _personId = value;
                OnPropertyChanged("PersonId");
                Changed = true;
                // A new id that differs from the linked Person drops it. Example: a Person with Id
                // 3 is linked and the value is 8. Clearing Person resets the id to 0, so 8 is
                // stored again and PersonLoaded is cleared.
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
        /// Silent link: no Changed flag, PersonLoaded untouched, and a notification only if
        /// requested.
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
                // Same unlink for the group: clearing KundeninfoGruppe resets the id to 0, so
                // value is written back afterwards.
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
        /// Sets the group and its id like the setter would, but without marking Changed or touching
        /// KundeninfoGruppeLoaded.
        /// </summary>
        protected internal void SetKundeninfoGruppe(KundeninfoGruppe value, bool raisePropertyChanged)
        {
            _kundeninfoGruppe = value;
            if (value == null) _kundeninfoGruppeId = 0;
            else _kundeninfoGruppeId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("KundeninfoGruppe");
        }
			
        #endregion Properties


        public KundeninfoGruppePersAus()
        {
        }

   
        #region Methods

        /// <summary>
        /// Passes no ignore predicate, so both ids must match.
        /// </summary>
        public static bool BaseObjectEquals(KundeninfoGruppePersAus x, KundeninfoGruppePersAus y)
        {
            System.Predicate<string> predicate = null;
            return KundeninfoGruppePersAus.BaseObjectEquals(x, y, true, predicate);
        }

        /// <summary>
        /// The same instance or two nulls count as equal, and exactly one null as unequal. After
        /// that, PersonId and KundeninfoGruppeId are compared through their getters unless
        /// ignoreProperty returns true for that name.
        /// </summary>
        public static bool BaseObjectEquals(KundeninfoGruppePersAus x, KundeninfoGruppePersAus y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
                && ((ignoreProperty != null && ignoreProperty("KundeninfoGruppeId")) || x.KundeninfoGruppeId == y.KundeninfoGruppeId);
        }
			
        #endregion Methods
    }
}
