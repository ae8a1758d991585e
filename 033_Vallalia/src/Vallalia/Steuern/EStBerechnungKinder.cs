/*
 * Links an income-tax calculation to one child record, with an integer Idx for its position. Both
 * links are held as a loaded object plus a cached Id, and the setters keep the two in step.
 * Equality is judged by the two Ids and Idx only.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Steuern
{
    using ApplicationServices;
    using Forms;

    /// <summary>
    /// Representation of EStBerechnungKinder.
    /// </summary>
    [Serializable]
    public class EStBerechnungKinder : BaseObject
    {

        /// <summary>
        /// The two required links. Each may be null while its Id field still names the target row.
        /// </summary>
        private EStBerechnung _berechnung;
        private EStKind _kind;
        /// <summary>
        /// Position of the child within the calculation; shown with the "0." format.
        /// </summary>
        private int _idx = 0;

        /// <summary>
        /// Loaded flags and cached Ids, one pair per link; Id 0 means no link.
        /// </summary>
        private bool _berechnungLoaded = false;
        private long _berechnungId = 0;
        private bool _kindLoaded = false;
        private long _kindId = 0;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public EStBerechnungKinder()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets ein Reference of type EStBerechnung with name Berechnung.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual EStBerechnung Berechnung
        {
            get {return _berechnung; }
            set
            {
                if (_berechnung != value)
                {
                    // Assigned before BerechnungId so the Id setter sees a matching object and
                    // keeps it.
                    _berechnung = value;
                    Changed = true;
                    // Null gives 0; otherwise the object's Id, which raises "BerechnungId" before
                    // "Berechnung".
                    BerechnungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Reference of type EStKind with name Kind.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        public virtual EStKind Kind
        {
            get {return _kind; }
            set
            {
                if (_kind != value)
                {
                    _kind = value;
                    Changed = true;
                    // Same ordering as Berechnung: object first, then its Id, then the event.
                    KindId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Kind"));
                }
            }
        }

        /// <summary>
        /// Gets or sets an int with name Idx.
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int Idx
        {
            get {return _idx; }
            set
            {
                // Equal values are ignored, so no Changed flag or event for a no-op assignment.
                if (_idx != value)
                {
                    _idx = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Idx"));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether BerechnungLoaded.
        /// </summary>
        [Browsable(false)]
        public bool BerechnungLoaded
        {
            get { return _berechnungLoaded; }
            set { _berechnungLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the BerechnungId.
        /// </summary>
        public virtual long BerechnungId
        {
            // The loaded object's Id wins over the cached one.
            get { return (Berechnung != null ? Berechnung.Id : _berechnungId); }
            set
            {
                if (_berechnungId == value)
                    return;

                _berechnungId = value;
                OnPropertyChanged("BerechnungId");
                Changed = true;

                if (_berechnung != null && _berechnung.Id != value)
                {
                    // The Berechnung setter resets _berechnungId to 0; the line after restores the
                    // requested value.
                    Berechnung = null;
                    _berechnungLoaded = false;
                    _berechnungId = value;
                    OnPropertyChanged("BerechnungId");
                }
            }
        }

        /// <summary>
        /// Sets the Berechnung.
        /// </summary>
        protected internal void SetBerechnung(EStBerechnung value, bool raisePropertyChanged)
        {
            // Fills object and Id without setting Changed or touching BerechnungLoaded.
            _berechnung = value;

            if (value == null)
                 _berechnungId = 0;
            else
                _berechnungId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Berechnung");
        }

        /// <summary>
        /// Gets a value indicating whether KindLoaded.
        /// </summary>
        [Browsable(false)]
        public bool KindLoaded
        {
            get { return _kindLoaded; }
            set { _kindLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the KindId.
        /// </summary>
        public virtual long KindId
        {
            // Same object-or-cached-Id rule as BerechnungId.
            get { return (Kind != null ? Kind.Id : _kindId); }
            set
            {
                if (_kindId == value)
                    return;

                _kindId = value;
                OnPropertyChanged("KindId");
                Changed = true;

                if (_kind != null && _kind.Id != value)
                {
                    // Clearing resets _kindId to 0; it is restored right after.
                    Kind = null;
                    _kindLoaded = false;
                    _kindId = value;
                    OnPropertyChanged("KindId");
                }
            }
        }

        /// <summary>
        /// Sets the Kind.
        /// </summary>
        protected internal void SetKind(EStKind value, bool raisePropertyChanged)
        {
            _kind = value;

            if (value == null)
                 _kindId = 0;
            else
                _kindId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Kind");
        }
        #endregion

        #region Methods
        /// <summary>
        /// Determines whether two EStBerechnungKinder instances are considered equal.
        /// </summary>
        public static bool BaseObjectEquals(EStBerechnungKinder x, EStBerechnungKinder y)
        {
            // Defaults to treating null and empty arrays as equal and ignoring nothing.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Determines whether two EStBerechnungKinder instances are considered equal.
        /// </summary>
        public static bool BaseObjectEquals(EStBerechnungKinder x, EStBerechnungKinder y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            // Compares only BerechnungId, KindId and Idx. Any of them can be skipped by name
            // through ignoreProperty, and the first non-ignored mismatch falls through to false.
            if ((ignoreProperty != null && ignoreProperty("BerechnungId")) || x.BerechnungId == y.BerechnungId)
                if ((ignoreProperty != null && ignoreProperty("KindId")) || x.KindId == y.KindId)
                    if ((ignoreProperty != null && ignoreProperty("Idx")) || x.Idx == y.Idx)
                        return true;

            return false;
        }


        #endregion
    }

}
