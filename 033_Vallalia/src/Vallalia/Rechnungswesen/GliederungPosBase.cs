/*
 * A serializable data object with change tracking for one position entry. Each public property
 * setter compares the new value with the stored one and, only when they differ, stores it, sets
 * the inherited Changed flag and raises PropertyChanged. The two object references, Gliederung and
 * ArchivPosition, each have a paired long id field: the id getter prefers the loaded object's Id,
 * and setting the id drops a loaded object whose Id no longer matches. The SetGliederung and
 * SetArchivPosition methods assign a reference without touching Changed. BaseObjectEquals compares
 * two instances field by field and can skip properties by name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
namespace Vallalia.Rechnungswesen
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GliederungPosBase : BaseObject
    {
        #region private members...
        /// <summary>
        /// Loaded reference to the owning Gliederung. It is kept in step with _gliederungId, which
        /// holds the key alone while no object is assigned.
        /// </summary>
        private GliederungBase _gliederung = null;
        private GliederungPosBase _archivPosition = null;
        private int _vbId = 0;
        private int _nummer = 0;
        private int _ebene = 0;
        private System.Guid _posGuid;
        private bool _loeschSperre = false;
        private int _sortIdx = 0;
        private string _textId = null;
        private DateTime _gueltigAb;
        private DateTime _gueltigBis;
        private int _disconnectedProperties;
        /// <summary>
        /// Set only from outside through GliederungLoaded. Inside this class, only the GliederungId
        /// setter clears it, when a new id no longer matches the loaded object.
        /// </summary>
        private bool _gliederungLoaded = false;
        private long _gliederungId = 0;
        private bool _archivPositionLoaded = false;
        private long _archivPositionId = 0;
        #endregion

        #region constructors...
        public GliederungPosBase()
        {
        }
        #endregion

        #region public properties...
        [Vallalia.ComponentModel.Required(true)]
        [Vallalia.ComponentModel.OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual GliederungBase Gliederung
        {
            get { return _gliederung; }
            set
            {
                // The check is by reference, so assigning a different instance with the same Id
                // still counts as a change and raises events.
                if (!object.ReferenceEquals(_gliederung, value))
                {
                    _gliederung = value;
                    Changed = true;
                    // The id is set through the property so that its own event and Changed
                    // handling run. Because _gliederung already equals value here, the mismatch
                    // branch in that setter is skipped. For example, a value with Id 7 replacing
                    // id 3 sets _gliederungId to 7. A null value sets it to 0.
                    GliederungId = ((value == null) ? 0 : value.Id);
                    // This runs after the GliederungId event, so listeners see the id change
                    // before the reference change.
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gliederung"));
                }
            }
        }
        [Vallalia.ComponentModel.OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual GliederungPosBase ArchivPosition
        {
            get { return _archivPosition; }
            set
            {
                if (!object.ReferenceEquals(_archivPosition, value))
                {
                    _archivPosition = value;
                    Changed = true;
                    // This mirrors Gliederung: the id is synced first, and null maps to 0.
                    ArchivPositionId = ((value == null) ? 0 : value.Id);
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ArchivPosition"));
                }
            }
        }
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int VbId
        {
            get { return _vbId; }
            set
            {
                // Raising nothing for an equal value keeps Changed false when a binding writes
                // back the same number.
                if (!_vbId.Equals(value))
                {
                    _vbId = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VbId"));
                }
            }
        }
        [Vallalia.ComponentModel.Required(true)]
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int Nummer
        {
            get { return _nummer; }
            set
            {
                if (!_nummer.Equals(value))
                {
                    _nummer = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Nummer"));
                }
            }
        }
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int Ebene
        {
            get { return _ebene; }
            set
            {
                if (!_ebene.Equals(value))
                {
                    _ebene = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ebene"));
                }
            }
        }
        public virtual System.Guid PosGuid
        {
            get { return _posGuid; }
            set
            {
                if (!_posGuid.Equals(value))
                {
                    _posGuid = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PosGuid"));
                }
            }
        }
        [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool LoeschSperre
        {
            get { return _loeschSperre; }
            set
            {
                if (!_loeschSperre.Equals(value))
                {
                    _loeschSperre = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LoeschSperre"));
                }
            }
        }
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int SortIdx
        {
            get { return _sortIdx; }
            set
            {
                if (!_sortIdx.Equals(value))
                {
                    _sortIdx = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SortIdx"));
                }
            }
        }
        public virtual string TextId
        {
            get { return _textId; }
            set
            {
                // String == compares by value, but null and an empty string still count as
                // different and so mark the object changed.
                if (!(_textId == value))
                {
                    _textId = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TextId"));
                }
            }
        }
        [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigAb
        {
            get { return _gueltigAb; }
            set
            {
                // DateTime.Equals compares ticks only, so a value that differs only in Kind is not
                // treated as a change.
                if (!_gueltigAb.Equals(value))
                {
                    _gueltigAb = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GueltigAb"));
                }
            }
        }
        [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigBis
        {
            get { return _gueltigBis; }
            set
            {
                if (!_gueltigBis.Equals(value))
                {
                    _gueltigBis = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GueltigBis"));
                }
            }
        }
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual int DisconnectedProperties
        {
            get { return _disconnectedProperties; }
            set
            {
                if (!_disconnectedProperties.Equals(value))
                {
                    _disconnectedProperties = value; Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DisconnectedProperties"));
                }
            }
        }
        #endregion
        #region protected properties...
        [Browsable(false)]
        public bool GliederungLoaded
        {
            get { return _gliederungLoaded; }
            set { _gliederungLoaded = value; }
        }
        public virtual long GliederungId
        {
            // If an object is loaded, its current Id is returned rather than the stored field. So
            // an Id the object gets after assignment shows here even though _gliederungId still
            // holds the older value.
            get { return (Gliederung == null) ? _gliederungId : Gliederung.Id; }
            set
            {
                // The comparison uses the raw field, not the getter, so it can differ from what
                // GliederungId currently returns.
                if (_gliederungId != value)
                {
                    _gliederungId = value; OnPropertyChanged("GliederungId"); Changed = true;
                    // Trace with a loaded Id of 5 and a new value of 9: _gliederungId becomes 9,
                    // and then Gliederung = null runs the Gliederung setter, which writes
                    // GliederungId = 0. The next lines restore 9.
                    if (_gliederung != null && _gliederung.Id != value)
                    {
                        Gliederung = null;
                        _gliederungLoaded = false;
                        // This restores the requested id that the nested null assignment reset to
                        // 0, and raises the event again, so listeners end with the right value.
                        _gliederungId = value; OnPropertyChanged("GliederungId");
                    }
                }
            }
        }
        /// <summary>
        /// Assigns the reference and its id directly. It bypasses the Gliederung and GliederungId
        /// setters, so Changed is not set, _gliederungLoaded is left as it is, and no GliederungId
        /// event is raised.
        /// </summary>
        protected internal void SetGliederung(GliederungBase value, bool raisePropertyChanged)
        {
            _gliederung = value;
            if ((value == null))
            {
                _gliederungId = 0;
            }
            else
            {
                _gliederungId = value.Id;
            }
            // The caller decides whether the Gliederung event fires, for example to stay silent
            // while filling the object.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Gliederung");
            }
        }
        [Browsable(false)]
        public bool ArchivPositionLoaded
        {
            get { return _archivPositionLoaded; }
            set { _archivPositionLoaded = value; }
        }
        public virtual long ArchivPositionId
        {
            get { return (ArchivPosition == null) ? _archivPositionId : ArchivPosition.Id; }
            set
            {
                if (_archivPositionId != value)
                {
                    _archivPositionId = value; OnPropertyChanged("ArchivPositionId"); Changed = true;
                    // This follows the same pattern as GliederungId: a mismatching loaded object
                    // is dropped, the nested setter resets the id to 0, and the next lines restore
                    // the requested value.
                    if (_archivPosition != null && _archivPosition.Id != value)
                    {
                        ArchivPosition = null;
                        _archivPositionLoaded = false;
                        _archivPositionId = value; OnPropertyChanged("ArchivPositionId");
                    }
                }
            }
        }
        /// <summary>
        /// Like SetGliederung, this leaves Changed and _archivPositionLoaded alone.
        /// </summary>
        protected internal void SetArchivPosition(GliederungPosBase value, bool raisePropertyChanged)
        {
            _archivPosition = value;
            if ((value == null))
            {
                _archivPositionId = 0;
            }
            else
            {
                _archivPositionId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("ArchivPosition");
            }
        }
        #endregion

        public override string ToString()
        {
            // Nummer is boxed and converted, so a Nummer of 12 gives "12".
            return String.Concat(Nummer);
        }
        public static bool BaseObjectEquals(GliederungPosBase x, GliederungPosBase y)
        {
            // This uses the default comparison: no property is ignored.
            return GliederungPosBase.BaseObjectEquals(x, y, true, null);
        }
        public static bool BaseObjectEquals(GliederungPosBase x, GliederungPosBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // Two null arguments, or the same instance, count as equal here.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            // Exactly one null argument means the two are not equal.
            if (x == null || y == null)
            {
                return false;
            }
            // Each property is skipped when ignoreProperty returns true for its name. For example,
            // n => n == "SortIdx" makes two positions that differ only in SortIdx equal. The
            // references are compared only through their ids, via the getters, so the Ids of
            // loaded objects take precedence over the stored fields.
            if (((ignoreProperty != null && ignoreProperty("GliederungId")) || (x.GliederungId == y.GliederungId)))
            {
                if (((ignoreProperty != null && ignoreProperty("ArchivPositionId")) || (x.ArchivPositionId == y.ArchivPositionId)))
                {
                    if (((ignoreProperty != null && ignoreProperty("VbId")) || (x.VbId == y.VbId)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer)))
                        {
                            if (((ignoreProperty != null && ignoreProperty("Ebene")) || (x.Ebene == y.Ebene)))
                            {
                                // Guid == compares all 128 bits by value.
                                if (((ignoreProperty != null && ignoreProperty("PosGuid")) || (x.PosGuid == y.PosGuid)))
                                {
                                    if (((ignoreProperty != null && ignoreProperty("LoeschSperre")) || (x.LoeschSperre == y.LoeschSperre)))
                                    {
                                        if (((ignoreProperty != null && ignoreProperty("SortIdx")) || (x.SortIdx == y.SortIdx)))
                                        {
                                            // TextId is compared by string value, and null does
                                            // not equal an empty string.
                                            if (((ignoreProperty != null && ignoreProperty("TextId")) || (x.TextId == y.TextId)))
                                            {
                                                // DateTime == compares ticks, so the same instant
                                                // with a different Kind still counts as equal.
                                                if (((ignoreProperty != null && ignoreProperty("GueltigAb")) || (x.GueltigAb == y.GueltigAb)))
                                                {
                                                    if (((ignoreProperty != null && ignoreProperty("GueltigBis")) || (x.GueltigBis == y.GueltigBis)))
                                                    {
                                                        if (((ignoreProperty != null && ignoreProperty("DisconnectedProperties")) || (x.DisconnectedProperties == y.DisconnectedProperties)))
                                                        {
                                                            return true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // This is reached when any compared property differs.
            return false;
        }
    }
}
