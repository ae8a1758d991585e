/*
 * Links an address code to a Person, together with an import company id, a client number and a
 * sync direction, as a persistable Vallalia.BaseObject. Each setter writes its field only when the
 * value differs, then sets Changed and raises PropertyChanged, so assigning an unchanged value
 * leaves the object untouched. The Person object and PersonId are kept in step. Setting the object
 * updates the id, setting a different id drops the loaded object, and SetPerson fills both without
 * marking the object changed. BaseObjectEquals compares stored values and uses PersonId rather
 * than the Person instance.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    public class AdresseToPerson: Vallalia.BaseObject
    {
        #region Fields...
        private string _adresscode;
        /// <summary>
        /// Loaded Person object. It may be null while only _personId is known.
        /// </summary>
        private Person _person;
        private long _importFirmaId;
        private int _mandantennummer;
        private AdressePersonSynchroRichtung _synchronisationsart;
        /// <summary>
        /// Loaded flag for the Person reference. The PersonId setter resets it to false when it
        /// drops the object; otherwise it changes only through PersonLoaded.
        /// </summary>
        private bool _personLoaded;
        /// <summary>
        /// Person id kept for when no Person object is loaded. The PersonId getter returns the
        /// loaded object's Id instead whenever one is present.
        /// </summary>
        private long _personId;
        #endregion

        #region Constructors
        #endregion

        #region Non-Database Properties

        #endregion

        #region Referred Objects...
        #endregion

        #region Object References...
        #endregion

        #region Public Properties

        [Required(true)]
        public virtual string Adresscode
        {
            get { return _adresscode; }
            set 
            { 
                if (_adresscode != value)
                {
                    _adresscode = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Adresscode"));
                }
            }
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Person Person
        {
            get { return _person; }
            set 
            { 
                // Assigning the object also pushes its Id, or 0 for null, through the PersonId
                // setter. That setter raises its own PersonId notification before the Person
                // notification below.
                if (_person != value)
                {
                    _person = value; 
                    Changed = true;
                    PersonId = (value == null) ? 0 : value.Id;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Person"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual long ImportFirmaId
        {
            get { return _importFirmaId; }
            set 
            { 
                if (_importFirmaId != value)
                {
                    _importFirmaId = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ImportFirmaId"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Mandantennummer
        {
            get { return _mandantennummer; }
            set 
            { 
                if (_mandantennummer != value)
                {
                    _mandantennummer = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandantennummer"));
                }
            }
        }

        public virtual AdressePersonSynchroRichtung Synchronisationsart
        {
            get { return _synchronisationsart; }
            set 
            { 
                if (_synchronisationsart != value)
                {
                    _synchronisationsart = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Synchronisationsart"));
                }
            }
        }


        #endregion

        #region "Public Shadowing-Properties"
        #region Referred Objects ...
        #region Person
        [Browsable(false)]
        public bool PersonLoaded
        {
            get { return _personLoaded; }
            set { _personLoaded = value;}
        }


        public virtual long PersonId
        {
            get
            {
                // A loaded Person takes precedence, so its Id is returned even if _personId holds
                // another value.
                if (this.Person != null)
                    return this.Person.Id;
                return _personId;
            }
            set
            {
                // Example: a Person with Id 7 is loaded and PersonId is set to 9. The field
                // becomes 9, then clearing Person runs PersonId = 0 through this setter. The field
                // is therefore set back to 9 below and PersonId is raised again, and the getter
                // then returns 9 because no object is loaded.
                if (_personId == value)
                    return;
                
                _personId = value;
                OnPropertyChanged("PersonId");
                Changed = true;
                if (_person != null && _person.Id != value)
                {
                    Person = null;
                    _personLoaded = false;
                    _personId = value;
                    OnPropertyChanged("PersonId");
                }
            }
        }

        /// <summary>
        /// Writes the object and id fields directly, bypassing both setters. Changed is not set,
        /// PersonLoaded is untouched, and no PersonId event is raised; the Person event is raised
        /// only when requested.
        /// </summary>
        protected internal void SetPerson(Person value, bool raisePropertyChanged)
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
        #endregion
        #region Non-Database mirroring ...
        #endregion
        #region Managed manyToMany ...
        #endregion
        #endregion

        #region BaseObjectEquals
        /// <summary>
        /// Passes true and no ignore predicate, so all five properties must match.
        /// </summary>
        public static bool BaseObjectEquals(AdresseToPerson x, AdresseToPerson y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// Same reference, or both null, gives true, while exactly one null gives false. Each
        /// property is either skipped when ignoreProperty returns true for its name, or must be
        /// equal. Strings compare by value with ==, so null and empty differ. The person is
        /// compared through PersonId, so two links to distinct Person instances with the same Id
        /// count as equal.
        /// </summary>
        public static bool BaseObjectEquals(AdresseToPerson x, AdresseToPerson y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if ((x == null) || (y == null))
                return false;
            if (((ignoreProperty != null && ignoreProperty("Adresscode")) || (x.Adresscode == y.Adresscode)))
            {
                if (((ignoreProperty != null && ignoreProperty("PersonId")) || (x.PersonId == y.PersonId)))
                {
                    if (((ignoreProperty != null && ignoreProperty("ImportFirmaId")) || (x.ImportFirmaId == y.ImportFirmaId)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("Mandantennummer")) || (x.Mandantennummer == y.Mandantennummer)))
                        {
                            if (((ignoreProperty != null && ignoreProperty("Synchronisationsart")) || (x.Synchronisationsart == y.Synchronisationsart)))
                                return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
