/*
 * Holds a record that ties a Dok to a BuchungBilanzBase, a Dauerbuchung, a Rechnungsabgrenzung and
 * a KAMBuchung, and also stores the integer VbId and a delete comment. Each of the five references
 * is kept twice: once as an object and once as a long id. The public setters keep each pair in
 * step, set Changed and raise PropertyChanged. Setting an id that differs from the loaded object's
 * Id drops that object. The SetX methods assign an object and its id without touching Changed.
 * BaseObjectEquals compares two instances through the id properties and the scalar values.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Filtering;
using Vallalia.DataAccess;
using Vallalia.DataAccess.NHibernate.Filtering;
using Vallalia.DomainModel;
using Vallalia.DomainModel.Validation;
using Vallalia.Service.DataAccess;
using Vallalia.Service.DomainModel;
using Vallalia.Service.DomainModel.Validation;
using Vallalia.Utilities;


namespace Vallalia.Rechnungswesen {
    /// <summary>
    /// The five references share one written-out pattern: an object field, an id field, a Loaded
    /// flag, public object and id properties, and a SetX method. Each copy stands alone, so editing
    /// one copy leaves the other four unchanged.
    /// </summary>
    [Serializable]
    [DokumentActivator("Vallalia.Rechnungswesen.BuchungBilanzDokumentActivator, Vallalia.Rechnungswesen.Maske, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    public class BuchungBilanzDokument : BaseObject {
        /// <summary>
        /// Loaded object for Buchung. Its key is mirrored in _buchungId, and that id stays usable
        /// while this field is null.
        /// </summary>
        private BuchungBilanzBase _buchung;
        
        private Dauerbuchung _dauerbuchung;
        
        private Rechnungsabgrenzung _rechnungsabgrenzung;
        
        private KAMBuchung _kAMBuchung;
        
        private Vallalia.Kanzlei.DokBase _dok;
        
        /// <summary>
        /// Plain integer with no object behind it, so it has no id mirror and no Loaded flag.
        /// </summary>
        private Int32 _vbId;
        
        private String _deleteComment;
        
        /// <summary>Initializes a new instance of the <see cref="BuchungBilanzDokument"/> class.</summary>
        
        public BuchungBilanzDokument() {
        }
        
        /// <summary>
        /// Assigning a different instance stores it, marks Changed, pushes its Id (or 0 for null)
        /// into BuchungId and then raises Buchung. Assigning the same instance again does nothing.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase Buchung {
            get { return this._buchung; }
            set { 
                if (this._buchung != value) {
                    this._buchung = value;
                    this.Changed = true;
                    // At this point _buchung already equals value, so the mismatch branch in the
                    // BuchungId setter cannot fire. That setter therefore only stores the id and
                    // raises BuchungId.
                    this.BuchungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchung"));
                }
            }
        }
        
        /// <summary>
        /// Dauerbuchung, Rechnungsabgrenzung and KAMBuchung below repeat the Buchung setter
        /// exactly, each mirroring into its own id property.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Dauerbuchung Dauerbuchung {
            get { return this._dauerbuchung; }
            set { 
                if (this._dauerbuchung != value) {
                    this._dauerbuchung = value;
                    this.Changed = true;
                    this.DauerbuchungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Dauerbuchung"));
                }
            }
        }
        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Rechnungsabgrenzung Rechnungsabgrenzung {
            get { return this._rechnungsabgrenzung; }
            set { 
                if (this._rechnungsabgrenzung != value) {
                    this._rechnungsabgrenzung = value;
                    this.Changed = true;
                    this.RechnungsabgrenzungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsabgrenzung"));
                }
            }
        }
        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual KAMBuchung KAMBuchung {
            get { return this._kAMBuchung; }
            set { 
                if (this._kAMBuchung != value) {
                    this._kAMBuchung = value;
                    this.Changed = true;
                    this.KAMBuchungId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("KAMBuchung"));
                }
            }
        }
        
        /// <summary>
        /// Dok follows the same sync pattern, mirroring into DokId. It is the only reference here
        /// marked Required and the only one with an OnReferrerDeleted rule.
        /// </summary>
        [FullDisplayName("Buchungsdokument")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.DokBase Dok {
            get { return this._dok; }
            set { 
                if (this._dok != value) {
                    this._dok = value;
                    this.Changed = true;
                    this.DokId = (value != null ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Dok"));
                }
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged and sets Changed, but feeds no id property.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual Int32 VbId {
            get { return this._vbId; }
            set { 
                if (this._vbId != value) {
                    this._vbId = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VbId"));
                }
            }
        }
        
        /// <summary>
        /// BaseObjectEquals compares this with string ==, so the match is ordinal and
        /// case-sensitive, and null differs from an empty string.
        /// </summary>
        public virtual String DeleteComment {
            get { return this._deleteComment; }
            set { 
                if (this._deleteComment != value) {
                    this._deleteComment = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DeleteComment"));
                }
            }
        }
        
        /// <summary>
        /// Nothing in this class sets the flag to true. The BuchungId setter only resets it to
        /// false when it drops a mismatched object.
        /// </summary>
        private bool _buchungLoaded = false;
        private long _buchungId;
        [System.ComponentModel.Browsable(false)]
        public bool BuchungLoaded {
            get { return _buchungLoaded; }
            set { _buchungLoaded = value; }
        }
        /// <summary>
        /// The getter reads the loaded object's Id when one is present, so the value follows that
        /// object even if its Id changes after assignment. Without an object it returns the stored
        /// _buchungId.
        /// </summary>
        public virtual long BuchungId {
            get { return (Buchung != null ? Buchung.Id : _buchungId); }
            set {
                // This compares with the stored field, not the getter. Example: Buchung was
                // assigned while its Id was 0, and its Id later became 5. Setting 5 passes this
                // test, stores 5 and raises BuchungId and Changed, even though the getter already
                // returned 5.
                if (_buchungId == value) return;
                _buchungId = value;
                OnPropertyChanged("BuchungId");
                Changed = true;
                // Example: an object with Id 3 is loaded and BuchungId is set to 7. _buchungId
                // becomes 7, then Buchung = null runs this setter again with 0, which writes 0
                // into _buchungId.
                if (_buchung != null && _buchung.Id != value) {
                    this.Buchung = null;
                    _buchungLoaded = false;
                    // Writing the requested id again undoes the reset to 0 from the nested call
                    // above, so the example ends with Buchung null and _buchungId 7. BuchungId is
                    // raised once more for that final value.
                    _buchungId = value;
                    OnPropertyChanged("BuchungId");
                }
            }
        }
        /// <summary>
        /// Assigns the object and its id without an equality check, without setting Changed and
        /// without raising BuchungId. The Loaded flag is left as it was. The Buchung event fires
        /// only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged) {
            this._buchung = value;
            if (value == null) {
                this._buchungId = 0;
            }
            else {
                this._buchungId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Buchung");
            }
        }

        /// <summary>
        /// The Dauerbuchung, Rechnungsabgrenzung, KAMBuchung and Dok blocks below repeat the
        /// Buchung id logic, each with its own fields and event names.
        /// </summary>
        private bool _dauerbuchungLoaded = false;
        private long _dauerbuchungId;
        [System.ComponentModel.Browsable(false)]
        public bool DauerbuchungLoaded {
            get { return _dauerbuchungLoaded; }
            set { _dauerbuchungLoaded = value; }
        }
        public virtual long DauerbuchungId {
            get { return (this.Dauerbuchung != null ? this.Dauerbuchung.Id : _dauerbuchungId); }
            set {
                if (_dauerbuchungId == value) return;
                _dauerbuchungId = value;
                OnPropertyChanged("DauerbuchungId");
                Changed = true;
                if (_dauerbuchung != null && _dauerbuchung.Id != value) {
                    this.Dauerbuchung = null;
                    _dauerbuchungLoaded = false;
                    _dauerbuchungId = value;
                    OnPropertyChanged("DauerbuchungId");
                }
            }
        }
        protected internal void SetDauerbuchung(Dauerbuchung value, bool raisePropertyChanged) {
            this._dauerbuchung = value;
            if (value == null) {
                this._dauerbuchungId = 0;
            }
            else {
                this._dauerbuchungId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Dauerbuchung");
            }
        }

        private bool _rechnungsabgrenzungLoaded = false;
        private long _rechnungsabgrenzungId;
        [System.ComponentModel.Browsable(false)]
        public bool RechnungsabgrenzungLoaded {
            get { return _rechnungsabgrenzungLoaded; }
            set { _rechnungsabgrenzungLoaded = value; }
        }
        public virtual long RechnungsabgrenzungId {
            get { return (this.Rechnungsabgrenzung != null ? this.Rechnungsabgrenzung.Id : _rechnungsabgrenzungId); }
            set {
                if (_rechnungsabgrenzungId == value) return;
                _rechnungsabgrenzungId = value;
                OnPropertyChanged("RechnungsabgrenzungId");
                Changed = true;
                if (_rechnungsabgrenzung != null && _rechnungsabgrenzung.Id != value) {
                    this.Rechnungsabgrenzung = null;
                    _rechnungsabgrenzungLoaded = false;
                    _rechnungsabgrenzungId = value;
                    OnPropertyChanged("RechnungsabgrenzungId");
                }
            }
        }
        protected internal void SetRechnungsabgrenzung(Rechnungsabgrenzung value, bool raisePropertyChanged) {
            this._rechnungsabgrenzung = value;
            if (value == null) {
                this._rechnungsabgrenzungId = 0;
            }
            else {
                this._rechnungsabgrenzungId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Rechnungsabgrenzung");
            }
        }

        private bool _kAMBuchungLoaded = false;
        private long _kAMBuchungId;
        [System.ComponentModel.Browsable(false)]
        public bool KAMBuchungLoaded {
            get { return _kAMBuchungLoaded; }
            set { _kAMBuchungLoaded = value; }
        }
        public virtual long KAMBuchungId {
            get { return (this.KAMBuchung != null ? this.KAMBuchung.Id : _kAMBuchungId); }
            set {
                if (_kAMBuchungId == value) return;
                _kAMBuchungId = value;
                OnPropertyChanged("KAMBuchungId");
                Changed = true;
                if (_kAMBuchung != null && _kAMBuchung.Id != value) {
                    this.KAMBuchung = null;
                    _kAMBuchungLoaded = false;
                    _kAMBuchungId = value;
                    OnPropertyChanged("KAMBuchungId");
                }
            }
        }
        protected internal void SetKAMBuchung(KAMBuchung value, bool raisePropertyChanged) {
            this._kAMBuchung = value;
            if (value == null) {
                this._kAMBuchungId = 0;
            }
            else {
                this._kAMBuchungId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("KAMBuchung");
            }
        }

        private bool _dokLoaded = false;
        private long _dokId;
        [System.ComponentModel.Browsable(false)]
        public bool DokLoaded {
            get { return _dokLoaded; }
            set { _dokLoaded = value; }
        }
        public virtual long DokId {
            get { return (Dok != null ? Dok.Id : _dokId); }
            set {
                if (_dokId == value) return;
                _dokId = value;
                OnPropertyChanged("DokId");
                Changed = true;
                if (_dok != null && _dok.Id != value) {
                    this.Dok = null;
                    _dokLoaded = false;
                    _dokId = value;
                    OnPropertyChanged("DokId");
                }
            }
        }
        /// <summary>
        /// Same as SetBuchung. Passing null stores id 0, which the DokId getter then returns
        /// because no object is loaded.
        /// </summary>
        protected internal void SetDok(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged) {
            this._dok = value;
            if (value == null) {
                this._dokId = 0;
            }
            else {
                this._dokId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Dok");
            }
        }
        
        /// <summary>Compares the values of two objects.</summary>
        ///
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns><c>true</c> if the values are the same; <c>false</c> otherwise.</returns>
        public static bool BaseObjectEquals(BuchungBilanzDokument x, BuchungBilanzDokument y) {
            // Uses the defaults: the array flag set to true and no property skipped.
            return BaseObjectEquals(x, y, true, null);
        }
        
        /// <summary>Compares the values of two objects.</summary>
        ///
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">If set to <c>true</c> <c>null</c> and en empty <c>byte</c>[] will be treated as being equal; otherwise an empty array and <c>null</c> are unequal. Default is <c>true</c></param>
        /// <param name="ignoreProperty">A function taking a property name</param>
        /// <returns><c>true</c> if the values are the same; <c>false</c> otherwise.</returns>
        public static bool BaseObjectEquals(BuchungBilanzDokument x, BuchungBilanzDokument y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
            // The == test comes first, so two null arguments count as equal. After it, a single
            // null argument makes the pair unequal.
            if (x == y) return true;
            if (x == null || y == null) return false;
            // Each level passes if ignoreProperty returns true for the id property name or the
            // values match, and the first failing level falls through to false. Ids are read
            // through the getters, so an instance with a loaded Buchung of Id 5 equals one holding
            // only _buchungId 5. Object references and Loaded flags are never compared.
            if ((ignoreProperty != null && ignoreProperty("BuchungId") || x.BuchungId == y.BuchungId)) {
                if ((ignoreProperty != null && ignoreProperty("DauerbuchungId") || x.DauerbuchungId == y.DauerbuchungId)) {
                    if ((ignoreProperty != null && ignoreProperty("RechnungsabgrenzungId") || x.RechnungsabgrenzungId == y.RechnungsabgrenzungId)) {
                        if ((ignoreProperty != null && ignoreProperty("KAMBuchungId") || x.KAMBuchungId == y.KAMBuchungId)) {
                            if ((ignoreProperty != null && ignoreProperty("DokId") || x.DokId == y.DokId)) {
                                if ((ignoreProperty != null && ignoreProperty("VbId") || x.VbId == y.VbId)) {
                                    if ((ignoreProperty != null && ignoreProperty("DeleteComment") || x.DeleteComment == y.DeleteComment)) {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    } // End Of Class BuchungBilanzDokument
}
