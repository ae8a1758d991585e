#pragma warning disable 1591
#pragma warning disable 169
using System;
using System.ComponentModel;

using DC = Vallalia.ComponentModel;
using Vallalia.OR.Queries;
using Vallalia.OR.PersistenceServices;
using Vallalia.OR.PersistenceServices.Converters;

using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die Klasse Dauerbuchung stellt wiederkehrende Buchungen dar.
    /// </summary>
    [Serializable]
    public class Dauerbuchung : BaseObject
    {
        /// <summary>
        /// Konstruktor zum initialisieren eines neuen Objekts
        /// </summary>
        public Dauerbuchung()
        {
        }

        /// <summary>
        /// Der Mandant zu dem diese Dauerbuchung gehört
        /// </summary>
        [DC.Required(true)]
        [DC.OnReferredDeleted(DC.DeleteReferrerAction.Cascade)]        
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            // Returns the loaded reference only. MandantId can hold a key while this is still
            // null, so a null here does not mean there is no client.
            get { return _mandant; }
            set
            {
                // Reference comparison means assigning a different instance of the same client
                // still counts as a change and marks the record changed.
                if (ReferenceEquals(_mandant, value)) return;

                // The field must be set before MandantId is synced. The MandantId setter clears
                // Mandant when the held reference's Id differs from the new key, so the reverse
                // order would null the reference just assigned.
                _mandant = value;
                Changed = true;
                // Null maps to key 0, so 0 stands for "no client" in MandantId and in the equality
                // check.
                MandantId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
            }
        }
        private DrariRia.Mandant _mandant;

        /// <summary>
        /// Die Nummer der Dauerbuchung
        /// </summary>
        [DC.DisplayFormat("0.")]
        [DC.Required(true)]        
        public virtual long Nummer
        {
            get { return _nummer; }
            set
            {
                // Equal values raise no event and leave Changed as it was, so setting the current
                // value again never dirties the record.
                if (_nummer == value) return;

                _nummer = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
            }
        }
        private long _nummer = 0;

        /// <summary>
        /// Das Datum ab dem die Buchung das erste Mal ausgeführt wird
        /// </summary>
        [DC.DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(DC.DateConverter))]
        public virtual DateTime GueltigAb
        {
            get { return _gueltigAb; }
            set
            {
                // DateTime equality compares ticks only, so the same instant with a different Kind
                // counts as unchanged.
                if (_gueltigAb == value) return;

                _gueltigAb = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
            }
        }
        private DateTime _gueltigAb;

        /// <summary>
        /// Das Datum bis zu dem die Buchung ausgeführt wird
        /// </summary>
        [DC.DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(DC.DateConverter))]
        public virtual DateTime GueltigBis
        {
            get { return _gueltigBis; }
            set
            {
                if (_gueltigBis == value) return;

                _gueltigBis = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("GueltigBis"));
            }
        }
        private DateTime _gueltigBis;

        /// <summary>
        /// Das Intervall in dem die Dauerbuchung ausgeführt wird. 
        /// </summary>
        [DC.Required(true)]        
        public virtual Vallalia.DauerbuchungIntervall Intervall
        {
            get { return _intervall; }
            set
            {
                // Enum compare on the underlying value. Casting an undefined number in is accepted
                // and stored.
                if (_intervall == value) return;

                _intervall = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Intervall"));
            }
        }
        private DauerbuchungIntervall _intervall;

        /// <summary>
        /// Flag gibt an ob das Wirtschaftsjahr bei andauernden Buchungen 
        /// gilt, so dass diese dauerbuchung nach dem buchen am Ende des Wirtschaftsjahres 
        /// sich selber löscht.
        /// </summary>
        [TypeConverter(typeof(DC.JaNeinConverter))]
        public virtual bool IntervallWirtschaftsjahr
        {
            get { return _intervallWirtschaftsjahr; }
            set
            {
                if (_intervallWirtschaftsjahr == value) return;

                _intervallWirtschaftsjahr = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("IntervallWirtschaftsjahr"));
            }
        }
        private bool _intervallWirtschaftsjahr = false;

        /// <summary>
        /// Der Tag des Intervalls in dem die Dauerbuchung ausgeführt wird. Bei
        /// Tag ist meistens der erste Tag im Monat gemeint. Letzter ist der Letzte Tag im Monat.
        /// Manuell bedeutet das jeweilige Datum des Buchungsintervall
        /// </summary>        
        [DC.Required(true)]        
        public virtual Vallalia.DauerbuchungAusfuehrungstag Ausfuehrungstag
        {
            get { return _ausfuehrungstag; }
            set
            {
                if (_ausfuehrungstag == value) return;

                _ausfuehrungstag = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Ausfuehrungstag"));
            }
        }
        private DauerbuchungAusfuehrungstag _ausfuehrungstag;

        /// <summary>
        /// Der Ausführungstag, wenn der Ausführungstag auf manuell gestellt wird
        /// </summary>
        [DC.DisplayFormat("0.")]        
        public virtual decimal? AusfuehrungstagManuell
        {
            get { return _ausfuehrungstagManuell; }
            set
            {
                // Lifted compare: null to null is unchanged, while null to 0 is a change.
                if (_ausfuehrungstagManuell == value) return;

                _ausfuehrungstagManuell = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("AusfuehrungstagManuell"));
            }
        }
        private decimal? _ausfuehrungstagManuell;

        /// <summary>
        /// Die Gruppe in der die Buchung dargestellt werden soll
        /// </summary>        
        public virtual string Gruppe
        {
            get { return _gruppe; }
            set
            {
                // Ordinal string compare, so null and "" differ and assigning one over the other
                // marks the record changed.
                if (_gruppe == value) return;

                _gruppe = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
            }
        }
        private string _gruppe;

        /// <summary>
        /// Das Konto auf das gebucht werden soll
        /// </summary>
        [DC.Required(true)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto Konto
        {
            get { return _konto; }
            set
            {
                // Same ordering rule as Mandant: the field is set first, so the KontoId sync sees
                // matching Ids and keeps the reference.
                if (ReferenceEquals(_konto, value)) return;

                _konto = value;
                Changed = true;
                // Null maps to key 0.
                KontoId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
            }
        }
        private Vallalia.Rechnungswesen.Konto _konto;

        /// <summary>
        /// Das Gegenkonto auf das gebucht werden soll
        /// </summary>
        [DC.Required(true)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto GKonto
        {
            get { return _gKonto; }
            set
            {
                // Same ordering rule as Konto. GKonto is the contra account and is tracked
                // separately, so it may equal Konto.
                if (ReferenceEquals(_gKonto, value)) return;

                _gKonto = value;
                Changed = true;
                GKontoId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("GKonto"));
            }
        }
        private Vallalia.Rechnungswesen.Konto _gKonto;

        /// <summary>
        /// Das zutreffende Steuerkennzeichen für diese Dauerbuchung
        /// </summary>
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Steuerschluessel Steuerschluessel
        {
            get { return _steuerschluessel; }
            set
            {
                // Optional reference. A null tax key stores key 0.
                if (ReferenceEquals(_steuerschluessel, value)) return;

                _steuerschluessel = value;
                Changed = true;
                SteuerschluesselId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
            }
        }
        private Vallalia.Rechnungswesen.Steuerschluessel _steuerschluessel;

        /// <summary>
        /// Die Kostenstelle für diese Dauerbuchung
        /// </summary>
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Kostenstelle Kostenstelle
        {
            get { return _kostenstelle; }
            set
            {
                // Optional reference. A null cost centre stores key 0.
                if (ReferenceEquals(_kostenstelle, value)) return;

                _kostenstelle = value;
                Changed = true;
                KostenstelleId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
            }
        }
        private Vallalia.Rechnungswesen.Kostenstelle _kostenstelle;

        /// <summary>
        /// Der Kostenträger für diese Dauerbuchung
        /// </summary>
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Kostenstelle Kostentraeger
        {
            get { return _kostentraeger; }
            set
            {
                // Kostentraeger uses the Kostenstelle type but has its own key, loaded flag and
                // change event.
                if (ReferenceEquals(_kostentraeger, value)) return;

                _kostentraeger = value;
                Changed = true;
                KostentraegerId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
            }
        }
        private Vallalia.Rechnungswesen.Kostenstelle _kostentraeger;

        /// <summary>
        /// Die Belegnummer
        /// </summary>        
        public virtual string Belegnummer
        {
            get { return _belegnummer; }
            set
            {
                if (_belegnummer == value) return;

                _belegnummer = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer"));
            }
        }
        private string _belegnummer;

        /// <summary>
        /// Die zweite Belegnummer wird verwendet um bei bestimmtem Textbausteinen
        /// wie beispielsweise Reisekosten die Mitarbeiter Id (oder sonstige Angaben) zu übergeben
        /// </summary>        
        public virtual string Belegnummer2
        {
            get { return _belegnummer2; }
            set
            {
                if (_belegnummer2 == value) return;

                _belegnummer2 = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer2"));
            }
        }
        private string _belegnummer2;

        /// <summary>
        /// Der Betrag der Dauerbuchung
        /// </summary>
        [DC.DisplayFormat("0.00")]        
        public virtual decimal Betrag
        {
            get { return _betrag; }
            set
            {
                // Decimal equality is by value, so 1.0 replacing 1.00 raises no event even though
                // the scale differs.
                if (_betrag == value) return;

                _betrag = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
            }
        }
        private decimal _betrag = 0;

        /// <summary>
        /// Das Soll- / Haben- Kennzeichen der Dauerbuchung
        /// </summary>
        [DC.Required(true)]        
        public virtual Vallalia.SollHabenKennzeichen SollHaben
        {
            get { return _sollHaben; }
            set
            {
                if (_sollHaben == value) return;

                _sollHaben = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("SollHaben"));
            }
        }
        private SollHabenKennzeichen _sollHaben;

        /// <summary>
        /// Der nicht vom Textbaustein verwendete Zusatztext der Buchung
        /// </summary>        
        public virtual string Zusatztext
        {
            get { return _zusatztext; }
            set
            {
                if (_zusatztext == value) return;

                _zusatztext = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Zusatztext"));
            }
        }
        private string _zusatztext;

        /// <summary>
        /// Der Buchungstextbaustein welcher für diese Buchung verwendet werden soll
        /// </summary>
        [DC.OnReferredDeleted(DC.DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.BuchungTextbaustein Textbaustein
        {
            get { return _textbaustein; }
            set
            {
                // Optional reference. A null text block stores key 0.
                if (ReferenceEquals(_textbaustein, value)) return;

                _textbaustein = value;
                Changed = true;
                TextbausteinId = value != null ? value.Id : 0;

                OnPropertyChanged(new PropertyChangedEventArgs("Textbaustein"));
            }
        }
        private Vallalia.Rechnungswesen.BuchungTextbaustein _textbaustein;

        /// <summary>
        /// Die Menge aller Positionen die diese Dauerbuchung ausmachen
        /// </summary>
        [DC.DisplayFormat("0.0000")]        
        public virtual decimal Menge
        {
            get { return _menge; }
            set
            {
                // Compared by value like Betrag. Only a numeric difference counts as a change.
                if (_menge == value) return;

                _menge = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Menge"));
            }
        }
        private decimal _menge = 0;

        /// <summary>
        /// Flag ob die Buchung vom SB-Export ausgeschlossen werden soll
        /// </summary>
        [TypeConverter(typeof(DC.JaNeinConverter))]
        public virtual bool KeinSbExport
        {
            get { return _keinSbExport; }
            set
            {
                if (_keinSbExport == value) return;

                _keinSbExport = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("KeinSbExport"));
            }
        }
        private bool _keinSbExport = false;

        /// <summary>
        /// Die Quelle von der die Buchung stammt
        /// </summary>        
        public virtual Vallalia.Buchungsquellen Quelle
        {
            get { return _quelle; }
            set
            {
                if (_quelle == value) return;

                _quelle = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Quelle"));
            }
        }
        private Buchungsquellen _quelle;

        /// <summary>
        /// Die Versandbuchnummer, die beim TORDEREL-Export im Feld 84 - Zusatzinformationen Inhalt 7 als Beleglink verwendet werden kann (Kuerzel VB-Nr:)
        /// </summary>
        [DC.DisplayFormat("0.")]        
        public virtual int VbNr
        {
            get { return _vbNr; }
            set
            {
                if (_vbNr == value) return;

                _vbNr = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("VbNr"));
            }
        }
        private int _vbNr;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            // Raw flag: no change event, and Changed is not touched.
            set { _mandantLoaded = value; }
        }
        private bool _mandantLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long MandantId
        {
            // A loaded reference's Id wins over the stored key. The key field is used only while
            // the reference is not loaded.
            get { return Mandant != null ? Mandant.Id : _mandantId; }
            set
            {
                // Compares against the stored field, not the getter. With a loaded reference the
                // two can differ, and this guard looks only at the field.
                if (_mandantId == value) return;

                _mandantId = value;
                this.OnPropertyChanged("MandantId");
                this.Changed = true;
                // Unloaded case: only the key changes, and a later load resolves the new Id.
                if (_mandant != null)
                {
                    // Loaded case with a stale Id. Example: key 5 with client 5 loaded, then
                    // MandantId = 7. The reference is dropped so the getter reports 7 and not 5.
                    if (_mandant.Id != value)
                    {
                        // This goes through the Mandant setter, which calls MandantId = 0 and
                        // zeroes _mandantId. Lines below restore it.
                        this.Mandant = null;
                        // Marks the reference as not yet loaded, so the next access resolves key 7
                        // and does not treat null as the final value.
                        this._mandantLoaded = false;
                        // Restores the key the Mandant setter just zeroed. Without this the key
                        // would end at 0 instead of 7.
                        this._mandantId = value;
                        // Raised again after the restore, so listeners' last MandantId event
                        // matches 7 and not the intermediate 0. In this path MandantId fires three
                        // times and Mandant once.
                        this.OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            // Sets field and key directly. It does not set Changed, does not raise MandantId or
            // touch MandantLoaded, so loading from storage does not mark the record dirty.
            this._mandant = value;
            if (value == null)
            {
                this._mandantId = 0;
            }
            else
            {
                this._mandantId = value.Id;
            }
            // Callers loading in bulk can pass false to suppress the event.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }

        private long _mandantId;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool KontoLoaded
        {
            get { return _kontoLoaded; }
            set { _kontoLoaded = value; }
        }
        private bool _kontoLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long KontoId
        {
            // A loaded reference's Id wins over the stored key.
            get { return Konto != null ? Konto.Id : _kontoId; }
            set
            {
                // Compares against the stored field, not the getter.
                if (_kontoId == value) return;

                _kontoId = value;
                this.OnPropertyChanged("KontoId");
                this.Changed = true;
                if (_konto != null)
                {
                    // A stale loaded account is dropped so the getter returns the new key.
                    if (_konto.Id != value)
                    {
                        // The Konto setter zeroes _kontoId through KontoId = 0, so the key is
                        // restored below.
                        this.Konto = null;
                        this._kontoLoaded = false;
                        // Restores the requested key after the Konto setter zeroed it.
                        this._kontoId = value;
                        this.OnPropertyChanged("KontoId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetKonto(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            // Persistence-side assignment: no Changed flag, no KontoId event and KontoLoaded is
            // left unchanged.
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
                OnPropertyChanged("Konto");
            }
        }

        private long _kontoId;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool GKontoLoaded
        {
            get { return _gKontoLoaded; }
            set { _gKontoLoaded = value; }
        }
        private bool _gKontoLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long GKontoId
        {
            // A loaded reference's Id wins over the stored key.
            get { return GKonto != null ? GKonto.Id : _gKontoId; }
            set
            {
                if (_gKontoId == value) return;

                _gKontoId = value;
                this.OnPropertyChanged("GKontoId");
                this.Changed = true;
                if (_gKonto != null)
                {
                    // Same drop, zero and restore sequence as KontoId.
                    if (_gKonto.Id != value)
                    {
                        // The GKonto setter zeroes _gKontoId through GKontoId = 0, so the key is
                        // restored below.
                        this.GKonto = null;
                        this._gKontoLoaded = false;
                        this._gKontoId = value;
                        this.OnPropertyChanged("GKontoId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetGKonto(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            // Persistence-side assignment: no Changed flag and no key event.
            this._gKonto = value;
            if (value == null)
            {
                this._gKontoId = 0;
            }
            else
            {
                this._gKontoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("GKonto");
            }
        }

        private long _gKontoId;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool SteuerschluesselLoaded
        {
            get { return _steuerschluesselLoaded; }
            set { _steuerschluesselLoaded = value; }
        }
        private bool _steuerschluesselLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long SteuerschluesselId
        {
            // A loaded reference's Id wins over the stored key.
            get { return Steuerschluessel != null ? Steuerschluessel.Id : _steuerschluesselId; }
            set
            {
                if (_steuerschluesselId == value) return;

                _steuerschluesselId = value;
                this.OnPropertyChanged("SteuerschluesselId");
                this.Changed = true;
                if (_steuerschluessel != null)
                {
                    // Same drop, zero and restore sequence as KontoId.
                    if (_steuerschluessel.Id != value)
                    {
                        this.Steuerschluessel = null;
                        this._steuerschluesselLoaded = false;
                        this._steuerschluesselId = value;
                        this.OnPropertyChanged("SteuerschluesselId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetSteuerschluessel(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged)
        {
            // Persistence-side assignment: no Changed flag and no key event.
            this._steuerschluessel = value;
            if (value == null)
            {
                this._steuerschluesselId = 0;
            }
            else
            {
                this._steuerschluesselId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Steuerschluessel");
            }
        }

        private long _steuerschluesselId;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool KostenstelleLoaded
        {
            get { return _kostenstelleLoaded; }
            set { _kostenstelleLoaded = value; }
        }
        private bool _kostenstelleLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long KostenstelleId
        {
            // A loaded reference's Id wins over the stored key.
            get { return Kostenstelle != null ? Kostenstelle.Id : _kostenstelleId; }
            set
            {
                if (_kostenstelleId == value) return;

                _kostenstelleId = value;
                this.OnPropertyChanged("KostenstelleId");
                this.Changed = true;
                if (_kostenstelle != null)
                {
                    // Same drop, zero and restore sequence as KontoId.
                    if (_kostenstelle.Id != value)
                    {
                        this.Kostenstelle = null;
                        this._kostenstelleLoaded = false;
                        this._kostenstelleId = value;
                        this.OnPropertyChanged("KostenstelleId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetKostenstelle(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged)
        {
            // Persistence-side assignment: no Changed flag and no key event.
            this._kostenstelle = value;
            if (value == null)
            {
                this._kostenstelleId = 0;
            }
            else
            {
                this._kostenstelleId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Kostenstelle");
            }
        }

        private long _kostenstelleId;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool KostentraegerLoaded
        {
            get { return _kostentraegerLoaded; }
            set { _kostentraegerLoaded = value; }
        }
        private bool _kostentraegerLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long KostentraegerId
        {
            // A loaded reference's Id wins over the stored key.
            get { return Kostentraeger != null ? Kostentraeger.Id : _kostentraegerId; }
            set
            {
                if (_kostentraegerId == value) return;

                _kostentraegerId = value;
                this.OnPropertyChanged("KostentraegerId");
                this.Changed = true;
                if (_kostentraeger != null)
                {
                    // Same drop, zero and restore sequence as KontoId.
                    if (_kostentraeger.Id != value)
                    {
                        this.Kostentraeger = null;
                        this._kostentraegerLoaded = false;
                        this._kostentraegerId = value;
                        this.OnPropertyChanged("KostentraegerId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetKostentraeger(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged)
        {
            // Persistence-side assignment: no Changed flag and no key event.
            this._kostentraeger = value;
            if (value == null)
            {
                this._kostentraegerId = 0;
            }
            else
            {
                this._kostentraegerId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Kostentraeger");
            }
        }

        private long _kostentraegerId;

        /// <summary>
        /// must be public - but should only be used by the framework (not to load stuff)
        /// </summary>    
        [Browsable(false)]
        public bool TextbausteinLoaded
        {
            get { return _textbausteinLoaded; }
            set { _textbausteinLoaded = value; }
        }
        private bool _textbausteinLoaded;

        /// <summary>
        /// pseudoprops which shadow the references
        /// </summary>
        public virtual long TextbausteinId
        {
            // A loaded reference's Id wins over the stored key.
            get { return Textbaustein != null ? Textbaustein.Id : _textbausteinId; }
            set
            {
                if (_textbausteinId == value) return;

                _textbausteinId = value;
                this.OnPropertyChanged("TextbausteinId");
                this.Changed = true;
                if (_textbaustein != null)
                {
                    // Same drop, zero and restore sequence as KontoId.
                    if (_textbaustein.Id != value)
                    {
                        this.Textbaustein = null;
                        this._textbausteinLoaded = false;
                        this._textbausteinId = value;
                        this.OnPropertyChanged("TextbausteinId");
                    }
                }
            }
        }

        /// <summary>
        /// must be internal - is only to be callable by the persistence API
        /// </summary>
        protected internal void SetTextbaustein(Vallalia.Rechnungswesen.BuchungTextbaustein value, bool raisePropertyChanged)
        {
            // Persistence-side assignment: no Changed flag and no key event.
            this._textbaustein = value;
            if (value == null)
            {
                this._textbausteinId = 0;
            }
            else
            {
                this._textbausteinId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Textbaustein");
            }
        }

        private long _textbausteinId;
        #region BaseObjectEQuals

        /// <summary>
        /// BaseObjectEquals()
        /// 
        /// Do not use != oder == to compare BaseObject classes, use the function BaseObjectEquals
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.Dauerbuchung x, Vallalia.Rechnungswesen.Dauerbuchung y)
        {
            // Compares every listed property, with none ignored.
            return  BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// BaseObjectEquals()
        /// 
        /// Do not use != oder == to compare BaseObject classes, use the function BaseObjectEquals
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="treatNullAndEmptyArrayAsEqual"></param>
        /// <param name="ignoreProperty">any override method can give a function that will be invoked each time a property is compared. 
        /// If the function returns true the property will be ignored in the comparison. 
        /// Using this parameter, you can select specific properties that you wish to be ignored in the comparison.
        /// For instance if you with to ignore all properties that are oracle reserved words you can define it like that:
        /// 
        /// BaseObjectEquals(Object1, Object2, true, (p) => p == "OPTION" || p == " RETURN" || p == "RAW");
        /// </param>
        /// <returns></returns>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.Dauerbuchung x, Vallalia.Rechnungswesen.Dauerbuchung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Same instance, or both null, counts as equal.
            if (ReferenceEquals(x, y)) { return true; }
            // Exactly one null counts as unequal.
            if (x == null || y == null) { return false; }

            // Field by field comparison in declared order. References are compared by key through
            // the Id getters, so a loaded and an unloaded record with the same keys are equal. The
            // predicate is asked per property name before the values are compared, and stops being
            // asked after the first mismatch. Changed and the Loaded flags are not part of the
            // comparison. Strings compare ordinally, so null and "" differ. Decimals compare by
            // value.
            if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.MandantId))) || ((x.MandantId == y.MandantId)))          
                if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Nummer))) || ((x.Nummer == y.Nummer)))          
                    if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.GueltigAb))) || ((x.GueltigAb == y.GueltigAb)))          
                        if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.GueltigBis))) || ((x.GueltigBis == y.GueltigBis)))          
                            if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Intervall))) || ((x.Intervall == y.Intervall)))          
                                if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.IntervallWirtschaftsjahr))) || ((x.IntervallWirtschaftsjahr == y.IntervallWirtschaftsjahr)))          
                                    if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Ausfuehrungstag))) || ((x.Ausfuehrungstag == y.Ausfuehrungstag)))          
                                        if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.AusfuehrungstagManuell))) || ((x.AusfuehrungstagManuell == y.AusfuehrungstagManuell)))          
                                            if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Gruppe))) || ((x.Gruppe == y.Gruppe)))          
                                                if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.KontoId))) || ((x.KontoId == y.KontoId)))          
                                                    if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.GKontoId))) || ((x.GKontoId == y.GKontoId)))          
                                                        if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.SteuerschluesselId))) || ((x.SteuerschluesselId == y.SteuerschluesselId)))          
                                                            if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.KostenstelleId))) || ((x.KostenstelleId == y.KostenstelleId)))          
                                                                if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.KostentraegerId))) || ((x.KostentraegerId == y.KostentraegerId)))          
                                                                    if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Belegnummer))) || ((x.Belegnummer == y.Belegnummer)))          
                                                                        if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Belegnummer2))) || ((x.Belegnummer2 == y.Belegnummer2)))          
                                                                            if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Betrag))) || ((x.Betrag == y.Betrag)))          
                                                                                if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.SollHaben))) || ((x.SollHaben == y.SollHaben)))          
                                                                                    if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Zusatztext))) || ((x.Zusatztext == y.Zusatztext)))          
                                                                                        if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.TextbausteinId))) || ((x.TextbausteinId == y.TextbausteinId)))          
                                                                                            if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Menge))) || ((x.Menge == y.Menge)))          
                                                                                                if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.KeinSbExport))) || ((x.KeinSbExport == y.KeinSbExport)))          
                                                                                                    if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.Quelle))) || ((x.Quelle == y.Quelle)))          
                                                                                                        if ((ignoreProperty != null && ignoreProperty(nameof(Dauerbuchung.VbNr))) || ((x.VbNr == y.VbNr)))          
                                                                                                            return true;



            // Reached on the first property that differs and is not ignored.
            return false;
        }
        #endregion

    }
}
#pragma warning restore 169
#pragma warning restore 1591
