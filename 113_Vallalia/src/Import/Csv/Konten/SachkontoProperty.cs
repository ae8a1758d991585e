/*
 * Builds the fixed catalog of properties that a CSV import of Sachkonten can map, and converts
 * some raw CSV values before they are applied. The static constructor creates one
 * SachkontoProperty per importable field and stores it in a dictionary keyed by its Nummer. Each
 * entry carries a sort index, a required flag, a label, a category, a value type, reflection data
 * taken from Sachkonto or Sachkontodaten, and at most one of three Disconnected values. A few
 * entries are also kept in static fields, and the instance members compare against them to pick
 * special handling. GetProperties and GetProperty are the read-only ways into the catalog.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Vallalia.Import.Csv;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Vallalia.Util;

namespace Vallalia.Import.Csv.Konten
{
    /// <summary>
    /// Liefert die Eigenschaften, die eine Sachkontendatei aufweisen kann.<br />
    /// <br />
    /// Classname : SachkontoProperty<br />
    /// <br />
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Bezeichnung}")]
    public sealed class SachkontoProperty : PropertyBase
    {

        #region Statische Eigenschaften

        /// <summary>
        ///ID der Property: Nummer (Indexnummer lt. Kontenliste)<br />
        /// </summary>
        internal static readonly SachkontoProperty PropertyIndexnummer;

        /// <summary>
        ///ID der Property: Konto (Kontonummer)<br />
        /// </summary>
        internal static readonly SachkontoProperty PropertyKontonummer;

        /// <summary>
        ///ID der Property: Kontenzuordnung<br />
        /// </summary>
        internal static readonly SachkontoProperty PropertyBilanzGuv;

        /// <summary>
        ///ID der Property: Kontenzuordnung 4/3<br />
        /// </summary>
        internal static readonly SachkontoProperty PropertyBilanzGuv43;

        /// <summary>
        ///ID der Property: Funktion<br />
        /// </summary>
        internal static readonly SachkontoProperty PropertyFunktion;

        /// <summary>
        ///ID der Property: Steuerbereich<br />
        /// </summary>
        internal static readonly SachkontoProperty PropertySteuerbereich;

        /// <summary>
        ///ID der Property: Fachbereich<br />
        /// </summary>
        internal static readonly SachkontoProperty PropertyFachbereich;

        /// <summary>
        /// Die Properties
        /// </summary>
        private static readonly Dictionary<int, SachkontoProperty> properties;

        #endregion Statische Eigenschaften

        #region Felder

        /// <summary>
        ///DisconnectedSachkonto-Wert, mit dem das Objekt assoziiert ist<br />
        /// </summary>
        private readonly DisconnectedSachkontoProperties disconnectedSachkonto;

        /// <summary>
        ///DisconnectedSachkontodaten-Wert, mit dem das Objekt assoziiert ist<br />
        /// </summary>
        private readonly DisconnectedSachkontodatenProperties disconnectedSachkontodaten;

        /// <summary>
        ///DisconnectedSachkontodatenEx-Wert, mit dem das Objekt assoziiert ist<br />
        /// </summary>
        private readonly Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties disconnectedSachkontodatenEx;

        #endregion Felder

        #region Konstruktoren

        /// <summary>
        /// Neue Instanz der SachkontoProperty-Klasse initialisieren 
        /// </summary>
        /// <param name="nummer">Nummer der Property</param>
        /// <param name="sortIndex">SortierIndex</param>
        /// <param name="required">Kennzeichen, ob Property eine Mussangabe für den CSV-Import ist</param>
        /// <param name="bezeichnung">Bezeichnung der Property</param>
        /// <param name="category">Kategorie der Property</param>
        /// <param name="propertyType">Datentyp der Property</param>
        /// <param name="propertyInfo">Reflection-Informationen über die Eigenschaft aus Sachkonto- und/oder Sachkontendaten-DAL-Objekt</param>
        private SachkontoProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo)
          : base(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo)
        {

      }

        /// <summary>
        /// Neue Instanz der SachkontoProperty-Klasse initialisieren 
        /// </summary>
        /// <param name="nummer">Nummer der Property</param>
        /// <param name="sortIndex">SortierIndex</param>
        /// <param name="required">Kennzeichen, ob Property eine Mussangabe für den CSV-Import ist</param>
        /// <param name="bezeichnung">Bezeichnung der Property</param>
        /// <param name="category">Kategorie der Property</param>
        /// <param name="propertyType">Datentyp der Property</param>
        /// <param name="propertyInfo">Reflection-Informationen über die Eigenschaft aus Sachkonto- und/oder Sachkontendaten-DAL-Objekt</param>
        /// <param name="disconnectedSachkonto">Der DisconnectedSachkonto-Wert, mit dem das Objekt assoziiert ist</param>
        private SachkontoProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo, DisconnectedSachkontoProperties disconnectedSachkonto)
          : this(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo)
        {
          // Chains to the base-calling constructor first, so the base state is set up before this
          // field; the other two Disconnected fields stay at their defaults.
          this.disconnectedSachkonto = disconnectedSachkonto;
        }

        /// <summary>
        /// Neue Instanz der SachkontoProperty-Klasse initialisieren 
        /// </summary>
        /// <param name="nummer">Nummer der Property</param>
        /// <param name="sortIndex">SortierIndex</param>
        /// <param name="required">Kennzeichen, ob Property eine Mussangabe für den CSV-Import ist</param>
        /// <param name="bezeichnung">Bezeichnung der Property</param>
        /// <param name="category">Kategorie der Property</param>
        /// <param name="propertyType">Datentyp der Property</param>
        /// <param name="propertyInfo">Reflection-Informationen über die Eigenschaft aus Sachkonto- und/oder Sachkontendaten-DAL-Objekt</param>
        /// <param name="disconnectedSachkontodaten">Der DisconnectedSachkontodaten-Wert, mit dem das Objekt assoziiert ist</param>
        private SachkontoProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo, DisconnectedSachkontodatenProperties disconnectedSachkontodaten)
          : this(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo)
        {
          // Same pattern as the Sachkonto overload; C# picks this constructor because the last
          // argument is a DisconnectedSachkontodatenProperties value.
          this.disconnectedSachkontodaten = disconnectedSachkontodaten;
        }

        /// <summary>
        /// Neue Instanz der SachkontoProperty-Klasse initialisieren 
        /// </summary>
        /// <param name="nummer">Nummer der Property</param>
        /// <param name="sortIndex">SortierIndex</param>
        /// <param name="required">Kennzeichen, ob Property eine Mussangabe für den CSV-Import ist</param>
        /// <param name="bezeichnung">Bezeichnung der Property</param>
        /// <param name="category">Kategorie der Property</param>
        /// <param name="propertyType">Datentyp der Property</param>
        /// <param name="propertyInfo">Reflection-Informationen über die Eigenschaft aus Sachkonto- und/oder Sachkontendaten-DAL-Objekt</param>
        /// <param name="disconnectedSachkontodatenEx">Der DisconnectedSachkontodatenEx-Wert, mit dem das Objekt assoziiert ist</param>
        private SachkontoProperty(int nummer, int sortIndex, bool required, string bezeichnung, string category, PropertyType propertyType, PropertyInfo propertyInfo, DisconnectedSachkontodatenExProperties disconnectedSachkontodatenEx)
          : this(nummer, sortIndex, required, bezeichnung, category, propertyType, propertyInfo)
        {
          // Picked for arguments of type DisconnectedSachkontodatenExProperties, as in the entries
          // for numbers 37, 38, 39, 40 and 42 to 46, even when their PropertyInfo comes from
          // Sachkontodaten.
          this.disconnectedSachkontodatenEx = disconnectedSachkontodatenEx;
        }
        #endregion Konstruktoren

        #region Properties

        /// <inheritdoc />
        public override PropertyKind Kind
        {
          // Every instance reports the Sachkonto kind, whatever entry it is.
          get { return PropertyKind.Sachkonto; }
        }

        /// <inheritdoc />
        public override bool PropertyInfoRequired
        {
          // Only the Kontonummer entry answers false, which matches its registration with a null
          // PropertyInfo.
          get
          {
            // Compares this instance with the single Kontonummer instance built in the static
            // constructor.
            return this != PropertyKontonummer;
          }
        }

        /// <summary>
        /// DisconnectedSachkonto-Wert, mit dem das Objekt assoziiert ist
        /// </summary>
        public DisconnectedSachkontoProperties DisconnectedSachkonto
        {
          // Left at its default for entries built without a DisconnectedSachkontoProperties
          // argument, such as Indexnummer and Fachbereich.
          get { return disconnectedSachkonto; }
        }

        /// <summary>
        /// DisconnectedSachkontodaten-Wert, mit dem das Objekt assoziiert ist
        /// </summary>
        public DisconnectedSachkontodatenProperties DisconnectedSachkontodaten
        {
          // Set only on entries registered with a DisconnectedSachkontodatenProperties value.
          get { return disconnectedSachkontodaten; }
        }

        /// <summary>
        /// DisconnectedSachkontodatenEx-Wert, mit dem das Objekt assoziiert ist
        /// </summary>
        public DisconnectedSachkontodatenExProperties DisconnectedSachkontodatenEx
        {
          // Set only on entries registered with a DisconnectedSachkontodatenExProperties value.
          get { return disconnectedSachkontodatenEx; }
        }
        #endregion Properties

        #region Methoden

        /// <inheritdoc />
        public override bool IsPropertyValueSpecial(ref object value)
        {

          // Each branch checks which catalog entry this is, replaces the caller's value through
          // ref when it can convert the text, and returns true to show that the value was
          // converted.
          if (this == PropertyFunktion)
          {
            // A value that is not a string becomes null here, so the branch is skipped and the
            // base class decides.
            string fkt = value as String;
            // Filled by TryGetKontoArt and read only when the lookup succeeds.
            KontoArt kontoArt;
            // Empty text or text that TryGetKontoArt does not recognise is left unchanged and
            // passed on to the base implementation at the end.
            if (!String.IsNullOrEmpty(fkt) && KontoArt.TryGetKontoArt(fkt, out kontoArt))
            {
              // The caller's value is swapped for the PgFunktion of the matched KontoArt.
              value = kontoArt.PgFunktion;
              // Returning here skips the base implementation for a converted Funktion value.
              return true;
            }
          }
          else if (this == PropertyBilanzGuv || this == PropertyBilanzGuv43)
          {
            // Both Kontenzuordnung entries, Bilanz and 4/3, share this conversion.
            string zuordnung = value as String;
            KontoZuordnung kontoZuordnung;
            // The same fall-through rule holds: empty or unknown text goes on to the base class.
            if (!String.IsNullOrEmpty(zuordnung) && KontoZuordnung.TryGetKontoZuordnung(zuordnung, out kontoZuordnung))
            {
              // The caller's value becomes the ZuordnungPg of the matched KontoZuordnung.
              value = kontoZuordnung.ZuordnungPg;
              return true;
            }
          }
          // This check is a separate if rather than an else-if, but an entry can only equal one
          // static instance, so at most one branch converts.
          if (this == PropertySteuerbereich)
          {
            // Like the other branches, this only acts on string values.
            string steuerbereich = value as String;
            // Unlike the two branches above, there is no lookup here: any non-empty text goes to
            // the converter.
            if (!String.IsNullOrEmpty(steuerbereich))
            {
              // SteuerBereichKonverter does the conversion, so its behaviour on text it does not
              // know decides the result.
              value = SteuerBereichKonverter.StringToSteuerBereichPg(steuerbereich);
              // True is returned whenever the text was non-empty, no matter what the converter
              // produced.
              return true;
            }
          }
          // Values for all other entries, and values that none of the branches converted, get the
          // base class handling.
          return base.IsPropertyValueSpecial(ref value);
        }
        #endregion Methoden

        #region Statische Konstruktoren

        /// <summary>
        /// Initialisiert die statischen Elemente der <see cref="SachkontoProperty"/> Klasse.
        /// </summary>
        static SachkontoProperty()
        {
          // The dictionary has to exist before the first Add below, and all static readonly entry
          // fields are assigned only in this constructor.
          properties = new Dictionary<int, SachkontoProperty>();
          #region Properties einlesen

          // Reused for every entry: each Add assigns the new instance to it and then reads its
          // Nummer as the key.
          SachkontoProperty sachkontoProperty;
          // Changed once, at the second group, so each entry is tagged with the category in effect
          // when it is created.
          String category;
          // Reflection source for the general account data in the first group.
          var typeSachkonto = typeof(Sachkonto);
          // Reflection source for the entries in the "Zeitraumsbezogene Daten" group.
          var typeSachkontodaten = typeof(Sachkontodaten);
          // Applies to the entries up to the category change.
          category = "Allgemein";

          // Adds number 1 with sortIndex 101, required, as a string; Dictionary.Add throws on a
          // repeated key, so every number must be unique or this type initializer fails on first
          // use.
          properties.Add((sachkontoProperty = new SachkontoProperty(1, 101, true, "Indexnummer", category, PropertyType.String, typeSachkonto.GetProperty("Nummer"))).Nummer, sachkontoProperty);
          // Kept in a static field so other code can refer to this exact instance.
          PropertyIndexnummer = sachkontoProperty;
          // Built with a null PropertyInfo and only a Disconnected value; PropertyInfoRequired
          // reports false for this entry alone.
          properties.Add((sachkontoProperty = new SachkontoProperty(2, 102, true, "Kontonummer", category, PropertyType.String, null, DisconnectedSachkontoProperties.Konto)).Nummer, sachkontoProperty);
          // The static reference PropertyInfoRequired compares against.
          PropertyKontonummer = sachkontoProperty;
          // Key 36 with sortIndex 103: the dictionary key and the sort index are independent
          // values.
          properties.Add((sachkontoProperty = new SachkontoProperty(36, 103, false, "Fachbereich", category, PropertyType.Int32, typeSachkonto.GetProperty("Fachbereich"))).Nummer, sachkontoProperty);
          // Kept as a static reference to the Fachbereich entry.
          PropertyFachbereich = sachkontoProperty;
          // Type.GetProperty returns null if Sachkonto has no public property with this name, so
          // each name string must match the reflected type.
          properties.Add((sachkontoProperty = new SachkontoProperty(3, 104, false, "Beginnkonto", category, PropertyType.DateTime, typeSachkonto.GetProperty("BeginnKonto"), DisconnectedSachkontoProperties.Beginn)).Nummer, sachkontoProperty);
          // Same DateTime pattern as Beginnkonto, reflecting EndeKonto.
          properties.Add((sachkontoProperty = new SachkontoProperty(4, 105, false, "Endekonto", category, PropertyType.DateTime, typeSachkonto.GetProperty("EndeKonto"), DisconnectedSachkontoProperties.Ende)).Nummer, sachkontoProperty);
          // Boolean entry reflecting Buchungssperre.
          properties.Add((sachkontoProperty = new SachkontoProperty(5, 106, false, "Buchungssperre", category, PropertyType.Boolean, typeSachkonto.GetProperty("Buchungssperre"), DisconnectedSachkontoProperties.Buchungssperre)).Nummer, sachkontoProperty);
          // Typed through PropertyTypeEnum over Kontenfunktionen; its raw text can also be
          // converted in IsPropertyValueSpecial.
          properties.Add((sachkontoProperty = new SachkontoProperty(7, 108, false, "Funktion", category, new PropertyTypeEnum(typeof(Kontenfunktionen), "Kontenfunktion"), typeSachkonto.GetProperty("Funktion"), DisconnectedSachkontoProperties.Funktion)).Nummer, sachkontoProperty);
          // Static reference used to pick the KontoArt conversion branch.
          PropertyFunktion = sachkontoProperty;
          // Enum type over Kontenklassen.
          properties.Add((sachkontoProperty = new SachkontoProperty(8, 109, false, "Kontenklasse", category, new PropertyTypeEnum(typeof(Kontenklassen), "Kontenklasse"), typeSachkonto.GetProperty("Kontenklasse"), DisconnectedSachkontoProperties.Kontenklasse)).Nummer, sachkontoProperty);
          // One PropertyTypeEnum instance is shared by the two Gegenstandswert entries that
          // follow.
          var gegenstandswertType = new PropertyTypeEnum(typeof(KontenGegenstandswerte), "Gegenstandswert");
          // Bilanz variant using the shared Gegenstandswert type.
          properties.Add((sachkontoProperty = new SachkontoProperty(9, 110, false, "Gegenstandswert Bilanz", category, gegenstandswertType, typeSachkonto.GetProperty("GegenstandswerteBilanz"), DisconnectedSachkontoProperties.GegenstandswerteBilanz)).Nummer, sachkontoProperty);
          // 4/3 variant using the same shared type instance.
          properties.Add((sachkontoProperty = new SachkontoProperty(10, 111, false, "Gegenstandswert 4/3", category, gegenstandswertType, typeSachkonto.GetProperty("Gegenstandswerte43"), DisconnectedSachkontoProperties.Gegenstandswerte43)).Nummer, sachkontoProperty);
          // Boolean entry reflecting AnzeigeOpos.
          properties.Add((sachkontoProperty = new SachkontoProperty(11, 112, false, "OPOS Anzeige", category, PropertyType.Boolean, typeSachkonto.GetProperty("AnzeigeOpos"), DisconnectedSachkontoProperties.OPOSAnzeige)).Nummer, sachkontoProperty);
          // Boolean entry reflecting Anlag.
          properties.Add((sachkontoProperty = new SachkontoProperty(12, 113, false, "Anlag", category, PropertyType.Boolean, typeSachkonto.GetProperty("Anlag"), DisconnectedSachkontoProperties.AnlagerechnungSach)).Nummer, sachkontoProperty);
          // Boolean entry reflecting Menge.
          properties.Add((sachkontoProperty = new SachkontoProperty(13, 114, false, "Menge", category, PropertyType.Boolean, typeSachkonto.GetProperty("Menge"), DisconnectedSachkontoProperties.Menge)).Nummer, sachkontoProperty);
          // Int16 entry reflecting MengeNachkomma.
          properties.Add((sachkontoProperty = new SachkontoProperty(14, 115, false, "Menge Nachkommastellen", category, PropertyType.Int16, typeSachkonto.GetProperty("MengeNachkomma"), DisconnectedSachkontoProperties.MengeNachkomma)).Nummer, sachkontoProperty);
          // Boolean entry reflecting DokZwang.
          properties.Add((sachkontoProperty = new SachkontoProperty(15, 116, false, "Dokumentenzwang", category, PropertyType.Boolean, typeSachkonto.GetProperty("DokZwang"), DisconnectedSachkontoProperties.DokZwang)).Nummer, sachkontoProperty);
          // Last entry of the "Allgemein" group, a string reflecting Konteninfo.
          properties.Add((sachkontoProperty = new SachkontoProperty(16, 117, false, "Informationen", category, PropertyType.String, typeSachkonto.GetProperty("Konteninfo"), DisconnectedSachkontoProperties.Konteninfo)).Nummer, sachkontoProperty);

          // All entries from here to the end belong to this category and reflect Sachkontodaten.
          category = "Zeitraumsbezogene Daten";
          // Sort indices in this group start at 201.
          properties.Add((sachkontoProperty = new SachkontoProperty(17, 201, false, "Bezeichnung Fibu", category, PropertyType.String, typeSachkontodaten.GetProperty("BezeichnungFibu"), DisconnectedSachkontodatenProperties.BezeichnungFibu)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(18, 202, false, "Bezeichnung Abschluss", category, PropertyType.String, typeSachkontodaten.GetProperty("BezeichnungJAB"), DisconnectedSachkontodatenProperties.BezeichnungJAB)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(19, 203, false, "Bezeichnung Fremd", category, PropertyType.String, typeSachkontodaten.GetProperty("BezeichnungFremd"), DisconnectedSachkontodatenProperties.BezeichnungFremd)).Nummer, sachkontoProperty);
          // PropertyType.Sachkonto marks entries whose values refer to another account, as here
          // and in the entries up to Interimskonto.
          properties.Add((sachkontoProperty = new SachkontoProperty(20, 204, false, "Hauptkonto", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("HauptKonto"), DisconnectedSachkontodatenProperties.HauptKonto)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(21, 205, false, "Konsolidierungskonto", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("KonsoKonto"), DisconnectedSachkontodatenProperties.KonsoKonto)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(22, 206, false, "Eb-Konto", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("EbKonto"), DisconnectedSachkontodatenProperties.EbKonto)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(23, 207, false, "Zins-Konto", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("ZinsKonto"), DisconnectedSachkontodatenProperties.ZinsKonto)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(24, 208, false, "Konto automatische Umbuchungen", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("KontoAutoUmb"), DisconnectedSachkontodatenProperties.KontoAutoUmb)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(25, 209, false, "Konto laufende AfA", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("KontoLfdAfA"), DisconnectedSachkontodatenProperties.KontoLfdAfA)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(26, 210, false, "Konto Sonder AfA", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("KontoSonderAfA"), DisconnectedSachkontodatenProperties.KontoSonderAfA)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(27, 211, false, "Konto Fördermittel", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("KontoFoerdermittel"), DisconnectedSachkontodatenProperties.KontoFoerdermittel)).Nummer, sachkontoProperty);
          properties.Add((sachkontoProperty = new SachkontoProperty(28, 212, false, "Interimskonto", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("Interimskonto"), DisconnectedSachkontodatenProperties.Interimskonto)).Nummer, sachkontoProperty);
          // Reflected from Sachkontodaten but tied to a DisconnectedSachkontodatenExProperties
          // value, so the Ex overload is used.
          properties.Add((sachkontoProperty = new SachkontoProperty(38, 213, false, "Interimskonto Debitor", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("InterimskontoDebitor"), DisconnectedSachkontodatenExProperties.InterimDebitor)).Nummer, sachkontoProperty);
          // Counterpart of the Debitor entry, tied to the Ex value as well.
          properties.Add((sachkontoProperty = new SachkontoProperty(39, 214, false, "Interimskonto Kreditor", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("InterimskontoKreditor"), DisconnectedSachkontodatenExProperties.InterimKreditor)).Nummer, sachkontoProperty);
          // Decimal entry reflecting Saldenkontrolle.
          properties.Add((sachkontoProperty = new SachkontoProperty(29, 215, false, "Saldenkontrolle", category, PropertyType.Decimal, typeSachkontodaten.GetProperty("Saldenkontrolle"), DisconnectedSachkontodatenProperties.Saldenkontrolle)).Nummer, sachkontoProperty);
          // One enum type instance is shared by both Kontenzuordnung entries.
          var zuordnungType = new PropertyTypeEnum(typeof(Kontenzuordnung), "Kontenzuordnung");
          // Apart from Indexnummer and Kontonummer, this and the 4/3 entry are the only ones
          // flagged as required.
          properties.Add((sachkontoProperty = new SachkontoProperty(30, 216, true, "Kontenzuordnung", category, zuordnungType, typeSachkontodaten.GetProperty("BilanzGuv"), DisconnectedSachkontodatenProperties.BilanzGuv)).Nummer, sachkontoProperty);
          // Static reference used for the KontoZuordnung conversion.
          PropertyBilanzGuv = sachkontoProperty;
          // Reflects BilanzGuv43 with the shared Kontenzuordnung type.
          properties.Add((sachkontoProperty = new SachkontoProperty(31, 217, true, "Kontenzuordnung 4/3", category, zuordnungType, typeSachkontodaten.GetProperty("BilanzGuv43"), DisconnectedSachkontodatenProperties.BilanzGuv43)).Nummer, sachkontoProperty);
          // Also picked for the KontoZuordnung conversion.
          PropertyBilanzGuv43 = sachkontoProperty;
          // Enum type over Steuerbereiche; raw text is converted by SteuerBereichKonverter in
          // IsPropertyValueSpecial.
          properties.Add((sachkontoProperty = new SachkontoProperty(32, 218, false, "Steuerbereich", category, new PropertyTypeEnum(typeof(Steuerbereiche), "Steuerbereich"), typeSachkontodaten.GetProperty("Steuerbereich"), DisconnectedSachkontodatenProperties.Steuerbereich)).Nummer, sachkontoProperty);
          // Static reference used to pick the Steuerbereich branch.
          PropertySteuerbereich = sachkontoProperty;
          // Uses the dedicated Steuerschluessel value type.
          properties.Add((sachkontoProperty = new SachkontoProperty(33, 219, false, "Steuerschlüssel", category, PropertyType.Steuerschluessel, typeSachkontodaten.GetProperty("Steuerschluessel"), DisconnectedSachkontodatenProperties.Steuerschluessel)).Nummer, sachkontoProperty);
          // Boolean entry reflecting Jahreswechsel.
          properties.Add((sachkontoProperty = new SachkontoProperty(34, 220, false, "Jahreswechsel", category, PropertyType.Boolean, typeSachkontodaten.GetProperty("Jahreswechsel"), DisconnectedSachkontodatenProperties.Jahreswechsel)).Nummer, sachkontoProperty);
          // Boolean entry reflecting Privatkonto.
          properties.Add((sachkontoProperty = new SachkontoProperty(35, 221, false, "Privatkonto", category, PropertyType.Boolean, typeSachkontodaten.GetProperty("Privatkonto"), DisconnectedSachkontodatenProperties.Privatkonto)).Nummer, sachkontoProperty);
          // Reflected from Sachkontodaten but tied to an Ex value.
          properties.Add((sachkontoProperty = new SachkontoProperty(37, 222, false, "Abstimmen", category, PropertyType.Boolean, typeSachkontodaten.GetProperty("Abstimmen"), DisconnectedSachkontodatenExProperties.Abstimmen)).Nummer, sachkontoProperty);
          // Enum type over KontenVerdichtung, with an Ex value.
          properties.Add((sachkontoProperty = new SachkontoProperty(40, 223, false, "Verdichtung", category, new PropertyTypeEnum(typeof(KontenVerdichtung), "Verdichtung"), typeSachkontodaten.GetProperty("Verdichtung"), DisconnectedSachkontodatenExProperties.Verdichtung)).Nummer, sachkontoProperty);
          // Account reference tied to an Ex value.
          properties.Add((sachkontoProperty = new SachkontoProperty(42, 225, false, "Verdichtungskonto", category, PropertyType.Sachkonto, typeSachkontodaten.GetProperty("Verdichtungskonto"), DisconnectedSachkontodatenExProperties.Verdichtungskonto)).Nummer, sachkontoProperty);
          // String entry tied to an Ex value.
          properties.Add((sachkontoProperty = new SachkontoProperty(43, 226, false, "Kontobezeichnung Erweitert", category, PropertyType.String, typeSachkontodaten.GetProperty("KontobezeichnungErweitert"), DisconnectedSachkontodatenExProperties.KontobezeichnungErweitert)).Nummer, sachkontoProperty);
          // String entry reflecting WaehrungIsoAlpha.
          properties.Add((sachkontoProperty = new SachkontoProperty(44, 227, false, "Währung (IsoAlpha)", category, PropertyType.String, typeSachkontodaten.GetProperty("WaehrungIsoAlpha"), DisconnectedSachkontodatenExProperties.WaehrungIsoAlpha)).Nummer, sachkontoProperty);
          // String entry reflecting Selektion.
          properties.Add((sachkontoProperty = new SachkontoProperty(45, 228, false, "Selektion", category, PropertyType.String, typeSachkontodaten.GetProperty("Selektion"), DisconnectedSachkontodatenExProperties.Selektion)).Nummer, sachkontoProperty);
          // Last registration; its Ex value is named differently from the reflected
          // KeineUstVaZuordnung property.
          properties.Add((sachkontoProperty = new SachkontoProperty(46, 229, false, "Keine Zuordnung zur UStVA", category, PropertyType.Boolean, typeSachkontodaten.GetProperty("KeineUstVaZuordnung"), DisconnectedSachkontodatenExProperties.IgnoreUstVa)).Nummer, sachkontoProperty);
          #endregion Properties einlesen
        }
        #endregion Statische Konstruktoren

        #region Statische Methoden


        /// <summary>
        /// Liefert eine Liste aller verfügbaren Eigenschaften, die eine Kontendatei aufweisen kann.
        /// </summary>
        public static List<SachkontoProperty> GetProperties()
        {
          // Copies the values into a new list, so callers can reorder or change the list without
          // touching the dictionary; the entries themselves are the shared instances.
          List<SachkontoProperty> ps = new List<SachkontoProperty>(properties.Values);
          // Uses the default comparison of the element type; the dictionary's own order is not
          // relied on.
          ps.Sort();
          // A new list is returned on each call.
          return ps;
        }

        /// <summary>
        /// Liefert zu einer PropertyNummer die assozierte Eigenschaft
        /// </summary>
        /// <param name="propertyNummer">Nummer der Eigenschaft</param>
        /// <param name="property">Property (falls PropertyNummer vorhanden)</param>
        /// <returns>True wenn Eigenschaft zur angegebenern PropertyNummer vorhanden, sonst false</returns>
        public static bool GetProperty(int propertyNummer, out SachkontoProperty property)
        {
          // Returns false and sets property to null when no entry has this number.
          return properties.TryGetValue(propertyNummer, out property);
        }
        #endregion Statische Methoden
    }
}
