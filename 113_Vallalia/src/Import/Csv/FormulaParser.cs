using System;
using System.Globalization;
using System.Text.RegularExpressions;
using SpreadsheetGear;

namespace Vallalia.Import.Csv
{
    /// <summary>
    /// Abstrakter Basistyp eines Formel-Parsers der Zeichenspezifikationen erkennt wie: "Ersetze im zu parsenden String: 123 {&lt;Nr&gt;}=123". Wobei &lt;Nr&gt; durch eine Ganzzahl ersetzt wird, die eine Spaltenindex darstellt.
    /// 
    /// Spalten aus CSV-Dateien können dementsprechend in einer Formel als Platzhalter verwendet werden, indem ihr Spaltenindex in geschweifte Klammer gesetzt wird: 2{0}+8{4}^4{2}
    /// 
    /// Leerzeichen haben keine Syntaxbedeutung. Es werden durch den Parseralgorithmus alle Platzhalter in Klammer ersetzt.
    /// </summary>
    public abstract class FormulaParser
    {
        private string formel;
        private readonly Regex regex;
        private const string groupMatch = "Nr";

        /// <summary>
        /// Erstellt eine instanz der Klasse FormulaParser.
        /// 
        /// Aufgabe dieser Klasse ist es durch Erben der Klasse das FormulaErgebnis zu ermitteln.
        /// 
        /// Der Aufbau einer Berechnungsformel ist wie folgt: {0}+{2}+(2+5)^{5}
        /// 
        /// Das Ergebnis der Parsermethode, wird an die Methode Replace ubermittelt. Der Rückgabewert ist der zu ersetzender Wert in der Berechnungsformel.
        /// </summary>
        protected FormulaParser()
        {
            // Matches only digits in braces, e.g. "{12}"; "{a}" or "{ 1}" stay as they are.
            regex = new Regex(@"\{(?'" + groupMatch + @"'[0-9]+)\}");
            formel = string.Empty;
        }

        /// <summary>
        /// Gibt die Formel zurück oder setzt diese.
        /// </summary>
        public string Formel
        {
            get
            {
                return formel;
            }
            set
            {
                // Appending string.Empty turns null into "", so formel is never null.
                formel = value + string.Empty;
            }
        }

        /// <summary>
        /// Parst die Formel und ersetzt dabei die Platzhalter {Nr} mit den in der Methode Replace ermittelten Ersatzwerten.
        /// </summary>
        /// <returns>Die Formel mit den ersetzten Platzhaltern.</returns>
        public string ParseFormel()
        {
            return regex.Replace(formel, new MatchEvaluator(FormelMatch));
        }

        /// <summary>
        /// Ermittelt den Beginn und das Ende des Variablenwertes:
        /// Eingabeformel = {0}+{3}+(2+5)^{6}
        /// Position = 2
        /// start = 0
        /// length = 3
        /// 
        /// Eingabeformel = {0}+{3}+(2+5)^{6}
        /// Position = 8
        /// start = 5
        /// length = 3
        /// 
        /// Eingabeformel = {0}+{3}+(2+5)^{6}
        /// Position = 18
        /// start = 14
        /// length = 3
        /// </summary>
        /// <param name="position">Die Cursorposition</param>
        /// <param name="start">Ergebnis</param>
        /// <param name="length">Ergebnis</param>
        /// <param name="columnIndex">Das gefundene Spaltenindex Ergebnis</param>
        /// <returns>True, wenn der Cursor innerhalb geschweiften Klammern steht und die Innere Variable wie gefordert ein numerischen Wert enthält.</returns>
        public bool TryGetColumnIndex(int position, out int start, out int length, out int columnIndex)
        {
            columnIndex = -1;
            start = 0;
            length = 0;
            // Position 0 is refused, so a cursor on the very first brace does not match.
            if (position >= formel.Length || position <= 0)
            {
                return false;
            }

            int startTemp = position;
            int endTemp = position;

            // Searching left, a '}' before a '{' means the cursor is not inside a placeholder.
            for (int i = startTemp; i >= 0; i--)
            {
                if (formel[i] == '}')
                {
                    return false;
                }
                if (formel[i] == '{')
                {
                    startTemp = i;
                    break;
                }
            }

            // Searching right, a '{' before a '}' means no closing brace belongs to this
            // placeholder.
            for (int i = endTemp; i < formel.Length; i++)
            {
                if (formel[i] == '{')
                {
                    return false;
                }
                if (formel[i] == '}')
                {
                    endTemp = i;
                    break;
                }
            }

            try
            {
                // For "{0}+{3}" with position 5, startTemp 4 and endTemp 6 give length 3 and
                // "{3}".
                int length2 = (endTemp - startTemp) + 1;
                string test = formel.Substring(startTemp, length2);
                Match localMatch = regex.Match(test);
                if (localMatch.Success && localMatch.Groups[groupMatch].Success)
                {
                    if (int.TryParse(localMatch.Groups[groupMatch].Value, out int value))
                    {
                        columnIndex = value;
                        start = startTemp;
                        length = length2;
                        return true;
                    }
                }
            }
            catch
            {
                // Evtl. werfen der Regex-Ausnahme
                return false;
            }

            return false;
        }

