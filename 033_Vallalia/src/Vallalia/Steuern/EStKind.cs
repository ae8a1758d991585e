/*
 * Holds one child as seen in an income-tax case: a required reference to a Kind plus, for both the
 * taxpayer and the spouse, a relationship value and a flag for parental authority. The Kind link
 * is kept as a loaded object and a cached Id, kept in step by the setters, and SetKind fills both
 * without marking the record changed. Equality compares the Kind Id and the four per-parent
 * values.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Steuern
{
    using ApplicationServices;
    using Forms;

    /// <summary>
    /// Representation of EStKind.
    /// </summary>
    [Serializable]
    [DisplayName("Kind")]
    public class EStKind : BaseObject
    {
        /// <summary>
        /// The relationship values and authority flags are kept separately for the spouse and the
        /// taxpayer, so they can differ per parent.
        /// </summary>
        private Kind _kind;
        private Kindesverhaeltnisse _verhaeltnisEhegatte;
        private bool _erziehungsberechtigtEhegatte = false;
        private Kindesverhaeltnisse _verhaeltnisStpf;
        private bool _erziehungsberechtigtStpf = false;

        /// <summary>
        /// Loaded flag and cached Id for the Kind link; Id 0 means no child is linked.
        /// </summary>
        private bool _kindLoaded = false;
        private long _kindId = 0;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public EStKind()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets ein Reference of type Kind with name Kind.
        /// </summary>
        [DisplayName("Kind")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Kind Kind
        {
            get {return _kind; }
            set
            {
                if (_kind != value)
                {
                    // Assigned before KindId so the Id setter finds a matching object and keeps
                    // it.
                    _kind = value;
                    Changed = true;
                    // Example: assigning a Kind with Id 12 sets KindId to 12, then raises "Kind".
                    // Null sets it to 0.
                    KindId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Kind"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Kindesverhaeltnisse with name VerhaeltnisEhegatte.
        /// </summary>
        [DisplayName("Verhältnis zum Ehegatten")]
        [Description("Verhältnis des Kindes zum Ehegatten")]
        public virtual Kindesverhaeltnisse VerhaeltnisEhegatte
        {
            get {return _verhaeltnisEhegatte; }
            set
            {
                // Compared with !=, so assigning the current value raises nothing.
                if (_verhaeltnisEhegatte != value)
                {
                    _verhaeltnisEhegatte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerhaeltnisEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets an bool with name ErziehungsberechtigtEhegatte.
        /// </summary>
        [DisplayName("Ehegatte Erziehungsberechtigt")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ErziehungsberechtigtEhegatte
        {
            get {return _erziehungsberechtigtEhegatte; }
            set
            {
                if (_erziehungsberechtigtEhegatte != value)
                {
                    _erziehungsberechtigtEhegatte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErziehungsberechtigtEhegatte"));
                }
            }
        }

        /// <summary>
        /// Gets or sets ein Kindesverhaeltnisse with name VerhaeltnisStpf.
        /// </summary>
        [DisplayName("Verhältnis zum Steuerpflichtigen")]
        public virtual Kindesverhaeltnisse VerhaeltnisStpf
        {
            get {return _verhaeltnisStpf; }
            set
            {
                if (_verhaeltnisStpf != value)
                {
                    _verhaeltnisStpf = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerhaeltnisStpf"));
                }
            }
        }

        /// <summary>
        /// Gets or sets an bool with name ErziehungsberechtigtStpf.
        /// </summary>
        [DisplayName("Steuerpflichtiger Erziehungsberechtigt")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ErziehungsberechtigtStpf
        {
            get {return _erziehungsberechtigtStpf; }
            set
            {
                if (_erziehungsberechtigtStpf != value)
                {
                    _erziehungsberechtigtStpf = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErziehungsberechtigtStpf"));
                }
            }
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
            // Uses the loaded Kind's Id when present, otherwise the cached value.
            get { return (Kind != null ? Kind.Id : _kindId); }
            set
            {
                // Stops the loop when the Kind setter writes back an Id that is already stored.
                if (_kindId == value)
                    return;

                _kindId = value;
                OnPropertyChanged("KindId");
                Changed = true;

                // A loaded Kind with a different Id is dropped. Going through the Kind setter
                // resets _kindId to 0, so the next lines restore the requested value and clear
                // KindLoaded.
                if (_kind != null && _kind.Id != value)
                {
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
        protected internal void SetKind(Kind value, bool raisePropertyChanged)
        {
            // Direct fill for loading: no Changed flag, and KindLoaded is left unchanged.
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
        /// Format the object as an string.
        /// </summary>
        public override string ToString()
        {
            // Concatenating with an empty string yields the Kind's text, or an empty string when
            // Kind is null, so the result is never null.
            return Kind + "";
        }

        /// <summary>
        /// Determines whether two EStKind instances are considered equal.
        /// </summary>
        public static bool BaseObjectEquals(EStKind x, EStKind y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Determines whether two EStKind instances are considered equal.
        /// </summary>
        public static bool BaseObjectEquals(EStKind x, EStKind y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            // Each test passes if the property is ignored by name or the values match with ==. The
            // Kind is compared by Id, not by the loaded object, and the first non-ignored mismatch
            // returns false.
            if ((ignoreProperty != null && ignoreProperty("KindId")) || x.KindId == y.KindId)
                if ((ignoreProperty != null && ignoreProperty("VerhaeltnisEhegatte")) || x.VerhaeltnisEhegatte == y.VerhaeltnisEhegatte)
                    if ((ignoreProperty != null && ignoreProperty("ErziehungsberechtigtEhegatte")) || x.ErziehungsberechtigtEhegatte == y.ErziehungsberechtigtEhegatte)
                        if ((ignoreProperty != null && ignoreProperty("VerhaeltnisStpf")) || x.VerhaeltnisStpf == y.VerhaeltnisStpf)
                            if ((ignoreProperty != null && ignoreProperty("ErziehungsberechtigtStpf")) || x.ErziehungsberechtigtStpf == y.ErziehungsberechtigtStpf)
                                return true;

            return false;
        }


        #endregion
    }

}
