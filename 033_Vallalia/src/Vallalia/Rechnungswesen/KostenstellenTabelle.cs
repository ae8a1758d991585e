/*
 * Holds one KostenstellenTabelle row as a change-tracked object. It carries plain values (numbers,
 * amounts, texts, dates, enums) and references to a Mandant, a GliederungBase, a
 * KostenstellenTabelleGruppe, two Sachkonto and four Kostenstelle objects. Each data property
 * stores a new value only when it differs from the current one, then sets the inherited Changed
 * flag and raises PropertyChanged. Each reference is mirrored by a long Id field, so a row can
 * hold a foreign key without its object: the object setter writes the Id, and the Id setter drops
 * an attached object whose Id no longer matches. SetX methods fill an object and its key without
 * marking the row changed, and BaseObjectEquals compares two rows value by value, comparing
 * references by Id.
 */
using Vallalia.ComponentModel;
using Vallalia.ExportToOldModelNet;
using Vallalia.Logging.ApplicationLog;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Base;
using Vallalia.Rechnungswesen.Buchungsformulare;
using DrariRia;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Serializable marks every instance field here for runtime serialization, including the
    /// *Loaded flags and the long Id fields that sit next to the object references.
    /// </summary>
    [Serializable]
    public class KostenstellenTabelle : BaseObject
    {
        /// <summary>
        /// Object references. Each one is paired with a long Id field in the association regions
        /// below. The setters of the two keep them in step, and each Id getter prefers the attached
        /// object's Id over the stored key.
        /// </summary>
        private DrariRia.Mandant _mandant;
        private GliederungBase _gliederung;
        private long _nummer;
        private int _gliederungsnummer;
        private string _belegnummer;
        private Boolean _bemessungKumuliert;
        private string _bemessungGrundlage;
        /// <summary>
        /// Betrag and Prozent are independent decimals: nothing in this class derives one from the
        /// other or checks a range, so negative values and values above 100 are stored as given.
        /// </summary>
        private decimal _betrag;
        private decimal _prozent;
        private KostenstellenTabelleGruppe _buchungsgruppe;
        private string _buchungstext;
        /// <summary>
        /// A new row starts with both dates at DateTime.MinValue, and no setter checks that
        /// GueltigAb lies before GueltigBis.
        /// </summary>
        private DateTime _gueltigAb;
        private DateTime _gueltigBis;
        private Sachkonto _zielKonto;
        private int _zielPosition;
        private Sachkonto _quelleKonto;
        private SollHabenKennzeichen _sollHaben;
        private Decimal _menge;
        private Kostenstelle _zielSolmeRex;
        private Kostenstelle _quelleSolmeRex;
        private Kostenstelle _zielKTr;
        private Kostenstelle _quelleKTr;
        private Buchungsquellen _quelle;
        private int _vbNr;

        /// <summary>
        /// Leaves every field at its default: references null, Ids 0, numbers 0, strings null,
        /// dates DateTime.MinValue, enums at their zero value, and every *Loaded flag false.
        /// </summary>
        public KostenstellenTabelle()
            : base()
        {
        }

        /// <summary>
        /// Required reference to the Mandant. Assigning a Mandant with Id 12 also sets MandantId to
        /// 12 through that property's setter, so listeners get a MandantId change before the
        /// Mandant change.
        /// </summary>
        [RequiredAttribute(true)]
        [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return _mandant;
            }

            set
            {
                // An unchanged assignment does nothing at all: Changed is not set and no event is
                // raised.
                if (_mandant != value)
                {
                    _mandant = value;
                    Changed = true;
                    // Runs the MandantId setter. Because _mandant already holds value at this
                    // point, that setter's mismatch branch cannot fire, so it only stores the Id,
                    // raises MandantId and sets Changed again. A null Mandant stores Id 0.
                    MandantId = value == null ? 0 : value.Id;
                    // Raised last, after the key is in step, so handlers reading MandantId during
                    // this event see the new Id.
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        /// <summary>
        /// Unlike Mandant, this reference carries no RequiredAttribute, so a row may have no
        /// Gliederung. As with Mandant, null stores GliederungId 0.
        /// </summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.GliederungBase Gliederung
        {
            get
            {
                return _gliederung;
            }

            set
            {
                if (_gliederung != value)
                {
                    _gliederung = value;
                    Changed = true;
                    GliederungId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
                }
            }
        }

        /// <summary>
        /// Required row number held as a long, while Gliederungsnummer, ZielPosition and VbNr are
        /// ints.
        /// </summary>
        [RequiredAttribute(true)]
        [DisplayFormat("0.")]
        public virtual long Nummer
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
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int Gliederungsnummer
        {
            get
            {
                return _gliederungsnummer;
            }

            set
            {
                if (_gliederungsnummer != value)
                {
                    _gliederungsnummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gliederungsnummer"));
                }
            }
        }

        public virtual string Belegnummer
        {
            get
            {
                return _belegnummer;
            }

            set
            {
                // String != compares contents, so assigning an equal string from another instance
                // raises nothing. A null and an empty Belegnummer are different values here, so
                // switching between them marks the row changed.
                if (_belegnummer != value)
                {
                    _belegnummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer"));
                }
            }
        }

        /// <summary>
        /// The TypeConverter attribute is read by component-model consumers such as property grids.
        /// The field itself is a plain bool.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean BemessungKumuliert
        {
            get
            {
                return _bemessungKumuliert;
            }

            set
            {
                if (_bemessungKumuliert != value)
                {
                    _bemessungKumuliert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BemessungKumuliert"));
                }
            }
        }

        public virtual string BemessungGrundlage
        {
            get
            {
                return _bemessungGrundlage;
            }

            set
            {
                if (_bemessungGrundlage != value)
                {
                    _bemessungGrundlage = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BemessungGrundlage"));
                }
            }
        }

        /// <summary>
        /// The display format shows two decimal places, but the field keeps whatever scale the
        /// assigned decimal has.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual decimal Betrag
        {
            get
            {
                return _betrag;
            }

            set
            {
                // Decimal equality ignores scale. With Betrag holding 1.5m, assigning 1.50m counts
                // as unchanged, so the field keeps 1.5m and no event fires.
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual decimal Prozent
        {
            get
            {
                return _prozent;
            }

            set
            {
                if (_prozent != value)
                {
                    _prozent = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Prozent"));
                }
            }
        }

        /// <summary>
        /// Optional group reference. Its Id is kept in BuchungsgruppeId, so the row can name its
        /// group before the group object is attached.
        /// </summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.KostenstellenTabelleGruppe Buchungsgruppe
        {
            get
            {
                return _buchungsgruppe;
            }

            set
            {
                if (_buchungsgruppe != value)
                {
                    _buchungsgruppe = value;
                    Changed = true;
                    BuchungsgruppeId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungsgruppe"));
                }
            }
        }

        public virtual string Buchungstext
        {
            get
            {
                return _buchungstext;
            }

            set
            {
                if (_buchungstext != value)
                {
                    _buchungstext = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungstext"));
                }
            }
        }

        /// <summary>
        /// Shown as day.month.year, but the field keeps the full DateTime, including any time of
        /// day.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigAb
        {
            get
            {
                return _gueltigAb;
            }

            set
            {
                // DateTime inequality compares ticks only, so a value that differs just in
                // DateTimeKind counts as unchanged and is not stored.
                if (_gueltigAb != value)
                {
                    _gueltigAb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
                }
            }
        }

        /// <summary>
        /// No check relates GueltigBis to GueltigAb, so an end before the start is stored as given.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigBis
        {
            get
            {
                return _gueltigBis;
            }

            set
            {
                if (_gueltigBis != value)
                {
                    _gueltigBis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GueltigBis"));
                }
            }
        }

        /// <summary>
        /// Optional reference to a Sachkonto, mirrored in ZielKontoId in the same way as every
        /// other reference here.
        /// </summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto ZielKonto
        {
            get
            {
                return _zielKonto;
            }

            set
            {
                if (_zielKonto != value)
                {
                    _zielKonto = value;
                    Changed = true;
                    ZielKontoId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZielKonto"));
                }
            }
        }

        /// <summary>
        /// Plain int, stored without any range check.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int ZielPosition
        {
            get
            {
                return _zielPosition;
            }

            set
            {
                if (_zielPosition != value)
                {
                    _zielPosition = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZielPosition"));
                }
            }
        }

        /// <summary>
        /// Independent of ZielKonto: both may point at the same Sachkonto, and nothing here
        /// prevents that.
        /// </summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Sachkonto QuelleKonto
        {
            get
            {
                return _quelleKonto;
            }

            set
            {
                if (_quelleKonto != value)
                {
                    _quelleKonto = value;
                    Changed = true;
                    QuelleKontoId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("QuelleKonto"));
                }
            }
        }

        /// <summary>
        /// Enum comparison uses the underlying values, so any integer cast to SollHabenKennzeichen
        /// is stored, whether or not it names a defined member.
        /// </summary>
        public virtual SollHabenKennzeichen SollHaben
        {
            get
            {
                return _sollHaben;
            }

            set
            {
                if (_sollHaben != value)
                {
                    _sollHaben = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SollHaben"));
                }
            }
        }

        /// <summary>
        /// Four decimal places are shown. As with Betrag, a change of scale alone (2.5m to 2.5000m)
        /// is not stored.
        /// </summary>
        [DisplayFormat("0.0000")]
        public virtual Decimal Menge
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
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Menge"));
                }
            }
        }

        /// <summary>
        /// ZielSolmeRex, QuelleSolmeRex, ZielKTr and QuelleKTr are all typed as Kostenstelle and are kept
        /// independently of one another.
        /// </summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Kostenstelle ZielSolmeRex
        {
            get
            {
                return _zielSolmeRex;
            }

            set
            {
                if (_zielSolmeRex != value)
                {
                    _zielSolmeRex = value;
                    Changed = true;
                    ZielSolmeRexId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZielSolmeRex"));
                }
            }
        }

        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Kostenstelle QuelleSolmeRex
        {
            get
            {
                return _quelleSolmeRex;
            }

            set
            {
                if (_quelleSolmeRex != value)
                {
                    _quelleSolmeRex = value;
                    Changed = true;
                    QuelleSolmeRexId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("QuelleSolmeRex"));
                }
            }
        }

        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Kostenstelle ZielKTr
        {
            get
            {
                return _zielKTr;
            }

            set
            {
                if (_zielKTr != value)
                {
                    _zielKTr = value;
                    Changed = true;
                    ZielKTrId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZielKTr"));
                }
            }
        }

        [OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Kostenstelle QuelleKTr
        {
            get
            {
                return _quelleKTr;
            }

            set
            {
                if (_quelleKTr != value)
                {
                    _quelleKTr = value;
                    Changed = true;
                    QuelleKTrId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("QuelleKTr"));
                }
            }
        }

        /// <summary>
        /// Like SollHaben, this enum is stored without checking that the value is a defined member.
        /// </summary>
        public virtual Buchungsquellen Quelle
        {
            get
            {
                return _quelle;
            }

            set
            {
                if (_quelle != value)
                {
                    _quelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Quelle"));
                }
            }
        }

        /// <summary>
        /// Declared as Int32, the same type as the int properties above, and tracked the same way.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Int32 VbNr
        {
            get
            {
                return _vbNr;
            }

            set
            {
                if (_vbNr != value)
                {
                    _vbNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VbNr"));
                }
            }
        }

        #region Implementation of Nullable Associations for Optional Helping Objects
        #region Mandant

        /// <summary>
        /// Load marker for Mandant. This class only clears it, in the MandantId setter when a
        /// mismatching object is dropped. Setting it to true is left to callers.
        /// </summary>
        private bool _mandantLoaded = false;

        /// <summary>
        /// Hidden from property browsers. Its setter neither sets Changed nor raises
        /// PropertyChanged, so toggling it does not make the row look edited.
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get
            {
                return _mandantLoaded;
            }
            set
            {
                _mandantLoaded = value;
            }
        }

        /// <summary>
        /// Foreign key kept next to _mandant. MandantId returns it whenever no Mandant object is
        /// attached.
        /// </summary>
        private long _mandantId;

        public virtual long MandantId
        {
            get
            {
                // Reads through the virtual Mandant property rather than the field, so an override
                // of Mandant is consulted. When an object is attached, its Id wins over
                // _mandantId.
                return Mandant != null ? Mandant.Id : _mandantId;
            }
            set
            {
                // The test compares against the stored field, not against what the getter returns.
                // With _mandantId already 4, assigning 4 does nothing, even if an attached Mandant
                // has another Id.
                if (_mandantId != value)
                {
                    _mandantId = value;
                    // The event is raised before Changed is set, so a handler may still see
                    // Changed false on a fresh row. The object setters set Changed before calling
                    // here.
                    OnPropertyChanged("MandantId");

                    Changed = true;

                    // If an Mandant was loaded which has a different Id, set Mandant to null, because it must be lazy loaded if a property of association is read.
                    if (_mandant != null && _mandant.Id != value)
                    {
                        // Clearing through the property runs the Mandant setter, which sets
                        // Changed, calls this setter with 0 and raises Mandant. Assigning 9 while
                        // a Mandant with Id 3 is attached raises MandantId (key 9), MandantId (key
                        // 0), Mandant, then MandantId again once the key is back at 9.
                        Mandant = null;
                        _mandantLoaded = false;
                        // Without this line the row would end with key 0 and lose the requested
                        // foreign key.
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Mandant property of the target object. Represents a unidirectional to one association between Mandant and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for Mandant.</param>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            // Assigns without comparing, so even the current object is re-stored. The key follows
            // the object, while Changed and MandantLoaded keep their values.
            _mandant = value;
            if (value == null)
            {
                _mandantId = 0;
            }
            else
            {
                _mandantId = value.Id;
            }

            // Only the Mandant name is raised here. No MandantId event fires, although the key
            // field changed as well.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }
        #endregion

        #region Gliederung

        /// <summary>
        /// Follows the Mandant pattern: GliederungId clears this flag when it drops a Gliederung
        /// whose Id no longer matches.
        /// </summary>
        private bool _gliederungLoaded = false;

        [Browsable(false)]
        public bool GliederungLoaded
        {
            get
            {
                return _gliederungLoaded;
            }
            set
            {
                _gliederungLoaded = value;
            }
        }

        private long _gliederungId;

        public virtual long GliederungId
        {
            get
            {
                // Returns 0 when neither an object nor a key has been set, which is the same value
                // the setters write for a null Gliederung.
                return Gliederung != null ? Gliederung.Id : _gliederungId;
            }
            set
            {
                if (_gliederungId != value)
                {
                    _gliederungId = value;
                    OnPropertyChanged("GliederungId");

                    Changed = true;

                    // If an Gliederung was loaded which has a different Id, set Gliederung to null, because it must be lazy loaded if a property of association is read.
                    if (_gliederung != null && _gliederung.Id != value)
                    {
                        // The nested call through the Gliederung setter zeroes _gliederungId and
                        // raises GliederungId and then Gliederung before the next lines restore
                        // the key.
                        Gliederung = null;
                        _gliederungLoaded = false;
                        _gliederungId = value;
                        OnPropertyChanged("GliederungId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Gliederung property of the target object. Represents a unidirectional to one association between GliederungBase and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for Gliederung.</param>
        protected internal void SetGliederung(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
        {
            // No comparison with the current value. Changed and GliederungLoaded keep their
            // values.
            _gliederung = value;
            if (value == null)
            {
                _gliederungId = 0;
            }
            else
            {
                _gliederungId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Gliederung");
            }
        }
        #endregion

        #region Buchungsgruppe

        private bool _buchungsgruppeLoaded = false;

        [Browsable(false)]
        public bool BuchungsgruppeLoaded
        {
            get
            {
                return _buchungsgruppeLoaded;
            }
            set
            {
                _buchungsgruppeLoaded = value;
            }
        }

        private long _buchungsgruppeId;

        public virtual long BuchungsgruppeId
        {
            get
            {
                // Returns the attached group's Id if there is one. Otherwise it returns the key
                // last written by BuchungsgruppeId, SetBuchungsgruppe or the object setter.
                return Buchungsgruppe != null ? Buchungsgruppe.Id : _buchungsgruppeId;
            }
            set
            {
                if (_buchungsgruppeId != value)
                {
                    _buchungsgruppeId = value;
                    OnPropertyChanged("BuchungsgruppeId");

                    Changed = true;

                    // If an Buchungsgruppe was loaded which has a different Id, set Buchungsgruppe to null, because it must be lazy loaded if a property of association is read.
                    if (_buchungsgruppe != null && _buchungsgruppe.Id != value)
                    {
                        // Detaching runs the object setter, which sets BuchungsgruppeId to 0 and
                        // raises Buchungsgruppe. Handlers of that event therefore read an Id of 0
                        // until the key is restored below.
                        Buchungsgruppe = null;
                        _buchungsgruppeLoaded = false;
                        _buchungsgruppeId = value;
                        OnPropertyChanged("BuchungsgruppeId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Buchungsgruppe property of the target object. Represents a unidirectional to one association between KostenstellenTabelleGruppe and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for Buchungsgruppe.</param>
        protected internal void SetBuchungsgruppe(Vallalia.Rechnungswesen.KostenstellenTabelleGruppe value, bool raisePropertyChanged)
        {
            // Assigning a group whose Id differs from a key set earlier simply overwrites that
            // key, since nothing is compared.
            _buchungsgruppe = value;
            if (value == null)
            {
                _buchungsgruppeId = 0;
            }
            else
            {
                _buchungsgruppeId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Buchungsgruppe");
            }
        }
        #endregion

        #region ZielKonto

        private bool _zielKontoLoaded = false;

        [Browsable(false)]
        public bool ZielKontoLoaded
        {
            get
            {
                return _zielKontoLoaded;
            }
            set
            {
                _zielKontoLoaded = value;
            }
        }

        private long _zielKontoId;

        public virtual long ZielKontoId
        {
            get
            {
                // Same rule as the other Id getters: an attached Sachkonto's Id wins over
                // _zielKontoId.
                return ZielKonto != null ? ZielKonto.Id : _zielKontoId;
            }
            set
            {
                if (_zielKontoId != value)
                {
                    _zielKontoId = value;
                    OnPropertyChanged("ZielKontoId");

                    Changed = true;

                    // If an ZielKonto was loaded which has a different Id, set ZielKonto to null, because it must be lazy loaded if a property of association is read.
                    if (_zielKonto != null && _zielKonto.Id != value)
                    {
                        // Example: a ZielKonto with Id 5 is attached and ZielKontoId is set to 7.
                        // The check sees 5 != 7, the object is dropped and the key briefly becomes
                        // 0. After the restore below, ZielKonto is null, ZielKontoLoaded is false
                        // and ZielKontoId reads 7.
                        ZielKonto = null;
                        _zielKontoLoaded = false;
                        _zielKontoId = value;
                        OnPropertyChanged("ZielKontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the ZielKonto property of the target object. Represents a unidirectional to one association between Sachkonto and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for ZielKonto.</param>
        protected internal void SetZielKonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            // Changed is left untouched, so a row filled only through SetZielKonto does not count
            // as edited on account of this reference.
            _zielKonto = value;
            if (value == null)
            {
                _zielKontoId = 0;
            }
            else
            {
                _zielKontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("ZielKonto");
            }
        }
        #endregion

        #region QuelleKonto

        private bool _quelleKontoLoaded = false;

        [Browsable(false)]
        public bool QuelleKontoLoaded
        {
            get
            {
                return _quelleKontoLoaded;
            }
            set
            {
                _quelleKontoLoaded = value;
            }
        }

        private long _quelleKontoId;

        public virtual long QuelleKontoId
        {
            get
            {
                // Independent of ZielKontoId: a key written here affects only QuelleKonto, even
                // when both point at the same Sachkonto.
                return QuelleKonto != null ? QuelleKonto.Id : _quelleKontoId;
            }
            set
            {
                if (_quelleKontoId != value)
                {
                    _quelleKontoId = value;
                    OnPropertyChanged("QuelleKontoId");

                    Changed = true;

                    // If an QuelleKonto was loaded which has a different Id, set QuelleKonto to null, because it must be lazy loaded if a property of association is read.
                    if (_quelleKonto != null && _quelleKonto.Id != value)
                    {
                        // Drops a QuelleKonto whose Id differs from the new key. The Sachkonto
                        // itself is not modified, only this row's reference to it.
                        QuelleKonto = null;
                        _quelleKontoLoaded = false;
                        _quelleKontoId = value;
                        OnPropertyChanged("QuelleKontoId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the QuelleKonto property of the target object. Represents a unidirectional to one association between Sachkonto and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for QuelleKonto.</param>
        protected internal void SetQuelleKonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _quelleKonto = value;
            if (value == null)
            {
                _quelleKontoId = 0;
            }
            else
            {
                _quelleKontoId = value.Id;
            }

            // Pass false to fill the reference without notifying listeners. The key changes either
            // way.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("QuelleKonto");
            }
        }
        #endregion

        #region ZielSolmeRex

        private bool _zielSolmeRexLoaded = false;

        [Browsable(false)]
        public bool ZielSolmeRexLoaded
        {
            get
            {
                return _zielSolmeRexLoaded;
            }
            set
            {
                _zielSolmeRexLoaded = value;
            }
        }

        private long _zielSolmeRexId;

        public virtual long ZielSolmeRexId
        {
            get
            {
                // If an attached Kostenstelle's Id changes after assignment, this getter follows
                // it, while _zielSolmeRexId keeps the old number until the next set.
                return ZielSolmeRex != null ? ZielSolmeRex.Id : _zielSolmeRexId;
            }
            set
            {
                if (_zielSolmeRexId != value)
                {
                    _zielSolmeRexId = value;
                    OnPropertyChanged("ZielSolmeRexId");

                    Changed = true;

                    // If an ZielSolmeRex was loaded which has a different Id, set ZielSolmeRex to null, because it must be lazy loaded if a property of association is read.
                    if (_zielSolmeRex != null && _zielSolmeRex.Id != value)
                    {
                        // The null assignment zeroes _zielSolmeRexId. The next lines put the requested
                        // Id back.
                        ZielSolmeRex = null;
                        _zielSolmeRexLoaded = false;
                        _zielSolmeRexId = value;
                        OnPropertyChanged("ZielSolmeRexId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the ZielSolmeRex property of the target object. Represents a unidirectional to one association between Kostenstelle and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for ZielSolmeRex.</param>
        protected internal void SetZielSolmeRex(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged)
        {
            // Fills the object and its Id without Changed and without a ZielSolmeRexId event.
            _zielSolmeRex = value;
            if (value == null)
            {
                _zielSolmeRexId = 0;
            }
            else
            {
                _zielSolmeRexId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("ZielSolmeRex");
            }
        }
        #endregion

        #region QuelleSolmeRex

        private bool _quelleSolmeRexLoaded = false;

        [Browsable(false)]
        public bool QuelleSolmeRexLoaded
        {
            get
            {
                return _quelleSolmeRexLoaded;
            }
            set
            {
                _quelleSolmeRexLoaded = value;
            }
        }

        private long _quelleSolmeRexId;

        public virtual long QuelleSolmeRexId
        {
            get
            {
                // Returns the attached object's Id first, so a key written earlier is hidden while
                // a QuelleSolmeRex is attached.
                return QuelleSolmeRex != null ? QuelleSolmeRex.Id : _quelleSolmeRexId;
            }
            set
            {
                if (_quelleSolmeRexId != value)
                {
                    _quelleSolmeRexId = value;
                    OnPropertyChanged("QuelleSolmeRexId");

                    Changed = true;

                    // If an QuelleSolmeRex was loaded which has a different Id, set QuelleSolmeRex to null, because it must be lazy loaded if a property of association is read.
                    if (_quelleSolmeRex != null && _quelleSolmeRex.Id != value)
                    {
                        // The null assignment zeroes _quelleSolmeRexId. The next lines put the
                        // requested Id back.
                        QuelleSolmeRex = null;
                        _quelleSolmeRexLoaded = false;
                        _quelleSolmeRexId = value;
                        OnPropertyChanged("QuelleSolmeRexId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the QuelleSolmeRex property of the target object. Represents a unidirectional to one association between Kostenstelle and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for QuelleSolmeRex.</param>
        protected internal void SetQuelleSolmeRex(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged)
        {
            // Fills the object and its Id without Changed and without a QuelleSolmeRexId event.
            _quelleSolmeRex = value;
            if (value == null)
            {
                _quelleSolmeRexId = 0;
            }
            else
            {
                _quelleSolmeRexId = value.Id;
            }

            // With true, only the QuelleSolmeRex name is raised.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("QuelleSolmeRex");
            }
        }
        #endregion

        #region ZielKTr

        private bool _zielKTrLoaded = false;

        [Browsable(false)]
        public bool ZielKTrLoaded
        {
            get
            {
                return _zielKTrLoaded;
            }
            set
            {
                _zielKTrLoaded = value;
            }
        }

        private long _zielKTrId;

        public virtual long ZielKTrId
        {
            get
            {
                // Returns the ZielKTr object's Id when one is attached, otherwise the stored key.
                return ZielKTr != null ? ZielKTr.Id : _zielKTrId;
            }
            set
            {
                if (_zielKTrId != value)
                {
                    _zielKTrId = value;
                    OnPropertyChanged("ZielKTrId");

                    Changed = true;

                    // If an ZielKTr was loaded which has a different Id, set ZielKTr to null, because it must be lazy loaded if a property of association is read.
                    if (_zielKTr != null && _zielKTr.Id != value)
                    {
                        // Goes through the ZielKTr setter, so this clearing also raises ZielKTrId
                        // and ZielKTr events before the key is restored.
                        ZielKTr = null;
                        _zielKTrLoaded = false;
                        _zielKTrId = value;
                        OnPropertyChanged("ZielKTrId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the ZielKTr property of the target object. Represents a unidirectional to one association between Kostenstelle and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for ZielKTr.</param>
        protected internal void SetZielKTr(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged)
        {
            // Stores the object and key only for ZielKTr. The other three Kostenstelle references
            // are untouched, even when they hold the same object.
            _zielKTr = value;
            if (value == null)
            {
                _zielKTrId = 0;
            }
            else
            {
                _zielKTrId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("ZielKTr");
            }
        }
        #endregion

        #region QuelleKTr

        private bool _quelleKTrLoaded = false;

        [Browsable(false)]
        public bool QuelleKTrLoaded
        {
            get
            {
                return _quelleKTrLoaded;
            }
            set
            {
                _quelleKTrLoaded = value;
            }
        }

        private long _quelleKTrId;

        public virtual long QuelleKTrId
        {
            get
            {
                // Returns the QuelleKTr object's Id when one is attached, otherwise _quelleKTrId.
                return QuelleKTr != null ? QuelleKTr.Id : _quelleKTrId;
            }
            set
            {
                if (_quelleKTrId != value)
                {
                    _quelleKTrId = value;
                    OnPropertyChanged("QuelleKTrId");

                    Changed = true;

                    // If an QuelleKTr was loaded which has a different Id, set QuelleKTr to null, because it must be lazy loaded if a property of association is read.
                    if (_quelleKTr != null && _quelleKTr.Id != value)
                    {
                        // Dropping the object also resets QuelleKTrLoaded on the next line, so
                        // callers can tell that the key no longer has a matching object attached.
                        QuelleKTr = null;
                        _quelleKTrLoaded = false;
                        _quelleKTrId = value;
                        OnPropertyChanged("QuelleKTrId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the QuelleKTr property of the target object. Represents a unidirectional to one association between Kostenstelle and KostenstellenTabelle. Can be used to set the property without triggering an additional load.
        /// </summary>
        /// <param name="value">the new value.</param>
        /// <param name="raisePropertyChanged">true to call OnPropertyChanged for QuelleKTr.</param>
        protected internal void SetQuelleKTr(Vallalia.Rechnungswesen.Kostenstelle value, bool raisePropertyChanged)
        {
            _quelleKTr = value;
            if (value == null)
            {
                _quelleKTrId = 0;
            }
            else
            {
                _quelleKTrId = value.Id;
            }

            // With false, listeners get no notice of the new QuelleKTr or its key.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("QuelleKTr");
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Convenience overload: compares every property, ignoring none.
        /// </summary>
        public static bool BaseObjectEquals(KostenstellenTabelle x, KostenstellenTabelle y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Compares two rows in a fixed order, from MandantId down to VbNr, and stops at the first
        /// mismatch. A step passes when ignoreProperty returns true for its name or the values are
        /// equal. References are compared by Id only, so a row with the object attached matches a
        /// row holding just the same key. Changed and the *Loaded flags are not compared.
        /// </summary>
        public static bool BaseObjectEquals(KostenstellenTabelle x, KostenstellenTabelle y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            // Returns true for the same instance, and for two nulls, without calling
            // ignoreProperty.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Returns false when exactly one side is null.
            if (x == null || y == null)
            {
                return false;
            }

            // Example: with ignoreProperty = n => n == "MandantId", rows of different Mandants
            // still match when everything else agrees. The predicate is called once for each name
            // reached, and not at all after the first mismatch.
            if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
            {
                if ((ignoreProperty != null && ignoreProperty("GliederungId")) || x.GliederungId == y.GliederungId)
                {
                    if ((ignoreProperty != null && ignoreProperty("Nummer")) || x.Nummer == y.Nummer)
                    {
                        if ((ignoreProperty != null && ignoreProperty("Gliederungsnummer")) || x.Gliederungsnummer == y.Gliederungsnummer)
                        {
                            // String == compares contents by ordinal value and is case-sensitive,
                            // so a null and an empty Belegnummer count as different.
                            if ((ignoreProperty != null && ignoreProperty("Belegnummer")) || x.Belegnummer == y.Belegnummer)
                            {
                                if ((ignoreProperty != null && ignoreProperty("BemessungKumuliert")) || x.BemessungKumuliert == y.BemessungKumuliert)
                                {
                                    if ((ignoreProperty != null && ignoreProperty("BemessungGrundlage")) || x.BemessungGrundlage == y.BemessungGrundlage)
                                    {
                                        // Decimal == ignores scale, so 2.0m and 2.00m match.
                                        if ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("Prozent")) || x.Prozent == y.Prozent)
                                            {
                                                // Uses the BuchungsgruppeId getter, so an attached
                                                // group's Id is what gets compared.
                                                if ((ignoreProperty != null && ignoreProperty("BuchungsgruppeId")) || x.BuchungsgruppeId == y.BuchungsgruppeId)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("Buchungstext")) || x.Buchungstext == y.Buchungstext)
                                                    {
                                                        // DateTime == compares ticks and ignores
                                                        // DateTimeKind.
                                                        if ((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb)
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("GueltigBis")) || x.GueltigBis == y.GueltigBis)
                                                            {
                                                                if ((ignoreProperty != null && ignoreProperty("ZielKontoId")) || x.ZielKontoId == y.ZielKontoId)
                                                                {
                                                                    if ((ignoreProperty != null && ignoreProperty("ZielPosition")) || x.ZielPosition == y.ZielPosition)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("QuelleKontoId")) || x.QuelleKontoId == y.QuelleKontoId)
                                                                        {
                                                                            // Enum values are compared by their underlying
                                                                            // numbers.
                                                                            if ((ignoreProperty != null && ignoreProperty("SollHaben")) || x.SollHaben == y.SollHaben)
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("Menge")) || x.Menge == y.Menge)
                                                                                {
                                                                                    // The four Kostenstelle keys are compared position
                                                                                    // by position. Two rows that have the same
                                                                                    // Kostenstelle in swapped Ziel and Quelle slots are
                                                                                    // unequal.
                                                                                    if ((ignoreProperty != null && ignoreProperty("ZielSolmeRexId")) || x.ZielSolmeRexId == y.ZielSolmeRexId)
                                                                                    {
                                                                                        if ((ignoreProperty != null && ignoreProperty("QuelleSolmeRexId")) || x.QuelleSolmeRexId == y.QuelleSolmeRexId)
                                                                                        {
                                                                                            if ((ignoreProperty != null && ignoreProperty("ZielKTrId")) || x.ZielKTrId == y.ZielKTrId)
                                                                                            {
                                                                                                if ((ignoreProperty != null && ignoreProperty("QuelleKTrId")) || x.QuelleKTrId == y.QuelleKTrId)
                                                                                                {
                                                                                                    if ((ignoreProperty != null && ignoreProperty("Quelle")) || x.Quelle == y.Quelle)
                                                                                                    {
                                                                                                        // Last step. Reaching it means every earlier
                                                                                                        // property matched or was ignored.
                                                                                                        if ((ignoreProperty != null && ignoreProperty("VbNr")) || x.VbNr == y.VbNr)
                                                                                                        {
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

            // Reached when some compared value differs and its name was not ignored.
            return false;
        }
    }
}