        /// <summary>
        /// Arbeitet den Paser ab.
        /// </summary>
        /// <param name="match">Der Match zum durcharbeiten.</param>
        /// <returns>Das Ergebnis.</returns>
        private string FormelMatch(Match match)
        {
            if (match.Success && match.Groups[groupMatch].Success)
            {
                try
                {
                    // Digits too large for int fail TryParse and produce the marker text instead
                    // of a value.
                    if (int.TryParse(match.Groups[groupMatch].Value, out int columnIndex))
                    {
                        return Replace(columnIndex);
                    }
                    return "!Unbekannte Deklaration!";
                }
                catch (Exception exc)
                {
                    // An exception in Replace writes the exception type into the formula, so
                    // calculation fails there instead of the whole parse stopping.
                    return "!" + exc.GetType().ToString() + Environment.NewLine + "!";
                }
            }
            return match.Value;
        }

        /// <summary>
        /// Muss durch Ableitung überschrieben werden. Diese soll die gefundene Spaltenindex-Nummer nehmen um zu ermitteln was ersetzt werden soll.
        /// </summary>
        /// <param name="columnIndex">Die gefundene Spaltenindex-Nummer.</param>
        /// <returns>Der ersetzte Wert.</returns>
        protected abstract string Replace(int columnIndex);
    }

    /// <summary>
    /// Ein von der FormelParser-Klasse abgeleiteter Typ, der keine Mathematischen Funktionen ausführt, sondern nur die '{0}'-Formatzeichen als Platzhalter ersetzt.
    /// 
    /// </summary>
    public sealed class FormulaParserPlainText : FormulaParser
    {
        readonly CsvFile csvFile;

        /// <summary>
        /// Gibt eine neue Instanz zurück.
        /// </summary>
        /// <param name="csvFile">Die zu verwendende CSV-Datei.</param>
        public FormulaParserPlainText(CsvFile csvFile)
        {
            if (csvFile == null)
            {
                throw new ArgumentNullException(nameof(csvFile));
            }
            this.csvFile = csvFile;
        }

        /// <inheritdoc/>
        protected override string Replace(int columnIndex)
        {
            // Shows the header name in braces, e.g. "{0}" becomes "{Name}".
            if (csvFile.TryGetColumn(columnIndex, out CsvFile.CsvColumn localColumn))
            {
                return "{" + localColumn.DisplayText + "}";
            }
            return "{" + "!Unbekannte Spalte!" + "}";
        }
    }

