/*
 * Holds one record of deviation amounts and a tax rate tied to a LatenteSteuernBase and a Konto,
 * and raises a property-change notification and sets Changed whenever a value really changes. Each
 * reference is kept both as a loaded object and as an id. Setting the object syncs the id. Setting
 * an id that disagrees with the loaded object drops the object and clears its Loaded flag.
 * BaseObjectEquals compares two records through ids and values rather than object identity, and
 * warning 108 about hidden members is silenced for the whole file.
 */
#pragma warning disable 108 // new keyword hiding

namespace Vallalia.Rechnungswesen
{
    [System.Serializable]
    public class LatenteSteuernWerte : BaseObject
    {
        /// <summary>
        /// Backing field for the loaded owner object; _latenteSteuernId below mirrors its Id, or
        /// holds an id on its own while no object is set.
        /// </summary>
        private LatenteSteuernBase _latenteSteuern;
        private Konto _konto;
        private decimal _relevanteAbweichung;
        private decimal _permanenteAbweichung;
        private decimal _qPermanenteAbweichung;
        private LatenteSteuerSatz _steuersatz;
        /// <summary>
        /// Only the LatenteSteuernLoaded property and the LatenteSteuernId setter touch this flag;
        /// the object setter and SetLatenteSteuern leave it as it is.
        /// </summary>
        private bool _latenteSteuernLoaded;
        private long _latenteSteuernId;
        private bool _kontoLoaded;
        private long _kontoId;

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.LatenteSteuernBase LatenteSteuern
        {
            get { return _latenteSteuern; }
            set
            {
                // Compares references, so assigning a different instance with the same Id still
                // counts as a change.
                if ((object)_latenteSteuern != value)
                {
                    _latenteSteuern = value;
                    Changed = true;
                    // Runs after the field is assigned, so the id setter sees a matching object
                    // and does not clear it again; a null object gives id 0.
                    LatenteSteuernId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LatenteSteuern"));

                }
            }
        }

