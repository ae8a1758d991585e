/*
 * Holds a dated amount and a kind for one house as change-tracked data. Setters store a differing
 * value, set Changed and raise PropertyChanged. The Haus reference is mirrored by a stored id in
 * the same way as in HausSonderkosten. BaseObjectEquals compares the house id, date, amount and
 * kind, and can skip named properties.
 */
namespace Vallalia.Hausverwaltung {
    using System;
    using System.DirectoryServices;
    using System.Drawing.Design;
    using System.Runtime;
    using System.Net.NetworkInformation;
    using System.Security.Principal;
    using System.ComponentModel;
    using System.Resources;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization.Configuration;
    using System.Security.Cryptography;
    using Vallalia.ComponentModel;

    [Serializable()]
    public  class HausWasserpreis : BaseObject {
        private Haus @_haus;

        private System.DateTime @_per;

        private decimal @_betrag;

        private HVWasserpreisart @_art;

        public HausWasserpreis() {
        }

        /// <summary>
        /// Assigns the object, then syncs the id through the HausId setter (0 for null), then
        /// raises Haus. An equal value is ignored.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Haus Haus {
            get {
                return this.@_haus;
            }
            set {
                if ((this.@_haus != value)) {
                    this.@_haus = value;
                    this.@Changed = true;
                    this.HausId = ((value == null) 
                                ? 0 
                                : value.@Id);
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Haus"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Per {
            get {
                return this.@_per;
            }
            set {
                // DateTime comparison uses ticks only, so a change of Kind alone is not recorded.
                if ((this.@_per != value)) {
                    this.@_per = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Per"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual decimal Betrag {
            get {
                return this.@_betrag;
            }
            set {
                // Decimal comparison is by numeric value, so 1.50m over 1.5m is not a change and
                // the stored scale stays.
                if ((this.@_betrag != value)) {
                    this.@_betrag = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        public virtual HVWasserpreisart Art {
            get {
                return this.@_art;
            }
            set {
                if ((this.@_art != value)) {
                    this.@_art = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Art"));
                }
            }
        }

        private bool @_hausLoaded = false;

        private long @_hausId;

        [Browsable(false)]
        public bool HausLoaded {
            get {
                return this.@_hausLoaded;
            }
            set {
                this.@_hausLoaded = value;
            }
        }

        /// <summary>
        /// Returns the held object's Id when present. Setting a different id while an object with
        /// another Id is held clears Haus and the loaded flag, then restores the requested id,
        /// because clearing Haus had reset it to 0.
        /// </summary>
        public virtual long HausId {
            get {
                return ((this.Haus != null) 
                            ? this.Haus.Id 
                            : this.@_hausId);
            }
            set {
                if ((this.@_hausId == value)) {
                    return;
                }
                this.@_hausId = value;
                this.OnPropertyChanged("HausId");
                Changed = true;
                if (((this.@_haus != null) 
                            && (this.@_haus.Id != value))) {
                    this.Haus = null;
                    this.@_hausLoaded = false;
                    this.@_hausId = value;
                    this.@OnPropertyChanged("HausId");
                }
            }
        }

        /// <summary>
        /// Writes the object and the id (0 for null) without setting Changed. It raises only the
        /// Haus event, and only when asked.
        /// </summary>
        protected internal void SetHaus(Haus value, bool
            raisePropertyChanged) {
            this.@_haus = value;
            if ((value == null)) {
                this.@_hausId = 0;
            }
            else {
                this.@_hausId = value.Id;
            }
            if (raisePropertyChanged) {
                this.@OnPropertyChanged("Haus");
            }
        }

        /// <summary>
        /// Returns true if x is equal to y.
        /// </summary>
        public static new bool BaseObjectEquals(HausWasserpreis x, HausWasserpreis y) {
            // No ignore filter is passed, so all four properties are compared.
            return BaseObjectEquals(x, y, true, ((Predicate<string>)(null)));
        }

        /// <summary>
        /// Returns true if x is equal to y.
        /// </summary>
        public static new bool BaseObjectEquals(HausWasserpreis x, HausWasserpreis y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty= null) {
            if ((object)x == y) {
                return true;
            }
            if (((x == null) 
                        || (y == null))) {
                return false;
            }
            // The comparison chain runs HausId, Per, Betrag, Art and stops at the first mismatch.
            // A property whose name the filter accepts counts as equal. Because the house is
            // compared by id, a record holding only an id matches one with a loaded house of that
            // Id.
            if ((((ignoreProperty != null) 
                            && ignoreProperty.Invoke("HausId")) 
                            || (x.HausId == y.HausId))) {
                if ((((ignoreProperty != null) 
                            && ignoreProperty.Invoke("Per")) 
                            || (x.Per == y.Per))) {
                    if ((((ignoreProperty != null) 
                                && ignoreProperty.Invoke("Betrag")) 
                                || (x.Betrag == y.Betrag))) {
                        return ((ignoreProperty != null) 
                                    && ignoreProperty.Invoke("Art")) 
                                    || (x.Art == y.Art);
                    }
                }
            }
            return false;
        }
    }
}
