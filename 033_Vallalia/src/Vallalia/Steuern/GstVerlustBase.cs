/*
 * Holds one row of the GstVerlust loss table as a change-tracked object: a reference to the owning
 * GstBerechnungBase, plus decimal amounts, enum capture modes paired with amounts, and two yes/no
 * flags. Every setter first compares the new value with the stored one and does nothing on
 * equality. On a real change it stores the value, sets the inherited Changed flag and raises
 * PropertyChanged with the property's name. The owner is kept twice, as an object reference and as
 * a numeric id; the Berechnung setter, the BerechnungId setter and SetBerechnung keep the two in
 * step. BaseObjectEquals compares two rows value by value, taking the owner by id rather than by
 * reference.
 */
namespace Vallalia.Steuern {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Xml.Serialization;
    using Vallalia.ComponentModel;
    using Vallalia.Framework;
    using Vallalia.Framework.Collections;

        /// <summary>
        ///   Klasse für GstVerlustBase. Enthaelt alle Werte und Services einer Zeile der Tabelle GstVerlust.
        /// </summary>
    [Serializable()]
    public class GstVerlustBase : BaseObject {

        #region Member fields
        /// <summary>
        /// Object reference to the owning calculation; it is paired with _berechnungId further
        /// down, and the Berechnung setter, the BerechnungId setter and SetBerechnung each update
        /// both together.
        /// </summary>
        private Vallalia.Steuern.GstBerechnungBase _berechnung;
        /// <summary>
        /// Decimal amounts start at 0m and accept any decimal, negatives included; no setter in
        /// this class checks sign or range.
        /// </summary>
        private System.Decimal _verlustvortrag;
        private System.Decimal _verlustRechtsformwechsel;
        private System.Decimal _verlustEinbringung;
        private System.Decimal _verlustAnwachsungOrgangesellschaft;
        private System.Decimal _verlustUebernahmeBGA;
        private System.Decimal _verlustWegSpaltungVorjahre;
        private System.Decimal _verlustWegSpaltunglfdJahr;
        /// <summary>
        /// Enum capture modes start at the enum's zero value; each one is declared just before the
        /// amount field it belongs with, and the two are stored independently.
        /// </summary>
        private Vallalia.GstVerlustErfassungsart _verlustWeg8cSolmeRexGVorjahreErfass;
        private System.Decimal _verlustWeg8cSolmeRexGVorjahreWert;
        private Vallalia.GstVerlustErfassungsart _verlustWeg8cSolmeRexGlfdJahrErfass;
        private System.Decimal _verlustWeg8cSolmeRexGlfdJahrWert;
        private Vallalia.GstVerlustErfassungsart _verlustWeg8cSolmeRexGVorjahreMuErfass;
        private System.Decimal _verlustWeg8cSolmeRexGVorjahreMuWert;
        private Vallalia.GstVerlustErfassungsart _verlustWeg8cSolmeRexGlfdJahrMuErfass;
        private System.Decimal _verlustWeg8cSolmeRexGlfdJahrMuWert;
        private System.Decimal _verlustAusgGesVorjahr;
        private Vallalia.GstVerlustErfassungsart _verlustAusgGeslfdJahrErfass;
        private System.Decimal _verlustAusgGeslfdJahrWert;
        private Vallalia.GstVerlustErfassungsart _anteilGewerbeertragGesNeulfdJahrErfass;
        private System.Decimal _anteilGewerbeertragGesNeulfdJahrWert;
        private System.Decimal _verlustKuerzAendGesBestand;
        private System.Decimal _verlustAnsatz10Satz2;
        /// <summary>
        /// Boolean flags start false until assigned.
        /// </summary>
        private System.Boolean _abgabeAnlageMu;
        private System.Decimal _anteilGewerbeertragMUohneVerlust;
        private System.Boolean _mitunternehmerDetail;
        private System.Decimal _verlustVortragTeilbetrieb;
        private System.Decimal _verlustVortragTeilbetriebProzent;
        private System.Decimal _abgabeGewinn18Abs3UmwStg;
        private System.Decimal _verlustKuerzungHoechstbetrag10aS1Gewstg;
        private System.Decimal _verlustabzug10aS2Gewstg;
        #endregion Member fields

