/*
 * Holds one editable, serializable record on top of Vallalia.BaseObject: yes/no switches, a
 * calculation method, rates, decimal amounts, one DrariRia.Wirtschaftsjahr reference and five
 * Konto references. Each value and reference setter ignores an unchanged value. Otherwise it
 * stores the value, sets the inherited Changed flag and raises PropertyChanged, so bound views and
 * save logic can follow edits. Each reference is kept both as the object and as a cached long Id.
 * The object setter, the Id setter and the protected Set methods keep the two in step, and each
 * reference has a Loaded flag that the Id setter clears when it drops an object whose key no
 * longer matches. BaseObjectEquals compares two records property by property, taking references by
 * Id only.
 */
using Vallalia.Utility;
using System;
using System.ComponentModel;
namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// With this attribute, all instance fields take part when a serializer that honours it is
    /// used, including the referenced objects, cached Ids and Loaded flags; the referenced types
    /// must then be serializable as well.
    /// </summary>
    [global::System.SerializableAttribute()]
    public class LatenteSteuernBase : Vallalia.BaseObject
    {
        
        #region Private Fields
        
        /// <summary>
        /// Loaded Wirtschaftsjahr object, or null when only _wirtschaftsjahrId is known. The
        /// property setter and SetWirtschaftsjahr always write it together with that Id.
        /// </summary>
        private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
        
        /// <summary>
        /// This switch and the other bool fields start as false, and their setters accept either
        /// value without checks.
        /// </summary>
        private bool _nettoausweis;
        
        private bool _aktivierungswahlrecht;
        
        /// <summary>
        /// Compared with != in its setter and with == in BaseObjectEquals, so whatever equality
        /// LatenteSteuerBerechnung defines decides when a change is recorded.
        /// </summary>
        private LatenteSteuerBerechnung _berechnungsmethode;
        
        /// <summary>
        /// Nothing in this class ties this switch to the four rate fields below; they can be
        /// written and read whatever its state.
        /// </summary>
        private bool _steuersaetzeManuell;
        
        /// <summary>
        /// First of four rate-like decimals shown with four decimal places. Each is stored exactly
        /// as given, with no range check, so zero and negative values are accepted.
        /// </summary>
        private decimal _koerperschaftsteuersatz;
        
        private decimal _solidaritaetszuschlag;
        
        private decimal _messzahl;
        
        private decimal _hebesatz;
        
        /// <summary>
        /// Stored independently of the four carry-forward amounts that follow; no code here reads
        /// it when those are set.
        /// </summary>
        private bool _verlustvortragManuell;
        
        /// <summary>
        /// The Stand/Ausgleich pairs here and below are plain decimals; nothing in the class
        /// derives one from the other or keeps them consistent.
        /// </summary>
        private decimal _verlustvortragSolmerexStand;
        
        private decimal _verlustvortragSolmerexAusgleich;
        
        private decimal _verlustvortragGwstStand;
        
        private decimal _verlustvortragGwstAusgleich;
        
        /// <summary>
        /// Like the other manual switches, it is only stored and compared, and it does not gate the
        /// amount field that follows.
        /// </summary>
        private bool _investitionsabzugsbetragManuell;
        
        private decimal _investitionsabzugsbetragStand;
        
        private bool _zinsvortragManuell;
        
        private decimal _zinsvortragStand;
        
        private decimal _zinsvortragAusgleich;
        
        /// <summary>
        /// First of the amounts shown with the "0." pattern. The setter does no rounding, so any
        /// fraction in the stored decimal is kept and only the display pattern differs.
        /// </summary>
        private decimal _aufwendungenIngangsetzung;
        
        private decimal _aufwendungenIngangsetzungPls;
        
        private decimal _aktivierungVermoegen;
        
        private decimal _aktivierungVermoegenPls;
        
        private decimal _zeitwertVermoegen;
        
        private decimal _zeitwertVermoegenAa;
        
        private decimal _zeitwertVermoegenPls;
        
        /// <summary>
        /// The three opening balances are only stored here, never computed from other fields.
        /// </summary>
        private decimal _anfangsbestandAktiv;
        
        private decimal _anfangsbestandPassiv;
        
        private decimal _anfangsbestandRueckstellung;
        
        /// <summary>
        /// Five optional account references, each mirrored by a long Id field and a Loaded flag
        /// further down. Unlike Wirtschaftsjahr they carry no Required attribute, so null is a
        /// valid state and is cached as Id 0.
        /// </summary>
        private Vallalia.Rechnungswesen.Konto _kontoAktiv;
        
        private Vallalia.Rechnungswesen.Konto _kontoPassiv;
        
        private Vallalia.Rechnungswesen.Konto _kontoAufwand;
        
        private Vallalia.Rechnungswesen.Konto _kontoErtrag;
        
        private Vallalia.Rechnungswesen.Konto _kontoRueckstellung;
        
        /// <summary>
        /// The Loaded flags are plain storage: their setters neither set Changed nor raise
        /// PropertyChanged. In this class only the Id setters write them, and those only set them
        /// to false.
        /// </summary>
        private bool _wirtschaftsjahrLoaded;
        
        /// <summary>
        /// Cached key of the reference, used when no object is loaded. 0 is what the setters store
        /// for a null object.
        /// </summary>
        private long _wirtschaftsjahrId;
        
        private bool _kontoAktivLoaded;
        
        private long _kontoAktivId;
        
        private bool _kontoPassivLoaded;
        
        private long _kontoPassivId;
        
        private bool _kontoAufwandLoaded;
        
        private long _kontoAufwandId;
        
        private bool _kontoErtragLoaded;
        
        private long _kontoErtragId;
        
        private bool _kontoRueckstellungLoaded;
        
        private long _kontoRueckstellungId;

        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every field at its default: switches false, amounts 0, references null, cached
        /// Ids 0 and Loaded flags false.
        /// </summary>
        public LatenteSteuernBase()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// These attributes have no effect inside this class; they only mark the property for code
        /// that reads them. DefaultValue(null) tells System.ComponentModel tooling that null is the
        /// reset value.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
        {
            get
            {
                return _wirtschaftsjahr;
            }
            set
            {
                // Compares with the type's != operator. An equal value returns without touching
                // Changed or raising an event, so reassigning the same object does not mark the
                // record as changed.
                if ((_wirtschaftsjahr != value))
                {
                    _wirtschaftsjahr = value;
					Changed = true;
					// This runs after the field write, so the Id setter already sees the new
					// object. For value.Id 7 it stores 7 and keeps the object because the Ids
					// match; for null it stores 0. If the cached Id already equals that number,
					// the Id setter returns at once.
					WirtschaftsjahrId = value == null ? 0 : value.Id;
                    // Raised last, so handlers read the object and its Id as a consistent pair.
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }

        /// <summary>
        /// JaNeinConverter provides this bool's text conversion wherever a TypeConverter is
        /// consulted, such as a property grid.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Nettoausweis
        {
            get
            {
                return _nettoausweis;
            }
            set
            {
                // Same pattern as every value setter in this class: no-op on an equal value,
                // otherwise store, set Changed, then raise PropertyChanged. The event name is a
                // literal string and must be kept in step if the property is renamed.
                if ((_nettoausweis != value))
                {
                    _nettoausweis = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Nettoausweis"));
                }
            }
        }

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Aktivierungswahlrecht
        {
            get
            {
                return _aktivierungswahlrecht;
            }
            set
            {
                if ((_aktivierungswahlrecht != value))
                {
                    _aktivierungswahlrecht = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Aktivierungswahlrecht"));
                }
            }
        }
        
        /// <summary>
        /// Has no Required, converter or format attribute, unlike the switches around it, but it is
        /// tracked and compared in the same way.
        /// </summary>
        public virtual LatenteSteuerBerechnung Berechnungsmethode
        {
            get
            {
                return _berechnungsmethode;
            }
            set
            {
                if ((_berechnungsmethode != value))
                {
                    _berechnungsmethode = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Berechnungsmethode"));
                }
            }
        }

        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool SteuersaetzeManuell
        {
            get
            {
                return _steuersaetzeManuell;
            }
            set
            {
                if ((_steuersaetzeManuell != value))
                {
                    // Storing the switch does not reset or recompute the rates; they keep their
                    // last values when it is turned off.
                    _steuersaetzeManuell = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SteuersaetzeManuell"));
                }
            }
        }
        /// <summary>
        /// Four decimal places in the display pattern. Decimal != compares by value, so setting
        /// 0.15 over a stored 0.1500 counts as no change and the stored 0.1500 keeps its scale.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.0000")]
        public virtual decimal Koerperschaftsteuersatz
        {
            get
            {
                return _koerperschaftsteuersatz;
            }
            set
            {
                if ((_koerperschaftsteuersatz != value))
                {
                    _koerperschaftsteuersatz = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Koerperschaftsteuersatz"));
                }
            }
        }
        /// <summary>
        /// Accepts any decimal. The rate is not checked against the other three, and no combined
        /// rate is calculated in this class.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.0000")]
        public virtual decimal Solidaritaetszuschlag
        {
            get
            {
                return _solidaritaetszuschlag;
            }
            set
            {
                if ((_solidaritaetszuschlag != value))
                {
                    _solidaritaetszuschlag = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Solidaritaetszuschlag"));
                }
            }
        }
        /// <summary>
        /// Same four-place pattern and same value-based no-op check as the other rates.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.0000")]
        public virtual decimal Messzahl
        {
            get
            {
                return _messzahl;
            }
            set
            {
                if ((_messzahl != value))
                {
                    _messzahl = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Messzahl"));
                }
            }
        }
        /// <summary>
        /// Like the other rates, changing it sets Changed only when the numeric value differs, not
        /// when only the scale differs.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.0000")]
        public virtual decimal Hebesatz
        {
            get
            {
                return _hebesatz;
            }
            set
            {
                if ((_hebesatz != value))
                {
                    _hebesatz = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Hebesatz"));
                }
            }
        }

        /// <summary>
        /// Its state does not stop writes to the carry-forward amounts below; callers that treat
        /// them as read-only when it is off must enforce that themselves.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool VerlustvortragManuell
        {
            get
            {
                return _verlustvortragManuell;
            }
            set
            {
                if ((_verlustvortragManuell != value))
                {
                    _verlustvortragManuell = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("VerlustvortragManuell"));
                }
            }
        }
        /// <summary>
        /// Two-decimal display pattern. Negative amounts are stored as given because no check is
        /// made.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal VerlustvortragSolmerexStand
        {
            get
            {
                return _verlustvortragSolmerexStand;
            }
            set
            {
                if ((_verlustvortragSolmerexStand != value))
                {
                    _verlustvortragSolmerexStand = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("VerlustvortragSolmerexStand"));
                }
            }
        }
        /// <summary>
        /// Paired with VerlustvortragSolmerexStand only by name; the two setters are independent.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal VerlustvortragSolmerexAusgleich
        {
            get
            {
                return _verlustvortragSolmerexAusgleich;
            }
            set
            {
                if ((_verlustvortragSolmerexAusgleich != value))
                {
                    _verlustvortragSolmerexAusgleich = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("VerlustvortragSolmerexAusgleich"));
                }
            }
        }
        /// <summary>
        /// Same two-decimal storage as the other carry-forward amounts.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal VerlustvortragGwstStand
        {
            get
            {
                return _verlustvortragGwstStand;
            }
            set
            {
                if ((_verlustvortragGwstStand != value))
                {
                    _verlustvortragGwstStand = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("VerlustvortragGwstStand"));
                }
            }
        }
        /// <summary>
        /// Independent of VerlustvortragGwstStand; writing one never changes the other.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal VerlustvortragGwstAusgleich
        {
            get
            {
                return _verlustvortragGwstAusgleich;
            }
            set
            {
                if ((_verlustvortragGwstAusgleich != value))
                {
                    _verlustvortragGwstAusgleich = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("VerlustvortragGwstAusgleich"));
                }
            }
        }

        /// <summary>
        /// Like the other manual switches, it is stored and compared but does not gate
        /// InvestitionsabzugsbetragStand.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool InvestitionsabzugsbetragManuell
        {
            get
            {
                return _investitionsabzugsbetragManuell;
            }
            set
            {
                if ((_investitionsabzugsbetragManuell != value))
                {
                    _investitionsabzugsbetragManuell = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("InvestitionsabzugsbetragManuell"));
                }
            }
        }
        /// <summary>
        /// Two-decimal display pattern; the setter accepts any decimal.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal InvestitionsabzugsbetragStand
        {
            get
            {
                return _investitionsabzugsbetragStand;
            }
            set
            {
                if ((_investitionsabzugsbetragStand != value))
                {
                    _investitionsabzugsbetragStand = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("InvestitionsabzugsbetragStand"));
                }
            }
        }
        /// <summary>
        /// Stored independently of ZinsvortragStand and ZinsvortragAusgleich.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool ZinsvortragManuell
        {
            get
            {
                return _zinsvortragManuell;
            }
            set
            {
                if ((_zinsvortragManuell != value))
                {
                    _zinsvortragManuell = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZinsvortragManuell"));
                }
            }
        }
        /// <summary>
        /// Plain decimal with a two-decimal display pattern; there is no check against
        /// ZinsvortragAusgleich.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal ZinsvortragStand
        {
            get
            {
                return _zinsvortragStand;
            }
            set
            {
                if ((_zinsvortragStand != value))
                {
                    _zinsvortragStand = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZinsvortragStand"));
                }
            }
        }
        /// <summary>
        /// As with the other Ausgleich amounts, this is stored rather than derived, so it can
        /// disagree with ZinsvortragStand.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
        public virtual decimal ZinsvortragAusgleich
        {
            get
            {
                return _zinsvortragAusgleich;
            }
            set
            {
                if ((_zinsvortragAusgleich != value))
                {
                    _zinsvortragAusgleich = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZinsvortragAusgleich"));
                }
            }
        }
        /// <summary>
        /// The "0." display pattern asks for no decimal places, while the stored value keeps any
        /// fraction given to the setter.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal AufwendungenIngangsetzung
        {
            get
            {
                return _aufwendungenIngangsetzung;
            }
            set
            {
                if ((_aufwendungenIngangsetzung != value))
                {
                    _aufwendungenIngangsetzung = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AufwendungenIngangsetzung"));
                }
            }
        }
        /// <summary>
        /// The Pls variant is a separate field; setting it never changes AufwendungenIngangsetzung.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal AufwendungenIngangsetzungPls
        {
            get
            {
                return _aufwendungenIngangsetzungPls;
            }
            set
            {
                if ((_aufwendungenIngangsetzungPls != value))
                {
                    _aufwendungenIngangsetzungPls = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AufwendungenIngangsetzungPls"));
                }
            }
        }
        /// <summary>
        /// Whole-number display pattern; the stored decimal is not rounded.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal AktivierungVermoegen
        {
            get
            {
                return _aktivierungVermoegen;
            }
            set
            {
                if ((_aktivierungVermoegen != value))
                {
                    _aktivierungVermoegen = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AktivierungVermoegen"));
                }
            }
        }
        /// <summary>
        /// Independent of AktivierungVermoegen; the two are compared separately in
        /// BaseObjectEquals.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal AktivierungVermoegenPls
        {
            get
            {
                return _aktivierungVermoegenPls;
            }
            set
            {
                if ((_aktivierungVermoegenPls != value))
                {
                    _aktivierungVermoegenPls = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AktivierungVermoegenPls"));
                }
            }
        }
        /// <summary>
        /// First of three independent amounts sharing the whole-number display pattern.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal ZeitwertVermoegen
        {
            get
            {
                return _zeitwertVermoegen;
            }
            set
            {
                if ((_zeitwertVermoegen != value))
                {
                    _zeitwertVermoegen = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZeitwertVermoegen"));
                }
            }
        }
        /// <summary>
        /// Stored as given; no sum or difference with the neighbouring amounts is kept.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal ZeitwertVermoegenAa
        {
            get
            {
                return _zeitwertVermoegenAa;
            }
            set
            {
                if ((_zeitwertVermoegenAa != value))
                {
                    _zeitwertVermoegenAa = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZeitwertVermoegenAa"));
                }
            }
        }
        /// <summary>
        /// Its setter raises its own event name only; it does not notify the related amounts.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal ZeitwertVermoegenPls
        {
            get
            {
                return _zeitwertVermoegenPls;
            }
            set
            {
                if ((_zeitwertVermoegenPls != value))
                {
                    _zeitwertVermoegenPls = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZeitwertVermoegenPls"));
                }
            }
        }
        /// <summary>
        /// Opening balance with the whole-number display pattern. Changing it marks the record as
        /// changed like any other edit.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal AnfangsbestandAktiv
        {
            get
            {
                return _anfangsbestandAktiv;
            }
            set
            {
                if ((_anfangsbestandAktiv != value))
                {
                    _anfangsbestandAktiv = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AnfangsbestandAktiv"));
                }
            }
        }
        /// <summary>
        /// Stored separately from AnfangsbestandAktiv; the class does not net the two, whatever
        /// Nettoausweis says.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal AnfangsbestandPassiv
        {
            get
            {
                return _anfangsbestandPassiv;
            }
            set
            {
                if ((_anfangsbestandPassiv != value))
                {
                    _anfangsbestandPassiv = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AnfangsbestandPassiv"));
                }
            }
        }
        /// <summary>
        /// The last plain amount; after it come the five account references.
        /// </summary>
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual decimal AnfangsbestandRueckstellung
        {
            get
            {
                return _anfangsbestandRueckstellung;
            }
            set
            {
                if ((_anfangsbestandRueckstellung != value))
                {
                    _anfangsbestandRueckstellung = value;
					Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AnfangsbestandRueckstellung"));
                }
            }
        }
        /// <summary>
        /// Optional account reference. Null is allowed and is cached as Id 0.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto KontoAktiv
        {
            get
            {
                return _kontoAktiv;
            }
            set
            {
                // The no-op check, field write and Id sync work as for Wirtschaftsjahr, so the
                // field is set before KontoAktivId runs and that setter keeps the new object.
                if ((_kontoAktiv != value))
                {
                    _kontoAktiv = value;
					Changed = true;
					// A null account stores 0; an account with Id 42 stores 42 unless the cached
					// Id is already 42.
					KontoAktivId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KontoAktiv"));
                }
            }
        }
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto KontoPassiv
        {
            get
            {
                return _kontoPassiv;
            }
            set
            {
                // Same order as KontoAktiv: the field is written first, so the Id setter compares
                // against the new account and does not drop it.
                if ((_kontoPassiv != value))
                {
                    _kontoPassiv = value;
					Changed = true;
					KontoPassivId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KontoPassiv"));
                }
            }
        }
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto KontoAufwand
        {
            get
            {
                return _kontoAufwand;
            }
            set
            {
                // Reassigning the same account is a no-op and does not set Changed.
                if ((_kontoAufwand != value))
                {
                    _kontoAufwand = value;
					Changed = true;
					KontoAufwandId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KontoAufwand"));
                }
            }
        }
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto KontoErtrag
        {
            get
            {
                return _kontoErtrag;
            }
            set
            {
                // As for the other accounts, the object write comes before the Id write, and
                // PropertyChanged for KontoErtrag comes after both.
                if ((_kontoErtrag != value))
                {
                    _kontoErtrag = value;
					Changed = true;
					KontoErtragId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KontoErtrag"));
                }
            }
        }
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto KontoRueckstellung
        {
            get
            {
                return _kontoRueckstellung;
            }
            set
            {
                // Same sync as the other account setters. Null maps to Id 0 and an account maps to
                // its own Id.
                if ((_kontoRueckstellung != value))
                {
                    _kontoRueckstellung = value;
					Changed = true;
					KontoRueckstellungId = value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KontoRueckstellung"));
                }
            }
        }

        #endregion

        #region Reference Id props

        /// <summary>
        /// Hidden from property grids through Browsable(false). Writing it does not count as an
        /// edit and raises no event.
        /// </summary>
        [Browsable(false)]
        public bool WirtschaftsjahrLoaded
        {
            get
            {
                return _wirtschaftsjahrLoaded;
            }
            set
            {
                _wirtschaftsjahrLoaded = value;
            }
        }

        /// <summary>
        /// The reference's key, which stays usable when only the key is known and no
        /// Wirtschaftsjahr object has been attached.
        /// </summary>
        public virtual long WirtschaftsjahrId
        {
            get
            {
                // Prefers the loaded object's Id and falls back to the cached field only when the
                // object is null. An attached object whose Id has since changed therefore reports
                // its current Id.
                return Wirtschaftsjahr?.Id ?? _wirtschaftsjahrId;
            }
            set
            {
                // Compares with the cached field, not with the getter's result, so a value equal
                // to the field is ignored even if a loaded object reports a different Id.
                if (_wirtschaftsjahrId == value)
                {
                    return;
                }
                _wirtschaftsjahrId = value;
                OnPropertyChanged("WirtschaftsjahrId");
                // Here the event is raised before Changed is set, the reverse of the value
                // setters.
                Changed = true;
                // An attached object whose Id differs from the new key is dropped, so the object
                // and the key cannot disagree. An object with the same Id is kept, which is the
                // case when the object setter calls in here.
                if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
                {
                    // This goes through the public setter, which nulls the field, sets Changed,
                    // re-enters this setter with 0 (storing 0 and raising WirtschaftsjahrId) and
                    // raises Wirtschaftsjahr. Example: with an object of Id 5 and a new key of 9,
                    // the field holds 9 before this call and 0 after it.
                    Wirtschaftsjahr = null;
                    // Cleared so the flag no longer reports an object for this key.
                    _wirtschaftsjahrLoaded = false;
                    // Restores the requested key that the nested setter overwrote with 0. In the
                    // example the field goes from 0 back to 9.
                    _wirtschaftsjahrId = value;
                    // Listeners that read WirtschaftsjahrId during the nested event saw 0. This
                    // second event lets them see 9.
                    OnPropertyChanged("WirtschaftsjahrId");
                }
            }
        }
        
        /// <summary>
        /// Attaches or detaches the object and writes the cached Id directly, bypassing the public
        /// setters. It does not set Changed, leaves the Loaded flag as it is and never raises
        /// WirtschaftsjahrId.
        /// </summary>
        protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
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
            // When asked to notify, only the object property's name is raised, so listeners bound
            // to WirtschaftsjahrId get no event from this method.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Wirtschaftsjahr");
            }
        }

        /// <summary>
        /// Same plain flag as WirtschaftsjahrLoaded. The KontoAktivId setter is the only code here
        /// that changes it.
        /// </summary>
        [Browsable(false)]
        public bool KontoAktivLoaded
        {
            get
            {
                return _kontoAktivLoaded;
            }
            set
            {
                _kontoAktivLoaded = value;
            }
        }

        /// <summary>
        /// Key of the asset-side account. It works like WirtschaftsjahrId, with 0 for no account.
        /// </summary>
        public virtual long KontoAktivId
        {
            get
            {
                // Returns the attached account's Id when there is one, otherwise the cached field.
                return KontoAktiv?.Id ?? _kontoAktivId;
            }
            set
            {
                // An equal cached key returns without raising an event or setting Changed.
                if (_kontoAktivId == value)
                {
                    return;
                }
                _kontoAktivId = value;
                OnPropertyChanged("KontoAktivId");
                Changed = true;
                // An attached account with another Id is released through KontoAktiv, which stores
                // 0 in the nested call. The next lines clear the flag, put the requested key back
                // and announce it again.
                if (_kontoAktiv != null && _kontoAktiv.Id != value)
                {
                    KontoAktiv = null;
                    _kontoAktivLoaded = false;
                    _kontoAktivId = value;
                    OnPropertyChanged("KontoAktivId");
                }
            }
        }
        
        /// <summary>
        /// Writes the account and its cached Id without setting Changed. The event is raised under
        /// KontoAktiv only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetKontoAktiv(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            _kontoAktiv = value;
            if (value == null)
            {
                _kontoAktivId = 0;
            }
            else
            {
                _kontoAktivId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoAktiv");
            }
        }

        /// <summary>
        /// Plain flag, cleared only by the KontoPassivId setter when it drops a mismatched account.
        /// </summary>
        [Browsable(false)]
        public bool KontoPassivLoaded
        {
            get
            {
                return _kontoPassivLoaded;
            }
            set
            {
                _kontoPassivLoaded = value;
            }
        }

        /// <summary>
        /// Same object-first getter and drop-on-mismatch setter as KontoAktivId.
        /// </summary>
        public virtual long KontoPassivId
        {
            get
            {
                return KontoPassiv?.Id ?? _kontoPassivId;
            }
            set
            {
                if (_kontoPassivId == value)
                {
                    return;
                }
                _kontoPassivId = value;
                OnPropertyChanged("KontoPassivId");
                Changed = true;
                // With account Id 3 and a new key of 8, KontoPassiv is nulled (the key becomes 0),
                // the flag is cleared and the key is set back to 8.
                if (_kontoPassiv != null && _kontoPassiv.Id != value)
                {
                    KontoPassiv = null;
                    _kontoPassivLoaded = false;
                    _kontoPassivId = value;
                    OnPropertyChanged("KontoPassivId");
                }
            }
        }
        
        /// <summary>
        /// Detaching with null stores key 0. Neither path sets Changed.
        /// </summary>
        protected internal void SetKontoPassiv(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            _kontoPassiv = value;
            if (value == null)
            {
                _kontoPassivId = 0;
            }
            else
            {
                _kontoPassivId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoPassiv");
            }
        }

        /// <summary>
        /// Hidden, non-tracked flag for KontoAufwand, cleared by KontoAufwandId when a mismatched
        /// account is dropped.
        /// </summary>
        [Browsable(false)]
        public bool KontoAufwandLoaded
        {
            get
            {
                return _kontoAufwandLoaded;
            }
            set
            {
                _kontoAufwandLoaded = value;
            }
        }

        /// <summary>
        /// The getter returns KontoAufwand's Id when it is attached; the setter stores the key and
        /// releases a mismatched account.
        /// </summary>
        public virtual long KontoAufwandId
        {
            get
            {
                return KontoAufwand?.Id ?? _kontoAufwandId;
            }
            set
            {
                if (_kontoAufwandId == value)
                {
                    return;
                }
                _kontoAufwandId = value;
                OnPropertyChanged("KontoAufwandId");
                Changed = true;
                // The nested KontoAufwand = null call zeroes the key, which is why the next lines
                // restore it and raise the event a second time.
                if (_kontoAufwand != null && _kontoAufwand.Id != value)
                {
                    KontoAufwand = null;
                    _kontoAufwandLoaded = false;
                    _kontoAufwandId = value;
                    OnPropertyChanged("KontoAufwandId");
                }
            }
        }
        
        /// <summary>
        /// Lets a caller attach an account without marking the record as changed; the Loaded flag
        /// is not touched.
        /// </summary>
        protected internal void SetKontoAufwand(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            _kontoAufwand = value;
            if (value == null)
            {
                _kontoAufwandId = 0;
            }
            else
            {
                _kontoAufwandId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoAufwand");
            }
        }

        /// <summary>
        /// Plain flag for KontoErtrag with the same rules as the other Loaded flags.
        /// </summary>
        [Browsable(false)]
        public bool KontoErtragLoaded
        {
            get
            {
                return _kontoErtragLoaded;
            }
            set
            {
                _kontoErtragLoaded = value;
            }
        }

        /// <summary>
        /// Same pattern as the other Id properties; 0 means no account.
        /// </summary>
        public virtual long KontoErtragId
        {
            get
            {
                return KontoErtrag?.Id ?? _kontoErtragId;
            }
            set
            {
                if (_kontoErtragId == value)
                {
                    return;
                }
                _kontoErtragId = value;
                OnPropertyChanged("KontoErtragId");
                Changed = true;
                // Drops only an account whose Id differs from the new key. A matching account
                // stays attached.
                if (_kontoErtrag != null && _kontoErtrag.Id != value)
                {
                    KontoErtrag = null;
                    _kontoErtragLoaded = false;
                    _kontoErtragId = value;
                    OnPropertyChanged("KontoErtragId");
                }
            }
        }
        
        /// <summary>
        /// Direct write of account and key. The optional event uses the name KontoErtrag, not
        /// KontoErtragId.
        /// </summary>
        protected internal void SetKontoErtrag(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            _kontoErtrag = value;
            if (value == null)
            {
                _kontoErtragId = 0;
            }
            else
            {
                _kontoErtragId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoErtrag");
            }
        }

        /// <summary>
        /// Last of the Loaded flags. It is not serialized differently and plays no part in
        /// BaseObjectEquals.
        /// </summary>
        [Browsable(false)]
        public bool KontoRueckstellungLoaded
        {
            get
            {
                return _kontoRueckstellungLoaded;
            }
            set
            {
                _kontoRueckstellungLoaded = value;
            }
        }

        /// <summary>
        /// Key of the provision account. The getter prefers the attached account's Id, and the
        /// setter keeps key and object consistent as for the others.
        /// </summary>
        public virtual long KontoRueckstellungId
        {
            get
            {
                return KontoRueckstellung?.Id ?? _kontoRueckstellungId;
            }
            set
            {
                if (_kontoRueckstellungId == value)
                {
                    return;
                }
                _kontoRueckstellungId = value;
                OnPropertyChanged("KontoRueckstellungId");
                Changed = true;
                // With a mismatched account attached, the nested setter stores 0, and the
                // following lines clear the flag, restore the requested key and raise
                // KontoRueckstellungId again.
                if (_kontoRueckstellung != null && _kontoRueckstellung.Id != value)
                {
                    KontoRueckstellung = null;
                    _kontoRueckstellungLoaded = false;
                    _kontoRueckstellungId = value;
                    OnPropertyChanged("KontoRueckstellungId");
                }
            }
        }
        
        /// <summary>
        /// Does not set Changed and does not touch KontoRueckstellungLoaded. A null value stores
        /// key 0.
        /// </summary>
        protected internal void SetKontoRueckstellung(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
        {
            _kontoRueckstellung = value;
            if (value == null)
            {
                _kontoRueckstellungId = 0;
            }
            else
            {
                _kontoRueckstellungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoRueckstellung");
            }
        }

        #endregion

        #region BaseObject Memberwise Comparison
        /// <summary>
        /// Convenience overload that passes true for the array flag and no predicate, so every
        /// listed property is compared.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.LatenteSteuernBase x, Vallalia.Rechnungswesen.LatenteSteuernBase y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// For each property in turn, it asks ignoreProperty with that property's name and skips
        /// the comparison if it returns true; otherwise it compares the two values. The first
        /// mismatch falls through all the nested blocks to the final false.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Rechnungswesen.LatenteSteuernBase x, Vallalia.Rechnungswesen.LatenteSteuernBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, counts as equal before any property is read.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Exactly one null counts as unequal.
            if (x == null || y == null)
            {
                return false;
            }

            // References are compared by their Id properties. Two records pointing at different
            // Wirtschaftsjahr instances with the same key are equal, and two unset references
            // compare as 0 == 0. To skip a reference, the predicate must match the Id name,
            // WirtschaftsjahrId, not Wirtschaftsjahr.
            if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || x.WirtschaftsjahrId == y.WirtschaftsjahrId)
            {
                if ((ignoreProperty != null && ignoreProperty("Nettoausweis")) || x.Nettoausweis == y.Nettoausweis)
                {
                    if ((ignoreProperty != null && ignoreProperty("Aktivierungswahlrecht")) || x.Aktivierungswahlrecht == y.Aktivierungswahlrecht)
                    {
                        // The method is compared with ==, using whatever equality
                        // LatenteSteuerBerechnung defines.
                        if ((ignoreProperty != null && ignoreProperty("Berechnungsmethode")) || x.Berechnungsmethode == y.Berechnungsmethode)
                        {
                            if ((ignoreProperty != null && ignoreProperty("SteuersaetzeManuell")) || x.SteuersaetzeManuell == y.SteuersaetzeManuell)
                            {
                                // Decimal == ignores scale, so 0.15 and 0.1500 are equal here,
                                // just as in the setters.
                                if ((ignoreProperty != null && ignoreProperty("Koerperschaftsteuersatz")) || x.Koerperschaftsteuersatz == y.Koerperschaftsteuersatz)
                                {
                                    if ((ignoreProperty != null && ignoreProperty("Solidaritaetszuschlag")) || x.Solidaritaetszuschlag == y.Solidaritaetszuschlag)
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("Messzahl")) || x.Messzahl == y.Messzahl)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("Hebesatz")) || x.Hebesatz == y.Hebesatz)
                                            {
                                                // The manual switches are compared on their own; a
                                                // record with the switch off but different amounts
                                                // is still unequal.
                                                if ((ignoreProperty != null && ignoreProperty("VerlustvortragManuell")) || x.VerlustvortragManuell == y.VerlustvortragManuell)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("VerlustvortragSolmerexStand")) || x.VerlustvortragSolmerexStand == y.VerlustvortragSolmerexStand)
                                                    {
                                                        if ((ignoreProperty != null && ignoreProperty("VerlustvortragSolmerexAusgleich")) || x.VerlustvortragSolmerexAusgleich == y.VerlustvortragSolmerexAusgleich)
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("VerlustvortragGwstStand")) || x.VerlustvortragGwstStand == y.VerlustvortragGwstStand)
                                                            {
                                                                if ((ignoreProperty != null && ignoreProperty("VerlustvortragGwstAusgleich")) || x.VerlustvortragGwstAusgleich == y.VerlustvortragGwstAusgleich)
                                                                {
                                                                    if ((ignoreProperty != null && ignoreProperty("InvestitionsabzugsbetragManuell")) || x.InvestitionsabzugsbetragManuell == y.InvestitionsabzugsbetragManuell)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("InvestitionsabzugsbetragStand")) || x.InvestitionsabzugsbetragStand == y.InvestitionsabzugsbetragStand)
                                                                        {
                                                                            if ((ignoreProperty != null && ignoreProperty("ZinsvortragManuell")) || x.ZinsvortragManuell == y.ZinsvortragManuell)
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("ZinsvortragStand")) || x.ZinsvortragStand == y.ZinsvortragStand)
                                                                                {
                                                                                    if ((ignoreProperty != null && ignoreProperty("ZinsvortragAusgleich")) || x.ZinsvortragAusgleich == y.ZinsvortragAusgleich)
                                                                                    {
                                                                                        if ((ignoreProperty != null && ignoreProperty("AufwendungenIngangsetzung")) || x.AufwendungenIngangsetzung == y.AufwendungenIngangsetzung)
                                                                                        {
                                                                                            if ((ignoreProperty != null && ignoreProperty("AufwendungenIngangsetzungPls")) || x.AufwendungenIngangsetzungPls == y.AufwendungenIngangsetzungPls)
                                                                                            {
                                                                                                if ((ignoreProperty != null && ignoreProperty("AktivierungVermoegen")) || x.AktivierungVermoegen == y.AktivierungVermoegen)
                                                                                                {
                                                                                                    if ((ignoreProperty != null && ignoreProperty("AktivierungVermoegenPls")) || x.AktivierungVermoegenPls == y.AktivierungVermoegenPls)
                                                                                                    {
                                                                                                        if ((ignoreProperty != null && ignoreProperty("ZeitwertVermoegen")) || x.ZeitwertVermoegen == y.ZeitwertVermoegen)
                                                                                                        {
                                                                                                            if ((ignoreProperty != null && ignoreProperty("ZeitwertVermoegenAa")) || x.ZeitwertVermoegenAa == y.ZeitwertVermoegenAa)
                                                                                                            {
                                                                                                                if ((ignoreProperty != null && ignoreProperty("ZeitwertVermoegenPls")) || x.ZeitwertVermoegenPls == y.ZeitwertVermoegenPls)
                                                                                                                {
                                                                                                                    if ((ignoreProperty != null && ignoreProperty("AnfangsbestandAktiv")) || x.AnfangsbestandAktiv == y.AnfangsbestandAktiv)
                                                                                                                    {
                                                                                                                        if ((ignoreProperty != null && ignoreProperty("AnfangsbestandPassiv")) || x.AnfangsbestandPassiv == y.AnfangsbestandPassiv)
                                                                                                                        {
                                                                                                                            if ((ignoreProperty != null && ignoreProperty("AnfangsbestandRueckstellung")) || x.AnfangsbestandRueckstellung == y.AnfangsbestandRueckstellung)
                                                                                                                            {
                                                                                                                                // The five account references are again compared by
                                                                                                                                // Id, so null on both sides counts as equal through
                                                                                                                                // Id 0.
                                                                                                                                if ((ignoreProperty != null && ignoreProperty("KontoAktivId")) || x.KontoAktivId == y.KontoAktivId)
                                                                                                                                {
                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("KontoPassivId")) || x.KontoPassivId == y.KontoPassivId)
                                                                                                                                    {
                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("KontoAufwandId")) || x.KontoAufwandId == y.KontoAufwandId)
                                                                                                                                        {
                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("KontoErtragId")) || x.KontoErtragId == y.KontoErtragId)
                                                                                                                                            {
                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("KontoRueckstellungId")) || x.KontoRueckstellungId == y.KontoRueckstellungId)
                                                                                                                                                {
                                                                                                                                                    // Reached only when every property was either
                                                                                                                                                    // skipped or equal. The Loaded flags and Changed
                                                                                                                                                    // take no part in the result.
                                                                                                                                                    return true;
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Every mismatch ends here. ignoreProperty is not called for any property after the
            // one that differed.
            return false;
        }
        #endregion
    }
}
