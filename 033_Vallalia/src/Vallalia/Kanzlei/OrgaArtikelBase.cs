/*
 * Holds the editable state of one article record: identifying texts, rate and price figures,
 * display hints, and links to an OrgaArtikelGruppeBase, an Angelegenheit, four Sachkonto, two
 * Steuerschluessel, two Kostenstelle and another OrgaArtikelBase. Each scalar setter ignores an
 * unchanged value; otherwise it stores the value, sets Changed and raises PropertyChanged with the
 * property's name. Each link is kept twice, as an object and as a long Id. The object setter, the
 * Id setter and the protected internal SetX method each keep the pair in step in a different way.
 * BaseObjectEquals compares two records field by field, using the Ids rather than the linked
 * objects.
 */
namespace Vallalia.Kanzlei
{
    using System;
    using System.ComponentModel;

    using Vallalia.ApplicationServices;
    using Vallalia.ApplicationServices.Security;
    using Vallalia.BusinessObjects;
    using Vallalia.ComponentModel;
    using Vallalia.Kanzlei;
    using Vallalia.Rechnungswesen;


    /// <summary>
    /// Serializable covers every instance field, so serializing an article also carries the linked
    /// objects and the Loaded flags, not only the Ids.
    /// </summary>
    [Serializable]
    [FirmenbezogenAttribute]
    public class OrgaArtikelBase : BaseObject, IArtikelFibuData, INotifyPropertyChanged, IFirmenbezogen
    {
        /// <summary>
        /// Leaves every field at its default. Strings and nullable values are null, all link Ids
        /// are 0 and all Loaded flags are false, so the required Nummer and Bezeichnung start null
        /// until a caller assigns them.
        /// </summary>
        public OrgaArtikelBase()
        { }


        public virtual System.Guid? Archivkennung
        {
            get { return _archivkennung; }
            set
            {
                // This is the pattern of every scalar setter in the class. The early return keeps
                // a repeated assignment from marking the record dirty or raising events, and
                // lifted equality on Guid? makes null == null true. Changed is set before the
                // event, so handlers already see the record as modified.
                if (_archivkennung == value) return;
                _archivkennung = value;
                Changed = true;
                // The name passed here must match the property name exactly, because
                // PropertyChanged listeners match on the string; renaming the property without
                // this literal leaves bound views without updates.
                OnPropertyChanged(new PropertyChangedEventArgs("Archivkennung"));
            }
        }
        private System.Guid? _archivkennung;

        /// <summary>
        /// Required(true) is only metadata at this point: the setter accepts null or any text
        /// without a check.
        /// </summary>
        [Required(true)]
        public virtual string Nummer
        {
            get { return _nummer; }
            set
            {
                // String == compares content, so a new string instance with the same text returns
                // early, while null and any text count as different values.
                if (_nummer == value) return;
                _nummer = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
            }
        }
        private string _nummer;

        [Required(true)]
        public virtual Vallalia.ArtikelArt Art
        {
            get { return _art; }
            set
            {
                if (_art == value) return;
                _art = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Art"));
            }
        }
        private Vallalia.ArtikelArt _art;