    /// <summary>
    /// Ein von des FormelParser-Klasse abgeleitener Typ der hierarische Mathematische Funktionen ausführt. Die '{0}'-Formatzeichen werden mit einem dynamischen Ersatzwertzeichen ersetzt.
    /// 
    /// Das Ersatzzeichen ist in der Property CurrentCsvRow anzugeben. Die von der Klasse gelesene CSV-Datei wird abhängig von dieser Propertyangabe herangezogen.
    /// </summary>
    public sealed class FormulaParserCalc : FormulaParser, IDisposable
    {
        /// <summary>
        /// Gibt eine neue Instanz zurück.
        /// </summary>
        /// <param name="csvFile">Die zu verwendende CSV-Datei.</param>
        public FormulaParserCalc(CsvFile csvFile)
        {
            if (csvFile == null)
            {
                throw new ArgumentNullException(nameof(csvFile));
            }
            this.csvFile = csvFile;
            currentCsvRow = -1;
            // The workbook is built with the current culture, so formula syntax and separators
            // follow it, like the decimal parsing in CsvFile.
            workbook = Factory.GetWorkbook(CultureInfo.CurrentCulture);
            // Calculation runs in the foreground, so results are ready when Calculate returns.
            workbook.WorkbookSet.BackgroundCalculation = false;
            workbook.WorkbookSet.Calculation = SpreadsheetGear.Calculation.Automatic;
        }

        private CsvFile csvFile;
        private int currentCsvRow;
        private IWorkbook workbook;

        /// <summary>
        /// Gibt den zu verwendende Datenzeile zurück, oder setzt diese. Die Datenzeile wird bei der Ermittung des Platzhalters erhoben.
        /// </summary>
        public int CurrentCsvRow
        {
            get
            {
                return currentCsvRow;
            }
            set
            {
                currentCsvRow = value;
            }
        }

        /// <inheritdoc/>
        protected override string Replace(int columnIndex)
        {
            // Out-of-range row or column turns into empty text, which leaves "=" followed by
            // nothing or a gap in the formula.
            if (CurrentCsvRow < 0 || CurrentCsvRow >= csvFile.RowCount || columnIndex < 0 || columnIndex >= csvFile.ColumnCount)
            {
                return string.Empty;
            }
            string cellWert = csvFile[CurrentCsvRow, columnIndex] + string.Empty;
            if (string.IsNullOrEmpty(cellWert))
            {
                // Empty cells in numeric columns become 0 so arithmetic works; in other columns
                // they become an empty string literal.
                if (csvFile.AllCellsNumeric(columnIndex))
                {
                    return "0";
                }
                return "\"\"";
            }
            if (!csvFile.AllCellsNumeric(columnIndex))
            {
                // Quotes are doubled for spreadsheet string literals, e.g. a"b becomes "a""b".
                return "\"" + cellWert.Replace("\"", "\"\"") + "\"";
            }
            else
            {
                if (decimal.TryParse(cellWert, out decimal checkDecValue))
                {
                    // decimal.ToString gives the current-culture form, which matches the workbook
                    // culture.
                    return checkDecValue.ToString();
                }
                else
                {
                    return cellWert;
                }
            }
        }

