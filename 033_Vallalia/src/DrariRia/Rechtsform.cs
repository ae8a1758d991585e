/*
 * Holds one legal form as an editable data object: an enum value, a label, an XBRL key, an ELSTER
 * number, a classification into a kind, flags and alternative labels for managing directors,
 * partners and supervisory board, and settings for profit calculation and annual statement
 * components. Every setter compares the new value with the stored one and, only on a difference,
 * sets Changed and raises PropertyChanged with that property's name. The date-bound tax type
 * collection is created once in the constructor and filled through AddSteuerarten. Its
 * initialization state is bracketed by the object's own BeginInitialize and EndInitialize. Three
 * read-only flags are derived from Art and RF, and BaseObjectEquals compares two instances
 * property by property, with an optional predicate that skips named properties.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Vallalia.Steuern;
using Vallalia.ComponentModel;
using System.Drawing.Design;
using Vallalia;

namespace DrariRia
{
    #region Anstelle von Enum Klasse mit den charakteristischen Eigenschaften erstellen
    /// <summary>
    /// A class with properties is used instead of a bare enum, so that each legal form carries its
    /// own characteristics (kind, organs, statement components) next to the Rechtsformen value in
    /// RF.
    /// </summary>
    [Serializable()]
    [ArchivStammsatz()]
    public class Rechtsform : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Rechtsform()
            : base()
        {
            // The collection is created here exactly once; the field is readonly and Steuerarten
            // has no setter, so loading code must add entries to this instance rather than replace
            // it.
            _steuerarten = new StichtagZuordnungCollection<Steuerart>();
        }

        #region Deklarationen
        
        // private-Variablen für die Basis-Eigenschaften
        private Rechtsformen _rF;
        private string _bezeichnung;
        /// <summary>
        /// Shared with BeginInitialize/EndInitialize, which switch this same instance into and out
        /// of initialization mode together with the object.
        /// </summary>
        readonly private StichtagZuordnungCollection<Steuerart> _steuerarten;
        private string _xbrlKey;
        private int _elsterId;

        // private-Variable für die zusätzlichen Eigenschaften
        private RechtsformArten _art;
        /// <summary>
        /// The three Hat... flags and their AlternativBez... labels are independent fields; nothing
        /// in this class clears a label when its flag is false.
        /// </summary>
        private bool _hatGeschaeftsfuehrer;
        private string _alternativBezGeschaeftsfuehrer;
        private bool _hatGesellschafter;
        private string _alternativBezGesellschafter;
        private bool _hatAufsichtsrat;
        private string _alternativBezAufsichtsrat;
        private RechtsformGewinnermittlung _gewinnermittlung;
        private RechtsformGewinnVerlustRechnung _gewinnVerlustRechnung;
        /// <summary>
        /// Five separate statement-component settings, one general and four by company size; no
        /// code here derives one from another.
        /// </summary>
        private RechtsformAbschlussbestandteile _jahresabschlussbestandteile;
        private RechtsformAbschlussbestandteile _jahresabschlussbestandteileKlein;
        private RechtsformAbschlussbestandteile _jahresabschlussbestandteileMittel;
        private RechtsformAbschlussbestandteile _jahresabschlussbestandteileGross;
        private RechtsformAbschlussbestandteile _jahresabschlussbestandteileKleinst;

        /// <summary>
        /// Set from outside after the tax types have been loaded; it does not take part in change
        /// tracking or BaseObjectEquals.
        /// </summary>
        private bool _steuerartenLoaded;

        #endregion

        #region Eigenschaften
        /// <summary>
        /// Gibt an, ob für diese Rechtsform ein Mutterunternehmen erlaubt ist
        /// </summary>
        public bool MutterunternehmenErlaubt
        {
            get
            {
                // True only for the kinds Kapitalgesellschaft and Personengesellschaft; for
                // example Art = Verein or Genossenschaft yields false regardless of RF.
                return Art == RechtsformArten.Kapitalgesellschaft || Art == RechtsformArten.Personengesellschaft;
            }
        }
        /// <summary>
        /// Gibt an, ob diese Rechtsform für steuerliche Gewinnermittlung in Frage kommt
        /// </summary>
        public bool IsRechtsformForSteuerlicheGewinnermittlung
        {
            get
            {
                // Every Art other than Kapitalgesellschaft yields true at once; for
                // Kapitalgesellschaft only the listed RF values pass. Example: Art
                // Kapitalgesellschaft with RF KGaA gives true, with any unlisted RF gives false.
                // The RF checks only matter when Art is Kapitalgesellschaft, since all other kinds
                // already passed the first test.
                return Art != RechtsformArten.Kapitalgesellschaft 
                    || RF == Rechtsformen.KGaA || RF == Rechtsformen.StiftungBuergl || RF == Rechtsformen.AnstaltOeffRecht 
                    || RF == Rechtsformen.OEFSP || RF == Rechtsformen.KAOER || RF == Rechtsformen.NRV
                    || RF == Rechtsformen.Verein;
            }
        }
        /// <summary>
        /// Gibt an, ob diese Rechtsform Kapitalfehlbeträge haben kann
        /// </summary>
        public bool IsRechtsformForKapitalfehlbetrag
        {
            get
            {
                // Needs both parts: Art must be Kapitalgesellschaft, Verein or Genossenschaft, and
                // RF must not be MitunternehmerKapG. Example: Art Genossenschaft gives true; Art
                // Kapitalgesellschaft with RF MitunternehmerKapG gives false; Art
                // Personengesellschaft gives false for every RF.
                return (Art == RechtsformArten.Kapitalgesellschaft || Art == RechtsformArten.Verein || Art == RechtsformArten.Genossenschaft)
                    && RF != Rechtsformen.MitunternehmerKapG;
            }
        }

        #region BasisEigenschaften

        /// <summary>
        /// Gibt die programminterne Rechtsform
        /// </summary>
        [DisplayName("Rechtsform")]
        [Required(true)]
        public virtual Rechtsformen RF
        {
            get
            {
                return _rF;
            }
            set
            {
                // The guard keeps assigning the current value from marking the object as changed
                // or raising an event; the same pattern is used by every setter below.
                if (_rF != value)
                {
                    _rF = value;
                    // Changed is set before the event is raised, so PropertyChanged handlers
                    // already see the object as modified.
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(RF)));
                }
            }
        }

        /// <summary>
        /// Gibt die Bezeichnung der Rechtsform
        /// </summary>
        [DisplayName("Bezeichnung")]
        [Required(true)]
        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }
            set
            {
                // The != operator compares string contents, so null and an empty string count as
                // different values and switching between them marks the object as changed.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Bezeichnung)));
                }
            }
        }

        /// <summary>
        /// Gibt die zulässigen Steuerarten für die Rechtsform
        /// </summary>
        [DisplayName("Steuerarten")]
        public virtual StichtagZuordnungCollection<Vallalia.Steuern.Steuerart> Steuerarten
        {
            get
            {
                // Returns the instance created in the constructor; adding or removing entries in
                // it does not go through any setter here and so does not set Changed on this
                // object.
                return _steuerarten;
            }
        }

        /// <summary>
        /// Gibt den Xbrl-Key zur Verschlüsselung der Rechtsform
        /// </summary>
        public virtual string XbrlKey
        {
            get
            {
                return _xbrlKey;
            }
            set
            {
                if (_xbrlKey != value)
                {
                    _xbrlKey = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(XbrlKey)));
                }
            }
        }

        /// <summary>
        /// Gibt den ELSTER-Key zur Verschlüsselung der Rechtsform
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int ElsterId
        {
            get
            {
                return _elsterId;
            }
            set
            {
                // Zero is the default before a value is assigned; assigning 0 to a fresh instance
                // is therefore no change and raises no event.
                if (_elsterId != value)
                {
                    _elsterId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ElsterId)));
                }
            }
        }
        #endregion

        #region ToolEigenschaften

        /// <summary>
        /// Gibt an, zu welcher Rechtsformart diese Rechtsform gehört
        /// </summary>
        public virtual RechtsformArten Art
        {
            get
            {
                return _art;
            }
            set
            {
                // Only PropertyChanged for Art is raised, although MutterunternehmenErlaubt,
                // IsRechtsformForSteuerlicheGewinnermittlung and IsRechtsformForKapitalfehlbetrag
                // depend on Art and can change with it.
                if (_art != value)
                {
                    _art = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Art)));
                }
            }
        }

        /// <summary>
        /// Gibt an, ob eine Rechtsform Geschäftsführer hat
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool HatGeschaeftsfuehrer
        {
            get
            {
                return _hatGeschaeftsfuehrer;
            }
            set
            {
                if (_hatGeschaeftsfuehrer != value)
                {
                    _hatGeschaeftsfuehrer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HatGeschaeftsfuehrer)));
                }
            }
        }

        /// <summary>
        /// Gibt die für Geschäftsführer zu verwendenden alternative Bezeichnung an
        /// </summary>
        public virtual string AlternativBezGeschaeftsfuehrer
        {
            get
            {
                return _alternativBezGeschaeftsfuehrer;
            }
            set
            {
                if (_alternativBezGeschaeftsfuehrer != value)
                {
                    _alternativBezGeschaeftsfuehrer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AlternativBezGeschaeftsfuehrer)));
                }
            }
        }

        /// <summary>
        /// Gibt an, ob eine Rechtsform Gesellschafter hat
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool HatGesellschafter
        {
            get
            {
                return _hatGesellschafter;
            }
            set
            {
                if (_hatGesellschafter != value)
                {
                    _hatGesellschafter = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HatGesellschafter)));
                }
            }
        }

        /// <summary>
        /// Gibt die für Gesellschafter zu verwendenden alternative Bezeichnung an
        /// </summary>
        public virtual string AlternativBezGesellschafter
        {
            get
            {
                return _alternativBezGesellschafter;
            }
            set
            {
                if (_alternativBezGesellschafter != value)
                {
                    _alternativBezGesellschafter = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AlternativBezGesellschafter)));
                }
            }
        }

        /// <summary>
        /// Gibt an, ob eine Rechtsform einen Aufsichtsrat hat
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool HatAufsichtsrat
        {
            get
            {
                return _hatAufsichtsrat;
            }
            set
            {
                if (_hatAufsichtsrat != value)
                {
                    _hatAufsichtsrat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HatAufsichtsrat)));
                }
            }
        }

        /// <summary>
        /// Gibt den für den Aufsichtsrat zu verwendenden alternative Bezeichnung an
        /// </summary>
        public virtual string AlternativBezAufsichtsrat
        {
            get
            {
                return _alternativBezAufsichtsrat;
            }
            set
            {
                if (_alternativBezAufsichtsrat != value)
                {
                    _alternativBezAufsichtsrat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AlternativBezAufsichtsrat)));
                }
            }
        }

        /// <summary>
        /// Gibt an, welche spezifische Erfassung von Gewinnermittlungsdaten erforderlich ist
        /// </summary>
        public virtual RechtsformGewinnermittlung Gewinnermittlung
        {
            get
            {
                return _gewinnermittlung;
            }
            set
            {
                if (_gewinnermittlung != value)
                {
                    _gewinnermittlung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Gewinnermittlung)));
                }
            }
        }

        /// <summary>
        /// Gibt an, welche spezifische Erfassung von Gewinn- und Verlustdaten erforderlich ist
        /// </summary>
        public virtual RechtsformGewinnVerlustRechnung GewinnVerlustRechnung
        {
            get
            {
                return _gewinnVerlustRechnung;
            }
            set
            {
                if (_gewinnVerlustRechnung != value)
                {
                    _gewinnVerlustRechnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(GewinnVerlustRechnung)));
                }
            }
        }

        /// <summary>
        /// Gibt an, welche spezifischen Bestandteile des Jahresabschlusses erforderlich sind
        /// </summary>
        public virtual RechtsformAbschlussbestandteile Jahresabschlussbestandteile
        {
            get
            {
                return _jahresabschlussbestandteile;
            }
            set
            {
                // Compared with != on the stored value; the general setting and the size-specific
                // ones below are assigned and tracked separately.
                if (_jahresabschlussbestandteile != value)
                {
                    _jahresabschlussbestandteile = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Jahresabschlussbestandteile)));
                }
            }
        }

        /// <summary>
        /// Gibt an, welche spezifischen Bestandteile des Jahresabschlusses für kleine Kapitalgesellschaften nach HGB erforderlich sind
        /// </summary>
        public virtual RechtsformAbschlussbestandteile JahresabschlussbestandteileKlein
        {
            get
            {
                return _jahresabschlussbestandteileKlein;
            }
            set
            {
                if (_jahresabschlussbestandteileKlein != value)
                {
                    _jahresabschlussbestandteileKlein = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(JahresabschlussbestandteileKlein)));
                }
            }
        }

        /// <summary>
        /// Gibt an, welche spezifischen Bestandteile des Jahresabschlusses für mittelgroße Kapitalgesellschaften nach HGB erforderlich sind
        /// </summary>
        public virtual RechtsformAbschlussbestandteile JahresabschlussbestandteileMittel
        {
            get
            {
                return _jahresabschlussbestandteileMittel;
            }
            set
            {
                if (_jahresabschlussbestandteileMittel != value)
                {
                    _jahresabschlussbestandteileMittel = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(JahresabschlussbestandteileMittel)));
                }
            }
        }

        /// <summary>
        /// Gibt an, welche spezifischen Bestandteile des Jahresabschlusses für große Kapitalgesellschaften nach HGB erforderlich sind
        /// </summary>
        public virtual RechtsformAbschlussbestandteile JahresabschlussbestandteileGross
        {
            get
            {
                return _jahresabschlussbestandteileGross;
            }
            set
            {
                if (_jahresabschlussbestandteileGross != value)
                {
                    _jahresabschlussbestandteileGross = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(JahresabschlussbestandteileGross)));
                }
            }
        }

        /// <summary>
        /// Gibt an, welche spezifischen Bestandteile des Jahresabschlusses für Kleinstkapitalgesellschaften nach HGB erforderlich sind
        /// </summary>
        public virtual RechtsformAbschlussbestandteile JahresabschlussbestandteileKleinst
        {
            get
            {
                return _jahresabschlussbestandteileKleinst;
            }
            set
            {
                if (_jahresabschlussbestandteileKleinst != value)
                {
                    _jahresabschlussbestandteileKleinst = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(JahresabschlussbestandteileKleinst)));
                }
            }
        }

        #endregion


        /// <summary>
        /// Hidden from property grids; the getter and setter only pass the field through.
        /// </summary>
        [Browsable(false)]
        public bool SteuerartenLoaded
        {
            get
            {
                return _steuerartenLoaded;
            }
            set
            {
                // Stores the flag without setting Changed or raising PropertyChanged, so marking
                // the tax types as loaded does not make the object dirty.
                _steuerartenLoaded = value;
            }
        }
        #endregion

        #region AddXyz

        /// <summary>
        /// Casts the field to Collection&lt;StichtagZuordnung&lt;Steuerart&gt;&gt; so that the base
        /// collection's Add is the one called for the existing entry. Nothing here sets Changed.
        /// </summary>
        protected internal void AddSteuerarten(StichtagZuordnung<Steuerart> item)
        {
            ((Collection<StichtagZuordnung<Steuerart>>)_steuerarten).Add(item);
        }

        /// <summary>
        /// Wraps the tax type and its validity range in a new entry, adds it through the overload
        /// above and returns the entry so the caller can keep or adjust it; this method does not
        /// compare gueltigAb with gueltigBis.
        /// </summary>
        public StichtagZuordnung<Steuerart> AddSteuerarten(Steuerart item, DateTime gueltigAb, DateTime gueltigBis)
        {
            StichtagZuordnung<Steuerart> stichtag = new StichtagZuordnung<Steuerart>(item, gueltigAb, gueltigBis);
            AddSteuerarten(stichtag);

            return stichtag;
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Gibt die Darstellung des Objekts als String zurück
        /// </summary>
        /// <returns>String-Repräsentation des Objektes</returns>
        public override string ToString()
        {
            // string.Concat with a single argument returns an empty string when Bezeichnung is
            // null, so ToString never returns null.
            return string.Concat(Bezeichnung);
        }
        /// <summary>
        /// Sorgt für beginnende Art der Initialisierung
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void BeginInitialize()
        {
            ((ISupportInitialize)_steuerarten).BeginInit();

            // The collection enters initialization before the base class does; EndInitialize ends
            // it for the collection before the base class, so when base.EndInitialize runs the tax
            // types are already out of initialization mode.
            base.BeginInitialize();
        }
        /// <summary>
        /// Sorgt für beendende Art der Initialisierung, Objekt verändert sich ab jetzt zwischendurch
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            ((ISupportInitialize)_steuerarten).EndInit();

            base.EndInitialize();
        }
        /// <summary>
        /// Ob 2 Rechtsform-Objekte bzgl. ihrer Werte gleich sind.
        /// </summary>
        /// <param name="x">Das 1. Basis-Objekt.</param>
        /// <param name="y">Das 2. Basis-Objekt.</param>
        /// <returns>True, falls sie bzgl. ihrer Werte gleich sind.</returns>
        public static bool BaseObjectEquals(Rechtsform x, Rechtsform y)
        {
            // Uses true for treatNullAndEmptyArrayAsEqual and no predicate, so all compared
            // properties must match.
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// Ob 2 Rechtsform-Objekte bzgl. ihrer Werte gleich sind.
        /// </summary>
        /// <param name="x">Das 1. Basis-Objekt.</param>
        /// <param name="y">Das 2. Basis-Objekt.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Behandelt null und eine leere Liste gleich.</param>
        /// <param name="ignoreProperty">Funktion liefert true, falls die übergebene Eigenschaft ignoriert werden soll.</param>
        /// <returns>True, falls sie bzgl. ihrer Werte gleich sind.</returns>
        public static bool BaseObjectEquals(Rechtsform x, Rechtsform y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Covers the same instance and also the case that both arguments are null.
            if (ReferenceEquals(x, y))
                return true;

            // Reached only when the references differ, so exactly one null means the objects
            // differ.
            if (x == null || y == null)
                return false;

            // Each level passes if the predicate asks to skip that property name or the values are
            // equal; the first failing level falls through to the final false. The names are
            // literal strings matching the property names, so a predicate testing a different
            // spelling skips nothing. Example: ignoreProperty = n => n == "Bezeichnung" makes two
            // objects that differ only in Bezeichnung compare equal. The Steuerarten collection
            // and SteuerartenLoaded are not part of this comparison.
            if ((ignoreProperty != null && ignoreProperty("RF")) || x.RF == y.RF)
            {
                // String properties are compared with ==, by content; null and an empty label
                // count as unequal here.
                if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
                {
                    if ((ignoreProperty != null && ignoreProperty("XbrlKey")) || x.XbrlKey == y.XbrlKey)
                    {
                        // ElsterId is compared as an int, so two instances that both leave it at 0
                        // match.
                        if ((ignoreProperty != null && ignoreProperty("ElsterId")) || x.ElsterId == y.ElsterId)
                        {
                            // Art is compared directly; because the three derived flags are
                            // computed from Art and RF, instances equal on both (or on both not
                            // skipped) yield the same derived flags.
                            if ((ignoreProperty != null && ignoreProperty("Art")) || x.Art == y.Art)
                            {
                                if ((ignoreProperty != null && ignoreProperty("HatGeschaeftsfuehrer")) || x.HatGeschaeftsfuehrer == y.HatGeschaeftsfuehrer)
                                {
                                    if ((ignoreProperty != null && ignoreProperty("AlternativBezGeschaeftsfuehrer")) || x.AlternativBezGeschaeftsfuehrer == y.AlternativBezGeschaeftsfuehrer)
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("HatGesellschafter")) || x.HatGesellschafter == y.HatGesellschafter)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("AlternativBezGesellschafter")) || x.AlternativBezGesellschafter == y.AlternativBezGesellschafter)
                                            {
                                                if ((ignoreProperty != null && ignoreProperty("HatAufsichtsrat")) || x.HatAufsichtsrat == y.HatAufsichtsrat)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("AlternativBezAufsichtsrat")) || x.AlternativBezAufsichtsrat == y.AlternativBezAufsichtsrat)
                                                    {
                                                        if ((ignoreProperty != null && ignoreProperty("Gewinnermittlung")) || x.Gewinnermittlung == y.Gewinnermittlung)
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("GewinnVerlustRechnung")) || x.GewinnVerlustRechnung == y.GewinnVerlustRechnung)
                                                            {
                                                                // The general statement components and the four
                                                                // size-specific ones from here on are compared one
                                                                // by one, so a difference in any single size class
                                                                // makes the objects unequal.
                                                                if ((ignoreProperty != null && ignoreProperty("Jahresabschlussbestandteile")) || x.Jahresabschlussbestandteile == y.Jahresabschlussbestandteile)
                                                                {
                                                                    if ((ignoreProperty != null && ignoreProperty("JahresabschlussbestandteileKlein")) || x.JahresabschlussbestandteileKlein == y.JahresabschlussbestandteileKlein)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("JahresabschlussbestandteileMittel")) || x.JahresabschlussbestandteileMittel == y.JahresabschlussbestandteileMittel)
                                                                        {
                                                                            if ((ignoreProperty != null && ignoreProperty("JahresabschlussbestandteileGross")) || x.JahresabschlussbestandteileGross == y.JahresabschlussbestandteileGross)
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("JahresabschlussbestandteileKleinst")) || x.JahresabschlussbestandteileKleinst == y.JahresabschlussbestandteileKleinst)
                                                                                {
                                                                                    // Reached only when all 18 property checks have
                                                                                    // passed or been skipped.
                                                                                    return true;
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
                                }
                            }
                        }
                    }
                }
            }

            // Returned as soon as any one compared property differs.
            return false;
        }
        #endregion

    }
    #endregion

}
