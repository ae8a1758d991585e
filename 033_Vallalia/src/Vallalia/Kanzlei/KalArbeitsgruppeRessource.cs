/*
 * Holds one record that links a KalRessource to a KalArbeitsgruppe, together with a colour string
 * and an integer position, and keeps each link both as an object reference and as a long id.
 * Assigning a reference copies its Id into the matching id property. Assigning a different id
 * drops a reference whose Id no longer matches and clears its Loaded flag. Each data setter that
 * changes a value sets Changed and raises PropertyChanged, while SetRessource and SetArbeitsgruppe
 * let callers attach references without marking the record changed.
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
    public partial class KalArbeitsgruppeRessource
        : Vallalia.BaseObject {

        /// <summary>Backingfield for property Ressource</summary>
        private KalRessource _ressource;

        /// <summary>Backingfield for property Arbeitsgruppe</summary>
        private KalArbeitsgruppe _arbeitsgruppe;

        /// <summary>Backingfield for property ResPosFarbe</summary>
        private string _resPosFarbe;

        /// <summary>Backingfield for property ResPosIndex</summary>
        private int _resPosIndex;

        /// <summary>Backingfield for property Arbeitsgruppe</summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        [DefaultValue((Vallalia.Kanzlei.KalArbeitsgruppe)(null))]
        public virtual Vallalia.Kanzlei.KalArbeitsgruppe Arbeitsgruppe {
            get {
                return _arbeitsgruppe;
            }
            set {
                // The casts to object make this a reference identity check regardless of any
                // equality operator on KalArbeitsgruppe, so assigning the same instance again does
                // nothing.
                if ((object)_arbeitsgruppe != (object)(value)) {
                    _arbeitsgruppe = value;
                    Changed = true;
                    // This runs after the field is stored, so the ArbeitsgruppeId setter sees a
                    // reference whose Id matches and keeps it; null gives id 0. Example: assigning
                    // a group with Id 12 stores 12 and raises ArbeitsgruppeId before
                    // Arbeitsgruppe.
                    ArbeitsgruppeId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Arbeitsgruppe"));
                }
            }
        }

        /// <summary>Backingfield for property Ressource</summary>
        [OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        [DefaultValue((Vallalia.Kanzlei.KalRessource)(null))]
        public virtual Vallalia.Kanzlei.KalRessource Ressource {
            get {
                return _ressource;
            }
            set {
                if ((object)_ressource != (object)(value)) {
                    _ressource = value;
                    Changed = true;
                    // This follows the same order as Arbeitsgruppe: the reference is stored first
                    // so the RessourceId setter keeps it, and null gives id 0.
                    RessourceId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ressource"));
                }
            }
        }

        /// <summary>Backingfield for property ResPosFarbe</summary>
        public virtual string ResPosFarbe {
            get {
                return _resPosFarbe;
            }
            set {
                // String inequality compares by value, so null and an empty string count as
                // different and switching between them marks the record changed.
                if (_resPosFarbe != value) {
                    _resPosFarbe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ResPosFarbe"));
                }
            }
        }

        /// <summary>Backingfield for property ResPosIndex</summary>
        [DisplayFormatAttribute("0.")]
        public virtual int ResPosIndex {
            get {
                return _resPosIndex;
            }
            set {
                if (_resPosIndex != value) {
                    _resPosIndex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ResPosIndex"));
                }
            }
        }

        /// <summary>Backingfield for property RessourceLoaded.</summary>
        private bool _ressourceLoaded;

        /// <summary>Indicates if property Ressource is loaded.</summary>
        [Browsable(false)]
        public bool RessourceLoaded {
            // This is a plain flag with no side effects; in this class only the RessourceId setter
            // changes it, resetting it to false when a mismatched reference is dropped.
            get { return _ressourceLoaded; }
            set { _ressourceLoaded = value; }
        }

        /// <summary>Backingfild for property RessourceId.</summary>
        private long _ressourceId;

        /// <summary>Lightweight variant of property Ressource.</summary>
        public virtual long RessourceId {
            // While a reference is held, its Id wins over the stored field, so the id always
            // agrees with the attached object; with no reference the field is returned, 0 if never
            // set.
            get { return (Ressource != null) ? Ressource.Id : _ressourceId; }
            set {
                // The check is against the stored field, not the getter.
                if (_ressourceId != value) {
                    _ressourceId = value;
                    OnPropertyChanged("RessourceId");
                    Changed = true;
                
                    // set object reference to null if object id differs
                    if ((_ressource != null) && (_ressource.Id != value)) {
                        Ressource = null;
                        _ressourceLoaded = false;
                        // The nested Ressource = null call set RessourceId to 0 and overwrote the
                        // field, so the requested id is restored here. In the example, the field
                        // goes 7, then 0, then back to 7, and RessourceId is raised again.
                        _ressourceId = value;
                        OnPropertyChanged("RessourceId");
                    }
                }
            }
        }

        /// <summary>Internal function to assign property Ressource without
        /// marking object as changed and updatethe foreign key.</summary>
        protected internal void SetRessource(KalRessource value, bool raisePropertyChanged) {
            // Unlike the Ressource setter, this does not compare with the old value, does not set
            // Changed and leaves RessourceLoaded untouched; the id field is written directly, so
            // no RessourceId notification is raised.
            _ressource = value;
            if (value != null) {
                _ressourceId = value.Id;
            } else {
                _ressourceId = default(long);
            }
            // Only "Ressource" is raised, and only when the caller asks for it.
            if (raisePropertyChanged) {
                OnPropertyChanged("Ressource");
            }
        }

        /// <summary>Backingfield for property ArbeitsgruppeLoaded.</summary>
        private bool _arbeitsgruppeLoaded;

        /// <summary>Indicates if property Arbeitsgruppe is loaded.</summary>
        [Browsable(false)]
        public bool ArbeitsgruppeLoaded {
            get { return _arbeitsgruppeLoaded; }
            set { _arbeitsgruppeLoaded = value; }
        }

        /// <summary>Backingfild for property ArbeitsgruppeId.</summary>
        private long _arbeitsgruppeId;

        /// <summary>Lightweight variant of property Arbeitsgruppe.</summary>
        public virtual long ArbeitsgruppeId {
            get { return (Arbeitsgruppe != null) ? Arbeitsgruppe.Id : _arbeitsgruppeId; }
            set {
                if (_arbeitsgruppeId != value) {
                    _arbeitsgruppeId = value;
                    OnPropertyChanged("ArbeitsgruppeId");
                    Changed = true;
                
                    // set object reference to null if object id differs
                    if ((_arbeitsgruppe != null) && (_arbeitsgruppe.Id != value)) {
                        // This drops the group exactly as the RessourceId setter drops its
                        // reference; the nested call zeroes the id field, which is why the field
                        // is written again after it.
                        Arbeitsgruppe = null;
                        _arbeitsgruppeLoaded = false;
                        _arbeitsgruppeId = value;
                        OnPropertyChanged("ArbeitsgruppeId");
                    }
                }
            }
        }

        /// <summary>Internal function to assign property Arbeitsgruppe without
        /// marking object as changed and updatethe foreign key.</summary>
        protected internal void SetArbeitsgruppe(KalArbeitsgruppe value, bool raisePropertyChanged) {
            // This attaches the group without setting Changed or touching ArbeitsgruppeLoaded; a
            // null value stores id 0.
            _arbeitsgruppe = value;
            if (value != null) {
                _arbeitsgruppeId = value.Id;
            } else {
                _arbeitsgruppeId = default(long);
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Arbeitsgruppe");
            }
        }

        /// <summary>Compares all properties including primary key and foreign keys on reference properties.</summary>
        public static bool BaseObjectEquals(KalArbeitsgruppeRessource x, KalArbeitsgruppeRessource y) {
            // This passes true and no predicate, so all four values are compared.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>Compares all properties including primary key and foreign keys on reference properties.</summary>
        public static bool BaseObjectEquals(KalArbeitsgruppeRessource x, KalArbeitsgruppeRessource y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            // The same instance, or two nulls, count as equal; exactly one null does not.
            if (object.ReferenceEquals(x,y)) return true;
            if (x == null || y == null) return false;
            // A value is skipped when ignoreProperty returns true for its name; with a null
            // predicate the ?. yields null, which is not == true, so the value is compared. Ids
            // are read through the getters, so a held reference's Id is compared. Example: n => n
            // == "ResPosFarbe" makes records that differ only in colour equal.
            return
                (ignoreProperty?.Invoke("RessourceId") == true || x.RessourceId == y.RessourceId)
                && (ignoreProperty?.Invoke("ArbeitsgruppeId") == true || x.ArbeitsgruppeId == y.ArbeitsgruppeId)
                && (ignoreProperty?.Invoke("ResPosFarbe") == true || x.ResPosFarbe == y.ResPosFarbe)
                && (ignoreProperty?.Invoke("ResPosIndex") == true || x.ResPosIndex == y.ResPosIndex)
                && true;
        }
    }

}
