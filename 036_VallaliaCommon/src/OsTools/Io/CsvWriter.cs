/*
 * Writes delimited text records to a StreamWriter, either one it is given or one it opens on a new
 * file, escaping each cell according to configurable cell, text, record and line-break delimiters.
 * The first header or data row fixes the column count, and every later row must match it. Cells
 * are joined with the cell delimiter, and each row ends with the record delimiter. The object
 * overload of ToCsv turns numbers, booleans and dates into culture-aware text and sends most
 * results through the string overload, which doubles quotes, normalises line breaks and quotes the
 * cell when needed. CsvWriter<T> takes its columns from T's properties by reflection, honouring
 * ignore, name and format attributes, and replaces the list-based methods with typed ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Common.OsTools.Io
{
    [PublicAPI]
    public class CsvWriter : IDisposable
    {
        /// <summary>
        /// When true, every non-empty string cell and every header is wrapped in the text delimiter
        /// even if nothing in it needs escaping; formatted numbers and dates are not affected.
        /// </summary>
        private readonly bool _alwaysTextDelimitTexts;
        /// <summary>
        /// The writer is owned only when _disposeStreamWriter is true, but Dispose sets this field
        /// to null in either case.
        /// </summary>
        private StreamWriter _streamWriter;

        private readonly string _cellDelimiter;
        private readonly string _textDelimiter;
        private readonly string _recordDelimiter;
        private readonly string _cellBreakDelimiter;
        private readonly CultureInfo _cultureInfo;

        /// <summary>
        /// Set only by the file-name constructor, which builds the StreamWriter on top of it.
        /// </summary>
        private FileStream _fileStream;
        private bool _disposeStreamWriter;
        /// <summary>
        /// Set by the first WriteHeader or WriteValues call. From then on the column count is fixed
        /// and WriteHeader throws.
        /// </summary>
        private bool _headerWritten;
        /// <summary>
        /// Number of columns per record, taken from the header or from the first data row.
        /// </summary>
        private int _cellCount;

        /// <summary>
        /// Both public constructors chain through this one. Because it runs first, an invalid
        /// delimiter set throws before the file-name constructor creates or truncates any file.
        /// </summary>
        protected CsvWriter(
            CultureInfo cultureInfo = null,
            string cellDelimiter = null,
            string textDelimiter = null,
            string recordDelimiter = null,
            string cellBreakDelimiter = null,
            bool alwaysTextDelimitTexts = false)
        {
            _alwaysTextDelimitTexts = alwaysTextDelimitTexts;
            // The defaults are the UI culture, that culture's list separator as the cell delimiter
            // (for example ',' under en-US), a double quote, Environment.NewLine between records
            // and '\n' for line breaks inside a cell.
            _cultureInfo = cultureInfo ?? CultureInfo.CurrentUICulture;
            _cellDelimiter = cellDelimiter ?? _cultureInfo.TextInfo.ListSeparator;
            _textDelimiter = textDelimiter ?? "\"";
            _recordDelimiter = recordDelimiter ?? Environment.NewLine;
            _cellBreakDelimiter = cellBreakDelimiter ?? "\n";

            // Cell and text delimiters must be exactly one character. Record and cell-break
            // delimiters may be longer but must not be empty.
            if (string.IsNullOrEmpty(_cellDelimiter) || _cellDelimiter.Length != 1)
            {
                throw new ArgumentException("cellDelimiter");
            }

            if (string.IsNullOrEmpty(_textDelimiter) || _textDelimiter.Length != 1)
            {
                throw new ArgumentException("textDelimiter");
            }

            if (string.IsNullOrEmpty(_recordDelimiter))
            {
                throw new ArgumentException("recordDelimiter");
            }

            if (string.IsNullOrEmpty(_cellBreakDelimiter))
            {
                throw new ArgumentException("cellBreakDelimiter");
            }

            // All four delimiters must differ as strings; for example, ';' as both the cell and
            // the text delimiter throws.
            if (_cellDelimiter == _textDelimiter ||
                _cellDelimiter == _recordDelimiter ||
                _cellDelimiter == _cellBreakDelimiter ||
                _textDelimiter == _recordDelimiter ||
                _textDelimiter == _cellBreakDelimiter ||
                _recordDelimiter == _cellBreakDelimiter)
            {
                throw new ArgumentException("cellDelimiter, textDelimiter, recordDelimiter und cellBreakDelimiter müssen alle unterschiedlich sein!");
            }
        }

        public CsvWriter(
            StreamWriter sw,
            CultureInfo cultureInfo = null,
            string cellDelimiter = null,
            string textDelimiter = null,
            string recordDelimiter = null,
            string cellBreakDelimiter = null,
            bool alwaysTextDelimitTexts = false)
            : this(cultureInfo, cellDelimiter, textDelimiter, recordDelimiter, cellBreakDelimiter, alwaysTextDelimitTexts)
        {
            // The caller keeps ownership of sw, and Dispose leaves it open.
            _streamWriter = sw;
            _disposeStreamWriter = false;
        }

        public CsvWriter(
            string fileName,
            CultureInfo cultureInfo = null,
            Encoding encoding = null,
            string cellDelimiter = null,
            string textDelimiter = null,
            string recordDelimiter = null,
            string cellBreakDelimiter = null,
            bool alwaysTextDelimitTexts = false)
            : this(cultureInfo, cellDelimiter, textDelimiter, recordDelimiter, cellBreakDelimiter, alwaysTextDelimitTexts)
        {
            // FileMode.Create overwrites an existing file, and FileShare.None blocks other opens
            // until Dispose. The default Encoding.UTF8 writes a byte-order mark.
            _fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
            _streamWriter = new StreamWriter(_fileStream, encoding ?? Encoding.UTF8);
            _disposeStreamWriter = true;
        }

        public virtual void WriteHeader(IEnumerable<string> headers)
        {
            if (headers == null)
            {
                throw new ArgumentNullException("headers");
            }

            if (_headerWritten)
            {
                throw new InvalidOperationException("Kopfzeile kann nur einmal und nur am Anfang geschrieben werden");
            }

            // The flag is set before the empty check. After an empty header has thrown, both
            // WriteHeader and WriteValues therefore refuse every further call.
            _headerWritten = true;

            // An array argument is reused as it is; any other sequence is enumerated once.
            var headersArray = headers as string[] ?? headers.ToArray();
            _cellCount = headersArray.Length;

            if (_cellCount == 0)
            {
                throw new InvalidOperationException("Keine Überschriften ist auch keine Lösung");
            }

            // The first cell is written on its own so the delimiter only appears between cells:
            // three headers give h1;h2;h3 followed by the record delimiter.
            _streamWriter.Write(ToCsv(headersArray[0], _alwaysTextDelimitTexts));
            for (var i = 1; i < _cellCount; i++)
            {
                _streamWriter.Write(_cellDelimiter + ToCsv(headersArray[i], _alwaysTextDelimitTexts));
            }

            _streamWriter.Write(_recordDelimiter);
        }

        public virtual void WriteValues(IEnumerable<object> values, IEnumerable<string> formats = null)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            // Catches the state left behind by an empty header.
            if (_headerWritten && _cellCount == 0)
            {
                throw new InvalidOperationException("Überschriften oder Datenzeilen geschrieben, aber unbekannte Anzahl Zellen?");
            }

            // The first data row also fixes the layout when no header was written. An empty
            // first row then fails at index 0.
            var valuesArray = values as object[] ?? values.ToArray();
            if (!_headerWritten)
            {
                _cellCount = valuesArray.Length;
            }

            _headerWritten = true;

            // formats is optional. When given, its entries pair with the values by position, and a
            // null or empty entry falls back to the unformatted conversion.
            var formatsArray = formats as string[] ?? (formats == null ? null : formats.ToArray());
            // Both counts are checked before anything is written, so a rejected row leaves no
            // partial output.
            if (valuesArray.Length != _cellCount)
            {
                throw new InvalidOperationException("Anzahl Zellen nicht einheitlich");
            }

            if (formatsArray != null && valuesArray.Length != formatsArray.Length)
            {
                throw new InvalidOperationException("Anzahl Formate ungleich Anzahl der Werte");
            }

            _streamWriter.Write(ToCsv(valuesArray[0], formatsArray == null ? null : formatsArray[0]));
            for (var i = 1; i < _cellCount; i++)
            {
                _streamWriter.Write(_cellDelimiter + ToCsv(valuesArray[i], formatsArray == null ? null : formatsArray[i]));
            }

            _streamWriter.Write(_recordDelimiter);
        }

        public void Flush()
        {
            _streamWriter?.Flush();
        }

        /// <summary>
        /// Closes the StreamWriter only when this instance opened the file; a writer passed in
        /// stays open. Repeated calls do nothing more because the fields are nulled, and Flush
        /// becomes a no-op.
        /// </summary>
        public void Dispose()
        {
            if (_disposeStreamWriter)
            {
                _streamWriter?.Close();
                _streamWriter?.Dispose();
            }

            _streamWriter = null;

            _fileStream?.Close();
            _fileStream?.Dispose();
            _fileStream = null;
        }

        /// <summary>
        /// Escapes one cell. Null or empty input gives an empty cell even when quoting is forced.
        /// With ';' and '"', a"b becomes "a""b", and x;y becomes "x;y".
        /// </summary>
        public virtual string ToCsv(string value, bool alwaysTextDelimitTexts = false)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // \r\n is replaced before a lone \r or \n, so a Windows line break becomes one cell
            // break rather than two.
            value = value
                .Replace(_textDelimiter, _textDelimiter + _textDelimiter)
                .Replace("\r\n", _cellBreakDelimiter)
                .Replace("\r", _cellBreakDelimiter)
                .Replace("\n", _cellBreakDelimiter);

            // The check runs after doubling, so any value that held a text delimiter still ends up
            // quoted.
            if (alwaysTextDelimitTexts ||
                value.Contains(_textDelimiter) ||
                value.Contains(_cellDelimiter) ||
                value.Contains(_cellBreakDelimiter))
            {
                return _textDelimiter + value + _textDelimiter;
            }

            return value;
        }

        /// <summary>
        /// Null gives an empty cell. With a format, the numeric and DateTime cases apply it with
        /// _cultureInfo; without one, each type has a fixed rendering.
        /// </summary>
        public virtual string ToCsv(object value, string format = null)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Only the numeric and DateTime cases use the format. Bool, string and other types are
            // converted exactly as without one.
            if (!string.IsNullOrEmpty(format))
            {
                switch (value)
                {
                    // Integer types use _cultureInfo and go through the string overload, so a
                    // format that adds a cell delimiter or quote is escaped.
                    case short @short:
                        return ToCsv(@short.ToString(format, _cultureInfo));

                    case ushort @ushort:
                        return ToCsv(@ushort.ToString(format, _cultureInfo));

                    case int @int:
                        return ToCsv(@int.ToString(format, _cultureInfo));

                    case uint @uint:
                        return ToCsv(@uint.ToString(format, _cultureInfo));

                    case long @long:
                        return ToCsv(@long.ToString(format, _cultureInfo));

                    case ulong @ulong:
                        return ToCsv(@ulong.ToString(format, _cultureInfo));

                    case float @float:
                        return ToCsv(@float.ToString(format, _cultureInfo));

                    case double @double:
                        return ToCsv(@double.ToString(format, _cultureInfo));

                    case decimal @decimal:
                        return ToCsv(@decimal.ToString(format, _cultureInfo));

                    case bool @bool:
                        return ToCsv(@bool.ToString(_cultureInfo));

                    case DateTime dateTime:
                        return ToCsv(dateTime.ToString(format, _cultureInfo));

                    case string str:
                        return ToCsv(str, _alwaysTextDelimitTexts);

                    default:
                        return ToCsv(CvsTools.ConvertToString(value.GetType(), value));
                }
            }

            // Unformatted integers come straight from ToString(), which uses the current culture
            // rather than _cultureInfo, and they skip the string overload's escaping.
            switch (value)
            {
                case short @short:
                    return @short.ToString();

                case ushort @ushort:
                    return @ushort.ToString();

                case int @int:
                    return @int.ToString();

                case uint @uint:
                    return @uint.ToString();

                case long @long:
                    return @long.ToString();

                case ulong @ulong:
                    return @ulong.ToString();

                case float @float:
                    // "R" and "G" keep the full precision of the value.
                    return ToCsv(@float.ToString("R", _cultureInfo));

                case double @double:
                    return ToCsv(@double.ToString("R", _cultureInfo));

                // Under en-US, NumberDecimalDigits is 2. 1.5m rounds to itself and prints as 1.50,
                // while 1.234m rounds to 1.23, so "G" prints 1.234 in full.
                case decimal @decimal:
                    // "F" with the culture's usual decimals, unless the value has more digits.
                    return ToCsv(@decimal.ToString(decimal.Round(@decimal, _cultureInfo.NumberFormat.NumberDecimalDigits) == @decimal ? "F" : "G", _cultureInfo));

                case bool @bool:
                    return ToCsv(@bool.ToString(_cultureInfo));

                case DateTime dateTime:
                    // "G" is the culture's short date pattern followed by its long time pattern.
                    return ToCsv(dateTime.ToString("G", _cultureInfo));

                case string str:
                    return ToCsv(str, _alwaysTextDelimitTexts);

                // Any other type is converted by CvsTools.ConvertToString using its runtime type,
                // and the result is then escaped.
                default:
                    return ToCsv(CvsTools.ConvertToString(value.GetType(), value));
            }
        }
    }

    /// <summary>
    /// The columns come from T's properties and are fixed at construction. The list-based
    /// WriteHeader and WriteValues overrides throw NotImplementedException, so rows can only come
    /// from T instances.
    /// </summary>
    public class CsvWriter<T> : CsvWriter
        where T : class
    {
        /// <summary>
        /// Header and values both iterate this list, which keeps names and cells in the same column
        /// order.
        /// </summary>
        private List<PropertyInfo> _propertyInfos;
        /// <summary>
        /// Parallel to _propertyInfos: for each property, the Format of its first
        /// ColumnFormatAttribute, or null.
        /// </summary>
        private List<string> _propertyFormats;

        public CsvWriter(
            StreamWriter sw,
            CultureInfo cultureInfo = null,
            string cellDelimiter = null,
            string textDelimiter = null,
            string recordDelimiter = null,
            string cellBreakDelimiter = null,
            bool alwaysTextDelimitTexts = false)
            : base(sw, cultureInfo, cellDelimiter, textDelimiter, recordDelimiter, cellBreakDelimiter, alwaysTextDelimitTexts)
        {
            // A property is dropped only if some IgnoreAttribute on it has Ignore set; an
            // attribute with Ignore false does not exclude it. Inherited attributes count as well.
            _propertyInfos = typeof(T).GetProperties()
                .Where(p => p.GetCustomAttributes(true).All(a => !(a is IgnoreAttribute) || !((IgnoreAttribute)a).Ignore))
                .ToList();

            _propertyFormats = _propertyInfos
                .Select(p => p.GetCustomAttributes(typeof(ColumnFormatAttribute), true).OfType<ColumnFormatAttribute>().FirstOrDefault()?.Format)
                .ToList();
        }

        public CsvWriter(
            string fileName,
            CultureInfo cultureInfo = null,
            Encoding encoding = null,
            string cellDelimiter = null,
            string textDelimiter = null,
            string recordDelimiter = null,
            string cellBreakDelimiter = null,
            bool alwaysTextDelimitTexts = false)
            : base(fileName, cultureInfo, encoding, cellDelimiter, textDelimiter, recordDelimiter, cellBreakDelimiter, alwaysTextDelimitTexts)
        {
            _propertyInfos = typeof(T).GetProperties()
                .Where(p => p.GetCustomAttributes(true).OfType<IgnoreAttribute>().Count(i => i.Ignore) == 0)
                .ToList();

            _propertyFormats = _propertyInfos
                .Select(p => p.GetCustomAttributes(typeof(ColumnFormatAttribute), true).OfType<ColumnFormatAttribute>().FirstOrDefault()?.Format)
                .ToList();
        }

        public override void WriteHeader(IEnumerable<string> headers)
        {
            throw new NotImplementedException("Nur WriteHeader() (ohne Parameter) darf verwendet werden");
        }

        public override void WriteValues(IEnumerable<object> values, IEnumerable<string> formats = null)
        {
            throw new NotImplementedException("Nur WriteValues(T value) darf verwendet werden");
        }

        public virtual void WriteHeader()
        {
            // Calls base directly to bypass the throwing override. The column name is the
            // ColumnNameAttribute's Name, or the property name when that attribute is absent or
            // its Name is null.
            base.WriteHeader(_propertyInfos.Select(p => p.GetCustomAttributes(true).OfType<ColumnNameAttribute>().FirstOrDefault()?.Name ?? p.Name));
        }

        public virtual void WriteValues(T value)
        {
            // Properties without a getter yield null and thus an empty cell.
            base.WriteValues(_propertyInfos.Select(p => p.CanRead ? p.GetValue(value, null) : null), _propertyFormats);
        }

        /// <summary>
        /// Headers follow the single-header rule. Calling WriteAll with writeHeader true after any
        /// header or row has been written therefore throws.
        /// </summary>
        public virtual void WriteAll(IEnumerable<T> items, bool writeHeader = true)
        {
            if (writeHeader)
            {
                WriteHeader();
            }

            foreach (var item in items)
            {
                WriteValues(item);
            }
        }
    }
}