        /// <summary>
        /// Führt die Berechnungsfunktion für das gegebene Objekt mit der gegebenen Formel aus.
        /// </summary>
        /// <param name="property">Das Objekt, das Formel und Datenwert einer Eigenschaft enthält.</param>
        /// <param name="result">Das Ergebnis Objekt.</param>
        /// <returns>Den Wert der berechnen wurde.</returns>
        public object GetPropertyValue(PropertyBase property, out ImportResult result)
        {
            IRange cell = null;
            result = null;
            try
            {
                // One cell A1 is reused for every evaluation; its value is cleared first so no
                // earlier result is left.
                cell = workbook.Worksheets[0].Cells[0, 0];
                cell.Value = null;
                cell.Formula = "=" + ParseFormel();
                workbook.WorkbookSet.Calculate();
            }
            catch (Exception exc)
            {
                result = new ImportResult(ImportResult.Results.Error, "Eigenschaft '" + property.Bezeichnung + "' liefert Ausnahmefehler '" + exc.GetType().Name + "' mit Formel '" + ParseFormel() + "'");
                return null;
            }
            // Formula errors like #DIV/0! come back as a ValueError value, not as an exception.
            if (cell.Value is ValueError)
            {
                result = new ImportResult(ImportResult.Results.Error, "Eigenschaft '" + property.Bezeichnung + "' enthält Formelfehler: #" + ((ValueError)cell.Value).ToString().ToUpper());
                return null;
            }
            if (property.PropertyType.ValueType == typeof(short) || property.PropertyType.ValueType == typeof(int) || property.PropertyType.ValueType == typeof(long) || property.PropertyType.ValueType == typeof(decimal) || property.PropertyType == PropertyType.Steuerschluessel)
            {
                // Numeric conversions round; Convert.ToInt16 of 2.5 gives 2 (banker's rounding)
                // and out-of-range values throw OverflowException.
                double valueDbl = GetPropertyValueNumeric(property, cell.Value, out result);
                if (property.PropertyType.ValueType == typeof(short))
                {
                    return Convert.ToInt16(valueDbl);
                }
                if (property.PropertyType.ValueType == typeof(int) || property.PropertyType == PropertyType.Steuerschluessel)
                {
                    return Convert.ToInt32(valueDbl);
                }
                if (property.PropertyType.ValueType == typeof(decimal))
                {
                    return Convert.ToDecimal(valueDbl);
                }
                if (property.PropertyType.ValueType == typeof(long))
                {
                    return Convert.ToInt64(valueDbl);
                }
            }
            else
                if (property.PropertyType.ValueType == typeof(string) || property.PropertyType == PropertyType.Konto || property.PropertyType == PropertyType.Sachkonto || property.PropertyType == PropertyType.Land || property.PropertyType == PropertyType.WgKonto)
            {
                // Account and country kinds are taken as text, so numeric account numbers come
                // back in the double's string form.
                return cell.Value + string.Empty;
            }
            else
                if (property.PropertyType.ValueType == typeof(bool))
            {
                return GetPropertyValueBoolean(property, cell.Value, out result);
            }
            else
                if (property.PropertyType.ValueType == typeof(DateTime))
            {
                return GetPropertyValueDateTime(property, cell.Value, out result);
            }
            else
                if (property.PropertyType is PropertyTypeEnum)
            {
                return GetPropertyValueEnum(property, cell.Value, out result);
            }
            result = new ImportResult(ImportResult.Results.Error, "Eigenschaft '" + property.Bezeichnung + "' unbekannt, konnte kein Wert ermittelt werden.");
            return null;
        }

        /// <summary>
        /// Versucht einen numerischen Wert zu ermitteln.
        /// </summary>
        /// <param name="property">Das Objekt, der Eigenschaft.</param>
        /// <param name="value">Der zu prüfende Wert.</param>
        /// <param name="result">Das Ergebniss.</param>
        /// <returns>Den ermittelten Wert als double.</returns>
        private static double GetPropertyValueNumeric(PropertyBase property, object value, out ImportResult result)
        {
            result = null;
            if (value is double)
            {
                return (double)value;
            }
            if (double.TryParse(value + string.Empty, out double valueDbl))
            {
                return valueDbl;
            }
            // IsPropertyValueSpecial may replace value with a converted one by ref before it is
            // used.
            if (property.IsPropertyValueSpecial(ref value))
            {
                return Convert.ToDouble(value);
            }
            result = new ImportResult(ImportResult.Results.Error, "Eigenschaft '" + property.Bezeichnung + "' liefert keinen numerischen Wert.");
            return 0d;
        }

