/*
 * Records one status entry for an ElsterPool as a persistent business object. The entry holds the
 * pool it belongs to, an int status with its date, the SbBase behind it and a document. It follows
 * the same pattern as ElsterPool: each primary setter ignores an unchanged value, sets Changed and
 * raises PropertyChanged. Each of its three references is mirrored by an Id and a Loaded flag,
 * which the reference and Id setters keep in step. BaseObjectEquals compares two entries field by
 * field, with references compared by Id.
 */
namespace Vallalia.Steuern
{
    /// <summary>Persistent object class of business object base library.</summary>
    [System.Serializable]
    [Vallalia.ComponentModel.DokumentActivator("Vallalia.Kanzlei.ElsterPoolLogDokumentActivator, Vallalia.KanzleiLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    public class ElsterPoolLog: Vallalia.BaseObject
    {
        #region Fields

        /// <summary>
        /// Reference objects may be null while their Id fields below still name a target; each Id
        /// is 0 while unset.
        /// </summary>
        private global::Vallalia.Steuern.ElsterPool _elsterPool;
        private int _status;
        private System.DateTime _statusDatum;
        private global::DrariRia.SbBase _statusSb;
        private global::Vallalia.Kanzlei.DokBase _dokument;
        private bool _elsterPoolLoaded;
        private long _elsterPoolId;
        private bool _statusSbLoaded;
        private long _statusSbId;
        private bool _dokumentLoaded;
        private long _dokumentId;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Leaves every field at its default: references null, Ids and Status 0, and StatusDatum
        /// DateTime.MinValue.
        /// </summary>
        public ElsterPoolLog()
         : base()
        {
        }

        #endregion Constructors

        #region Properties

        #region Primärattribute

        ///<summary>Property für das objekt ElsterPool</summary>
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        public virtual global::Vallalia.Steuern.ElsterPool ElsterPool
        {
            get
            {
                return _elsterPool;
            }
            set
            {

                // Identity test on object casts: a different instance is a change even if it
                // compares equal, while the same instance does nothing.
                if ((object) _elsterPool != (object) value)
                {
                    // Stored before ElsterPoolId is updated, so the Id setter sees the new pool
                    // and does not detach it.
                    _elsterPool = value;
                    this.Changed = true;

                    this.ElsterPoolId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ElsterPool"));
                }
            }
        }


        ///<summary>Property für das Attribut Status</summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual int Status
        {
            get
            {
                return _status;
            }
            set
            {
                // Status accepts any int; nothing here restricts its range.
                if (_status != value)
                {
                    _status = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Status"));
                }
            }
        }


        ///<summary>Property für das Attribut StatusDatum</summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual System.DateTime StatusDatum
        {
            get
            {
                return _statusDatum;
            }
            set
            {
                // Tick comparison, so a value that differs only in Kind is not stored.
                if (_statusDatum != value)
                {
                    _statusDatum = value;
                    this.Changed = true;

                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StatusDatum"));
                }
            }
        }


        ///<summary>Property für das objekt StatusSb</summary>
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        public virtual DrariRia.SbBase StatusSb
        {
            get
            {
                return _statusSb;
            }
            set
            {

                // Same order as ElsterPool: store the object, sync StatusSbId (0 for null), then
                // raise the event.
                if ((object) _statusSb != (object) value)
                {
                    _statusSb = value;
                    this.Changed = true;

                    this.StatusSbId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StatusSb"));
                }
            }
        }


        ///<summary>Property für das objekt Dokument</summary>
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.FullDisplayNameAttribute("Elster-Protokoll")]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [Vallalia.ComponentModel.OnReferrerDeletedAttribute(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
        public virtual Vallalia.Kanzlei.DokBase Dokument
        {
            get
            {
                return _dokument;
            }
            set
            {

                // Same order as ElsterPool: store the object, sync DokumentId (0 for null), then
                // raise the event.
                if ((object) _dokument != (object) value)
                {
                    _dokument = value;
                    this.Changed = true;

                    this.DokumentId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Dokument"));
                }
            }
        }


        #endregion Primärattribute

        #region Sekundärattribute

       	/// <summary>
       	/// Plain flag with no event and no effect on Changed; only the ElsterPoolId setter writes
       	/// it here, always to false.
       	/// </summary>
       	[System.ComponentModel.Browsable(false)]
        public bool ElsterPoolLoaded
        {
            get
            {
                return _elsterPoolLoaded;
            }
            set
            {
                _elsterPoolLoaded = value;
            }
        }


        /// <summary>Sekundärattribut für das Primärattribut elsterPool.</summary>
        public virtual long ElsterPoolId
        {
            get
            {
                // A loaded pool's Id wins over the stored field.
                if (ElsterPool != null)
                    return ElsterPool.Id;
                return _elsterPoolId;
            }
            set
            {
                // Compares with the stored field, not with the getter's result.
                if (_elsterPoolId == value)
                    return;



                _elsterPoolId = value;
                OnPropertyChanged("ElsterPoolId");
                this.Changed = true;



                // Worked example with a loaded pool of Id 3 and ElsterPoolId = 8: the field
                // becomes 8, then 3 != 8 detaches the pool. Writing 3 keeps it.
                if (_elsterPool != null && _elsterPool.Id != value)
                {



                    // The public setter re-enters ElsterPoolId with 0, which resets the field and
                    // raises events. The next line restores 8, leaving ElsterPool null and
                    // ElsterPoolLoaded false.
                    ElsterPool = null;
                    ElsterPoolLoaded = false;
                    _elsterPoolId = value;

                    OnPropertyChanged("ElsterPoolId");
                }
            }
        }



        /// <summary>
        /// Sets the pool and its Id without an equality test, without Changed and without touching
        /// ElsterPoolLoaded; "ElsterPool" is raised only on request.
        /// </summary>
        protected internal void SetElsterPool(Vallalia.Steuern.ElsterPool value, bool raisePropertyChanged)
        {
            _elsterPool = value;

            if (value == null)
                _elsterPoolId = 0;
            else _elsterPoolId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("ElsterPool");
        }


       	/// <summary>
       	/// Plain flag like ElsterPoolLoaded; only the StatusSbId setter writes it here, always to
       	/// false.
       	/// </summary>
       	[System.ComponentModel.Browsable(false)]
        public bool StatusSbLoaded
        {
            get
            {
                return _statusSbLoaded;
            }
            set
            {
                _statusSbLoaded = value;
            }
        }


        /// <summary>Sekundärattribut für das Primärattribut statusSb.</summary>
        public virtual long StatusSbId
        {
            get
            {
                if (StatusSb != null)
                    return StatusSb.Id;
                return _statusSbId;
            }
            set
            {
                // Same sequence as ElsterPoolId, including the detach-and-restore step when a
                // loaded object's Id differs from the new value.
                if (_statusSbId == value)
                    return;



                _statusSbId = value;
                OnPropertyChanged("StatusSbId");
                this.Changed = true;



                if (_statusSb != null && _statusSb.Id != value)
                {



                    StatusSb = null;
                    StatusSbLoaded = false;
                    _statusSbId = value;

                    OnPropertyChanged("StatusSbId");
                }
            }
        }



        /// <summary>
        /// Direct assignment without Changed; null gives Id 0.
        /// </summary>
        protected internal void SetStatusSb(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _statusSb = value;

            if (value == null)
                _statusSbId = 0;
            else _statusSbId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("StatusSb");
        }


       	/// <summary>
       	/// Plain flag like ElsterPoolLoaded; only the DokumentId setter writes it here, always to
       	/// false.
       	/// </summary>
       	[System.ComponentModel.Browsable(false)]
        public bool DokumentLoaded
        {
            get
            {
                return _dokumentLoaded;
            }
            set
            {
                _dokumentLoaded = value;
            }
        }


        /// <summary>Sekundärattribut für das Primärattribut dokument.</summary>
        public virtual long DokumentId
        {
            get
            {
                if (Dokument != null)
                    return Dokument.Id;
                return _dokumentId;
            }
            set
            {
                if (_dokumentId == value)
                    return;



                _dokumentId = value;
                OnPropertyChanged("DokumentId");
                this.Changed = true;



                // A loaded document whose Id differs from the new value is detached through
                // Dokument, and the Id is restored afterwards.
                if (_dokument != null && _dokument.Id != value)
                {



                    Dokument = null;
                    DokumentLoaded = false;
                    _dokumentId = value;

                    OnPropertyChanged("DokumentId");
                }
            }
        }



        /// <summary>
        /// Direct assignment without Changed; "Dokument" is raised only on request.
        /// </summary>
        protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
        {
            _dokument = value;

            if (value == null)
                _dokumentId = 0;
            else _dokumentId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Dokument");
        }


        #endregion Sekundärattribute

        #endregion Properties

        #region Methods

        #region equals spezifische Methode

        /// <summary>
        /// Passes no predicate, so all five properties are compared.
        /// </summary>
        public static bool BaseObjectEquals(ElsterPoolLog x, ElsterPoolLog y)
        {
            return BaseObjectEquals(x, y, true, (System.Predicate<string>) null);
        }

        public static bool BaseObjectEquals(ElsterPoolLog x, ElsterPoolLog y, bool treatNullAndEmptyArrayAsEqual,
            System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, counts as equal; exactly one null is unequal.
            if ((object) x == (object) y)
                return true;
            if ((object) x == null || (object) y == null)
                return false;

            // A predicate returning true for a name skips that property. References are compared
            // by Id, so a loaded pool with Id 3 equals a bare Id of 3. Loaded flags are ignored.
            if ((ignoreProperty == null || !ignoreProperty("ElsterPoolId")) && x.ElsterPoolId != y.ElsterPoolId)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("Status")) && x.Status != y.Status)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("StatusDatum")) && x.StatusDatum != y.StatusDatum)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("StatusSbId")) && x.StatusSbId != y.StatusSbId)
                return false;
            if ((ignoreProperty == null || !ignoreProperty("DokumentId")) && x.DokumentId != y.DokumentId)
                return false;

            // Reached only when no compared property differed.
            return true;
        }


        #endregion equals spezifische Methode
        #endregion Methods
    }
}
