/*
 * Holds a text value that links one house to one extra-field definition, as change-tracked data.
 * Both references, Haus and Zusatzfeld, are mirrored by id fields: the object setters push the id
 * through the id setters, and the id setters clear a held object whose Id no longer matches.
 * SetHaus and SetZusatzfeld write the fields directly without marking the record changed.
 * BaseObjectEquals compares the two ids and the text.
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
    public  class HausZusatzfeld : BaseObject {
        private Haus @_haus;

        private Zusatzfeld @_zusatzfeld;

        /// <summary>
        /// Free text with no format or length rule here. Null and "" are treated as different
        /// values by the setter and by equality.
        /// </summary>
        private string @_data;

        public HausZusatzfeld() {
        }

        /// <summary>
        /// The setter accepts null and then stores id 0. The Required attribute is not checked by
        /// this class.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Haus Haus {
            get {
                return this.@_haus;
            }
            set {
                // An equal value returns without an event. Otherwise the object is set first, so
                // the nested HausId setter sees a matching Id and does not clear it.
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

        /// <summary>
        /// Mirrors Haus: the object is set, then the ZusatzfeldId setter syncs the id (0 for null),
        /// then the Zusatzfeld event is raised.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Zusatzfeld Zusatzfeld {
            get {
                return this.@_zusatzfeld;
            }
            set {
                if ((this.@_zusatzfeld != value)) {
                    this.@_zusatzfeld = value;
                    this.@Changed = true;
                    this.ZusatzfeldId = ((value == null) 
                                ? 0 
                                : value.@Id);
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Zusatzfeld"));
                }
            }
        }

        public virtual string Data {
            get {
                return this.@_data;
            }
            set {
                if ((this.@_data != value)) {
                    this.@_data = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Data"));
                }
            }
        }

        /// <summary>
        /// This flag is only cleared here, by the HausId setter on an id mismatch. Setting it true
        /// is left to callers.
        /// </summary>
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
        /// Returns the held house's Id if there is one, otherwise the stored id. An equal id
        /// returns early without an event.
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
                // Example: a house with Id 3 is held and HausId is set to 4. Haus = null resets
                // the id to 0 through the nested setter, and the next lines clear the loaded flag
                // and put 4 back.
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
        /// Sets the object and id fields directly. Changed and HausLoaded stay as they are, and
        /// only the optional Haus event is raised.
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

        private bool @_zusatzfeldLoaded = false;

        private long @_zusatzfeldId;

        [Browsable(false)]
        public bool ZusatzfeldLoaded {
            get {
                return this.@_zusatzfeldLoaded;
            }
            set {
                this.@_zusatzfeldLoaded = value;
            }
        }

        /// <summary>
        /// Same rules as HausId: the held object's Id wins, an equal id returns early, and a
        /// mismatching held object is cleared before the requested id is restored.
        /// </summary>
        public virtual long ZusatzfeldId {
            get {
                return ((this.Zusatzfeld != null) 
                            ? this.Zusatzfeld.Id 
                            : this.@_zusatzfeldId);
            }
            set {
                if ((this.@_zusatzfeldId == value)) {
                    return;
                }
                this.@_zusatzfeldId = value;
                this.OnPropertyChanged("ZusatzfeldId");
                Changed = true;
                if (((this.@_zusatzfeld != null) 
                            && (this.@_zusatzfeld.Id != value))) {
                    this.Zusatzfeld = null;
                    this.@_zusatzfeldLoaded = false;
                    this.@_zusatzfeldId = value;
                    this.@OnPropertyChanged("ZusatzfeldId");
                }
            }
        }

        /// <summary>
        /// Direct write of the Zusatzfeld object and its id (0 for null), with no Changed and an
        /// optional Zusatzfeld event.
        /// </summary>
        protected internal void SetZusatzfeld(Zusatzfeld value, bool
            raisePropertyChanged) {
            this.@_zusatzfeld = value;
            if ((value == null)) {
                this.@_zusatzfeldId = 0;
            }
            else {
                this.@_zusatzfeldId = value.Id;
            }
            if (raisePropertyChanged) {
                this.@OnPropertyChanged("Zusatzfeld");
            }
        }

        /// <summary>
        /// Returns true if x is equal to y.
        /// </summary>
        public static new bool BaseObjectEquals(HausZusatzfeld x, HausZusatzfeld y) {
            // Passes no ignore filter, so both ids and Data must match.
            return BaseObjectEquals(x, y, true, ((Predicate<string>)(null)));
        }

        /// <summary>
        /// Returns true if x is equal to y.
        /// </summary>
        public static new bool BaseObjectEquals(HausZusatzfeld x, HausZusatzfeld y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty= null) {
            if ((object)x == y) {
                return true;
            }
            if (((x == null) 
                        || (y == null))) {
                return false;
            }
            // Both ids must match unless the filter skips them. Because ids are compared rather
            // than objects, unloaded and loaded records with the same Ids are equal.
            if (((((ignoreProperty != null) 
                            && ignoreProperty.Invoke("HausId")) 
                            || (x.HausId == y.HausId)) 
                            && (((ignoreProperty != null) 
                            && ignoreProperty.Invoke("ZusatzfeldId")) 
                            || (x.ZusatzfeldId == y.ZusatzfeldId)))) {
                // Data is compared by string content, so null and "" are unequal.
                return ((ignoreProperty != null) 
                            && ignoreProperty.Invoke("Data")) 
                            || (x.Data == y.Data);
            }
            return false;
        }
    }
}
