using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Security.Permissions;
using Vallalia;

namespace DrariRia
{
	
    /// <summary>
    /// Relation of a child to a person; the child itself is the required Person reference, deleted
    /// children cascade to this record.
    /// </summary>
    [Serializable]
    [DisplayName("Kind")]
    [PropertyDisplayOrder("Person|Verhaeltnis")]
    public class Kind : BaseObject
    {
        #region Constructors

        public Kind() : base()
        {
        }

        #endregion

		#region Properties

        
        private Kindesverhaeltnisse _verhaeltnis;
        [DisplayName("Verhältnis")]
        public virtual Kindesverhaeltnisse Verhaeltnis
        {
            get { return _verhaeltnis; }
            set
            {
                // Only a real change of the relation kind marks the object changed and notifies.
                if (_verhaeltnis != value)
                {
                    _verhaeltnis = value;
                    // No pre-condition
                    Changed = true;
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("Verhaeltnis"));
                }
            }
        }


        private bool _erziehungsberechtigt;
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Erziehungsberechtigt
        {
            get { return _erziehungsberechtigt; }
            set
            {
                if (_erziehungsberechtigt != value)
                {
                    _erziehungsberechtigt = value;
                    // No pre-condition
                    Changed = true;
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("Erziehungsberechtigt"));
                }
            }
        }

        private NatuerlichePerson _person;
        [DisplayName("Kind")]
        [Description("Das Kind.")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        public virtual NatuerlichePerson Person
        {
            get { return _person; }
            set
            {
                // Reference comparison: a different instance with the same Id still counts as a
                // change and rewrites PersonId.
                if (!ReferenceEquals(_person, value))
                {
                    _person = value;
                    // No pre-condition
                    Changed = true;
                    // Keeps the stored Id in step with the reference; null stores 0 even though
                    // Person is marked required.
                    PersonId = (value != null ? value.Id : 0);
                    // No post-condition
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }


        #region Person object and Id properties

        /// <summary>
        /// Wurde schon versucht das referenzierte Objekt aus der DB zu laden?
        /// </summary>
        private bool _personLoaded = false;
        /// <summary>
        /// Wurde schon versucht das referenzierte Objekt aus der DB zu laden?
        /// </summary>
        [Browsable(false)]
        public bool PersonLoaded
        {
            get { return _personLoaded; }
            set { _personLoaded = value; }
        }

        /// <summary>
        /// Das Id des über Person referenzierten Objekts.
        ///
        /// Wenn eine Referenz über Person vorhanden ist, werden gesetze Werte ignoriert
        /// und der Wert des referenzierten Objektes geliefert.
        /// </summary>
        private Int64 _personId;
        /// <summary>
        /// Das Id des über Person referenzierten Objekts.
        ///
        /// Wenn eine Referenz über Person vorhanden ist, werden gesetze Werte ignoriert
        /// und der Wert des referenzierten Objektes geliefert.
        /// </summary>
        public virtual Int64 PersonId
        {
            // A held Person overrides the stored Id; the stored value is used only while no object
            // is loaded.
            get { return (Person != null ? Person.Id : _personId); }
            set
            {
                if (_personId != value)
                {
                    _personId = value;

                    // Notifies before setting Changed, so handlers during this event may still see
                    // the old flag.
                    OnPropertyChanged("PersonId");
                    Changed = true;

                    // An Id that differs from the held object's Id drops the object and clears the
                    // loaded flag so the new one is loaded on demand.
                    if (_person != null && _person.Id != value)
                    {
                        // The Person setter writes PersonId = 0, so the wanted Id is written back
                        // directly afterwards.
                        Person = null;
                        _personLoaded = false;
                        // In diesem Fall die Set-Methode vom Value-Attribut nicht aufrufen,
                        // da sonst _Id gleich wieder null wird.
                        _personId = value;
                        // Second notification because listeners saw the value pass through 0.
                        OnPropertyChanged("PersonId");
                    }
                }
            }
        }


        /// <summary>
        /// Assigns reference and Id without setting Changed, for loading code; the Id follows the
        /// object, 0 when null.
        /// </summary>
        internal protected void SetPerson(NatuerlichePerson value, bool raisePropertyChanged)
        {
            _person = value;
            if (value == null)
                _personId = 0L;
            else
                _personId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Person");
        }
	#endregion

		#endregion

        #region ToString
        /// <summary>
        /// Gibt eine Textrepräsentation des Objekts zurück.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Relation text from the enum's type converter followed by the person, e.g.
            // "<relation> <person>"; a null Person leaves a trailing space.
            return System.ComponentModel.TypeDescriptor.GetConverter(typeof(Vallalia.Kindesverhaeltnisse)).ConvertToString(Verhaeltnis) + " " + Person;
        }

        #endregion ToString
        
        #region Equals

        
        /// <summary>
        /// Uses the defaults: null and empty arrays equal, nothing ignored.
        /// </summary>
        public static bool BaseObjectEquals(DrariRia.Kind x, DrariRia.Kind y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Determines whether two objects are equal by comparing their properties.
        /// </summary>
        /// <param name="x">The first object.</param>
        /// <param name="y">The second object.</param>
        /// <returns><c>true</c> when the objects are equal, otherwise <c>false</c>.</returns>
        public static bool BaseObjectEquals(DrariRia.Kind x, DrariRia.Kind y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            // If one is null, but not both, return false.
            if (x == null || y == null)
            {
                return false;
            }

            // Fields are checked in order; any mismatch not skipped by ignoreProperty ends in
            // false.
            if ((ignoreProperty != null && ignoreProperty("Verhaeltnis")) || x.Verhaeltnis == y.Verhaeltnis)
            {
                if ((ignoreProperty != null && ignoreProperty("Erziehungsberechtigt")) || x.Erziehungsberechtigt == y.Erziehungsberechtigt)
                {
                    // Compares by Id, so a loaded and an unloaded child with the same Id are
                    // equal.
                    if ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
                    {
                        return true;
                    }
                }
            }
            return false;

        }
        #endregion Equals

    }
}
