/*
 * Holds one setting record tied to a Mandant and a Wirtschaftsjahr, with a numeric SettingsTyp and
 * separate boolean, decimal, long and date value slots. Every setter writes only when the new
 * value differs, then sets Changed and raises PropertyChanged, so assigning an equal value leaves
 * the object untouched. Each reference is mirrored by a cached Id field. Setting the object writes
 * the Id, setting a different Id drops the loaded object but keeps the new Id, and the Set methods
 * attach an object without marking the record changed. BaseObjectEquals compares the Ids and value
 * slots one by one.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using Vallalia.ComponentModel;
    using Vallalia.DataAccess;
    using DrariRia;

    [Serializable]
    public partial class BundesanzeigerSettings : BaseObject
    {
        /// <summary>
        /// Loaded reference; it may be null while _mandantId still holds a nonzero key.
        /// </summary>
        private Mandant _mandant;
        private Wirtschaftsjahr _wirtschaftsjahr;
        private Int16 _settingsTyp;
        private Boolean _settingsWertBoolean;
        private Decimal _settingsWertDecimal;
        private Int64 _settingsWertLong;
        private DateTime _settingsWertDateTime;

        /// <summary>
        /// Plain flag with no logic of its own here; the MandantId setter clears it when a new Id
        /// drops the loaded Mandant.
        /// </summary>
        private bool _mandantLoaded;
        /// <summary>
        /// Cached key, returned by MandantId whenever no Mandant object is attached; a null Mandant
        /// yields 0.
        /// </summary>
        private Int64 _mandantId;
        private bool _wirtschaftsjahrLoaded;
        private Int64 _wirtschaftsjahrId;

        #region Construction

        public BundesanzeigerSettings() : base()
        {
        }

        #endregion Construction

        #region Properties

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((string)null)]
        public virtual Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                if (_mandant != value)
                {
                    // The field is assigned before MandantId so the Id setter sees the new object,
                    // finds its Id equal and does not clear the reference again.
                    _mandant = value;
                    Changed = true;
                    // A null Mandant stores Id 0; if the Id is unchanged, the Id setter does
                    // nothing and raises no MandantId event.
                    MandantId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((string)null)]
        public virtual Wirtschaftsjahr Wirtschaftsjahr
        {
            get { return _wirtschaftsjahr; }
            set
            {
                if (_wirtschaftsjahr != value)
                {
                    _wirtschaftsjahr = value;
                    Changed = true;
                    WirtschaftsjahrId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }

        [Required(true)]
        [DisplayFormat("0.")]
        public virtual Int16 SettingsTyp
        {
            get { return _settingsTyp; }
            set
            {
                if (_settingsTyp != value)
                {
                    _settingsTyp = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SettingsTyp"));
                }
            }
        }

        [System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
        public virtual Boolean SettingsWertBoolean
        {
            get { return _settingsWertBoolean; }
            set
            {
                if (_settingsWertBoolean != value)
                {
                    _settingsWertBoolean = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SettingsWertBoolean"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal SettingsWertDecimal
        {
            get { return _settingsWertDecimal; }
            set
            {
                if (_settingsWertDecimal != value)
                {
                    _settingsWertDecimal = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SettingsWertDecimal"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual Int64 SettingsWertLong
        {
            get { return _settingsWertLong; }
            set
            {
                if (_settingsWertLong != value)
                {
                    _settingsWertLong = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SettingsWertLong"));
                }
            }
        }

        [System.ComponentModel.TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime SettingsWertDateTime
        {
            get { return _settingsWertDateTime; }
            set
            {
                if (_settingsWertDateTime != value)
                {
                    _settingsWertDateTime = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SettingsWertDateTime"));
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool MandantLoaded { get { return _mandantLoaded; } set { _mandantLoaded = value; } }

        /// <summary>
        /// The getter prefers the attached Mandant's Id over the cached field, so readers see the
        /// object's current Id even if _mandantId holds another.
        /// </summary>
        public virtual Int64 MandantId
        {
            get
            {
                if (Mandant != null)
                {
                    return Mandant.Id;
                }
                else
                {
                    return _mandantId;
                }
            }
            set
            {
                // This compares against the cached field, not the getter, so assigning the Id
                // already cached is a no-op even with a Mandant attached.
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    Changed = true;
                    if (_mandant != null)
                    {
                        // Example: Mandant with Id 5 attached, MandantId set to 7. _mandantId
                        // becomes 7. Mandant = null then runs MandantId = 0, which writes 0 and
                        // stops because _mandant is already null. Back here, the loaded flag is
                        // cleared and _mandantId is restored to 7, leaving Mandant null and
                        // MandantId 7.
                        if (_mandant.Id != value)
                        {
                            Mandant = null;
                            _mandantLoaded = false;
                            // This is needed because clearing Mandant above reset the cached Id to
                            // 0; without this line the requested Id would be lost.
                            _mandantId = value;
                            OnPropertyChanged("MandantId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches or detaches a Mandant and syncs the cached Id without setting Changed or
        /// touching MandantLoaded. The optional event names only "Mandant", not MandantId.
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
            {
                _mandantId = 0;
            }
            else
            {
                _mandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool WirtschaftsjahrLoaded { get { return _wirtschaftsjahrLoaded; } set { _wirtschaftsjahrLoaded = value; } }

        /// <summary>
        /// Same rules as MandantId. The getter prefers the attached Wirtschaftsjahr's Id, and a
        /// differing Id drops the attached object while keeping the new value.
        /// </summary>
        public virtual Int64 WirtschaftsjahrId
        {
            get
            {
                if (Wirtschaftsjahr != null)
                {
                    return Wirtschaftsjahr.Id;
                }
                else
                {
                    return _wirtschaftsjahrId;
                }
            }
            set
            {
                if (_wirtschaftsjahrId != value)
                {
                    _wirtschaftsjahrId = value;
                    OnPropertyChanged("WirtschaftsjahrId");
                    Changed = true;
                    if (_wirtschaftsjahr != null)
                    {
                        // Example: Wirtschaftsjahr 3 attached, Id set to 4. Clearing the reference
                        // writes 0 through the Id setter, and the next lines put 4 back.
                        if (_wirtschaftsjahr.Id != value)
                        {
                            Wirtschaftsjahr = null;
                            _wirtschaftsjahrLoaded = false;
                            _wirtschaftsjahrId = value;
                            OnPropertyChanged("WirtschaftsjahrId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of SetMandant for Wirtschaftsjahr: it does not set Changed, leaves the
        /// loaded flag as is and stores 0 for null.
        /// </summary>
        protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            _wirtschaftsjahr = value;
            if (value == null)
            {
                _wirtschaftsjahrId = 0;
            }
            else
            {
                _wirtschaftsjahrId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Wirtschaftsjahr");
            }
        }

        #endregion Properties

        #region Comparison

        /// <summary>
        /// Shorthand that treats null and empty arrays as equal and ignores no property.
        /// </summary>
        public static bool BaseObjectEquals(BundesanzeigerSettings x, BundesanzeigerSettings y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(BundesanzeigerSettings x, BundesanzeigerSettings y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // This also covers two null arguments, which count as equal; one null against an
            // object counts as unequal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Each level checks one property and is skipped when ignoreProperty returns true for
            // its name; the first mismatch falls through to false. Ids are read through the
            // getters, so an attached object's Id is compared rather than the cached field.
            if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId))
            {
                if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId == y.WirtschaftsjahrId))
                {
                    if ((ignoreProperty != null && ignoreProperty("SettingsTyp")) || (x.SettingsTyp == y.SettingsTyp))
                    {
                        if ((ignoreProperty != null && ignoreProperty("SettingsWertBoolean")) || (x.SettingsWertBoolean == y.SettingsWertBoolean))
                        {
                            // decimal == compares numeric value, so 1.0m and 1.00m count as equal.
                            if ((ignoreProperty != null && ignoreProperty("SettingsWertDecimal")) || (x.SettingsWertDecimal == y.SettingsWertDecimal))
                            {
                                if ((ignoreProperty != null && ignoreProperty("SettingsWertLong")) || (x.SettingsWertLong == y.SettingsWertLong))
                                {
                                    // DateTime == compares ticks and ignores Kind, so the same
                                    // clock time marked Utc and Local counts as equal.
                                    if ((ignoreProperty != null && ignoreProperty("SettingsWertDateTime")) || (x.SettingsWertDateTime == y.SettingsWertDateTime))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        #endregion Comparison
    }
}
