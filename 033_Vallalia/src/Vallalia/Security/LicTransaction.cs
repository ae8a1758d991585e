namespace Vallalia.Security {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Vallalia;
    using Vallalia.ComponentModel;
    using Vallalia.Security;
    /// <summary>
    /// Enthält den Daten von einer änderung die auf dem Web sichtbar sein sollen und mit dem Schlüssel und Datum/Zeit versehen werden.<br />
    /// </summary>
    [Serializable()]
    public class LicTransaction : BaseObject {
        
        /// <summary>
        /// Dokument welches nach einer änderung hier referenziert wird, so das die client software darauf zugreifen kann.
        /// </summary>
        private Vallalia.Kanzlei.DokBase _changesDoc;
        /// <summary>
        /// Transaction record whose only data is the link to its changes document.
        /// </summary>
        private bool _changesDocLoaded;
        private long _changesDocId;
        
        public LicTransaction() {
        }
        
        /// <summary>
        /// Dokument welches nach einer änderung hier referenziert wird, so das die client software darauf zugreifen kann.
        /// </summary>
        [FullDisplayName("Web-Lizenz Transaktion")]
        [Required(true)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual Vallalia.Kanzlei.DokBase ChangesDoc {
            get {
                return _changesDoc;
            }
            set {
                if (((object)_changesDoc != (object)value)) {
                    _changesDoc = value;
                    Changed = true;
                    // Null clears ChangesDocId to 0. The id is synced before ChangesDoc is
                    // announced.
                    this.ChangesDocId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(ChangesDoc)));
                }
            }
        }

        /// <summary>
        /// Specifies if <see cref="P:Vallalia.Security.LicTransaction.ChangesDoc" /> has already been loaded.
        /// </summary>
        [Browsable(false)]
        public bool ChangesDocLoaded {
            get {
                return _changesDocLoaded;
            }
            set {
                _changesDocLoaded = value;
            }
        }

        /// <summary>
        /// Identifier for <see cref="P:Vallalia.Security.LicTransaction.ChangesDoc" />.
        /// </summary>
        public virtual long ChangesDocId {
            get {
                // A loaded document's Id takes precedence over the stored id.
                return this.ChangesDoc?.Id ?? _changesDocId;
            }
            set {
                if (_changesDocId == value) return;
                _changesDocId = value;
                OnPropertyChanged(nameof(ChangesDocId));
                Changed = true;
                // A mismatching id drops the loaded document. The inner setter's reset to 0 is
                // undone on the next line.
                if(_changesDoc != null && _changesDoc.Id != value) {
                    ChangesDoc = null;
                    _changesDocLoaded = false;
                    _changesDocId = value;
                    OnPropertyChanged(nameof(ChangesDocId));
                }
            }
        }

        /// <summary>
        /// Sets <see cref="P:Vallalia.Security.LicTransaction.ChangesDoc" /> to specified value.
        /// </summary>
        /// <param name="value">Object that is to be assigned to <see cref="P:Vallalia.Security.LicTransaction.ChangesDoc" />.</param>
        /// <param name="raisePropertyChanged">Whether PropertyChanged event is to be raised.</param>
        protected internal void SetChangesDoc(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged) {
            // Bypasses Changed; only ChangesDoc is announced.
            _changesDoc = value;
            if(value == null) {
                _changesDocId = 0;
            } else {
                _changesDocId = value.Id;
            }
            if(raisePropertyChanged) OnPropertyChanged(nameof(ChangesDoc));
        }
        /// <summary>
        /// Checks two LicTransaction objects of equality.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(LicTransaction x, LicTransaction y) {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks two LicTransaction object of equality ignoring arrays depending on parameters.
        /// </summary>
        /// <param name="x">Left hand comparison value.</param>
        /// <param name="y">Right hand comparison value.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies if nulls are to be compared as empty arrays.</param>
        /// <returns>True if considered equal.</returns>
        public static bool BaseObjectEquals(LicTransaction x, LicTransaction y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
            if (ReferenceEquals(x, y)) return true;
            if ((((x == null) 
                        || (y == null)))) {
                return false;
            }
            // Only the document id is compared, so with ChangesDocId ignored, any two non-null
            // transactions are equal.
            return (((ignoreProperty != null) && ignoreProperty("ChangesDocId")) 
                        || (x.ChangesDocId == y.ChangesDocId));
        }
    }
}
