/*
 * Holds one meter record as a change-tracked object. Each data property setter stores a new value
 * only when it differs from the stored one, then sets the inherited Changed flag and raises
 * PropertyChanged; the load-flag properties are the exception and just store what they are given.
 * Objekt, Haus and Einheit can each exist either as a loaded object or as a bare id. The reference
 * setters push the object's Id into the matching id setter, and the id setters drop a loaded
 * object whose Id no longer matches. The protected internal Set methods attach a reference without
 * marking the record changed, and the static BaseObjectEquals methods compare two records property
 * by property, using ids for the links.
 */
namespace Vallalia.Hausverwaltung {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Vallalia;
    using Vallalia.ComponentModel;
    using Vallalia.Hausverwaltung;
    /// <summary>
    /// Serializable, so every private field below, including the load flags and the cached ids,
    /// belongs to the serialized state of an instance.
    /// </summary>
    [Serializable()]
    public class Zaehler : BaseObject {
        
        /// <summary>
        /// Das Fields-Objekt, welches mit diesem Zähler verknüpft werden soll
        /// </summary>
        private Objekt _objekt;
        /// <summary>
        /// While a reference field is non-null, the matching Id property reads the id from that
        /// object and ignores its own id field.
        /// </summary>
        private Haus _haus;
        private Einheit _einheit;
        private HvZaehlerarten _typ;
        private string _nummer;
        private string _bezeichnung;
        /// <summary>
        /// Both dates stay DateTime.MinValue until assigned; the setters accept any value and do
        /// not check one date against the other.
        /// </summary>
        private System.DateTime _beginn;
        private System.DateTime _ende;
        private string _bemerkung;
        private short _baujahr;
        private short _endeEichdatum;
        /// <summary>
        /// Only the load-flag properties set these flags to true; the id setters set them back to
        /// false when they drop a mismatching reference.
        /// </summary>
        private bool _objektLoaded;
        /// <summary>
        /// Holds the link id while no Objekt is attached and follows Objekt.Id when one is
        /// assigned; the reference setter writes 0 for null.
        /// </summary>
        private long _objektId;
        private bool _hausLoaded;
        /// <summary>
        /// Same scheme as _objektId, for Haus.
        /// </summary>
        private long _hausId;
        private bool _einheitLoaded;
        /// <summary>
        /// Same scheme as _objektId, for Einheit.
        /// </summary>
        private long _einheitId;
        
        /// <summary>
        /// Leaves every field at its default: references null, ids 0, strings null, dates
        /// DateTime.MinValue, shorts 0, load flags false.
        /// </summary>
        public Zaehler() {
        }
        
