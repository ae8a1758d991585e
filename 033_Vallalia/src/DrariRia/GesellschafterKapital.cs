/*
 * Holds one capital participation as a change-tracked data object made of 23 values: decimal
 * amounts, decimal percentages, long numerator/denominator pairs and three classification values.
 * Every property setter follows one pattern: assigning the current value does nothing, and any
 * other value is stored, sets the inherited Changed flag and calls OnPropertyChanged with the
 * property's name. Copy builds a new instance from every property, including the inherited
 * identity, audit and timestamp values. BaseObjectEquals compares the 23 values of two instances
 * one by one and lets the caller skip chosen property names.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    /// <summary>Die Beteiligung eines Gesellschafters am Kapital der Gesellschaft.</summary>
    [Serializable]
    public class GesellschafterKapital : BaseObject
    {
        // Felder
        private decimal _eingezahltesKapital;
        /// <summary>
        /// Gewinnverteilung, GewinnverteilungProzent and the Vorab pair are stored independently.
        /// Setting one never recalculates another, so whoever changes an amount must also update
        /// its percentage.
        /// </summary>
        private decimal _gewinnverteilung;
        private decimal _gewinnverteilungProzent;
        private decimal _gewinnverteilungVorab;
        private decimal _gewinnverteilungVorabProzent;
        /// <summary>
        /// The profit-split fraction is kept as two separate longs. No code in this class checks
        /// them against each other or against GewinnverteilungProzent, and a Nenner of 0 is stored
        /// like any other value.
        /// </summary>
        private long _gewinnverteilungNenner;
        private long _gewinnverteilungZaehler;
        /// <summary>
        /// The three classification values are compared with the != operator in their setters and
        /// the == operator in BaseObjectEquals, so those operators decide what counts as a change
        /// or as equal.
        /// </summary>
        private ArtderBeteiligung _artderBeteiligung;
        private Vermoegensart _vermoegensart;
        private GesellschafterGewinnaufteilung _gewinnaufteilung;
        /// <summary>
        /// The capital-share group mirrors the profit-split group: an amount, a percentage and a
        /// numerator/denominator pair, with no code here keeping them consistent.
        /// </summary>
        private decimal _kapitalAnteil;
        private decimal _kapitalAnteilProzent;
        private long _kapitalAnteilNenner;
        private long _kapitalAnteilZaehler;
        /// <summary>
        /// AgioProzent is the only value with the "0.0000" display pattern. All the other numeric
        /// properties use "0.".
        /// </summary>
        private decimal _agioProzent;
        /// <summary>
        /// Each remaining pair holds an amount next to its percentage. As with the other pairs,
        /// setting the percentage leaves the amount unchanged.
        /// </summary>
        private decimal _taetigkeitsverguetung;
        private decimal _taetigkeitsverguetungProzent;
        private decimal _tantieme;
        private decimal _tantiemeProzent;
        private decimal _darlehensverzinsung;
        private decimal _darlehensverzinsungProzent;
        private decimal _gebrauchsueberlassung;
        private decimal _gebrauchsueberlassungProzent;

        /// <summary>
        /// Returns a new, separate instance, so later setter calls on the copy do not touch this
        /// object. Id is copied as well, so the copy has the same identity as the source.
        /// </summary>
        public GesellschafterKapital Copy()
        {
            // The initializer assigns through the public setters, so each differing value sets
            // Changed and raises a notification on the new object. Changed is assigned last so
            // that it ends up equal to the source's flag; moving it earlier would leave every copy
            // with non-default values marked as changed.
            return new GesellschafterKapital
            {
                Id = this.Id
                ,
                EingezahltesKapital = this.EingezahltesKapital
                ,
                Gewinnverteilung = this.Gewinnverteilung
                ,
                GewinnverteilungProzent = this.GewinnverteilungProzent
                ,
                GewinnverteilungVorab = this.GewinnverteilungVorab
                ,
                GewinnverteilungVorabProzent = this.GewinnverteilungVorabProzent
                ,
                GewinnverteilungNenner = this.GewinnverteilungNenner
                ,
                GewinnverteilungZaehler = this.GewinnverteilungZaehler
                ,
                ArtderBeteiligung = this.ArtderBeteiligung
                ,
                Vermoegensart = this.Vermoegensart
                ,
                Gewinnaufteilung = this.Gewinnaufteilung
                ,
                KapitalAnteil = this.KapitalAnteil
                ,
                KapitalAnteilProzent = this.KapitalAnteilProzent
                ,
                KapitalAnteilNenner = this.KapitalAnteilNenner
                ,
                KapitalAnteilZaehler = this.KapitalAnteilZaehler
                ,
                AgioProzent = this.AgioProzent
                ,
                Taetigkeitsverguetung = this.Taetigkeitsverguetung
                ,
                TaetigkeitsverguetungProzent = this.TaetigkeitsverguetungProzent
                ,
                Tantieme = this.Tantieme
                ,
                TantiemeProzent = this.TantiemeProzent
                ,
                Darlehensverzinsung = this.Darlehensverzinsung
                ,
                DarlehensverzinsungProzent = this.DarlehensverzinsungProzent
                ,
                Gebrauchsueberlassung = this.Gebrauchsueberlassung
                ,
                GebrauchsueberlassungProzent = this.GebrauchsueberlassungProzent

                ,
                ErstelltAm = this.ErstelltAm
                ,
                ErstelltVon = this.ErstelltVon
                ,
                ErstelltVonFirmaId = this.ErstelltVonFirmaId
                ,
                GeaendertAm = this.GeaendertAm
                ,
                GeaendertVon = this.GeaendertVon
                ,
                Geloescht = this.Geloescht
                ,
                TimeStamp = this.TimeStamp
                ,
                TimeStampSpecified = this.TimeStampSpecified

                ,
                Changed = this.Changed
            };
        }
        /// <summary>
        /// Leaves every field at its default: decimals and longs are 0 and the three classification
        /// values hold their type's default. Changed is not touched here.
        /// </summary>
        public GesellschafterKapital() { }

        /// <summary>Der Eingezahlte Kapitalanteil</summary>
        [DisplayFormat("0.")]
        public virtual decimal EingezahltesKapital
        {
            // The getter returns the stored field without any calculation. A value like 1000.50
            // comes back exactly as set, and the DisplayFormat only affects how it is shown.
            get { return _eingezahltesKapital; }
            set
            {
                // Decimal equality ignores trailing zeros, so setting 100.00 when 100 is stored
                // counts as no change. Changed stays as it was and no notification is raised.
                if (_eingezahltesKapital != value)
                {
                    _eingezahltesKapital = value;
                    // Changed is set before the notification is raised, so a handler reacting to
                    // the event already sees the object as changed.
                    this.Changed = true;
                    // The string must match the property name exactly. Listeners and the names
                    // BaseObjectEquals passes to its predicate both depend on the same spelling.
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EingezahltesKapital"));
                }
            }
        }

        /// <summary> 9 stellige Angabe bei Mitunternehmern zur Gewinnverteilung für Steuer</summary>
        [DisplayFormat("0.")]
        public virtual decimal Gewinnverteilung
        {
            get { return _gewinnverteilung; }
            set
            {
                if (_gewinnverteilung != value)
                {
                    _gewinnverteilung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Gewinnverteilung"));
                }
            }
        }

        /// <summary> Prozentangabe bei Mitunternehmern zur Gewinnverteilung für Steuer</summary>
        [DisplayFormat("0.")]
        public virtual decimal GewinnverteilungProzent
        {
            get { return _gewinnverteilungProzent; }
            set
            {
                if (_gewinnverteilungProzent != value)
                {
                    _gewinnverteilungProzent = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GewinnverteilungProzent"));
                }
            }
        }

        /// <summary> Rechenfeld: Gewinnverteilung vorab</summary>
        [DisplayFormat("0.")]
        public virtual decimal GewinnverteilungVorab
        {
            get { return _gewinnverteilungVorab; }
            set
            {
                if (_gewinnverteilungVorab != value)
                {
                    _gewinnverteilungVorab = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GewinnverteilungVorab"));
                }
            }
        }

        /// <summary> Prozent: Gewinnverteilung vorab</summary>
        [DisplayFormat("0.")]
        public virtual decimal GewinnverteilungVorabProzent
        {
            get { return _gewinnverteilungVorabProzent; }
            set
            {
                if (_gewinnverteilungVorabProzent != value)
                {
                    _gewinnverteilungVorabProzent = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GewinnverteilungVorabProzent"));
                }
            }
        }

        /// <summary>Nenner auf der steuerlichen Anlage G1 für NRW</summary>
        [DisplayFormat("0.")]
        public virtual long GewinnverteilungNenner
        {
            get { return _gewinnverteilungNenner; }
            set
            {
                // A denominator of 0 or a negative value passes the guard like any other long.
                // Code that divides GewinnverteilungZaehler by this value must handle 0 itself.
                if (_gewinnverteilungNenner != value)
                {
                    _gewinnverteilungNenner = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GewinnverteilungNenner"));
                }
            }
        }

        /// <summary>Zähler auf der steuerlichen Anlage G1 für NRW</summary>
        [DisplayFormat("0.")]
        public virtual long GewinnverteilungZaehler
        {
            get { return _gewinnverteilungZaehler; }
            set
            {
                // The numerator is independent of GewinnverteilungNenner. For example, setting
                // Zaehler to 1 while Nenner is still 0 leaves an incomplete fraction that this
                // class accepts.
                if (_gewinnverteilungZaehler != value)
                {
                    _gewinnverteilungZaehler = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GewinnverteilungZaehler"));
                }
            }
        }

        /// <summary>Beteiligungsart (vgl. Steuerkonten)</summary>
        public virtual ArtderBeteiligung ArtderBeteiligung
        {
            get { return _artderBeteiligung; }
            set
            {
                // Because the comparison uses the enum's value, assigning the same member again
                // raises no notification.
                if (_artderBeteiligung != value)
                {
                    _artderBeteiligung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ArtderBeteiligung"));
                }
            }
        }

        /// <summary>Vermögensart (vgl. Steuerkonten)</summary>
        public virtual Vermoegensart Vermoegensart
        {
            get { return _vermoegensart; }
            set
            {
                if (_vermoegensart != value)
                {
                    _vermoegensart = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Vermoegensart"));
                }
            }
        }

        /// <summary>Steuerliche Gewinnaufteilung ohne Ergänzungsbilanz</summary>
        public virtual GesellschafterGewinnaufteilung Gewinnaufteilung
        {
            get { return _gewinnaufteilung; }
            set
            {
                // Whether reassigning an equal Gewinnaufteilung counts as a change depends on how
                // the != operator of GesellschafterGewinnaufteilung is defined.
                if (_gewinnaufteilung != value)
                {
                    _gewinnaufteilung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Gewinnaufteilung"));
                }
            }
        }

        // --------------------------------------- Rechenfelder

        /// <summary>Rechenfeld für den Kapitalanteil am Gesellschaftsvermögen</summary>
        [DisplayFormat("0.")]
        public virtual decimal KapitalAnteil
        {
            get { return _kapitalAnteil; }
            set
            {
                // KapitalAnteil is stored, not derived, even though the section is headed as
                // calculated fields. Nothing here recomputes it from EingezahltesKapital or from
                // its fraction.
                if (_kapitalAnteil != value)
                {
                    _kapitalAnteil = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KapitalAnteil"));
                }
            }
        }

        /// <summary>Prozent Kapitalanteil am Gesellschaftsvermögen</summary>
        [DisplayFormat("0.")]
        public virtual decimal KapitalAnteilProzent
        {
            get { return _kapitalAnteilProzent; }
            set
            {
                if (_kapitalAnteilProzent != value)
                {
                    _kapitalAnteilProzent = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KapitalAnteilProzent"));
                }
            }
        }

        /// <summary>Nenner für den Kapitalanteil am Gesellschaftsvermögen</summary>
        [DisplayFormat("0.")]
        public virtual long KapitalAnteilNenner
        {
            get { return _kapitalAnteilNenner; }
            set
            {
                // The KapitalAnteil fraction follows the same rules as the
                // GewinnverteilungNenner/Zaehler pair: both parts are set separately and 0 is
                // accepted.
                if (_kapitalAnteilNenner != value)
                {
                    _kapitalAnteilNenner = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KapitalAnteilNenner"));
                }
            }
        }

        /// <summary>Zähler für den Kapitalanteil am Gesellschaftsvermögen</summary>
        [DisplayFormat("0.")]
        public virtual long KapitalAnteilZaehler
        {
            get { return _kapitalAnteilZaehler; }
            set
            {
                if (_kapitalAnteilZaehler != value)
                {
                    _kapitalAnteilZaehler = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("KapitalAnteilZaehler"));
                }
            }
        }

        /// <summary>Ergänzungsbilanz die bei der steuerlichen Gewinnverteilung unberücksichtigt bleibt</summary>
        [DisplayFormat("0.0000")]
        public virtual decimal AgioProzent
        {
            get { return _agioProzent; }
            set
            {
                // A change in the fourth decimal place, for example from 1.2345 to 1.2346, is
                // still a change, so Changed is set even if a display with fewer places would look
                // the same.
                if (_agioProzent != value)
                {
                    _agioProzent = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AgioProzent"));
                }
            }
        }

        /// <summary>taetigkeitsverguetung</summary>
        [DisplayFormat("0.")]
        public virtual decimal Taetigkeitsverguetung
        {
            get { return _taetigkeitsverguetung; }
            set
            {
                // Like every other setter, this one stores negative amounts without any range
                // check.
                if (_taetigkeitsverguetung != value)
                {
                    _taetigkeitsverguetung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Taetigkeitsverguetung"));
                }
            }
        }

        /// <summary>TaetigkeitsverguetungProzent</summary>
        [DisplayFormat("0.")]
        public virtual decimal TaetigkeitsverguetungProzent
        {
            get { return _taetigkeitsverguetungProzent; }
            set
            {
                if (_taetigkeitsverguetungProzent != value)
                {
                    _taetigkeitsverguetungProzent = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TaetigkeitsverguetungProzent"));
                }
            }
        }

        /// <summary>Tantiemen</summary>
        [DisplayFormat("0.")]
        public virtual decimal Tantieme
        {
            get { return _tantieme; }
            set
            {
                if (_tantieme != value)
                {
                    _tantieme = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Tantieme"));
                }
            }
        }

        /// <summary>TantiemeProzent</summary>
        [DisplayFormat("0.")]
        public virtual decimal TantiemeProzent
        {
            get { return _tantiemeProzent; }
            set
            {
                if (_tantiemeProzent != value)
                {
                    _tantiemeProzent = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TantiemeProzent"));
                }
            }
        }

        /// <summary>Darlehen für Gesellschaft</summary>
        [DisplayFormat("0.")]
        public virtual decimal Darlehensverzinsung
        {
            get { return _darlehensverzinsung; }
            set
            {
                // Only this amount is updated. DarlehensverzinsungProzent keeps its old value
                // until it is set separately.
                if (_darlehensverzinsung != value)
                {
                    _darlehensverzinsung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Darlehensverzinsung"));
                }
            }
        }

        /// <summary>Darlehen für Gesellschaft</summary>
        [DisplayFormat("0.")]
        public virtual decimal DarlehensverzinsungProzent
        {
            get { return _darlehensverzinsungProzent; }
            set
            {
                if (_darlehensverzinsungProzent != value)
                {
                    _darlehensverzinsungProzent = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("DarlehensverzinsungProzent"));
                }
            }
        }

        /// <summary>Gebrauchsueberlassung für Gesellschaftsvermögen</summary>
        [DisplayFormat("0.")]
        public virtual decimal Gebrauchsueberlassung
        {
            get { return _gebrauchsueberlassung; }
            set
            {
                // The guard makes repeated assignments of the same amount cheap, because no event
                // is raised and the Changed flag stays untouched.
                if (_gebrauchsueberlassung != value)
                {
                    _gebrauchsueberlassung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Gebrauchsueberlassung"));
                }
            }
        }

        /// <summary>Prozentangabe der Gebrauchsuberlassung für Gesellschaftsvermögen</summary>
        [DisplayFormat("0.")]
        public virtual decimal GebrauchsueberlassungProzent
        {
            get { return _gebrauchsueberlassungProzent; }
            set
            {
                // This is the last of the 23 properties, and BaseObjectEquals checks it last as
                // well. A difference found only here is therefore detected only after all the
                // earlier checks have passed.
                if (_gebrauchsueberlassungProzent != value)
                {
                    _gebrauchsueberlassungProzent = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GebrauchsueberlassungProzent"));
                }
            }
        }

        /// <summary>Vergleicht zwei Objekt.</summary>
        /// <param name="x">Das erste Objekt.</param>
        /// <param name="y">Das zweite Objekt.</param>
        /// <returns><see langword="true" /> wenn <paramref name="x" /> und <paramref name="y" /> gleich sind.</returns>
        /// <remarks>Es werden ignoriert: OriginalVersionNumber, VersionNumber, RemoteInformation, Id.</remarks>
        public static bool BaseObjectEquals(GesellschafterKapital x, GesellschafterKapital y)
        { return BaseObjectEquals(x, y, true, null); }
        /// <summary>Vergleicht zwei Objekt.</summary>
        /// <param name="x">Das erste Objekt.</param>
        /// <param name="y">Das zweite Objekt.</param>
        /// <param name="ignoreProperty">Predicate um einzelne Eigenschaften beim Vergleich zu ignorieren.</param>
        /// <returns><see langword="true" /> wenn <paramref name="x" /> und <paramref name="y" /> gleich sind.</returns>
        /// <remarks>Es werden ignoriert: OriginalVersionNumber, VersionNumber, RemoteInformation, Id.</remarks>
        public static bool BaseObjectEquals(GesellschafterKapital x, GesellschafterKapital y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Returns true when both arguments are the same instance or both are null, before any
            // property is read.
            if (ReferenceEquals(x, y)) return true;
            // After the reference check, exactly one null argument means the two are not equal,
            // which also protects the property reads below from a null reference.
            if (x == null || y == null) return false;

            // The checks run in declaration order, and && stops at the first difference, so the
            // predicate is called only for names reached up to that point. For example, a
            // predicate returning true for "KapitalAnteil" makes two objects that differ only
            // there compare equal. The inherited identity and audit values are not compared at
            // all.
            return
                (ignoreProperty?.Invoke("EingezahltesKapital") == true || x.EingezahltesKapital == y.EingezahltesKapital)
                &&
                (ignoreProperty?.Invoke("Gewinnverteilung") == true || x.Gewinnverteilung == y.Gewinnverteilung)
                &&
                (ignoreProperty?.Invoke("GewinnverteilungProzent") == true || x.GewinnverteilungProzent == y.GewinnverteilungProzent)
                &&
                (ignoreProperty?.Invoke("GewinnverteilungVorab") == true || x.GewinnverteilungVorab == y.GewinnverteilungVorab)
                &&
                (ignoreProperty?.Invoke("GewinnverteilungVorabProzent") == true || x.GewinnverteilungVorabProzent == y.GewinnverteilungVorabProzent)
                &&
                (ignoreProperty?.Invoke("GewinnverteilungNenner") == true || x.GewinnverteilungNenner == y.GewinnverteilungNenner)
                &&
                (ignoreProperty?.Invoke("GewinnverteilungZaehler") == true || x.GewinnverteilungZaehler == y.GewinnverteilungZaehler)
                &&
                (ignoreProperty?.Invoke("ArtderBeteiligung") == true || x.ArtderBeteiligung == y.ArtderBeteiligung)
                &&
                (ignoreProperty?.Invoke("Vermoegensart") == true || x.Vermoegensart == y.Vermoegensart)
                &&
                (ignoreProperty?.Invoke("Gewinnaufteilung") == true || x.Gewinnaufteilung == y.Gewinnaufteilung)
                &&
                (ignoreProperty?.Invoke("KapitalAnteil") == true || x.KapitalAnteil == y.KapitalAnteil)
                &&
                (ignoreProperty?.Invoke("KapitalAnteilProzent") == true || x.KapitalAnteilProzent == y.KapitalAnteilProzent)
                &&
                (ignoreProperty?.Invoke("KapitalAnteilNenner") == true || x.KapitalAnteilNenner == y.KapitalAnteilNenner)
                &&
                (ignoreProperty?.Invoke("KapitalAnteilZaehler") == true || x.KapitalAnteilZaehler == y.KapitalAnteilZaehler)
                &&
                (ignoreProperty?.Invoke("AgioProzent") == true || x.AgioProzent == y.AgioProzent)
                &&
                (ignoreProperty?.Invoke("Taetigkeitsverguetung") == true || x.Taetigkeitsverguetung == y.Taetigkeitsverguetung)
                &&
                (ignoreProperty?.Invoke("TaetigkeitsverguetungProzent") == true || x.TaetigkeitsverguetungProzent == y.TaetigkeitsverguetungProzent)
                &&
                (ignoreProperty?.Invoke("Tantieme") == true || x.Tantieme == y.Tantieme)
                &&
                (ignoreProperty?.Invoke("TantiemeProzent") == true || x.TantiemeProzent == y.TantiemeProzent)
                &&
                (ignoreProperty?.Invoke("Darlehensverzinsung") == true || x.Darlehensverzinsung == y.Darlehensverzinsung)
                &&
                (ignoreProperty?.Invoke("DarlehensverzinsungProzent") == true || x.DarlehensverzinsungProzent == y.DarlehensverzinsungProzent)
                &&
                (ignoreProperty?.Invoke("Gebrauchsueberlassung") == true || x.Gebrauchsueberlassung == y.Gebrauchsueberlassung)
                &&
                (ignoreProperty?.Invoke("GebrauchsueberlassungProzent") == true || x.GebrauchsueberlassungProzent == y.GebrauchsueberlassungProzent)
                ;
        }
    }
}
