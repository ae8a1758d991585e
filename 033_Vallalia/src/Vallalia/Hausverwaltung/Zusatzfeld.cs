/*
 * Holds the definition of one additional field that may be linked to an Objekt. It uses the same
 * change-tracking pattern: each data setter stores only a differing value, sets the inherited
 * Changed flag and raises PropertyChanged. The Objekt reference and its cached id are kept in step
 * by the Objekt and ObjektId setters, and SetObjekt attaches a reference without marking the
 * record changed. BaseObjectEquals compares two definitions property by property, using the id for
 * the link.
 */
namespace Vallalia.Hausverwaltung {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Vallalia;
    using Vallalia.ComponentModel;
    using Vallalia.Hausverwaltung;
    /// <summary>
    /// Serializable, so the load flag and cached id below are serialized along with the data
    /// fields.
    /// </summary>
    [Serializable()]
    public class Zusatzfeld : BaseObject {
        
        /// <summary>
        /// Das Fields-Objekt, welches die zum Tag bezogenen zusätzlichen Informationen Enthält.
        /// </summary>
        private Objekt _objekt;
        /// <summary>
        /// The three short fields default to 0; the setters take any short value without a range
        /// check.
        /// </summary>
        private short _position;
        private short _positionstyp;
        private string _bezeichnung;
        private string _beschreibung;
        private short _feldtyp;
        /// <summary>
        /// Both flags default to false; the JaNeinConverter attribute on their properties only
        /// concerns conversion and does not change what is stored.
        /// </summary>
        private bool _sttichtagbezogen;
        private bool _selektionsfeld;
        /// <summary>
        /// Only the ObjektLoaded property sets this to true; the ObjektId setter clears it when it
        /// drops a mismatching Objekt.
        /// </summary>
        private bool _objektLoaded;
        /// <summary>
        /// Holds the link id while no Objekt is attached; 0 is written when null is assigned.
        /// </summary>
        private long _objektId;
        
        /// <summary>
        /// Leaves all fields at their defaults: null reference and strings, zero numbers, false
        /// flags.
        /// </summary>
        public Zusatzfeld() {
        }
        
        /// <summary>
        /// Das Fields-Objekt, welches die zum Tag bezogenen zusätzlichen Informationen Enthält.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt {
            get {
                return _objekt;
            }
            set {
                // Reference comparison through object casts: another instance with the same Id
                // still counts as a change.
                if (((object)_objekt != (object)value)) {
                    _objekt = value;
                    Changed = true;
                    // Runs after _objekt is assigned, so the ObjektId setter finds matching ids
                    // and keeps the object. Example: an Objekt with Id 40 sets _objektId to 40,
                    // and null sets 0.
                    this.ObjektId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Objekt)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Position {
            get {
                return _position;
            }
            set {
                if ((_position != value)) {
                    _position = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Position)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Positionstyp {
            get {
                return _positionstyp;
            }
            set {
                if ((_positionstyp != value)) {
                    _positionstyp = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Positionstyp)));
                }
            }
        }

