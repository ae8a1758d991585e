/*
 * Defines the fixed set of columns that a CSV import of fixed assets can map, each a
 * WirtschaftsgutProperty stored under its Nummer. The static constructor registers them once in
 * four categories. It binds each entry by reflection to a property of Wirtschaftsgut, AfaBuchung,
 * AfaBuchungEStG or WgKonto, and keeps eight of them in public fields. GetProperties returns a
 * sorted copy, and GetProperty looks an entry up by number. The three AfA-Art columns and the
 * position column take enum values without a PropertyInfo, and PropertyInfoRequired exempts
 * exactly these four.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using static Vallalia.Import.Csv.PropertyType;

namespace Vallalia.Import.Csv.Wirtschaftsgueter
{
    [DebuggerDisplay("{" + nameof(Bezeichnung) + "}")]
    public sealed class WirtschaftsgutProperty : PropertyBase
    {
        /// <summary>
        /// Choices for the three AfA-Art columns; each member has a Description text, and the type
        /// names DescriptiveEnumConverter as its converter. Members after KeineAbschreibung are
        /// numbered implicitly, from 1 for LinearZeitanteilig up to 19 for GWGPool. Inserting or
        /// reordering members therefore shifts the numeric value of every later one.
        /// </summary>
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        public enum ImportAfaArtEnum
        {
            [Description("Keine Abschreibung")]
            KeineAbschreibung = 0,
            [Description("linear zeitanteilig")]
            LinearZeitanteilig,
            [Description("Abschreibung mit Wechsel von geometrisch-degressiv / linear - höchstens 2 x linear - max. 20%")]
            WechselGeomDeg2x,
            [Description("Abschreibung mit Wechsel von geometrisch-degressiv / linear - höchstens 2,5 x linear - max. 25%")]
            WechselGeomDeg25x,
            [Description("Abschreibung mit Wechsel von geometrisch-degressiv / linear - höchstens 3 x linear - max. 30%")]
            WechselGeomDeg3x,
            [Description("Geometrisch-degressive Abschreibung - höchstens 2 x linear - max. 20%")]
            GeomDeg2x,
            [Description("Geometrisch-degressive Abschreibung - höchstens 2,5 x  linear -  max. 25%")]
            GeomDeg25x,
            [Description("Geometrisch-degressive Abschreibung - höchstens 3 x linear - max. 30%")]
            GeomDeg3x,
            [Description("GWG - Sofortabschreibung (1 Monat)")]
            GWGSofort1Monat,
            [Description("Leistungsabschreibung")]
            LeistungsAfa,
            [Description("Lineare Gebäude-AfA (4%) - § 7 Abs. 4 Nr. 1 EStG - BV, keine Wohnzwecke, Baubeginn vor dem 01.01.2001")]
            LinGeb4,
            [Description("Lineare Gebäude-AfA (3 %) - § 7 Abs. 4 Nr. 1 EStG - BV, keine Wohnzwecke, BauA nach 31.03.1985")]
            LinGeb3,
            [Description("Lineare Gebäude-AfA (2 %) - § 7 Abs. 4 Nr. 2a EStG - Wohnzwecke, Fertigstellung nach 31.12.1924")]
            LinGeb2,
            [Description("Lineare Gebäude-AfA (2,5 %) - § 7 Abs. 4 Nr. 2b EStG - Wohnzwecke, Fertigstellung vor 01.01.1925")]
            LinGeb25,
            [Description("Degressive Gebäude-AfA - § 7 Abs. 5 Satz 1 Nr. 1 EStG (10%,5%,2,5%) - BV, BauA/KV vor 01.01.1994")]
            DegGebAbs5Satz1Nr1,
            [Description("Degressive Gebäude-AfA -  § 7 Abs. 5 Satz 1 Nr. 2 EStG (5%,2,5%,1,25%) ")]
            DegGebAbs5Satz1Nr2,
            [Description("Degressive Gebäude-AfA - § 7 Abs. 5 Satz 1 Nr. 3a EStG (7%,5%,2%,1,25%)")]
            DegGebAbs5Satz1Nr3a,
            [Description("Degressive Gebäude-AfA - § 7 Abs. 5 Satz 1 Nr. 3b EStG (5%,2,5%,1,25%) ")]
            DegGebAbs5Satz1Nr3b,
            [Description("Degressive Gebäude-AfA - § 7 Abs. 5 Satz 1 Nr. 3c EStG (4%,2,5%,1,25%)")]
            DegGebAbs5Satz1Nr3c,
            [Description("GWG-Pool-AfA (20%) - § 6 Abs. 2 a EStG ")]
            GWGPool
        }

        /// <summary>
        /// Private, so the static constructor is the only place instances are created; every
        /// argument is passed unchanged to PropertyBase.
        /// </summary>
        private WirtschaftsgutProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo) : base(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo)
        {
        }

        /// <summary>
        /// Keyed by Nummer. Dictionary.Add throws on a duplicate key, so a repeated Nummer would
        /// make the static constructor, and with it the type, unusable.
        /// </summary>
        private static readonly Dictionary<int, WirtschaftsgutProperty> properties = new Dictionary<int, WirtschaftsgutProperty>();

        static WirtschaftsgutProperty()
        {
            WirtschaftsgutProperty property;

            // The four types whose properties the entries bind to. nameof makes each name a
            // compile-time check, and Type.GetProperty then finds the public property of that
            // name.
            Type wgType = typeof(Wirtschaftsgut);
            Type afaBuchungType = typeof(AfaBuchung);
            Type afaBuchungEStGType = typeof(AfaBuchungEStG);
            Type wgKontoType = typeof(WgKonto);

            // category is reassigned three times below, and each entry takes the value current
            // when it is created. Numbers 1 to 21 get Wirtschaftsgut, 31 to 35 AfaBuchung, 41 to
            // 45 AfaBuchungEstg, and 51 WgKonto.
            String category = "Wirtschaftsgut";

            // In this set every sortIndex is Nummer plus 100; for example, Nummer 21 has 121 and
            // Nummer 51 has 151.
            properties.Add((property = new WirtschaftsgutProperty(1, 101, true, "Nummer", category, PropertyType.Int64, wgType.GetProperty(nameof(Wirtschaftsgut.Nummer)))).Nummer, property);
            PropertyWirtschaftsgutNummer = property;
            properties.Add((property = new WirtschaftsgutProperty(2, 102, true, "Beeichnung", category, PropertyType.String, wgType.GetProperty(nameof(Wirtschaftsgut.Bezeichnung)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(3, 103, true, "Anschaffungsdatum", category, PropertyType.DateTime, wgType.GetProperty(nameof(Wirtschaftsgut.Anschaffungsdatum)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(4, 104, true, "BeginnAbschreibung", category, PropertyType.DateTime, wgType.GetProperty(nameof(Wirtschaftsgut.BeginnAbschreibung)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(5, 105, false, "Seriennummer", category, PropertyType.String, wgType.GetProperty(nameof(Wirtschaftsgut.Seriennummer)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(6, 106, false, "Kostenstelle", category, PropertyType.Kostenstelle, wgType.GetProperty(nameof(Wirtschaftsgut.Kostenstelle)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(7, 107, false, "Kostentraeger", category, PropertyType.Kostenstelle, wgType.GetProperty(nameof(Wirtschaftsgut.Kostenstelle)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(8, 108, false, "Zustand", category, new PropertyTypeEnum(typeof(AfaWgZustand), "Zustand"), wgType.GetProperty(nameof(Wirtschaftsgut.Zustand)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(9, 109, false, "Erinnerungswert SB", category, new PropertyTypeEnum(typeof(AfaErinnerungswert), "Erinnerungswert SB"), wgType.GetProperty(nameof(Wirtschaftsgut.Erinnerungswert)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(10, 110, false, "Erinnerungswert HB", category, new PropertyTypeEnum(typeof(AfaErinnerungswert), "Erinnerungswert HB"), wgType.GetProperty(nameof(Wirtschaftsgut.ErinnerungswertHGB)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(11, 111, false, "Bemerkung", category, PropertyType.String, wgType.GetProperty(nameof(Wirtschaftsgut.WgBemerkung)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(12, 112, false, "Beweglichkeit", category, new PropertyTypeEnum(typeof(AfaWgBeweglichkeit), "Beweglichkeit"), wgType.GetProperty(nameof(Wirtschaftsgut.WgBeweglichkeit)))).Nummer, property);
            // The HB and SB AfA-Art columns are required but pass null as PropertyInfo. They are
            // kept in named fields, which PropertyInfoRequired compares against to exempt them.
            properties.Add((property = new WirtschaftsgutProperty(13, 113, true, "AfA-Art HB", category, new PropertyTypeEnum(typeof(ImportAfaArtEnum), "Afa-Art HB"), null)).Nummer, property);
            PropertyAfaArtHb = property;
            properties.Add((property = new WirtschaftsgutProperty(14, 114, true, "AfA-Art SB", category, new PropertyTypeEnum(typeof(ImportAfaArtEnum), "Afa-Art SB"), null)).Nummer, property);
            PropertyAfaArtSb = property;
            // Sonder-AfA uses the same ImportAfaArtEnum but, unlike the HB and SB columns, is
            // optional.
            properties.Add((property = new WirtschaftsgutProperty(15, 115, false, "Sonder-AfA", category, new PropertyTypeEnum(typeof(ImportAfaArtEnum), "Sonder-AfA"), null)).Nummer, property);
            PropertyAfaArtSonder = property;
            properties.Add((property = new WirtschaftsgutProperty(16, 116, false, "Erstes Jahr HB", category, new PropertyTypeEnum(typeof(AfaErstesJahr), "Erstes Jahr HB"), wgType.GetProperty(nameof(Wirtschaftsgut.ErstesJahrHGB)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(17, 117, false, "Erstes Jahr SB", category, new PropertyTypeEnum(typeof(AfaErstesJahr), "Erstes Jahr SB"), wgType.GetProperty(nameof(Wirtschaftsgut.ErstesJahr)))).Nummer, property);
            // HB columns bind to the properties ending in HGB and SB columns to those without it.
            // So Gesamt Nutzungsdauer HB goes to AfaMonateHGB and SB to AfaMonate, just as Erstes
            // Jahr and Erinnerungswert are paired.
            properties.Add((property = new WirtschaftsgutProperty(18, 118, true, "Gesamt Nutzungsdauer HB", category, PropertyType.Int32, wgType.GetProperty(nameof(Wirtschaftsgut.AfaMonateHGB)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(19, 119, true, "Gesamt Nutzungsdauer SB", category, PropertyType.Int32, wgType.GetProperty(nameof(Wirtschaftsgut.AfaMonate)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(20, 120, false, "Standort ", category, PropertyType.String, wgType.GetProperty(nameof(Wirtschaftsgut.StandortTxt)))).Nummer, property);
            // The position column takes AfaPositionsTyp values, has no PropertyInfo, and is kept
            // in the field named PropertyPositionsNummer.
            properties.Add((property = new WirtschaftsgutProperty(21, 121, true, "Position ", category, new PropertyTypeEnum(typeof(AfaPositionsTyp), "Positionstyp"), null)).Nummer, property);
            PropertyPositionsNummer = property;

            // The AfaBuchung and AfaBuchungEstg groups repeat the same labels, such as AHK at 31
            // and 41 and Restbuchwert at 35 and 45. Only Nummer, category and the bound type tell
            // them apart. PropertyAhkHb and PropertyAhkSb hold the AHK entry of each group.
            category = "AfaBuchung";
            properties.Add((property = new WirtschaftsgutProperty(31, 131, true, "AHK", category, PropertyType.Decimal, afaBuchungType.GetProperty(nameof(AfaBuchung.AHK)))).Nummer, property);
            PropertyAhkHb = property;
            properties.Add((property = new WirtschaftsgutProperty(32, 132, false, "AHK Abzugsbetrag", category, PropertyType.Decimal, afaBuchungType.GetProperty(nameof(AfaBuchung.AHKAbzugsbetrag)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(33, 133, true, "AfA kumuliert", category, PropertyType.Decimal, afaBuchungType.GetProperty(nameof(AfaBuchung.AfaKum)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(34, 134, true, "Monate RND", category, PropertyType.Int32, afaBuchungType.GetProperty(nameof(AfaBuchung.MonateRestnutzung)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(35, 135, true, "Restbuchwert", category, PropertyType.Decimal, afaBuchungType.GetProperty(nameof(AfaBuchung.BuchwertAktuell)))).Nummer, property);

            category = "AfaBuchungEstg";
            properties.Add((property = new WirtschaftsgutProperty(41, 141, true, "AHK", category, PropertyType.Decimal, afaBuchungEStGType.GetProperty(nameof(AfaBuchungEStG.AHK)))).Nummer, property);
            PropertyAhkSb = property;
            properties.Add((property = new WirtschaftsgutProperty(42, 142, false, "AHK Abzugsbetrag", category, PropertyType.Decimal, afaBuchungEStGType.GetProperty(nameof(AfaBuchungEStG.AHKAbzugsbetrag)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(43, 143, true, "AfA kumuliert", category, PropertyType.Decimal, afaBuchungEStGType.GetProperty(nameof(AfaBuchungEStG.AfaKum)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(44, 144, true, "Monate RND", category, PropertyType.Int32, afaBuchungEStGType.GetProperty(nameof(AfaBuchungEStG.MonateRestnutzung)))).Nummer, property);
            properties.Add((property = new WirtschaftsgutProperty(45, 145, true, "Restbuchwert", category, PropertyType.Decimal, afaBuchungEStGType.GetProperty(nameof(AfaBuchungEStG.BuchwertAktuell)))).Nummer, property);
            category = "WgKonto";
            // The only entry in the WgKonto category, bound to WgKonto.Kontonummer and kept as
            // PropertyKontoNummer.
            properties.Add((property = new WirtschaftsgutProperty(51, 151, true, "Kontonummer", category, PropertyType.WgKonto, wgKontoType.GetProperty(nameof(Vallalia.Rechnungswesen.WgKonto.Kontonummer)))).Nummer, property);
            PropertyKontoNummer = property;
        }

        /// <summary>
        /// Copies the dictionary values into a new list, so callers can change it without touching
        /// the set, and sorts it with the default comparer of the element type.
        /// </summary>
        public static List<WirtschaftsgutProperty> GetProperties()
        {
            List<WirtschaftsgutProperty> result = new List<WirtschaftsgutProperty>(properties.Values);
            result.Sort();
            return result;
        }

        /// <summary>
        /// Wraps TryGetValue: for an unknown number it returns false and sets property to null
        /// instead of throwing.
        /// </summary>
        public static bool GetProperty(int propertyNummer, out WirtschaftsgutProperty property)
        {
            bool result;

            result = properties.TryGetValue(propertyNummer, out property);
            return result;
        }

        /// <summary>
        /// Typed as PropertyBase and assigned only inside the static constructor;
        /// PropertyInfoRequired compares against four of them.
        /// </summary>
        public static readonly PropertyBase PropertyWirtschaftsgutNummer;
        public static readonly PropertyBase PropertyAfaArtSb;
        public static readonly PropertyBase PropertyAfaArtHb;
        public static readonly PropertyBase PropertyAfaArtSonder;
        public static readonly PropertyBase PropertyKontoNummer;
        public static readonly PropertyBase PropertyPositionsNummer;
        public static readonly PropertyBase PropertyAhkSb;
        public static readonly PropertyBase PropertyAhkHb;

        public override PropertyKind Kind
        {
            get
            {
                return PropertyKind.Wirtschaftsgut;
            }
        }

        /// <summary>
        /// False for the position column and the three AfA-Art columns, which are the four entries
        /// registered with a null PropertyInfo; true for every other entry.
        /// </summary>
        public override bool PropertyInfoRequired
        {
            get
            {
                return (this != PropertyPositionsNummer && this != PropertyAfaArtSb && this != PropertyAfaArtHb && this != PropertyAfaArtSonder);
            }
        }
    }
}
