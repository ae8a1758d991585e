namespace Vallalia.Steuern
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;
    using DrariRia;

    /// <summary>
    /// Groups the donations of one person; each entry carries its own validity range.
    /// </summary>
    [Serializable]
    [PropertyDisplayOrder("Person|Spendenliste")]
    public class Spenden : BaseObject
    {
        private Person _person;

        /// <summary>
        /// Readonly and created in the constructor, so the list is never null and the same instance
        /// is kept for the life of the object.
        /// </summary>
        private readonly StichtagZuordnungCollection<Spende> _spendenliste;

        private bool _personLoaded;

        private long _personId;

        private bool _spendenlisteLoaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="Spenden"/> class.
        /// </summary>
        public Spenden() : base()
        {
            _spendenliste = new StichtagZuordnungCollection<Spende>();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the person.
        /// </summary>
        /// <value>The person.</value>
        [DisplayName("Person")]
        [Required(true)]
        [DefaultValue(null)]
        public virtual Person Person
        {
            get {return _person;}
            set 
            {
                // Casting to object compares references, so an equal but distinct Person still
                // counts as a change.
                if ((object)_person != (object)value)
                {
                    // Assigned before PersonId so that, inside that setter, _person.Id already
                    // equals the new value and the person is not cleared.
                    _person = value;
                    Changed = true;
                    PersonId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }

        /// <summary>
        /// Gets the spendenliste.
        /// </summary>
        /// <value>The spendenliste.</value>
        [DisplayName("Spendenliste")]
        public virtual StichtagZuordnungCollection<Spende> Spendenliste
        {
            get {return _spendenliste;}
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Person"/> is loaded.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if <see cref="Person"/> is loaded; otherwise, <see langword="false" />.
        /// </value>
        [Browsable(false)]
        public bool PersonLoaded
        {
            get { return _personLoaded; }
            set { _personLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the value of the underlying <see cref="Person"/>.
        /// This is for NHibernate mapping only, use Person.Id instead!
        /// </summary>
        /// <value>
        /// The Id for the Person.
        /// </value>
        public virtual long PersonId
        {
            get
            {
                // A loaded Person wins over the stored key.
                if (Person != null)
                {
                    return Person.Id;
                }
                else
                {
                    return _personId;
                }
            }
            set
            {
                if (_personId != value)
                {
                    _personId = value;
                    OnPropertyChanged("PersonId");

                    Changed = true;

                    // A different Id detaches the loaded Person, so the object and its key never
                    // point at different records.
                    if (_person != null)
                    {
                        if (_person.Id != value)
                        {
                            // Setting Person to null resets _personId to 0 through this setter;
                            // the next line restores the requested Id.
                            Person = null;
                            _personLoaded = false;
                            _personId = value;
                            OnPropertyChanged("PersonId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Person.
        /// </summary>
        /// <param name="value">The Person.</param>
        /// <param name="raisePropertyChanged">
        /// A value indicating whether an event should be raised if the setting of the Person 
        /// results in other values also changed (such as the PersonID), but the Person's value
        /// is not changed. This parameter exists to support idempotent operations within NHibernate:
        /// such operations avoid dirtying the log objects unless there is an actual change in the database.
        /// </param>
        protected internal void SetPerson(Person value, bool raisePropertyChanged)
        {
            // Writes the fields directly, so Changed is not set and no PersonId event is raised.
            _person = value;
            if (value == null)
            {
                _personId = 0;
            }
            else
            {
                _personId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Person");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Spendenliste"/> is loaded.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if <see cref="Spendenliste"/> is loaded; otherwise, <see langword="false" />.
        /// </value>
        [Browsable(false)]
        public bool SpendenlisteLoaded
        {
            get { return _spendenlisteLoaded; }
            set { _spendenlisteLoaded = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds the specified <see cref="StichtagZuordnung{Spende}"/> to <see cref="Spendenliste"/>.
        /// For Use by NHibernate only.
        /// </summary>
        /// <param name="item"><see cref="StichtagZuordnung{Spende}"/> to add.</param>
        protected internal void AddSpendenliste(StichtagZuordnung<Spende> item)
        {
            // Adds the entry without raising Changed or a property event here.
            _spendenliste.Add(item);
        }

        /// <summary>
        /// Adds the specified <see cref="Spende"/> to <see cref="Spendenliste"/>.
        /// </summary>
        /// <param name="item"><see cref="Spende"/> to add.</param>
        /// <param name="gueltigAb"><see cref="StichtagZuordnung{T}.GueltigAb"/> to add.</param>
        /// <param name="gueltigBis"><see cref="StichtagZuordnung{T}.GueltigBis"/> to add.</param>
        /// <returns><see cref="StichtagZuordnung{Spende}"/> for new spendenliste.</returns>
        public StichtagZuordnung<Spende> AddSpendenliste(Spende item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Wraps the donation together with its validity range, so one Spende can appear
            // several times with different ranges.
            var szSpendenliste = new StichtagZuordnung<Spende>(item, gueltigAb, gueltigBis);
            AddSpendenliste(szSpendenliste);
            return szSpendenliste;
        }


        #endregion

        /// <summary>
        /// Signals the <see cref="System.ComponentModel.ISupportInitialize"/> object that initialization is starting.
        /// </summary>
        /// <returns><see langword="true"/> to signal <see cref="System.ComponentModel.ISupportInitialize.EndInit">ISupportInitialize.EndInit</see> on this object, otherwise <see langword="false"/> to signal <see cref="System.ComponentModel.ISupportInitialize.EndInit">ISupportInitialize.EndInit</see> later.</returns>
        /// <remarks>
        /// <para><see cref="System.ComponentModel.ISupportInitialize.EndInit">ISupportInitialize.EndInit</see> must be called.</para>
        /// <para><see cref="BaseObject.IsInitializing">IsInitializing</see> must be set to <see langword="true"/>.</para>
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void BeginInitialize()
        {
            ((ISupportInitialize)_spendenliste).BeginInit();

            // The list enters initialization before the base object, so changes to the list during
            // loading happen while both are initializing.
            base.BeginInitialize();
        }

        /// <summary>
        /// Signals the <see cref="System.ComponentModel.ISupportInitialize"/> object that initialization has finished.
        /// </summary>
        /// <remarks>
        /// <para><see cref="System.ComponentModel.ISupportInitialize.BeginInit">ISupportInitialize.EndInit</see> must be called prior.</para>
        /// <para><see cref="BaseObject.IsInitializing">IsInitializing</see> must be set to <see langword="false"/>.</para>
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            ((ISupportInitialize)_spendenliste).EndInit();

            // The list ends initialization before the base object does.
            base.EndInitialize();
        }

        /// <inheritdoc/>
        public static bool BaseObjectEquals(Spenden x, Spenden y)
        {
            // Treats null and empty arrays as equal and ignores no property.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Compares two <see cref="Spenden"/> objects for equality on a per property base.
        /// </summary>
        /// <param name="x">The first <see cref="Spenden"/> to compare.</param>
        /// <param name="y">The second <see cref="Spenden"/> to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Indicator if objects of type <see cref="Array"/> should be treated as equal if one of them is <see langword="null"/> or <see cref="Array.Length"/> is <c>0</c>.</param>
        /// <param name="ignoreProperty">A function to determine whether to ignore a property for a comparison (inside this 
        /// function the string will be compared using <see cref="StringComparison.OrdinalIgnoreCase"/>).</param>
        /// <returns><see langword="true"/> if all of the between <paramref name="x"/> and <paramref name="y"/> compared property values are equal (determined by <see cref="object.Equals(object)"/>, except for
        /// <see cref="Array"/>-types handling) or both objects are <see langword="null"/>; otherwise <see langword="false"/>.</returns>
        /// <devdoc>Will never use <see cref="object.ReferenceEquals(object, object)"/> inside.</devdoc>
        /// <seealso cref="object.Equals(object)"/>
        public static bool BaseObjectEquals(Spenden x, Spenden y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // Only PersonId decides equality; the contents of Spendenliste are not compared.
            if (ignoreProperty != null && ignoreProperty("PersonId") || x.PersonId == y.PersonId)
            {
                return true;
            }

            return false;
        }
    }
}
