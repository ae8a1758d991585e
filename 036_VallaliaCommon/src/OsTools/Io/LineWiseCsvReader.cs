/*
 * Reads delimited text records through LineWiseCsvReaderBase and hands them out either as raw
 * string arrays or as new instances of T filled through reflection. When constructed, the generic
 * reader collects T's public properties with their column name, format and boolean spellings taken
 * from attributes. It then fixes how cell positions map to properties, either by position or by
 * matching a header row. Read converts each cell according to the property's type code, and
 * ReadAll repeats Read until it returns null. CheckHeaders compares the stored headers with the
 * property list, and CvsTools handles the remaining types through TypeDescriptor.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Attributes;
using Vallalia.Common.OsTools.Collections;

#endregion

namespace Vallalia.Common.OsTools.Io
{
  using Math = global::System.Math;
  // --- Variante 1: ohne übliche Netzwerk ---
  // CSV
  // Trennzeichen: "," EN,"LooStd", "3" 
  // 
  // --- Variante 2: üblich in Deutschland - Aktuell für VALLALIA ---
  // CSV (Excel 2010)
  // Trennzeichen: ";" DE,"LooStd";"3"

  /// <summary>
  ///   Der Umgang mit CSV-Dateien, welche mit Excel 2010 (Deutschland) erstellt wurden.
  ///   <para />
  ///   Zeilenumbruch \r\n muss nach einem Textfeld stehen.
  /// </summary>
  [PublicAPI]
  public class LineWiseCsvReader<T> : LineWiseCsvReaderBase where T : class, new()
  {
    /// <summary>
    /// One entry per public property of T, in reflection order; stays null when T is string[], and
    /// Read, ReadAll and CheckHeaders depend on that null to tell the raw mode apart. BoolStrings
    /// is non-null only for bool or bool? properties that carry at least one
    /// ColumnBoolValueAttribute.
    /// </summary>
    List<(PropertyInfo Pi, string Name, string Format, List<(string True, string False)>
    BoolStrings)> _propertyInfos;
    /// <summary>
    /// Indexed by cell position within a record; each value is an index into _propertyInfos, or -1
    /// for a column that matches no property. Stays null in string[] mode.
    /// </summary>
    readonly int[] _mappedColumns;

    #region public

    /// <param name="cultureInfo">Der IFormProvider für die Formatierung von Zahlen und Datumsangaben.</param>
    public LineWiseCsvReader(string fileName, CultureInfo cultureInfo = null, Encoding encoding = null,
      string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null, bool useHeaders = false)
      : base(fileName, cultureInfo, encoding, cellDelimiter, textDelimiter, recordDelimiter)
    {
      //Initial prüfen
      if (typeof(T) == typeof(string[]))
        return;

      // Returning early for string[] leaves _propertyInfos and _mappedColumns null; any other
      // enumerable T, such as a List<int>, is rejected here before reflection runs.
      if (typeof(IEnumerable).IsAssignableFrom(typeof(T)))
        throw new InvalidOperationException("T kann eine schicke Klasse oder string[] sein, aber kein sonstiger Aufzählungstyp");

      // A property is kept unless one of its attributes is an IgnoreAttribute whose Ignore is
      // true, so an IgnoreAttribute with Ignore false does not exclude it.
      _propertyInfos = typeof(T).GetProperties()
        .Where(p => p.GetCustomAttributes(true).All(a => !(a is IgnoreAttribute attribute) || !attribute.Ignore))
        .Select(pi =>
        {
          // Only the first ColumnNameAttribute supplies the stored name; MapColumns, however,
          // accepts any of them when matching headers.
          string name = pi.GetCustomAttributes(typeof(ColumnNameAttribute), true).OfType<ColumnNameAttribute>().FirstOrDefault()?.Name ?? pi.Name;
          string format = pi.GetCustomAttributes(typeof(ColumnFormatAttribute), true).OfType<ColumnFormatAttribute>().FirstOrDefault()?.Format;

          // Unwrapping Nullable lets bool and bool? properties share the same custom true/false
          // spellings.
          if (Type.GetTypeCode(Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType) != TypeCode.Boolean)
            return (pi, name, format, null);

          var attributes = pi.GetCustomAttributes(typeof(ColumnBoolValueAttribute), true);
          // Each ColumnBoolValueAttribute adds one (true, false) pair, and Read accepts a match
          // against any of the pairs.
          return attributes.Length == 0
            ? (pi, name, format, null)
            : (pi, name, format, attributes.OfType<ColumnBoolValueAttribute>().Select(b => (b.TrueValue, b.FalseValue)).ToList());
        }).ToList();

      // Both flags are set before the optional header row is read on the following line, so they
      // are already in force for that first record.
      TrimValues = true;
      EmptyValuesAsNull = true;

      // With useHeaders the first record is consumed as headers and mapped by name; otherwise the
      // map is built from a RangeEx that starts at 0, is bounded by the property count with the
      // test c < u and steps by i + 1, which assigns columns by position.
      _mappedColumns = useHeaders ? MapColumns(ReadHeaders()) : new RangeEx<int>(0, _propertyInfos.Count, (c, u) => c < u, i => i + 1).ToArray();
    }

    /// <param name="cultureInfo">Der IFormProvider für die Formatierung von Zahlen und Datumsangaben.</param>
    public LineWiseCsvReader(StreamReader streamReader, CultureInfo cultureInfo = null,
      string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null, bool useHeaders = false)
      : base(streamReader, cultureInfo, cellDelimiter, textDelimiter, recordDelimiter)
    {
      //Initial prüfen
      if (typeof(T) == typeof(string[]))
        return;

      if (typeof(IEnumerable).IsAssignableFrom(typeof(T)))
        throw new InvalidOperationException("T kann eine schicke Klasse oder string[] sein, aber kein sonstiger Aufzählungstyp");

      // Mirrors the file-based constructor step for step, so any change to property discovery or
      // column mapping has to be made in both places.
      _propertyInfos = typeof(T).GetProperties()
        .Where(p => p.GetCustomAttributes(true).All(a => !(a is IgnoreAttribute attribute) || !attribute.Ignore))
        .Select(pi =>
        {
          string name = pi.GetCustomAttributes(typeof(ColumnNameAttribute), true).OfType<ColumnNameAttribute>().FirstOrDefault()?.Name ?? pi.Name;
          string format = pi.GetCustomAttributes(typeof(ColumnFormatAttribute), true).OfType<ColumnFormatAttribute>().FirstOrDefault()?.Format;

          if (Type.GetTypeCode(Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType) != TypeCode.Boolean)
            return (pi, name, format, null);

          var attributes = pi.GetCustomAttributes(typeof(ColumnBoolValueAttribute), true);
          return attributes.Length == 0
            ? (pi, name, format, null)
            : (pi, name, format, attributes.OfType<ColumnBoolValueAttribute>().Select(b => (b.TrueValue, b.FalseValue)).ToList());
        }).ToList();

      TrimValues = true;
      EmptyValuesAsNull = true;

      _mappedColumns = useHeaders ? MapColumns(ReadHeaders()) : new RangeEx<int>(0, _propertyInfos.Count, (c, u) => c < u, i => i + 1).ToArray();
    }
    /// <summary>
    /// Builds one slot per header cell and fills it with the matching property index, comparing
    /// case-insensitively against the property's ColumnName attributes when it has any and against
    /// the property name otherwise. Example: headers ["ID", "Extra", "name"] with properties Id and
    /// Name give [0, -1, 1].
    /// </summary>
    int[] MapColumns(string[] readHeaders)
    {
      var x = new int[readHeaders.Length];

      for (int i = 0; i < readHeaders.Length; i++)
      {
        string header = readHeaders[i];
        // When no property matches, FirstOrDefault returns the default tuple, whose Pi is null;
        // the next line checks Pi, which is why a missing match turns into -1.
        var getter = _propertyInfos.FirstOrDefault(p =>
        {
          var names = p.Pi.GetCustomAttributes(true).OfType<ColumnNameAttribute>().ToList();
          return names.Any() ? names.Any(a => string.Equals(a.Name, header, StringComparison.OrdinalIgnoreCase)) : string.Equals(p.Pi.Name, header, StringComparison.OrdinalIgnoreCase);
        });
        // IndexOf finds the same tuple instance again; if two headers match one property, both
        // columns point to it and the later column's value overwrites the earlier one in Read.
        x[i] = getter.Pi != null ? _propertyInfos.IndexOf(getter) : -1;
      }

      return x;
    }

    /// <summary>
    ///   Definiert einen LineWiseCsvReader für das Sonderformat VALLALIA-CSV.
    /// </summary>
    public static LineWiseCsvReader<T> VallaliaCsvReade(StreamReader source) => new LineWiseCsvReader<T>(source, CultureInfo.GetCultureInfo("de-DE"), ";", "\"", "\r\n") { _isVallaliaCsv = true };

    /// <summary>
    ///   Definiert einen LineWiseCsvReader für das Sonderformat VALLALIA-CSV.
    /// </summary>
    public static LineWiseCsvReader<T> VallaliaCsvReader(string fileName) => new LineWiseCsvReader<T>(fileName, CultureInfo.GetCultureInfo("de-DE"), Encoding.Default, ";", "\"", "\r\n")
    {
      _isVallaliaCsv = true
    };

    /// <summary>
    ///   Liest die Spaltenüberschriften des CSV.
    /// </summary>
    public string[] ReadHeaders()
    {
      // Headers can be read only once, and only in place of the next data record; a reader built
      // with useHeaders has already called this method, so a second call throws.
      if (_hasReadHeaders)
        throw new InvalidOperationException($"Header können nur einmal gelesen werden Zeile {_line}");

      _hasReadHeaders = true;
      // The headers are kept in _headers because CheckHeaders reads them from there.
      return _headers = ReadStringArray();
    }

    bool _hasReadHeaders;
    string[] _headers;

    /// <summary>
    /// Returns null once the base reader yields null or an empty record. Only the first min(record
    /// length, map length) cells are used, so extra cells are ignored and any property without a
    /// cell keeps the value it got from new T().
    /// </summary>
    public virtual T Read()
    {
      if (_propertyInfos == null)
        return (T)(object)ReadStringArray();
      var line = ReadStringArray();
      // parse records
      if (line == null || line.Length == 0)
        return null;

      T result = new T();
      for (int i = 0; i < Math.Min(line.Length, _mappedColumns.Length); i++)
        try
        {
          // Columns that matched no header are skipped without raising an error.
          if (_mappedColumns[i] < 0)
            continue;
          var setter = _propertyInfos[_mappedColumns[i]];
          // Empty cells and read-only properties are skipped, so such properties keep their
          // default values instead of being set to null.
          if (!setter.Pi.CanWrite || string.IsNullOrEmpty(line[i]))
            continue;
          // Check for nullable types
          if (Nullable.GetUnderlyingType(setter.Pi.PropertyType) == null)
            // Typisierungsinformation setzen
            switch (Type.GetTypeCode(setter.Pi.PropertyType))
            {
              // The integer cases call Parse without the reader's CultureInfo, whereas the
              // floating-point, decimal and date cases below pass it.
              case TypeCode.Int16:
                setter.Pi.SetValue(result, short.Parse(line[i]), null);
                break;
              case TypeCode.UInt16:
                setter.Pi.SetValue(result, ushort.Parse(line[i]), null);
                break;
              case TypeCode.Int32:
                setter.Pi.SetValue(result, int.Parse(line[i]), null);
                break;
              case TypeCode.UInt32:
                setter.Pi.SetValue(result, uint.Parse(line[i]), null);
                break;
              case TypeCode.Int64:
                setter.Pi.SetValue(result, long.Parse(line[i]), null);
                break;
              case TypeCode.UInt64:
                setter.Pi.SetValue(result, ulong.Parse(line[i]), null);
                break;
              case TypeCode.Single:
                // float.Parse uses its default number styles, which also allow group separators;
                // double and decimal use NumberStyles.Float. With de-DE, "1,5" parses as 1.5.
                setter.Pi.SetValue(result, float.Parse(line[i], CultureInfo), null);
                break;
              case TypeCode.Double:
                setter.Pi.SetValue(result, double.Parse(line[i], NumberStyles.Float, CultureInfo), null);
                break;
              case TypeCode.Decimal:
                setter.Pi.SetValue(result, decimal.Parse(line[i], NumberStyles.Float, CultureInfo), null);
                break;
              case TypeCode.Boolean:
                // The true spellings are checked before the false ones, so a string listed as both
                // gives true. The comparison is exact and case-sensitive, whereas bool.Parse
                // without attributes accepts "True" or "false" in any case.
                if (setter.BoolStrings != null)
                {
                  if (setter.BoolStrings.Any(v => line[i] == v.True))
                    setter.Pi.SetValue(result, true, null);
                  else if (setter.BoolStrings.Any(v => line[i] == v.False))
                    setter.Pi.SetValue(result, false, null);
                  else
                    throw new FormatException($"No {nameof(ColumnBoolValueAttribute)} matched the Value {line[i]}");
                }
                else
                  setter.Pi.SetValue(result, bool.Parse(line[i]), null);
                break;
              case TypeCode.DateTime:
                // Without a ColumnFormat the cell is parsed leniently under the reader's culture,
                // treating it as local time; with a format it must match that pattern exactly.
                setter.Pi.SetValue(result, string.IsNullOrEmpty(setter.Format) ? DateTime.Parse(line[i], CultureInfo, DateTimeStyles.AssumeLocal) : DateTime.ParseExact(line[i], setter.Format, CultureInfo), null);
                break;
              case TypeCode.String:
                // Strings sind eigentlich auch ohne die Typkennung, der Performance wegen drinnen
                setter.Pi.SetValue(result, line[i], null);
                break;
              default:
                // Any other type, such as an enum or a Guid, goes through its TypeDescriptor
                // converter with the invariant culture, not the reader's culture.
                setter.Pi.SetValue(result, setter.Pi.PropertyType.ConvertFromString(line[i]), null);
                break;
            }
          else
            switch (Type.GetTypeCode(Nullable.GetUnderlyingType(setter.Pi.PropertyType)))
            {
              case TypeCode.Int16:
                setter.Pi.SetValue(result, short.Parse(line[i]), null);
                break;
              case TypeCode.UInt16:
                setter.Pi.SetValue(result, ushort.Parse(line[i]), null);
                break;
              case TypeCode.Int32:
                setter.Pi.SetValue(result, int.Parse(line[i]), null);
                break;
              case TypeCode.UInt32:
                setter.Pi.SetValue(result, uint.Parse(line[i]), null);
                break;
              case TypeCode.Int64:
                setter.Pi.SetValue(result, long.Parse(line[i]), null);
                break;
              case TypeCode.UInt64:
                setter.Pi.SetValue(result, ulong.Parse(line[i]), null);
                break;
              case TypeCode.Single:
                setter.Pi.SetValue(result, float.Parse(line[i], CultureInfo), null);
                break;
              case TypeCode.Double:
                setter.Pi.SetValue(result, double.Parse(line[i], NumberStyles.Float, CultureInfo), null);
                break;
              case TypeCode.Decimal:
                setter.Pi.SetValue(result, decimal.Parse(line[i], NumberStyles.Float, CultureInfo), null);
                break;
              case TypeCode.Boolean:
                if (setter.BoolStrings != null)
                  if (setter.BoolStrings.Any(v => line[i] == v.True))
                    setter.Pi.SetValue(result, true, null);
                  else if (setter.BoolStrings.Any(v => line[i] == v.False))
                    setter.Pi.SetValue(result, false, null);
                  else
                    throw new FormatException($"No {nameof(ColumnBoolValueAttribute)} matched the Value {line[i]}");
                else
                  setter.Pi.SetValue(result, bool.Parse(line[i]), null);
                break;
              case TypeCode.DateTime:
                setter.Pi.SetValue(result, string.IsNullOrEmpty(setter.Format) ? DateTime.Parse(line[i], CultureInfo, DateTimeStyles.AssumeLocal) : DateTime.ParseExact(line[i], setter.Format, CultureInfo), null);
                break;
              case TypeCode.String:
                // Strings sind eigentlich auch ohne die Typkennung, der Performance wegen drinnen
                setter.Pi.SetValue(result, line[i], null);
                break;
              default:
                // Here the Nullable type itself is passed to the converter lookup, which gives the
                // framework's NullableConverter for the underlying type.
                setter.Pi.SetValue(result, setter.Pi.PropertyType.ConvertFromString(line[i]), null);
                break;
            }
          // if a PropertyInfo throws an exception, then it's likely a property with no setter or a mismatched data type
        }
        catch (Exception ex)
        {
          // Reports the column 1-based and the row as the base class's _line minus one, and keeps
          // the original parse error as the inner exception.
          throw new DataException($"Fehler beim Interpretieren in Zeile {_line - 1}, Spalte {i + 1}: \"{line[i]}\"", ex);
        }

      return result;
    }

    /// <summary>
    /// A lazy iterator that ends at the first null from Read, so in typed mode an empty record also
    /// ends the enumeration even if more records follow it.
    /// </summary>
    public virtual IEnumerable<T> ReadAll()
    {
      if (_propertyInfos == null)
        foreach (var row in ReadAllReadStringArray())
          yield return (T)(object)row;
      else
      {
        T t;
        while ((t = Read()) != null)
          yield return t;
      }
    }

    /// <summary>
    /// Relies on _headers, so ReadHeaders, directly or through useHeaders, must have run first.
    /// Example: headers ["Id", "Extra"] with properties Id and Name log ("Extra", no property) and
    /// ("Name", no column).
    /// </summary>
    public List<(string Header, string Description)> CheckHeaders(bool checkMissingProperties = true, bool checkMissingColumns = true)
    {
      var log = new List<(string Header, string Description)>();

      if (checkMissingProperties)
      {
        // Blank header cells are ignored; every other header must equal some property's stored
        // column name, ignoring case.
        foreach (string header in _headers.Where(h => !string.IsNullOrEmpty(h?.Trim())))
          if (!_propertyInfos.Any(pi => pi.Name.Equals(header, StringComparison.OrdinalIgnoreCase)))
            log.Add((header, "Keine Eigenschaft " + header + " in Typ " + typeof(T).Name + " definiert"));
      }

      if (checkMissingColumns)
      {
        // Item2 is the stored column name, so a property is reported as missing when no header
        // matches it, ignoring case.
        foreach (var propertyInfo in this._propertyInfos)
          if (!_headers.Any(h => propertyInfo.Item2.Equals(h, StringComparison.OrdinalIgnoreCase)))
            log.Add((propertyInfo.Item2, "Keine Spalte " + propertyInfo.Item2 + " in Datei definiert"));
      }

      return log;
    }

    #endregion
  }

  /// <summary>
  /// Untyped counterpart of the generic reader that only passes raw string arrays on from the base
  /// class.
  /// </summary>
  [PublicAPI]
  public class LineWiseCsvReader : LineWiseCsvReaderBase
  {
    #region Fields and Properties

    #endregion

    #region public

    /// <param name="cultureInfo">Der IFormProvider für die Formatierung von Zahlen und Datumsangaben.</param>
    public LineWiseCsvReader(string fileName, CultureInfo cultureInfo = null, Encoding encoding = null,
      string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null)
      : base(fileName, cultureInfo, encoding, cellDelimiter, textDelimiter, recordDelimiter)
    {
    }

    /// <param name="cultureInfo">Der IFormProvider für die Formatierung von Zahlen und Datumsangaben.</param>
    public LineWiseCsvReader(StreamReader streamReader, CultureInfo cultureInfo = null,
      string cellDelimiter = null, string textDelimiter = null, string recordDelimiter = null)
      : base(streamReader, cultureInfo, cellDelimiter, textDelimiter, recordDelimiter)
    {
    }

    #endregion

    #region public

    /// <summary>
    ///   Definiert einen LineWiseCsvReader für das Sonderformat VALLALIA-CSV.
    /// </summary>
    public static LineWiseCsvReader VallaliaCsvReader(StreamReader source) => new LineWiseCsvReader(source, CultureInfo.GetCultureInfo("de-DE"), ";", "\"", "\r\n") { _isVallaliaCsv = true };

    /// <summary>
    ///   Definiert einen LineWiseCsvReader für das Sonderformat VALLALIA-CSV.
    /// </summary>
    public static LineWiseCsvReader VallaliaCsvReader(string fileName) => new LineWiseCsvReader(fileName, CultureInfo.GetCultureInfo("de-DE"),Encoding.Default, ";", "\"", "\r\n")
    {
      _isVallaliaCsv = true
    };

    /// <summary>
    /// Returns the next record's cells as they come from the base reader, with no type conversion.
    /// </summary>
    public string[] Read() => ReadStringArray();

    /// <summary>
    /// Passes the base class's enumeration of all remaining records through unchanged.
    /// </summary>
    public IEnumerable<string[]> ReadAll() => ReadAllReadStringArray();

    #endregion
  }
  /// <summary>
  /// Extension helpers that convert between strings and values through the type's TypeDescriptor
  /// converter.
  /// </summary>
  static class CvsTools
  {
    /// <summary>
    /// Throws NotSupportedException when the type's converter cannot read strings; otherwise it
    /// parses with the invariant culture, whatever culture the reader was given.
    /// </summary>
    public static object ConvertFromString(this Type type, string stringValue)
    {
      var converter = TypeDescriptor.GetConverter(type);

      if (!converter.CanConvertFrom(typeof(string)))
        throw new NotSupportedException($"Der TypeConverter {converter.GetType()} kann String nicht nach {type}.");

      return converter.ConvertFromInvariantString(stringValue);
    }

    /// <summary>
    /// The reverse of ConvertFromString: it throws if the converter cannot write strings and
    /// formats the value with the invariant culture.
    /// </summary>
    public static string ConvertToString(this Type type, object obj)
    {
      var converter = TypeDescriptor.GetConverter(type);

      if (!converter.CanConvertTo(typeof(string)))
        throw new NotSupportedException($"Der TypeConverter {converter.GetType()} kann {type} nicht nach String.");

      return converter.ConvertToInvariantString(obj);
    }
  }
}
