/*
 * Stores one set of closing figures tied to a Mandant and a Wirtschaftsjahr: decimal amounts under
 * Sb, Hb, Rueckstellung and USt prefixes, a single double, two yes/no flags, four
 * MandantencheckStatus values and a BilanzergebnisTyp. Each setter writes its field, sets the
 * inherited Changed flag and raises PropertyChanged, but only when the new value differs from the
 * stored one. Both links are kept as object references and as long Ids; the reference setters feed
 * the Id setters, and the Id setters drop stale references. BaseObjectEquals compares two records
 * value by value, with an optional per-property skip.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen {
    [Serializable]
    public class Bilanzergebnis : BaseObject {
        /// <summary>
        /// Backing fields for the public properties; the Id fields and Loaded flags are declared
        /// further down, next to the Id properties. The constructor sets none of these, so a new
        /// record starts with null links, zero amounts, false flags and default status values.
        /// </summary>
        private Mandant _mandant;
        private Wirtschaftsjahr _wirtschaftsjahr;
        private BilanzergebnisTyp _bilanzergebnisAngefordert;
        /// <summary>
        /// All Sb amounts are decimal except _sbErgebnisVerteilt, which is double. Its Hb
        /// counterpart _hbErgebnisVerteilt is decimal, so the two are stored and compared with
        /// different arithmetic.
        /// </summary>
        private decimal _sbAfa;
        private decimal _sbSAfa;
        private decimal _sbAutoUmb;
        private decimal _sbLatenteSteuern;
        private decimal _sbIAB;
        private decimal _sbGSt;
        private decimal _sbSolmeRex;
        private decimal _sbErgebnis;
        private double _sbErgebnisVerteilt;
        private decimal _hbAfa;
        private decimal _hbAutoUmb;
        private decimal _hbLatenteSteuern;
        private decimal _hbIAB;
        private decimal _hbGSt;
        private decimal _hbSolmeRex;
        private decimal _hbErgebnis;
        private decimal _hbErgebnisVerteilt;
        /// <summary>
        /// Six Rueckstellung amounts follow. Like the other decimals they are plain stored values,
        /// with no sum or cross-check between them in this class.
        /// </summary>
        private decimal _rueckstellungSolmeRex;
        private decimal _rueckstellungGSt;
        private decimal _rueckstellungSolmeRexSolz;
        private decimal _rueckstellungSolmeRexTantiemen;
        private decimal _rueckstellungSolmeRexFordVj;
        private decimal _rueckstellungSolmeRexSolzFordVj;
        private decimal _uSt;
        private decimal _uStVA;
        /// <summary>
        /// Two bool flags and four MandantencheckStatus values close the field list;
        /// BaseObjectEquals compares them after all amounts.
        /// </summary>
        private bool _abschlussCheckStatus;
        private bool _abschlussAbgerechnet;
        private MandantencheckStatus _kontenpruefung;
        private MandantencheckStatus _kontenzuordnung;
        private MandantencheckStatus _aufwandpositionen;
        private MandantencheckStatus _plausipruefung;
        [DefaultValue(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        public virtual Mandant Mandant {
            get { return _mandant; }
            set {
                // Identity decides: a different object carrying the same Id still counts as a
                // change and sets Changed. The reference is stored before MandantId is assigned,
                // so the Id setter finds a matching reference and keeps it. A null value drives
                // MandantId to 0.
                if (!ReferenceEquals(_mandant, value)) {
                    _mandant = value;
                    Changed = true;
                    MandantId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Mandant)));
                }
            }
        }
        [DefaultValue(null)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        public virtual Wirtschaftsjahr Wirtschaftsjahr {
            get { return _wirtschaftsjahr; }
            set {
                if (!ReferenceEquals(_wirtschaftsjahr, value)) {
                    _wirtschaftsjahr = value;
                    Changed = true;
                    // Same order as in Mandant: the reference is already stored, so assigning its
                    // Id here never clears it. Changed is set before the Id setter runs. When the
                    // Id differs, the WirtschaftsjahrId event fires before the Wirtschaftsjahr
                    // event.
                    WirtschaftsjahrId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Wirtschaftsjahr)));
                }
            }
        }
        public virtual BilanzergebnisTyp BilanzergebnisAngefordert {
            get { return _bilanzergebnisAngefordert; }
            set {
                // object.Equals treats two nulls as equal and a null against a value as different,
                // so the guard handles null on either side. For value types both arguments are
                // boxed first.
                if (!Equals(_bilanzergebnisAngefordert, value)) {
                    _bilanzergebnisAngefordert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(BilanzergebnisAngefordert)));
                }
            }
        }
        /// <summary>
        /// DisplayFormat attaches only a display pattern; the setter stores the value with its full
        /// decimal precision and does no rounding to two places.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual decimal SbAfa {
            get { return _sbAfa; }
            set {
                // Static Equals on boxed decimals compares numeric value, not scale. With 1.0
                // stored, assigning 1.00 raises nothing, and the stored 1.0 keeps its single
                // decimal place.
                if (!Equals(_sbAfa, value)) {
                    _sbAfa = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbAfa)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal SbSAfa {
            get { return _sbSAfa; }
            set {
                if (!Equals(_sbSAfa, value)) {
                    _sbSAfa = value;
                    // These setters only ever set Changed to true, even when a value goes back to
                    // what it was first; nothing in this class resets it.
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbSAfa)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal SbAutoUmb {
            get { return _sbAutoUmb; }
            set {
                // The guard compares against the stored field. On a new record, assigning 0
                // matches the default and raises nothing.
                if (!Equals(_sbAutoUmb, value)) {
                    _sbAutoUmb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbAutoUmb)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal SbLatenteSteuern {
            get { return _sbLatenteSteuern; }
            set {
                if (!Equals(_sbLatenteSteuern, value)) {
                    _sbLatenteSteuern = value;
                    // The event is raised after the field and Changed are written, so handlers
                    // read the new value and see the record marked as changed.
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbLatenteSteuern)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal SbIAB {
            get { return _sbIAB; }
            set {
                if (!Equals(_sbIAB, value)) {
                    _sbIAB = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbIAB)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal SbGSt {
            get { return _sbGSt; }
            set {
                // Amount setters pass a PropertyChangedEventArgs built here, while the Id setters
                // further down pass a name string; both forms of OnPropertyChanged are used in
                // this class.
                if (!Equals(_sbGSt, value)) {
                    _sbGSt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbGSt)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal SbSolmeRex {
            get { return _sbSolmeRex; }
            set {
                if (!Equals(_sbSolmeRex, value)) {
                    _sbSolmeRex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbSolmeRex)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal SbErgebnis {
            get { return _sbErgebnis; }
            set {
                // SbErgebnis is stored as given; this class never derives it from the other Sb
                // amounts.
                if (!Equals(_sbErgebnis, value)) {
                    _sbErgebnis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbErgebnis)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual double SbErgebnisVerteilt {
            get { return _sbErgebnisVerteilt; }
            set {
                // This double is compared with != instead of Equals. Assigning 0.1 + 0.2 over a
                // stored 0.3 counts as a change, because the doubles differ in their last bits.
                // Switching between 0.0 and -0.0 counts as no change.
                if (_sbErgebnisVerteilt != value) {
                    _sbErgebnisVerteilt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SbErgebnisVerteilt)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal HbAfa {
            get { return _hbAfa; }
            set {
                // The Hb setters repeat the Sb pattern field for field, except that there is no
                // SAfa amount on this side.
                if (!Equals(_hbAfa, value)) {
                    _hbAfa = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HbAfa)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal HbAutoUmb {
            get { return _hbAutoUmb; }
            set {
                // HbAutoUmb and SbAutoUmb are independent amounts, and the two groups are never
                // reconciled in this class.
                if (!Equals(_hbAutoUmb, value)) {
                    _hbAutoUmb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HbAutoUmb)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal HbLatenteSteuern {
            get { return _hbLatenteSteuern; }
            set {
                if (!Equals(_hbLatenteSteuern, value)) {
                    _hbLatenteSteuern = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HbLatenteSteuern)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal HbIAB {
            get { return _hbIAB; }
            set {
                if (!Equals(_hbIAB, value)) {
                    _hbIAB = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HbIAB)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal HbGSt {
            get { return _hbGSt; }
            set {
                if (!Equals(_hbGSt, value)) {
                    _hbGSt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HbGSt)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal HbSolmeRex {
            get { return _hbSolmeRex; }
            set {
                if (!Equals(_hbSolmeRex, value)) {
                    _hbSolmeRex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HbSolmeRex)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal HbErgebnis {
            get { return _hbErgebnis; }
            set {
                if (!Equals(_hbErgebnis, value)) {
                    _hbErgebnis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HbErgebnis)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal HbErgebnisVerteilt {
            get { return _hbErgebnisVerteilt; }
            set {
                // Decimal here, unlike SbErgebnisVerteilt: 0.1m + 0.2m equals 0.3m exactly, so
                // that assignment over a stored 0.3 raises nothing.
                if (!Equals(_hbErgebnisVerteilt, value)) {
                    _hbErgebnisVerteilt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HbErgebnisVerteilt)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal RueckstellungSolmeRex {
            get { return _rueckstellungSolmeRex; }
            set {
                // Rueckstellung setters use the same guard. Each amount is independent, so setting
                // one never touches another.
                if (!Equals(_rueckstellungSolmeRex, value)) {
                    _rueckstellungSolmeRex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(RueckstellungSolmeRex)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal RueckstellungGSt {
            get { return _rueckstellungGSt; }
            set {
                if (!Equals(_rueckstellungGSt, value)) {
                    _rueckstellungGSt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(RueckstellungGSt)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal RueckstellungSolmeRexSolz {
            get { return _rueckstellungSolmeRexSolz; }
            set {
                // BaseObjectEquals compares each Rueckstellung amount on its own, in the order the
                // fields are declared.
                if (!Equals(_rueckstellungSolmeRexSolz, value)) {
                    _rueckstellungSolmeRexSolz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(RueckstellungSolmeRexSolz)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal RueckstellungSolmeRexTantiemen {
            get { return _rueckstellungSolmeRexTantiemen; }
            set {
                if (!Equals(_rueckstellungSolmeRexTantiemen, value)) {
                    _rueckstellungSolmeRexTantiemen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(RueckstellungSolmeRexTantiemen)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal RueckstellungSolmeRexFordVj {
            get { return _rueckstellungSolmeRexFordVj; }
            set {
                if (!Equals(_rueckstellungSolmeRexFordVj, value)) {
                    _rueckstellungSolmeRexFordVj = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(RueckstellungSolmeRexFordVj)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal RueckstellungSolmeRexSolzFordVj {
            get { return _rueckstellungSolmeRexSolzFordVj; }
            set {
                if (!Equals(_rueckstellungSolmeRexSolzFordVj, value)) {
                    _rueckstellungSolmeRexSolzFordVj = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(RueckstellungSolmeRexSolzFordVj)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal USt {
            get { return _uSt; }
            set {
                if (!Equals(_uSt, value)) {
                    _uSt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(USt)));
                }
            }
        }
        [DisplayFormat("0.00")]
        public virtual decimal UStVA {
            get { return _uStVA; }
            set {
                if (!Equals(_uStVA, value)) {
                    _uStVA = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(UStVA)));
                }
            }
        }
        /// <summary>
        /// The converter takes part where the property is converted through TypeDescriptor, for
        /// display or binding; the setter stores the bool exactly as given.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool AbschlussCheckStatus {
            get { return _abschlussCheckStatus; }
            set {
                if (!Equals(_abschlussCheckStatus, value)) {
                    _abschlussCheckStatus = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AbschlussCheckStatus)));
                }
            }
        }
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool AbschlussAbgerechnet {
            get { return _abschlussAbgerechnet; }
            set {
                if (!Equals(_abschlussAbgerechnet, value)) {
                    _abschlussAbgerechnet = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AbschlussAbgerechnet)));
                }
            }
        }
        /// <summary>
        /// The four status properties share the guard used by the amounts; Equals decides whether a
        /// change is raised.
        /// </summary>
        public virtual MandantencheckStatus Kontenpruefung {
            get { return _kontenpruefung; }
            set {
                if (!Equals(_kontenpruefung, value)) {
                    _kontenpruefung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Kontenpruefung)));
                }
            }
        }
        public virtual MandantencheckStatus Kontenzuordnung {
            get { return _kontenzuordnung; }
            set {
                // A status that Equals the stored one is not written back, so the stored value is
                // kept as it is.
                if (!Equals(_kontenzuordnung, value)) {
                    _kontenzuordnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Kontenzuordnung)));
                }
            }
        }
        public virtual MandantencheckStatus Aufwandpositionen {
            get { return _aufwandpositionen; }
            set {
                if (!Equals(_aufwandpositionen, value)) {
                    _aufwandpositionen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Aufwandpositionen)));
                }
            }
        }
        public virtual MandantencheckStatus Plausipruefung {
            get { return _plausipruefung; }
            set {
                if (!Equals(_plausipruefung, value)) {
                    _plausipruefung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Plausipruefung)));
                }
            }
        }
        /// <summary>
        /// Cleared only inside MandantId when a stale reference is dropped. SetMandant and the
        /// Mandant setter leave it as it is, so otherwise it changes only through MandantLoaded.
        /// </summary>
        private bool _mandantLoaded;

        [Browsable(false)] public bool MandantLoaded {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private long _mandantId;
        public virtual long MandantId {
            // While a Mandant is held, its Id is returned and _mandantId is ignored. With no
            // reference the stored Id is returned, which is 0 when neither was ever set.
            get { return Mandant?.Id ?? _mandantId; }
            set {
                if (_mandantId != value) {
                    _mandantId = value;
                    // During this first event a held Mandant with another Id is still in place. A
                    // handler reading MandantId gets that object's Id, for example 3 rather than
                    // the new 8, until the branch below clears it.
                    OnPropertyChanged(nameof(MandantId));
                    Changed = true;
                    // Example: holding a Mandant with Id 3 and assigning 8 stores 8, then clears
                    // the reference. That runs the Mandant setter, which assigns 0 through this
                    // setter and overwrites the field. The field is set back to 8 and the event
                    // raised again, ending with no reference, MandantLoaded false and MandantId 8.
                    if (_mandant != null && _mandant.Id != value) {
                        Mandant = null;
                        _mandantLoaded = false;
                        _mandantId = value;
                        OnPropertyChanged(nameof(MandantId));
                    }
                }
            }
        }

        /// <summary>
        /// Fills the link without setting Changed, without touching MandantLoaded and without the
        /// MandantId event. The Mandant event fires only when raisePropertyChanged is true. A null
        /// value stores Id 0.
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged) {
            _mandant = value;
            if (value == null) {
                _mandantId = 0;
            } else {
                _mandantId = value.Id;
            }

            if (raisePropertyChanged) {
                OnPropertyChanged(nameof(Mandant));
            }
        }

        /// <summary>
        /// Plays the role of MandantLoaded for the Wirtschaftsjahr link, and only WirtschaftsjahrId
        /// clears it.
        /// </summary>
        private bool _wirtschaftsjahrLoaded;

        [Browsable(false)] public bool WirtschaftsjahrLoaded {
            get { return _wirtschaftsjahrLoaded; }
            set { _wirtschaftsjahrLoaded = value; }
        }

        private long _wirtschaftsjahrId;
        public virtual long WirtschaftsjahrId {
            get { return Wirtschaftsjahr?.Id ?? _wirtschaftsjahrId; }
            set {
                if (_wirtschaftsjahrId != value) {
                    _wirtschaftsjahrId = value;
                    // As with MandantId, a held Wirtschaftsjahr with another Id still decides what
                    // the getter returns during this first event.
                    OnPropertyChanged(nameof(WirtschaftsjahrId));
                    Changed = true;
                    if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value) {
                        // Clearing goes through the public Wirtschaftsjahr setter so its Changed
                        // and event logic runs. That nested call resets the field to 0, which is
                        // why the field is restored right after.
                        Wirtschaftsjahr = null;
                        _wirtschaftsjahrLoaded = false;
                        _wirtschaftsjahrId = value;
                        OnPropertyChanged(nameof(WirtschaftsjahrId));
                    }
                }
            }
        }

        /// <summary>
        /// Quiet counterpart of the Wirtschaftsjahr setter: it writes both fields directly, so no
        /// Id setter runs and no stale-reference check happens.
        /// </summary>
        protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged) {
            _wirtschaftsjahr = value;
            if (value == null) {
                _wirtschaftsjahrId = 0;
            } else {
                _wirtschaftsjahrId = value.Id;
            }

            if (raisePropertyChanged) {
                OnPropertyChanged(nameof(Wirtschaftsjahr));
            }
        }

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        public Bilanzergebnis() { }

        /// <summary>
        /// Passes true and no predicate, so every one of the 34 properties is compared.
        /// </summary>
        public static bool BaseObjectEquals(Bilanzergebnis x, Bilanzergebnis y) {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Returns true for the same instance or two nulls, and false when only one side is null.
        /// It then walks the properties in field-declaration order and stops at the first mismatch
        /// that is not skipped. ignoreProperty gets the exact property name and returns true to
        /// skip it.
        /// </summary>
        public static bool BaseObjectEquals(Bilanzergebnis x, Bilanzergebnis y, bool treatNullAndEmptyArrayAsEqual,
            Predicate<string> ignoreProperty = null) {
            if (ReferenceEquals(x, y)) {
                return true;
            }
            if (x == null ||
                y == null) {
                return false;
            }
            // Links are compared through the Id getters, so a record holding a loaded Mandant
            // equals one holding only the same bare MandantId; the referenced objects themselves
            // are not compared.
            if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)) {
                if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId == y.WirtschaftsjahrId)) {
                    if ((ignoreProperty != null && ignoreProperty("BilanzergebnisAngefordert")) || (x.BilanzergebnisAngefordert == y.BilanzergebnisAngefordert)) {
                        // Decimal == ignores scale, so 2.5 and 2.50 match.
                        if ((ignoreProperty != null && ignoreProperty("SbAfa")) || (x.SbAfa == y.SbAfa)) {
                            if ((ignoreProperty != null && ignoreProperty("SbSAfa")) || (x.SbSAfa == y.SbSAfa)) {
                                if ((ignoreProperty != null && ignoreProperty("SbAutoUmb")) || (x.SbAutoUmb == y.SbAutoUmb)) {
                                    if ((ignoreProperty != null && ignoreProperty("SbLatenteSteuern")) || (x.SbLatenteSteuern == y.SbLatenteSteuern)) {
                                        if ((ignoreProperty != null && ignoreProperty("SbIAB")) || (x.SbIAB == y.SbIAB)) {
                                            if ((ignoreProperty != null && ignoreProperty("SbGSt")) || (x.SbGSt == y.SbGSt)) {
                                                if ((ignoreProperty != null && ignoreProperty("SbSolmeRex")) || (x.SbSolmeRex == y.SbSolmeRex)) {
                                                    if ((ignoreProperty != null && ignoreProperty("SbErgebnis")) || (x.SbErgebnis == y.SbErgebnis)) {
                                                        // This double comparison is exact: two results that
                                                        // differ only in the last bit do not match.
                                                        if ((ignoreProperty != null && ignoreProperty("SbErgebnisVerteilt")) || (x.SbErgebnisVerteilt == y.SbErgebnisVerteilt)) {
                                                            if ((ignoreProperty != null && ignoreProperty("HbAfa")) || (x.HbAfa == y.HbAfa)) {
                                                                if ((ignoreProperty != null && ignoreProperty("HbAutoUmb")) || (x.HbAutoUmb == y.HbAutoUmb)) {
                                                                    if ((ignoreProperty != null && ignoreProperty("HbLatenteSteuern")) || (x.HbLatenteSteuern == y.HbLatenteSteuern)) {
                                                                        if ((ignoreProperty != null && ignoreProperty("HbIAB")) || (x.HbIAB == y.HbIAB)) {
                                                                            if ((ignoreProperty != null && ignoreProperty("HbGSt")) || (x.HbGSt == y.HbGSt)) {
                                                                                if ((ignoreProperty != null && ignoreProperty("HbSolmeRex")) || (x.HbSolmeRex == y.HbSolmeRex)) {
                                                                                    if ((ignoreProperty != null && ignoreProperty("HbErgebnis")) || (x.HbErgebnis == y.HbErgebnis)) {
                                                                                        if ((ignoreProperty != null && ignoreProperty("HbErgebnisVerteilt")) || (x.HbErgebnisVerteilt == y.HbErgebnisVerteilt)) {
                                                                                            // The predicate is called only for properties the
                                                                                            // chain reaches. After a mismatch above, later names
                                                                                            // such as these are never passed to it.
                                                                                            if ((ignoreProperty != null && ignoreProperty("RueckstellungSolmeRex")) || (x.RueckstellungSolmeRex == y.RueckstellungSolmeRex)) {
                                                                                                if ((ignoreProperty != null && ignoreProperty("RueckstellungGSt")) || (x.RueckstellungGSt == y.RueckstellungGSt)) {
                                                                                                    if ((ignoreProperty != null && ignoreProperty("RueckstellungSolmeRexSolz")) || (x.RueckstellungSolmeRexSolz == y.RueckstellungSolmeRexSolz)) {
                                                                                                        if ((ignoreProperty != null && ignoreProperty("RueckstellungSolmeRexTantiemen")) || (x.RueckstellungSolmeRexTantiemen == y.RueckstellungSolmeRexTantiemen)) {
                                                                                                            if ((ignoreProperty != null && ignoreProperty("RueckstellungSolmeRexFordVj")) || (x.RueckstellungSolmeRexFordVj == y.RueckstellungSolmeRexFordVj)) {
                                                                                                                if ((ignoreProperty != null && ignoreProperty("RueckstellungSolmeRexSolzFordVj")) || (x.RueckstellungSolmeRexSolzFordVj == y.RueckstellungSolmeRexSolzFordVj)) {
                                                                                                                    if ((ignoreProperty != null && ignoreProperty("USt")) || (x.USt == y.USt)) {
                                                                                                                        if ((ignoreProperty != null && ignoreProperty("UStVA")) || (x.UStVA == y.UStVA)) {
                                                                                                                            // The bools compare directly; no converter is
                                                                                                                            // involved in the comparison.
                                                                                                                            if ((ignoreProperty != null && ignoreProperty("AbschlussCheckStatus")) || (x.AbschlussCheckStatus == y.AbschlussCheckStatus)) {
                                                                                                                                if ((ignoreProperty != null && ignoreProperty("AbschlussAbgerechnet")) || (x.AbschlussAbgerechnet == y.AbschlussAbgerechnet)) {
                                                                                                                                    // The status values come last, so a record that
                                                                                                                                    // differs only in these four still fails here unless
                                                                                                                                    // they are skipped.
                                                                                                                                    if ((ignoreProperty != null && ignoreProperty("Kontenpruefung")) || (x.Kontenpruefung == y.Kontenpruefung)) {
                                                                                                                                        if ((ignoreProperty != null && ignoreProperty("Kontenzuordnung")) || (x.Kontenzuordnung == y.Kontenzuordnung)) {
                                                                                                                                            if ((ignoreProperty != null && ignoreProperty("Aufwandpositionen")) || (x.Aufwandpositionen == y.Aufwandpositionen)) {
                                                                                                                                                if ((ignoreProperty != null && ignoreProperty("Plausipruefung")) || (x.Plausipruefung == y.Plausipruefung)) {
                                                                                                                                                    // Reached only when each of the 34 properties
                                                                                                                                                    // matched or was skipped. A predicate that skips
                                                                                                                                                    // every name makes any two non-null records equal.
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
            // Any mismatch that was not skipped ends here.
            return false;
        }
    }
}
