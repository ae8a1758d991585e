/*
 * Holds one master record as a set of change-tracked properties plus a collection of date-bounded
 * AfaArtGueltigkeit entries. Every property setter follows the same pattern. It compares the new
 * value with the field, and only on a real difference it stores the value, sets the inherited
 * Changed flag and raises PropertyChanged with the property name, so assigning the current value
 * again is silent. Validity entries enter the collection through AddGueltigkeiten. BeginInitialize
 * and EndInitialize move the collection into and out of its init phase alongside the object.
 * BaseObjectEquals compares two instances property by property, with an optional predicate that
 * can exclude named properties.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;
    
    [Serializable]
    [ArchivStammsatz()]
    public class AfaArt : BaseObject
    {
        
        /// <summary>
        /// Backing field for Bezeichnung, which ToString returns and BaseObjectEquals checks first.
        /// </summary>
        private string _bezeichnung;
        
        private string _bezeichnungZusatz;
        
        private string _hinweis;
        
        /// <summary>
        /// Created once in the constructor and never reassigned; the getter hands out this same
        /// instance, so there is exactly one collection per object for its whole lifetime.
        /// </summary>
        private readonly StichtagZuordnungCollection<AfaArtGueltigkeit> _gueltigkeiten;
        
        private bool _isSonderAfa;
        
        /// <summary>
        /// Guid.Empty until assigned; nothing in this class generates a value for it.
        /// </summary>
        private System.Guid _afaArtGuid;
        
        private bool _isArchiv;
        
        private bool _gebaeudeAfa;
        
        private bool _foerderMittelAfa;
        
        private bool _einkommensteuer;
        
        private bool _anlageN;
        
        private bool _anlagaVV;
        
        private bool _erhoehteAfa;
        
        private long _alteAfaArtNr;
        
        private bool _isFehlerhaft;
        
        /// <summary>
        /// DateTime.MinValue until FehlerAb is assigned.
        /// </summary>
        private System.DateTime _fehlerAb;
        
        /// <summary>
        /// Guid.Empty means no value has been assigned; the class never resolves this Guid into an
        /// object.
        /// </summary>
        private System.Guid _ersetztDurchGuid;
        
        private bool _isGWG;
        
        private bool _isPoolGwg;
        
        private bool _steuerbilanz;
        
        private bool _handelsbilanz;
        
        private bool _zentralerFavorit;
        
        private bool _sonderAfaErlaubt;

        private string _bezSteuerlichesVerz;
        /// <summary>
        /// Plain flag outside the change tracking; BaseObjectEquals does not compare it.
        /// </summary>
        private bool _gueltigkeitenLoaded;

        /// <summary>
        /// Only the validity collection needs creating here; all other fields keep their defaults
        /// (null strings, false, 0, Guid.Empty, DateTime.MinValue) until a setter runs.
        /// </summary>
        public AfaArt()
        {
            this._gueltigkeiten = new StichtagZuordnungCollection<AfaArtGueltigkeit>();
        }
        
        public virtual string Bezeichnung
        {
            get
            {
                return this._bezeichnung;
            }
            set
            {
                // Strings compare by value, so re-assigning an equal string does nothing, while
                // switching between null and an empty string counts as a change, sets Changed and
                // raises the event.
                if ((this._bezeichnung != value))
                {
                    this._bezeichnung = value;
                    // Changed is set before the event fires, so PropertyChanged handlers already
                    // see the object marked as modified.
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        
        /// <summary>
        /// Der Zusatz vor der Nummer in der Anlage
        /// </summary>
        public virtual string BezeichnungZusatz
        {
            get
            {
                return this._bezeichnungZusatz;
            }
            set
            {
                if ((this._bezeichnungZusatz != value))
                {
                    this._bezeichnungZusatz = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungZusatz"));
                }
            }
        }
        
        /// <summary>
        /// Ein besonderer Hinweis zur Verwendung
        /// </summary>
        public virtual string Hinweis
        {
            get
            {
                return this._hinweis;
            }
            set
            {
                if ((this._hinweis != value))
                {
                    this._hinweis = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Hinweis"));
                }
            }
        }
        
        /// <summary>
        /// Read-only: there is no setter and no change tracking at this level, so the collection
        /// can be filled but never swapped for another instance.
        /// </summary>
        public virtual StichtagZuordnungCollection<AfaArtGueltigkeit> Gueltigkeiten
        {
            get
            {
                return this._gueltigkeiten;
            }
        }
        
        /// <summary>
        /// Like the other boolean flags, it is shown through JaNeinConverter, and the setter reacts
        /// only when the flag actually flips.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsSonderAfa
        {
            get
            {
                return this._isSonderAfa;
            }
            set
            {
                if ((this._isSonderAfa != value))
                {
                    this._isSonderAfa = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsSonderAfa"));
                }
            }
        }
        
        /// <summary>
        /// Guids compare by value, so a new Guid instance with the same value is ignored; two
        /// objects with different Guids are unequal in BaseObjectEquals unless "AfaArtGuid" is
        /// ignored.
        /// </summary>
        public virtual System.Guid AfaArtGuid
        {
            get
            {
                return this._afaArtGuid;
            }
            set
            {
                if ((this._afaArtGuid != value))
                {
                    this._afaArtGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AfaArtGuid"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsArchiv
        {
            get
            {
                return this._isArchiv;
            }
            set
            {
                if ((this._isArchiv != value))
                {
                    this._isArchiv = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsArchiv"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool GebaeudeAfa
        {
            get
            {
                return this._gebaeudeAfa;
            }
            set
            {
                if ((this._gebaeudeAfa != value))
                {
                    this._gebaeudeAfa = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GebaeudeAfa"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool FoerderMittelAfa
        {
            get
            {
                return this._foerderMittelAfa;
            }
            set
            {
                if ((this._foerderMittelAfa != value))
                {
                    this._foerderMittelAfa = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FoerderMittelAfa"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Einkommensteuer
        {
            get
            {
                return this._einkommensteuer;
            }
            set
            {
                if ((this._einkommensteuer != value))
                {
                    this._einkommensteuer = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Einkommensteuer"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool AnlageN
        {
            get
            {
                return this._anlageN;
            }
            set
            {
                if ((this._anlageN != value))
                {
                    this._anlageN = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AnlageN"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool AnlagaVV
        {
            get
            {
                return this._anlagaVV;
            }
            set
            {
                if ((this._anlagaVV != value))
                {
                    this._anlagaVV = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AnlagaVV"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ErhoehteAfa
        {
            get
            {
                return this._erhoehteAfa;
            }
            set
            {
                if ((this._erhoehteAfa != value))
                {
                    this._erhoehteAfa = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ErhoehteAfa"));
                }
            }
        }
        
        /// <summary>
        /// A long, 0 until set, so assigning 0 to a fresh object neither sets Changed nor raises
        /// the event.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual long AlteAfaArtNr
        {
            get
            {
                return this._alteAfaArtNr;
            }
            set
            {
                if ((this._alteAfaArtNr != value))
                {
                    this._alteAfaArtNr = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AlteAfaArtNr"));
                }
            }
        }
        
        /// <summary>
        /// Set independently of FehlerAb and ErsetztDurchGuid; no setter here changes one of these
        /// three when another changes.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsFehlerhaft
        {
            get
            {
                return this._isFehlerhaft;
            }
            set
            {
                if ((this._isFehlerhaft != value))
                {
                    this._isFehlerhaft = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsFehlerhaft"));
                }
            }
        }
        
        public virtual System.DateTime FehlerAb
        {
            get
            {
                return this._fehlerAb;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in
                // DateTimeKind counts as unchanged and is not stored.
                if ((this._fehlerAb != value))
                {
                    this._fehlerAb = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FehlerAb"));
                }
            }
        }
        
        public virtual System.Guid ErsetztDurchGuid
        {
            get
            {
                return this._ersetztDurchGuid;
            }
            set
            {
                if ((this._ersetztDurchGuid != value))
                {
                    this._ersetztDurchGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ErsetztDurchGuid"));
                }
            }
        }
        
        /// <summary>
        /// Independent of IsPoolGwg; neither setter touches the other flag, so both can be true at
        /// the same time.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsGWG
        {
            get
            {
                return this._isGWG;
            }
            set
            {
                if ((this._isGWG != value))
                {
                    this._isGWG = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsGWG"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsPoolGwg
        {
            get
            {
                return this._isPoolGwg;
            }
            set
            {
                if ((this._isPoolGwg != value))
                {
                    this._isPoolGwg = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsPoolGwg"));
                }
            }
        }
        
        /// <summary>
        /// Steuerbilanz and Handelsbilanz are separate flags; setting one leaves the other as it
        /// was.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Steuerbilanz
        {
            get
            {
                return this._steuerbilanz;
            }
            set
            {
                if ((this._steuerbilanz != value))
                {
                    this._steuerbilanz = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Steuerbilanz"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Handelsbilanz
        {
            get
            {
                return this._handelsbilanz;
            }
            set
            {
                if ((this._handelsbilanz != value))
                {
                    this._handelsbilanz = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Handelsbilanz"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ZentralerFavorit
        {
            get
            {
                return this._zentralerFavorit;
            }
            set
            {
                if ((this._zentralerFavorit != value))
                {
                    this._zentralerFavorit = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ZentralerFavorit"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool SonderAfaErlaubt
        {
            get
            {
                return this._sonderAfaErlaubt;
            }
            set
            {
                if ((this._sonderAfaErlaubt != value))
                {
                    this._sonderAfaErlaubt = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SonderAfaErlaubt"));
                }
            }
        }
        
        /// <summary>
        /// Follows the same string rule as Bezeichnung: null and empty are different values, both
        /// here and in BaseObjectEquals.
        /// </summary>
        public virtual string BezSteuerlichesVerz
        {
            get
            {
                return this._bezSteuerlichesVerz;
            }
            set
            {
                if ((this._bezSteuerlichesVerz != value))
                {
                    this._bezSteuerlichesVerz = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BezSteuerlichesVerz"));
                }
            }
        }

        /// <summary>
        /// Hidden from property browsing by Browsable(false). Unlike the data properties, it
        /// neither sets Changed nor raises PropertyChanged, so flipping it never makes the object
        /// look modified.
        /// </summary>
        [Browsable(false)]
        public bool GueltigkeitenLoaded
        {
            get { return this._gueltigkeitenLoaded; }
            set { this._gueltigkeitenLoaded = value; }
        }
        
    
        /// <summary>
        /// Adds an already built StichtagZuordnung as given. Being protected internal, it is
        /// reachable from this assembly and from subclasses. It sets no Changed flag itself.
        /// </summary>
        protected internal void AddGueltigkeiten(StichtagZuordnung<AfaArtGueltigkeit> item)
        {
            this._gueltigkeiten.Add(item);
        }

        /// <summary>
        /// Wraps item with its gueltigAb and gueltigBis range in a new StichtagZuordnung and adds
        /// it through the overload above. It returns that wrapper so the caller holds the exact
        /// entry stored. The dates pass through unchecked; this method tests neither order nor
        /// overlap.
        /// </summary>
        public StichtagZuordnung<AfaArtGueltigkeit> AddGueltigkeiten(AfaArtGueltigkeit item, System.DateTime gueltigAb, System.DateTime gueltigBis)
        {
            StichtagZuordnung<AfaArtGueltigkeit> retval = new StichtagZuordnung<AfaArtGueltigkeit>(item, gueltigAb, gueltigBis);
            this.AddGueltigkeiten(retval);
            return retval;
        }
        
        /// <summary>
        /// Interpolating a null Bezeichnung yields an empty string, so ToString returns "" rather
        /// than null for an unnamed record.
        /// </summary>
        public override string ToString()
        {
            return $"{this.Bezeichnung}";
        }

        /// <summary>
        /// The collection enters its ISupportInitialize init phase before the base class starts, so
        /// it is already in that phase for the whole base initialization.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void BeginInitialize()
        {
            ((ISupportInitialize)this._gueltigkeiten).BeginInit();
            base.BeginInitialize();
        }

        /// <summary>
        /// The order mirrors BeginInitialize: the collection's EndInit runs first and the base
        /// class finishes last, so the base end step runs with the collection already out of its
        /// init phase.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            ((ISupportInitialize)this._gueltigkeiten).EndInit();
            base.EndInitialize();
        }

        /// <summary>
        /// Convenience overload that passes true for treatNullAndEmptyArrayAsEqual and no ignore
        /// predicate, so all 23 listed properties are compared.
        /// </summary>
        public static bool BaseObjectEquals(AfaArt x, AfaArt y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Returns true only when each of the 23 listed properties matches or is excluded by
        /// ignoreProperty; the nested ifs stop at the first mismatch and fall through to false.
        /// Every value is compared with ==, so a null string does not equal an empty one.
        /// Gueltigkeiten and GueltigkeitenLoaded are not part of the comparison. Example: with
        /// ignoreProperty = n =&gt; n == "Hinweis", two objects that differ only in Hinweis compare
        /// equal.
        /// </summary>
        public static bool BaseObjectEquals(AfaArt x, AfaArt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same reference, including both arguments being null, is equal without looking at
            // any property.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            // At this point exactly one side can be null, which makes the two unequal.
            if (x == null || y == null)
            {
                return false;
            }

            // ignoreProperty is asked before the values are compared; when it returns true for a
            // name, that property is skipped, and when the predicate is null every property is
            // compared.
            if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
            {
                if ((ignoreProperty != null && ignoreProperty("BezeichnungZusatz")) || x.BezeichnungZusatz == y.BezeichnungZusatz)
                {
                    if ((ignoreProperty != null && ignoreProperty("Hinweis")) || x.Hinweis == y.Hinweis)
                    {
                        if ((ignoreProperty != null && ignoreProperty("IsSonderAfa")) || x.IsSonderAfa == y.IsSonderAfa)
                        {
                            if ((ignoreProperty != null && ignoreProperty("AfaArtGuid")) || x.AfaArtGuid == y.AfaArtGuid)
                            {
                                if ((ignoreProperty != null && ignoreProperty("IsArchiv")) || x.IsArchiv == y.IsArchiv)
                                {
                                    if ((ignoreProperty != null && ignoreProperty("GebaeudeAfa")) || x.GebaeudeAfa == y.GebaeudeAfa)
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("FoerderMittelAfa")) || x.FoerderMittelAfa == y.FoerderMittelAfa)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("Einkommensteuer")) || x.Einkommensteuer == y.Einkommensteuer)
                                            {
                                                if ((ignoreProperty != null && ignoreProperty("AnlageN")) || x.AnlageN == y.AnlageN)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("AnlagaVV")) || x.AnlagaVV == y.AnlagaVV)
                                                    {
                                                        if ((ignoreProperty != null && ignoreProperty("ErhoehteAfa")) || x.ErhoehteAfa == y.ErhoehteAfa)
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("AlteAfaArtNr")) || x.AlteAfaArtNr == y.AlteAfaArtNr)
                                                            {
                                                                if ((ignoreProperty != null && ignoreProperty("IsFehlerhaft")) || x.IsFehlerhaft == y.IsFehlerhaft)
                                                                {
                                                                    // Uses DateTime ==, which compares ticks and ignores
                                                                    // Kind, as the FehlerAb setter does.
                                                                    if ((ignoreProperty != null && ignoreProperty("FehlerAb")) || x.FehlerAb == y.FehlerAb)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("ErsetztDurchGuid")) || x.ErsetztDurchGuid == y.ErsetztDurchGuid)
                                                                        {
                                                                            if ((ignoreProperty != null && ignoreProperty("IsGWG")) || x.IsGWG == y.IsGWG)
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("IsPoolGwg")) || x.IsPoolGwg == y.IsPoolGwg)
                                                                                {
                                                                                    if ((ignoreProperty != null && ignoreProperty("Steuerbilanz")) || x.Steuerbilanz == y.Steuerbilanz)
                                                                                    {
                                                                                        if ((ignoreProperty != null && ignoreProperty("Handelsbilanz")) || x.Handelsbilanz == y.Handelsbilanz)
                                                                                        {
                                                                                            if ((ignoreProperty != null && ignoreProperty("ZentralerFavorit")) || x.ZentralerFavorit == y.ZentralerFavorit)
                                                                                            {
                                                                                                if ((ignoreProperty != null && ignoreProperty("SonderAfaErlaubt")) || x.SonderAfaErlaubt == y.SonderAfaErlaubt)
                                                                                                {
                                                                                                    if ((ignoreProperty != null && ignoreProperty("BezSteuerlichesVerz")) || x.BezSteuerlichesVerz == y.BezSteuerlichesVerz)
                                                                                                    {
                                                                                                        // Reached only after all 23 checks have passed or
                                                                                                        // been skipped.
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
                            }
                        }
                    }
                }
            }

            // Any single mismatch on a property that is not ignored ends up here.
            return false;
        }
    }
}
