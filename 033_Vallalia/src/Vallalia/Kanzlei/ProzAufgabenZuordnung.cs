/*
 * Models a record that links an Aufgabe (a ProzAufgabenList), a Prozess and a Register position,
 * and adds a position Guid and a Standard flag. Each reference is held twice, as the object and as
 * an Int64 Id. The setters keep the two in step, set Changed and raise PropertyChanged. The
 * internal SetXxx methods attach an object quietly, and the XxxLoaded flags are plain switches
 * that the Id setters reset. BaseObjectEquals compares the Id properties, not the referenced
 * objects.
 */
using Vallalia.ComponentModel;
using Vallalia;
using System;
using System.ComponentModel;
using System.Data.SqlTypes;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class ProzAufgabenZuordnung : BaseObject
    {
        public ProzAufgabenZuordnung() : base() { }

        #region Public Properties

        private ProzAufgabenList _aufgabe;
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned), DefaultValue(null)]
        public virtual ProzAufgabenList Aufgabe
        {
            get { return _aufgabe; }
            set
            {
                if (_aufgabe != value)
                {
                    _aufgabe = value;
                    Changed = true;
                    // The field is replaced before AufgabeId is set, so the Id setter sees the new
                    // object and skips its mismatch branch. For example, with an old Id of 3 and a
                    // new object whose Id is 5, AufgabeId goes from 3 to 5 and AufgabeId is
                    // raised, then Aufgabe is raised. Assigning null writes Id 0.
                    AufgabeId = value == null ? 0 : value.Id;
                    // Raised last, so a listener reading Aufgabe or AufgabeId sees both already
                    // updated.
                    OnPropertyChanged(new PropertyChangedEventArgs("Aufgabe"));
                }
            }
        }

        private Prozess _prozess;
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
        public virtual Prozess Prozess
        {
            get { return _prozess; }
            set
            {
                if (_prozess != value)
                {
                    _prozess = value;
                    Changed = true;
                    ProzessId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Prozess"));
                }
            }
        }

        /// <summary>
        /// Unlike Aufgabe and Prozess, it has no Required attribute.
        /// </summary>
        private ProzPositionBase _register;
        [OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
        public virtual ProzPositionBase Register
        {
            get { return _register; }
            set
            {
                if (_register != value)
                {
                    _register = value;
                    Changed = true;
                    RegisterId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Register"));
                }
            }
        }

        /// <summary>
        /// A plain value with no object behind it, so it has no Id mirror and no loaded flag.
        /// </summary>
        private Guid _positionGuid;
        [Required(true)]
        public virtual Guid PositionGuid
        {
            get { return _positionGuid; }
            set
            {
                if (_positionGuid != value)
                {
                    _positionGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PositionGuid"));
                }
            }
        }

        private Boolean _standard;
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual Boolean Standard
        {
            get { return _standard; }
            set
            {
                if (_standard != value)
                {
                    _standard = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Standard"));
                }
            }
        }

        /// <summary>
        /// Setting it raises no event and leaves Changed alone. Apart from its own setter, this
        /// class writes it only in AufgabeId's setter, which resets it to false when it drops a
        /// mismatched object.
        /// </summary>
        private Boolean _aufgabeLoaded;
        [Browsable(false)]
        public Boolean AufgabeLoaded
        {
            get { return this._aufgabeLoaded; }
            set { this._aufgabeLoaded = value; }
        }

        private Int64 _aufgabeId;
        public virtual Int64 AufgabeId
        {
            get
            {
                // The attached object's Id wins over the stored field, so the result follows the
                // object. The field is read only when no object is attached.
                return this.Aufgabe != null ? this.Aufgabe.Id : this._aufgabeId;
            }
            set
            {
                // This compares against the stored field, not the getter's result. An equal value
                // does nothing, and Changed is not set.
                if (this._aufgabeId != value)
                {
                    this._aufgabeId = value;
                    OnPropertyChanged("AufgabeId");
                    Changed = true;
                    // An attached object with a different Id is dropped. Clearing it through the
                    // Aufgabe setter runs this setter again with 0. With an object of Id 5
                    // attached, setting 7 raises AufgabeId (7), AufgabeId (0), Aufgabe, then
                    // AufgabeId (7). It ends with no object and Id 7.
                    if (_aufgabe != null && this._aufgabe.Id != value)
                    {
                        this.Aufgabe = null;
                        this._aufgabeLoaded = false;
                        // Puts back the requested Id, which the nested call above had set to 0.
                        // Without this line the record would end at Id 0.
                        this._aufgabeId = value;
                        OnPropertyChanged("AufgabeId");
                    }
                }
            }
        }

        /// <summary>
        /// Attaches an object without setting Changed, touching AufgabeLoaded or raising AufgabeId.
        /// The Id field is copied from the object, or set to 0 for null. The only event is Aufgabe,
        /// and only when raisePropertyChanged is true.
        /// </summary>
        internal protected void SetAufgabe(ProzAufgabenList value, Boolean raisePropertyChanged)
        {
            this._aufgabe = value;
            if (value == null)
            {
                this._aufgabeId = 0;
            }
            else
            {
                this._aufgabeId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Aufgabe");
            }
        }

        private Boolean _prozessLoaded;
        [Browsable(false)]
        public Boolean ProzessLoaded
        {
            get { return this._prozessLoaded; }
            set { this._prozessLoaded = value; }
        }

        private Int64 _prozessId;
        public virtual Int64 ProzessId
        {
            get
            {
                return this.Prozess != null ? this.Prozess.Id : this._prozessId;
            }
            set
            {
                if (this._prozessId != value)
                {
                    this._prozessId = value;
                    OnPropertyChanged("ProzessId");
                    Changed = true;
                    if (_prozess != null && this._prozess.Id != value)
                    {
                        this.Prozess = null;
                        this._prozessLoaded = false;
                        this._prozessId = value;
                        OnPropertyChanged("ProzessId");
                    }
                }
            }
        }

        internal protected void SetProzess(Prozess value, Boolean raisePropertyChanged)
        {
            this._prozess = value;
            if (value == null)
            {
                this._prozessId = 0;
            }
            else
            {
                this._prozessId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Prozess");
            }
        }

        private Boolean _registerLoaded;
        [Browsable(false)]
        public Boolean RegisterLoaded
        {
            get { return this._registerLoaded; }
            set { this._registerLoaded = value; }
        }

        private Int64 _registerId;
        public virtual Int64 RegisterId
        {
            get
            {
                return this.Register != null ? this.Register.Id : this._registerId;
            }
            set
            {
                if (this._registerId != value)
                {
                    this._registerId = value;
                    OnPropertyChanged("RegisterId");
                    Changed = true;
                    if (_register != null && this._register.Id != value)
                    {
                        this.Register = null;
                        this._registerLoaded = false;
                        this._registerId = value;
                        OnPropertyChanged("RegisterId");
                    }
                }
            }
        }

        internal protected void SetRegister(ProzPositionBase value, Boolean raisePropertyChanged)
        {
            this._register = value;
            if (value == null)
            {
                this._registerId = 0;
            }
            else
            {
                this._registerId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Register");
            }
        }

        #endregion Public Properties


        #region Equality

        /// <summary>
        /// Returns true if properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(ProzAufgabenZuordnung x, ProzAufgabenZuordnung y)
        {
            // Passes no predicate, so every listed property is compared.
            return BaseObjectEquals(x, y, true, null);

        }

        /// <summary>
        /// Returns true if persistent properties of both objects match.
        /// </summary>
        public static Boolean BaseObjectEquals(ProzAufgabenZuordnung x, ProzAufgabenZuordnung y, Boolean treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            // The same instance, or two nulls, count as equal. One null against a non-null is
            // unequal.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // Each clause holds if the predicate ignores the name or the values match, because &&
            // binds tighter than ||. The predicate is called only when it is not null, and
            // evaluation stops at the first failing clause. Because Ids are compared, a record
            // holding a loaded object with Id 4 matches one that holds only Id 4.
            return  (ignoreProperty != null && ignoreProperty("AufgabeId") || x.AufgabeId == y.AufgabeId) &&
                    (ignoreProperty != null && ignoreProperty("ProzessId") || x.ProzessId == y.ProzessId) &&
                    (ignoreProperty != null && ignoreProperty("RegisterId") || x.RegisterId == y.RegisterId) &&
                    (ignoreProperty != null && ignoreProperty("PositionGuid") || x.PositionGuid == y.PositionGuid) &&
                    (ignoreProperty != null && ignoreProperty("Standard") || x.Standard == y.Standard);
        }

        #endregion // Equality
    }
}
