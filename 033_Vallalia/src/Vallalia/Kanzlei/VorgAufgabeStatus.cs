/*
 * Records a status for a task position within a Vorgang, with an optional responsible
 * Stammdaten.SbBase. Each of the three references is held as an object plus a long id. The object
 * setters write the id (0 for null); the id setters drop a loaded object whose Id no longer
 * matches and clear its Loaded flag. The Set* methods attach objects without setting Changed.
 * BaseObjectEquals compares the three ids and Status.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class VorgAufgabeStatus : BaseObject
    {
        private NotizBase _vorgang;
        private ProzAufgabenPos _aufgabePosition;
        private Stammdaten.SbBase _zustSB;
        private VorgangAufgabeStatus _status;

        public VorgAufgabeStatus() { }

        /// <summary>
        /// Typed as NotizBase. The check is by reference; the new Id, or 0, is synced through
        /// VorgangId, whose mismatch branch is skipped because _vorgang already holds the new
        /// object.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual NotizBase Vorgang
        {
            get { return _vorgang; }
            set
            {
                if (!object.ReferenceEquals(_vorgang, value))
                {
                    _vorgang = value;
                    Changed = true;
                    this.VorgangId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Vorgang"));
                }
            }
        }

        /// <summary>
        /// Same pattern as Vorgang, syncing AufgabePositionId.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual ProzAufgabenPos AufgabePosition
        {
            get { return _aufgabePosition; }
            set
            {
                if (!object.ReferenceEquals(_aufgabePosition, value))
                {
                    _aufgabePosition = value;
                    Changed = true;
                    this.AufgabePositionId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AufgabePosition"));
                }
            }
        }

        /// <summary>
        /// Unlike the other references this one is not Required, so ZustSBId may stay 0. Deleting
        /// the staff member clears this reference and keeps the status row.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Stammdaten.SbBase ZustSB
        {
            get { return _zustSB; }
            set
            {
                if (!object.ReferenceEquals(_zustSB, value))
                {
                    _zustSB = value;
                    Changed = true;
                    this.ZustSBId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZustSB"));
                }
            }
        }

        /// <summary>
        /// Compared with !=, so assigning the current status raises nothing and leaves Changed
        /// alone.
        /// </summary>
        public virtual VorgangAufgabeStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                }
            }
        }

        [Browsable(false)]
        public bool VorgangLoaded { get { return _vorgangLoaded;}set { _vorgangLoaded = value; } }

        private bool _vorgangLoaded;

        private long _vorgangId;

        /// <summary>
        /// The getter prefers the loaded Vorgang's Id and falls back to the stored number.
        /// </summary>
        public virtual long VorgangId
        {
            get
            {
                return (Vorgang == null) ? _vorgangId : Vorgang.Id;
            }
            set
            {
                if (_vorgangId != value)
                {
                    _vorgangId = value;
                    this.OnPropertyChanged("VorgangId");
                    Changed = true;

                    // Clearing Vorgang resets the id to 0 through its setter, so the requested id
                    // is written back and raised again, and VorgangLoaded is cleared.
                    if ((_vorgang != null) && (_vorgang.Id != value))
                    {
                        this.Vorgang = null;
                        _vorgangLoaded = false;
                        _vorgangId = value;
                        this.OnPropertyChanged("VorgangId");
                    }
                }
            }
        }

        /// <summary>
        /// Loading path: it writes the object and id without Changed, without mismatch handling and
        /// without touching VorgangLoaded, and raises the event only on request.
        /// </summary>
        protected internal void SetVorgang(NotizBase value, bool raisePropertyChanged)
        {
            _vorgang = value;
            if (value == null)
            {
                _vorgangId = 0;
            }
            else
            {
                _vorgangId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("Vorgang");
        }

        [Browsable(false)]
        public bool AufgabePositionLoaded { get { return _aufgabePositionLoaded;}set { _aufgabePositionLoaded = value; } }

        private bool _aufgabePositionLoaded;

        private long _aufgabePositionId;

        /// <summary>
        /// Works like VorgangId for the task position pair, including restoring the id after the
        /// object is cleared.
        /// </summary>
        public virtual long AufgabePositionId
        {
            get
            {
                return (AufgabePosition == null) ? _aufgabePositionId : AufgabePosition.Id;
            }
            set
            {
                if (_aufgabePositionId != value)
                {
                    _aufgabePositionId = value;
                    this.OnPropertyChanged("AufgabePositionId");
                    Changed = true;

                    if ((_aufgabePosition != null) && (_aufgabePosition.Id != value))
                    {
                        this.AufgabePosition = null;
                        _aufgabePositionLoaded = false;
                        _aufgabePositionId = value;
                        this.OnPropertyChanged("AufgabePositionId");
                    }
                }
            }
        }

        /// <summary>
        /// Same as SetVorgang, for the task position pair.
        /// </summary>
        protected internal void SetAufgabePosition(ProzAufgabenPos value, bool raisePropertyChanged)
        {
            _aufgabePosition = value;
            if (value == null)
            {
                _aufgabePositionId = 0;
            }
            else
            {
                _aufgabePositionId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("AufgabePosition");
        }

        [Browsable(false)]
        public bool ZustSBLoaded { get { return _zustSBLoaded;}set { _zustSBLoaded = value; } }

        private bool _zustSBLoaded;

        private long _zustSBId;

        /// <summary>
        /// A value of 0 means no responsible SbBase is attached. As with the other ids, a
        /// conflicting value drops the loaded ZustSB and is then stored again.
        /// </summary>
        public virtual long ZustSBId
        {
            get
            {
                return (ZustSB == null) ? _zustSBId : ZustSB.Id;
            }
            set
            {
                if (_zustSBId != value)
                {
                    _zustSBId = value;
                    this.OnPropertyChanged("ZustSBId");
                    Changed = true;

                    if ((_zustSB != null) && (_zustSB.Id != value))
                    {
                        this.ZustSB = null;
                        _zustSBLoaded = false;
                        _zustSBId = value;
                        this.OnPropertyChanged("ZustSBId");
                    }
                }
            }
        }

        /// <summary>
        /// Passing null stores id 0, the same state as a status with no ZustSB assigned.
        /// </summary>
        protected internal void SetZustSB(Stammdaten.SbBase value, bool raisePropertyChanged)
        {
            _zustSB = value;
            if (value == null)
            {
                _zustSBId = 0;
            }
            else
            {
                _zustSBId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("ZustSB");
        }


        public static bool BaseObjectEquals(VorgAufgabeStatus x, VorgAufgabeStatus y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Returns true for the same reference or two nulls and false for a single null. Otherwise
        /// all three ids and Status must match unless ignoreProperty names them. Two rows that both
        /// have no ZustSB carry id 0 and therefore match on that field.
        /// </summary>
        public static bool BaseObjectEquals(VorgAufgabeStatus x, VorgAufgabeStatus y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if ((x == null) || (y == null)) return false;
            if (((ignoreProperty != null) && ignoreProperty("VorgangId")) || (x.VorgangId == y.VorgangId))
                if (((ignoreProperty != null) && ignoreProperty("AufgabePositionId")) || (x.AufgabePositionId == y.AufgabePositionId))
                    if (((ignoreProperty != null) && ignoreProperty("ZustSBId")) || (x.ZustSBId == y.ZustSBId))
                        if (((ignoreProperty != null) && ignoreProperty("Status")) || (x.Status == y.Status))
                            return true;
            return false;
        }
    }
}