        /// <summary>
        /// Feldbezeichnung
        /// </summary>
        public virtual string Bezeichnung {
            get {
                return _bezeichnung;
            }
            set {
                // String != compares contents, so null and an empty string differ, while an equal
                // string raises nothing.
                if ((_bezeichnung != value)) {
                    _bezeichnung = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Bezeichnung)));
                }
            }
        }

        public virtual string Beschreibung {
            get {
                return _beschreibung;
            }
            set {
                if ((_beschreibung != value)) {
                    _beschreibung = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Beschreibung)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual short Feldtyp {
            get {
                return _feldtyp;
            }
            set {
                if ((_feldtyp != value)) {
                    _feldtyp = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Feldtyp)));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Sttichtagbezogen {
            get {
                return _sttichtagbezogen;
            }
            set {
                if ((_sttichtagbezogen != value)) {
                    _sttichtagbezogen = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Sttichtagbezogen)));
                }
            }
        }

        /// <summary>
        /// Feld soll als Suchfeld fungieren.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Selektionsfeld {
            get {
                return _selektionsfeld;
            }
            set {
                if ((_selektionsfeld != value)) {
                    _selektionsfeld = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Selektionsfeld)));
                }
            }
        }

        /// <summary>
        /// Specifies if <see cref="P:Vallalia.Hausverwaltung.Zusatzfeld.Objekt" /> has already been loaded.
        /// </summary>
        [Browsable(false)]
        public bool ObjektLoaded {
            // Plain flag with no change check, no Changed and no event.
            get {
                return _objektLoaded;
            }
            set {
                _objektLoaded = value;
            }
        }

        /// <summary>
        /// Identifier for <see cref="P:Vallalia.Hausverwaltung.Zusatzfeld.Objekt" />.
        /// </summary>
        public virtual long ObjektId {
            get {
                // Prefers the attached Objekt's current Id, so the getter and _objektId can
                // disagree if that Id changes after attachment.
                return this.Objekt?.Id ?? _objektId;
            }
            set {
                // The early return compares against the field, not the getter.
                if (_objektId == value) return;
                _objektId = value;
                OnPropertyChanged(nameof(ObjektId));
                Changed = true;
                // Drops an attached Objekt whose Id differs from the new value. Objekt = null runs
                // the reference setter, which writes 0 to _objektId and raises a second ObjektId
                // event.
                if(_objekt != null && _objekt.Id != value) {
                    Objekt = null;
                    _objektLoaded = false;
                    // Restores the requested id after the reference setter reset it to 0, then
                    // raises a third ObjektId event.
                    _objektId = value;
                    OnPropertyChanged(nameof(ObjektId));
                }
            }
        }

        /// <summary>
        /// Sets <see cref="P:Vallalia.Hausverwaltung.Zusatzfeld.Objekt" /> to specified value.
        /// </summary>
        /// <param name="value">Object that is to be assigned to <see cref="P:Vallalia.Hausverwaltung.Zusatzfeld.Objekt" />.</param>
        /// <param name="raisePropertyChanged">Whether PropertyChanged event is to be raised.</param>
        protected internal void SetObjekt(Objekt value, bool raisePropertyChanged) {
            // Sets neither Changed nor the load flag and bypasses the ObjektId setter, so no id
            // event fires and nothing is detached.
            _objekt = value;
            if(value == null) {
                _objektId = 0;
            } else {
                _objektId = value.Id;
            }
            if(raisePropertyChanged) OnPropertyChanged(nameof(Objekt));
        }
        /// <summary>
        /// Checks two Zusatzfeld objects of equality.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Hausverwaltung.Zusatzfeld x, Vallalia.Hausverwaltung.Zusatzfeld y) {
            // Passes true and no ignore predicate, so every listed property is compared.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks two Zusatzfeld object of equality ignoring arrays depending on parameters.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies if nulls are to be compared as empty arrays.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Hausverwaltung.Zusatzfeld x, Vallalia.Hausverwaltung.Zusatzfeld y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
            // The same instance or two nulls are equal; exactly one null is unequal.
            if (ReferenceEquals(x, y)) return true;
            if ((((x == null) 
                        || (y == null)))) {
                return false;
            }
            // A clause passes when the predicate skips that property name or the values match; the
            // link counts as equal by id alone. The load flag is not compared, and the literal
            // names have to follow any property rename.
            if ((((ignoreProperty != null) && ignoreProperty("ObjektId")) || (x.ObjektId == y.ObjektId)) 
                        && (((ignoreProperty != null) && ignoreProperty("Position")) || (x.Position == y.Position)) 
                        && (((ignoreProperty != null) && ignoreProperty("Positionstyp")) || (x.Positionstyp == y.Positionstyp)) 
                        && (((ignoreProperty != null) && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) 
                        && (((ignoreProperty != null) && ignoreProperty("Beschreibung")) || (x.Beschreibung == y.Beschreibung)) 
                        && (((ignoreProperty != null) && ignoreProperty("Feldtyp")) || (x.Feldtyp == y.Feldtyp)) 
                        && (((ignoreProperty != null) && ignoreProperty("Sttichtagbezogen")) || (x.Sttichtagbezogen == y.Sttichtagbezogen)) 
                        && (((ignoreProperty != null) && ignoreProperty("Selektionsfeld")) || (x.Selektionsfeld == y.Selektionsfeld))) {
                return true;
            }
            return false;
        }
    }
}
