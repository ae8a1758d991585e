/*
 * Holds one correction record for a booking as a change-tracked object. It has three references
 * (Mandant, Wirtschaftsjahr and Buchung), each kept as an object plus a long id, and many plain
 * values. These include account numbers, amount, tax, dates and the Kor… and Geprueft… groups of
 * number, name and machine name. Every setter acts only on a real change, sets Changed and raises
 * PropertyChanged with the property name. For each reference, the object setter stores the object
 * first and then pushes its Id through the matching Id property. Setting an id that differs from
 * the loaded object drops the object, and the Set… methods load either side without marking the
 * record changed. BaseObjectEquals compares two records field by field, using ids for the
 * references.
 */
#pragma warning disable CS0108
#region Auto generated objects
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;
using Vallalia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Changed and both OnPropertyChanged overloads used below are not declared in this class.
    /// Mandant and Wirtschaftsjahr carry Required(true), while Buchung does not.
    /// </summary>
    [global::System.Serializable()]
    public class VbErfassungenKorrektur : Vallalia.BaseObject
    {
        /// <summary>
        /// Create an instance of an 'VbErfassungenKorrektur' with default values.
        /// </summary>
        public VbErfassungenKorrektur()
        {
        }

        #region References

        /// <summary>
        /// Mandant, Wirtschaftsjahr and Buchung all follow one pattern: a private object field
        /// here, and a loaded flag plus a cached id in the loading region further down.
        /// </summary>
        private Mandant _mandant;

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {
                // The guard compares references. A different instance with the same Id marks
                // Changed and raises Mandant, but the MandantId setter then finds the id unchanged
                // and raises nothing.
                if (!object.ReferenceEquals(_mandant, value))
                {
                    // The object is stored before the id is pushed, so the MandantId setter sees
                    // _mandant.Id equal to the new value and keeps the object. This setter never
                    // sets _mandantLoaded; assigning an object leaves the flag as it was, which is
                    // false on a new instance.
                    _mandant = value;
                    this.Changed = true;
                    // Null maps to id 0, so clearing the reference also clears the cached id.
                    this.MandantId = value != null ? value.Id : (long)0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        private Wirtschaftsjahr _wirtschaftsjahr;

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Wirtschaftsjahr Wirtschaftsjahr
        {
            get
            {
                return _wirtschaftsjahr;
            }
            set
            {
                // Trace on a new record with _wirtschaftsjahrId 0, assigning a year with Id 12.
                // The field is stored and Changed is set. WirtschaftsjahrId goes from 0 to 12 and
                // raises its event, with no reset because the Ids agree. Then Wirtschaftsjahr is
                // raised.
                if (!object.ReferenceEquals(_wirtschaftsjahr, value))
                {
                    _wirtschaftsjahr = value;
                    this.Changed = true;
                    this.WirtschaftsjahrId = value != null ? value.Id : (long)0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }
        private BuchungBilanzBase _buchung;

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase Buchung
        {
            get
            {
                return _buchung;
            }
            set
            {
                // Buchung has no Required attribute, so a record may hold no Buchung, and
                // BuchungId then falls back to the cached id, which is 0 unless an id was set on
                // its own.
                if (!object.ReferenceEquals(_buchung, value))
                {
                    _buchung = value;
                    this.Changed = true;
                    this.BuchungId = value != null ? value.Id : (long)0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchung"));
                }
            }
        }
        
        #endregion

        #region Properties

        private int _buchungsart;

        [DisplayFormat("0.")]
        public virtual int Buchungsart
        {
            get
            {
                return _buchungsart;
            }
            set
            {
                // Each value setter below uses this guard. An equal value returns without touching
                // Changed or raising an event, so only real edits are tracked.
                if (_buchungsart != value)
                {
                    _buchungsart = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungsart"));
                }
            }
        }

        private int _vbZeitraumNummer;

        [DisplayFormat("0.")]
        public virtual int VbZeitraumNummer
        {
            get
            {
                return _vbZeitraumNummer;
            }
            set
            {
                if (_vbZeitraumNummer != value)
                {
                    _vbZeitraumNummer = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VbZeitraumNummer"));
                }
            }
        }

        private int _nummer;

        [DisplayFormat("0.")]
        public virtual int Nummer
        {
            get
            {
                return _nummer;
            }
            set
            {
                if (_nummer != value)
                {
                    _nummer = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        private int _zaehler;

        [DisplayFormat("0.")]
        public virtual int Zaehler
        {
            get
            {
                return _zaehler;
            }
            set
            {
                if (_zaehler != value)
                {
                    _zaehler = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zaehler"));
                }
            }
        }

        private DateTime _korDatum;
    
        public virtual DateTime KorDatum
        {
            get
            {
                return _korDatum;
            }
            set
            {
                // DateTime equality compares ticks only. A value with the same ticks but a
                // different Kind is not a change, and the earlier Kind is kept.
                if (_korDatum != value)
                {
                    _korDatum = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorDatum"));
                }
            }
        }
        
        private int _korSbNr;

        [DisplayFormat("0.")]
        public virtual int KorSbNr
        {
            get
            {
                return _korSbNr;
            }
            set
            {
                // KorSbNr, KorSbName and KorPcName are independent fields. Setting one does not
                // fill or clear the others, and none of them is tied to KorDatum.
                if (_korSbNr != value)
                {
                    _korSbNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorSbNr"));
                }
            }
        }

        private string _korSbName;
    
        public virtual string KorSbName
        {
            get
            {
                return _korSbName;
            }
            set
            {
                // String != is an ordinal, case-sensitive comparison. Null and "" differ, so
                // replacing null with "" marks the record Changed.
                if (_korSbName != value)
                {
                    _korSbName = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorSbName"));
                }
            }
        }
        
        private string _korPcName;
    
        public virtual string KorPcName
        {
            get
            {
                return _korPcName;
            }
            set
            {
                if (_korPcName != value)
                {
                    _korPcName = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KorPcName"));
                }
            }
        }
        
        private int _kontoNr;

        [DisplayFormat("0.")]
        public virtual int KontoNr
        {
            get
            {
                return _kontoNr;
            }
            set
            {
                if (_kontoNr != value)
                {
                    _kontoNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoNr"));
                }
            }
        }

        private int _gegenkontoNr;

        [DisplayFormat("0.")]
        public virtual int GegenkontoNr
        {
            get
            {
                return _gegenkontoNr;
            }
            set
            {
                if (_gegenkontoNr != value)
                {
                    _gegenkontoNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GegenkontoNr"));
                }
            }
        }

        private decimal _betrag;

        [DisplayFormat("0.")]
        public virtual decimal Betrag
        {
            get
            {
                return _betrag;
            }
            set
            {
                // Decimal equality is numeric. Setting 100.00m over 100m is not a change, no event
                // fires and the earlier scale is kept.
                if (_betrag != value)
                {
                    _betrag = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }
        
        private string _sH;
    
        public virtual string SH
        {
            get
            {
                return _sH;
            }
            set
            {
                // SH is plain text compared ordinally, so "S" and "s" are different values.
                // Nothing here restricts which strings are accepted.
                if (_sH != value)
                {
                    _sH = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SH"));
                }
            }
        }
        
        private int _sS;

        [DisplayFormat("0.")]
        public virtual int SS
        {
            get
            {
                return _sS;
            }
            set
            {
                if (_sS != value)
                {
                    _sS = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SS"));
                }
            }
        }

        private DateTime _datum;

        [global::System.ComponentModel.TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Datum
        {
            get
            {
                return _datum;
            }
            set
            {
                // The converter and format attributes do not take part in this guard. The setter
                // and BaseObjectEquals compare the full DateTime, so two values on the same day
                // with different times of day count as different.
                if (_datum != value)
                {
                    _datum = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
                }
            }
        }        

        private int _periode;

        [DisplayFormat("0.")]
        public virtual int Periode
        {
            get
            {
                return _periode;
            }
            set
            {
                if (_periode != value)
                {
                    _periode = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Periode"));
                }
            }
        }
        
        private string _belegNr;
    
        public virtual string BelegNr
        {
            get
            {
                return _belegNr;
            }
            set
            {
                if (_belegNr != value)
                {
                    _belegNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BelegNr"));
                }
            }
        }

        private int _solmeRexNr;

        [DisplayFormat("0.")]
        public virtual int SolmeRexNr
        {
            get
            {
                return _solmeRexNr;
            }
            set
            {
                if (_solmeRexNr != value)
                {
                    _solmeRexNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SolmeRexNr"));
                }
            }
        }

        private int _ktrNr;

        [DisplayFormat("0.")]
        public virtual int KtrNr
        {
            get
            {
                return _ktrNr;
            }
            set
            {
                if (_ktrNr != value)
                {
                    _ktrNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KtrNr"));
                }
            }
        }
        
        private string _erfassungstext;
    
        public virtual string Erfassungstext
        {
            get
            {
                return _erfassungstext;
            }
            set
            {
                if (_erfassungstext != value)
                {
                    _erfassungstext = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Erfassungstext"));
                }
            }
        }

        private decimal _steuer;

        [DisplayFormat("0.")]
        public virtual decimal Steuer
        {
            get
            {
                return _steuer;
            }
            set
            {
                if (_steuer != value)
                {
                    _steuer = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuer"));
                }
            }
        }
        
        private decimal _skonti;

        [DisplayFormat("0.")]
        public virtual decimal Skonti
        {
            get
            {
                return _skonti;
            }
            set
            {
                if (_skonti != value)
                {
                    _skonti = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Skonti"));
                }
            }
        }

        private int _uVAMonat;

        [DisplayFormat("0.")]
        public virtual int UVAMonat
        {
            get
            {
                return _uVAMonat;
            }
            set
            {
                // UVAMonat and UVAJahr are plain ints with no range check here. Any value,
                // including 0 or negatives, is stored and compared as given.
                if (_uVAMonat != value)
                {
                    _uVAMonat = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UVAMonat"));
                }
            }
        }        

        private int _uVAJahr;

        [DisplayFormat("0.")]
        public virtual int UVAJahr
        {
            get
            {
                return _uVAJahr;
            }
            set
            {
                if (_uVAJahr != value)
                {
                    _uVAJahr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UVAJahr"));
                }
            }
        }        

        private int _kz13B;

        [DisplayFormat("0.")]
        public virtual int Kz13B
        {
            get
            {
                return _kz13B;
            }
            set
            {
                // Kz13B is an int like the other numeric fields. Its default of 0 is
                // indistinguishable from an explicitly set 0 for the guard and for equality.
                if (_kz13B != value)
                {
                    _kz13B = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kz13B"));
                }
            }
        }
        
        private int _sSSkontoNr;

        [DisplayFormat("0.")]
        public virtual int SSSkontoNr
        {
            get
            {
                return _sSSkontoNr;
            }
            set
            {
                if (_sSSkontoNr != value)
                {
                    _sSSkontoNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SSSkontoNr"));
                }
            }
        }

        private decimal _steuerSkonti;

        [DisplayFormat("0.")]
        public virtual decimal SteuerSkonti
        {
            get
            {
                return _steuerSkonti;
            }
            set
            {
                if (_steuerSkonti != value)
                {
                    _steuerSkonti = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SteuerSkonti"));
                }
            }
        }

        private decimal _menge;

        [DisplayFormat("0.")]
        public virtual decimal Menge
        {
            get
            {
                return _menge;
            }
            set
            {
                if (_menge != value)
                {
                    _menge = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Menge"));
                }
            }
        }

        private DateTime _geprueftDatum;

        /// <summary>
        /// Unlike Datum, this date has no converter or format attribute. Until it is set it holds
        /// default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public virtual DateTime GeprueftDatum
        {
            get
            {
                return _geprueftDatum;
            }
            set
            {
                if (_geprueftDatum != value)
                {
                    _geprueftDatum = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GeprueftDatum"));
                }
            }
        }

        private int _geprueftSbNr;

        [DisplayFormat("0.")]
        public virtual int GeprueftSbNr
        {
            get
            {
                return _geprueftSbNr;
            }
            set
            {
                // GeprueftSbNr, GeprueftSbName and GeprueftPcName are set one by one. Each
                // assignment raises its own event and the setters do not keep them consistent with
                // GeprueftDatum.
                if (_geprueftSbNr != value)
                {
                    _geprueftSbNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GeprueftSbNr"));
                }
            }
        }
        
        private string _geprueftSbName;
    
        public virtual string GeprueftSbName
        {
            get
            {
                return _geprueftSbName;
            }
            set
            {
                if (_geprueftSbName != value)
                {
                    _geprueftSbName = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GeprueftSbName"));
                }
            }
        }
        
        private string _geprueftPcName;
    
        public virtual string GeprueftPcName
        {
            get
            {
                return _geprueftPcName;
            }
            set
            {
                if (_geprueftPcName != value)
                {
                    _geprueftPcName = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GeprueftPcName"));
                }
            }
        }
        
        private string _kommentar;
    
        public virtual string Kommentar
        {
            get
            {
                return _kommentar;
            }
            set
            {
                if (_kommentar != value)
                {
                    _kommentar = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kommentar"));
                }
            }
        }
        
        private bool _abschlussKorrektur;

        /// <summary>
        /// Korrektur aus dem Abschluss (zählt nicht als Korrektur der Buchung). Abgeleitet aus dem Aufrufer
        /// (BuchungBilanzManager.LoadUStVAMinderungen).
        /// </summary>
        public virtual bool AbschlussKorrektur
        {
            get { return _abschlussKorrektur; }
            set
            {
                // Neither this flag nor BilanzbuchungId is checked in BaseObjectEquals. Two
                // records that differ only in these two fields compare equal.
                if (_abschlussKorrektur != value)
                {
                    _abschlussKorrektur = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbschlussKorrektur"));
                }
            }
        }

        private long _bilanzbuchungId;

        /// <summary>
        /// Nummer der Buchung (Bilanzbuchung), zu der die Korrektur gehört. Abgeleitet aus dem Aufrufer
        /// (BuchungBilanzManager.LoadUStVAMinderungen).
        /// </summary>
        public virtual long BilanzbuchungId
        {
            get { return _bilanzbuchungId; }
            set
            {
                // A plain long, separate from BuchungId. Setting it does not touch _buchung,
                // _buchungId or BuchungLoaded.
                if (_bilanzbuchungId != value)
                {
                    _bilanzbuchungId = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BilanzbuchungId"));
                }
            }
        }

        private int _herkunft;

        [DisplayFormat("0.")]
        public virtual int Herkunft
        {
            get
            {
                return _herkunft;
            }
            set
            {
                if (_herkunft != value)
                {
                    // Herkunft is the last field that BaseObjectEquals compares.
                    _herkunft = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Herkunft"));
                }
            }
        }        
    
        #endregion
    
        #region Foreign Object Loading Fields

        /// <summary>
        /// In this class the flag changes only through the MandantLoaded setter and the reset
        /// branch of MandantId; the Mandant setter and SetMandant leave it alone.
        /// </summary>
        private bool _mandantLoaded;
        private long _mandantId;

        /// <summary>
        /// Returns true if Mandant has already been loaded, or if it was never loaded but was set.  (false if just the ID was set).
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the Referring object ID.  You must save the referring object before you can use this.
        /// This is the same as calling {referring object}.Id
        /// </summary>
        public virtual long MandantId
        {
            get
            {
                // Reads through the virtual Mandant property, so a loaded object's Id wins over
                // the cached field.
                return Mandant != null ? Mandant.Id : _mandantId;
            }
            set
            {
                // The guard compares with the cached field, not with the getter result.
                if (_mandantId != value)
                {
                    _mandantId = value;
                    // Raised before Changed is set, so handlers of this first event still see the
                    // earlier Changed value.
                    OnPropertyChanged("MandantId");
                    Changed = true;
                    if (_mandant != null)
                    {
                        // Trace with a loaded object of Id 5 and a new id of 7. _mandantId becomes
                        // 7, MandantId is raised and Changed is set. Mandant = null then clears
                        // _mandant, calls MandantId = 0 (storing 0 and raising MandantId) and
                        // raises Mandant. Back here the flag is cleared and 7 is stored and raised
                        // again. Setting 0 instead drops the object the same way and leaves the id
                        // at 0.
                        if (_mandant.Id != value)
                        {
                            this.Mandant = null; //Force reload next time it's accessed.
                            this._mandantLoaded = false;
                            // Restores the requested id that the nested Mandant = null call
                            // overwrote with 0.
                            _mandantId = value;
                            OnPropertyChanged("MandantId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the Mandant reference from a value, and can raise a property changed event.
        /// This is not normal behavior and should only be used when doing complete database reloads and coordinating the reload of foreign keys.
        /// </summary>
        /// <param name="value">Value to set the referenced object to.  Pass in null for empty or to 'unload' the value.</param>
        /// <param name="raisePropertyChanged">True to raise a property changed event.  You should almost never do this.</param>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            // Writes object and id directly, with no Changed flag, no MandantId event and no
            // change to MandantLoaded, so a reload does not mark the record edited.
            _mandant = value;
            if (value == null)
                _mandantId = 0;
            else
                _mandantId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Mandant");
        }

        /// <summary>
        /// Same pattern as the Mandant fields. The Wirtschaftsjahr setter does not set this flag;
        /// only WirtschaftsjahrLoaded and the reset branch change it.
        /// </summary>
        private bool _wirtschaftsjahrLoaded;
        private long _wirtschaftsjahrId;

        /// <summary>
        /// Returns true if Wirtschaftsjahr has already been loaded, or if it was never loaded but was set.  (false if just the ID was set).
        /// </summary>
        [Browsable(false)]
        public bool WirtschaftsjahrLoaded
        {
            get { return _wirtschaftsjahrLoaded; }
            set { _wirtschaftsjahrLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the Referring object ID.  You must save the referring object before you can use this.
        /// This is the same as calling {referring object}.Id
        /// </summary>
        public virtual long WirtschaftsjahrId
        {
            get
            {
                // Prefers the loaded year's Id and otherwise returns the cached id, which is 0 on
                // a new record.
                return Wirtschaftsjahr != null ? Wirtschaftsjahr.Id : _wirtschaftsjahrId;
            }
            set
            {
                if (_wirtschaftsjahrId != value)
                {
                    // Event order matches MandantId: the WirtschaftsjahrId event first, then
                    // Changed, then a possible reset.
                    _wirtschaftsjahrId = value;
                    OnPropertyChanged("WirtschaftsjahrId");
                    Changed = true;
                    if (_wirtschaftsjahr != null)
                    {
                        // Example: a loaded year has Id 12 and WirtschaftsjahrId is set to 13. The
                        // nested Wirtschaftsjahr = null call sets the cached id to 0 and raises
                        // both events. This branch then clears the flag and stores 13 again, so
                        // the next read of WirtschaftsjahrId returns 13 with no object loaded.
                        if (_wirtschaftsjahr.Id != value)
                        {
                            this.Wirtschaftsjahr = null; //Force reload next time it's accessed.
                            this._wirtschaftsjahrLoaded = false;
                            _wirtschaftsjahrId = value;
                            OnPropertyChanged("WirtschaftsjahrId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the Wirtschaftsjahr reference from a value, and can raise a property changed event.
        /// This is not normal behavior and should only be used when doing complete database reloads and coordinating the reload of foreign keys.
        /// </summary>
        /// <param name="value">Value to set the referenced object to.  Pass in null for empty or to 'unload' the value.</param>
        /// <param name="raisePropertyChanged">True to raise a property changed event.  You should almost never do this.</param>
        protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            // Null yields id 0, so SetWirtschaftsjahr(null, false) silently unloads both sides
            // without marking Changed.
            _wirtschaftsjahr = value;
            if (value == null)
                _wirtschaftsjahrId = 0;
            else
                _wirtschaftsjahrId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Wirtschaftsjahr");
        }

        /// <summary>
        /// Same pattern again for Buchung. _buchungId can hold an id while _buchung is null, which
        /// is the unloaded state that BuchungLoaded false describes.
        /// </summary>
        private bool _buchungLoaded;
        private long _buchungId;

        /// <summary>
        /// Returns true if Buchung has already been loaded, or if it was never loaded but was set.  (false if just the ID was set).
        /// </summary>
        [Browsable(false)]
        public bool BuchungLoaded
        {
            get { return _buchungLoaded; }
            set { _buchungLoaded = value; }
        }

        /// <summary>
        /// Gets or sets the Referring object ID.  You must save the referring object before you can use this.
        /// This is the same as calling {referring object}.Id
        /// </summary>
        public virtual long BuchungId
        {
            get
            {
                // Reads through the virtual Buchung property, so a loaded booking's Id takes
                // precedence over _buchungId.
                return Buchung != null ? Buchung.Id : _buchungId;
            }
            set
            {
                if (_buchungId != value)
                {
                    _buchungId = value;
                    OnPropertyChanged("BuchungId");
                    Changed = true;
                    if (_buchung != null)
                    {
                        // When the new id differs from the loaded booking's Id, the booking is
                        // dropped. The nested Buchung = null call sets _buchungId to 0, raising
                        // BuchungId and Buchung, before this branch stores the requested id again.
                        if (_buchung.Id != value)
                        {
                            this.Buchung = null; //Force reload next time it's accessed.
                            this._buchungLoaded = false;
                            // Without this line the id would stay 0 after the nested reset.
                            _buchungId = value;
                            OnPropertyChanged("BuchungId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the Buchung reference from a value, and can raise a property changed event.
        /// This is not normal behavior and should only be used when doing complete database reloads and coordinating the reload of foreign keys.
        /// </summary>
        /// <param name="value">Value to set the referenced object to.  Pass in null for empty or to 'unload' the value.</param>
        /// <param name="raisePropertyChanged">True to raise a property changed event.  You should almost never do this.</param>
        protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            // Stores object and id together without Changed or BuchungId events, so loading a
            // booking leaves the record unedited.
            _buchung = value;
            if (value == null)
                _buchungId = 0;
            else
                _buchungId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Buchung");
        }

        #endregion
    
        #region Equality Methods
        public static bool BaseObjectEquals(VbErfassungenKorrektur x, VbErfassungenKorrektur y)
        {
            // Passes no ignore predicate, so every listed field is compared.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(VbErfassungenKorrektur x, VbErfassungenKorrektur y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Also covers both arguments being null.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }
            
            // References are compared through the Id getters. A loaded object's Id is therefore
            // compared with the other record's cached id, so a loaded record and an id-only record
            // with equal ids match.
            if (!((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || x.WirtschaftsjahrId == y.WirtschaftsjahrId))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("BuchungId")) || x.BuchungId == y.BuchungId))
            {
                return false;
            }
            // The checks run in this fixed order and return false at the first mismatch; later
            // predicate calls are not made. For example, n => n.StartsWith("Kor") skips KorDatum,
            // KorSbNr, KorSbName and KorPcName.
            if (!((ignoreProperty != null && ignoreProperty("Buchungsart")) || x.Buchungsart == y.Buchungsart))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("VbZeitraumNummer")) || x.VbZeitraumNummer == y.VbZeitraumNummer))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Nummer")) || x.Nummer == y.Nummer))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Zaehler")) || x.Zaehler == y.Zaehler))
            {
                return false;
            }
            // DateTime comparison by ticks: a differing time of day makes records unequal, while a
            // differing Kind with the same ticks does not.
            if (!((ignoreProperty != null && ignoreProperty("KorDatum")) || x.KorDatum == y.KorDatum))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("KorSbNr")) || x.KorSbNr == y.KorSbNr))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("KorSbName")) || x.KorSbName == y.KorSbName))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("KorPcName")) || x.KorPcName == y.KorPcName))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("KontoNr")) || x.KontoNr == y.KontoNr))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("GegenkontoNr")) || x.GegenkontoNr == y.GegenkontoNr))
            {
                return false;
            }
            // Numeric decimal comparison: 5m and 5.00m are equal here.
            if (!((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag))
            {
                return false;
            }
            // Ordinal string comparison: null and "" are not equal, and case matters.
            if (!((ignoreProperty != null && ignoreProperty("SH")) || x.SH == y.SH))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("SS")) || x.SS == y.SS))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum == y.Datum))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Periode")) || x.Periode == y.Periode))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("BelegNr")) || x.BelegNr == y.BelegNr))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("SolmeRexNr")) || x.SolmeRexNr == y.SolmeRexNr))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("KtrNr")) || x.KtrNr == y.KtrNr))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Erfassungstext")) || x.Erfassungstext == y.Erfassungstext))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Steuer")) || x.Steuer == y.Steuer))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Skonti")) || x.Skonti == y.Skonti))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("UVAMonat")) || x.UVAMonat == y.UVAMonat))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("UVAJahr")) || x.UVAJahr == y.UVAJahr))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Kz13B")) || x.Kz13B == y.Kz13B))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("SSSkontoNr")) || x.SSSkontoNr == y.SSSkontoNr))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("SteuerSkonti")) || x.SteuerSkonti == y.SteuerSkonti))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Menge")) || x.Menge == y.Menge))
            {
                return false;
            }
            // GeprueftDatum compares full ticks, so an unset DateTime.MinValue only matches
            // another unset value.
            if (!((ignoreProperty != null && ignoreProperty("GeprueftDatum")) || x.GeprueftDatum == y.GeprueftDatum))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("GeprueftSbNr")) || x.GeprueftSbNr == y.GeprueftSbNr))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("GeprueftSbName")) || x.GeprueftSbName == y.GeprueftSbName))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("GeprueftPcName")) || x.GeprueftPcName == y.GeprueftPcName))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Kommentar")) || x.Kommentar == y.Kommentar))
            {
                return false;
            }
            if (!((ignoreProperty != null && ignoreProperty("Herkunft")) || x.Herkunft == y.Herkunft))
            {
                return false;
            }


            // Reached when every field that was not skipped matched. A predicate that returns true
            // for all names makes any two non-null records equal.
            return true;
        }
        #endregion
    }
    #endregion
} //end of root namespace
#pragma warning restore CS0108
