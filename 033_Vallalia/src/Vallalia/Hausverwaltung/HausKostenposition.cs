/*
 * Links a house to a cost position and stores the settlement settings for that pair: Abrechnen,
 * Abrechnungsart and Anteil. Each data setter acts only on a real change, setting Changed and
 * raising PropertyChanged. Haus and Kostenposition are each paired with an Id field and a Loaded
 * flag. Assigning a reference writes its Id through the Id property, and assigning a different Id
 * drops the loaded reference. SetHaus and SetKostenposition fill references without marking the
 * record changed, and BaseObjectEquals compares records by the two Ids and the three settings.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
    [Serializable]
    public class HausKostenposition : BaseObject
    {
        private Haus _haus;
        private Kostenposition _kostenposition;
        private bool _abrechnen;
        private HvAbrechnungsart _abrechnungsart;
        private decimal _anteil;

        public HausKostenposition() : base() { }

        #region Public Properties
        /// <summary>
        /// Both references carry Required(true) and declare Cascade for when the referenced object
        /// is deleted. This class itself still lets either one be set to null, which stores Id 0.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Haus Haus
        {
            get
            {
                return _haus;
            }
            set
            {
                // Compared by reference, so a different instance with the same Id still re-syncs
                // HausId before the Haus event is raised.
                if (!ReferenceEquals(_haus, value))
                {
                    _haus = value;
                    Changed = true;
                    HausId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Haus"));
                }
            }
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Kostenposition Kostenposition
        {
            get
            {
                return _kostenposition;
            }
            set
            {
                if (!ReferenceEquals(_kostenposition, value))
                {
                    _kostenposition = value;
                    Changed = true;
                    // Writes the Id before the Kostenposition event fires, so handlers already
                    // read the matching KostenpositionId; null stores 0.
                    KostenpositionId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kostenposition"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Abrechnen
        {
            get
            {
                return _abrechnen;
            }
            set
            {
                // Plain bool comparison: only a flip between true and false marks the record
                // changed.
                if (_abrechnen != value)
                {
                    _abrechnen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abrechnen"));
                }
            }
        }

        public virtual HvAbrechnungsart Abrechnungsart
        {
            get
            {
                return _abrechnungsart;
            }
            set
            {
                if (_abrechnungsart != value)
                {
                    _abrechnungsart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Abrechnungsart"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Anteil
        {
            get
            {
                return _anteil;
            }
            set
            {
                // Decimal != compares value, so replacing 50 with 50.0 changes only the scale and
                // raises nothing.
                if (_anteil != value)
                {
                    _anteil = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Anteil"));
                }
            }
        }

        #endregion

        #region Referenz-Objekt-ID'S
        private bool _hausLoaded;
        private long _hausId;
        private bool _kostenpositionLoaded;
        private long _kostenpositionId;


        #region HausId, HausLoaded, SetHaus
        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        [Browsable(false)]
        public bool HausLoaded
        {
            get { return _hausLoaded; }
            set { _hausLoaded = value; }
        }

        /// <summary>
        /// Id of the corresponding Haus object.
        /// </summary>
        public virtual long HausId
        {
            get
            {
                // Prefers the loaded Haus's Id and falls back to the stored field only while no
                // Haus is loaded.
                return Haus == null ? _hausId : Haus.Id;
            }
            set
            {
                if (_hausId != value)
                {
                    _hausId = value;
                    OnPropertyChanged("HausId");
                    Changed = true;
                    // If a loaded Haus has another Id, it is dropped. The nested Haus = null call
                    // runs HausId = 0 and zeroes _hausId before the lines below run.
                    if ((_haus != null) && (_haus.Id != value))
                    {
                        this.Haus = null;
                        _hausLoaded = false;
                        // Restores the requested Id after the nested setter zeroed it. For
                        // example, with Haus.Id 4 and value 8, the field would otherwise end at 0
                        // instead of 8.
                        _hausId = value;
                        OnPropertyChanged("HausId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        protected internal void SetHaus(Haus value, bool raisePropertyChanged)
        {
            // Sets the reference and its Id directly, with no equality check and no Changed flag,
            // and raises only the Haus event when asked.
            _haus = value;
            if (value == null)
                _hausId = 0L;
            else
                _hausId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Haus");
        }
        #endregion

        #region KostenpositionId, KostenpositionLoaded, SetKostenposition
        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        [Browsable(false)]
        public bool KostenpositionLoaded
        {
            get { return _kostenpositionLoaded; }
            set { _kostenpositionLoaded = value; }
        }

        /// <summary>
        /// Id of the corresponding Kostenposition object.
        /// </summary>
        public virtual long KostenpositionId
        {
            get
            {
                // Same fallback as HausId: a loaded Kostenposition supplies the Id; otherwise the
                // stored field is returned.
                return Kostenposition == null ? _kostenpositionId : Kostenposition.Id;
            }
            set
            {
                if (_kostenpositionId != value)
                {
                    _kostenpositionId = value;
                    OnPropertyChanged("KostenpositionId");
                    Changed = true;
                    // Drops a loaded Kostenposition whose Id differs. Trace with its Id 2 and
                    // value 6: the field becomes 6, the nested null assignment resets it to 0, and
                    // the next lines clear the flag and restore 6.
                    if ((_kostenposition != null) && (_kostenposition.Id != value))
                    {
                        this.Kostenposition = null;
                        _kostenpositionLoaded = false;
                        _kostenpositionId = value;
                        OnPropertyChanged("KostenpositionId");
                    }
                }
            }
        }

        /// <summary>
        /// This method is internal and only should be used by the framework.
        /// </summary>
        protected internal void SetKostenposition(Kostenposition value, bool raisePropertyChanged)
        {
            // Fills the reference and its Id (0 for null) without setting Changed or
            // KostenpositionLoaded.
            _kostenposition = value;
            if (value == null)
                _kostenpositionId = 0L;
            else
                _kostenpositionId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Kostenposition");
        }
        #endregion

        #endregion

        #region Equality
        /// <summary>
        /// Vergleicht die Werte zweier HausKostenposition-Objekte und gibt das Ergebnis als Boolean-Wert zurück.
        /// </summary>

        public static bool BaseObjectEquals(HausKostenposition x, HausKostenposition y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(HausKostenposition x, HausKostenposition y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal; if exactly one side is null, the records
            // are unequal.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // A clause passes if ignoreProperty returns true for that name or the values match; &&
            // stops at the first mismatch. References are compared by Id, so records with nothing
            // loaded still compare correctly.
            if (((ignoreProperty != null && ignoreProperty("HausId")) || (x.HausId == y.HausId)) &&
                ((ignoreProperty != null && ignoreProperty("KostenpositionId")) || (x.KostenpositionId == y.KostenpositionId)) &&
                ((ignoreProperty != null && ignoreProperty("Abrechnen")) || (x.Abrechnen == y.Abrechnen)) &&
                ((ignoreProperty != null && ignoreProperty("Abrechnungsart")) || (x.Abrechnungsart == y.Abrechnungsart)) &&
                ((ignoreProperty != null && ignoreProperty("Anteil")) || (x.Anteil == y.Anteil)))
                return true;
            return false;
        }
        #endregion
    }
}
