/*
 * Holds links from one record to a DokBase, a Mandant and a Wirtschaftsjahr. Each link is kept
 * both as an object reference and as a cached Id, so either one can be set first. The reference
 * setters push the new object's Id through the matching Id setter. The Id setters drop a loaded
 * reference whose Id no longer matches. Both paths set Changed and raise change events, while the
 * Set… methods assign a reference without setting Changed. BaseObjectEquals compares instances
 * only by the three Ids and ImportedId.
 */
using System;
using Vallalia;


namespace DrariRia {
    [Serializable()]
    public class MandantDokument : BaseObject {
        #region Temporary DB Save
        private string temporaryDbSaveFile;

        [System.ComponentModel.Browsable(false)]
        public string TemporaryDbSaveFile {
            get { return this.temporaryDbSaveFile; }
            set {
                if (this.temporaryDbSaveFile != value) {
                    this.temporaryDbSaveFile = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(this.TemporaryDbSaveFile)));
                }
            }
        }
        #endregion

        #region Private member variables.
        private Vallalia.Kanzlei.DokBase _dokument;
        private Mandant _mandant;
        private Wirtschaftsjahr _wirtschaftsjahr;
        private long _importedId;
        #endregion
        #region Constructors.
        public MandantDokument() {
        }
        #endregion
        #region Public properties.
        [Vallalia.ComponentModel.FullDisplayName("Mandantendokument")]
        [Vallalia.ComponentModel.Required(true)]
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Kanzlei.DokBase Dokument {
            get {
                return this._dokument;
            }
            set {
                // Reference comparison, so assigning another instance that carries the same Id
                // still counts as a change.
                if ( !System.Object.ReferenceEquals(this._dokument, value) ) {
                    this._dokument = value;
                    this.Changed = true;
                    // The field is assigned before DokumentId. When the Id setter then checks the
                    // loaded object against the new Id, they already match, so the new reference
                    // is kept. A null value resets the Id to 0.
                    this.DokumentId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(this.Dokument)));
                }
            }
        }
        [Vallalia.ComponentModel.Required(true)]
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Mandant Mandant {
            get {
                return this._mandant;
            }
            set {
                if ( !System.Object.ReferenceEquals(this._mandant, value) ) {
                    this._mandant = value;
                    this.Changed = true;
                    // Same order as in Dokument: field first, then Id, so the Id setter keeps the
                    // new reference.
                    this.MandantId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(this.Mandant)));
                }
            }
        }
        /// <summary>
        /// Unlike Dokument and Mandant, there is no Required attribute here, and deletion of the
        /// referred object is marked SetNull rather than Cascade.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Wirtschaftsjahr Wirtschaftsjahr {
            get {
                return this._wirtschaftsjahr;
            }
            set {
                if ( !System.Object.ReferenceEquals(this._wirtschaftsjahr, value) ) {
                    this._wirtschaftsjahr = value;
                    this.Changed = true;
                    this.WirtschaftsjahrId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(this.Wirtschaftsjahr)));
                }
            }
        }
        [Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual long ImportedId {
            get {
                return this._importedId;
            }
            set {
                if ( this._importedId != value ) {
                    this._importedId = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(this.ImportedId)));
                }
            }
        }
        #endregion
        #region Public indirect relational properties.
        /// <summary>
        /// The Loaded flags are plain storage. The only code here that changes one is the matching
        /// Id setter, which clears it when it drops a mismatched reference.
        /// </summary>
        private bool _dokumentLoaded = false;
        private long _dokumentId;
        [System.ComponentModel.Browsable(false)]
        public bool DokumentLoaded {
            get {
                return this._dokumentLoaded;
            }
            set {
                this._dokumentLoaded = value;
            }
        }
        public virtual long DokumentId {
            get {
                // A loaded object's Id wins over _dokumentId. With no object loaded, the cached Id
                // is returned, which is 0 when nothing was ever set.
                return this.Dokument?.Id ?? this._dokumentId;
            }
            set {
                if ( this._dokumentId != value ) {
                    this._dokumentId = value;
                    this.OnPropertyChanged("DokumentId");
                    this.Changed = true;
                    // Example: with a Dokument of Id 5 loaded and _dokumentId at 5, setting 9
                    // stores 9 and then finds the mismatch, so it clears Dokument. That nested
                    // setter calls DokumentId = 0, which resets the field to 0. The next lines
                    // therefore restore 9 and raise the event again.
                    if (this._dokument != null && this._dokument.Id != value) {
                        this.Dokument = null;
                        this._dokumentLoaded = false;
                        this._dokumentId = value;
                        this.OnPropertyChanged("DokumentId");
                    }
                }
            }
        }
        /// <summary>
        /// Assigns the reference and cached Id directly, bypassing the property setters. Changed is
        /// not set, DokumentId raises no event, DokumentLoaded is untouched, and the Dokument event
        /// is raised only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged) {
            this._dokument = value;
            if (value == null) {
                this._dokumentId = 0;
            } else {
                this._dokumentId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Dokument");
            }
        }
        private bool _mandantLoaded = false;
        private long _mandantId;
        [System.ComponentModel.Browsable(false)]
        public bool MandantLoaded {
            get {
                return this._mandantLoaded;
            }
            set {
                this._mandantLoaded = value;
            }
        }
        public virtual long MandantId {
            get {
                return this.Mandant?.Id ?? this._mandantId;
            }
            set {
                if ( this._mandantId != value ) {
                    this._mandantId = value;
                    this.OnPropertyChanged("MandantId");
                    this.Changed = true;
                    // Same drop-and-restore sequence as in DokumentId, for the Mandant link.
                    if (this._mandant != null && this._mandant.Id != value) {
                        this.Mandant = null;
                        this._mandantLoaded = false;
                        this._mandantId = value;
                        this.OnPropertyChanged("MandantId");
                    }
                }
            }
        }
        /// <summary>
        /// Same direct assignment as SetDokument, for the Mandant link; a null value leaves the
        /// cached Id at 0.
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged) {
            this._mandant = value;
            if (value == null) {
                this._mandantId = 0;
            } else {
                this._mandantId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Mandant");
            }
        }
        private bool _wirtschaftsjahrLoaded = false;
        private long _wirtschaftsjahrId;
        [System.ComponentModel.Browsable(false)]
        public bool WirtschaftsjahrLoaded {
            get {
                return this._wirtschaftsjahrLoaded;
            }
            set {
                this._wirtschaftsjahrLoaded = value;
            }
        }
        public virtual long WirtschaftsjahrId {
            get {
                return this.Wirtschaftsjahr?.Id ?? this._wirtschaftsjahrId;
            }
            set {
                if ( this._wirtschaftsjahrId != value ) {
                    this._wirtschaftsjahrId = value;
                    this.OnPropertyChanged("WirtschaftsjahrId");
                    this.Changed = true;
                    // Same drop-and-restore sequence as in DokumentId, for the Wirtschaftsjahr
                    // link.
                    if (this._wirtschaftsjahr != null && this._wirtschaftsjahr.Id != value) {
                        this.Wirtschaftsjahr = null;
                        this._wirtschaftsjahrLoaded = false;
                        this._wirtschaftsjahrId = value;
                        this.OnPropertyChanged("WirtschaftsjahrId");
                    }
                }
            }
        }
        /// <summary>
        /// Same direct assignment as SetDokument, for the Wirtschaftsjahr link.
        /// </summary>
        protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged) {
            this._wirtschaftsjahr = value;
            if (value == null) {
                this._wirtschaftsjahrId = 0;
            } else {
                this._wirtschaftsjahrId = value.Id;
            }
            if (raisePropertyChanged) {
                this.OnPropertyChanged("Wirtschaftsjahr");
            }
        }
        #endregion
        #region Public static methods.
        public static bool BaseObjectEquals(MandantDokument x, MandantDokument y) {
            // Passes true as the array flag and no ignoreProperty predicate, so all four values
            // are compared.
            return BaseObjectEquals(x, y, true);
        }
        public static bool BaseObjectEquals(DrariRia.MandantDokument x, DrariRia.MandantDokument y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null) {
          // The same instance, including both arguments being null, counts as equal.
          if (System.Object.ReferenceEquals(x, y)) {
            return true;
          }
          if ((x == null) || (y == null)) {
            return false;
          }
          else {
            // Compares the values through their getters, so a loaded object's Id is used over the
            // cached one. A value is skipped when ignoreProperty returns true for its name, and
            // the first mismatch falls through to false. TemporaryDbSaveFile takes no part in the
            // comparison.
            if (((ignoreProperty != null) && ignoreProperty("DokumentId")) || (x.DokumentId == y.DokumentId)) {
              if (((ignoreProperty != null) && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)) {
                if (((ignoreProperty != null) && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId == y.WirtschaftsjahrId)) {
                  return ((ignoreProperty != null) && ignoreProperty("ImportedId")) || (x.ImportedId == y.ImportedId);
                }
              }
            }
            return false;
          }
        }
        #endregion
    }
}
