/*
 * Abstract base for postal addresses. It holds a name line, postcode, town and region fields, plus
 * optional references to a Gemeinde and a Land, each mirrored by an id that stays usable when the
 * object is not loaded. Setters change a field only on a real change, then set Changed and raise
 * PropertyChanged. Subclasses supply street or post box data, which StrassePostfach,
 * AdresseKomplett and Strasse read through type tests on StrassenAnschrift and PostfachAnschrift.
 * GetInvalid returns a placeholder flagged invalid, and BaseObjectEquals compares ten stored
 * values, using the ids for the two references.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// The debugger shows the street or post box, then postcode and town, e.g. Hauptstr. 12; 12345
    /// Berlin. The nq specifier leaves out the quotes.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{StrassePostfach,nq}; {PLZOrt,nq}")]
    public abstract class Anschrift: Vallalia.BaseObject
    {
        #region Fields...
        private string _abwName;
        private string _pLZ;
        private string _ort;
        private string _bundesland;
        /// <summary>
        /// Loaded Gemeinde object. While it is null, _gemeindeId alone carries the reference.
        /// </summary>
        private Gemeinde _gemeinde;
        private Land _land;
        private string _verbandsgemeinde;
        private string _landkreis;
        private string _regierungsbezirk;
        private string _versandzusatz;
        /// <summary>
        /// Loaded flags for the two references. The id setters reset them to false when they drop a
        /// loaded object that has a different Id.
        /// </summary>
        private bool _gemeindeLoaded;
        private long _gemeindeId;
        private bool _landLoaded;
        private long _landId;
        #endregion

        #region Constructors
        /// <summary>
        /// Protected, so only subclasses create instances, the nested InvalidAnschrift among them.
        /// </summary>
        protected Anschrift()
        {
        }
        #endregion

        #region Non-Database Properties
        [System.ComponentModel.DisplayName("Abweichender Name")]
        public virtual string AbwName
        {
            get { return _abwName; }
            set 
            { 
                if (_abwName != value)
                {
                    _abwName = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbwName"));
                }
            }
        }

        /// <summary>
        /// The converter is named by an assembly-qualified string, which TypeDescriptor resolves at
        /// runtime.
        /// </summary>
        [System.ComponentModel.DisplayName("Postleitzahl")]
        [System.ComponentModel.TypeConverter("Vallalia.ComponentModel.PostleitzahlConverter, DrariRia.Design, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
        public virtual string PLZ
        {
            get { return _pLZ; }
            set 
            { 
                if (_pLZ != value)
                {
                    _pLZ = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PLZ"));
                }
            }
        }

        [System.ComponentModel.DisplayName("Ort")]
        [Required(true)]
        public virtual string Ort
        {
            get { return _ort; }
            set 
            { 
                if (_ort != value)
                {
                    _ort = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ort"));
                }
            }
        }

        [System.ComponentModel.DisplayName("Bundesland")]
        [ListBrowsable(false)]
        public virtual string Bundesland
        {
            get { return _bundesland; }
            set 
            { 
                if (_bundesland != value)
                {
                    _bundesland = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bundesland"));
                }
            }
        }


        #endregion
        #region Gemeinde
        #endregion

        #region Referred Objects...
        #region Gemeinde
        [System.ComponentModel.DisplayName("Gemeinde")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [ListBrowsable(false)]
        [DefaultValue(null)]
        public virtual Gemeinde Gemeinde
        {
            get { return _gemeinde; }
            set 
            { 
                // Also sets GemeindeId to the new object's Id, or 0 for null, so the id follows
                // the object.
                if (_gemeinde != value)
                {
                    _gemeinde = value; 
                    Changed = true;
                    GemeindeId = (value == null) ? 0 : value.Id;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gemeinde"));
                }
            }
        }
        #endregion
        #endregion

        #region Object References...
        #region Land
        [System.ComponentModel.DisplayName("Land")]
        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual Land Land
        {
            get { return _land; }
            set 
            { 
                if (_land != value)
                {
                    _land = value; 
                    Changed = true;
                    // Same coupling as Gemeinde: the LandId setter receives the Id, or 0 when the
                    // Land is cleared.
                    LandId = (value == null) ? 0 : value.Id;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Land"));
                }
            }
        }
        #endregion
        #endregion

        #region Public Properties

        public virtual string Verbandsgemeinde
        {
            get { return _verbandsgemeinde; }
            set 
            { 
                if (_verbandsgemeinde != value)
                {
                    _verbandsgemeinde = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Verbandsgemeinde"));
                }
            }
        }

        public virtual string Landkreis
        {
            get { return _landkreis; }
            set 
            { 
                if (_landkreis != value)
                {
                    _landkreis = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Landkreis"));
                }
            }
        }

        public virtual string Regierungsbezirk
        {
            get { return _regierungsbezirk; }
            set 
            { 
                if (_regierungsbezirk != value)
                {
                    _regierungsbezirk = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Regierungsbezirk"));
                }
            }
        }

        public virtual string Versandzusatz
        {
            get { return _versandzusatz; }
            set 
            { 
                if (_versandzusatz != value)
                {
                    _versandzusatz = value; 
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Versandzusatz"));
                }
            }
        }


        #endregion

        #region "Public Shadowing-Properties"
        #region Referred Objects ...
        #region Gemeinde
        [Browsable(false)]
        public bool GemeindeLoaded
        {
            get { return _gemeindeLoaded; }
            set { _gemeindeLoaded = value;}
        }


        public virtual long GemeindeId
        {
            get
            {
                // A loaded Gemeinde takes precedence, so its Id is returned even if _gemeindeId
                // differs.
                if (this.Gemeinde != null)
                    return this.Gemeinde.Id;
                return _gemeindeId;
            }
            set
            {
                // Example: a Gemeinde with Id 3 is loaded and GemeindeId is set to 8. The field
                // becomes 8, clearing Gemeinde resets it to 0 through this setter, and it is
                // restored to 8 below with a second GemeindeId event. If the loaded Gemeinde
                // already has Id 8, the object is kept.
                if (_gemeindeId == value)
                    return;
                
                _gemeindeId = value;
                OnPropertyChanged("GemeindeId");
                Changed = true;
                if (_gemeinde != null && _gemeinde.Id != value)
                {
                    Gemeinde = null;
                    _gemeindeLoaded = false;
                    _gemeindeId = value;
                    OnPropertyChanged("GemeindeId");
                }
            }
        }

        /// <summary>
        /// Fills the object and id together without setting Changed or touching GemeindeLoaded.
        /// Only the Gemeinde event is raised, and only on request.
        /// </summary>
        protected internal void SetGemeinde(Gemeinde value, bool raisePropertyChanged)
        {
            _gemeinde = value;
            if (value == null)
                _gemeindeId = 0;
            else
                _gemeindeId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Gemeinde");
        }
  
        #endregion
        #region Land
        [Browsable(false)]
        public bool LandLoaded
        {
            get { return _landLoaded; }
            set { _landLoaded = value;}
        }


        public virtual long LandId
        {
            get
            {
                if (this.Land != null)
                    return this.Land.Id;
                return _landId;
            }
            set
            {
                // Same rule as GemeindeId: a different id drops the loaded Land. IsAusland then
                // returns false until a Land object is set again, because it checks only the
                // object.
                if (_landId == value)
                    return;
                
                _landId = value;
                OnPropertyChanged("LandId");
                Changed = true;
                if (_land != null && _land.Id != value)
                {
                    Land = null;
                    _landLoaded = false;
                    _landId = value;
                    OnPropertyChanged("LandId");
                }
            }
        }

        /// <summary>
        /// Counterpart of SetGemeinde for Land. It sets no Changed flag, and null gives LandId 0.
        /// </summary>
        protected internal void SetLand(Land value, bool raisePropertyChanged)
        {
            _land = value;
            if (value == null)
                _landId = 0;
            else
                _landId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Land");
        }
  
        #endregion
        #endregion
        #region Non-Database mirroring ...
        #endregion
        #region Managed manyToMany ...
        #endregion
        #endregion

        #region Non-Database static methods
        /// <summary>
        /// Creates a new placeholder on every call. It is an Anschrift marked IsInvalid, whose
        /// ToString reports its Id as not found.
        /// </summary>
        public static Anschrift GetInvalid()
        {
            return new InvalidAnschrift();
        }
        [Serializable]
        class InvalidAnschrift : Anschrift
        {
            internal InvalidAnschrift()
                : base()
            {
                // Setting the flag in the only constructor marks every instance of this type as
                // invalid.
                IsInvalid = true;
            }

            public override string ToString()
            {
                // Produces the runtime type name, the Id and the fixed suffix nicht gefunden.
                return this.GetType()?.ToString() + " Id " + Id + " nicht gefunden.";
            }
        }
        #endregion

        #region BaseObjectEquals
        /// <summary>
        /// Passes true and no predicate, so all ten values must match.
        /// </summary>
        public static bool BaseObjectEquals(Anschrift x, Anschrift y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// Same reference, or both null, gives true, while exactly one null gives false. AbwName,
        /// PLZ, Ort, Bundesland, GemeindeId, LandId, Verbandsgemeinde, Landkreis, Regierungsbezirk
        /// and Versandzusatz are then checked in turn, and a name for which ignoreProperty returns
        /// true is skipped. Subclass fields such as street or post box do not take part.
        /// </summary>
        public static bool BaseObjectEquals(Anschrift x, Anschrift y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;
            if ((x == null) || (y == null))
                return false;
            if (((ignoreProperty != null && ignoreProperty("AbwName")) || (x.AbwName == y.AbwName)))
            {
                if (((ignoreProperty != null && ignoreProperty("PLZ")) || (x.PLZ == y.PLZ)))
                {
                    if (((ignoreProperty != null && ignoreProperty("Ort")) || (x.Ort == y.Ort)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("Bundesland")) || (x.Bundesland == y.Bundesland)))
                        {
                            if (((ignoreProperty != null && ignoreProperty("GemeindeId")) || (x.GemeindeId == y.GemeindeId)))
                            {
                                if (((ignoreProperty != null && ignoreProperty("LandId")) || (x.LandId == y.LandId)))
                                {
                                    if (((ignoreProperty != null && ignoreProperty("Verbandsgemeinde")) || (x.Verbandsgemeinde == y.Verbandsgemeinde)))
                                    {
                                        if (((ignoreProperty != null && ignoreProperty("Landkreis")) || (x.Landkreis == y.Landkreis)))
                                        {
                                            if (((ignoreProperty != null && ignoreProperty("Regierungsbezirk")) || (x.Regierungsbezirk == y.Regierungsbezirk)))
                                            {
                                                if (((ignoreProperty != null && ignoreProperty("Versandzusatz")) || (x.Versandzusatz == y.Versandzusatz)))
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

            return false;
        }
        #endregion
        /// <summary>
        /// A street address gives the street, a space, then the number with its suffix attached,
        /// e.g. Hauptstr. + 12 + a gives Hauptstr. 12a. Trim removes the gap when the street or
        /// number is missing, and Replace turns a double space into one. A post box gives Postfach
        /// followed by its number, or empty when no number is set. Any other subclass gives an
        /// empty string, never null.
        /// </summary>
        public string StrassePostfach
        {
            get
            {
                if (this is StrassenAnschrift strassenAnschrift)
                {
                    return (strassenAnschrift.Strasse + " " + strassenAnschrift.Hausnummer + strassenAnschrift.HausnummerZusatz).Trim().Replace("  ", " ");
                }

                if (this is PostfachAnschrift postfachAnschrift)
                {
                    return string.IsNullOrEmpty(postfachAnschrift.Postfach) ? string.Empty : ("Postfach " + postfachAnschrift.Postfach).Trim();
                }

                return string.Empty;
            }
        }
        /// <summary>
        /// Zeigt an, ob die Anschrift in einem anderen Land als Deutschland liegt.
        /// </summary>
        public bool IsAusland()
        {
            // True only for a loaded Land whose ISO code is non-empty and not DE, compared
            // ignoring case. No Land, or a Land without a code, counts as domestic. An address
            // known only by LandId returns false.
            return Land != null && !string.IsNullOrEmpty(Land.ISOCode2) && !string.Equals(Land.ISOCode2, "DE", System.StringComparison.OrdinalIgnoreCase);
        }

        public string PLZOrt
        {
            // Null parts become empty in the concatenation. PLZ 12345 with Ort Berlin gives 12345
            // Berlin, and a missing PLZ gives just Berlin after Trim.
            get { return (PLZ + " " + Ort).Trim(); }
        }

        public string AdresseKomplett
        {
            get
            {
                // With either part empty no comma is added, so a town alone gives 12345 Berlin.
                // With both parts present the result is 12345 Berlin, Hauptstr. 12, and with
                // neither it is an empty string.
                if (string.IsNullOrEmpty(PLZOrt) || string.IsNullOrEmpty(StrassePostfach))
                   return (PLZOrt + StrassePostfach).Trim();
                return (PLZOrt + ", " + StrassePostfach).Trim();
            }
        }

        #region Address lines of the report code (025 FibuOpos)
        // The report code reads the address in another model (name lines, street, postcode/town/country);
        // these members map that onto this model's fields.

        /// <summary>First name line: the differing name of the address.</summary>
        public string Name1 => AbwName; // guess: the differing name is the first name line

        /// <summary>Second name line: the shipping addendum (c/o ...).</summary>
        public string Name2 => Versandzusatz; // guess

        /// <summary>Third name line: the addendum of a street address.</summary>
        public string Name3 => (this as StrassenAnschrift)?.Zusatz; // guess

        /// <summary>Street with house number, or the post box number of a post box address.</summary>
        public string Strasse
        {
            get
            {
                // Unlike StrassePostfach, a post box gives the bare Postfach value without the
                // prefix, and other subclasses give null rather than an empty string.
                if (this is PostfachAnschrift postfachAnschrift)
                    return postfachAnschrift.Postfach;
                if (this is StrassenAnschrift strassenAnschrift)
                    return (strassenAnschrift.Strasse + " " + strassenAnschrift.Hausnummer + strassenAnschrift.HausnummerZusatz).Trim().Replace("  ", " ");
                return null;
            }
        }

        /// <summary>Postcode, town and country of the address (this model holds them on the address itself).</summary>
        public Anschrift PostLand => this;

        /// <summary>
        /// Read-only alias returning the same value as PLZ.
        /// </summary>
        public string Plz => PLZ;
        #endregion
    }
}