        #region Constructors
        /// <summary>
        ///   Konstruktor der Klasse GstVerlustBase.
        /// </summary>
        public GstVerlustBase() {
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        ///   The Berechnung.
        /// </summary>
        [Required(true)]
        [DefaultValue(null)]
        public virtual GstBerechnungBase Berechnung {
            get {
                return this._berechnung;
            }
            set {
                // The check is by reference, not by Id, so assigning a different instance that
                // carries the same Id still counts as a change and marks the row Changed.
                if (!object.ReferenceEquals(this._berechnung, value)) {
                    this._berechnung = value;
                    // Changed is set before the id is synced and the event is raised, so listeners
                    // already see the row as modified.
                    this.Changed = true;
                    // Syncs the stored id through the BerechnungId setter: a non-null object
                    // supplies its Id, and null resets the id to 0. Because _berechnung already
                    // holds the new object at this point, that setter's mismatch branch cannot
                    // fire for this call. Example: assigning an object with Id 12 over a stored id
                    // of 5 only moves _berechnungId to 12.
                    this.BerechnungId = (value != null ? value.Id : 0);
                    // Only "Berechnung" is announced; the id change made just above raises no
                    // event of its own.
                    OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
                }
            }
        }
        /// <summary>
        ///   The Verlustvortrag.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal Verlustvortrag {
            get {
                return this._verlustvortrag;
            }
            set {
                // The same guard is used by every value property below. An equal value returns
                // without touching Changed or raising an event, so writing back an unchanged value
                // leaves the row clean. For decimals the comparison is numeric, so assigning 1.00m
                // over 1.0m is no change, and the stored value keeps its old scale.
                if (this._verlustvortrag != value) {
                    this._verlustvortrag = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Verlustvortrag"));
                }
            }
        }
        /// <summary>
        ///   The VerlustRechtsformwechsel.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustRechtsformwechsel {
            get {
                return this._verlustRechtsformwechsel;
            }
            set {
                if (this._verlustRechtsformwechsel != value) {
                    this._verlustRechtsformwechsel = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustRechtsformwechsel"));
                }
            }
        }
        /// <summary>
        ///   The VerlustEinbringung.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustEinbringung {
            get {
                return this._verlustEinbringung;
            }
            set {
                if (this._verlustEinbringung != value) {
                    this._verlustEinbringung = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustEinbringung"));
                }
            }
        }
        /// <summary>
        ///   The VerlustAnwachsungOrgangesellschaft.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustAnwachsungOrgangesellschaft {
            get {
                return this._verlustAnwachsungOrgangesellschaft;
            }
            set {
                if (this._verlustAnwachsungOrgangesellschaft != value) {
                    this._verlustAnwachsungOrgangesellschaft = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustAnwachsungOrgangesellschaft"));
                }
            }
        }
        /// <summary>
        ///   The VerlustUebernahmeBGA.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustUebernahmeBGA {
            get {
                return this._verlustUebernahmeBGA;
            }
            set {
                if (this._verlustUebernahmeBGA != value) {
                    this._verlustUebernahmeBGA = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustUebernahmeBGA"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWegSpaltungVorjahre.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustWegSpaltungVorjahre {
            get {
                return this._verlustWegSpaltungVorjahre;
            }
            set {
                if (this._verlustWegSpaltungVorjahre != value) {
                    this._verlustWegSpaltungVorjahre = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWegSpaltungVorjahre"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWegSpaltunglfdJahr.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustWegSpaltunglfdJahr {
            get {
                return this._verlustWegSpaltunglfdJahr;
            }
            set {
                if (this._verlustWegSpaltunglfdJahr != value) {
                    this._verlustWegSpaltunglfdJahr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWegSpaltunglfdJahr"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWeg8cSolmeRexGVorjahreErfass.
        /// </summary>
        public virtual Vallalia.GstVerlustErfassungsart VerlustWeg8cSolmeRexGVorjahreErfass {
            get {
                return this._verlustWeg8cSolmeRexGVorjahreErfass;
            }
            set {
                // Enum values are compared by their underlying number; a value cast from an
                // integer that matches no declared member is accepted and stored like any other.
                if (this._verlustWeg8cSolmeRexGVorjahreErfass != value) {
                    this._verlustWeg8cSolmeRexGVorjahreErfass = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWeg8cSolmeRexGVorjahreErfass"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWeg8cSolmeRexGVorjahreWert.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustWeg8cSolmeRexGVorjahreWert {
            get {
                return this._verlustWeg8cSolmeRexGVorjahreWert;
            }
            set {
                // Holds the amount that goes with VerlustWeg8cSolmeRexGVorjahreErfass. The two are set
                // independently, and neither setter validates against the other.
                if (this._verlustWeg8cSolmeRexGVorjahreWert != value) {
                    this._verlustWeg8cSolmeRexGVorjahreWert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWeg8cSolmeRexGVorjahreWert"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWeg8cSolmeRexGlfdJahrErfass.
        /// </summary>
        public virtual Vallalia.GstVerlustErfassungsart VerlustWeg8cSolmeRexGlfdJahrErfass {
            get {
                return this._verlustWeg8cSolmeRexGlfdJahrErfass;
            }
            set {
                // Pairs with VerlustWeg8cSolmeRexGlfdJahrWert. The mode is stored without checking the
                // amount.
                if (this._verlustWeg8cSolmeRexGlfdJahrErfass != value) {
                    this._verlustWeg8cSolmeRexGlfdJahrErfass = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWeg8cSolmeRexGlfdJahrErfass"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWeg8cSolmeRexGlfdJahrWert.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustWeg8cSolmeRexGlfdJahrWert {
            get {
                return this._verlustWeg8cSolmeRexGlfdJahrWert;
            }
            set {
                // Pairs with VerlustWeg8cSolmeRexGlfdJahrErfass in the same way. Changing one does not
                // touch the other.
                if (this._verlustWeg8cSolmeRexGlfdJahrWert != value) {
                    this._verlustWeg8cSolmeRexGlfdJahrWert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWeg8cSolmeRexGlfdJahrWert"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWeg8cSolmeRexGVorjahreMuErfass.
        /// </summary>
        public virtual Vallalia.GstVerlustErfassungsart VerlustWeg8cSolmeRexGVorjahreMuErfass {
            get {
                return this._verlustWeg8cSolmeRexGVorjahreMuErfass;
            }
            set {
                if (this._verlustWeg8cSolmeRexGVorjahreMuErfass != value) {
                    this._verlustWeg8cSolmeRexGVorjahreMuErfass = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWeg8cSolmeRexGVorjahreMuErfass"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWeg8cSolmeRexGVorjahreMuWert.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustWeg8cSolmeRexGVorjahreMuWert {
            get {
                return this._verlustWeg8cSolmeRexGVorjahreMuWert;
            }
            set {
                // Partner-level counterpart of VerlustWeg8cSolmeRexGVorjahreWert. It is stored
                // separately, and equality compares both.
                if (this._verlustWeg8cSolmeRexGVorjahreMuWert != value) {
                    this._verlustWeg8cSolmeRexGVorjahreMuWert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWeg8cSolmeRexGVorjahreMuWert"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWeg8cSolmeRexGlfdJahrMuErfass.
        /// </summary>
        public virtual Vallalia.GstVerlustErfassungsart VerlustWeg8cSolmeRexGlfdJahrMuErfass {
            get {
                return this._verlustWeg8cSolmeRexGlfdJahrMuErfass;
            }
            set {
                // Partner-level current-year mode. It is independent of
                // VerlustWeg8cSolmeRexGlfdJahrErfass.
                if (this._verlustWeg8cSolmeRexGlfdJahrMuErfass != value) {
                    this._verlustWeg8cSolmeRexGlfdJahrMuErfass = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWeg8cSolmeRexGlfdJahrMuErfass"));
                }
            }
        }
        /// <summary>
        ///   The VerlustWeg8cSolmeRexGlfdJahrMuWert.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustWeg8cSolmeRexGlfdJahrMuWert {
            get {
                return this._verlustWeg8cSolmeRexGlfdJahrMuWert;
            }
            set {
                // Partner-level counterpart of VerlustWeg8cSolmeRexGlfdJahrWert. It is stored
                // separately, and equality compares both.
                if (this._verlustWeg8cSolmeRexGlfdJahrMuWert != value) {
                    this._verlustWeg8cSolmeRexGlfdJahrMuWert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustWeg8cSolmeRexGlfdJahrMuWert"));
                }
            }
        }
        /// <summary>
        ///   The VerlustAusgGesVorjahr.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustAusgGesVorjahr {
            get {
                return this._verlustAusgGesVorjahr;
            }
            set {
                if (this._verlustAusgGesVorjahr != value) {
                    this._verlustAusgGesVorjahr = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustAusgGesVorjahr"));
                }
            }
        }
        /// <summary>
        ///   The VerlustAusgGeslfdJahrErfass.
        /// </summary>
        public virtual Vallalia.GstVerlustErfassungsart VerlustAusgGeslfdJahrErfass {
            get {
                return this._verlustAusgGeslfdJahrErfass;
            }
            set {
                // This is the capture mode for VerlustAusgGeslfdJahrWert. As with the other
                // Erfass/Wert pairs, setting the mode leaves the amount untouched, and the reverse
                // holds too.
                if (this._verlustAusgGeslfdJahrErfass != value) {
                    this._verlustAusgGeslfdJahrErfass = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustAusgGeslfdJahrErfass"));
                }
            }
        }
        /// <summary>
        ///   The VerlustAusgGeslfdJahrWert.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustAusgGeslfdJahrWert {
            get {
                return this._verlustAusgGeslfdJahrWert;
            }
            set {
                if (this._verlustAusgGeslfdJahrWert != value) {
                    this._verlustAusgGeslfdJahrWert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustAusgGeslfdJahrWert"));
                }
            }
        }
        /// <summary>
        ///   The AnteilGewerbeertragGesNeulfdJahrErfass.
        /// </summary>
        public virtual Vallalia.GstVerlustErfassungsart AnteilGewerbeertragGesNeulfdJahrErfass {
            get {
                return this._anteilGewerbeertragGesNeulfdJahrErfass;
            }
            set {
                // This is the capture mode for AnteilGewerbeertragGesNeulfdJahrWert; neither
                // setter of the pair reads or resets the other field.
                if (this._anteilGewerbeertragGesNeulfdJahrErfass != value) {
                    this._anteilGewerbeertragGesNeulfdJahrErfass = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnteilGewerbeertragGesNeulfdJahrErfass"));
                }
            }
        }
        /// <summary>
        ///   The AnteilGewerbeertragGesNeulfdJahrWert.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal AnteilGewerbeertragGesNeulfdJahrWert {
            get {
                return this._anteilGewerbeertragGesNeulfdJahrWert;
            }
            set {
                if (this._anteilGewerbeertragGesNeulfdJahrWert != value) {
                    this._anteilGewerbeertragGesNeulfdJahrWert = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnteilGewerbeertragGesNeulfdJahrWert"));
                }
            }
        }
        /// <summary>
        ///   The VerlustKuerzAendGesBestand.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustKuerzAendGesBestand {
            get {
                return this._verlustKuerzAendGesBestand;
            }
            set {
                if (this._verlustKuerzAendGesBestand != value) {
                    this._verlustKuerzAendGesBestand = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustKuerzAendGesBestand"));
                }
            }
        }
        /// <summary>
        ///   The VerlustAnsatz10Satz2.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustAnsatz10Satz2 {
            get {
                return this._verlustAnsatz10Satz2;
            }
            set {
                if (this._verlustAnsatz10Satz2 != value) {
                    this._verlustAnsatz10Satz2 = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustAnsatz10Satz2"));
                }
            }
        }
        /// <summary>
        /// The TypeConverter attribute makes TypeDescriptor-based consumers, such as property
        /// grids, convert this flag through JaNeinConverter instead of the default Boolean
        /// converter.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual System.Boolean AbgabeAnlageMu {
            get {
                return this._abgabeAnlageMu;
            }
            set {
                if (this._abgabeAnlageMu != value) {
                    this._abgabeAnlageMu = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbgabeAnlageMu"));
                }
            }
        }
        /// <summary>
        ///   The AnteilGewerbeertragMUohneVerlust.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal AnteilGewerbeertragMUohneVerlust {
            get {
                return this._anteilGewerbeertragMUohneVerlust;
            }
            set {
                if (this._anteilGewerbeertragMUohneVerlust != value) {
                    this._anteilGewerbeertragMUohneVerlust = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnteilGewerbeertragMUohneVerlust"));
                }
            }
        }
        /// <summary>
        ///   The MitunternehmerDetail.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual System.Boolean MitunternehmerDetail {
            get {
                return this._mitunternehmerDetail;
            }
            set {
                // Like AbgabeAnlageMu, this flag is only stored and compared. Nothing in this
                // class reads it to choose between the Mu fields and their counterparts.
                if (this._mitunternehmerDetail != value) {
                    this._mitunternehmerDetail = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("MitunternehmerDetail"));
                }
            }
        }
        /// <summary>
        ///   The VerlustVortragTeilbetrieb.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustVortragTeilbetrieb {
            get {
                return this._verlustVortragTeilbetrieb;
            }
            set {
                if (this._verlustVortragTeilbetrieb != value) {
                    this._verlustVortragTeilbetrieb = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustVortragTeilbetrieb"));
                }
            }
        }
        /// <summary>
        ///   The VerlustVortragTeilbetriebProzent.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustVortragTeilbetriebProzent {
            get {
                return this._verlustVortragTeilbetriebProzent;
            }
            set {
                // No range check is applied here, and nothing in this class derives this value
                // from VerlustVortragTeilbetrieb or applies it to that amount.
                if (this._verlustVortragTeilbetriebProzent != value) {
                    this._verlustVortragTeilbetriebProzent = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustVortragTeilbetriebProzent"));
                }
            }
        }
        /// <summary>
        ///   The AbgabeGewinn18Abs3UmwStg.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal AbgabeGewinn18Abs3UmwStg {
            get {
                return this._abgabeGewinn18Abs3UmwStg;
            }
            set {
                if (this._abgabeGewinn18Abs3UmwStg != value) {
                    this._abgabeGewinn18Abs3UmwStg = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbgabeGewinn18Abs3UmwStg"));
                }
            }
        }
        /// <summary>
        ///   The VerlustKuerzungHoechstbetrag10aS1Gewstg.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal VerlustKuerzungHoechstbetrag10aS1Gewstg {
            get {
                return this._verlustKuerzungHoechstbetrag10aS1Gewstg;
            }
            set {
                // No method in this class computes this amount from other fields; it holds
                // whatever was last assigned.
                if (this._verlustKuerzungHoechstbetrag10aS1Gewstg != value) {
                    this._verlustKuerzungHoechstbetrag10aS1Gewstg = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VerlustKuerzungHoechstbetrag10aS1Gewstg"));
                }
            }
        }
        /// <summary>
        ///   The Verlustabzug10aS2Gewstg.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual System.Decimal Verlustabzug10aS2Gewstg {
            get {
                return this._verlustabzug10aS2Gewstg;
            }
            set {
                if (this._verlustabzug10aS2Gewstg != value) {
                    this._verlustabzug10aS2Gewstg = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Verlustabzug10aS2Gewstg"));
                }
            }
        }

        #endregion Public Properties

        #region Methods and logic

        #region Hilfsfunktionen
        /// <summary>
        /// The flag is set only through the BerechnungLoaded setter and cleared only in the
        /// BerechnungId setter when a mismatching object is dropped. SetBerechnung and the
        /// Berechnung setter leave it unchanged.
        /// </summary>
        private bool _berechnungLoaded = false;
        /// <summary>
        ///   Kennzeichnet, ob das OM 'Berechnung' bereits nachgelesen wurde.
        /// </summary>
        [Browsable(false)]
        public bool BerechnungLoaded {
            get {
                return this._berechnungLoaded;
            }
            // Being protected internal, this setter limits who can mark the reference as loaded to
            // this assembly and to derived classes.
            protected internal set {
                this._berechnungLoaded = value;
            }
        }
        /// <summary>
        /// Id of the owning calculation; it is what BerechnungId returns while no object is
        /// attached. 0 stands for none, because both the Berechnung setter and SetBerechnung write
        /// 0 for a null object.
        /// </summary>
        private long _berechnungId = 0;
        public long BerechnungId {
            get {
                // The getter prefers the attached object's live Id over the stored field, so if
                // the two ever differ, callers see the object's Id.
                if (this.Berechnung == null) {
                    return this._berechnungId;
                } else {
                    return this.Berechnung.Id;
                }
            }
            set {
                // The guard compares with the stored field, not with the getter's result, so the
                // decision rests on _berechnungId even while an object is attached.
                if (this._berechnungId != value) {
                    this._berechnungId = value;
                    this.Changed = true;
                    // With no object attached, only the stored id changes. An attached object
                    // whose Id already equals the new value is kept as it is.
                    if (this._berechnung != null) {
                        if (this._berechnung.Id != value) {
                            // Drops the mismatching object through the property setter, which
                            // raises PropertyChanged for Berechnung and re-enters this setter with
                            // 0. Trace: stored id 5, attached object Id 5, new value 7. First
                            // _berechnungId becomes 7, then the nested call sets it to 0.
                            this.Berechnung = null;
                            // After the mismatching object is dropped, BerechnungLoaded no longer
                            // reports a loaded reference.
                            this._berechnungLoaded = false;
                            // Restores the requested id after the nested call reset it to 0.
                            // Without this line the trace above would end with _berechnungId at 0
                            // instead of 7.
                            this._berechnungId = value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Attaches an object without the Berechnung setter's reference check and without setting
        /// Changed, so a row can be linked without appearing modified. The PropertyChanged event is
        /// optional, and BerechnungLoaded is left as it was.
        /// </summary>
        protected internal void SetBerechnung(GstBerechnungBase value, bool raisePropertyChanged) {
            this._berechnung = value;
            // Writes the id field directly, bypassing the BerechnungId setter and its mismatch
            // handling. A null object gives 0; otherwise the field takes the object's Id at the
            // moment of the call.
            if (value == null) {
                this._berechnungId = 0;
            } else {
                this._berechnungId = value.Id;
            }
            // When this is false, listeners get no notification that the link changed.
            if (raisePropertyChanged) {
                this.OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
            }
        }
        #endregion

        /// <summary>
        ///   Static helper method to compare two GstVerlust for equality by value.
        /// </summary>
        public static bool BaseObjectEquals(GstVerlustBase x, GstVerlustBase y) {
            // Both arguments are required: a null on either side throws instead of returning
            // false. x is checked first, so when both are null the exception names x.
            if (x == null) {
                throw new System.ArgumentNullException("x");
            }
            if (y == null) {
                throw new System.ArgumentNullException("y");
            }
            // The owner is compared through BerechnungId. A row with an attached object therefore
            // equals a row that holds only the same stored id, and different instances with the
            // same Id also match. Every value property is compared, and the && chain stops at the
            // first difference. Changed and BerechnungLoaded are not compared. A property added to
            // the class must be added here as well, or equality will ignore it. Decimals compare
            // numerically, so 5m and 5.00m match.
            return ((x.BerechnungId == y.BerechnungId)
                        && ((x.Verlustvortrag == y.Verlustvortrag)
                        && ((x.VerlustRechtsformwechsel == y.VerlustRechtsformwechsel)
                        && ((x.VerlustEinbringung == y.VerlustEinbringung)
                        && ((x.VerlustAnwachsungOrgangesellschaft == y.VerlustAnwachsungOrgangesellschaft)
                        && ((x.VerlustUebernahmeBGA == y.VerlustUebernahmeBGA)
                        && ((x.VerlustWegSpaltungVorjahre == y.VerlustWegSpaltungVorjahre)
                        && ((x.VerlustWegSpaltunglfdJahr == y.VerlustWegSpaltunglfdJahr)
                        && ((x.VerlustWeg8cSolmeRexGVorjahreErfass == y.VerlustWeg8cSolmeRexGVorjahreErfass)
                        && ((x.VerlustWeg8cSolmeRexGVorjahreWert == y.VerlustWeg8cSolmeRexGVorjahreWert)
                        && ((x.VerlustWeg8cSolmeRexGlfdJahrErfass == y.VerlustWeg8cSolmeRexGlfdJahrErfass)
                        && ((x.VerlustWeg8cSolmeRexGlfdJahrWert == y.VerlustWeg8cSolmeRexGlfdJahrWert)
                        && ((x.VerlustWeg8cSolmeRexGVorjahreMuErfass == y.VerlustWeg8cSolmeRexGVorjahreMuErfass)
                        && ((x.VerlustWeg8cSolmeRexGVorjahreMuWert == y.VerlustWeg8cSolmeRexGVorjahreMuWert)
                        && ((x.VerlustWeg8cSolmeRexGlfdJahrMuErfass == y.VerlustWeg8cSolmeRexGlfdJahrMuErfass)
                        && ((x.VerlustWeg8cSolmeRexGlfdJahrMuWert == y.VerlustWeg8cSolmeRexGlfdJahrMuWert)
                        && ((x.VerlustAusgGesVorjahr == y.VerlustAusgGesVorjahr)
                        && ((x.VerlustAusgGeslfdJahrErfass == y.VerlustAusgGeslfdJahrErfass)
                        && ((x.VerlustAusgGeslfdJahrWert == y.VerlustAusgGeslfdJahrWert)
                        && ((x.AnteilGewerbeertragGesNeulfdJahrErfass == y.AnteilGewerbeertragGesNeulfdJahrErfass)
                        && ((x.AnteilGewerbeertragGesNeulfdJahrWert == y.AnteilGewerbeertragGesNeulfdJahrWert)
                        && ((x.VerlustKuerzAendGesBestand == y.VerlustKuerzAendGesBestand)
                        && ((x.VerlustAnsatz10Satz2 == y.VerlustAnsatz10Satz2)
                        && ((x.AbgabeAnlageMu == y.AbgabeAnlageMu)
                        && ((x.AnteilGewerbeertragMUohneVerlust == y.AnteilGewerbeertragMUohneVerlust)
                        && ((x.MitunternehmerDetail == y.MitunternehmerDetail)
                        && ((x.VerlustVortragTeilbetrieb == y.VerlustVortragTeilbetrieb)
                        && ((x.VerlustVortragTeilbetriebProzent == y.VerlustVortragTeilbetriebProzent)
                        && ((x.AbgabeGewinn18Abs3UmwStg == y.AbgabeGewinn18Abs3UmwStg)
                        && ((x.VerlustKuerzungHoechstbetrag10aS1Gewstg == y.VerlustKuerzungHoechstbetrag10aS1Gewstg)
                        && (x.Verlustabzug10aS2Gewstg == y.Verlustabzug10aS2Gewstg)))))))))))))))))))))))))))))));
        }

        #endregion Methods and logic

    }
}
