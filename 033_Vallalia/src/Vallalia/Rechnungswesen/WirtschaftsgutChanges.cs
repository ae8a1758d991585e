/*
 * Records a change to a Wirtschaftsgut with a date (GeaendertAb), three optional AfaArt
 * references, two integer values, a change type and a remark, on a change-tracked BaseObject; only
 * the Wirtschaftsgut reference carries Required. Setters set Changed and raise PropertyChanged
 * only when the value differs, comparing references by identity and value types and strings by
 * value. Every reference has a stored id that the reference setter writes, the id getter replaces
 * with the loaded reference's Id, and the id setter uses to clear a loaded reference whose Id
 * disagrees. The Set methods load references without marking the object changed, and
 * BaseObjectEquals compares the date, ids, numbers, type and remark.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;
    using Vallalia.Interfaces;

    [Serializable]

    public class WirtschaftsgutChanges : BaseObject
    {
        private DateTime               _geaendertAb;
        private Wirtschaftsgut         _changedWirtschaftsgut;
        private AfaArt                 _changedAfaArtSb;
        private AfaArt                 _changedAfaArtHb;
        private AfaArt                 _changedAfaArtSonder;
        private int                    _changedRndHb;
        private int                    _changedRndSb;
        private AfaWgChangedTyp        _changedTyp;
        private string                 _bemerkung;

        public WirtschaftsgutChanges() { }

        #region Properties

        [Required(true)]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GeaendertAb
        {
            get
            {
                return _geaendertAb;
            }
            set
            {
                // DateTime equality compares Ticks only, so two values that differ only in Kind
                // count as equal and raise no change.
                if(_geaendertAb != value)
                {
                    _geaendertAb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GeaendertAb"));
                }
            }
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Wirtschaftsgut ChangedWirtschaftsgut
        {
            get
            {
                return _changedWirtschaftsgut;
            }
            set
            {
                // Identity comparison: a new instance with the same Id still sets Changed and
                // raises the event, while the id sync below returns early because the id is
                // unchanged.
                if(!Object.ReferenceEquals(_changedWirtschaftsgut, value))
                {
                    _changedWirtschaftsgut = value;
                    Changed = true;
                    ChangedWirtschaftsgutId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChangedWirtschaftsgut"));
                }
            }
        }

        /// <summary>
        /// No Required attribute here, unlike ChangedWirtschaftsgut; null is allowed and maps the
        /// id to 0.
        /// </summary>
        [DefaultValue(null)]
        public virtual AfaArt ChangedAfaArtSb
        {
            get
            {
                return _changedAfaArtSb;
            }
            set
            {
                if(!Object.ReferenceEquals(_changedAfaArtSb, value))
                {
                    _changedAfaArtSb = value;
                    Changed = true;
                    ChangedAfaArtSbId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChangedAfaArtSb"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual AfaArt ChangedAfaArtHb
        {
            get
            {
                return _changedAfaArtHb;
            }
            set
            {
                if(!Object.ReferenceEquals(_changedAfaArtHb, value))
                {
                    _changedAfaArtHb = value;
                    Changed = true;
                    ChangedAfaArtHbId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChangedAfaArtHb"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual AfaArt ChangedAfaArtSonder
        {
            get
            {
                return _changedAfaArtSonder;
            }
            set
            {
                if(!Object.ReferenceEquals(_changedAfaArtSonder, value))
                {
                    _changedAfaArtSonder = value;
                    Changed = true;
                    ChangedAfaArtSonderId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChangedAfaArtSonder"));
                }
            }
        }

        /// <summary>
        /// Any int is accepted; the setter only checks for a different value.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int ChangedRndHb
        {
            get
            {
                return _changedRndHb;
            }
            set
            {
                if(_changedRndHb != value)
                {
                    _changedRndHb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChangedRndHb"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int ChangedRndSb
        {
            get
            {
                return _changedRndSb;
            }
            set
            {
                if(_changedRndSb != value)
                {
                    _changedRndSb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChangedRndSb"));
                }
            }
        }

        [Required(true)]
        public virtual AfaWgChangedTyp ChangedTyp
        {
            get
            {
                return _changedTyp;
            }
            set
            {
                if(_changedTyp != value)
                {
                    _changedTyp = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChangedTyp"));
                }
            }
        }

        public virtual string Bemerkung
        {
            get
            {
                return _bemerkung;
            }
            set
            {
                // String != compares by value, so an equal string in a new instance raises
                // nothing, while null and empty are distinct and do count as a change.
                if(_bemerkung != value)
                {
                    _bemerkung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
                }
            }
        }

        [Browsable(false)]
        public bool ChangedWirtschaftsgutLoaded { get; set; }

        /// <summary>
        /// Stored id for ChangedWirtschaftsgut, read by the getter only when no reference is
        /// loaded.
        /// </summary>
        private long _changedWirtschaftsgutId;
        public virtual long ChangedWirtschaftsgutId
        {
            get
            {
                // The loaded reference's Id takes precedence over the stored one.
                if (ChangedWirtschaftsgut != null) return ChangedWirtschaftsgut.Id;
                return _changedWirtschaftsgutId;
            }
            set
            {
                // Returning early on an unchanged id also ends the nested call made when a
                // reference setter assigns an id that already matches.
                if (_changedWirtschaftsgutId == value) return;
                _changedWirtschaftsgutId = value;
                OnPropertyChanged("ChangedWirtschaftsgutId");

                Changed = true;
                // Example: the loaded Wirtschaftsgut has Id 12 and 20 is assigned. The id becomes
                // 20 and is announced, then setting ChangedWirtschaftsgut to null re-enters this
                // setter with 0, so the next steps reset the Loaded flag, put 20 back and announce
                // it again, leaving no reference and id 20. If the loaded Id already equals the
                // value, the reference is kept.
                if (_changedWirtschaftsgut != null && _changedWirtschaftsgut.Id != value)
                {
                    ChangedWirtschaftsgut = null;
                    ChangedWirtschaftsgutLoaded = false;
                    _changedWirtschaftsgutId = value;
                    OnPropertyChanged("ChangedWirtschaftsgutId");
                }
            }
        }

        /// <summary>
        /// Assigns reference and id together without setting Changed or going through
        /// ChangedWirtschaftsgutId, so at most the ChangedWirtschaftsgut event fires and
        /// ChangedWirtschaftsgutLoaded is untouched.
        /// </summary>
        protected internal void SetChangedWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged)
        {
            _changedWirtschaftsgut = value;

            _changedWirtschaftsgutId = (value == null ? 0 : value.Id);

            if (raisePropertyChanged)
                OnPropertyChanged("ChangedWirtschaftsgut");
        }

        [Browsable(false)]
        public bool ChangedAfaArtSbLoaded { get; set; }

        private long _changedAfaArtSbId;
        /// <summary>
        /// Follows the ChangedWirtschaftsgutId scheme: a value that disagrees with a loaded
        /// ChangedAfaArtSb clears it, resets ChangedAfaArtSbLoaded and restores the id zeroed by
        /// the nested clear.
        /// </summary>
        public virtual long ChangedAfaArtSbId
        {
            get
            {
                if (ChangedAfaArtSb != null) return ChangedAfaArtSb.Id;
                return _changedAfaArtSbId;
            }
            set
            {
                if (_changedAfaArtSbId == value) return;
                _changedAfaArtSbId = value;
                OnPropertyChanged("ChangedAfaArtSbId");

                Changed = true;
                if (_changedAfaArtSb != null && _changedAfaArtSb.Id != value)
                {
                    ChangedAfaArtSb = null;
                    ChangedAfaArtSbLoaded = false;
                    _changedAfaArtSbId = value;
                    OnPropertyChanged("ChangedAfaArtSbId");
                }
            }
        }

        /// <summary>
        /// Loads ChangedAfaArtSb without marking the object changed; null stores id 0.
        /// </summary>
        protected internal void SetChangedAfaArtSb(AfaArt value, bool raisePropertyChanged)
        {
            _changedAfaArtSb = value;

            _changedAfaArtSbId = (value == null ? 0 : value.Id);

            if (raisePropertyChanged)
                OnPropertyChanged("ChangedAfaArtSb");
        }

        [Browsable(false)]
        public bool ChangedAfaArtHbLoaded { get; set; }

        private long _changedAfaArtHbId;
        /// <summary>
        /// Same id scheme for ChangedAfaArtHb; with nothing loaded, the getter returns the id last
        /// assigned, which is 0 after a null reference.
        /// </summary>
        public virtual long ChangedAfaArtHbId
        {
            get
            {
                if (ChangedAfaArtHb != null) return ChangedAfaArtHb.Id;
                return _changedAfaArtHbId;
            }
            set
            {
                if (_changedAfaArtHbId == value) return;
                _changedAfaArtHbId = value;
                OnPropertyChanged("ChangedAfaArtHbId");

                Changed = true;
                if (_changedAfaArtHb != null && _changedAfaArtHb.Id != value)
                {
                    ChangedAfaArtHb = null;
                    ChangedAfaArtHbLoaded = false;
                    _changedAfaArtHbId = value;
                    OnPropertyChanged("ChangedAfaArtHbId");
                }
            }
        }

        /// <summary>
        /// Loads ChangedAfaArtHb without setting Changed; the event is optional.
        /// </summary>
        protected internal void SetChangedAfaArtHb(AfaArt value, bool raisePropertyChanged)
        {
            _changedAfaArtHb = value;

            _changedAfaArtHbId = (value == null ? 0 : value.Id);

            if (raisePropertyChanged)
                OnPropertyChanged("ChangedAfaArtHb");
        }

        [Browsable(false)]
        public bool ChangedAfaArtSonderLoaded { get; set; }

        private long _changedAfaArtSonderId;
        /// <summary>
        /// Same id scheme for ChangedAfaArtSonder, including the restore after the nested clear
        /// zeroes the id.
        /// </summary>
        public virtual long ChangedAfaArtSonderId
        {
            get
            {
                if (ChangedAfaArtSonder != null) return ChangedAfaArtSonder.Id;
                return _changedAfaArtSonderId;
            }
            set
            {
                if (_changedAfaArtSonderId == value) return;
                _changedAfaArtSonderId = value;
                OnPropertyChanged("ChangedAfaArtSonderId");

                Changed = true;
                if (_changedAfaArtSonder != null && _changedAfaArtSonder.Id != value)
                {
                    ChangedAfaArtSonder = null;
                    ChangedAfaArtSonderLoaded = false;
                    _changedAfaArtSonderId = value;
                    OnPropertyChanged("ChangedAfaArtSonderId");
                }
            }
        }

        /// <summary>
        /// Loads ChangedAfaArtSonder without setting Changed; null stores id 0.
        /// </summary>
        protected internal void SetChangedAfaArtSonder(AfaArt value, bool raisePropertyChanged)
        {
            _changedAfaArtSonder = value;

            _changedAfaArtSonderId = (value == null ? 0 : value.Id);

            if (raisePropertyChanged)
                OnPropertyChanged("ChangedAfaArtSonder");
        }

        #endregion

        /// <summary>Static equality method.</summary>
        public static bool BaseObjectEquals(WirtschaftsgutChanges x, WirtschaftsgutChanges y) => 
            BaseObjectEquals(x, y, true, null);

        /// <summary>Static equality method.</summary>
        public static bool BaseObjectEquals(WirtschaftsgutChanges x, WirtschaftsgutChanges y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both null, counts as equal; exactly one null does not.
            if(Object.ReferenceEquals(x, y))
                return true;

            if((x == null) || (y == null))
                return false;

            // Fields are checked in nested order, each passing when the predicate names it as
            // ignored, and the first mismatch falls through to false. Example: a predicate
            // returning true for "Bemerkung" makes two records that differ only in their remark
            // equal.
            if ((((ignoreProperty != null) && ignoreProperty("GeaendertAb")) || x.GeaendertAb == y.GeaendertAb))
            {
                // Ids come from the getters, so a record with only ChangedWirtschaftsgutId set
                // equals one whose loaded Wirtschaftsgut has that Id.
                if ((((ignoreProperty != null) && ignoreProperty("ChangedWirtschaftsgutId")) || x.ChangedWirtschaftsgutId == y.ChangedWirtschaftsgutId))
                {
                    if ((((ignoreProperty != null) && ignoreProperty("ChangedAfaArtSbId")) || x.ChangedAfaArtSbId == y.ChangedAfaArtSbId))
                    {
                        if ((((ignoreProperty != null) && ignoreProperty("ChangedAfaArtHbId")) || x.ChangedAfaArtHbId == y.ChangedAfaArtHbId))
                        {
                            if ((((ignoreProperty != null) && ignoreProperty("ChangedAfaArtSonderId")) || x.ChangedAfaArtSonderId == y.ChangedAfaArtSonderId))
                            {
                                if ((((ignoreProperty != null) && ignoreProperty("ChangedRndHb")) || x.ChangedRndHb == y.ChangedRndHb))
                                {
                                    if ((((ignoreProperty != null) && ignoreProperty("ChangedRndSb")) || x.ChangedRndSb == y.ChangedRndSb))
                                    {
                                        if ((((ignoreProperty != null) && ignoreProperty("ChangedTyp")) || x.ChangedTyp == y.ChangedTyp))
                                        {
                                            // String == compares ordinally by value; a null remark
                                            // and an empty remark differ.
                                            if ((((ignoreProperty != null) && ignoreProperty("Bemerkung")) || x.Bemerkung == y.Bemerkung))

                                                return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