        /// <summary>
        /// Same pattern as LatenteSteuern: reference compare, id kept in step, cascade action
        /// declared for deletion of the referred Konto.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Konto Konto
        {
            get { return _konto; }
            set
            {
                if ((object)_konto != value)
                {
                    _konto = value;
                    Changed = true;
                    KontoId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Konto"));

                }
            }
        }
        /// <summary>
        /// Relevante Abweichung
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.00")]
        public virtual decimal RelevanteAbweichung
        {
            get { return _relevanteAbweichung; }
            set
            {
                // Decimal comparison is by value, so 1.0 and 1.00 are equal here and raise no
                // notification.
                if (_relevanteAbweichung != value)
                {
                    _relevanteAbweichung = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RelevanteAbweichung"));

                }
            }
        }
        /// <summary>
        /// Permanente Abweichung
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.00")]
        public virtual decimal PermanenteAbweichung
        {
            get { return _permanenteAbweichung; }
            set
            {
                if (_permanenteAbweichung != value)
                {
                    _permanenteAbweichung = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PermanenteAbweichung"));

                }
            }
        }
        /// <summary>
        /// Q Permanente Abweichung
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormat("0.00")]
        public virtual decimal QPermanenteAbweichung
        {
            get { return _qPermanenteAbweichung; }
            set
            {
                if (_qPermanenteAbweichung != value)
                {
                    _qPermanenteAbweichung = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("QPermanenteAbweichung"));

                }
            }
        }
        /// <summary>
        /// Steuersatz
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual Vallalia.LatenteSteuerSatz Steuersatz
        {
            get { return _steuersatz; }
            set
            {
                // Only an actual change to the rate sets Changed and notifies.
                if (_steuersatz != value)
                {
                    _steuersatz = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuersatz"));

                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool LatenteSteuernLoaded
        {
            get { return _latenteSteuernLoaded; } set { _latenteSteuernLoaded = value; }
        }

        public virtual long LatenteSteuernId
        {
            // A loaded object wins over the stored id, so the getter reports the object's current
            // Id even if the field lags behind.
            get => this.LatenteSteuern?.Id ?? this._latenteSteuernId;
            set
            {
                // Compares against the stored field, not the getter.
                if (_latenteSteuernId != value)
                {
                    _latenteSteuernId = value;
                    base.OnPropertyChanged("LatenteSteuernId");
                    Changed = true;

                    // The id now points elsewhere than the loaded object, so the object is
                    // discarded.
                    if (_latenteSteuern != null && _latenteSteuern.Id != value)
                    {
                        this.LatenteSteuern = null;
                        _latenteSteuernLoaded = false;
                        // Restores the id because LatenteSteuern = null just reset it to 0.
                        // Example: with an object of Id 5 loaded, setting 7 stores 7, clears the
                        // object (field becomes 0), then stores 7 again and notifies twice.
                        _latenteSteuernId = value;
                        base.OnPropertyChanged("LatenteSteuernId");
                    }
                }
            }
        }

        /// <summary>
        /// Assigns object and id directly without setting Changed, going through the id setter or
        /// touching the Loaded flag; notification is optional and names only LatenteSteuern.
        /// </summary>
        protected internal void SetLatenteSteuern(Vallalia.Rechnungswesen.LatenteSteuernBase value, bool raisePropertyChanged)
        {
            this._latenteSteuern = value;
            if (value == null)
            {
                this._latenteSteuernId = 0;
            }
            else
            {
                this._latenteSteuernId = value.Id;
            }

            if (raisePropertyChanged)
            {
                base.OnPropertyChanged("LatenteSteuern");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool KontoLoaded
        {
            get { return _kontoLoaded; } set { _kontoLoaded = value; }
        }

        public virtual long KontoId
        {
            // Like LatenteSteuernId: the loaded Konto's Id takes precedence over _kontoId.
            get => this.Konto?.Id ?? this._kontoId;
            set
            {
                if (_kontoId != value)
                {
                    _kontoId = value;
                    base.OnPropertyChanged("KontoId");
                    Changed = true;

                    // A mismatching loaded Konto is dropped; clearing it sets _kontoId to 0, so
                    // the next lines put the new id back and mark the Konto as not loaded.
                    if (_konto != null && _konto.Id != value)
                    {
                        this.Konto = null;
                        _kontoLoaded = false;
                        _kontoId = value;
                        base.OnPropertyChanged("KontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of SetLatenteSteuern for Konto: no Changed flag and no KontoLoaded update; a
        /// null value stores id 0.
        /// </summary>
        protected internal void SetKonto(Konto value, bool raisePropertyChanged)
        {
            this._konto = value;
            if (value == null)
            {
                this._kontoId = 0;
            }
            else
            {
                this._kontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                base.OnPropertyChanged("Konto");
            }
        }

        public static bool BaseObjectEquals(LatenteSteuernWerte x, LatenteSteuernWerte y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// ignoreProperty receives each property name and returns true to skip that comparison;
        /// when it is null every property is compared.
        /// </summary>
        public static bool BaseObjectEquals(LatenteSteuernWerte x, LatenteSteuernWerte y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both null, counts as equal.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (null == x || null == y)
            {
                return false;
            }
            // References are compared only through their ids, so two records pointing to different
            // instances with equal Ids match. Example: LatenteSteuernId 3 and KontoId 8 on both
            // sides with equal amounts and rate gives true.
            if (((ignoreProperty != null && ignoreProperty.Invoke("LatenteSteuernId")) || x.LatenteSteuernId == y.LatenteSteuernId)
                        && ((ignoreProperty != null && ignoreProperty.Invoke("KontoId")) || x.KontoId == y.KontoId)
                        && ((ignoreProperty != null && ignoreProperty.Invoke("RelevanteAbweichung")) || x.RelevanteAbweichung == y.RelevanteAbweichung)
                        && ((ignoreProperty != null && ignoreProperty.Invoke("PermanenteAbweichung")) || x.PermanenteAbweichung == y.PermanenteAbweichung)
                        && ((ignoreProperty != null && ignoreProperty.Invoke("QPermanenteAbweichung")) || x.QPermanenteAbweichung == y.QPermanenteAbweichung)
                        && ((ignoreProperty != null && ignoreProperty.Invoke("Steuersatz")) || x.Steuersatz == y.Steuersatz))
                return true;
            // Reached when any compared property differs.
            return false;
        }
    }

}

#pragma warning restore 108
