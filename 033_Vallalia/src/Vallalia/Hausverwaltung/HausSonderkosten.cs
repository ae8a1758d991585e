/*
 * Holds one house's special cost entry as change-tracked data: a house and a cost item, a date,
 * six cost amounts, a remark, two yes/no flags and two share values. Each property setter stores
 * the value only when it differs, then sets Changed and raises PropertyChanged. The two
 * references, Haus and Kostenposition, each have an id field that is kept in step with the object,
 * so the record can carry an id before or without its loaded object. BaseObjectEquals compares two
 * records by these ids and by the stored values, and can be told to skip named properties.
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
    public  class HausSonderkosten : BaseObject {
        /// <summary>
        /// Loaded house object. It may be null while _hausId still holds an id, and then HausId
        /// reports the stored id.
        /// </summary>
        private Haus @_haus;

        /// <summary>
        /// Loaded cost item object. It pairs with _kostenpositionId in the same way that _haus
        /// pairs with _hausId.
        /// </summary>
        private Kostenposition @_kostenposition;

        private System.DateTime @_datumPer;

        /// <summary>
        /// The six cost amounts are independent values. Nothing in this class derives one from
        /// another or checks their sign or range.
        /// </summary>
        private decimal @_materialkosten;

        private decimal @_materialkostenVermindert;

        private decimal @_materialkostenSteuerfrei;

        private decimal @_lohnkosten;

        private decimal @_lohnkostenVermindert;

        private decimal @_lohnkostenSteuerfrei;

        private string @_bemerkung;

        private bool @_wiederkehrend;

        private bool @_istVorgetragen;

        /// <summary>
        /// Gesamtanteile and Anteil are stored as given. No ratio between them is computed or
        /// checked here, so Anteil may exceed Gesamtanteile and Gesamtanteile may be zero.
        /// </summary>
        private decimal @_gesamtanteile;

        private decimal @_anteil;

        /// <summary>
        /// Leaves every field at its default: both references null, both ids 0, all amounts 0,
        /// DatumPer at DateTime.MinValue and both loaded flags false.
        /// </summary>
        public HausSonderkosten() {
        }

        /// <summary>
        /// The setter assigns the object first and then routes the id through the HausId setter. As
        /// a result, one assignment raises HausId (if the id changed) and then Haus, and sets
        /// Changed.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Haus Haus {
            get {
                return this.@_haus;
            }
            set {
                // Assigning a value equal to the current one does nothing: no event is raised and
                // Changed is not set.
                if ((this.@_haus != value)) {
                    this.@_haus = value;
                    this.@Changed = true;
                    // At this point _haus already holds value, so inside the HausId setter the
                    // condition _haus.Id != value is false and the object is not cleared again. A
                    // null value drives the id to 0.
                    this.HausId = ((value == null) 
                                ? 0 
                                : value.@Id);
                    // The Haus notification comes after the HausId update, so a listener reacting
                    // to Haus already sees the new id.
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Haus"));
                }
            }
        }

        /// <summary>
        /// Works like Haus: the object is set first, then the KostenpositionId setter syncs the id
        /// (0 for null), then the Kostenposition notification is raised.
        /// </summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Kostenposition Kostenposition {
            get {
                return this.@_kostenposition;
            }
            set {
                if ((this.@_kostenposition != value)) {
                    this.@_kostenposition = value;
                    this.@Changed = true;
                    this.KostenpositionId = ((value == null) 
                                ? 0 
                                : value.@Id);
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Kostenposition"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime DatumPer {
            get {
                return this.@_datumPer;
            }
            set {
                // DateTime inequality compares ticks only. Assigning the same instant with a
                // different Kind is therefore not seen as a change and keeps the old Kind.
                if ((this.@_datumPer != value)) {
                    this.@_datumPer = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("DatumPer"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Materialkosten {
            get {
                return this.@_materialkosten;
            }
            set {
                // Decimal inequality compares numeric value. Setting 10.00m over a stored 10m is
                // not a change, so the old scale stays and nothing is raised. The same holds for
                // the other amount setters.
                if ((this.@_materialkosten != value)) {
                    this.@_materialkosten = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Materialkosten"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal MaterialkostenVermindert {
            get {
                return this.@_materialkostenVermindert;
            }
            set {
                if ((this.@_materialkostenVermindert != value)) {
                    this.@_materialkostenVermindert = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("MaterialkostenVermindert"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal MaterialkostenSteuerfrei {
            get {
                return this.@_materialkostenSteuerfrei;
            }
            set {
                if ((this.@_materialkostenSteuerfrei != value)) {
                    this.@_materialkostenSteuerfrei = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("MaterialkostenSteuerfrei"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Lohnkosten {
            get {
                return this.@_lohnkosten;
            }
            set {
                if ((this.@_lohnkosten != value)) {
                    this.@_lohnkosten = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Lohnkosten"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal LohnkostenVermindert {
            get {
                return this.@_lohnkostenVermindert;
            }
            set {
                if ((this.@_lohnkostenVermindert != value)) {
                    this.@_lohnkostenVermindert = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("LohnkostenVermindert"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal LohnkostenSteuerfrei {
            get {
                return this.@_lohnkostenSteuerfrei;
            }
            set {
                if ((this.@_lohnkostenSteuerfrei != value)) {
                    this.@_lohnkostenSteuerfrei = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("LohnkostenSteuerfrei"));
                }
            }
        }

        public virtual string Bemerkung {
            get {
                return this.@_bemerkung;
            }
            set {
                // String inequality compares content, but null and "" differ. Switching between
                // them raises a change.
                if ((this.@_bemerkung != value)) {
                    this.@_bemerkung = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Wiederkehrend {
            get {
                return this.@_wiederkehrend;
            }
            set {
                if ((this.@_wiederkehrend != value)) {
                    this.@_wiederkehrend = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Wiederkehrend"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool IstVorgetragen {
            get {
                return this.@_istVorgetragen;
            }
            set {
                if ((this.@_istVorgetragen != value)) {
                    this.@_istVorgetragen = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("IstVorgetragen"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Gesamtanteile {
            get {
                return this.@_gesamtanteile;
            }
            set {
                if ((this.@_gesamtanteile != value)) {
                    this.@_gesamtanteile = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Gesamtanteile"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Anteil {
            get {
                return this.@_anteil;
            }
            set {
                if ((this.@_anteil != value)) {
                    this.@_anteil = value;
                    this.@Changed = true;
                    this.@OnPropertyChanged(new PropertyChangedEventArgs("Anteil"));
                }
            }
        }

        /// <summary>
        /// This flag is only written through HausLoaded and is cleared when HausId is set to an id
        /// that does not match the held object. This class never sets it to true.
        /// </summary>
        private bool @_hausLoaded = false;

        /// <summary>
        /// Id used when no Haus object is held. The Haus setter and SetHaus keep it equal to the
        /// object's Id (0 for null).
        /// </summary>
        private long @_hausId;

        /// <summary>
        /// Plain flag: setting it raises no event and does not touch Changed.
        /// </summary>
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
        /// The getter prefers the held object's Id and falls back to the stored id only when Haus
        /// is null.
        /// </summary>
        public virtual long HausId {
            get {
                return ((this.Haus != null) 
                            ? this.Haus.Id 
                            : this.@_hausId);
            }
            set {
                // Equal ids return at once, with no event and no Changed.
                if ((this.@_hausId == value)) {
                    return;
                }
                this.@_hausId = value;
                this.OnPropertyChanged("HausId");
                Changed = true;
                // Example: a Haus with Id 5 is held and HausId is set to 7. _hausId becomes 7, and
                // then Haus = null runs the Haus setter. That setter sets HausId to 0, which
                // rewrites _hausId to 0 and raises HausId again.
                if (((this.@_haus != null) 
                            && (this.@_haus.Id != value))) {
                    this.Haus = null;
                    this.@_hausLoaded = false;
                    // This restores the requested id, 7 in the example, after clearing Haus reset
                    // it to 0. Without this line the record would end with id 0. Listeners see
                    // HausId raised for 7, 0 and 7.
                    this.@_hausId = value;
                    this.@OnPropertyChanged("HausId");
                }
            }
        }

        /// <summary>
        /// Sets the object and id fields directly, bypassing the property setters. Changed stays
        /// untouched, no HausId event is raised, HausLoaded is not changed, and the Haus event is
        /// raised only when asked.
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
        /// Same pattern as _hausLoaded: it is cleared by the KostenpositionId setter on an id
        /// mismatch and otherwise only written through KostenpositionLoaded.
        /// </summary>
        private bool @_kostenpositionLoaded = false;

        private long @_kostenpositionId;

        [Browsable(false)]
        public bool KostenpositionLoaded {
            get {
                return this.@_kostenpositionLoaded;
            }
            set {
                this.@_kostenpositionLoaded = value;
            }
        }

        /// <summary>
        /// Getter and setter mirror HausId. A loaded Kostenposition's Id wins, and the setter
        /// clears a held object whose Id differs.
        /// </summary>
        public virtual long KostenpositionId {
            get {
                return ((this.Kostenposition != null) 
                            ? this.Kostenposition.Id 
                            : this.@_kostenpositionId);
            }
            set {
                if ((this.@_kostenpositionId == value)) {
                    return;
                }
                this.@_kostenpositionId = value;
                this.OnPropertyChanged("KostenpositionId");
                Changed = true;
                if (((this.@_kostenposition != null) 
                            && (this.@_kostenposition.Id != value))) {
                    this.Kostenposition = null;
                    this.@_kostenpositionLoaded = false;
                    // Restores the requested id after Kostenposition = null has driven
                    // _kostenpositionId to 0 through the nested setter call.
                    this.@_kostenpositionId = value;
                    this.@OnPropertyChanged("KostenpositionId");
                }
            }
        }

        /// <summary>
        /// Direct field write, as in SetHaus: the id follows the object (0 for null), Changed is
        /// not set, and only the optional Kostenposition event is raised.
        /// </summary>
        protected internal void SetKostenposition(Kostenposition
            value, bool raisePropertyChanged) {
            this.@_kostenposition = value;
            if ((value == null)) {
                this.@_kostenpositionId = 0;
            }
            else {
                this.@_kostenpositionId = value.Id;
            }
            if (raisePropertyChanged) {
                this.@OnPropertyChanged("Kostenposition");
            }
        }

        /// <summary>
        /// Returns true if x is equal to y.
        /// </summary>
        public static new bool BaseObjectEquals(HausSonderkosten x, HausSonderkosten y) {
            // Calls the full overload with no ignore filter, so every compared property must
            // match.
            return BaseObjectEquals(x, y, true, ((Predicate<string>)(null)));
        }

        /// <summary>
        /// Returns true if x is equal to y.
        /// </summary>
        public static new bool BaseObjectEquals(HausSonderkosten x, HausSonderkosten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty= null) {
            // The reference check returns true both for the same instance and for two nulls.
            if ((object)x == y) {
                return true;
            }
            if (((x == null) 
                        || (y == null))) {
                return false;
            }
            // The references are compared by id, not by object. A record holding only an id equals
            // one holding a loaded object with that Id. When ignoreProperty returns true for a
            // name, that property counts as equal. The filter is called only for properties that
            // are reached, in this order, and the first mismatch stops the chain.
            if (((((ignoreProperty != null) 
                            && ignoreProperty.Invoke("HausId")) 
                            || (x.HausId == y.HausId)) 
                            && (((ignoreProperty != null) 
                            && ignoreProperty.Invoke("KostenpositionId")) 
                            || (x.KostenpositionId == y.KostenpositionId)))) {
                if ((((ignoreProperty != null) 
                            && ignoreProperty.Invoke("DatumPer")) 
                            || (x.DatumPer == y.DatumPer))) {
                    if ((((ignoreProperty != null) 
                                && ignoreProperty.Invoke("Materialkosten")) 
                                || (x.Materialkosten == y.Materialkosten))) {
                        if ((((ignoreProperty != null) 
                                    && ignoreProperty.Invoke("MaterialkostenVermindert")) 
                                    || (x.MaterialkostenVermindert == y.MaterialkostenVermindert))) {
                            if ((((ignoreProperty != null) 
                                        && ignoreProperty.Invoke("MaterialkostenSteuerfrei")) 
                                        || (x.MaterialkostenSteuerfrei == y.MaterialkostenSteuerfrei))) {
                                if ((((ignoreProperty != null) 
                                            && ignoreProperty.Invoke("Lohnkosten")) 
                                            || (x.Lohnkosten == y.Lohnkosten))) {
                                    if ((((ignoreProperty != null) 
                                                && ignoreProperty.Invoke("LohnkostenVermindert")) 
                                                || (x.LohnkostenVermindert == y.LohnkostenVermindert))) {
                                        if ((((ignoreProperty != null) 
                                                    && ignoreProperty.Invoke("LohnkostenSteuerfrei")) 
                                                    || (x.LohnkostenSteuerfrei == y.LohnkostenSteuerfrei))) {
                                            // String equality compares content, so a null remark
                                            // and an empty remark make the records unequal.
                                            if ((((ignoreProperty != null) 
                                                        && ignoreProperty.Invoke("Bemerkung")) 
                                                        || (x.Bemerkung == y.Bemerkung))) {
                                                if ((((ignoreProperty != null) 
                                                            && ignoreProperty.Invoke("Wiederkehrend")) 
                                                            || (x.Wiederkehrend == y.Wiederkehrend))) {
                                                    if ((((ignoreProperty != null) 
                                                                && ignoreProperty.Invoke("IstVorgetragen")) 
                                                                || (x.IstVorgetragen == y.IstVorgetragen))) {
                                                        if ((((ignoreProperty != null) 
                                                                    && ignoreProperty.Invoke("Gesamtanteile")) 
                                                                    || (x.Gesamtanteile == y.Gesamtanteile))) {
                                                            // Anteil is the last property, so its result decides
                                                            // the outcome once all the earlier properties
                                                            // matched or were skipped.
                                                            return ((ignoreProperty != null) 
                                                                        && ignoreProperty.Invoke("Anteil")) 
                                                                        || (x.Anteil == y.Anteil);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when any compared property differs.
            return false;
        }
    }
}
