/*
 * Applies imported values to a GliederungPosition and defines the fixed set of properties that can
 * be imported for it. PositionProperty builds a registry of twelve entries in its static
 * constructor, keyed by number. Each entry reaches its value by reflection, either on the position
 * itself or on its CurrentDaten. Kontenzuordnung is the only entry without a PropertyInfo.
 * ImportGliederungPosition.SetValue and GetValueDisplay both go through GetInstance to find the
 * object that holds a property, and SetValue finally passes the new and previous value to
 * SetOldValueComparison.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Vallalia.Import.Csv;
using Vallalia.Rechnungswesen;

namespace Vallalia.Import.Csv.Gliederung {
    /// <summary>
    /// Wraps one GliederungPosition for import; the position is kept as the base object and read
    /// back through Position.
    /// </summary>
    public sealed class ImportGliederungPosition : ImportObject {

        #region ImportGliederungPosition

        internal ImportGliederungPosition(GliederungPosition position)
          : base(position) {
        }

        #endregion ImportGliederungPosition

        #region Position

        /// <summary>
        /// Cast of the base object handed to the constructor, so it is always a GliederungPosition.
        /// </summary>
        public GliederungPosition Position {
            get { return (GliederungPosition)BaseObject; }
        }

        #endregion Position

        #region SetValue

        /// <summary>
        /// Writes one imported value, records which data fields now differ from the archive
        /// position, and registers the old/new pair for comparison. For Kontenzuordnung, value must
        /// be a Konto; any other type fails at the cast.
        /// </summary>
        internal void SetValue(PropertyBase property, object value) {
            object instance = GetInstance(Position, property);
            object vorgabe = null;
            // A previous value is only read for existing positions (Id > 0); for new positions
            // vorgabe stays null, so the comparison gets no old value.
            if (Position.Id > 0 && property != PositionProperty.Kontenzuordnung && property.PropertyInfo != null) {
                vorgabe = property.PropertyInfo.GetValue(instance, null);
            } else if (Position.Id > 0 && property == PositionProperty.Kontenzuordnung) {
				// Pairs with value being replaced by string.Empty below, so both sides of the
				// comparison for an account assignment are empty strings.
				vorgabe = string.Empty;
            }
			bool changeToNonKontenzuordnung = false;
            bool formelErlaubtDeaktiviert = false;
            if (property == PositionProperty.Kontenzuordnung) {
                // True when the position had no account assignment before this call, i.e. the
                // first account switches its kind.
                changeToNonKontenzuordnung = !Position.CurrentDaten.Kontenzuordnung;
                // Account assignment and FormelErlauben are not kept on together: assigning an
                // account turns the formula option off and remembers that it did.
                if (Position.CurrentDaten.FormelErlauben) {
                    formelErlaubtDeaktiviert = true;
                    Position.CurrentDaten.FormelErlauben = false;
                }
                Position.CurrentDaten.Kontenzuordnung = true;
                // Accounts accumulate, one per call, so several import rows for the same position
                // collect several accounts.
                Position.CurrentDaten.AddKonto((Konto)value);
                value = string.Empty;
            } else if (property.PropertyInfo != null) {
                property.PropertyInfo.SetValue(instance, value, null);
            }

            // Flags are only set for positions linked to an archive position. The |= adds to flags
            // from earlier calls and never clears them.
            if (Position.ArchivPositionId > 0) {
                PositionProperty pp = property as PositionProperty;
                if (pp != null) {
                    if (pp.DisconnectedGliederungPositiondaten != DisconnectedGliederungPositiondatenProperties.None) {
                        Position.CurrentDaten.DisconnectedProperties |= pp.DisconnectedGliederungPositiondaten;
                    }
                    // Switching an archived position to account assignment marks
                    // IstAltpositionKontenzuordnung as well as the Kontenzuordnung flag.
                    if (changeToNonKontenzuordnung) {
                        Position.CurrentDaten.DisconnectedProperties |= DisconnectedGliederungPositiondatenProperties.IstAltpositionKontenzuordnung;
                    }
                    if (formelErlaubtDeaktiviert) {
                        Position.CurrentDaten.DisconnectedProperties |= DisconnectedGliederungPositiondatenProperties.FormelErlauben;
                    }
                }
            }
			SetOldValueComparison(property, value, vorgabe);
        }

        #endregion SetValue

        #region GetValueDisplay

        /// <summary>
        /// Accounts are shown as a joined list of numbers. Other properties are read from the
        /// object chosen by GetInstance and formatted by the base class. Properties without a
        /// PropertyInfo show an empty string.
        /// </summary>
        public override string GetValueDisplay(PropertyBase property) {
            if (property == PositionProperty.Kontenzuordnung) {
                return GetKontenDisplayString();
            }
			if (property.PropertyInfo != null) {
				object instance = GetInstance(Position, property);
				return GetPropertyDisplayValue(property.PropertyInfo.GetValue(instance, null));
			}
            return string.Empty;
        }

        #endregion GetValueDisplay

        #region GetInstance

        /// <summary>
        /// Chooses the object a reflected property lives on. If the declaring type is
        /// GliederungPosDatenBase, GliederungPositionDaten or one of their base types, the
        /// position's CurrentDaten is used. Otherwise, for example for Nummer and Ebene declared on
        /// GliederungPosition, the position itself is returned.
        /// </summary>
        public override object GetInstance(BaseObject baseObject, PropertyBase property) {
            object instance = baseObject;
            if (property.PropertyInfo != null) {
                if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(GliederungPosDatenBase))) {
                    instance = ((GliederungPosition)baseObject).CurrentDaten;
				} else if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(GliederungPositionDaten))) {
                    instance = ((GliederungPosition)baseObject).CurrentDaten;
                }
            }
			return instance;
        }

        #endregion GetInstance

        #region GetKontenDisplayString

        /// <summary>
        /// Lists at most eleven account numbers. The loop stops once the count exceeds 10, and
        /// "..." is added only if more accounts remain. With 15 accounts the result is 11 numbers
        /// followed by "...". With exactly 11 accounts all 11 are shown without "...". With no
        /// accounts the result is "*".
        /// </summary>
        private string GetKontenDisplayString() {
            List<string> kontenDisplayString = new List<string>();
            foreach (Konto konto in Position.CurrentDaten.Konten) {
                kontenDisplayString.Add(konto.Nummer);
                if (kontenDisplayString.Count > 10) {
                    if (Position.CurrentDaten.Konten.Count > kontenDisplayString.Count) {
                        kontenDisplayString.Add("...");
                    }
                    break;
                }
            }
            if (kontenDisplayString.Count == 0) {
                return "*";
            }
            return string.Join(", ", kontenDisplayString.ToArray());
        }

        #endregion GetKontenDisplayString

    }

    #region PositionProperty

    [DebuggerDisplay("{Bezeichnung}")]
    public sealed class PositionProperty : PropertyBase {

        #region Properties

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        private static readonly Dictionary<int, PositionProperty> properties = new Dictionary<int, PositionProperty>();

        /// <summary>
        /// Handles to two registry entries so other code can compare against them by reference, as
        /// SetValue and PropertyInfoRequired do for Kontenzuordnung.
        /// </summary>
        internal static readonly PropertyBase PropertyNummer;
        internal static readonly PropertyBase Kontenzuordnung;

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private readonly DisconnectedGliederungPositiondatenProperties disconnectedGliederungPositiondaten;

        #endregion Properties

        #region Constructor

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "5")]
        private PositionProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo)
            : base(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo) {
        }

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "5")]
        private PositionProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo
            , DisconnectedGliederungPositiondatenProperties disconnectedGliederungPositiondaten)
            : this(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo) {
            // Only this constructor sets the disconnect flag; Nummer and Ebene are created without
            // it.
            this.disconnectedGliederungPositiondaten = disconnectedGliederungPositiondaten;
        }

        #endregion Constructor

        #region Kind

        public override PropertyKind Kind {
            get { return PropertyKind.Gliederungsposition; }
        }

        #endregion Kind

        #region PropertyInfoRequired

        public override bool PropertyInfoRequired {
            // Kontenzuordnung has no PropertyInfo, since its value is applied through AddKonto
            // instead of reflection.
            get { return this != Kontenzuordnung; }
        }

        #endregion PropertyInfoRequired

        #region DisconnectedGliederungPositiondaten

        public DisconnectedGliederungPositiondatenProperties DisconnectedGliederungPositiondaten {
            get { return disconnectedGliederungPositiondaten; }
        }

        #endregion DisconnectedGliederungPositiondaten

        #region Static Constructor

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "8")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")] 
        static PositionProperty() {
            PositionProperty property;
            Type posType = typeof(GliederungPosition);
            Type dataType = typeof(GliederungPositionDaten);

            string cpGeneral = "Allgemein";
            // Nummer is the only required property and is also kept in PropertyNummer.
            properties.Add((property = new PositionProperty(1, 101, true, "Nummer", cpGeneral, PropertyType.Int32, posType.GetProperty("Nummer"))).Nummer, property); PropertyNummer = property;
            // Nummer and Ebene are looked up on GliederungPosition, so GetInstance resolves them
            // to the position, not its data.
            properties.Add((property = new PositionProperty(2, 102, false, "Ebene", cpGeneral, PropertyType.Int32, posType.GetProperty("Ebene"))).Nummer, property);

            string cpTime = "Zeitraumsbezogene Daten";
            properties.Add((property = new PositionProperty(3, 201, false, "Gliederungstext", cpTime, PropertyType.String, dataType.GetProperty("Gliederungstext")
                , DisconnectedGliederungPositiondatenProperties.Gliederungstext)).Nummer, property);
            properties.Add((property = new PositionProperty(12, 202, false, "Infotext", cpTime, PropertyType.String, dataType.GetProperty("Infotext")
                , DisconnectedGliederungPositiondatenProperties.Infotext)).Nummer, property);

            properties.Add((property = new PositionProperty(4, 203, false, "Nummerierung", cpTime
                , new PropertyTypeEnum(typeof(GliederungNumerierung), "Gliederungsnummerierung"), dataType.GetProperty("Numerierung")
                , DisconnectedGliederungPositiondatenProperties.Numerierung)).Nummer, property);
            // The three numbering properties share the Numerierung disconnect flag, so changing
            // any of them marks the same field.
            properties.Add((property = new PositionProperty(5, 204, false, "Nummerierung anzeigen", cpTime, PropertyType.Boolean, dataType.GetProperty("NumerierungAnzeigen")
                , DisconnectedGliederungPositiondatenProperties.Numerierung)).Nummer, property);
            properties.Add((property = new PositionProperty(11, 205, false, "Nummerierung von vorne beginnen", cpTime, PropertyType.Boolean, dataType.GetProperty("NumerierungNeubeginnen")
                , DisconnectedGliederungPositiondatenProperties.Numerierung)).Nummer, property);

            properties.Add((property = new PositionProperty(6, 206, false, "Positionstyp", cpTime
                , new PropertyTypeEnum(typeof(GliederungPositionstyp), "Gliederungpositionstyp"), dataType.GetProperty("Positionstyp")
                , DisconnectedGliederungPositiondatenProperties.Positionstyp)).Nummer, property);
            properties.Add((property = new PositionProperty(8, 207, false, "Position immer anzeigen", cpTime, PropertyType.Boolean, dataType.GetProperty("Zwingend")
                , DisconnectedGliederungPositiondatenProperties.Zwingend)).Nummer, property);
            // Kontenzuordnung is created with a null PropertyInfo and is assigned to the static
            // field in the same expression.
            properties.Add((Kontenzuordnung = property = new PositionProperty(7, 208, false, "Konto", cpTime, PropertyType.Sachkonto, null
                , DisconnectedGliederungPositiondatenProperties.Kontenzuordnung)).Nummer, property);
            properties.Add((property = new PositionProperty(9, 209, false, "Vorzeichenwechsel", cpTime, PropertyType.Boolean, dataType.GetProperty("Vorzeichenwechsel")
                , DisconnectedGliederungPositiondatenProperties.Vorzeichenwechsel)).Nummer, property);
            properties.Add((property = new PositionProperty(10, 210, false, "Zusatzauswertung", cpTime
                , new PropertyTypeEnum(typeof(GliederungZusatzauswertung), "Gliederungszusatzauswertung"), dataType.GetProperty("Zusatzauswertung")
                , DisconnectedGliederungPositiondatenProperties.Zusatzauswertung)).Nummer, property);
        }

        #endregion Static Constructor

        #region GetProperties

        /// <summary>
        /// Returns a new list on each call, so callers may change it without affecting the
        /// registry. Sort uses the element type's default comparison.
        /// </summary>
        public static List<PositionProperty> GetProperties() {
            List<PositionProperty> properties = new List<PositionProperty>(PositionProperty.properties.Values);
            properties.Sort();
            return properties;
        }

        #endregion GetProperties

        #region GetProperty

        /// <summary>
        /// Returns false and sets property to null when the number is not registered.
        /// </summary>
        public static bool GetProperty(int propertyNummer, out PositionProperty property) {
            return PositionProperty.properties.TryGetValue(propertyNummer, out property);
        }

        #endregion GetProperty

    }

    #endregion PositionProperty

}
