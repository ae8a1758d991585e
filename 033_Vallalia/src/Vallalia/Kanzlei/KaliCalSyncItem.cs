/*
 * Holds one synchronisation record that ties a KalEreignisBase and a KaliCalAccount to the string
 * identifiers AppointmentId, CalenderId, ProduktId and RecurrenceId, plus an integer TerminId and
 * the DateTime LastSynch. Both references are also kept as long ids. Assigning a reference copies
 * its Id into the id property, and assigning a different id drops a reference whose Id no longer
 * matches. Each data setter that changes a value sets Changed and raises PropertyChanged, while
 * SetKalEreignisBase and SetKaliCalAccount attach references without marking the record changed.
 * BaseObjectEquals compares all eight values, and can skip names chosen by a predicate.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Data.SqlClient;
using System.Security;
using System.Security.Principal;
using Vallalia;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;


namespace Vallalia.Kanzlei {
    [Serializable]
    public partial class KaliCalSyncItem
        : Vallalia.BaseObject {

        /// <summary>Backingfield for property KalEreignisBase</summary>
        private KalEreignisBase _kalEreignisBase;

        /// <summary>Backingfield for property TerminId</summary>
        private int _terminId;

        /// <summary>Backingfield for property AppointmentId</summary>
        private string _appointmentId;

        /// <summary>Backingfield for property LastSynch</summary>
        private System.DateTime _lastSynch;

        /// <summary>Backingfield for property KaliCalAccount</summary>
        private KaliCalAccount _kaliCalAccount;

        /// <summary>Backingfield for property CalenderId</summary>
        private string _calenderId;

        /// <summary>Backingfield for property ProduktId</summary>
        private string _produktId;

        /// <summary>Backingfield for property RecurrenceId</summary>
        private string _recurrenceId;

        /// <summary>Backingfield for property KaliCalAccount</summary>
        [RequiredAttribute(true)]
        [DefaultValue((Vallalia.Kanzlei.KaliCalAccount)(null))]
        public virtual Vallalia.Kanzlei.KaliCalAccount KaliCalAccount {
            get {
                return _kaliCalAccount;
            }
            set {
                // The casts to object make this a reference identity check, so assigning the same
                // account instance again neither sets Changed nor raises events.
                if ((object)_kaliCalAccount != (object)(value)) {
                    _kaliCalAccount = value;
                    Changed = true;
                    // The setter itself accepts null and then stores account id 0. The field is
                    // assigned first so the KaliCalAccountId setter finds a matching Id and keeps
                    // the reference.
                    KaliCalAccountId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("KaliCalAccount"));
                }
            }
        }

        /// <summary>Backingfield for property KalEreignisBase</summary>
        [DefaultValue((Vallalia.Kanzlei.KalEreignisBase)(null))]
        public virtual Vallalia.Kanzlei.KalEreignisBase KalEreignisBase {
            get {
                return _kalEreignisBase;
            }
            set {
                // This is a reference identity check as for KaliCalAccount; a repeated assignment
                // of the same instance is a no-op.
                if ((object)_kalEreignisBase != (object)(value)) {
                    _kalEreignisBase = value;
                    Changed = true;
                    // Example: assigning an event with Id 40 stores 40 and raises
                    // KalEreignisBaseId before KalEreignisBase; assigning null stores 0.
                    KalEreignisBaseId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("KalEreignisBase"));
                }
            }
        }

        /// <summary>Backingfield for property TerminId</summary>
        [DisplayFormatAttribute("0.")]
        public virtual int TerminId {
            get {
                return _terminId;
            }
            set {
                // TerminId is an independent int value; changing it does not touch KalEreignisBase
                // or KalEreignisBaseId.
                if (_terminId != value) {
                    _terminId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TerminId"));
                }
            }
        }

        /// <summary>Backingfield for property AppointmentId</summary>
        [RequiredAttribute(true)]
        public virtual string AppointmentId {
            get {
                return _appointmentId;
            }
            set {
                // The comparison is by string value, and the setter itself does no check for null
                // or empty strings.
                if (_appointmentId != value) {
                    _appointmentId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AppointmentId"));
                }
            }
        }

        /// <summary>Backingfield for property LastSynch</summary>
        public virtual System.DateTime LastSynch {
            get {
                return _lastSynch;
            }
            set {
                // DateTime inequality compares ticks only, so a new value that differs from the
                // old one only in Kind is not treated as a change.
                if (_lastSynch != value) {
                    _lastSynch = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastSynch"));
                }
            }
        }

        /// <summary>Backingfield for property CalenderId</summary>
        [RequiredAttribute(true)]
        public virtual string CalenderId {
            get {
                return _calenderId;
            }
            set {
                // This uses the same value comparison as AppointmentId; null and empty are
                // different values.
                if (_calenderId != value) {
                    _calenderId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("CalenderId"));
                }
            }
        }

        /// <summary>Backingfield for property ProduktId</summary>
        public virtual string ProduktId {
            get {
                return _produktId;
            }
            set {
                if (_produktId != value) {
                    _produktId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProduktId"));
                }
            }
        }

        /// <summary>Backingfield for property RecurrenceId</summary>
        public virtual string RecurrenceId {
            get {
                return _recurrenceId;
            }
            set {
                if (_recurrenceId != value) {
                    _recurrenceId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RecurrenceId"));
                }
            }
        }

        /// <summary>Backingfield for property KalEreignisBaseLoaded.</summary>
        private bool _kalEreignisBaseLoaded;

        /// <summary>Indicates if property KalEreignisBase is loaded.</summary>
        [Browsable(false)]
        public bool KalEreignisBaseLoaded {
            // This is a plain flag with no side effects; in this class it is only reset, by the
            // KalEreignisBaseId setter when it drops a mismatched reference.
            get { return _kalEreignisBaseLoaded; }
            set { _kalEreignisBaseLoaded = value; }
        }

        /// <summary>Backingfild for property KalEreignisBaseId.</summary>
        private long _kalEreignisBaseId;

        /// <summary>Lightweight variant of property KalEreignisBase.</summary>
        public virtual long KalEreignisBaseId {
            // A held reference's Id takes priority over the stored field; without a reference, the
            // field is returned, 0 if never set.
            get { return (KalEreignisBase != null) ? KalEreignisBase.Id : _kalEreignisBaseId; }
            set {
                if (_kalEreignisBaseId != value) {
                    _kalEreignisBaseId = value;
                    OnPropertyChanged("KalEreignisBaseId");
                    Changed = true;
                
                    // set object reference to null if object id differs
                    if ((_kalEreignisBase != null) && (_kalEreignisBase.Id != value)) {
                        KalEreignisBase = null;
                        _kalEreignisBaseLoaded = false;
                        // The nested KalEreignisBase = null call set the id to 0, so the requested
                        // id is restored; in the example the field goes 41, 0, 41.
                        _kalEreignisBaseId = value;
                        OnPropertyChanged("KalEreignisBaseId");
                    }
                }
            }
        }

        /// <summary>Internal function to assign property KalEreignisBase without
        /// marking object as changed and updatethe foreign key.</summary>
        protected internal void SetKalEreignisBase(KalEreignisBase value, bool raisePropertyChanged) {
            // This does not compare with the old value, set Changed or touch
            // KalEreignisBaseLoaded, and it writes the id field directly without a
            // KalEreignisBaseId notification.
            _kalEreignisBase = value;
            if (value != null) {
                _kalEreignisBaseId = value.Id;
            } else {
                _kalEreignisBaseId = default(long);
            }
            // Only "KalEreignisBase" is raised, and only on request.
            if (raisePropertyChanged) {
                OnPropertyChanged("KalEreignisBase");
            }
        }

        /// <summary>Backingfield for property KaliCalAccountLoaded.</summary>
        private bool _kaliCalAccountLoaded;

        /// <summary>Indicates if property KaliCalAccount is loaded.</summary>
        [Browsable(false)]
        public bool KaliCalAccountLoaded {
            get { return _kaliCalAccountLoaded; }
            set { _kaliCalAccountLoaded = value; }
        }

        /// <summary>Backingfild for property KaliCalAccountId.</summary>
        private long _kaliCalAccountId;

        /// <summary>Lightweight variant of property KaliCalAccount.</summary>
        public virtual long KaliCalAccountId {
            // The account's Id takes priority while a reference is held; otherwise the stored
            // field is returned.
            get { return (KaliCalAccount != null) ? KaliCalAccount.Id : _kaliCalAccountId; }
            set {
                if (_kaliCalAccountId != value) {
                    _kaliCalAccountId = value;
                    OnPropertyChanged("KaliCalAccountId");
                    Changed = true;
                
                    // set object reference to null if object id differs
                    if ((_kaliCalAccount != null) && (_kaliCalAccount.Id != value)) {
                        // Dropping the reference runs the KaliCalAccount setter, which sets the id
                        // to 0 and raises KaliCalAccount before this setter continues.
                        KaliCalAccount = null;
                        _kaliCalAccountLoaded = false;
                        // This restores the requested id after the nested call zeroed it, and then
                        // re-raises KaliCalAccountId.
                        _kaliCalAccountId = value;
                        OnPropertyChanged("KaliCalAccountId");
                    }
                }
            }
        }

        /// <summary>Internal function to assign property KaliCalAccount without
        /// marking object as changed and updatethe foreign key.</summary>
        protected internal void SetKaliCalAccount(KaliCalAccount value, bool raisePropertyChanged) {
            // This attaches the account without setting Changed or touching KaliCalAccountLoaded;
            // a null value stores id 0.
            _kaliCalAccount = value;
            if (value != null) {
                _kaliCalAccountId = value.Id;
            } else {
                _kaliCalAccountId = default(long);
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("KaliCalAccount");
            }
        }

        /// <summary>Compares all properties including primary key and foreign keys on reference properties.</summary>
        public static bool BaseObjectEquals(KaliCalSyncItem x, KaliCalSyncItem y) {
            // This passes true and no predicate, so every one of the eight values is compared.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>Compares all properties including primary key and foreign keys on reference properties.</summary>
        public static bool BaseObjectEquals(KaliCalSyncItem x, KaliCalSyncItem y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            // The same instance, or two nulls, are equal; exactly one null is not.
            if (object.ReferenceEquals(x,y)) return true;
            if (x == null || y == null) return false;
            // A value is skipped when ignoreProperty returns true for its name; a null predicate
            // skips nothing. Ids go through the getters, strings compare by value and LastSynch by
            // ticks. Example: n => n == "LastSynch" treats records that differ only in sync time
            // as equal.
            return
                (ignoreProperty?.Invoke("KalEreignisBaseId") == true || x.KalEreignisBaseId == y.KalEreignisBaseId)
                && (ignoreProperty?.Invoke("TerminId") == true || x.TerminId == y.TerminId)
                && (ignoreProperty?.Invoke("AppointmentId") == true || x.AppointmentId == y.AppointmentId)
                && (ignoreProperty?.Invoke("LastSynch") == true || x.LastSynch == y.LastSynch)
                && (ignoreProperty?.Invoke("KaliCalAccountId") == true || x.KaliCalAccountId == y.KaliCalAccountId)
                && (ignoreProperty?.Invoke("CalenderId") == true || x.CalenderId == y.CalenderId)
                && (ignoreProperty?.Invoke("ProduktId") == true || x.ProduktId == y.ProduktId)
                && (ignoreProperty?.Invoke("RecurrenceId") == true || x.RecurrenceId == y.RecurrenceId)
                && true;
        }
    }

}
