/*
 * Extends Person with a collection of partners, each held as a StichtagZuordnung<Person> with a
 * valid-from and a valid-to date. The collection is created once in the constructor and exposed
 * read-only, and entries are added through AddGesellschafter. BeginInitialize and EndInitialize
 * forward to the collection's ISupportInitialize before calling the base, and equality is
 * delegated to Person.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    public class Personengesellschaft: DrariRia.Person
    {
        #region Fields...
        /// <summary>
        /// Readonly and assigned in the constructor, so Gesellschafter is never null and cannot be
        /// replaced, only filled.
        /// </summary>
        private readonly StichtagZuordnungCollection<Person> _gesellschafter;
        private bool _gesellschafterLoaded;
        #endregion

        #region Constructors
        #endregion

        #region Non-Database Properties
        [ System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public override string GetFullName()
        {
            // Returns the same fixed text for every instance. EditorBrowsable Never hides it from
            // IntelliSense.
            return "Personengesellschaft...";
        }

        #endregion
        #region dependent objects
        #endregion

        #region Referred Objects...
        #endregion

        #region Object References...
        #endregion

        #region Public Properties

        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnungCollection<Person> Gesellschafter
        {
            get { return _gesellschafter; }
        }

        #endregion

        #region "Public Shadowing-Properties"
        #region Referred Objects ...
        #endregion
        #region Non-Database mirroring ...
        #endregion
        #region Managed manyToMany ...
        [Browsable(false)]
        public bool GesellschafterLoaded
        {
            get { return _gesellschafterLoaded; }
            set { _gesellschafterLoaded = value; }
        }

        /// <summary>
        /// Adds a prepared entry as it is; reachable only from this assembly or from subclasses.
        /// </summary>
        protected internal void AddGesellschafter(StichtagZuordnung<Person> item)
        {
            _gesellschafter.Add(item);
        }

        /// <summary>
        /// Wraps the person with its validity range and adds it through the overload above. The
        /// wrapper is returned, so the caller holds the same entry that is stored. Duplicate
        /// persons or overlapping ranges are not checked here.
        /// </summary>
        public StichtagZuordnung<Person> AddGesellschafter(Person item, DateTime gueltigAb, DateTime gueltigBis)
        {
            StichtagZuordnung<Person> result = new StichtagZuordnung<Person>(item, gueltigAb, gueltigBis);
            AddGesellschafter(result);

            return result;
        }

        #endregion
        #endregion

        #region Constructors
        public Personengesellschaft(): base()
        {
            _gesellschafter = new StichtagZuordnungCollection<Person>();
        }

        /// <summary>
        /// The collection enters init mode before the base class and also leaves it before the base
        /// class does. The cast throws InvalidCastException if the collection does not implement
        /// ISupportInitialize.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void BeginInitialize()
        {
            ((ISupportInitialize)_gesellschafter).BeginInit();
            base.BeginInitialize();
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            ((ISupportInitialize)_gesellschafter).EndInit();
            base.EndInitialize();
        }
        #endregion

        #region BaseObjectEquals
        /// <summary>
        /// Passes true and no predicate to the full overload.
        /// </summary>
        public static bool BaseObjectEquals(Personengesellschaft x, Personengesellschaft y)
        {
            return BaseObjectEquals(x, y, true);
        }
        public static bool BaseObjectEquals(Personengesellschaft x, Personengesellschaft y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if ((x == null) || (y == null))
                return false;
            // Only the inherited person fields are compared; members are ignored, and
            // ignoreProperty is passed on.
            if (!Person.BaseObjectEquals((Person)x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
                return false;
            return true;
        }
        #endregion
    }
}
