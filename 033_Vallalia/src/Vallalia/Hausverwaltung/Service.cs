/*
 * Keeps a change-tracked record that ties an Objekt to a DrariRia.Person and holds two strings,
 * Beschreibung and Kommentar. Every string and reference setter raises PropertyChanged and sets
 * Changed only when the value differs. Both references are marked Required and cascade-on-delete,
 * and each is mirrored by a long id. The id reads from the attached instance when there is one and
 * otherwise from its own field. BaseObjectEquals compares the two ids and both strings.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
namespace Vallalia.Hausverwaltung
{
    [Serializable()]
    public class Service : BaseObject
    {
    
        
        private Objekt _objekt;
        
        private DrariRia.Person _person;
        
        private string _beschreibung;
        
        private string _kommentar;
        
        public Service()
        {
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt
        {
            get
            {
                return this._objekt;
            }
            set
            {
                if (((object)this._objekt != (object)value))
                {
                    this._objekt = value;
                    this.Changed = true;
                    // Called after _objekt already holds the new instance, so ObjektId finds
                    // matching Ids and leaves the instance attached.
                    this.ObjektId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
                }
            }
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Person Person
        {
            get
            {
                return this._person;
            }
            set
            {
                // The reference check means that reassigning the same instance does nothing, while
                // a distinct instance always marks the record changed, even with an equal Id.
                if (((object)this._person != (object)value))
                {
                    this._person = value;
                    this.Changed = true;
                    // For an instance whose Id equals the stored one, the id setter exits early:
                    // Changed and the Person event still happen, but no PersonId event does.
                    this.PersonId = ((value == null) ? 0 : value.Id);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }
        
        public virtual string Beschreibung
        {
            get
            {
                return this._beschreibung;
            }
            set
            {
                // String inequality is ordinal and distinguishes null from an empty string, so
                // clearing a null Beschreibung to "" counts as a change.
                if ((this._beschreibung != value))
                {
                    this._beschreibung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
                }
            }
        }
        
        public virtual string Kommentar
        {
            get
            {
                return this._kommentar;
            }
            set
            {
                if ((this._kommentar != value))
                {
                    this._kommentar = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Kommentar"));
                }
            }
        }
        
        private bool _objektLoaded;
        
        [Browsable(false)]
        public bool ObjektLoaded
        {
            get
            {
                return _objektLoaded;
            }
            set
            {
                _objektLoaded = value;
            }
        }
        
        private long _objektId;
        
        public virtual long ObjektId
        {
            get
            {
                // The attached instance's Id takes priority over the stored field.
                return this.Objekt == null ? this._objektId : this.Objekt.Id;
            }
            set
            {
                if ((this._objektId == value))
                {
                    return;
                }
                this._objektId = value;
                this.OnPropertyChanged("ObjektId");
                this.Changed = true;
                if ((this._objekt != null))
                {
                    if ((this._objekt.Id != value))
                    {
                        // The Objekt setter resets the id to 0 as a side effect. The next three
                        // lines undo that by clearing the loaded flag and writing the requested id
                        // back.
                        this.Objekt = null;
                        this._objektLoaded = false;
                        this._objektId = value;
                        this.OnPropertyChanged("ObjektId");
                    }
                }
            }
        }
        
        protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
        {
            this._objekt = value;
            if ((value == null))
            {
                this._objektId = 0;
            }
            else
            {
                this._objektId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Objekt");
            }
        }
        
        private bool _personLoaded;
        
        /// <summary>
        /// Public flag with no event and no Changed. Inside the class it is only cleared, when
        /// PersonId detaches a Person whose Id no longer matches.
        /// </summary>
        [Browsable(false)]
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
        
        private long _personId;
        
        public virtual long PersonId
        {
            get
            {
                // Returns Person.Id while a Person is attached, so a change to that instance's Id
                // shows here without any call on this record.
                return this.Person == null ? this._personId : this.Person.Id;
            }
            set
            {
                // The field comparison stops repeated events, including the nested call made by
                // the Person setter when the id is already correct.
                if ((this._personId == value))
                {
                    return;
                }
                this._personId = value;
                this.OnPropertyChanged("PersonId");
                this.Changed = true;
                if ((this._person != null))
                {
                    // Example with a Person of Id 4 attached and PersonId set to 6. The field
                    // becomes 6 and PersonId is raised. Because 4 differs from 6, Person is set to
                    // null, which sets the id to 0, raises PersonId and raises Person. Finally the
                    // flag is cleared, the field becomes 6 and PersonId is raised once more.
                    if ((this._person.Id != value))
                    {
                        this.Person = null;
                        this._personLoaded = false;
                        this._personId = value;
                        this.OnPropertyChanged("PersonId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Attaches or clears the Person without setting Changed or raising PersonId. The id field
        /// takes the instance's Id, or 0 for null, and PersonLoaded is not changed.
        /// </summary>
        protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged)
        {
            this._person = value;
            if ((value == null))
            {
                this._personId = 0;
            }
            else
            {
                this._personId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Person");
            }
        }
        
        public static bool BaseObjectEquals(Service x, Service y)
        {
            return Service.BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Compares ObjektId, PersonId, Beschreibung and Kommentar in that order, each unless
        /// ignoreProperty returns true for its name. Any mismatch ends the check with false.
        /// Reference-equal arguments return true, and a single null returns false.
        /// </summary>
        public static bool BaseObjectEquals(Service x, Service y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) 
                        || (y == null)))
            {
                return false;
            }
            if ((((ignoreProperty != null && ignoreProperty.Invoke("ObjektId")) 
                        || (x.ObjektId == y.ObjektId)) 
                        && (((ignoreProperty != null && ignoreProperty.Invoke("PersonId")) 
                        || (x.PersonId == y.PersonId)) 
                        && (((ignoreProperty != null && ignoreProperty.Invoke("Beschreibung")) 
                        || (x.Beschreibung == y.Beschreibung)) 
                        && ((ignoreProperty != null && ignoreProperty.Invoke("Kommentar")) 
                        || (x.Kommentar == y.Kommentar))))))
            {
                return true;
            }
            return false;
        }
    }
}
