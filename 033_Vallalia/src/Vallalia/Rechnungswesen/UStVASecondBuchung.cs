/*
 * Holds one change-tracked, serializable record of a VAT-advance entry: reporting year and month,
 * a counter, booking and tax dates, reporting flags, three amounts, and references to a mandant,
 * bookings, a tax key and two accounts. Every public setter does nothing when the new value equals
 * the old one; otherwise it stores the value, sets Changed and raises PropertyChanged. Each
 * reference is mirrored by a long Id field, so the record can hold a key while its object is not
 * loaded. Assigning an object updates its Id, and assigning a different Id drops the loaded object
 * and clears its Loaded flag. The Set* methods write the object and Id fields directly and bypass
 * Changed and the Loaded flags.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    public partial class UStVASecondBuchung : BaseObject
    {
        private DrariRia.Mandant _mandant;
        private BuchungBilanzBase _buchung;
        private short _vAJahr;
        private short _vAMonat;
        private int _zaehler;
        private System.DateTime _datum;
        private System.DateTime _datumSteuer;
        private short _kz13B;
        private bool _istGemeldetZM;
        private bool _istGemeldetUStVA;
        private UStVASecondKorrekturstatuse _korrekturstatus;
        private bool _istMigrationAltePgUStVA;
        private int _uStVAMinderungKz;
        private UStVAMinderungKonten _uStVAMinderungFuer;
        private BuchungBilanzBase _uStVAMinderungStornobuchung;
        private Steuerschluessel _steuerschluessel;
        private bool _abgabeNaechsteZeitraum;
        private Konto _konto;
        private Konto _gKonto;
        private decimal _betrag;
        private decimal _betragKonto;
        private decimal _betragGegenkonto;
        private string _idNummerBinnenmarkt;
        /// <summary>
        /// Each reference has a Loaded flag and an Id field. The Id keeps the key while the object
        /// is null; 0 means no reference. This class only clears a Loaded flag, when an Id setter
        /// discards a mismatching object, and never sets one.
        /// </summary>
        private bool _mandantLoaded;
        private long _mandantId;
        private bool _buchungLoaded;
        private long _buchungId;
        private bool _uStVAMinderungStornobuchungLoaded;
        private long _uStVAMinderungStornobuchungId;
        private bool _steuerschluesselLoaded;
        private long _steuerschluesselId;
        private bool _kontoLoaded;
        private long _kontoId;
        private bool _gKontoLoaded;
        private long _gKontoId;

        public UStVASecondBuchung() { }

        /// <summary>
        /// The object is compared by reference, so assigning a different instance with the same Id
        /// still sets Changed and raises the event.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                if (!ReferenceEquals(_mandant, value))
                {
                    // The object is stored before MandantId is set. The Id setter then sees
                    // _mandant.Id equal to the new value and keeps the object. In the other order,
                    // the old object would fail that check and be cleared.
                    _mandant = value;
                    Changed = true;
                    // A null mandant is stored as Id 0. Setting Id 5 over an existing 5 returns
                    // early in MandantId, so no MandantId event is raised.
                    MandantId = value == null ? 0 : value.Id;
                    // The event is raised after the Id update, so listeners see the object and
                    // MandantId already in step.
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Mandant)));
                }
            }
        }

        /// <summary>
        /// Follows the Mandant pattern, but has no Required attribute; a null booking leaves
        /// BuchungId at 0.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase Buchung
        {
            get { return _buchung; }
            set
            {
                if (!ReferenceEquals(_buchung, value))
                {
                    _buchung = value;
                    Changed = true;
                    BuchungId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Buchung)));
                }
            }
        }

        /// <summary>
        /// VAJahr and VAMonat are combined by VAZeitraum in the partial extension as year * 100 +
        /// month.
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual short VAJahr
        {
            get { return _vAJahr; }
            set
            {
                if (_vAJahr != value)
                {
                    _vAJahr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.VAJahr)));
                }
            }
        }

        [Required(true)]
        [DisplayFormat("0.")]
        public virtual short VAMonat
        {
            get { return _vAMonat; }
            set
            {
                if (_vAMonat != value)
                {
                    _vAMonat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.VAMonat)));
                }
            }
        }

        /// <summary>
        /// NegateAndToUnreported can raise this by one when a correction entry is built.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int Zaehler
        {
            get { return _zaehler; }
            set
            {
                if (_zaehler != value)
                {
                    _zaehler = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Zaehler)));
                }
            }
        }

        [Required(true)]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Datum
        {
            get { return _datum; }
            set
            {
                // DateTime inequality compares ticks only, so a value that differs only in Kind
                // counts as equal and raises no event.
                if (_datum != value)
                {
                    _datum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Datum)));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime DatumSteuer
        {
            get { return _datumSteuer; }
            set
            {
                if (_datumSteuer != value)
                {
                    _datumSteuer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.DatumSteuer)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Kz13B
        {
            get { return _kz13B; }
            set
            {
                if (_kz13B != value)
                {
                    _kz13B = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Kz13B)));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool IstGemeldetZM
        {
            get { return _istGemeldetZM; }
            set
            {
                if (_istGemeldetZM != value)
                {
                    _istGemeldetZM = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IstGemeldetZM)));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool IstGemeldetUStVA
        {
            get { return _istGemeldetUStVA; }
            set
            {
                if (_istGemeldetUStVA != value)
                {
                    _istGemeldetUStVA = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IstGemeldetUStVA)));
                }
            }
        }
        
        public virtual UStVASecondKorrekturstatuse Korrekturstatus
        {
            get { return _korrekturstatus; }
            set
            {
                if (_korrekturstatus != value)
                {
                    _korrekturstatus = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Korrekturstatus)));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool IstMigrationAltePgUStVA
        {
            get { return _istMigrationAltePgUStVA; }
            set
            {
                if (_istMigrationAltePgUStVA != value)
                {
                    _istMigrationAltePgUStVA = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IstMigrationAltePgUStVA)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int UStVAMinderungKz
        {
            get { return _uStVAMinderungKz; }
            set
            {
                if (_uStVAMinderungKz != value)
                {
                    _uStVAMinderungKz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.UStVAMinderungKz)));
                }
            }
        }

        public virtual UStVAMinderungKonten UStVAMinderungFuer
        {
            get { return _uStVAMinderungFuer; }
            set
            {
                if (_uStVAMinderungFuer != value)
                {
                    _uStVAMinderungFuer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.UStVAMinderungFuer)));
                }
            }
        }

        /// <summary>
        /// Unlike Buchung, this reference is marked SetNull rather than Cascade for deletion of the
        /// referenced booking.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase UStVAMinderungStornobuchung
        {
            get { return _uStVAMinderungStornobuchung; }
            set
            {
                if (!ReferenceEquals(_uStVAMinderungStornobuchung, value))
                {
                    _uStVAMinderungStornobuchung = value;
                    Changed = true;
                    UStVAMinderungStornobuchungId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.UStVAMinderungStornobuchung)));
                }
            }
        }

        [DefaultValue(null)]
        public virtual Steuerschluessel Steuerschluessel
        {
            get { return _steuerschluessel; }
            set
            {
                if (!ReferenceEquals(_steuerschluessel, value))
                {
                    _steuerschluessel = value;
                    Changed = true;
                    SteuerschluesselId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Steuerschluessel)));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool AbgabeNaechsteZeitraum
        {
            get { return _abgabeNaechsteZeitraum; }
            set
            {
                if (_abgabeNaechsteZeitraum != value)
                {
                    _abgabeNaechsteZeitraum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.AbgabeNaechsteZeitraum)));
                }
            }
        }
        
        [DefaultValue(null)]
        public virtual Konto Konto
        {
            get { return _konto; }
            set
            {
                if (!ReferenceEquals(_konto, value))
                {
                    _konto = value;
                    Changed = true;
                    KontoId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Konto)));
                }
            }
        }

        [DefaultValue(null)]
        public virtual Konto GKonto
        {
            get { return _gKonto; }
            set
            {
                if (!ReferenceEquals(_gKonto, value))
                {
                    _gKonto = value;
                    Changed = true;
                    GKontoId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.GKonto)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Betrag
        {
            get { return _betrag; }
            set
            {
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Betrag)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal BetragKonto
        {
            get { return _betragKonto; }
            set
            {
                if (_betragKonto != value)
                {
                    _betragKonto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.BetragKonto)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal BetragGegenkonto
        {
            get { return _betragGegenkonto; }
            set
            {
                if (_betragGegenkonto != value)
                {
                    _betragGegenkonto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.BetragGegenkonto)));
                }
            }
        }

        /// <summary>
        /// String inequality is ordinal and by value, so switching between null and an empty string
        /// counts as a change.
        /// </summary>
        public virtual string IdNummerBinnenmarkt
        {
            get { return _idNummerBinnenmarkt; }
            set
            {
                if (_idNummerBinnenmarkt != value)
                {
                    _idNummerBinnenmarkt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IdNummerBinnenmarkt)));
                }
            }
        }

        #region Generated Methods

        #region Properties for fields

        /// <summary>
        /// This is a plain flag with no Changed update and no event, and is hidden from property
        /// grids.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        /// <summary>
        /// The key of the mandant, taken from the loaded object when there is one and from the
        /// stored field otherwise.
        /// </summary>
        public virtual long MandantId
        {
            // A loaded object wins over the field. With Mandant.Id 7 and _mandantId 3, this
            // returns 7.
            get { return Mandant?.Id ?? _mandantId; }
            set
            {
                // The comparison is against the stored field, not the getter, so an unchanged key
                // raises no event and leaves Changed as it is.
                if (_mandantId == value)
                    return;
                _mandantId = value;
                OnPropertyChanged("MandantId");
                Changed = true;
                // The new key points elsewhere than the loaded object, so the object is dropped.
                // Example: object Id 5, set to 9. The field becomes 9; then Mandant = null calls
                // back into this setter with 0 and resets the field to 0. The field is therefore
                // written with 9 again, and the event is raised again.
                if (_mandant != null && _mandant.Id != value)
                {
                    Mandant = null;
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }

        /// <summary>
        /// Internal access to backing fields. Usually for loading purpose.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            // Writes the object and key without touching Changed or MandantLoaded. It raises only
            // a Mandant event, never a MandantId event, and only when raisePropertyChanged is
            // true.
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





        /// <summary>
        /// Plain flag for the Buchung reference, with the same rules as MandantLoaded.
        /// </summary>
        [Browsable(false)]
        public bool BuchungLoaded
        {
            get { return _buchungLoaded; }
            set { _buchungLoaded = value; }
        }

        public virtual long BuchungId
        {
            // The key of the booking, taken from the loaded booking's Id and otherwise from the
            // stored field.
            get { return Buchung?.Id ?? _buchungId; }
            set
            {
                if (_buchungId == value)
                    return;
                _buchungId = value;
                OnPropertyChanged("BuchungId");
                Changed = true;
                // Same discard sequence as MandantId: clearing Buchung calls back into this setter
                // with 0, so the requested key is written back afterwards.
                if (_buchung != null && _buchung.Id != value)
                {
                    Buchung = null;
                    _buchungLoaded = false;
                    _buchungId = value;
                    OnPropertyChanged("BuchungId");
                }
            }
        }

        /// <summary>
        /// Internal access to backing fields. Usually for loading purpose.
        /// </summary>
        protected internal void SetBuchung(Vallalia.Rechnungswesen.BuchungBilanzBase value, bool raisePropertyChanged)
        {
            // Writes the object and key directly; Changed and BuchungLoaded stay untouched.
            _buchung = value;
            if (value == null)
            {
                _buchungId = 0;
            }
            else
            {
                _buchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Buchung");
            }
        }





        /// <summary>
        /// Plain flag for the cancellation-booking reference, with no change tracking.
        /// </summary>
        [Browsable(false)]
        public bool UStVAMinderungStornobuchungLoaded
        {
            get { return _uStVAMinderungStornobuchungLoaded; }
            set { _uStVAMinderungStornobuchungLoaded = value; }
        }

        public virtual long UStVAMinderungStornobuchungId
        {
            // The loaded cancellation booking's Id takes precedence over the stored key.
            get { return UStVAMinderungStornobuchung?.Id ?? _uStVAMinderungStornobuchungId; }
            set
            {
                if (_uStVAMinderungStornobuchungId == value)
                    return;
                _uStVAMinderungStornobuchungId = value;
                OnPropertyChanged("UStVAMinderungStornobuchungId");
                Changed = true;
                // A key that does not match the loaded booking drops it. The nested null
                // assignment resets the field to 0, after which the requested key is restored.
                if (_uStVAMinderungStornobuchung != null && _uStVAMinderungStornobuchung.Id != value)
                {
                    UStVAMinderungStornobuchung = null;
                    _uStVAMinderungStornobuchungLoaded = false;
                    _uStVAMinderungStornobuchungId = value;
                    OnPropertyChanged("UStVAMinderungStornobuchungId");
                }
            }
        }

        /// <summary>
        /// Internal access to backing fields. Usually for loading purpose.
        /// </summary>
        protected internal void SetUStVAMinderungStornobuchung(Vallalia.Rechnungswesen.BuchungBilanzBase value, bool raisePropertyChanged)
        {
            // Loader path that keeps object and key consistent without marking the record changed.
            _uStVAMinderungStornobuchung = value;
            if (value == null)
            {
                _uStVAMinderungStornobuchungId = 0;
            }
            else
            {
                _uStVAMinderungStornobuchungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("UStVAMinderungStornobuchung");
            }
        }




        /// <summary>
        /// Plain flag for the tax-key reference, with no change tracking.
        /// </summary>
        [Browsable(false)]
        public bool SteuerschluesselLoaded
        {
            get { return _steuerschluesselLoaded; }
            set { _steuerschluesselLoaded = value; }
        }

        public virtual long SteuerschluesselId
        {
            // The key of the tax key, taken from the loaded tax key and otherwise from the stored
            // field.
            get { return this.Steuerschluessel?.Id ?? _steuerschluesselId; }
            set
            {
                if (_steuerschluesselId == value)
                    return;
                _steuerschluesselId = value;
                OnPropertyChanged("SteuerschluesselId");
                Changed = true;
                // A mismatching key drops the loaded tax key. The field is restored after the
                // nested reset to 0 caused by setting Steuerschluessel to null.
                if (_steuerschluessel != null && _steuerschluessel.Id != value)
                {
                    Steuerschluessel = null;
                    _steuerschluesselLoaded = false;
                    _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                }
            }
        }

        /// <summary>
        /// Internal access to backing fields. Usually for loading purpose.
        /// </summary>
        protected internal void SetSteuerschluessel(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged)
        {
            // Sets object and key together; 0 when value is null.
            _steuerschluessel = value;
            if (value == null)
            {
                _steuerschluesselId = 0;
            }
            else
            {
                _steuerschluesselId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Steuerschluessel");
            }
        }





        /// <summary>
        /// Plain flag for the Konto reference, with no change tracking.
        /// </summary>
        [Browsable(false)]
        public bool KontoLoaded
        {
            get { return _kontoLoaded; }
            set { _kontoLoaded = value; }
        }

        public virtual long KontoId
        {
            // The key of the account, taken from the loaded account and otherwise from the stored
            // field.
            get { return this.Konto?.Id ?? _kontoId; }
            set
            {
                if (_kontoId == value)
                    return;
                _kontoId = value;
                OnPropertyChanged("KontoId");
                Changed = true;
                // Same discard and restore sequence as the other Id setters, applied to Konto.
                if (_konto != null && _konto.Id != value)
                {
                    Konto = null;
                    _kontoLoaded = false;
                    _kontoId = value;
                    OnPropertyChanged("KontoId");
                }
            }
        }

        /// <summary>
        /// Internal access to backing fields. Usually for loading purpose.
        /// </summary>
        protected internal void SetKonto(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            // Bypasses Changed and KontoLoaded; raises only a Konto event, and only when asked.
            _konto = value;
            if (value == null)
            {
                _kontoId = 0;
            }
            else
            {
                _kontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Konto");
            }
        }





        /// <summary>
        /// Plain flag for the GKonto reference, with no change tracking.
        /// </summary>
        [Browsable(false)]
        public bool GKontoLoaded
        {
            get { return _gKontoLoaded; }
            set { _gKontoLoaded = value; }
        }

        public virtual long GKontoId
        {
            // The key of the second account, taken from the loaded object and otherwise from the
            // stored field.
            get { return GKonto?.Id ?? _gKontoId; }
            set
            {
                if (_gKontoId == value)
                    return;
                _gKontoId = value;
                OnPropertyChanged("GKontoId");
                Changed = true;
                // A mismatching key drops GKonto. The nested reset to 0 is overwritten with the
                // requested key.
                if (_gKonto != null && _gKonto.Id != value)
                {
                    GKonto = null;
                    _gKontoLoaded = false;
                    _gKontoId = value;
                    OnPropertyChanged("GKontoId");
                }
            }
        }

        /// <summary>
        /// Internal access to backing fields. Usually for loading purpose.
        /// </summary>
        protected internal void SetGKonto(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            // Loader path for GKonto that keeps object and key in step without change tracking.
            _gKonto = value;
            if (value == null)
            {
                _gKontoId = 0;
            }
            else
            {
                _gKontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("GKonto");
            }
        }


        #endregion
        
        #endregion
        
    }
}
