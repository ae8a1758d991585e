/*
 * Holds one account value row: Mandant, Wirtschaftsjahr and Konto references, plus year, month, a
 * KontenwertArt and five decimal amounts. Each reference is kept in sync with a long Id property.
 * Setting the object stores its Id; setting a mismatching Id drops the loaded object and clears
 * its Loaded flag; reading the Id prefers the loaded object. Every property setter skips unchanged
 * values, otherwise sets Changed and raises PropertyChanged. SetXxx methods attach references
 * without marking the row changed, and BaseObjectEquals compares two rows field by field using Ids
 * for the references.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// business object class for Kontenwert.
    ///
    /// </summary>

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public class KontenwertBase : BaseObject
    {
        /// <summary>
        /// Mandant reference; MandantId reads its Id whenever this is non-null.
        /// </summary>
        private DrariRia.Mandant _mandant;
        private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
        private Konto _konto;
        /// <summary>
        /// Explicitly 0, so a new row has year 0 and month 0 until they are assigned.
        /// </summary>
        private short _jahr = 0;
        private short _monat = 0;
        private KontenwertArt _art;
        /// <summary>
        /// The five amounts are independent decimals; nothing in this class derives one from
        /// another or checks their sign.
        /// </summary>
        private decimal _eB;
        private decimal _soll;
        private decimal _haben;
        private decimal _umbSoll;
        private decimal _umbHaben;
        /// <summary>
        /// initializes a new instance of the business object
        /// </summary>
        public KontenwertBase() : base()
        {
        }
        #region properties

        #region object references

        /// <summary>
        /// gets or sets the object reference '_mandant'.
        /// </summary>
        /// <value>the object reference '_mandant'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [RequiredAttribute(true)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return this._mandant;
            }

            set
            {
                if ((this._mandant != value))
                {
                    // Assigned before MandantId below, so the Id setter finds a matching reference
                    // and keeps it.
                    this._mandant = value;
                    this.Changed = true;
                    // A null reference sets MandantId to 0.
                    MandantId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        /// <summary>
        /// gets or sets the object reference '_wirtschaftsjahr'.
        /// </summary>
        /// <value>the object reference '_wirtschaftsjahr'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [RequiredAttribute(true)]
        public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
        {
            get
            {
                return this._wirtschaftsjahr;
            }

            set
            {
                if ((this._wirtschaftsjahr != value))
                {
                    // Field before Id, for the same reason as Mandant; null maps WirtschaftsjahrId
                    // to 0.
                    this._wirtschaftsjahr = value;
                    this.Changed = true;
                    WirtschaftsjahrId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }
        /// <summary>
        /// gets or sets the object reference '_konto'.
        /// </summary>
        /// <value>the object reference '_konto'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [RequiredAttribute(true)]
        public virtual Konto Konto
        {
            get
            {
                return this._konto;
            }

            set
            {
                if ((this._konto != value))
                {
                    // Order matters: KontoId is set only after _konto already holds the new
                    // object, otherwise the Id setter would see the old object and null the
                    // reference.
                    this._konto = value;
                    this.Changed = true;
                    KontoId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Konto"));
                }
            }
        }
        #endregion

        #region clear properties

        /// <summary>
        /// gets or sets the column '_jahr'.
        /// </summary>
        [RequiredAttribute(true)]
        [DisplayFormatAttribute("0.")]
        public virtual short Jahr
        {
            get
            {
                return this._jahr;
            }

            set
            {
                // Any short value is accepted, including 0 and negatives; nothing here limits the
                // range.
                if ((this._jahr != value))
                {
                    this._jahr = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Jahr"));
                }
            }
        }
        /// <summary>
        /// gets or sets the column '_monat'.
        /// </summary>
        [RequiredAttribute(true)]
        [DisplayFormatAttribute("0.")]
        public virtual short Monat
        {
            get
            {
                return this._monat;
            }

            set
            {
                // As with Jahr, the value is stored as given, with no check against a month range.
                if ((this._monat != value))
                {
                    this._monat = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Monat"));
                }
            }
        }
        /// <summary>
        /// gets or sets the column '_art'.
        /// </summary>
        [RequiredAttribute(true)]
        public virtual KontenwertArt Art
        {
            get
            {
                return this._art;
            }

            set
            {
                if ((this._art != value))
                {
                    this._art = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
                }
            }
        }
        /// <summary>
        /// gets or sets the property '_eB'.
        /// </summary>
        [DisplayFormatAttribute("0.00")]
        public virtual decimal EB
        {
            get
            {
                return this._eB;
            }

            set
            {
                // Decimal inequality compares numeric value, not scale. Assigning 1.00m when 1.0m
                // is stored does nothing, so the old scale is kept and no event is raised.
                if ((this._eB != value))
                {
                    this._eB = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EB"));
                }
            }
        }
        /// <summary>
        /// gets or sets the property '_soll'.
        /// </summary>
        [DisplayFormatAttribute("0.00")]
        public virtual decimal Soll
        {
            get
            {
                return this._soll;
            }

            set
            {
                // Same value-based check as EB; only a numerically different amount marks the row
                // changed.
                if ((this._soll != value))
                {
                    this._soll = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Soll"));
                }
            }
        }
        /// <summary>
        /// gets or sets the property '_haben'.
        /// </summary>
        [DisplayFormatAttribute("0.00")]
        public virtual decimal Haben
        {
            get
            {
                return this._haben;
            }

            set
            {
                if ((this._haben != value))
                {
                    this._haben = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Haben"));
                }
            }
        }
        /// <summary>
        /// gets or sets the property '_umbSoll'.
        /// </summary>
        [DisplayFormatAttribute("0.00")]
        public virtual decimal UmbSoll
        {
            get
            {
                return this._umbSoll;
            }

            set
            {
                if ((this._umbSoll != value))
                {
                    this._umbSoll = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UmbSoll"));
                }
            }
        }
        /// <summary>
        /// gets or sets the property '_umbHaben'.
        /// </summary>
        [DisplayFormatAttribute("0.00")]
        public virtual decimal UmbHaben
        {
            get
            {
                return this._umbHaben;
            }

            set
            {
                if ((this._umbHaben != value))
                {
                    this._umbHaben = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UmbHaben"));
                }
            }
        }
        #endregion

        #region object properties for serialization

        /// <summary>
        /// Never set to true here; MandantId resets it to false when it drops a mismatching
        /// Mandant.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded { get; set; }

        private long _mandantId = 0;

        /// <summary>
        /// gets or sets the object reference '_mandant'.
        /// </summary>
        /// <value>the object reference '_mandant'</value>
        public virtual long MandantId
        {
            // The loaded object's Id wins over the stored field; _mandantId only shows while
            // Mandant is null.
            get { return Mandant == null ? _mandantId : Mandant.Id; }
            set
            {
                if (_mandantId == value) return;
                _mandantId = value;
                this.OnPropertyChanged("MandantId");
                Changed = true;
                // Example: a Mandant with Id 3 is loaded and MandantId = 4 is assigned. The field
                // becomes 4, Mandant = null runs the setter chain that resets the field to 0, and
                // the next lines clear MandantLoaded and restore 4. The result is Mandant null and
                // MandantId 4.
                if ((this._mandant != null) && (this._mandant.Id != value))
                {
                    this.Mandant = null;
                    MandantLoaded = false;
                    // Restores the caller's Id after the nested Mandant = null call reset it to 0.
                    _mandantId = value;
                    this.OnPropertyChanged("MandantId");
                }
            }
        }
        /// <summary>
        /// Set the object reference '_mandant'
        /// </summary>
        /// <value>the object reference '_mandant'</value>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            // Bypasses the property setters, so Changed is not set, MandantLoaded is untouched and
            // only the optional Mandant event is raised.
            _mandant = value;
            if (value == null) _mandantId = 0;
            else _mandantId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("Mandant");
        }

        [Browsable(false)]
        public bool WirtschaftsjahrLoaded { get; set; }

        private long _wirtschaftsjahrId = 0;

        /// <summary>
        /// gets or sets the object reference '_wirtschaftsjahr'.
        /// </summary>
        /// <value>the object reference '_wirtschaftsjahr'</value>
        public virtual long WirtschaftsjahrId
        {
            get { return Wirtschaftsjahr == null ? _wirtschaftsjahrId : Wirtschaftsjahr.Id; }
            set
            {
                if (_wirtschaftsjahrId == value) return;
                _wirtschaftsjahrId = value;
                this.OnPropertyChanged("WirtschaftsjahrId");
                Changed = true;
                // A loaded Wirtschaftsjahr with another Id is released and WirtschaftsjahrLoaded
                // cleared; the new Id is kept.
                if ((this._wirtschaftsjahr != null) && (this._wirtschaftsjahr.Id != value))
                {
                    this.Wirtschaftsjahr = null;
                    WirtschaftsjahrLoaded = false;
                    _wirtschaftsjahrId = value;
                    this.OnPropertyChanged("WirtschaftsjahrId");
                }
            }
        }
        /// <summary>
        /// Set the object reference '_wirtschaftsjahr'
        /// </summary>
        /// <value>the object reference '_wirtschaftsjahr'</value>
        protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            // Field and Id are written together, so WirtschaftsjahrId agrees with the object
            // immediately afterwards.
            _wirtschaftsjahr = value;
            if (value == null) _wirtschaftsjahrId = 0;
            else _wirtschaftsjahrId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("Wirtschaftsjahr");
        }

        [Browsable(false)]
        public bool KontoLoaded { get; set; }

        private long _kontoId = 0;

        /// <summary>
        /// gets or sets the object reference '_konto'.
        /// </summary>
        /// <value>the object reference '_konto'</value>
        public virtual long KontoId
        {
            get { return Konto == null ? _kontoId : Konto.Id; }
            set
            {
                if (_kontoId == value) return;
                _kontoId = value;
                this.OnPropertyChanged("KontoId");
                Changed = true;
                // Same release-and-restore sequence as MandantId, applied to Konto.
                if ((this._konto != null) && (this._konto.Id != value))
                {
                    this.Konto = null;
                    KontoLoaded = false;
                    _kontoId = value;
                    this.OnPropertyChanged("KontoId");
                }
            }
        }
        /// <summary>
        /// Set the object reference '_konto'
        /// </summary>
        /// <value>the object reference '_konto'</value>
        protected internal void SetKonto(Konto value, bool raisePropertyChanged)
        {
            // Null detaches the Konto and resets _kontoId to 0 without marking the row changed.
            _konto = value;
            if (value == null) _kontoId = 0;
            else _kontoId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("Konto");
        }
        #endregion
        #endregion
        #region default methods
        
        /// <summary>
        /// Compares every listed property, skipping none.
        /// </summary>
        public static bool BaseObjectEquals(KontenwertBase x, KontenwertBase y)
        {
            return BaseObjectEquals(x,y, true);
        }
        
        public static bool BaseObjectEquals(KontenwertBase x, KontenwertBase y,  bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Reference-equal arguments, including two nulls, are equal.
            if (object.ReferenceEquals(x, y)) return true;
            // A single null makes the pair unequal.
            if (x == null || y == null) return false;
            // References are compared via their Id properties, so loaded and unloaded references
            // with the same Id match. The inherited Id is not compared. Amounts use decimal ==, so
            // 5.0m and 5.00m are equal. Names for which ignoreProperty returns true are skipped.
            return ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId) 
                && ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || x.WirtschaftsjahrId == y.WirtschaftsjahrId) 
                && ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId) 
                && ((ignoreProperty != null && ignoreProperty("Jahr")) || x.Jahr == y.Jahr) 
                && ((ignoreProperty != null && ignoreProperty("Monat")) || x.Monat == y.Monat) 
                && ((ignoreProperty != null && ignoreProperty("Art")) || x.Art == y.Art) 
                && ((ignoreProperty != null && ignoreProperty("EB")) || x.EB == y.EB) 
                && ((ignoreProperty != null && ignoreProperty("Soll")) || x.Soll == y.Soll) 
                && ((ignoreProperty != null && ignoreProperty("Haben")) || x.Haben == y.Haben) 
                && ((ignoreProperty != null && ignoreProperty("UmbSoll")) || x.UmbSoll == y.UmbSoll) 
                && ((ignoreProperty != null && ignoreProperty("UmbHaben")) || x.UmbHaben == y.UmbHaben);
        }
        #endregion
    }
}
