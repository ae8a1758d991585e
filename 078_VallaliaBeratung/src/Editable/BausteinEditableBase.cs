/*
 * Wraps one placeholder token (a Bausteintext) as an object whose Para* properties can be edited
 * in a property grid, and turns the edited values back into token text. The constructor reads the
 * token's parsed arguments and writes each into the property named by its argument definition,
 * using reflection. Setters raise PropertyChanged only when the stored value really changes.
 * GetBausteinString later reads those same properties back by name, picks the allowed argument
 * list with the most filled values, and formats it as "#Kuerzel(args)#". The static
 * GetEditableBaustein picks the subclass for a token, and every reflection lookup goes through one
 * per-instance cache keyed by property name on the runtime type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Vallalia.ComponentModel;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Tabellarisch;
using System.Windows.Forms;

namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Base of the editable token types, and the type GetEditableBaustein falls back to. Argument
    /// definitions point at properties by name, so a subclass can override or hide Para* properties
    /// and reflection will find the override on the runtime type.
    /// </summary>
    [TypeConverter(typeof(BausteinEditableConverter))]
    public class BausteinEditableBase : INotifyPropertyChanged, KontenDefinitionEditor.IKontenDefinition
    {
        /// <summary>
        /// The token being edited. Its Objekt supplies the group, the description, the allowed
        /// argument lists and the argument names that SetArguments and GetBestFilledArguments work
        /// through.
        /// </summary>
        private readonly Bausteintext kuerzel;
        /// <summary>
        /// Only stored here and passed unchanged to the subclass constructors in
        /// GetEditableBaustein.
        /// </summary>
        private readonly string vallaliaLw;

        /// <summary>
        /// Cache from property name to PropertyInfo. It also caches null for names with no matching
        /// public property, so a missing name is looked up by reflection only once.
        /// </summary>
        private readonly Dictionary<string, PropertyInfo> propertyInfos;
        /// <summary>
        /// The runtime type, not BausteinEditableBase. Lookups therefore see properties declared on
        /// subclasses as well.
        /// </summary>
        private readonly Type currentType;

        /// <summary>
        /// Backing fields for the Para* properties. Their values are the arguments written back
        /// into the token text.
        /// </summary>
        private decimal paraJahr;
        private decimal paraMonat;
        private decimal paraMonatFest;
        private bool paraMonatswert;
        private bool paraRuntime;
        private decimal paraNummer;
        /// <summary>
        /// Arrays start empty rather than null. GetBestFilledArguments records only non-null
        /// values, and GetFunktionString looks up every argument in the chosen prefix, so a
        /// non-null default keeps an unset argument counted as "present but not filled".
        /// </summary>
        private string[] paraSteuerarten = new string[] { };
        private bool paraVorzeichendrehen;
        private decimal paraMandant;
        private decimal[] paraNummern = new decimal[] { };
        /// <summary>
        /// Strings start empty for the same reason as the arrays: an empty string counts as
        /// unfilled but still has a value to write out.
        /// </summary>
        private string paraFormat = string.Empty;
        private string paraKontenwert = string.Empty;
        private string paraKontenFindung = string.Empty;
        private string paraKontenDefinition = string.Empty;
        private string paraMandantenbereich = string.Empty;
        private string paraTitel = string.Empty;
        private string paraText1 = string.Empty;
        private string paraText2 = string.Empty;
        private string paraText3 = string.Empty;
        private string paraText4 = string.Empty;
        private string paraText5 = string.Empty;
        private decimal paraZahl1;
        private decimal paraZahl2;
        private decimal paraZahl3;
        private decimal paraZahl4;
        private decimal paraZahl5;
        private decimal paraZahl6;
        private string paraTabelle = string.Empty;
        private string paraAdresscode = string.Empty;
        private bool paraBoolean1;
        private bool paraBoolean2;
        private bool paraBoolean3;

        /// <summary>
        /// Field initializers have already run at this point, so every Para* field holds its
        /// default before SetArguments overwrites the ones the token actually carries.
        /// </summary>
        public BausteinEditableBase(Bausteintext kuerzel, string vallaliaLw)
        {
            this.kuerzel = kuerzel;
            this.vallaliaLw = vallaliaLw;

            // currentType and propertyInfos must be set before SetArguments, because SetArguments
            // resolves properties through GetPropertyInfo.
            currentType = GetType();
            propertyInfos = new Dictionary<string, PropertyInfo>();
            // This call runs virtual Para* setters, so any override in a subclass runs before that
            // subclass's own constructor body. No PropertyChanged handler can be attached yet, so
            // none of these assignments raises an event.
            SetArguments();
        }

        /// <summary>
        /// Builds the token text from the current property values. With Kuerzel.Kuerzel = "ABC" and
        /// a function string of -1, "X", the result is #ABC(-1, "X")#.
        /// </summary>
        public string GetBausteinString()
        {
            string funktionString = GetFunktionString();

            // If no argument is filled, GetFunktionString returns an empty string and the
            // parentheses are left out entirely, giving #ABC#.
            if (string.IsNullOrEmpty(funktionString))
                return "#" + Kuerzel.Kuerzel + "#";
            else
                return "#" + Kuerzel.Kuerzel + "(" + funktionString + ")#";
        }

        /// <summary>
        /// Hidden from the property grid. It is the source for the read-only Gruppe and
        /// Beschreibung rows.
        /// </summary>
        [Browsable(false)]
        public Bausteintext Kuerzel
        {
            get
            {
                return kuerzel;
            }
        }

        [Browsable(false)]
        public string VallaliaLw
        {
            get
            {
                return vallaliaLw;
            }
        }

        /// <summary>
        /// Resolves a public property by name on the runtime type and caches the result, even when
        /// that result is null. Callers must check for null, and both SetArguments and
        /// GetBestFilledArguments do.
        /// </summary>
        private PropertyInfo GetPropertyInfo(string propertyName)
        {
            PropertyInfo propertyInfo;
            if (!propertyInfos.TryGetValue(propertyName, out propertyInfo))
            {
                propertyInfo = currentType.GetProperty(propertyName);
                // Add cannot collide here, because it only runs after TryGetValue has failed for
                // this name.
                propertyInfos.Add(propertyName, propertyInfo);
            }
            return propertyInfo;
        }

        /// <summary>
        /// Creates a new TabelleBase bound to this instance on every call. Subclasses can return
        /// their own table definition instead.
        /// </summary>
        protected internal virtual TabellenDefinition GetTabellenDefinition()
        {
            return new TabelleBase(this);
        }

        #region Allgemein Eigenschaften
        /// <summary>
        /// Read-only and shown in the "Allgemein" category. It reads through kuerzel.Objekt on
        /// every access, so the row always reflects the token's current group.
        /// </summary>
        [Category("Allgemein")]
        [DisplayName("Gruppe")]
        [Description("Aktuelle Gruppe des ausgewählten Kürzels.")]
        [TypeConverter(typeof(ExclusiveValuesConverter))]
        [PropertyOrder(1)]
        public string Gruppe
        {
            get
            {
                return kuerzel.Objekt.Gruppe.Bezeichnung;
            }
        }

        [Category("Allgemein")]
        [DisplayName("Kürzel")]
        [Description("Der aktuell ausgewählte Kürzel.")]
        [TypeConverter(typeof(ExclusiveValuesConverter))]
        [PropertyOrder(2)]
        public string Beschreibung
        {
            get
            {
                return kuerzel.Objekt.Beschreibung;
            }
        }
        #endregion

        #region Parameter Eigenschaften
        /// <summary>
        /// Whole-number offset. The setter floors the value, so 2.7 becomes 2 and -0.5 becomes -1.
        /// The comparison also uses the floored value, so setting 2.3 while 2 is stored raises no
        /// event.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Zeitraum +/-")]
        [Description("Bestimmen Sie den Zeitraum für die Wertefindung (-1, Vorzeitraum, 0 akt. Zeitraum, +1 Planzeitraum)")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaJahr
        {
            get
            {
                return paraJahr;
            }
            set
            {
                // Comparing against Math.Floor(value) rather than value keeps the stored number
                // whole and avoids a change event when the floored result is the same.
                if (paraJahr != Math.Floor(value))
                {
                    paraJahr = Math.Floor(value);
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaJahr"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Zeitraum Monat +/-")]
        [Description("Bestimmen Sie den Zeitraum für die Wertefindung (-1, Vormonat, 0 akt. Monat, +1 Planmonat)")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaMonat
        {
            get
            {
                return paraMonat;
            }
            // A changed relative month clears the fixed month, so the two ways of choosing a month
            // do not both stay set. The only exceptions are fixed-month values 51 and 52, which
            // are kept.
            set
            {
                if (paraMonat != Math.Floor(value))
                {
                    paraMonat = Math.Floor(value);
                    // Only PropertyChanged for ParaMonat is raised, even when ParaMonatFest is
                    // reset as well. RefreshProperties.All tells the property grid to re-read
                    // every row anyway.
                    if (paraMonatFest != 51 && paraMonatFest != 52)
                        paraMonatFest = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaMonat"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Zeitraum fest")]
        [Description("Bestimmen Sie den Zeitraum für die Wertefindung (Januar, Februar, ...)")]
        [TypeConverter(typeof(MonateConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaMonatFest
        {
            get
            {
                return paraMonatFest;
            }
            // This mirrors ParaMonat: setting a fixed month resets the relative month to 0. Here
            // the test is on the new fixed value, so choosing 51 or 52 leaves ParaMonat as it is.
            set
            {
                if (paraMonatFest != Math.Floor(value))
                {
                    paraMonatFest = Math.Floor(value);
                    // For example, with ParaMonat = -1, setting ParaMonatFest to 3 clears
                    // ParaMonat to 0, while setting it to 51 keeps -1.
                    if (paraMonatFest != 51 && paraMonatFest != 52)
                        paraMonat = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaMonatFest"));
                }
            }
        }

        /// <summary>
        /// Boolean flags are shown through JaNeinConverter. GetParameter writes them as JA or NEIN.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Nur Monatswert liefern")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual bool ParaMonatswert
        {
            get
            {
                return paraMonatswert;
            }
            set
            {
                if (paraMonatswert != value)
                {
                    paraMonatswert = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaMonatswert"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Auswahl zur Laufzeit")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual bool ParaRuntime
        {
            get
            {
                return paraRuntime;
            }
            set
            {
                if (paraRuntime != value)
                {
                    paraRuntime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaRuntime"));
                }
            }
        }

        /// <summary>
        /// Array-valued argument, edited through SteuerartenEditor. It counts as filled when it
        /// holds at least one element.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Anzeige laut Steuerarten")]
        [Description("Welche Steuerarten herangezogen werden sollen.")]
        [Editor(typeof(SteuerartenEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(AnzahlConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string[] ParaSteuerarten
        {
            get
            {
                return paraSteuerarten;
            }
            set
            {
                // The array is compared by reference. Assigning a new array with the same contents
                // raises the event, while changing elements in place does not.
                if (paraSteuerarten != value)
                {
                    paraSteuerarten = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaSteuerarten"));
                }
            }
        }

        /// <summary>
        /// Unlike ParaJahr, ParaMonat and ParaMandant, this value is not floored, so fractional
        /// numbers are stored and written as given.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Anzeige laut Nummer")]
        [Description("Welche Nummer herangezogen werden sollen.")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaNummer
        {
            get
            {
                return paraNummer;
            }
            set
            {
                if (paraNummer != value)
                {
                    paraNummer = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaNummer"));
                }
            }
        }

        /// <summary>
        /// Array form shown under the same display name as ParaNummer. Which of the two an argument
        /// uses depends on the argument definition's BausteinEditableProperty.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Anzeige laut Nummer")]
        [Description("Welche Nummer herangezogen werden sollen.")]
        [TypeConverter(typeof(AnzahlConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal[] ParaNummern
        {
            get
            {
                return paraNummern;
            }
            set
            {
                if (paraNummern != value)
                {
                    paraNummern = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaNummern"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Formatierung")]
        [Description("Formatierung / Darstellungsform")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaFormat
        {
            get
            {
                return paraFormat;
            }
            set
            {
                // String != compares contents, so assigning an equal string raises no event.
                if (paraFormat != value)
                {
                    paraFormat = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaFormat"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Vorzeichendrehen")]
        [Description("Soll das Vorzeichen gedreht werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual bool ParaVorzeichendrehen
        {
            get
            {
                return paraVorzeichendrehen;
            }
            set
            {
                if (paraVorzeichendrehen != value)
                {
                    paraVorzeichendrehen = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaVorzeichendrehen"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Betrag")]
        [Description("Welcher Betrag ermittelt werden soll.")]
        [Editor(typeof(KontenwerteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaKontenwert
        {
            get
            {
                return paraKontenwert;
            }
            set
            {
                if (paraKontenwert != value)
                {
                    paraKontenwert = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaKontenwert"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("1. Auswahl über")]
        [Description("Art der Bereichsauswahl")]
        [TypeConverter(typeof(KontenFindungConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaKontenFindung
        {
            get
            {
                return paraKontenFindung;
            }
            set
            {
                if (paraKontenFindung != value)
                {
                    paraKontenFindung = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaKontenFindung"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("2. Auswahl")]
        [Description("Wählen Sie aus was herangezogen werden soll.")]
        [Editor(typeof(KontenDefinitionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ExclusiveValuesConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaKontenDefinition
        {
            get
            {
                return paraKontenDefinition;
            }
            set
            {
                if (paraKontenDefinition != value)
                {
                    paraKontenDefinition = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaKontenDefinition"));
                }
            }
        }

        /// <summary>
        /// Floored like ParaJahr, so the stored value is always a whole number.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Mandant")]
        [Description("Werte von einem externen Mandanten.")]
        [Editor(typeof(MandantEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ExclusiveValuesConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaMandant
        {
            get
            {
                return paraMandant;
            }
            set
            {
                // For example, if 7 is stored, setting 7.9 floors to 7 and nothing changes.
                if (paraMandant != Math.Floor(value))
                {
                    paraMandant = Math.Floor(value);
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaMandant"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Mandantenbereich")]
        [Description("Werte von mehreren externen Mandanten.")]
        [Editor(typeof(MandantenbereichEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ExclusiveValuesConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaMandantenbereich
        {
            get
            {
                return paraMandantenbereich;
            }
            set
            {
                if (paraMandantenbereich != value)
                {
                    paraMandantenbereich = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaMandantenbereich"));
                }
            }
        }
                
        [Category("Parameter")]
        [DisplayName("Titel")]
        [Description("Anzuzeigende Titel")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaTitel
        {
            get
            {
                return paraTitel;
            }
            set
            {
                if (paraTitel != value)
                {
                    paraTitel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaTitel"));
                }
            }
        }

        /// <summary>
        /// Generic text slot. Which arguments map onto it is decided only by the argument
        /// definitions, which name the property.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Text1")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaText1
        {
            get
            {
                return paraText1;
            }
            set
            {
                if (paraText1 != value)
                {
                    paraText1 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaText1"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Text2")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaText2
        {
            get
            {
                return paraText2;
            }
            set
            {
                if (paraText2 != value)
                {
                    paraText2 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaText2"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Text3")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaText3
        {
            get
            {
                return paraText3;
            }
            set
            {
                if (paraText3 != value)
                {
                    paraText3 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaText3"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Text4")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaText4
        {
            get
            {
                return paraText4;
            }
            set
            {
                if (paraText4 != value)
                {
                    paraText4 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaText4"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Text5")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaText5
        {
            get
            {
                return paraText5;
            }
            set
            {
                if (paraText5 != value)
                {
                    paraText5 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaText5"));
                }
            }
        }

        /// <summary>
        /// Generic number slot. It is not floored, and it counts as filled only when it is nonzero.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Zahl1")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaZahl1
        {
            get
            {
                return paraZahl1;
            }
            set
            {
                if (paraZahl1 != value)
                {
                    paraZahl1 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaZahl1"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Zahl2")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaZahl2
        {
            get
            {
                return paraZahl2;
            }
            set
            {
                if (paraZahl2 != value)
                {
                    paraZahl2 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaZahl2"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Zahl3")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaZahl3
        {
            get
            {
                return paraZahl3;
            }
            set
            {
                if (paraZahl3 != value)
                {
                    paraZahl3 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaZahl3"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Zahl4")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaZahl4
        {
            get
            {
                return paraZahl4;
            }
            set
            {
                if (paraZahl4 != value)
                {
                    paraZahl4 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaZahl4"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Zahl5")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaZahl5
        {
            get
            {
                return paraZahl5;
            }
            set
            {
                if (paraZahl5 != value)
                {
                    paraZahl5 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaZahl5"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Zahl6")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual decimal ParaZahl6
        {
            get
            {
                return paraZahl6;
            }
            set
            {
                if (paraZahl6 != value)
                {
                    paraZahl6 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaZahl6"));
                }
            }
        }

        /// <summary>
        /// Table layout as a string, edited through TabellenEditor and shown through
        /// TabellenConverter.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Tabellenaufbau")]
        [Editor(typeof(TabellenEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(TabellenConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaTabelle
        {
            get
            {
                return paraTabelle;
            }
            set
            {
                if (paraTabelle != value)
                {
                    paraTabelle = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaTabelle"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Adresscode")]
        [RefreshProperties(RefreshProperties.All)]
        public virtual string ParaAdresscode
        {
            get
            {
                return paraAdresscode;
            }
            set
            {
                if (paraAdresscode != value)
                {
                    paraAdresscode = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaAdresscode"));
                }
            }
        }

        /// <summary>
        /// Generic boolean slot. For single-value arguments only true counts as filled, so a false
        /// value is written out only when a later argument in the same list is filled.
        /// </summary>
        [Category("Parameter")]
        [DisplayName("Boolean1")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual bool ParaBoolean1
        {
            get
            {
                return paraBoolean1;
            }
            set
            {
                if (paraBoolean1 != value)
                {
                    paraBoolean1 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaBoolean1"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Boolean2")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual bool ParaBoolean2
        {
            get
            {
                return paraBoolean2;
            }
            set
            {
                if (paraBoolean2 != value)
                {
                    paraBoolean2 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaBoolean2"));
                }
            }
        }

        [Category("Parameter")]
        [DisplayName("Boolean3")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public virtual bool ParaBoolean3
        {
            get
            {
                return paraBoolean3;
            }
            set
            {
                if (paraBoolean3 != value)
                {
                    paraBoolean3 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParaBoolean3"));
                }
            }
        }
        #endregion

        /// <summary>
        /// The property names the grid should show: the two general rows first, then every property
        /// that any allowed argument list of this token refers to. Subclasses can override this to
        /// change the set.
        /// </summary>
        public virtual List<string> VisibleProperties()
        {
            List<string> list = GetAllgemeinProperties();
            list.AddRange(GetAllowedKuerzelProperties());
            return list;
        }

        /// <summary>
        /// Returns a new list on every call, so the caller in VisibleProperties can append to it
        /// safely.
        /// </summary>
        protected internal List<string> GetAllgemeinProperties()
        {
            return new List<string>(new string[] { "Beschreibung", "Gruppe" });
        }

        /// <summary>
        /// Flattens all allowed argument lists into one list of property names, in order of first
        /// appearance.
        /// </summary>
        protected List<string> GetAllowedKuerzelProperties()
        {
            List<string> list = new List<string>();
            // A token can allow several alternative argument lists. A property used by more than
            // one of them is listed only once.
            foreach (List<ArgumentenNamen> argumentListe in Kuerzel.Objekt.GetAllowedArguments())
            {
                foreach (ArgumentenNamen arg in argumentListe)
                {
                    if (!list.Contains(arg.BausteinEditableProperty))
                        list.Add(arg.BausteinEditableProperty);
                }
            }
            return list;
        }

        /// <summary>
        /// Copies the token's parsed arguments into the matching properties. How each value is
        /// shaped depends on the argument definition's ValidValue, so it matches the type of the
        /// target property.
        /// </summary>
        private void SetArguments()
        {
            // The token's raw arguments and its TextTyp are passed to the token object, which
            // returns one ArgumentName per argument.
            List<ArgumentName> argumentNamen = kuerzel.Objekt.GetArgumentNamen(new ArgumentCollection(kuerzel.Arguments, kuerzel.TextTyp));

            foreach (ArgumentName argName in argumentNamen)
            {
                object objValue = null;
                // Both means the property is an array but the token may hold a single value. A
                // scalar is therefore wrapped into an array of one element, so 5 becomes new
                // decimal[] { 5 }.
                if (argName.Name.ValidValue == ArgumentenNamen.ValidValues.Both)
                {
                    // Each branch throws ArgumentException when the argument is none of number,
                    // text or boolean. That exception escapes the constructor.
                    if (!argName.IsArray)
                    {
                        if (argName.IsZahl)
                            objValue = new decimal[] { argName.Zahl };
                        else if (argName.IsText)
                            objValue = new string[] { argName.Text };
                        else if (argName.IsBoolean)
                            objValue = new bool[] { argName.Boolean };
                        else
                            throw new ArgumentException("Unbekannter Argument Typ");
                    }
                    else
                    {
                        // The token already supplied an array, so it is taken as it is.
                        if (argName.IsZahl)
                            objValue = argName.ZahlArray;
                        else if (argName.IsText)
                            objValue = argName.TextArray;
                        else if (argName.IsBoolean)
                            objValue = argName.BooleanArray;
                        else
                            throw new ArgumentException("Unbekannter Argument Typ");
                    }
                }
                else if (argName.Name.ValidValue == ArgumentenNamen.ValidValues.ArrayValues)
                {
                    // Array-only arguments read the array accessors directly.
                    if (argName.IsZahl)
                        objValue = argName.ZahlArray;
                    else if (argName.IsText)
                        objValue = argName.TextArray;
                    else if (argName.IsBoolean)
                        objValue = argName.BooleanArray;
                    else
                        throw new ArgumentException("Unbekannter Argument Typ");
                }
                else if (argName.Name.ValidValue == ArgumentenNamen.ValidValues.SingleValue)
                {
                    // Single values are boxed as decimal, string or bool to match scalar
                    // properties such as ParaJahr, ParaText1 or ParaBoolean1.
                    if (argName.IsZahl)
                        objValue = argName.Zahl;
                    else if (argName.IsText)
                        objValue = argName.Text;
                    else if (argName.IsBoolean)
                        objValue = argName.Boolean;
                    else
                        throw new ArgumentException("Unbekannter Argument Typ");
                }

                // The value goes through the property setter, so flooring and the
                // ParaMonat/ParaMonatFest coupling also apply here. An argument whose property
                // name does not exist on the runtime type is skipped without notice.
                PropertyInfo propertyInfo = GetPropertyInfo(argName.Name.BausteinEditableProperty);
                if (propertyInfo != null)
                    propertyInfo.SetValue(this, objValue, null);
            }
        }

        /// <summary>
        /// Chooses which allowed argument list to write back. Its output is the values of that list
        /// and the list cut off after its last filled argument.
        /// </summary>
        private void GetBestFilledArguments(out Dictionary<ArgumentenNamen, object> argumentValues, out List<ArgumentenNamen> argumentsList)
        {
            // Starting at -1 means the first list always wins the first comparison, even with
            // nothing filled. So the outputs are always set from the first list whenever at least
            // one list exists.
            int maxFilledArguments = -1;
            argumentValues = new Dictionary<ArgumentenNamen, object>();
            argumentsList = new List<ArgumentenNamen>();

            // With no allowed lists at all, both outputs stay empty and the function string
            // becomes empty.
            foreach (List<ArgumentenNamen> argumentListe in Kuerzel.Objekt.GetAllowedArguments())
            {
                int filledArguments = 0;
                int lastIndex = -1;
                // Holds every non-null value of this list, filled or not, because unfilled
                // arguments before the last filled one are still written out.
                var currentArgumentValues = new Dictionary<ArgumentenNamen, object>();
                for (int j = 0; j < argumentListe.Count; j++)
                {
                    ArgumentenNamen arg = argumentListe[j];
                    PropertyInfo propertyInfo = GetPropertyInfo(arg.BausteinEditableProperty);
                    if (propertyInfo != null)
                    {
                        bool fillem = false;
                        object objValue = propertyInfo.GetValue(this, null);
                        // A null value is not recorded, so it can be neither counted nor written.
                        if (objValue != null)
                        {
                            if (arg.ValidValue == ArgumentenNamen.ValidValues.Both || arg.ValidValue == ArgumentenNamen.ValidValues.ArrayValues)
                            {
                                // Array-shaped arguments count as filled when they have at least
                                // one element. This cast requires the property to return an array.
                                if (((Array)objValue).GetLength(0) > 0)
                                {
                                    filledArguments++;
                                    fillem = true;
                                }
                            }
                            else
                            {
                                // Scalar arguments count as filled when they differ from their
                                // default: a nonzero number, a non-empty string, or true.
                                if (arg.WerteTyp == ArgumentWerteTyp.Zahl && (decimal)objValue != 0)
                                {
                                    filledArguments++;
                                    fillem = true;
                                }
                                else if (arg.WerteTyp == ArgumentWerteTyp.Text && !string.IsNullOrEmpty(objValue as string))
                                {
                                    filledArguments++;
                                    fillem = true;
                                }
                                else if (arg.WerteTyp == ArgumentWerteTyp.Boolean && (bool)objValue)
                                {
                                    filledArguments++;
                                    fillem = true;
                                }
                            }
                            // lastIndex tracks the position of the last filled argument, not the
                            // number of filled arguments.
                            if (fillem)
                                lastIndex = j;
                            // Added whether filled or not, so a gap before a filled argument still
                            // has a value to print.
                            currentArgumentValues.Add(arg, objValue);
                        }
                    }
                }
                // The comparison is strictly greater, so on a tie the earlier list is kept. For
                // example, lists with 1 and 2 filled arguments yield the second. Two lists with 1
                // filled argument each yield the first.
                if (filledArguments > maxFilledArguments)
                {
                    argumentValues = currentArgumentValues;
                    argumentsList = new List<ArgumentenNamen>();
                    // Keeps only the prefix up to the last filled argument. With values 0, "X",
                    // false, lastIndex is 1, so the list is cut to the first two arguments and the
                    // trailing false is dropped.
                    for (int i = 0; i < lastIndex + 1; i++)
                        argumentsList.Add(argumentListe[i]);
                    maxFilledArguments = filledArguments;
                }
            }
        }

        /// <summary>
        /// Formats the chosen prefix as a comma-separated argument string. Subclasses can override
        /// this to write their own format.
        /// </summary>
        protected virtual string GetFunktionString()
        {
            Dictionary<ArgumentenNamen, object> argumentValues = null;
            List<ArgumentenNamen> argumentsList;
            GetBestFilledArguments(out argumentValues, out argumentsList);
            string text = string.Empty;
            // Walks only the prefix. Arguments are positional, so unfilled ones in front of a
            // filled one are written with their default values.
            for (int i = 0; i < argumentsList.Count; i++)
            {
                ArgumentenNamen arg = argumentsList[i];
                // ArrayValues are always wrapped in braces. Both writes a one-element array as a
                // bare value. Anything else goes through GetParameter as a scalar.
                if (arg.ValidValue == ArgumentenNamen.ValidValues.ArrayValues)
                    text += GetArrayParameter((Array)argumentValues[arg], arg.WerteTyp, false);
                else if (arg.ValidValue == ArgumentenNamen.ValidValues.Both)
                    text += GetArrayParameter((Array)argumentValues[arg], arg.WerteTyp, true);
                else
                    text += GetParameter(argumentValues[arg], arg.WerteTyp);
                // Top-level arguments are separated by ", ", while elements inside braces are
                // separated by "," without a space.
                if (i < argumentsList.Count - 1)
                    text += ", ";
            }
            return text;
        }

        /// <summary>
        /// Formats an array argument. With allowSingle set, a one-element array such as {5} becomes
        /// just 5. Otherwise decimal { 1, 2 } becomes {1,2}.
        /// </summary>
        protected string GetArrayParameter(Array ar, ArgumentWerteTyp typ, bool allowSingle)
        {
            // An empty array yields an empty string. If it sits in the middle of the prefix, the
            // output shows an empty slot between separators, such as 1, , "X".
            if (ar.GetLength(0) > 0)
            {
                // Only the Both case passes allowSingle, so ArrayValues keeps braces even for a
                // single element.
                if (allowSingle && ar.GetLength(0) == 1)
                    return GetParameter(ar.GetValue(0), typ);
                else
                {
                    string text = "{";
                    for (int i = 0; i < ar.GetLength(0); i++)
                    {
                        text += GetParameter(ar.GetValue(i), typ);
                        if (i < ar.GetLength(0) - 1)
                            text += ",";
                    }
                    return text + "}";
                } 
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Formats one value for the token text. Booleans become JA or NEIN, text is wrapped in
        /// double quotes, and numbers are written without quotes.
        /// </summary>
        protected string GetParameter(object obj, ArgumentWerteTyp typ)
        {
            if (typ == ArgumentWerteTyp.Boolean)
            {
                // The cast requires a bool, which holds because both the boolean properties and
                // the boolean array elements are bool.
                if ((bool)obj)
                    return "JA";
                else
                    return "NEIN";
            }
            else
            {
                // Quotes are added only for text. The number itself is turned into text by string
                // concatenation, that is by ToString, so the decimal separator follows the current
                // culture.
                string anfuehrung = typ == ArgumentWerteTyp.Text ? "\"" : "";
                return anfuehrung + obj + anfuehrung;
            }
        }

        /// <summary>
        /// Factory that maps a token to its editable type. The checks run in order and the first
        /// match wins, so the Stop and Positionzeitraum type checks take precedence over any group.
        /// </summary>
        public static BausteinEditableBase GetEditableBaustein(Bausteintext kuerzel, string vallaliaLw)
        {
            // Type is tested before group here, so a Stop token gets BausteinEditableStop whatever
            // group it belongs to.
            if (kuerzel.Objekt.Typ == BausteinKuerzelTyp.Stop)
                return new BausteinEditableStop(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Typ == BausteinKuerzelTyp.Positionzeitraum)
                return new BausteinEditablePositionszeitraum(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Beraterdaten)
                    return new BausteinEditableBeraterdaten(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Mandant)
                    return new BausteinEditableMandant(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Gesellschafter)
                return new BausteinEditableGesellschafter(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Geschaeftsfuehrer)
                return new BausteinEditableGeschaeftsfuehrer(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Finanzaemter)
                return new BausteinEditableFinanzaemter(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Zeitraumsdaten)
                    return new BausteinEditableZeitraeume(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Bericht)
            {
                // Within the Bericht group, only these two types get the Bilanz variant. Every
                // other report type gets BausteinEditableBericht.
                if (kuerzel.Objekt.Typ == BausteinKuerzelTyp.BerBilanzauswertung || kuerzel.Objekt.Typ == BausteinKuerzelTyp.BerImportDocument)
                    return new BausteinEditableBerichtBilanz(kuerzel, vallaliaLw);
                else
                    return new BausteinEditableBericht(kuerzel, vallaliaLw);
            }
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Sachbearbeiter)
                return new BausteinEditableBase(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.MandantBericht)
                return new BausteinEditableMandantBericht(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Steuern)
            {
                if (kuerzel.Objekt.Typ == BausteinKuerzelTyp.Steuerwerte)
                    return new BausteinEditableSteuern(kuerzel, vallaliaLw);
                // Other Steuern types are resolved through a dynamically loaded definition, which
                // creates the editable object itself.
                IBausteinDynamicDefinition bsdd = BausteinDynamicManager.LoadBausteinDynamicDefinition(BausteinDynamicTyp.Steuern2);
                // If no definition is loaded, control leaves the if-chain and reaches the
                // base-type fallback at the end.
                if (bsdd != null)
                    return bsdd.GetEditableBaustein(kuerzel, vallaliaLw);
            }
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.BWA)
                return new BausteinEditableBWA(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Personenkonten)
                return new BausteinEditablePersKto(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.OPOS)
                return new BausteinEditableOPOS(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Adresse)
                return new BausteinEditableAdresse(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Bescheide)
                return new BausteinEditableBescheide(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.AfaNet)
                return new BausteinEditableAfaNet(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Sonstiges)
            {
                if (kuerzel.Objekt.Typ == BausteinKuerzelTyp.SonstBmTabelle)
                    return new BausteinEditableBMTabelle(kuerzel, vallaliaLw);
                else if (kuerzel.Objekt.Typ == BausteinKuerzelTyp.SonstUeberschrift)
                    return new BausteinEditableUeberschrift(kuerzel, vallaliaLw);
                else
                    return new BausteinEditableSonstiges(kuerzel, vallaliaLw);
            }
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Artikel)
                return new BausteinEditableArtikel(kuerzel, vallaliaLw);
            else if (kuerzel.Objekt.Gruppe == BausteinGruppen.Auswertungen)
                return new BausteinEditableAuswertung(kuerzel, vallaliaLw);

            // Fallback for any group or type not matched above, and for Steuern tokens without a
            // dynamic definition.
            return new BausteinEditableBase(kuerzel, vallaliaLw);
        }

        #region INotifyPropertyChanged Member
        /// <summary>
        /// Raised by the Para* setters, once per actual change and only for the property that was
        /// set.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Passes this instance as the sender. When no handler is attached, as during construction,
        /// nothing happens.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion
    }
}