        [Required(true)]
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if (_bezeichnung == value) return;
                _bezeichnung = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
            }
        }
        private string _bezeichnung;

        /// <summary>
        /// OnReferredDeleted and DefaultValue are read by other code; the setter itself stores the
        /// object, sets Changed, copies its Id into GruppeId and then raises the Gruppe event.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Kanzlei.OrgaArtikelGruppeBase Gruppe
        {
            get { return _gruppe; }
            set
            {
                // When == reports the object already held, nothing runs, and GruppeId keeps its
                // current value.
                if (_gruppe == value) return;
                _gruppe = value;
                Changed = true;
                // Goes through the GruppeId property, so that setter raises its own GruppeId event
                // before the Gruppe event below. Trace: held group Id 5, new group Id 9, so
                // GruppeId goes from 5 to 9 and then Gruppe fires. Because _gruppe already holds
                // the new object, the reset branch in GruppeId sees matching Ids and is skipped.
                // Two cases hit the early return in GruppeId and raise only the Gruppe event: a
                // new group whose Id equals the stored one, and null when the stored Id is already
                // 0.
                this.GruppeId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
            }
        }
        private Vallalia.Kanzlei.OrgaArtikelGruppeBase _gruppe;

        /// <summary>
        /// DisplayName supplies the caption that property grids and other System.ComponentModel
        /// consumers show instead of the property name.
        /// </summary>
        [System.ComponentModel.DisplayName("Tabelle StBVV")]
        public virtual string StBVVTab
        {
            get { return _stBVVTab; }
            set
            {
                if (_stBVVTab == value) return;
                _stBVVTab = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("StBVVTab"));
            }
        }
        private string _stBVVTab;

        /// <summary>
        /// N0 is the standard numeric format with group separators and no decimals; it affects
        /// display only, and the stored decimal keeps its fraction.
        /// </summary>
        [DisplayFormat("N0")]
        public virtual Nullable<decimal> MinGGW
        {
            get { return _minGGW; }
            set
            {
                // Decimal equality ignores scale. With 1.0 stored, assigning 1.00 returns here, so
                // the stored value keeps one decimal place and no event fires.
                if (_minGGW == value) return;
                _minGGW = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("MinGGW"));
            }
        }
        private Nullable<decimal> _minGGW;

        /// <summary>
        /// The custom format 0. prints a whole number with no decimal point; a short holds no
        /// fraction anyway.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Nullable<short> SatzNenner
        {
            get { return _satzNenner; }
            set
            {
                if (_satzNenner == value) return;
                _satzNenner = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("SatzNenner"));
            }
        }
        private Nullable<short> _satzNenner;

        /// <summary>
        /// 0.00 always prints two decimals, e.g. 1.5 prints as 1.50, with the separator taken from
        /// the current culture.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual Nullable<decimal> MinSatz
        {
            get { return _minSatz; }
            set
            {
                if (_minSatz == value) return;
                _minSatz = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("MinSatz"));
            }
        }
        private Nullable<decimal> _minSatz;

        [DisplayFormat("0.00")]
        public virtual Nullable<decimal> MidSatz
        {
            get { return _midSatz; }
            set
            {
                if (_midSatz == value) return;
                _midSatz = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("MidSatz"));
            }
        }
        private Nullable<decimal> _midSatz;

        /// <summary>
        /// MinSatz, MidSatz and MaxSatz are set independently; no setter compares them with one
        /// another.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual Nullable<decimal> MaxSatz
        {
            get { return _maxSatz; }
            set
            {
                if (_maxSatz == value) return;
                _maxSatz = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("MaxSatz"));
            }
        }
        private Nullable<decimal> _maxSatz;

        /// <summary>
        /// Three states: null, true and false are distinct to the setter, so changing null to false
        /// counts as a change and raises an event.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual Nullable<bool> Auslagen
        {
            get { return _auslagen; }
            set
            {
                if (_auslagen == value) return;
                _auslagen = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Auslagen"));
            }
        }
        private Nullable<bool> _auslagen;

        /// <summary>
        /// Same object setter as Gruppe: stores the object, copies its Id into AngelegenheitId (0
        /// for null), then raises Angelegenheit.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Kanzlei.Angelegenheit Angelegenheit
        {
            get { return _angelegenheit; }
            set
            {
                if (_angelegenheit == value) return;
                _angelegenheit = value;
                Changed = true;
                this.AngelegenheitId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("Angelegenheit"));
            }
        }
        private Vallalia.Kanzlei.Angelegenheit _angelegenheit;

        [DisplayFormat("0.")]
        public virtual Nullable<short> NkStMenge
        {
            get { return _nkStMenge; }
            set
            {
                if (_nkStMenge == value) return;
                _nkStMenge = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("NkStMenge"));
            }
        }
        private Nullable<short> _nkStMenge;

        [DisplayFormat("0.")]
        public virtual Nullable<short> NkStPreis
        {
            get { return _nkStPreis; }
            set
            {
                if (_nkStPreis == value) return;
                _nkStPreis = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("NkStPreis"));
            }
        }
        private Nullable<short> _nkStPreis;

        /// <summary>
        /// A decimal price shown with N0, so a value with a fraction is displayed as a whole number
        /// while the stored value is unchanged; 12.40 shows as 12.
        /// </summary>
        [DisplayFormat("N0")]
        public virtual Nullable<decimal> Einzelpreis
        {
            get { return _einzelpreis; }
            set
            {
                if (_einzelpreis == value) return;
                _einzelpreis = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Einzelpreis"));
            }
        }
        private Nullable<decimal> _einzelpreis;

        /// <summary>
        /// First of four Sachkonto links, alongside ErlKtoEG, ErlKtoAusland and ErlKto13b; each has
        /// its own Id, Loaded flag and SetX method.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto ErlKto
        {
            get { return _erlKto; }
            set
            {
                if (_erlKto == value) return;
                _erlKto = value;
                Changed = true;
                this.ErlKtoId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("ErlKto"));
            }
        }
        private Vallalia.Rechnungswesen.Sachkonto _erlKto;

        /// <summary>
        /// ErlKtoNr is a separate number. Neither the ErlKto setter nor ErlKtoId writes it, and
        /// this setter does not touch ErlKto, so callers that want the two aligned must set both.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Nullable<long> ErlKtoNr
        {
            get { return _erlKtoNr; }
            set
            {
                if (_erlKtoNr == value) return;
                _erlKtoNr = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoNr"));
            }
        }
        private Nullable<long> _erlKtoNr;

        /// <summary>
        /// Second Sachkonto link, with the same store, Id copy and event order as ErlKto.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto ErlKtoEG
        {
            get { return _erlKtoEG; }
            set
            {
                if (_erlKtoEG == value) return;
                _erlKtoEG = value;
                Changed = true;
                this.ErlKtoEGId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoEG"));
            }
        }
        private Vallalia.Rechnungswesen.Sachkonto _erlKtoEG;

        /// <summary>
        /// Independent of ErlKtoEG in the same way that ErlKtoNr is independent of ErlKto.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Nullable<long> ErlKtoNrEG
        {
            get { return _erlKtoNrEG; }
            set
            {
                if (_erlKtoNrEG == value) return;
                _erlKtoNrEG = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoNrEG"));
            }
        }
        private Nullable<long> _erlKtoNrEG;

        /// <summary>
        /// Third Sachkonto link; its Id goes to ErlKtoAuslandId before the ErlKtoAusland event
        /// fires.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto ErlKtoAusland
        {
            get { return _erlKtoAusland; }
            set
            {
                if (_erlKtoAusland == value) return;
                _erlKtoAusland = value;
                Changed = true;
                this.ErlKtoAuslandId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoAusland"));
            }
        }
        private Vallalia.Rechnungswesen.Sachkonto _erlKtoAusland;

        /// <summary>
        /// Not derived from ErlKtoAusland and not written by it.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Nullable<long> ErlKtoNrAusland
        {
            get { return _erlKtoNrAusland; }
            set
            {
                if (_erlKtoNrAusland == value) return;
                _erlKtoNrAusland = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoNrAusland"));
            }
        }
        private Nullable<long> _erlKtoNrAusland;

        /// <summary>
        /// Fourth Sachkonto link; null stores Id 0 through ErlKto13bId.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto ErlKto13b
        {
            get { return _erlKto13b; }
            set
            {
                if (_erlKto13b == value) return;
                _erlKto13b = value;
                Changed = true;
                this.ErlKto13bId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("ErlKto13b"));
            }
        }
        private Vallalia.Rechnungswesen.Sachkonto _erlKto13b;

        /// <summary>
        /// Kept apart from ErlKto13b, as with the other Nr fields.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Nullable<long> ErlKtoNr13b
        {
            get { return _erlKtoNr13b; }
            set
            {
                if (_erlKtoNr13b == value) return;
                _erlKtoNr13b = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("ErlKtoNr13b"));
            }
        }
        private Nullable<long> _erlKtoNr13b;

        /// <summary>
        /// Steuerschluessel link; same object and Id handling as the Sachkonto links.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Rechnungswesen.Steuerschluessel Steuerschluessel
        {
            get { return _steuerschluessel; }
            set
            {
                if (_steuerschluessel == value) return;
                _steuerschluessel = value;
                Changed = true;
                this.SteuerschluesselId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
            }
        }
        private Vallalia.Rechnungswesen.Steuerschluessel _steuerschluessel;

        /// <summary>
        /// Second Steuerschluessel link, kept in step with Steuerschluessel13bId.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Rechnungswesen.Steuerschluessel Steuerschluessel13b
        {
            get { return _steuerschluessel13b; }
            set
            {
                if (_steuerschluessel13b == value) return;
                _steuerschluessel13b = value;
                Changed = true;
                this.Steuerschluessel13bId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel13b"));
            }
        }
        private Vallalia.Rechnungswesen.Steuerschluessel _steuerschluessel13b;

        /// <summary>
        /// Kostenstelle link whose Id is mirrored into SolmeRexId.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Rechnungswesen.Kostenstelle SolmeRex
        {
            get { return _solmeRex; }
            set
            {
                if (_solmeRex == value) return;
                _solmeRex = value;
                Changed = true;
                this.SolmeRexId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("SolmeRex"));
            }
        }
        private Vallalia.Rechnungswesen.Kostenstelle _solmeRex;

        /// <summary>
        /// A separate long; the SolmeRex setter never writes it.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Nullable<long> SolmeRexNr
        {
            get { return _solmeRexNr; }
            set
            {
                if (_solmeRexNr == value) return;
                _solmeRexNr = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("SolmeRexNr"));
            }
        }
        private Nullable<long> _solmeRexNr;

        /// <summary>
        /// Second Kostenstelle link, mirrored into KTrId.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Rechnungswesen.Kostenstelle KTr
        {
            get { return _kTr; }
            set
            {
                if (_kTr == value) return;
                _kTr = value;
                Changed = true;
                this.KTrId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("KTr"));
            }
        }
        private Vallalia.Rechnungswesen.Kostenstelle _kTr;

        /// <summary>
        /// A separate long, not synchronised with KTr.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Nullable<long> KTrNr
        {
            get { return _kTrNr; }
            set
            {
                if (_kTrNr == value) return;
                _kTrNr = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("KTrNr"));
            }
        }
        private Nullable<long> _kTrNr;

        /// <summary>
        /// Free text with no Required attribute, so null is an ordinary state.
        /// </summary>
        public virtual string Clearingtext
        {
            get { return _clearingtext; }
            set
            {
                if (_clearingtext == value) return;
                _clearingtext = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Clearingtext"));
            }
        }
        private string _clearingtext;

        public virtual string Mengenbezeichnung
        {
            get { return _mengenbezeichnung; }
            set
            {
                if (_mengenbezeichnung == value) return;
                _mengenbezeichnung = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Mengenbezeichnung"));
            }
        }
        private string _mengenbezeichnung;

        /// <summary>
        /// A nullable int shown with the whole-number format; unlike the Nr fields of the links it
        /// is an int, not a long.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Nullable<int> GGWNr
        {
            get { return _gGWNr; }
            set
            {
                if (_gGWNr == value) return;
                _gGWNr = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("GGWNr"));
            }
        }
        private Nullable<int> _gGWNr;

        /// <summary>
        /// Points to another OrgaArtikelBase. BaseObjectEquals compares only VorschussartikelId and
        /// never walks into the linked article.
        /// </summary>
        [ListBrowsable(false)]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue((string)null)]
        public virtual Vallalia.Kanzlei.OrgaArtikelBase Vorschussartikel
        {
            get { return _vorschussartikel; }
            set
            {
                if (_vorschussartikel == value) return;
                _vorschussartikel = value;
                Changed = true;
                this.VorschussartikelId = value == null ? 0 : value.Id;
                OnPropertyChanged(new PropertyChangedEventArgs("Vorschussartikel"));
            }
        }
        private Vallalia.Kanzlei.OrgaArtikelBase _vorschussartikel;

        /// <summary>
        /// Description supplies the explanatory text that designers show for this flag; like
        /// Auslagen, it has three states.
        /// </summary>
        [System.ComponentModel.Description("Zeitspanne ausweisen")]
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual Nullable<bool> LZRAusw
        {
            get { return _lZRAusw; }
            set
            {
                if (_lZRAusw == value) return;
                _lZRAusw = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("LZRAusw"));
            }
        }
        private Nullable<bool> _lZRAusw;

        /// <summary>
        /// DateTime equality compares ticks only, so the same instant with a different Kind counts
        /// as unchanged. dd.MM.yyyy shows day, month and a four-digit year; a time part is stored
        /// but not displayed.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual Nullable<DateTime> EndeDatum
        {
            get { return _endeDatum; }
            set
            {
                if (_endeDatum == value) return;
                _endeDatum = value;
                Changed = true;
                OnPropertyChanged(new PropertyChangedEventArgs("EndeDatum"));
            }
        }
        private Nullable<DateTime> _endeDatum;

        /// <summary>
        /// Browsable(false) hides it from property grids. Writing it raises no event and leaves
        /// Changed alone. Within this class it is only ever written false, by the reset branch of
        /// GruppeId.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool GruppeLoaded { get { return _gruppeLoaded; } set { _gruppeLoaded = value; } }
        private bool _gruppeLoaded;

        /// <summary>
        /// Id half of the Gruppe link; every write in this class uses 0 when there is no group.
        /// </summary>
        public virtual long GruppeId
        {
            get 
            {
                // A loaded group takes precedence over the stored Id. If the group object's Id
                // changes after assignment, say from 0 to 12, the getter returns 12 while
                // _gruppeId still holds 0.
                if (Gruppe != null) return Gruppe.Id;
                return _gruppeId;
            }
            set
            {
                // The early return compares the stored field, not the getter, so it can differ
                // from what GruppeId reads once a loaded group's Id has changed.
                if (_gruppeId == value) return;
                _gruppeId = value;
                // Unlike the scalar setters, this event fires before Changed is set, so GruppeId
                // handlers still see the previous Changed value.
                OnPropertyChanged("GruppeId");
                this.Changed = true;
                // Drops a loaded group whose Id no longer matches. Trace with group Id 5 loaded
                // and value 7: the field becomes 7 and an event fires. Since 5 != 7, Gruppe = null
                // runs the Gruppe setter, which sets GruppeId to 0 (field 0, second event) and
                // raises Gruppe. Then the flag is cleared, the field is set back to 7 and a third
                // GruppeId event fires. Listeners therefore see 0 for a moment.
                if (_gruppe != null && _gruppe.Id != value)
                {
                    Gruppe = null;
                    GruppeLoaded = false; _gruppeId = value;
                    OnPropertyChanged("GruppeId");
                }
            }
        }
        private long _gruppeId;

        /// <summary>
        /// Assigns the group without the public setter's side effects: no equality check, no
        /// Changed, no GruppeId event and no change to GruppeLoaded. Assigning the same group again
        /// still raises Gruppe when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetGruppe(Vallalia.Kanzlei.OrgaArtikelGruppeBase value, bool raisePropertyChanged)
        {
            _gruppe = value;
            if (value == null)
            {
                // Null stores 0, the same Id that the Gruppe setter writes for null.
                _gruppeId = 0;
            }
            else
            {
                _gruppeId = value.Id;
            }
            // Only the Gruppe name is raised; a listener bound to GruppeId gets no notice from
            // this method.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Gruppe");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool AngelegenheitLoaded { get { return _angelegenheitLoaded; } set { _angelegenheitLoaded = value; } }
        private bool _angelegenheitLoaded;

        /// <summary>
        /// Same pairing of object and Id as GruppeId, applied to Angelegenheit.
        /// </summary>
        public virtual long AngelegenheitId
        {
            get 
            {
                if (Angelegenheit != null) return Angelegenheit.Id;
                return _angelegenheitId;
            }
            set
            {
                if (_angelegenheitId == value) return;
                _angelegenheitId = value;
                OnPropertyChanged("AngelegenheitId");
                this.Changed = true;
                // Trace for value 0 with an Angelegenheit of Id 4 loaded: the field becomes 0.
                // Since 4 != 0, Angelegenheit = null calls AngelegenheitId = 0, which returns
                // early because the field is already 0. The flag is cleared and the field stays 0,
                // leaving no link.
                if (_angelegenheit != null && _angelegenheit.Id != value)
                {
                    Angelegenheit = null;
                    AngelegenheitLoaded = false; _angelegenheitId = value;
                    OnPropertyChanged("AngelegenheitId");
                }
            }
        }
        private long _angelegenheitId;

        /// <summary>
        /// Same contract as SetGruppe: the object and Id change together, Changed is untouched, and
        /// only the Angelegenheit name is raised.
        /// </summary>
        protected internal void SetAngelegenheit(Vallalia.Kanzlei.Angelegenheit value, bool raisePropertyChanged)
        {
            _angelegenheit = value;
            if (value == null)
            {
                _angelegenheitId = 0;
            }
            else
            {
                _angelegenheitId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Angelegenheit");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ErlKtoLoaded { get { return _erlKtoLoaded; } set { _erlKtoLoaded = value; } }
        private bool _erlKtoLoaded;

        /// <summary>
        /// Id side of ErlKto. BaseObjectEquals compares this and ErlKtoNr as two separate checks.
        /// </summary>
        public virtual long ErlKtoId
        {
            get 
            {
                if (ErlKto != null) return ErlKto.Id;
                return _erlKtoId;
            }
            set
            {
                if (_erlKtoId == value) return;
                _erlKtoId = value;
                OnPropertyChanged("ErlKtoId");
                this.Changed = true;
                // Setting the Id that the loaded Sachkonto already has keeps the object; only a
                // different Id drops it and clears ErlKtoLoaded.
                if (_erlKto != null && _erlKto.Id != value)
                {
                    ErlKto = null;
                    ErlKtoLoaded = false; _erlKtoId = value;
                    OnPropertyChanged("ErlKtoId");
                }
            }
        }
        private long _erlKtoId;

        /// <summary>
        /// Because Changed stays untouched, an article filled only through SetErlKto is not flagged
        /// as modified by this call.
        /// </summary>
        protected internal void SetErlKto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _erlKto = value;
            if (value == null)
            {
                _erlKtoId = 0;
            }
            else
            {
                _erlKtoId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("ErlKto");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ErlKtoEGLoaded { get { return _erlKtoEGLoaded; } set { _erlKtoEGLoaded = value; } }
        private bool _erlKtoEGLoaded;

        /// <summary>
        /// Reads ErlKtoEG.Id while an object is held, and falls back to the stored field otherwise.
        /// </summary>
        public virtual long ErlKtoEGId
        {
            get 
            {
                if (ErlKtoEG != null) return ErlKtoEG.Id;
                return _erlKtoEGId;
            }
            set
            {
                if (_erlKtoEGId == value) return;
                _erlKtoEGId = value;
                OnPropertyChanged("ErlKtoEGId");
                this.Changed = true;
                // A mismatched ErlKtoEG is dropped through its setter, which writes 0 before this
                // branch restores the requested Id.
                if (_erlKtoEG != null && _erlKtoEG.Id != value)
                {
                    ErlKtoEG = null;
                    ErlKtoEGLoaded = false; _erlKtoEGId = value;
                    OnPropertyChanged("ErlKtoEGId");
                }
            }
        }
        private long _erlKtoEGId;

        /// <summary>
        /// Skips the equality check, so calling it with the object already held still rewrites the
        /// Id and can raise ErlKtoEG again.
        /// </summary>
        protected internal void SetErlKtoEG(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _erlKtoEG = value;
            if (value == null)
            {
                _erlKtoEGId = 0;
            }
            else
            {
                _erlKtoEGId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("ErlKtoEG");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ErlKtoAuslandLoaded { get { return _erlKtoAuslandLoaded; } set { _erlKtoAuslandLoaded = value; } }
        private bool _erlKtoAuslandLoaded;

        /// <summary>
        /// Id side of ErlKtoAusland; same getter precedence and reset rules as GruppeId.
        /// </summary>
        public virtual long ErlKtoAuslandId
        {
            get 
            {
                if (ErlKtoAusland != null) return ErlKtoAusland.Id;
                return _erlKtoAuslandId;
            }
            set
            {
                if (_erlKtoAuslandId == value) return;
                _erlKtoAuslandId = value;
                OnPropertyChanged("ErlKtoAuslandId");
                this.Changed = true;
                // Only a loaded ErlKtoAusland with a different Id is dropped; with nothing loaded,
                // the setter just stores the Id.
                if (_erlKtoAusland != null && _erlKtoAusland.Id != value)
                {
                    ErlKtoAusland = null;
                    ErlKtoAuslandLoaded = false; _erlKtoAuslandId = value;
                    OnPropertyChanged("ErlKtoAuslandId");
                }
            }
        }
        private long _erlKtoAuslandId;

        /// <summary>
        /// Null gives Id 0; the ErlKtoAuslandLoaded flag is left as it was.
        /// </summary>
        protected internal void SetErlKtoAusland(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _erlKtoAusland = value;
            if (value == null)
            {
                _erlKtoAuslandId = 0;
            }
            else
            {
                _erlKtoAuslandId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("ErlKtoAusland");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ErlKto13bLoaded { get { return _erlKto13bLoaded; } set { _erlKto13bLoaded = value; } }
        private bool _erlKto13bLoaded;

        /// <summary>
        /// Id side of ErlKto13b, and the value that BaseObjectEquals compares for that link.
        /// </summary>
        public virtual long ErlKto13bId
        {
            get 
            {
                if (ErlKto13b != null) return ErlKto13b.Id;
                return _erlKto13bId;
            }
            set
            {
                if (_erlKto13bId == value) return;
                _erlKto13bId = value;
                OnPropertyChanged("ErlKto13bId");
                this.Changed = true;
                // The nested ErlKto13b = null raises ErlKto13b as well, so listeners see both
                // names during a reset.
                if (_erlKto13b != null && _erlKto13b.Id != value)
                {
                    ErlKto13b = null;
                    ErlKto13bLoaded = false; _erlKto13bId = value;
                    OnPropertyChanged("ErlKto13bId");
                }
            }
        }
        private long _erlKto13bId;

        /// <summary>
        /// Writes the fields directly, so no ErlKto13bId event fires even though the Id may change.
        /// </summary>
        protected internal void SetErlKto13b(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _erlKto13b = value;
            if (value == null)
            {
                _erlKto13bId = 0;
            }
            else
            {
                _erlKto13bId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("ErlKto13b");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool SteuerschluesselLoaded { get { return _steuerschluesselLoaded; } set { _steuerschluesselLoaded = value; } }
        private bool _steuerschluesselLoaded;

        /// <summary>
        /// Returns Steuerschluessel.Id while a key object is held, otherwise the stored Id.
        /// </summary>
        public virtual long SteuerschluesselId
        {
            get 
            {
                if (Steuerschluessel != null) return Steuerschluessel.Id;
                return _steuerschluesselId;
            }
            set
            {
                if (_steuerschluesselId == value) return;
                _steuerschluesselId = value;
                OnPropertyChanged("SteuerschluesselId");
                this.Changed = true;
                // Same drop-and-restore sequence as GruppeId, including the intermediate 0 that
                // listeners briefly see.
                if (_steuerschluessel != null && _steuerschluessel.Id != value)
                {
                    Steuerschluessel = null;
                    SteuerschluesselLoaded = false; _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                }
            }
        }
        private long _steuerschluesselId;

        /// <summary>
        /// Sets the key and its Id together without marking the article changed.
        /// </summary>
        protected internal void SetSteuerschluessel(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged)
        {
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

        [System.ComponentModel.Browsable(false)]
        public bool Steuerschluessel13bLoaded { get { return _steuerschluessel13bLoaded; } set { _steuerschluessel13bLoaded = value; } }
        private bool _steuerschluessel13bLoaded;

        /// <summary>
        /// Id side of Steuerschluessel13b; 0 when no key is linked.
        /// </summary>
        public virtual long Steuerschluessel13bId
        {
            get 
            {
                if (Steuerschluessel13b != null) return Steuerschluessel13b.Id;
                return _steuerschluessel13bId;
            }
            set
            {
                if (_steuerschluessel13bId == value) return;
                _steuerschluessel13bId = value;
                OnPropertyChanged("Steuerschluessel13bId");
                this.Changed = true;
                // A matching Id keeps the loaded key; a different one replaces it with null and
                // clears Steuerschluessel13bLoaded.
                if (_steuerschluessel13b != null && _steuerschluessel13b.Id != value)
                {
                    Steuerschluessel13b = null;
                    Steuerschluessel13bLoaded = false; _steuerschluessel13bId = value;
                    OnPropertyChanged("Steuerschluessel13bId");
                }
            }
        }
        private long _steuerschluessel13bId;

        /// <summary>
        /// Raises only Steuerschluessel13b when asked, never Steuerschluessel13bId.
        /// </summary>
        protected internal void SetSteuerschluessel13b(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged)
        {
            _steuerschluessel13b = value;
            if (value == null)
            {
                _steuerschluessel13bId = 0;
            }
            else
            {
                _steuerschluessel13bId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Steuerschluessel13b");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool SolmeRexLoaded { get { return _solmeRexLoaded; } set { _solmeRexLoaded = value; } }
        private bool _solmeRexLoaded;

        /// <summary>
        /// While SolmeRex is held, this reads its Id, not _solmeRexId.
        /// </summary>
        public virtual long SolmeRexId
        {
            get 
            {
                if (SolmeRex != null) return SolmeRex.Id;
                return _solmeRexId;
            }
            set
            {
                if (_solmeRexId == value) return;
                _solmeRexId = value;
                OnPropertyChanged("SolmeRexId");
                this.Changed = true;
                if (_solmeRex != null && _solmeRex.Id != value)
                {
                    SolmeRex = null;
                    // Same reset as for Gruppe. The requested Id is restored after SolmeRex = null has
                    // written 0.
                    SolmeRexLoaded = false; _solmeRexId = value;
                    OnPropertyChanged("SolmeRexId");
                }
            }
        }
        private long _solmeRexId;

        /// <summary>
        /// Loader-side setter for SolmeRex. It keeps the Id in step without setting Changed.
        /// </summary>
        protected internal void SetSolmeRex(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged)
        {
            _solmeRex = value;
            if (value == null)
            {
                _solmeRexId = 0;
            }
            else
            {
                _solmeRexId = value.Id;
            }
            // Raises only the SolmeRex name, never SolmeRexId.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("SolmeRex");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool KTrLoaded { get { return _kTrLoaded; } set { _kTrLoaded = value; } }
        private bool _kTrLoaded;

        /// <summary>
        /// Id side of KTr; the getter prefers KTr.Id when an object is held.
        /// </summary>
        public virtual long KTrId
        {
            get 
            {
                if (KTr != null) return KTr.Id;
                return _kTrId;
            }
            set
            {
                if (_kTrId == value) return;
                _kTrId = value;
                OnPropertyChanged("KTrId");
                this.Changed = true;
                // With no KTr loaded, setting any Id just stores it and marks the record changed.
                if (_kTr != null && _kTr.Id != value)
                {
                    KTr = null;
                    KTrLoaded = false; _kTrId = value;
                    OnPropertyChanged("KTrId");
                }
            }
        }
        private long _kTrId;

        /// <summary>
        /// Keeps _kTr and _kTrId in step without touching Changed or KTrLoaded.
        /// </summary>
        protected internal void SetKTr(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged)
        {
            _kTr = value;
            if (value == null)
            {
                _kTrId = 0;
            }
            else
            {
                _kTrId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KTr");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool VorschussartikelLoaded { get { return _vorschussartikelLoaded; } set { _vorschussartikelLoaded = value; } }
        private bool _vorschussartikelLoaded;

        /// <summary>
        /// Id side of the link to another article; 0 means none.
        /// </summary>
        public virtual long VorschussartikelId
        {
            get 
            {
                if (Vorschussartikel != null) return Vorschussartikel.Id;
                return _vorschussartikelId;
            }
            set
            {
                if (_vorschussartikelId == value) return;
                _vorschussartikelId = value;
                OnPropertyChanged("VorschussartikelId");
                this.Changed = true;
                // A loaded Vorschussartikel whose Id differs from the new value is dropped, and
                // the requested Id is kept for later resolution.
                if (_vorschussartikel != null && _vorschussartikel.Id != value)
                {
                    Vorschussartikel = null;
                    VorschussartikelLoaded = false; _vorschussartikelId = value;
                    OnPropertyChanged("VorschussartikelId");
                }
            }
        }
        private long _vorschussartikelId;

        /// <summary>
        /// Sets the linked article and its Id together; no event fires when raisePropertyChanged is
        /// false.
        /// </summary>
        protected internal void SetVorschussartikel(Vallalia.Kanzlei.OrgaArtikelBase value, bool raisePropertyChanged)
        {
            _vorschussartikel = value;
            if (value == null)
            {
                _vorschussartikelId = 0;
            }
            else
            {
                _vorschussartikelId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Vorschussartikel");
            }
        }


        /// <summary>
        /// Concatenation treats null as empty: Nummer A1 and Bezeichnung Test give "A1 - Test", and
        /// a null Nummer gives " - Test".
        /// </summary>
        public override string ToString()
        {
            return this.Nummer + " - " + this.Bezeichnung;
        }


        /// <summary>
        /// new hides an inherited static of the same name. This two-argument form binds to the
        /// overload below, with treatNullAndEmptyArrayAsEqual set to true and no property ignored.
        /// </summary>
        public static new bool BaseObjectEquals(Vallalia.Kanzlei.OrgaArtikelBase x, Vallalia.Kanzlei.OrgaArtikelBase y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Checks run in declaration order and return false at the first mismatch. Links are
        /// compared only through their Id getters, so two articles whose groups are different
        /// unsaved objects, both with Id 0, match on GruppeId. The Loaded flags, Changed and the
        /// linked objects' contents are never compared.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Kanzlei.OrgaArtikelBase x, Vallalia.Kanzlei.OrgaArtikelBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both null, is equal without reading any property.
            if (ReferenceEquals(x, y)) return true;
            // Exactly one null argument is unequal.
            if ((x == null) || (y == null)) return false;
            // ignoreProperty receives the property name as written here, and returning true skips
            // that check. A predicate matching Archivkennung lets two copies that differ only in
            // that Guid compare equal; a null predicate compares everything.
            if ((ignoreProperty == null || !ignoreProperty("Archivkennung")) && x.Archivkennung != y.Archivkennung) return false;
            // String != compares by content and is case-sensitive; null differs from any text.
            if ((ignoreProperty == null || !ignoreProperty("Nummer")) && x.Nummer != y.Nummer) return false;
            if ((ignoreProperty == null || !ignoreProperty("Art")) && x.Art != y.Art) return false;
            if ((ignoreProperty == null || !ignoreProperty("Bezeichnung")) && x.Bezeichnung != y.Bezeichnung) return false;
            // Compares GruppeId, not Gruppe, so a loaded group and a bare stored Id of the same
            // value match.
            if ((ignoreProperty == null || !ignoreProperty("GruppeId")) && x.GruppeId != y.GruppeId) return false;
            if ((ignoreProperty == null || !ignoreProperty("StBVVTab")) && x.StBVVTab != y.StBVVTab) return false;
            // Lifted decimal compare: null equals null, null never equals a number, and 5.0 equals
            // 5.00.
            if ((ignoreProperty == null || !ignoreProperty("MinGGW")) && x.MinGGW != y.MinGGW) return false;
            if ((ignoreProperty == null || !ignoreProperty("SatzNenner")) && (x.SatzNenner != y.SatzNenner)) return false;
            if ((ignoreProperty == null || !ignoreProperty("MinSatz")) && x.MinSatz != y.MinSatz) return false;
            if ((ignoreProperty == null || !ignoreProperty("MidSatz")) && x.MidSatz != y.MidSatz) return false;
            if ((ignoreProperty == null || !ignoreProperty("MaxSatz")) && x.MaxSatz != y.MaxSatz) return false;
            if ((ignoreProperty == null || !ignoreProperty("Auslagen")) && x.Auslagen != y.Auslagen) return false;
            if ((ignoreProperty == null || !ignoreProperty("AngelegenheitId")) && x.AngelegenheitId != y.AngelegenheitId) return false;
            if ((ignoreProperty == null || !ignoreProperty("NkStMenge")) && (x.NkStMenge != y.NkStMenge)) return false;
            if ((ignoreProperty == null || !ignoreProperty("NkStPreis")) && (x.NkStPreis != y.NkStPreis)) return false;
            if ((ignoreProperty == null || !ignoreProperty("Einzelpreis")) && x.Einzelpreis != y.Einzelpreis) return false;
            // Compares the Id and then, two lines below, the separate ErlKtoNr, so both must
            // agree.
            if ((ignoreProperty == null || !ignoreProperty("ErlKtoId")) && x.ErlKtoId != y.ErlKtoId) return false;
            if ((ignoreProperty == null || !ignoreProperty("ErlKtoNr")) && (x.ErlKtoNr != y.ErlKtoNr)) return false;
            if ((ignoreProperty == null || !ignoreProperty("ErlKtoEGId")) && x.ErlKtoEGId != y.ErlKtoEGId) return false;
            if ((ignoreProperty == null || !ignoreProperty("ErlKtoNrEG")) && (x.ErlKtoNrEG != y.ErlKtoNrEG)) return false;
            if ((ignoreProperty == null || !ignoreProperty("ErlKtoAuslandId")) && x.ErlKtoAuslandId != y.ErlKtoAuslandId) return false;
            if ((ignoreProperty == null || !ignoreProperty("ErlKtoNrAusland")) && (x.ErlKtoNrAusland != y.ErlKtoNrAusland)) return false;
            if ((ignoreProperty == null || !ignoreProperty("ErlKto13bId")) && x.ErlKto13bId != y.ErlKto13bId) return false;
            if ((ignoreProperty == null || !ignoreProperty("ErlKtoNr13b")) && (x.ErlKtoNr13b != y.ErlKtoNr13b)) return false;
            if ((ignoreProperty == null || !ignoreProperty("SteuerschluesselId")) && x.SteuerschluesselId != y.SteuerschluesselId) return false;
            if ((ignoreProperty == null || !ignoreProperty("Steuerschluessel13bId")) && x.Steuerschluessel13bId != y.Steuerschluessel13bId) return false;
            if ((ignoreProperty == null || !ignoreProperty("SolmeRexId")) && x.SolmeRexId != y.SolmeRexId) return false;
            if ((ignoreProperty == null || !ignoreProperty("SolmeRexNr")) && (x.SolmeRexNr != y.SolmeRexNr)) return false;
            if ((ignoreProperty == null || !ignoreProperty("KTrId")) && x.KTrId != y.KTrId) return false;
            if ((ignoreProperty == null || !ignoreProperty("KTrNr")) && (x.KTrNr != y.KTrNr)) return false;
            if ((ignoreProperty == null || !ignoreProperty("Clearingtext")) && x.Clearingtext != y.Clearingtext) return false;
            if ((ignoreProperty == null || !ignoreProperty("Mengenbezeichnung")) && x.Mengenbezeichnung != y.Mengenbezeichnung) return false;
            if ((ignoreProperty == null || !ignoreProperty("GGWNr")) && (x.GGWNr != y.GGWNr)) return false;
            // Only the Id of the linked article is compared, so articles that link to each other
            // cannot make the comparison recurse.
            if ((ignoreProperty == null || !ignoreProperty("VorschussartikelId")) && x.VorschussartikelId != y.VorschussartikelId) return false;
            if ((ignoreProperty == null || !ignoreProperty("LZRAusw")) && x.LZRAusw != y.LZRAusw) return false;
            // Nullable DateTime compare by ticks, so a different time of day is a mismatch even
            // though the display format shows only the date.
            if ((ignoreProperty == null || !ignoreProperty("EndeDatum")) && x.EndeDatum != y.EndeDatum) return false;
            // Reached only when every check that was not skipped matched.
            return true;
        }

        /// <summary>
        /// True only when the inherited ErstelltVonFirmaId is 0; any other value, including a
        /// negative one, gives false.
        /// </summary>
        public bool IsGlobal { get { return this.ErstelltVonFirmaId == 0; } }
    }
}
