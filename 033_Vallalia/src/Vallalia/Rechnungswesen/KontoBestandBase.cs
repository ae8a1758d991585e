/*
 * Abstract base for an account balance record with a Mandant reference, a Konto reference and a
 * Buchungsdatum. Each reference is mirrored by a long Id property. Setting the object stores its
 * Id; setting a mismatching Id drops the loaded object and clears its Loaded flag; reading the Id
 * prefers the loaded object. Property setters skip unchanged values, otherwise set Changed and
 * raise PropertyChanged. GetInvalid supplies a placeholder subclass instance flagged IsInvalid.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// business object class for KontoBestand.
    ///
    /// </summary>

    [Serializable]
    public abstract class KontoBestandBase : BaseObject
    {
        private DrariRia.Mandant _mandant;
        private Konto _konto;
        private System.DateTime _buchungsdatum;
        /// <summary>
        /// Protected because the class is abstract; only subclasses, such as the nested invalid
        /// placeholder, construct it.
        /// </summary>
        protected KontoBestandBase() : base()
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
                    // Assigned before MandantId, so the Id setter sees a matching reference and
                    // keeps it; null maps the Id to 0.
                    this._mandant = value;
                    this.Changed = true;
                    MandantId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        /// <summary>
        /// gets or sets the object reference '_konto'.
        /// </summary>
        /// <value>the object reference '_konto'</value>
        [System.ComponentModel.DefaultValueAttribute(null)]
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
                    // Same field-then-Id order as Mandant; null sets KontoId to 0.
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
        /// gets or sets the column '_buchungsdatum'.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormatAttribute("dd.MM.yyyy")]
        public virtual System.DateTime Buchungsdatum
        {
            get
            {
                return this._buchungsdatum;
            }

            set
            {
                // DateTime equality compares ticks only, so a value that differs from the stored
                // one only in Kind is treated as unchanged. Until assigned, the date is
                // default(DateTime).
                if ((this._buchungsdatum != value))
                {
                    this._buchungsdatum = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Buchungsdatum"));
                }
            }
        }
        #endregion

        #region object properties for serialization

        [Browsable(false)]
        public bool MandantLoaded { get; set; }

        private long _mandantId = 0;

        /// <summary>
        /// gets or sets the object reference '_mandant'.
        /// </summary>
        /// <value>the object reference '_mandant'</value>
        public virtual long MandantId
        {
            get { return Mandant == null ? _mandantId : Mandant.Id; }
            set
            {
                if (_mandantId == value) return;
                _mandantId = value;
                this.OnPropertyChanged("MandantId");
                Changed = true;
                // A loaded Mandant with a different Id is dropped via the Mandant setter, which
                // resets the field to 0. The lines below clear MandantLoaded and restore the
                // requested Id.
                if ((this._mandant != null) && (this._mandant.Id != value))
                {
                    this.Mandant = null;
                    MandantLoaded = false;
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
            // Attaches without setting Changed or touching MandantLoaded; only the optional
            // Mandant event is raised.
            _mandant = value;
            if (value == null) _mandantId = 0;
            else _mandantId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("Mandant");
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
                // Same release-and-restore sequence as MandantId: the Konto becomes null while
                // KontoId keeps the new value.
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
            // Writes the reference and its Id together, without marking the record changed.
            _konto = value;
            if (value == null) _kontoId = 0;
            else _kontoId = value.Id;

            if (raisePropertyChanged) this.OnPropertyChanged("Konto");
        }
        #endregion
        #endregion
        #region default methods

        /// <summary>
        /// Returns a new placeholder on each call, so two results are never the same instance.
        /// </summary>
        public static KontoBestandBase GetInvalid()
        {
            return new InvalidKontoBestandBase();
        }

        /// <summary>
        /// SerializableAttribute is not inherited, so the nested subclass needs its own attribute
        /// to be serializable like its base.
        /// </summary>
        [Serializable]
        private class InvalidKontoBestandBase : KontoBestandBase
        {
            internal InvalidKontoBestandBase()
            {
                IsInvalid = true;
            }
            public override string ToString()
            {
                // Type.ToString gives the full type name, followed by the Id and a not-found
                // message.
                return GetType() + " Id " + Id + " nicht gefunden.";
            }
        }

        public static bool BaseObjectEquals(KontoBestandBase x, KontoBestandBase y)
        {
            return BaseObjectEquals(x,y, true);
        }
        
        /// <summary>
        /// Reference-equal arguments are equal and a single null is unequal. Otherwise MandantId,
        /// KontoId and Buchungsdatum are compared, each unless ignoreProperty returns true for its
        /// name. The Id and IsInvalid are not part of the comparison.
        /// </summary>
        public static bool BaseObjectEquals(KontoBestandBase x, KontoBestandBase y,  bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId) 
                && ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId) 
                && ((ignoreProperty != null && ignoreProperty("Buchungsdatum")) || x.Buchungsdatum == y.Buchungsdatum);
        }
        #endregion
    }
}
