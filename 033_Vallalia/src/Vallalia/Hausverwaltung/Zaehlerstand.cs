namespace Vallalia.Hausverwaltung {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Vallalia;
    using Vallalia.ComponentModel;
    using Vallalia.Hausverwaltung;
    /// <summary>
    /// Stand eines Zählers zum angegebenen Datum.
    /// </summary>
    [Serializable()]
    public class Zaehlerstand : BaseObject {
        
        /// <summary>
        /// Zugeordneter Zähler.
        /// </summary>
        private Zaehler _zaehler;
        /// <summary>
        /// A reading belongs to one required Zaehler. Deleting that meter deletes its readings.
        /// </summary>
        private System.DateTime _datumPer;
        private decimal _stand;
        private string _bemerkung;
        private bool _zaehlerLoaded;
        private long _zaehlerId;
        
        public Zaehlerstand() {
        }
        
        /// <summary>
        /// Zugeordneter Zähler.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Zaehler Zaehler {
            get {
                return _zaehler;
            }
            set {
                if (((object)_zaehler != (object)value)) {
                    _zaehler = value;
                    Changed = true;
                    // Null clears ZaehlerId to 0. The id is synced before Zaehler is announced.
                    this.ZaehlerId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Zaehler)));
                }
            }
        }

        [Required(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime DatumPer {
            get {
                return _datumPer;
            }
            set {
                if ((_datumPer != value)) {
                    _datumPer = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(DatumPer)));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Stand {
            get {
                return _stand;
            }
            set {
                if ((_stand != value)) {
                    _stand = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Stand)));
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
        /// Specifies if <see cref="P:Vallalia.Hausverwaltung.Zaehlerstand.Zaehler" /> has already been loaded.
        /// </summary>
        [Browsable(false)]
        public bool ZaehlerLoaded {
            get {
                return _zaehlerLoaded;
            }
            set {
                _zaehlerLoaded = value;
            }
        }

        /// <summary>
        /// Identifier for <see cref="P:Vallalia.Hausverwaltung.Zaehlerstand.Zaehler" />.
        /// </summary>
        public virtual long ZaehlerId {
            get {
                // A loaded Zaehler's Id takes precedence over the stored id.
                return this.Zaehler?.Id ?? _zaehlerId;
            }
            set {
                if (_zaehlerId == value) return;
                _zaehlerId = value;
                OnPropertyChanged(nameof(ZaehlerId));
                Changed = true;
                // An id that differs from the loaded Zaehler drops it and clears ZaehlerLoaded.
                // The inner setter's reset to 0 is undone on the next line.
                if(_zaehler != null && _zaehler.Id != value) {
                    Zaehler = null;
                    _zaehlerLoaded = false;
                    _zaehlerId = value;
                    OnPropertyChanged(nameof(ZaehlerId));
                }
            }
        }

        /// <summary>
        /// Sets <see cref="P:Vallalia.Hausverwaltung.Zaehlerstand.Zaehler" /> to specified value.
        /// </summary>
        /// <param name="value">Object that is to be assigned to <see cref="P:Vallalia.Hausverwaltung.Zaehlerstand.Zaehler" />.</param>
        /// <param name="raisePropertyChanged">Whether PropertyChanged event is to be raised.</param>
        protected internal void SetZaehler(Zaehler value, bool raisePropertyChanged) {
            // Bypasses Changed and the setters; only Zaehler is announced.
            _zaehler = value;
            if(value == null) {
                _zaehlerId = 0;
            } else {
                _zaehlerId = value.Id;
            }
            if(raisePropertyChanged) OnPropertyChanged(nameof(Zaehler));
        }
        /// <summary>
        /// Checks two Zaehlerstand objects of equality.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Hausverwaltung.Zaehlerstand x, Vallalia.Hausverwaltung.Zaehlerstand y) {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks two Zaehlerstand object of equality ignoring arrays depending on parameters.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies if nulls are to be compared as empty arrays.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(Vallalia.Hausverwaltung.Zaehlerstand x, Vallalia.Hausverwaltung.Zaehlerstand y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
            if (ReferenceEquals(x, y)) return true;
            if ((((x == null) 
                        || (y == null)))) {
                return false;
            }
            // Equal when the meter id, date, reading and remark all match, apart from names that
            // ignoreProperty returns true for. Decimal equality ignores scale, so a reading of 1.0
            // equals 1.00.
            if ((((ignoreProperty != null) && ignoreProperty("ZaehlerId")) || (x.ZaehlerId == y.ZaehlerId)) 
                        && (((ignoreProperty != null) && ignoreProperty("DatumPer")) || (x.DatumPer == y.DatumPer)) 
                        && (((ignoreProperty != null) && ignoreProperty("Stand")) || (x.Stand == y.Stand)) 
                        && (((ignoreProperty != null) && ignoreProperty("Bemerkung")) || (x.Bemerkung == y.Bemerkung))) {
                return true;
            }
            return false;
        }
    }
}
