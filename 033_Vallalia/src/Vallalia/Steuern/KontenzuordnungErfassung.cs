/*
 * Three serializable business objects form a tree. A KontenzuordnungNet lazily owns a
 * KontenzuordnungKonten collection of KontenzuordnungKonto entries, and each entry lazily owns a
 * KontenzuordnungErfassungen collection of KontenzuordnungErfassung items. Every reference
 * property is backed by an object field, a long Id field and a Loaded flag, so a link can be held
 * by Id alone. Assigning the object writes its Id, and assigning a different Id drops a held
 * object whose Id differs. Setters mark Changed, and the two parent classes fold their children's
 * Changed into their own and push assignments down. BaseObjectEquals compares Ids and scalar
 * values and can skip named properties.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.AuthLib;
using Vallalia.Interfaces;
using DrariRia;
#region BusinessObjects

namespace Vallalia.Steuern {
    /// <summary>
    /// Leaf of the tree: links one KontenzuordnungKonto to one Buchung and carries a ZusatzBetr
    /// value. It has no child collection, so its Changed is the inherited flag.
    /// </summary>
    [Serializable()]
    public class KontenzuordnungErfassung : BaseObject {
        
        
        /// <summary>
        /// Held KontenzuordnungKonto, or null when only _ktoZoId is known. The KtoZo and KtoZoId
        /// setters and SetKtoZo keep it in step with _ktoZoId.
        /// </summary>
        private KontenzuordnungKonto _ktoZo;
        
        private Vallalia.Rechnungswesen.BuchungBilanzBase _buchung;
        
        private BuchungBilZusatzBetraege _zusatzBetr;
        
        /// <summary>
        /// The KtoZoId setter clears it when it drops a held object with another Id. In this class
        /// only the KtoZoLoaded setter can set it to true.
        /// </summary>
        private bool _ktoZoLoaded;
        
        /// <summary>
        /// Id kept for when no object is held. A null object is always written here as 0, so 0
        /// means no reference.
        /// </summary>
        private long _ktoZoId;
        
        private bool _buchungLoaded;
        
        private long _buchungId;
        
        public KontenzuordnungErfassung() {
        }
        
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual KontenzuordnungKonto KtoZo {
            get {
                return _ktoZo;
            }
            // The object is stored before KtoZoId is assigned. The Id setter's mismatch check then
            // sees the new object with the matching Id and leaves it in place instead of clearing
            // it again.
            set {
                if (_ktoZo != value) {
                    _ktoZo = value;
                    Changed = true;
                    // Null maps to Id 0. Example: assigning an object with Id 12 over one with Id
                    // 5 stores it, marks Changed, moves _ktoZoId from 5 to 12, raises KtoZoId, and
                    // only then raises KtoZo.
                    KtoZoId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("KtoZo"));
                }
            }
        }
        
        /// <summary>
        /// Follows the same object, Id and flag rules as KtoZo, using _buchungId and
        /// _buchungLoaded.
        /// </summary>
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.BuchungBilanzBase Buchung {
            get {
                return _buchung;
            }
            set {
                if (_buchung != value) {
                    _buchung = value;
                    Changed = true;
                    BuchungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchung"));
                }
            }
        }
        
        /// <summary>
        /// Unlike the two links above, it has no Id field, no Loaded flag and no cascade attribute.
        /// It is held directly, and BaseObjectEquals compares it with ==.
        /// </summary>
        [RequiredAttribute(true)]
        public virtual BuchungBilZusatzBetraege ZusatzBetr {
            get {
                return _zusatzBetr;
            }
            set {
                if ((_zusatzBetr != value)) {
                    _zusatzBetr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZusatzBetr"));
                }
            }
        }

        /// <summary>
        /// Plain flag. It raises no change event, does not touch Changed, and is hidden from
        /// property browsing by Browsable(false).
        /// </summary>
        [Browsable(false)]
        public bool KtoZoLoaded {
            get {
                return _ktoZoLoaded;
            }
            set {
                _ktoZoLoaded = value;
            }
        }
        
        public virtual long KtoZoId {
            // A held object wins over the stored field, so an Id the object receives after it was
            // assigned is still reported. _ktoZoId is read only while KtoZo is null.
            get {
                return KtoZo?.Id ?? _ktoZoId;
            }
            // The guard compares against the stored field, not against the getter. Assigning the
            // value already in _ktoZoId therefore does nothing, even if the held object's Id
            // differs.
            set {
                if (_ktoZoId != value) {
                    _ktoZoId = value;
                    OnPropertyChanged("KtoZoId");
                    Changed = true;
                    // A held object whose Id differs from the new value is dropped. Clearing KtoZo
                    // runs its setter, which writes 0 back through this property, so the requested
                    // Id is restored afterwards and announced again. Example: with an object of Id
                    // 5, setting 7 moves _ktoZoId to 7, then to 0 from the clear, then back to 7,
                    // and KtoZoLoaded ends false.
                    if (_ktoZo != null && _ktoZo.Id != value) {
                        KtoZo = null;
                        _ktoZoLoaded = false;
                        _ktoZoId = value;
                        OnPropertyChanged("KtoZoId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets object and Id together without going through the public setters. Changed is left as
        /// it is, KtoZoLoaded is untouched, and only the KtoZo event is raised, and only when
        /// raisePropertyChanged is true.
        /// </summary>
        protected internal void SetKtoZo(KontenzuordnungKonto value, bool raisePropertyChanged) {
            _ktoZo = value;
            if ((value == null)) {
                _ktoZoId = 0;
            }
            else {
                _ktoZoId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("KtoZo");
            }
        }

        /// <summary>
        /// Same role for Buchung as KtoZoLoaded has for KtoZo.
        /// </summary>
        [Browsable(false)]
        public bool BuchungLoaded {
            get {
                return _buchungLoaded;
            }
            set {
                _buchungLoaded = value;
            }
        }
        
        /// <summary>
        /// Same rules as KtoZoId. The held Buchung's Id wins when reading, and setting a different
        /// Id drops the held Buchung, restores the requested Id and clears BuchungLoaded.
        /// </summary>
        public virtual long BuchungId {
            get {
                return Buchung?.Id ?? _buchungId;
            }
            set {
                if (_buchungId != value) {
                    _buchungId = value;
                    OnPropertyChanged("BuchungId");
                    Changed = true;
                    if (_buchung != null && _buchung.Id != value) {
                        Buchung = null;
                        _buchungLoaded = false;
                        _buchungId = value;
                        OnPropertyChanged("BuchungId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Same as SetKtoZo: writes Buchung and its Id without marking Changed or touching
        /// BuchungLoaded.
        /// </summary>
        protected internal void SetBuchung(Vallalia.Rechnungswesen.BuchungBilanzBase value, bool raisePropertyChanged) {
            _buchung = value;
            if ((value == null)) {
                _buchungId = 0;
            }
            else {
                _buchungId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Buchung");
            }
        }
        
        /// <summary>
        /// Shorthand for the full overload with treatNullAndEmptyArrayAsEqual true and no ignored
        /// properties.
        /// </summary>
        public new static bool BaseObjectEquals(KontenzuordnungErfassung x, KontenzuordnungErfassung y) {
            return BaseObjectEquals(x, y, true, null);
        }
        
        /// <summary>
        /// Hides the inherited BaseObjectEquals. Two instances are equal when KtoZoId, BuchungId
        /// and ZusatzBetr each either match or are skipped by ignoreProperty, which receives each
        /// property's name. Links are compared by Id, so a link held only by Id equals a loaded
        /// link with that Id.
        /// </summary>
        public new static bool BaseObjectEquals(KontenzuordnungErfassung x, KontenzuordnungErfassung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            // The same reference, or two nulls, counts as equal before any property is read.
            if (ReferenceEquals(x, y)) {
                return true;
            }
            // One null and one non-null instance are never equal.
            if (((x == null) 
                        || (y == null))) {
                return false;
            }
            // Checks stop at the first mismatch, so ignoreProperty is asked only about names up to
            // that point. Example: with n => n == "ZusatzBetr", two items with equal KtoZoId and
            // BuchungId are equal whatever their ZusatzBetr.
            if (((ignoreProperty != null 
                        && ignoreProperty("KtoZoId")) 
                        || (x.KtoZoId == y.KtoZoId))) {
                if (((ignoreProperty != null 
                            && ignoreProperty("BuchungId")) 
                            || (x.BuchungId == y.BuchungId))) {
                    if (((ignoreProperty != null 
                                && ignoreProperty("ZusatzBetr")) 
                                || (x.ZusatzBetr == y.ZusatzBetr))) {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Middle level of the tree: belongs to one KontenzuordnungNet and refers to one Konto. It
    /// carries Anteil, NurPositiv and IncludeAllErfassungen, and owns the Erfassungen collection.
    /// </summary>
    [Serializable()]
    public class KontenzuordnungKonto : BaseObject {
        
        
        /// <summary>
        /// Parent object. Together with _kontenzuordnungId and _kontenzuordnungLoaded, it follows
        /// the same object, Id and flag rules as KtoZo in KontenzuordnungErfassung.
        /// </summary>
        private KontenzuordnungNet _kontenzuordnung;
        
        private Vallalia.Rechnungswesen.Konto _konto;
        
        private decimal _anteil;
        
        private bool _nurPositiv;
        
        private bool _includeAllErfassungen;
        
        private bool _kontenzuordnungLoaded;
        
        private long _kontenzuordnungId;
        
        private bool _kontoLoaded;
        
        private long _kontoId;
        
        /// <summary>
        /// Null until Erfassungen is first read or assigned. Changed reads this field directly, so
        /// checking the dirty state does not create the collection.
        /// </summary>
        private KontenzuordnungErfassungen erfassungen;
        
        public KontenzuordnungKonto() {
        }
        
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual KontenzuordnungNet Kontenzuordnung {
            get {
                return _kontenzuordnung;
            }
            set {
                // As with KtoZo, the object is stored before KontenzuordnungId is written, so the
                // Id setter's mismatch check keeps it.
                if (_kontenzuordnung != value) {
                    _kontenzuordnung = value;
                    Changed = true;
                    KontenzuordnungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Kontenzuordnung"));
                }
            }
        }
        
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.Konto Konto {
            get {
                return _konto;
            }
            set {
                // Same order as Kontenzuordnung, so Konto and KontoId change together, and null
                // gives KontoId 0.
                if (_konto != value) {
                    _konto = value;
                    Changed = true;
                    KontoId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual decimal Anteil {
            get {
                return _anteil;
            }
            set {
                if ((_anteil != value)) {
                    _anteil = value;
                    // Changed is overridden below, so this assignment, like the one in every other
                    // setter here, also marks each item of an already created Erfassungen
                    // collection as changed.
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Anteil"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool NurPositiv {
            get {
                return _nurPositiv;
            }
            set {
                if ((_nurPositiv != value)) {
                    _nurPositiv = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("NurPositiv"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IncludeAllErfassungen {
            get {
                return _includeAllErfassungen;
            }
            set {
                if ((_includeAllErfassungen != value)) {
                    _includeAllErfassungen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IncludeAllErfassungen"));
                }
            }
        }

        [Browsable(false)]
        public bool KontenzuordnungLoaded {
            get {
                return _kontenzuordnungLoaded;
            }
            set {
                _kontenzuordnungLoaded = value;
            }
        }
        
        /// <summary>
        /// The held parent's Id wins when reading. The setter drops a held parent with a different
        /// Id and restores the requested value, as traced for KtoZoId.
        /// </summary>
        public virtual long KontenzuordnungId {
            get {
                return Kontenzuordnung?.Id ?? _kontenzuordnungId;
            }
            set {
                if (_kontenzuordnungId != value) {
                    _kontenzuordnungId = value;
                    OnPropertyChanged("KontenzuordnungId");
                    Changed = true;
                    if (_kontenzuordnung != null && _kontenzuordnung.Id != value) {
                        Kontenzuordnung = null;
                        _kontenzuordnungLoaded = false;
                        _kontenzuordnungId = value;
                        OnPropertyChanged("KontenzuordnungId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes the parent and its Id without marking Changed or touching KontenzuordnungLoaded.
        /// The Kontenzuordnung event is raised only on request.
        /// </summary>
        protected internal void SetKontenzuordnung(KontenzuordnungNet value, bool raisePropertyChanged) {
            _kontenzuordnung = value;
            if ((value == null)) {
                _kontenzuordnungId = 0;
            }
            else {
                _kontenzuordnungId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Kontenzuordnung");
            }
        }

        [Browsable(false)]
        public bool KontoLoaded {
            get {
                return _kontoLoaded;
            }
            set {
                _kontoLoaded = value;
            }
        }
        
        /// <summary>
        /// Same rules as KontenzuordnungId, applied to Konto, _kontoId and KontoLoaded.
        /// </summary>
        public virtual long KontoId {
            get {
                return Konto?.Id ?? _kontoId;
            }
            set {
                if (_kontoId != value) {
                    _kontoId = value;
                    OnPropertyChanged("KontoId");
                    Changed = true;
                    if (_konto != null && _konto.Id != value) {
                        Konto = null;
                        _kontoLoaded = false;
                        _kontoId = value;
                        OnPropertyChanged("KontoId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes Konto and its Id directly. No Changed flag and no KontoId event are raised.
        /// </summary>
        protected internal void SetKonto(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged) {
            _konto = value;
            if ((value == null)) {
                _kontoId = 0;
            }
            else {
                _kontoId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Konto");
            }
        }
        
        /// <summary>
        /// Shorthand for the full overload with treatNullAndEmptyArrayAsEqual true and nothing
        /// ignored.
        /// </summary>
        public new static bool BaseObjectEquals(KontenzuordnungKonto x, KontenzuordnungKonto y) {
            return BaseObjectEquals(x, y, true, null);
        }
        
        /// <summary>
        /// Compares KontenzuordnungId, KontoId, Anteil, NurPositiv and IncludeAllErfassungen in
        /// that order, stopping at the first one that differs and is not ignored. The Erfassungen
        /// collection is not part of the comparison.
        /// </summary>
        public new static bool BaseObjectEquals(KontenzuordnungKonto x, KontenzuordnungKonto y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            if (ReferenceEquals(x, y)) {
                return true;
            }
            if (((x == null) 
                        || (y == null))) {
                return false;
            }
            if (((ignoreProperty != null 
                        && ignoreProperty("KontenzuordnungId")) 
                        || (x.KontenzuordnungId == y.KontenzuordnungId))) {
                if (((ignoreProperty != null 
                            && ignoreProperty("KontoId")) 
                            || (x.KontoId == y.KontoId))) {
                    // Anteil is a decimal compared with ==, which compares by value and so
                    // disregards trailing zeros: 1.0 and 1.00 are equal.
                    if (((ignoreProperty != null 
                                && ignoreProperty("Anteil")) 
                                || (x.Anteil == y.Anteil))) {
                        if (((ignoreProperty != null 
                                    && ignoreProperty("NurPositiv")) 
                                    || (x.NurPositiv == y.NurPositiv))) {
                            if (((ignoreProperty != null 
                                        && ignoreProperty("IncludeAllErfassungen")) 
                                        || (x.IncludeAllErfassungen == y.IncludeAllErfassungen))) {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Built on first read with this object as owner. Assigning null makes the next read build
        /// a new one.
        /// </summary>
        public KontenzuordnungErfassungen Erfassungen {
            get { return erfassungen ?? (erfassungen = new KontenzuordnungErfassungen(this)); }
            set { erfassungen = value; }
        }
        
        /// <summary>
        /// Dirty state of the subtree: true when this object or any item in a created Erfassungen
        /// collection is changed.
        /// </summary>
        public override bool Changed {
            get {
                // Reads the field, not the property, so an unread collection is neither created
                // nor enumerated.
                if (erfassungen != null) {
                    foreach (KontenzuordnungErfassung curr in erfassungen.Enumerate) {
                        if (curr.Changed) {
                            return true;
                        }
                    }
                }
                return base.Changed;
            }
            // Writes base first, then the same value into every item. Setting false clears the
            // items' flags too, and setting true marks every item.
            set {
                base.Changed = value;
                if (erfassungen != null) {
                    foreach (KontenzuordnungErfassung curr in erfassungen.Enumerate) {
                        curr.Changed = value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Root of the tree: scalar settings, optional links to Mandant, Gesellschafter, ModelPath and
    /// an ArchivKontenzuordnung of its own type, and the owned Konten collection.
    /// </summary>
    [Serializable()]
    public class KontenzuordnungNet : BaseObject {
        
        
        private DrariRia.Mandant _mandant;
        
        private DrariRia.GesellschafterBase _gesellschafter;
        
        private KontenzuordnungAddisonMapping _modelPath;
        
        /// <summary>
        /// Refers to another KontenzuordnungNet. BaseObjectEquals compares it only by Id, and the
        /// Changed override does not look into it, so neither recurses through it.
        /// </summary>
        private KontenzuordnungNet _archivKontenzuordnung;
        
        private ArchivKennzeichnen _archivKz;
        
        private int _jahr;
        
        private KontenzuordnungProgram _program;
        
        private long _kennung;
        
        private decimal _anteil;
        
        private Rundungsart _runden;
        
        private Rundengenauigkeit _rundenGenauigkeit;
        
        private Kontenverwendung _verwendung;

        private Guid _guid;
        
        private bool _saldoOhneEb;
        
        private bool _nurPositiv;
        
        private int _gueltigBis;
        
        private bool _mandantLoaded;
        
        private long _mandantId;
        
        private bool _gesellschafterLoaded;
        
        private long _gesellschafterId;
        
        private bool _modelPathLoaded;
        
        private long _modelPathId;
        
        private bool _archivKontenzuordnungLoaded;
        
        private long _archivKontenzuordnungId;
        
        /// <summary>
        /// Null until Konten is first read or assigned. The Changed override reads this field
        /// directly, while IsValid goes through the Konten property and so creates it.
        /// </summary>
        private KontenzuordnungKonten konten;
        
        public KontenzuordnungNet() {
        }
        
        /// <summary>
        /// Unlike the links in the two child classes, none of the four links here carries
        /// RequiredAttribute, and ModelPath and ArchivKontenzuordnung carry no OnReferredDeleted
        /// attribute.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant {
            get {
                return _mandant;
            }
            set {
                // The object is stored before its Id, as for the links in the child classes, and
                // null maps to MandantId 0.
                if (_mandant != value) {
                    _mandant = value;
                    Changed = true;
                    MandantId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }
        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.GesellschafterBase Gesellschafter {
            get {
                return _gesellschafter;
            }
            set {
                if (_gesellschafter != value) {
                    _gesellschafter = value;
                    Changed = true;
                    GesellschafterId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Gesellschafter"));
                }
            }
        }
        
        [DefaultValue(null)]
        public virtual KontenzuordnungAddisonMapping ModelPath {
            get {
                return _modelPath;
            }
            set {
                if (_modelPath != value) {
                    _modelPath = value;
                    Changed = true;
                    ModelPathId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("ModelPath"));
                }
            }
        }
        
        [DefaultValue(null)]
        public virtual KontenzuordnungNet ArchivKontenzuordnung {
            get {
                return _archivKontenzuordnung;
            }
            set {
                // Its Changed state is not folded into this object's Changed; only Konten are.
                if (_archivKontenzuordnung != value) {
                    _archivKontenzuordnung = value;
                    Changed = true;
                    ArchivKontenzuordnungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("ArchivKontenzuordnung"));
                }
            }
        }
        
        public virtual ArchivKennzeichnen ArchivKz {
            get {
                return _archivKz;
            }
            set {
                if ((_archivKz != value)) {
                    _archivKz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ArchivKz"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual int Jahr {
            get {
                return _jahr;
            }
            set {
                // Every scalar setter follows one pattern: an equal value does nothing, otherwise
                // it stores the value, sets Changed and raises the property name. Through the
                // Changed overrides, this also marks every created Konto and, through theirs,
                // every created Erfassung.
                if ((_jahr != value)) {
                    _jahr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
                }
            }
        }
        
        public virtual KontenzuordnungProgram Program {
            get {
                return _program;
            }
            set {
                if ((_program != value)) {
                    _program = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Program"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual long Kennung {
            get {
                return _kennung;
            }
            set {
                if ((_kennung != value)) {
                    _kennung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual decimal Anteil {
            get {
                return _anteil;
            }
            set {
                if ((_anteil != value)) {
                    _anteil = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Anteil"));
                }
            }
        }
        
        public virtual Rundungsart Runden {
            get {
                return _runden;
            }
            set {
                if ((_runden != value)) {
                    _runden = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Runden"));
                }
            }
        }
        
        public virtual Rundengenauigkeit RundenGenauigkeit {
            get {
                return _rundenGenauigkeit;
            }
            set {
                if ((_rundenGenauigkeit != value)) {
                    _rundenGenauigkeit = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RundenGenauigkeit"));
                }
            }
        }
        
        public virtual Kontenverwendung Verwendung {
            get {
                return _verwendung;
            }
            set {
                if ((_verwendung != value)) {
                    _verwendung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Verwendung"));
                }
            }
        }
        
        public virtual Guid Guid {
            get {
                return _guid;
            }
            set {
                if ((_guid != value)) {
                    _guid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Guid"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool SaldoOhneEb {
            get {
                return _saldoOhneEb;
            }
            set {
                if ((_saldoOhneEb != value)) {
                    _saldoOhneEb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SaldoOhneEb"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool NurPositiv {
            get {
                return _nurPositiv;
            }
            set {
                if ((_nurPositiv != value)) {
                    _nurPositiv = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("NurPositiv"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual int GueltigBis {
            get {
                return _gueltigBis;
            }
            set {
                if ((_gueltigBis != value)) {
                    _gueltigBis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GueltigBis"));
                }
            }
        }

        [Browsable(false)]
        public bool MandantLoaded {
            get {
                return _mandantLoaded;
            }
            set {
                _mandantLoaded = value;
            }
        }
        
        /// <summary>
        /// Same rules as KtoZoId. The held Mandant's Id wins when reading, and setting a different
        /// Id drops the Mandant, restores the requested Id and clears MandantLoaded.
        /// </summary>
        public virtual long MandantId {
            get {
                return Mandant?.Id ?? _mandantId;
            }
            set {
                if (_mandantId != value) {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    Changed = true;
                    if (_mandant != null && _mandant.Id != value) {
                        Mandant = null;
                        _mandantLoaded = false;
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes Mandant and MandantId directly, without marking Changed.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged) {
            _mandant = value;
            if ((value == null)) {
                _mandantId = 0;
            }
            else {
                _mandantId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Mandant");
            }
        }

        [Browsable(false)]
        public bool GesellschafterLoaded {
            get {
                return _gesellschafterLoaded;
            }
            set {
                _gesellschafterLoaded = value;
            }
        }
        
        /// <summary>
        /// Same Id rules as MandantId, applied to Gesellschafter and GesellschafterLoaded.
        /// </summary>
        public virtual long GesellschafterId {
            get {
                return Gesellschafter?.Id ?? _gesellschafterId;
            }
            set {
                if (_gesellschafterId != value) {
                    _gesellschafterId = value;
                    OnPropertyChanged("GesellschafterId");
                    Changed = true;
                    if (_gesellschafter != null && _gesellschafter.Id != value) {
                        Gesellschafter = null;
                        _gesellschafterLoaded = false;
                        _gesellschafterId = value;
                        OnPropertyChanged("GesellschafterId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Direct write of Gesellschafter and its Id, with the event raised only on request.
        /// </summary>
        protected internal void SetGesellschafter(DrariRia.GesellschafterBase value, bool raisePropertyChanged) {
            _gesellschafter = value;
            if ((value == null)) {
                _gesellschafterId = 0;
            }
            else {
                _gesellschafterId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Gesellschafter");
            }
        }

        [Browsable(false)]
        public bool ModelPathLoaded {
            get {
                return _modelPathLoaded;
            }
            set {
                _modelPathLoaded = value;
            }
        }
        
        /// <summary>
        /// Same Id rules as MandantId, applied to ModelPath and ModelPathLoaded.
        /// </summary>
        public virtual long ModelPathId {
            get {
                return ModelPath?.Id ?? _modelPathId;
            }
            set {
                if (_modelPathId != value) {
                    _modelPathId = value;
                    OnPropertyChanged("ModelPathId");
                    Changed = true;
                    if (_modelPath != null && _modelPath.Id != value) {
                        ModelPath = null;
                        _modelPathLoaded = false;
                        _modelPathId = value;
                        OnPropertyChanged("ModelPathId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Direct write of ModelPath and its Id, without marking Changed.
        /// </summary>
        protected internal void SetModelPath(KontenzuordnungAddisonMapping value, bool raisePropertyChanged) {
            _modelPath = value;
            if ((value == null)) {
                _modelPathId = 0;
            }
            else {
                _modelPathId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("ModelPath");
            }
        }

        [Browsable(false)]
        public bool ArchivKontenzuordnungLoaded {
            get {
                return _archivKontenzuordnungLoaded;
            }
            set {
                _archivKontenzuordnungLoaded = value;
            }
        }
        
        /// <summary>
        /// Same Id rules as MandantId. Dropping a held archive object here also clears
        /// ArchivKontenzuordnungLoaded.
        /// </summary>
        public virtual long ArchivKontenzuordnungId {
            get {
                return ArchivKontenzuordnung?.Id ?? _archivKontenzuordnungId;
            }
            set {
                if (_archivKontenzuordnungId != value) {
                    _archivKontenzuordnungId = value;
                    OnPropertyChanged("ArchivKontenzuordnungId");
                    Changed = true;
                    if (_archivKontenzuordnung != null && _archivKontenzuordnung.Id != value) {
                        ArchivKontenzuordnung = null;
                        _archivKontenzuordnungLoaded = false;
                        _archivKontenzuordnungId = value;
                        OnPropertyChanged("ArchivKontenzuordnungId");
                    }
                }
            }
        }
        
        /// <summary>
        /// Direct write of the archive link and its Id, without marking Changed.
        /// </summary>
        protected internal void SetArchivKontenzuordnung(KontenzuordnungNet value, bool raisePropertyChanged) {
            _archivKontenzuordnung = value;
            if ((value == null)) {
                _archivKontenzuordnungId = 0;
            }
            else {
                _archivKontenzuordnungId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("ArchivKontenzuordnung");
            }
        }
        
        /// <summary>
        /// Shorthand for the full overload with treatNullAndEmptyArrayAsEqual true and nothing
        /// ignored.
        /// </summary>
        public new static bool BaseObjectEquals(KontenzuordnungNet x, KontenzuordnungNet y) {
            return BaseObjectEquals(x, y, true, null);
        }
        
        /// <summary>
        /// Compares sixteen Id and scalar properties, MandantId through GueltigBis, in declaration
        /// order and stops at the first difference that is not ignored. Konten and the contents of
        /// linked objects are not compared. Example: two objects differing only in Kennung are
        /// unequal unless ignoreProperty returns true for "Kennung".
        /// </summary>
        public new static bool BaseObjectEquals(KontenzuordnungNet x, KontenzuordnungNet y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            if (ReferenceEquals(x, y)) {
                return true;
            }
            if (((x == null) 
                        || (y == null))) {
                return false;
            }
            if (((ignoreProperty != null 
                        && ignoreProperty("MandantId")) 
                        || (x.MandantId == y.MandantId))) {
                if (((ignoreProperty != null 
                            && ignoreProperty("GesellschafterId")) 
                            || (x.GesellschafterId == y.GesellschafterId))) {
                    if (((ignoreProperty != null 
                                && ignoreProperty("ModelPathId")) 
                                || (x.ModelPathId == y.ModelPathId))) {
                        if (((ignoreProperty != null 
                                    && ignoreProperty("ArchivKontenzuordnungId")) 
                                    || (x.ArchivKontenzuordnungId == y.ArchivKontenzuordnungId))) {
                            if (((ignoreProperty != null 
                                        && ignoreProperty("ArchivKz")) 
                                        || (x.ArchivKz == y.ArchivKz))) {
                                if (((ignoreProperty != null 
                                            && ignoreProperty("Jahr")) 
                                            || (x.Jahr == y.Jahr))) {
                                    if (((ignoreProperty != null 
                                                && ignoreProperty("Program")) 
                                                || (x.Program == y.Program))) {
                                        if (((ignoreProperty != null 
                                                    && ignoreProperty("Kennung")) 
                                                    || (x.Kennung == y.Kennung))) {
                                            if (((ignoreProperty != null 
                                                        && ignoreProperty("Anteil")) 
                                                        || (x.Anteil == y.Anteil))) {
                                                if (((ignoreProperty != null 
                                                            && ignoreProperty("Runden")) 
                                                            || (x.Runden == y.Runden))) {
                                                    if (((ignoreProperty != null 
                                                                && ignoreProperty("RundenGenauigkeit")) 
                                                                || (x.RundenGenauigkeit == y.RundenGenauigkeit))) {
                                                        if (((ignoreProperty != null 
                                                                    && ignoreProperty("Verwendung")) 
                                                                    || (x.Verwendung == y.Verwendung))) {
                                                            if (((ignoreProperty != null 
                                                                        && ignoreProperty("Guid")) 
                                                                        || (x.Guid == y.Guid))) {
                                                                if (((ignoreProperty != null 
                                                                            && ignoreProperty("SaldoOhneEb")) 
                                                                            || (x.SaldoOhneEb == y.SaldoOhneEb))) {
                                                                    if (((ignoreProperty != null 
                                                                                && ignoreProperty("NurPositiv")) 
                                                                                || (x.NurPositiv == y.NurPositiv))) {
                                                                        if (((ignoreProperty != null 
                                                                                    && ignoreProperty("GueltigBis")) 
                                                                                    || (x.GueltigBis == y.GueltigBis))) {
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
            return false;
        }
        
        /// <summary>
        /// Built on first read with this object as owner. Assigning null makes the next read build
        /// a new one.
        /// </summary>
        public KontenzuordnungKonten Konten {
            get { return konten ?? (konten = new KontenzuordnungKonten(this)); }
            set { konten = value; }
        }
        
        /// <summary>
        /// True when this object or any Konto in a created Konten collection is changed. Each
        /// Konto's own override also reports its Erfassungen, so the check covers both levels
        /// below.
        /// </summary>
        public override bool Changed {
            get {
                if (konten != null) {
                    foreach (KontenzuordnungKonto curr in konten.Enumerate) {
                        if (curr.Changed) {
                            return true;
                        }
                    }
                }
                return base.Changed;
            }
            // Cascades two levels. Each Konto receives the value and its own override passes it on
            // to its Erfassungen.
            set {
                base.Changed = value;
                if (konten != null) {
                    foreach (KontenzuordnungKonto curr in konten.Enumerate) {
                        curr.Changed = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// True only when this object is not Geloescht and has at least one Konto that is not
        /// Geloescht. Erfassungen play no part.
        /// </summary>
        public bool IsValid {
            get {
                if (Geloescht) {
                    return false;
                }
                int cnt = 0;
                // Reads the Konten property, so a collection not yet created is built here.
                // Example: three Konten with two Geloescht give cnt 1 and true, while an empty
                // collection or all Geloescht give 0 and false.
                foreach (KontenzuordnungKonto curr in Konten.Enumerate) {
                    if (!curr.Geloescht) {
                        cnt++;
                    }
                }

                return cnt > 0;
            }    
        }
    }
}
#endregion