        /// <summary>
        /// Das Fields-Objekt, welches mit diesem Zähler verknüpft werden soll
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt {
            get {
                return _objekt;
            }
            set {
                // The object casts force a reference comparison. A different instance with the
                // same Id still counts as a change, and any equality operator defined on Objekt is
                // not used.
                if (((object)_objekt != (object)value)) {
                    _objekt = value;
                    Changed = true;
                    // Runs after _objekt is assigned, so inside the ObjektId setter the attached
                    // object's Id already equals the new id and the detach branch there is
                    // skipped; null writes 0. Example: assigning an Objekt with Id 12 sets
                    // _objektId to 12.
                    this.ObjektId = value != null ? value.Id : 0;
                    // Raised after the ObjektId event that fires inside the id setter when the id
                    // changed, so a listener on Objekt already sees the new id.
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Objekt)));
                }
            }
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Haus Haus {
            get {
                return _haus;
            }
            set {
                // Same pattern as Objekt: reference comparison, then HausId is synced before the
                // Haus event fires.
                if (((object)_haus != (object)value)) {
                    _haus = value;
                    Changed = true;
                    this.HausId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Haus)));
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Einheit Einheit {
            get {
                return _einheit;
            }
            set {
                // Same pattern as Objekt, with EinheitId synced first.
                if (((object)_einheit != (object)value)) {
                    _einheit = value;
                    Changed = true;
                    this.EinheitId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Einheit)));
                }
            }
        }

        [Required(true)]
        public virtual HvZaehlerarten Typ {
            get {
                return _typ;
            }
            set {
                if ((_typ != value)) {
                    _typ = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Typ)));
                }
            }
        }

        [Required(true)]
        public virtual string Nummer {
            get {
                return _nummer;
            }
            set {
                // String != compares contents, so assigning an equal string raises nothing, while
                // null and an empty string count as different values.
                if ((_nummer != value)) {
                    _nummer = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Nummer)));
                }
            }
        }

        public virtual string Bezeichnung {
            get {
                return _bezeichnung;
            }
            set {
                if ((_bezeichnung != value)) {
                    _bezeichnung = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Bezeichnung)));
                }
            }
        }

        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Beginn {
            get {
                return _beginn;
            }
            set {
                // DateTime != compares ticks only, so a value that differs only in its Kind is not
                // seen as a change.
                if ((_beginn != value)) {
                    _beginn = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Beginn)));
                }
            }
        }

        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Ende {
            get {
                return _ende;
            }
            set {
                if ((_ende != value)) {
                    _ende = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ende)));
                }
            }
        }

        public virtual string Bemerkung {
            get {
                return _bemerkung;
            }
            set {
                if ((_bemerkung != value)) {
                    _bemerkung = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Bemerkung)));
                }
            }
        }

        /// <summary>
        /// Baujahr des Zählers
        /// </summary>
        [DisplayFormat("0.")]
        public virtual short Baujahr {
            get {
                return _baujahr;
            }
            set {
                if ((_baujahr != value)) {
                    _baujahr = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Baujahr)));
                }
            }
        }

        /// <summary>
        /// Gültig bis
        /// </summary>
        [DisplayFormat("0.")]
        public virtual short EndeEichdatum {
            get {
                return _endeEichdatum;
            }
            set {
                if ((_endeEichdatum != value)) {
                    _endeEichdatum = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(EndeEichdatum)));
                }
            }
        }

        /// <summary>
        /// Specifies if <see cref="P:Vallalia.Hausverwaltung.Zaehler.Objekt" /> has already been loaded.
        /// </summary>
        [Browsable(false)]
        public bool ObjektLoaded {
            get {
                return _objektLoaded;
            }
            set {
                // Plain flag: no change check, no Changed, no event.
                _objektLoaded = value;
            }
        }

        /// <summary>
        /// Identifier for <see cref="P:Vallalia.Hausverwaltung.Zaehler.Objekt" />.
        /// </summary>
        public virtual long ObjektId {
            get {
                // Reads through the virtual Objekt property and prefers the attached object's
                // current Id. If that Id changes later, ObjektId reports the new value while
                // _objektId still holds the old one.
                return this.Objekt?.Id ?? _objektId;
            }
            set {
                // Compares against the field, not the getter, so setting the value already stored
                // in the field is a no-op even when an attached object carries another Id.
                if (_objektId == value) return;
                _objektId = value;
                OnPropertyChanged(nameof(ObjektId));
                Changed = true;
                // Detaches a loaded object that points elsewhere. Trace: start with _objektId 5
                // and an attached Id 5, then set 7. The field becomes 7 and an event fires. Objekt
                // = null then runs the reference setter, which calls ObjektId = 0, writes 0 and
                // raises a second event. The flag is cleared, the field is restored to 7 and a
                // third event fires.
                if(_objekt != null && _objekt.Id != value) {
                    Objekt = null;
                    _objektLoaded = false;
                    // Needed because clearing Objekt just above reset the field to 0 through the
                    // reference setter.
                    _objektId = value;
                    OnPropertyChanged(nameof(ObjektId));
                }
            }
        }

        /// <summary>
        /// Sets <see cref="P:Vallalia.Hausverwaltung.Zaehler.Objekt" /> to specified value.
        /// </summary>
        /// <param name="value">Object that is to be assigned to <see cref="P:Vallalia.Hausverwaltung.Zaehler.Objekt" />.</param>
        /// <param name="raisePropertyChanged">Whether PropertyChanged event is to be raised.</param>
        protected internal void SetObjekt(Objekt value, bool raisePropertyChanged) {
            // Unlike the public setter, this sets neither Changed nor the load flag and bypasses
            // the ObjektId setter, so no ObjektId event fires and nothing is detached. Null writes
            // id 0, and the Objekt event fires only when raisePropertyChanged is true.
            _objekt = value;
            if(value == null) {
                _objektId = 0;
            } else {
                _objektId = value.Id;
            }
            if(raisePropertyChanged) OnPropertyChanged(nameof(Objekt));
        }
        /// <summary>
        /// Specifies if <see cref="P:Vallalia.Hausverwaltung.Zaehler.Haus" /> has already been loaded.
        /// </summary>
        [Browsable(false)]
        public bool HausLoaded {
            get {
                return _hausLoaded;
            }
            set {
                _hausLoaded = value;
            }
        }

        /// <summary>
        /// Identifier for <see cref="P:Vallalia.Hausverwaltung.Zaehler.Haus" />.
        /// </summary>
        public virtual long HausId {
            get {
                return this.Haus?.Id ?? _hausId;
            }
            set {
                if (_hausId == value) return;
                _hausId = value;
                OnPropertyChanged(nameof(HausId));
                Changed = true;
                // Same detach sequence as ObjektId, including the restore of _hausId after Haus =
                // null wrote 0.
                if(_haus != null && _haus.Id != value) {
                    Haus = null;
                    _hausLoaded = false;
                    _hausId = value;
                    OnPropertyChanged(nameof(HausId));
                }
            }
        }

        /// <summary>
        /// Sets <see cref="P:Vallalia.Hausverwaltung.Zaehler.Haus" /> to specified value.
        /// </summary>
        /// <param name="value">Object that is to be assigned to <see cref="P:Vallalia.Hausverwaltung.Zaehler.Haus" />.</param>
        /// <param name="raisePropertyChanged">Whether PropertyChanged event is to be raised.</param>
        protected internal void SetHaus(Haus value, bool raisePropertyChanged) {
            // Same as SetObjekt, for Haus: Changed and the load flag are left untouched.
            _haus = value;
            if(value == null) {
                _hausId = 0;
            } else {
                _hausId = value.Id;
            }
            if(raisePropertyChanged) OnPropertyChanged(nameof(Haus));
        }
        /// <summary>
        /// Specifies if <see cref="P:Vallalia.Hausverwaltung.Zaehler.Einheit" /> has already been loaded.
        /// </summary>
        [Browsable(false)]
        public bool EinheitLoaded {
            get {
                return _einheitLoaded;
            }
            set {
                _einheitLoaded = value;
            }
        }

        /// <summary>
        /// Identifier for <see cref="P:Vallalia.Hausverwaltung.Zaehler.Einheit" />.
        /// </summary>
        public virtual long EinheitId {
            get {
                return this.Einheit?.Id ?? _einheitId;
            }
            set {
                if (_einheitId == value) return;
                _einheitId = value;
                OnPropertyChanged(nameof(EinheitId));
                Changed = true;
                // Same detach sequence as ObjektId, for Einheit.
                if(_einheit != null && _einheit.Id != value) {
                    Einheit = null;
                    _einheitLoaded = false;
                    _einheitId = value;
                    OnPropertyChanged(nameof(EinheitId));
                }
            }
        }

        /// <summary>
        /// Sets <see cref="P:Vallalia.Hausverwaltung.Zaehler.Einheit" /> to specified value.
        /// </summary>
        /// <param name="value">Object that is to be assigned to <see cref="P:Vallalia.Hausverwaltung.Zaehler.Einheit" />.</param>
        /// <param name="raisePropertyChanged">Whether PropertyChanged event is to be raised.</param>
        protected internal void SetEinheit(Einheit value, bool raisePropertyChanged) {
            // Same as SetObjekt, for Einheit.
            _einheit = value;
            if(value == null) {
                _einheitId = 0;
            } else {
                _einheitId = value.Id;
            }
            if(raisePropertyChanged) OnPropertyChanged(nameof(Einheit));
        }
        /// <summary>
        /// Checks two Zaehler objects of equality.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Hausverwaltung.Zaehler x, Vallalia.Hausverwaltung.Zaehler y) {
            // Passes true and no ignore predicate, so every listed property is compared.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks two Zaehler object of equality ignoring arrays depending on parameters.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies if nulls are to be compared as empty arrays.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Hausverwaltung.Zaehler x, Vallalia.Hausverwaltung.Zaehler y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
            // The same instance, or two nulls, counts as equal; exactly one null counts as
            // unequal.
            if (ReferenceEquals(x, y)) return true;
            if ((((x == null) 
                        || (y == null)))) {
                return false;
            }
            // Each clause passes when the predicate skips that property name or the two values
            // match, and && stops at the first mismatch. Links are compared through the Id
            // properties, so different instances with equal ids match. The load flags are not
            // compared. The names are string literals and have to follow any property rename.
            if ((((ignoreProperty != null) && ignoreProperty("ObjektId")) || (x.ObjektId == y.ObjektId)) 
                        && (((ignoreProperty != null) && ignoreProperty("HausId")) || (x.HausId == y.HausId)) 
                        && (((ignoreProperty != null) && ignoreProperty("EinheitId")) || (x.EinheitId == y.EinheitId)) 
                        && (((ignoreProperty != null) && ignoreProperty("Typ")) || (x.Typ == y.Typ)) 
                        && (((ignoreProperty != null) && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer)) 
                        && (((ignoreProperty != null) && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) 
                        && (((ignoreProperty != null) && ignoreProperty("Beginn")) || (x.Beginn == y.Beginn)) 
                        && (((ignoreProperty != null) && ignoreProperty("Ende")) || (x.Ende == y.Ende)) 
                        && (((ignoreProperty != null) && ignoreProperty("Bemerkung")) || (x.Bemerkung == y.Bemerkung)) 
                        && (((ignoreProperty != null) && ignoreProperty("Baujahr")) || (x.Baujahr == y.Baujahr)) 
                        && (((ignoreProperty != null) && ignoreProperty("EndeEichdatum")) || (x.EndeEichdatum == y.EndeEichdatum))) {
                return true;
            }
            return false;
        }
    }
}