        /// <summary>
        /// Vewrsucht einen logischen Wert zu ermitteln.
        /// </summary>
        /// <param name="property">Das Objekt, der Eigenschaft.</param>
        /// <param name="value">Der zu prüfende Wert.</param>
        /// <param name="result">Das Ergebniss.</param>
        /// <returns>Den ermittelten Wert als ganze Nummer, wenn die Nummer 0 ist, dann wird false ansonsten true zurückgegegeben.</returns>
        private static bool GetPropertyValueBoolean(PropertyBase property, object value, out ImportResult result)
        {
            result = null;
            if (value is bool)
            {
                return (bool)value;
            }
            if (value is double)
            {
                return ((double)value != 0);
            }
            if (value is string)
            {
                string valueString = (string)value;
                if (string.Equals(valueString, "wahr", StringComparison.OrdinalIgnoreCase) || string.Equals(valueString, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(valueString, "ja", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (string.Equals(valueString, "falsch", StringComparison.OrdinalIgnoreCase) || string.Equals(valueString, "false", StringComparison.OrdinalIgnoreCase) || string.Equals(valueString, "nein", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            // Covers text numbers such as "0" or "1" not caught by the type checks.
            if (double.TryParse(value + string.Empty, out double valueDbl))
            {
                return !(valueDbl == 0);
            }
            if (property.IsPropertyValueSpecial(ref value))
            {
                return Convert.ToBoolean(value);
            }
            result = new ImportResult(ImportResult.Results.Error, "Eigenschaft '" + property.Bezeichnung + "' liefert keinen boolschen Wert.");
            return false;
        }

        /// <summary>
        /// Vewrsucht eine Enumeration zu ermitteln.
        /// </summary>
        /// <param name="property">Das Objekt, der Eigenschaft.</param>
        /// <param name="value">Der zu prüfende Wert.</param>
        /// <param name="result">Das Ergebniss.</param>
        /// <returns>Den ermittelten Wert als ganze Nummer.</returns>
        private static object GetPropertyValueEnum(PropertyBase property, object value, out ImportResult result)
        {
            double valueDbl = GetPropertyValueNumeric(property, value, out result);
            if (!Enum.IsDefined(property.PropertyType.ValueType, Convert.ToInt32(valueDbl)))
            {
                if (result == null)
                {
                    result = new ImportResult(ImportResult.Results.Error, "Eigenschaft '" + property.Bezeichnung + "' liefert einen unerlaubten Wert '" + valueDbl + "' .");
                }
                // An undefined enum value returns boxed int 0, not a value of the enum type.
                return 0;
            }
            return Enum.ToObject(property.PropertyType.ValueType, Convert.ToInt32(valueDbl));
        }

        /// <summary>
        /// Versucht einen Datums/Zeitwert zu ermitteln.
        /// </summary>
        /// <param name="property">Das Objekt, der Eigenschaft.</param>
        /// <param name="value">Der zu prüfende Wert.</param>
        /// <param name="result">Das Ergebniss.</param>
        /// <returns>Den ermittelten Wert als System.DateTime.</returns>
        private static DateTime GetPropertyValueDateTime(PropertyBase property, object value, out ImportResult result)
        {
            result = null;
            if (value is double)
            {
                double valueDbl = (double)value;
                // Zero is treated as no date and maps to DateTime.MinValue, not to the OLE base
                // date.
                if (valueDbl == 0)
                {
                    return DateTime.MinValue;
                }
                // Spreadsheet dates come back as OLE serial numbers, e.g. 2.0 is 1 January 1900.
                return DateTime.FromOADate(valueDbl);
            }
            if (DateTime.TryParse(value + string.Empty, out DateTime valueDatum))
            {
                return valueDatum;
            }
            if (property.IsPropertyValueSpecial(ref value))
            {
                return Convert.ToDateTime(value);
            }
            result = new ImportResult(ImportResult.Results.Error, "Eigenschaft '" + property.Bezeichnung + "' liefert kein Datumswert.");
            return DateTime.MinValue;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            if (workbook != null)
            {
                // Closes the workbook once; a second Dispose finds it null and does nothing.
                workbook.Close();
                workbook = null;
            }
            csvFile = null;
            GC.SuppressFinalize(this);
        }
    }
}
