/*
 * Keeps, per CSV file, the formula text assigned to each import property and stores it in a small
 * key=value file next to the CSV. A static table, built once, groups every known property by kind
 * and number. The constructor derives the settings file path, creates one PropertySettings per
 * table entry and then fills formulas from the file. Lines have the form number-suffix=formula,
 * where the suffix names the kind, and WriteSettings writes the same form back so reading and
 * writing round-trip. Callers read or edit formulas through TryGetSettings and
 * GetPropertiesSettings before calling WriteSettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Vallalia.Import.Csv.Gesellschafter;
using Vallalia.Import.Csv.Gliederung;
using Vallalia.Import.Csv.Konten;
using Vallalia.Import.Csv.Umbuchungen;
using Vallalia.Import.Csv.Wirtschaftsgueter;

namespace Vallalia.Import.Csv
{
    /// <summary>
    /// Represents the settings for a csv import.
    /// </summary>
    public class ImportSettings
    {
        /// <summary>
        /// Represents the property settings for formula editor.
        /// </summary>
        public sealed class PropertySettings : INotifyPropertyChanged
        {
            private readonly PropertyBase property;
            private string formulaSettings;

            /// <summary>
            /// Internal so only ImportSettings creates entries, one for each property in the static
            /// table.
            /// </summary>
            internal PropertySettings(PropertyBase property)
            {
                this.property = property;
            }

            /// <summary>
            /// Gets the property.
            /// </summary>
            /// <value>The property.</value>
            public PropertyBase Property
            {
                get { return this.property; }
            }

            /// <summary>
            /// Gets or sets the formula settings.
            /// </summary>
            /// <value>The formula settings.</value>
            public string FormulaSettings
            {
                get { return this.formulaSettings; }
                set
                {
                    // Raises PropertyChanged only on a real change, compared with the ordinal
                    // string operator, so assigning the same formula again notifies no one.
                    if (this.formulaSettings != value)
                    {
                        this.formulaSettings = value;
                        this.OnPropertyChanged("FormulaSettings");
                    }
                }
            }

            /// <summary>
            /// Gets a value indicating whether the property settings are valid.
            /// </summary>
            /// <value><c>true</c> if the property settings are valid, otherwise <c>false</c>.</value>
            public bool ValidSettings
            {
                get
                {
                    // A null or empty formula counts as not configured.
                    if (string.IsNullOrEmpty(this.FormulaSettings))
                        return false;

                    // A property whose PropertyInfo is null stays valid unless it declares
                    // PropertyInfoRequired.
                    if (this.Property.PropertyInfo == null && this.Property.PropertyInfoRequired)
                        return false;

                    return true;
                }
            }

            #region INotifyPropertyChanged Members

            /// <summary>Notifies clients that a property value changed.</summary>
            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }

        private readonly CsvFile csvFile;
        private readonly string csvFileIni;
        /// <summary>
        /// One entry per property of the static table, created by ReadSettings before the file is
        /// parsed, so TryGetSettings finds every known property even when the file sets no formula
        /// for it.
        /// </summary>
        private readonly Dictionary<PropertyBase, PropertySettings> propertiesSettings;
        /// <summary>
        /// Shared by all instances as kind to (Nummer to property); built once in the static
        /// constructor and not changed afterwards.
        /// </summary>
        private static readonly Dictionary<PropertyBase.PropertyKind, Dictionary<int, PropertyBase>> properties;
        /// <summary>
        /// Maps each kind to the key suffix used in the file; AnlagespiegelimportCsvObject has no
        /// suffix here, and its property table is empty.
        /// </summary>
        private static readonly Dictionary<PropertyBase.PropertyKind, string> propertyKindIniKeys;
        /// <summary>
        /// Must be the first line of the settings file; compared without regard to letter case when
        /// reading.
        /// </summary>
        private const string IniHeader = "[vallalia-Import]";

        /// <summary>
        /// Runs once before first use; an exception here, for example a duplicate Nummer within one
        /// kind, which Dictionary.Add rejects, surfaces as TypeInitializationException on every
        /// later use of the type.
        /// </summary>
        static ImportSettings()
        {
            propertyKindIniKeys = new Dictionary<PropertyBase.PropertyKind, string>();
            propertyKindIniKeys.Add(PropertyBase.PropertyKind.Sachkonto, "FormulaKto");
            propertyKindIniKeys.Add(PropertyBase.PropertyKind.Gliederungsposition, "FormulaPos");
            propertyKindIniKeys.Add(PropertyBase.PropertyKind.Umbuchung, "FormulaUmb");
            propertyKindIniKeys.Add(PropertyBase.PropertyKind.Gesellschafter, "FormulaGesell");
            propertyKindIniKeys.Add(PropertyBase.PropertyKind.Wirtschaftsgut, "FormulaWg");

            properties = new Dictionary<PropertyBase.PropertyKind, Dictionary<int, PropertyBase>>();

            properties.Add(PropertyBase.PropertyKind.Sachkonto, new Dictionary<int, PropertyBase>());
            foreach (PropertyBase property in SachkontoProperty.GetProperties())
            {
                // Files each property under its own Kind, not under the kind of the list being
                // walked; that kind's dictionary must already exist, which is why each table is
                // added before its loop.
                properties[property.Kind].Add(property.Nummer, property);
            }

            properties.Add(PropertyBase.PropertyKind.Gliederungsposition, new Dictionary<int, PropertyBase>());
            foreach (PropertyBase property in PositionProperty.GetProperties())
            {
                properties[property.Kind].Add(property.Nummer, property);
            }

            properties.Add(PropertyBase.PropertyKind.Umbuchung, new Dictionary<int, PropertyBase>());
            foreach (PropertyBase property in UmbuchungProperty.GetProperties())
            {
                properties[property.Kind].Add(property.Nummer, property);
            }

            properties.Add(PropertyBase.PropertyKind.Gesellschafter, new Dictionary<int, PropertyBase>());
            foreach (PropertyBase property in GesellschafterProperty.GetProperties())
            {
                properties[property.Kind].Add(property.Nummer, property);
            }

            properties.Add(PropertyBase.PropertyKind.Wirtschaftsgut, new Dictionary<int, PropertyBase>());
            foreach (PropertyBase property in WirtschaftsgutProperty.GetProperties())
            {
                properties[property.Kind].Add(property.Nummer, property);
            }

	        // An empty table for this kind keeps the lookups by kind in ReadSettings and
	        // GetProperties from throwing, since ReadSettings walks every PropertyKind value.
	        properties.Add(PropertyBase.PropertyKind.AnlagespiegelimportCsvObject, new Dictionary<int, PropertyBase>());
        }

        private ImportSettings()
        {
            this.propertiesSettings = new Dictionary<PropertyBase, PropertySettings>();
        }

        /// <summary>
        /// Constructs a new instance of <see cref="ImportSettings"/>.
        /// </summary>
        /// <param name="csvFile">The csv file.</param>
        public ImportSettings(CsvFile csvFile)
            : this()
        {
            if(csvFile == null)
                throw new ArgumentNullException("csvFile");

            this.csvFile = csvFile;
            // Keeps the full CSV name including its extension, e.g. konten.csv in some folder
            // gives konten.csv.importsettings.cfg in that same folder.
            this.csvFileIni = Path.Combine(Path.GetDirectoryName(csvFile.FileName), Path.GetFileName(csvFile.FileName) + ".importsettings.cfg");

            // Reading happens inside the constructor, so a settings file with a wrong first line
            // makes construction fail with InvalidDataException.
            this.ReadSettings();
        }
        
        /// <summary>
        /// Gets the csv file.
        /// </summary>
        /// <value>The csv file.</value>
        public CsvFile CsvFile
        {
            get { return csvFile; }
        }

        /// <summary>
        /// Gets the properties settings.
        /// </summary>
        /// <param name="propertyKind">Kind of the property.</param>
        /// <returns>Returns the properties settings.</returns>
        public IEnumerable<PropertySettings> GetPropertiesSettings(PropertyBase.PropertyKind propertyKind)
        {
            // Lazy: the filter runs on each enumeration, and the order follows the dictionary, not
            // SortIndex.
            foreach (PropertySettings property in this.propertiesSettings.Values)
            {
                if (property.Property.Kind == propertyKind)
                    yield return property;
            }
        }

        private void ReadSettings()
        {
            // A missing file is created holding only the header, so the read below finds a valid
            // first line and yields no formulas.
            if (!File.Exists(this.csvFileIni))
                File.WriteAllText(this.csvFileIni, ImportSettings.IniHeader);

            // Entries are created for every kind before parsing, because ReadSettingsProperty only
            // assigns to existing entries; running this a second time on one instance would hit
            // duplicate keys in Add.
            foreach (PropertyBase.PropertyKind propertyKind in Enum.GetValues(typeof(PropertyBase.PropertyKind)))
            {
                foreach (PropertyBase property in properties[propertyKind].Values)
                {
                    this.propertiesSettings.Add(property, new PropertySettings(property));
                }
            }

            using (StreamReader sr = new StreamReader(this.csvFileIni))
            {
                string csvLine = sr.ReadLine();
                // Only the first line is checked; it must equal the header apart from letter case,
                // with no extra spaces.
                if (string.IsNullOrEmpty(csvLine) || !string.Equals(csvLine, ImportSettings.IniHeader, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidDataException("Config Datei ist in einem falschen Format");
                while ((csvLine = sr.ReadLine()) != null)
                {
                    ReadSettingsProperty(csvLine);
                }
            }
        }

        /// <summary>
        /// Assigns the formula from one line; a line without '=' or '-', with a non-numeric number
        /// part, an unknown suffix or an unknown number is skipped silently.
        /// </summary>
        private void ReadSettingsProperty(string csvLine)
        {
            string key, value;
            string num, identPrefix;
            string[] ss;
            int nummer;

            // Splits at the first '=' only, so the formula may contain more '=' signs:
            // "12-FormulaKto=A=B" gives key "12-FormulaKto" and value "A=B".
            ss = csvLine.Split(new char[] { '=' }, 2);
            if (ss.Length != 2)
                return;
            key = ss[0];
            value = ss[1];
            // Splits at the first '-' only: "12-FormulaKto" gives "12" and "FormulaKto"; a key
            // such as "-5-FormulaKto" gives an empty number part, fails the parse and is skipped.
            ss = key.Split(new char[] { '-' }, 2);
            if (ss.Length != 2)
                return;
            num = ss[0];
            identPrefix = ss[1];
            if (!int.TryParse(num, out nummer))
                return;
            // Suffixes match without regard to case; the loop stops at the first match, and a
            // later line for the same property overwrites an earlier one.
            foreach (PropertyBase.PropertyKind propertyKind in ImportSettings.propertyKindIniKeys.Keys)
            {
                if (string.Equals(identPrefix, ImportSettings.propertyKindIniKeys[propertyKind], StringComparison.OrdinalIgnoreCase))
                {
                    PropertyBase property;
                    PropertySettings propertySettings;
                    if (!properties[propertyKind].TryGetValue(nummer, out property)
                        || !TryGetSettings(property, out propertySettings))
                        return;
                    propertySettings.FormulaSettings = value;
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the settings.
        /// </summary>
        public void WriteSettings()
        {
            // Rebuilds the whole file: the header, then one line per property with a non-empty
            // formula, in the form ReadSettingsProperty parses; properties without a formula leave
            // no line.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ImportSettings.IniHeader);
            foreach (PropertySettings property in this.propertiesSettings.Values)
            {
                if (!string.IsNullOrEmpty(property.FormulaSettings))
                    sb.AppendLine(property.Property.Nummer.ToString() + "-" + propertyKindIniKeys[property.Property.Kind] + "=" + property.FormulaSettings);
            }
            File.WriteAllText(this.csvFileIni, sb.ToString());
        }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>
        /// 	<c>true</c> if the settings are parsed; otherwise <c>false</c>.
        /// </returns>
        public bool TryGetSettings(PropertyBase property, out PropertySettings settings)
        {
            // Succeeds for every property in the static table, since the constructor created an
            // entry for each one.
            return this.propertiesSettings.TryGetValue(property, out settings);
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <param name="kind">Kind of the property.</param>
        /// <returns>Returns the properties.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IEnumerable<PropertyBase> GetProperties(PropertyBase.PropertyKind kind)
        {
            // Every named PropertyKind has a table, so only an undefined value cast to
            // PropertyKind throws KeyNotFoundException, and being an iterator it throws on the
            // first MoveNext, not at the call.
            foreach (PropertyBase prop in properties[kind].Values)
            {
                yield return prop;
            }
        }
    }
}
