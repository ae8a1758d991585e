/*
 * Defines the fixed set of columns that a CSV import of transfer bookings can map, each an
 * UmbuchungProperty stored under its Nummer. The static constructor fills the private dictionary
 * once. It binds most entries by reflection to a property of BuchungBilanzBase and keeps three of
 * them in public fields, so the overrides can recognise those entries. GetProperties returns a
 * sorted copy of all entries, and GetProperty looks one up by number. IsPropertyValueSpecial turns
 * the letters S and H in the Soll / Haben column into SollHabenKennzeichen values before it falls
 * back to the base handling.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;
using static Vallalia.Import.Csv.PropertyType;

namespace Vallalia.Import.Csv.Umbuchungen
{
    [System.Diagnostics.DebuggerDisplay("{" + nameof(Bezeichnung) + "}")]
    public sealed class UmbuchungProperty : PropertyBase
    {
        /// <summary>
        /// Private, so the static constructor is the only place instances are created; every
        /// argument is passed unchanged to PropertyBase.
        /// </summary>
        private UmbuchungProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo) : base(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo)
        {
        }

        /// <summary>
        /// Keyed by Nummer. Dictionary.Add throws on a duplicate key, so two entries sharing a
        /// Nummer would make the static constructor, and with it the whole type, unusable.
        /// </summary>
        private static readonly Dictionary<int, UmbuchungProperty> properties = new Dictionary<int, UmbuchungProperty>();

        static UmbuchungProperty()
        {
            UmbuchungProperty property;

            // Every PropertyInfo below is looked up on this type through nameof, so renaming a
            // BuchungBilanzBase property stops the build instead of the lookup silently returning
            // null.
            Type buchungType = typeof(BuchungBilanzBase);

            String category = "Buchung";

            // Each line creates an entry, adds it under its own Nummer and leaves it in property,
            // so the next line can store it in a named field. Konto and G-Konto pass null as
            // PropertyInfo.
            properties.Add((property = new UmbuchungProperty(1, 101, false, "Konto", category, PropertyType.Konto, null)).Nummer, property);
            PropertyKonto = property;
            properties.Add((property = new UmbuchungProperty(3, 103, false, "G-Konto", category, PropertyType.Konto, null)).Nummer, property);
            PropertyGKonto = property;
            properties.Add((property = new UmbuchungProperty(4, 104, false, "Belegnummer", category, PropertyType.String, buchungType.GetProperty(nameof(BuchungBilanzBase.Belegnummer)))).Nummer, property);
            // Nummer and sortIndex are independent: Belegnummer 2 has Nummer 13 but sortIndex 105,
            // just above the 104 of Belegnummer.
            properties.Add((property = new UmbuchungProperty(13, 105, false, "Belegnummer 2", category, PropertyType.String, buchungType.GetProperty(nameof(BuchungBilanzBase.Belegnummer2)))).Nummer, property);
            properties.Add((property = new UmbuchungProperty(5, 106, true, "Belegdatum", category, PropertyType.DateTime, buchungType.GetProperty(nameof(BuchungBilanzBase.Belegdatum)))).Nummer, property);
            properties.Add((property = new UmbuchungProperty(6, 107, true, "Betrag", category, PropertyType.Decimal, buchungType.GetProperty(nameof(BuchungBilanzBase.Betrag)))).Nummer, property);
            properties.Add((property = new UmbuchungProperty(7, 108, true, "Soll / Haben", category, new PropertyTypeEnum(typeof(SollHabenKennzeichen), "Soll / Haben"), buchungType.GetProperty(nameof(BuchungBilanzBase.SollHaben)))).Nummer, property);
            PropertySollHaben = property;
            properties.Add((property = new UmbuchungProperty(12, 109, false, "Steuerschlüssel", category, PropertyType.Steuerschluessel, buchungType.GetProperty(nameof(BuchungBilanzBase.Steuerschluessel)))).Nummer, property);
            properties.Add((property = new UmbuchungProperty(8, 110, true, "Buchungstyp", category, new PropertyTypeEnum(typeof(BuchungBilanzTypen), "Buchungstyp"), buchungType.GetProperty(nameof(BuchungBilanzBase.Typ)))).Nummer, property);
            properties.Add((property = new UmbuchungProperty(9, 111, true, "Buchungsart", category, new PropertyTypeEnum(typeof(BuchungswertKennzeichen), "Buchungsart"), buchungType.GetProperty(nameof(BuchungBilanzBase.BetragTyp)))).Nummer, property);
            properties.Add((property = new UmbuchungProperty(10, 112, true, "Überleitungsart", category, new PropertyTypeEnum(typeof(BuchungUeberleitungsarten), "Überleitungsarten"), buchungType.GetProperty(nameof(BuchungBilanzBase.Ueberleitungsart)))).Nummer, property);
            properties.Add((property = new UmbuchungProperty(14, 113, true, "Fälligkeitsdatum", category, PropertyType.DateTime, buchungType.GetProperty(nameof(BuchungBilanzBase.Faelligdatum)))).Nummer, property);
            properties.Add((property = new UmbuchungProperty(11, 114, false, "An Steuerbilanz", category, PropertyType.Boolean, buchungType.GetProperty(nameof(BuchungBilanzBase.SbExport)))).Nummer, property);
        }

        /// <summary>
        /// Copies the dictionary values into a new list, so callers can reorder or change it
        /// without touching the set. It sorts the list with the default comparer of the element
        /// type.
        /// </summary>
        public static List<UmbuchungProperty> GetProperties()
        {
            List<UmbuchungProperty> result = new List<UmbuchungProperty>(properties.Values);
            result.Sort();
            return result;
        }

        /// <summary>
        /// Wraps TryGetValue: for an unknown number it returns false and sets property to null
        /// instead of throwing.
        /// </summary>
        public static bool GetProperty(int propertyNummer, out UmbuchungProperty property)
        {
            bool result;

            result = properties.TryGetValue(propertyNummer, out property);
            return result;
        }

        /// <summary>
        /// Assigned only inside the static constructor; the overrides below compare against these
        /// instances to pick out their columns.
        /// </summary>
        public static readonly UmbuchungProperty PropertyKonto;
        public static readonly UmbuchungProperty PropertyGKonto;
        public static readonly UmbuchungProperty PropertySollHaben;

        public override PropertyKind Kind
        {
            get
            {
                return PropertyKind.Umbuchung;
            }
        }

        /// <summary>
        /// False only for Konto and G-Konto, the two entries registered with a null PropertyInfo.
        /// </summary>
        public override bool PropertyInfoRequired
        {
            get
            {
                return (this != PropertyKonto && this != PropertyGKonto);
            }
        }

        /// <summary>
        /// Returns true when value has been replaced by a converted value. Only the Soll / Haben
        /// column has its own rule: a string S or H in either case becomes
        /// SollHabenKennzeichen.Soll or Haben, so "h" gives Haben. Any other column, and any null,
        /// empty, non-string or other text, goes on to the base implementation with value
        /// unchanged.
        /// </summary>
        public override bool IsPropertyValueSpecial(ref object value)
        {
            bool result;

            result = false;
            if (this == PropertySollHaben)
            {
                String str;

                str = value as String;
                if (!string.IsNullOrEmpty(str))
                {
                    if (string.Equals(str, "S", StringComparison.OrdinalIgnoreCase))
                    {
                        value = SollHabenKennzeichen.Soll;
                        result = true;
                    }
                    else if (string.Equals(str, "H", StringComparison.OrdinalIgnoreCase))
                    {
                        value = SollHabenKennzeichen.Haben;
                        result = true;
                    }
                }
            }
            if (!result)
            {
                result = base.IsPropertyValueSpecial(ref value);
            }
            return result;
        }
    }
}
