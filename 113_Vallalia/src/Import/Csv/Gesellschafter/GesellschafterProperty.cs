/*
 * Builds a fixed catalogue of Gesellschafter import columns once, in the static constructor, and
 * serves it by column number or as a sorted list. Each entry pairs a number, a sort index, a
 * required flag, a label, a category and an expected value type with a reflected property of a
 * target type and the record part it belongs to. Several entries are also kept in static fields so
 * other members can recognise them by reference. PropertyInfoRequired uses those fields to exempt
 * the three entries built without a PropertyInfo, and IsPropertyValueSpecial rewrites free-text
 * register names into Registerart values before deferring to the base class.
 */
using DrariRia;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Vallalia.Import.Csv.Gesellschafter
{
    [DebuggerDisplay("{Bezeichnung}")]
    public sealed class GesellschafterProperty : PropertyBase
    {
        /// <summary>
        /// Keyed by column number and filled only by the static constructor; after type
        /// initialisation it is only read, by GetProperties and GetProperty.
        /// </summary>
        static readonly Dictionary<int, GesellschafterProperty> properties;

        /// <summary>
        /// Runs once, before any static member is first used, so the dictionary and every Property*
        /// field are set before a caller can reach them. Column numbers 1 through 38 are each used
        /// exactly once; reusing a number would make Dictionary.Add throw and break type
        /// initialisation.
        /// </summary>
        static GesellschafterProperty()
        {
            properties = new Dictionary<int, GesellschafterProperty>();
            // Reused for every entry so that an entry can be added to the dictionary and also
            // stored in a static field right after the call.
            GesellschafterProperty prop = null;
            string category;
            // Source types for reflection; Type.GetProperty returns null when no public property
            // has the given name, and the entry then carries a null PropertyInfo.
            Type tGesellschafter = typeof(DrariRia.Gesellschafter);
            Type tPerson = typeof(Person);
            Type tPersonendaten = typeof(Personendaten);
            Type tNatPersDaten = typeof(NatPersDaten);
            Type tAnschrift = typeof(Anschrift); 
            Type tStrAnschrift = typeof(StrassenAnschrift);
            Type tBankverbindung = typeof(Bankverbindung);
            Type tKapital = typeof(GesellschafterKapital);

            category = "Gesellschafter";
            // Arguments are evaluated left to right, so prop is assigned by the inner expression
            // before it is passed as the dictionary value. The type is string rather than int
            // because, per the hint text, a * may be given to have the number assigned
            // automatically.
            properties.Add((prop = new GesellschafterProperty(1, 101, true, "Nummer", category, new PropertyType(typeof(string), "Eigenschaft erwartet eine Ganzzahl.\r\nWird ein * angegeben wird die Gesellschafternummer automatisch vergeben."), tGesellschafter.GetProperty("Nummer"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            // Kept so other code can single out the number column by reference.
            PropertyNummer = prop;
            properties.Add((prop = new GesellschafterProperty(14, 102, false, "Eintrittsdatum", category, PropertyType.DateTime, tGesellschafter.GetProperty("Eintrittsdatum"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(15, 103, false, "Austrittsdatum", category, PropertyType.DateTime, tGesellschafter.GetProperty("Austrittsdatum"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(7, 104, false, "Haftend", category, PropertyType.Boolean, tGesellschafter.GetProperty("Haftend"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(8, 105, false, "Haftungsart", category, new PropertyTypeEnum(typeof(GesellschafterHaftungsart), "Haftungsart"), tGesellschafter.GetProperty("HaftendArt"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(9, 106, false, "Rechtsform", category, new PropertyTypeEnum(typeof(GesellschafterRechtsform), "Rechtsform"), tGesellschafter.GetProperty("Rechtsform"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            // Kept, like the following field assignments, so this exact instance can be matched by
            // reference elsewhere.
            PropertyRechtsform = prop;
            properties.Add((prop = new GesellschafterProperty(18, 107, false, "Register", category, new PropertyTypeEnum(typeof(Registerart), "Registerart"), tGesellschafter.GetProperty("Registerart"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            PropertyRegisterart = prop;
            properties.Add((prop = new GesellschafterProperty(19, 108, false, "Registereintrag am", category, PropertyType.DateTime, tGesellschafter.GetProperty("Registereintragung"), GesellschafterParts.Gesellschafter)).Nummer, prop);

            category = "Feststellungserklärung";
            // Numbers 2 to 6 are grouped here under the Feststellungserklärung category; display
            // order comes from the sort index in the 200 range, not from the number.
            properties.Add((prop = new GesellschafterProperty(2, 201, false, "Zeichnernummer", category, PropertyType.String, tGesellschafter.GetProperty("FSTZeichennummer"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(3, 202, false, "Einlage lt. Handelsregister", category, PropertyType.Decimal, tGesellschafter.GetProperty("Einlage Lt. Handelsregister"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(4, 203, false, "Hat Anteil an andere", category, new PropertyTypeEnum(typeof(FSTAnteilBeteiligter), "Anteil an andere"), tGesellschafter.GetProperty("FSTAnteilBeteiligter"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(5, 204, false, "Beteiligung ist nach", category, new PropertyTypeEnum(typeof(FSTBeteiligungIstNach), "Beteiligung nach"), tGesellschafter.GetProperty("FSTBeteiligungIstNach"), GesellschafterParts.Gesellschafter)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(6, 205, false, "Art des Beteiligten", category, new PropertyTypeEnum(typeof(FSTAnteilHalbeinkuenfte), "Art"), tGesellschafter.GetProperty("FSTAnteilHalbeinkuenfte"), GesellschafterParts.Gesellschafter)).Nummer, prop);

            category = "Kapital";
            properties.Add((prop = new GesellschafterProperty(33, 301, false, "Eingezahltes Kapital", category, PropertyType.Decimal, tKapital.GetProperty("EingezahltesKapital"), GesellschafterParts.Kapital)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(37, 302, false, "Kapitalanteil", category, PropertyType.Decimal, tKapital.GetProperty("KapitalAnteil"), GesellschafterParts.Kapital)).Nummer, prop);
            // Expects a fraction rather than a percentage figure, e.g. 0,25 means 25 % and 1 means
            // 100 %.
            properties.Add((prop = new GesellschafterProperty(34, 303, false, "Agio in Prozent", category, new PropertyType(typeof(decimal), "Eigenschaft erwartet Prozent (1 = 100% - 0,25 = 25%)"), tKapital.GetProperty("AgioProzent"), GesellschafterParts.Kapital)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(35, 304, false, "Art der Beteiligung", category, new PropertyTypeEnum(typeof(ArtderBeteiligung), "Art"), tKapital.GetProperty("ArtderBeteiligung"), GesellschafterParts.Kapital)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(36, 305, false, "Vermögensart", category, new PropertyTypeEnum(typeof(Vermoegensart), "Vermögensart"), tKapital.GetProperty("Vermoegensart"), GesellschafterParts.Kapital)).Nummer, prop);

            category = "Person";
            properties.Add((prop = new GesellschafterProperty(10, 401, false, "Anrede", category, new PropertyTypeEnum(typeof(Geschlechter), "Rechtsform"), tNatPersDaten.GetProperty("Vorname1"), GesellschafterParts.Person)).Nummer, prop);
            PropertyPersonAnrede = prop;
            properties.Add((prop = new GesellschafterProperty(11, 402, false, "Vorname", category, PropertyType.String, tNatPersDaten.GetProperty("Vorname1"), GesellschafterParts.Person)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(12, 403, true, "Name", category, PropertyType.String, tPersonendaten.GetProperty("Name1"), GesellschafterParts.Person)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(13, 404, false, "Titel", category, PropertyType.String, tNatPersDaten.GetProperty("Titel1"), GesellschafterParts.Person)).Nummer, prop);
            // Built with a null PropertyInfo, so PropertyInfoRequired returns false for this
            // entry.
            properties.Add((prop = new GesellschafterProperty(16, 406, false, "Geburts-/Gründungsdatum", category, PropertyType.DateTime, null, GesellschafterParts.Person)).Nummer, prop);
            PropertyPersonGeburtGruendung = prop;
            properties.Add((prop = new GesellschafterProperty(17, 407, false, "Briefanrede", category, PropertyType.String, tPerson.GetProperty("Briefanrede"), GesellschafterParts.Person)).Nummer, prop);

            category = "Anschrift";
            properties.Add((prop = new GesellschafterProperty(20, 501, false, "Abweichender Name", category, PropertyType.String, tAnschrift.GetProperty("AbwName"), GesellschafterParts.Anschrift)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(21, 502, false, "Straße", category, PropertyType.String, tStrAnschrift.GetProperty("Strasse"), GesellschafterParts.Anschrift)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(22, 503, false, "Hausnummer", category, PropertyType.String, tStrAnschrift.GetProperty("Hausnummer"), GesellschafterParts.Anschrift)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(23, 504, false, "Hausnummer Zusatz", category, PropertyType.String, tStrAnschrift.GetProperty("HausnummerZusatz"), GesellschafterParts.Anschrift)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(24, 505, false, "Postleitzahl", category, PropertyType.String, tAnschrift.GetProperty("PLZ"), GesellschafterParts.Anschrift)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(25, 506, true, "Ort", category, PropertyType.String, tAnschrift.GetProperty("Ort"), GesellschafterParts.Anschrift)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(26, 506, false, "Land", category, Import.Csv.PropertyType.Land, tAnschrift.GetProperty("Land"), GesellschafterParts.Anschrift)).Nummer, prop);

            category = "Bankverbindung";
            properties.Add((prop = new GesellschafterProperty(27, 601, false, "abweich. Kontoinhaber", category, PropertyType.String, tBankverbindung.GetProperty("Kontoinhaber"), GesellschafterParts.Bankverbindung)).Nummer, prop);
            // BIC and BLZ both reflect the same Bank property, so the PropertyBankBic and
            // PropertyBankBlz fields are what tells the two entries apart.
            properties.Add((prop = new GesellschafterProperty(30, 603, false, "BIC", category, PropertyType.String, tBankverbindung.GetProperty("Bank"), GesellschafterParts.Bankverbindung)).Nummer, prop);
            PropertyBankBic = prop;
            properties.Add((prop = new GesellschafterProperty(31, 604, false, "BLZ", category, PropertyType.String, tBankverbindung.GetProperty("Bank"), GesellschafterParts.Bankverbindung)).Nummer, prop);
            PropertyBankBlz = prop;

            properties.Add((prop = new GesellschafterProperty(28, 601, false, "Kontonummer", category, PropertyType.String, tBankverbindung.GetProperty("Kontonummer"), GesellschafterParts.Bankverbindung)).Nummer, prop);
            properties.Add((prop = new GesellschafterProperty(29, 602, false, "IBAN", category, PropertyType.String, tBankverbindung.GetProperty("IBAN"), GesellschafterParts.Bankverbindung)).Nummer, prop);

            category = "Vorprogramm Adressverknüpfung";
            // This entry and the next have no PropertyInfo and belong to the Vorprogramm part;
            // both are listed in PropertyInfoRequired as exceptions.
            properties.Add((prop = new GesellschafterProperty(32, 701, false, "Adresscode Vorprogramm", category, new PropertyType(typeof(string), "Geben Sie einen Adresscode für die Vorprogramm Adressstammdaten an, wenn Sie möchten das eine Adressverknüpfung mit dem Vorprogrammmandanten erstellt werden soll."), null, GesellschafterParts.Vorprogramm)).Nummer, prop);
            PropertyVorprogrammAdresscode = prop;
            properties.Add((prop = new GesellschafterProperty(38, 702, false, "Adressart Vorprogramm", category, new PropertyType(typeof(int), "Nummer einer Adress Selektionsart, wenn die Adresse für das Vorprogramm direkt eine Adress Art Zuweisung erhalten soll."), null, GesellschafterParts.Vorprogramm)).Nummer, prop);
            PropertyVorprogrammAdressart = prop;
        }

        /// <summary>
        /// Set only in the static constructor; they reference instances already stored in the
        /// dictionary, so reference comparison with them identifies a specific column.
        /// </summary>
        internal static readonly PropertyBase PropertyNummer;
        internal static readonly PropertyBase PropertyRechtsform;
        internal static readonly PropertyBase PropertyRegisterart;
        internal static readonly PropertyBase PropertyPersonAnrede;
        internal static readonly PropertyBase PropertyPersonGeburtGruendung;
        internal static readonly PropertyBase PropertyBankBic;
        internal static readonly PropertyBase PropertyBankBlz;

        /// <summary>
        /// Public, unlike the fields above, so code outside this assembly can also identify the two
        /// Vorprogramm columns.
        /// </summary>
        public static readonly PropertyBase PropertyVorprogrammAdresscode;
        public static readonly PropertyBase PropertyVorprogrammAdressart;

        public override PropertyKind Kind
        {
            get { return PropertyKind.Gesellschafter; }
        }

        /// <summary>
        /// False only for the three entries the static constructor creates with a null
        /// PropertyInfo; every other column reports that it needs one.
        /// </summary>
        public override bool PropertyInfoRequired
        {
            // Compares references, which works because each catalogue entry exists as exactly one
            // instance.
            get { return this != PropertyVorprogrammAdresscode && this != PropertyPersonGeburtGruendung && this != PropertyVorprogrammAdressart; }
        }

        /// <summary>
        /// Names the section of a Gesellschafter record an entry belongs to; every entry in the
        /// static constructor is given one of these values.
        /// </summary>
        internal enum GesellschafterParts
        {
            Gesellschafter,

            Person,
            Anschrift,
            Kapital,
            Bankverbindung,

            Vorprogramm,
        }

        private readonly GesellschafterParts part;

        internal GesellschafterParts Part
        {
            get { return part; }
        }

        /// <summary>
        /// Private, so the static constructor's entries are the only instances that exist.
        /// </summary>
        private GesellschafterProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo, GesellschafterParts part)
            : base(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo)
        {
            this.part = part;
        }

        /// <summary>
        /// Lets a column turn a raw value into a typed one before normal handling; the value is
        /// passed by ref so it can be replaced.
        /// </summary>
        public override bool IsPropertyValueSpecial(ref object value)
        {
            // Only the Register column gets special handling here; for any other column, and for a
            // null, empty or non-string value, the call falls through to the base implementation.
            if (this == PropertyRegisterart)
            {
                string strValue = value as string;

                if (!string.IsNullOrEmpty(strValue))
                {
                    // Checks run in order and the first case-insensitive substring match wins. For
                    // example, "HR B 4711" matches "HR B" and becomes HRB, "Vereinsregister"
                    // matches "Verein" and becomes VR, and "Genossenschaftsregister" passes the
                    // earlier checks and becomes GenR.
                    if (strValue.IndexOf("HRA", StringComparison.OrdinalIgnoreCase) > -1 ||
                        strValue.IndexOf("HR A", StringComparison.OrdinalIgnoreCase) > -1 ||
                        strValue.IndexOf("Personenunternehmen", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        value = Registerart.HRA;
                    }
                    else if (strValue.IndexOf("HRB", StringComparison.OrdinalIgnoreCase) > -1 ||
                        strValue.IndexOf("HR B", StringComparison.OrdinalIgnoreCase) > -1 ||
                        strValue.IndexOf("Kapitalgesellschaft", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        value = Registerart.HRB;
                    }
                    else if (strValue.IndexOf("VR", StringComparison.OrdinalIgnoreCase) > -1 ||
                        strValue.IndexOf("Verein", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        value = Registerart.VR;
                    }
                    else if (strValue.IndexOf("PR", StringComparison.OrdinalIgnoreCase) > -1 ||
                        strValue.IndexOf("Partnerschaft", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        value = Registerart.PR;
                    }
                    else if (strValue.IndexOf("GenR", StringComparison.OrdinalIgnoreCase) > -1 ||
                        strValue.IndexOf("Genossenschaft", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        value = Registerart.GenR;
                    }

                    // Returns true for any non-empty string, even when no keyword matched; in that
                    // case value keeps the text it was given.
                    return true;
                }
            }

            return base.IsPropertyValueSpecial(ref value);
        }

        public static List<GesellschafterProperty> GetProperties()
        {
            // Copies the values into a new list, so callers can reorder or change it without
            // touching the shared dictionary.
            List<GesellschafterProperty> list = new List<GesellschafterProperty>(properties.Values);

            // Uses the comparison the type itself supplies, because no comparer is passed.
            list.Sort();

            return list;
        }

        /// <summary>
        /// Looks up by column number; returns false and sets property to null when the number is
        /// not in the catalogue.
        /// </summary>
        public static bool GetProperty(int propertyNummer, out GesellschafterProperty property)
        {
            return properties.TryGetValue(propertyNummer, out property);
        }
    }
}
