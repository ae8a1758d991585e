/*
 * Reads single column values from a DbDataReader or DataRow and returns a caller-chosen default
 * when the value is a database NULL; it also packs int sequences into a byte blob and back.
 * Overloads chain toward one core method per type. IDataReader variants cast with as and pass on,
 * name variants look up the ordinal with GetOrdinal, and the shorter variants supply the type's
 * zero value as default. The core method checks IsDBNull before converting the boxed value, mostly
 * with Convert, so conversion and overflow rules come from Convert. No state is kept between
 * calls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Npgsql;
using MySql.Data.MySqlClient;
using System.Windows.Forms;
using Vallalia.Diagnostics;
using System.Collections.Generic;

namespace Vallalia.Data
{
    /// <summary>
    /// Wertezugriff für IDataReader und ähnliche
    /// </summary>
    /// <remarks>
    /// Diese Klasse dient dem Wertezugriff für IDataReader und ähnliche.
    /// </remarks>
    public static class VallaliaSQLValues
    {
        /// <summary>
        /// Dient dem string-Value eines DbDataReader.
        /// </summary>
        /// <param name="reader">DbDataReader containing the desired value.</param>
        /// <param name="ordinal">The ordinal of the column.</param>
        /// <returns>String representation of the value or string.Empty if value is DBNull.</returns>
        [DebuggerNonUserCode]
        public static string GetString(IDataReader reader, int ordinal)
        {
            // The as cast yields null for an IDataReader that isn't a DbDataReader, so the core
            // overload then fails with NullReferenceException at IsDBNull instead of a cast error;
            // the other IDataReader overloads behave the same.
            return GetString(reader as DbDataReader, ordinal);
        }

        [DebuggerNonUserCode]
        public static string GetString(IDataReader reader, string name)
        {
            return GetString(reader as DbDataReader, name);
        }

        [DebuggerNonUserCode]
        public static string GetString(DbDataReader reader, int ordinal)
        {
            return GetString(reader, ordinal, string.Empty);
        }

        /// <summary>
        /// Declared with this, so reader.GetString("column") binds here; the reader's own GetString
        /// only takes an ordinal, so the string argument leaves this extension as the match.
        /// </summary>
        [DebuggerNonUserCode]
        public static string GetString(this DbDataReader reader, string name)
        {
            return GetString(reader, name, string.Empty);
        }

        [DebuggerNonUserCode]
        public static string GetString(DbDataReader reader, int ordinal, string defaultValue)
        {
            // IsDBNull is checked first because the indexer returns DBNull.Value for NULL, which
            // Convert.ToString would turn into an empty string rather than the chosen default.
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToString formats through the current culture, so a decimal 1.5 comes back as
            // "1,5" under a German culture.
            return Convert.ToString(reader[ordinal]);
        }

        /// <summary>
        /// The ordinal is looked up again on every call, and whatever GetOrdinal throws for an
        /// unknown name is not caught here.
        /// </summary>
        [DebuggerNonUserCode]
        public static string GetString(DbDataReader rd, string Fieldname, string defaultValue)
            => GetString(rd, rd.GetOrdinal(Fieldname), defaultValue);

        [DebuggerNonUserCode]
        public static string GetString(DataRow dataRow, int columnIndex)
        {
            return GetString(dataRow, columnIndex, string.Empty);
        }

        [DebuggerNonUserCode]
        public static string GetString(DataRow dataRow, string columnName)
        {
            return GetString(dataRow, columnName, string.Empty);
        }

        [DebuggerNonUserCode]
        public static string GetString(DataRow dataRow, int columnIndex, string defaultValue)
        {
            if (dataRow.IsNull(columnIndex))
                return defaultValue;
            // The DataRow overloads use the value's own ToString rather than Convert.ToString;
            // numbers are still formatted with the current culture.
            return dataRow[columnIndex].ToString();
        }

        [DebuggerNonUserCode]
        public static string GetString(DataRow dataRow, string columnName, string defaultValue)
        {
            // DataRow.IsNull with a name throws ArgumentException when the table has no such
            // column, before any conversion happens.
            if (dataRow.IsNull(columnName))
                return defaultValue;
            return dataRow[columnName].ToString();
        }

        [DebuggerNonUserCode]
        public static bool GetBoolean(IDataReader reader, int ordinal)
        {
            return GetBoolean(reader as DbDataReader, ordinal);
        }

        [DebuggerNonUserCode]
        public static bool GetBoolean(DbDataReader reader, int ordinal)
        {
            return GetBoolean(reader, ordinal, false);
        }

        [DebuggerNonUserCode]
        public static bool GetBoolean(DbDataReader reader, string name)
        {
            return GetBoolean(reader, name, false);
        }

        [DebuggerNonUserCode]
        public static bool GetBoolean(DbDataReader reader, int ordinal, bool defaultValue)
        {
            // Convert.ToBoolean accepts a bool, any number (nonzero is true, so 2 gives true) and
            // the strings "True" or "False" in any case; a string such as "1" throws
            // FormatException.
            if (!reader.IsDBNull(ordinal))
                return Convert.ToBoolean(reader[ordinal]);
            return defaultValue;
        }

        [DebuggerNonUserCode]
        public static bool GetBoolean(DbDataReader reader, string name, bool defaultValue)
        {
            return GetBoolean(reader, reader.GetOrdinal(name), defaultValue);
        }

        /// <summary>
        /// Hidden from editor completion and flagged obsolete, so each call still works but
        /// produces a compiler warning carrying the attribute's message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Achtung: PostgreSQL kennt kein byte. Datenbankstruktur auf short umstellen.")]
        public static byte GetByte(DbDataReader reader, int ordinal)
        {
            return GetByte(reader, ordinal, 0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Achtung: PostgreSQL kennt kein byte. Datenbankstruktur auf short umstellen.")]
        public static byte GetByte(DbDataReader reader, string name)
        {
            return GetByte(reader, name, 0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Achtung: PostgreSQL kennt kein byte. Datenbankstruktur auf short umstellen.")]
        public static byte GetByte(DbDataReader reader, int ordinal, byte defaultValue)
        {
            // Convert.ToByte throws OverflowException for values outside 0 to 255, for example -1
            // or 300.
            if (!reader.IsDBNull(ordinal))
                return Convert.ToByte(reader[ordinal]);
            return defaultValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Achtung: PostgreSQL kennt kein byte. Datenbankstruktur auf short umstellen.")]
        public static byte GetByte(DbDataReader reader, string name, byte defaultValue)
        {
            return GetByte(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static char GetChar(DbDataReader reader, int ordinal)
        {
            return GetChar(reader, ordinal, '\0');
        }

        [DebuggerNonUserCode]
        public static char GetChar(DbDataReader reader, string name)
        {
            return GetChar(reader, name, '\0');
        }

        [DebuggerNonUserCode]
        public static char GetChar(DbDataReader reader, int ordinal, char defaultValue)
        {
            // With the default '\0' a NULL and a stored NUL character look the same to the caller.
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToChar takes a one-character string or an integer code; a longer string such
            // as "AB" throws FormatException, and a decimal or double throws InvalidCastException.
            return Convert.ToChar(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        public static char GetChar(DbDataReader reader, string name, char defaultValue)
        {
            return GetChar(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static DateTime GetDateTime(IDataReader reader, int ordinal)
        {
            return GetDateTime(reader as DbDataReader, ordinal);
        }

        [DebuggerNonUserCode]
        public static DateTime GetDateTime(IDataReader reader, string name)
        {
            return GetDateTime(reader as DbDataReader, name);
        }

        [DebuggerNonUserCode]
        public static DateTime GetDateTime(DbDataReader reader, int ordinal)
        {
            // DateTime.MinValue stands for NULL here, and GetNullableDateTime relies on that same
            // value.
            return GetDateTime(reader, ordinal, DateTime.MinValue);
        }

        [DebuggerNonUserCode]
        public static DateTime GetDateTime(DbDataReader reader, string name)
        {
            return GetDateTime(reader, name, DateTime.MinValue);
        }

        [DebuggerNonUserCode]
        public static DateTime GetDateTime(DbDataReader reader, int ordinal, DateTime defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToDateTime returns a DateTime value as it is and parses a string with the
            // current culture's date format.
            return Convert.ToDateTime(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        public static DateTime GetDateTime(DbDataReader reader, string name, DateTime defaultValue)
        {
            return GetDateTime(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static DateTime GetDateTime(DataRow row, int columnIndex)
        {
            return GetDateTime(row, columnIndex, DateTime.MinValue);
        }

        [DebuggerNonUserCode]
        public static DateTime GetDateTime(DataRow row, int columnIndex, DateTime defaultValue)
        {
            if (row.IsNull(columnIndex))
                return defaultValue;
            return Convert.ToDateTime(row[columnIndex]);
        }

        [DebuggerNonUserCode]
        public static DateTime? GetNullableDateTime(IDataReader reader, int ordinal)
        {
            // A NULL arrives here as DateTime.MinValue, and so does a stored value equal to
            // MinValue; both come back as null, so the two cases can't be told apart.
            var temp = GetDateTime(reader, ordinal);
            if (temp == DateTime.MinValue) return null;
            return temp;
        }

        [DebuggerNonUserCode]
        public static TimeSpan GetTimeSpan(DbDataReader reader, int ordinal)
        {
            // With TimeSpan.Zero as default, a NULL and a stored zero duration read the same.
            return GetTimeSpan(reader, ordinal, TimeSpan.Zero);
        }

        [DebuggerNonUserCode]
        public static TimeSpan GetTimeSpan(DbDataReader reader, string name)
        {
            return GetTimeSpan(reader, name, TimeSpan.Zero);
        }

        [DebuggerNonUserCode]
        public static TimeSpan GetTimeSpan(DbDataReader reader, int ordinal, TimeSpan defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;

            // The switch works on the column's declared field type, not on the value, so every row
            // of a column takes the same branch.
            switch (Type.GetTypeCode(reader.GetFieldType(ordinal)))
            {
                case TypeCode.Double:
                    // The double is read as an OLE Automation date, whose integer part counts days
                    // and whose fraction is the time of day; subtracting FromOADate(0) leaves the
                    // offset as a span, so 1.5 gives one day and twelve hours.
                    return DateTime.FromOADate(reader.GetDouble(ordinal)) - DateTime.FromOADate(0);
                case TypeCode.DateTime:
                    // A DateTime is measured from midnight of the OLE Automation base day, so a
                    // time stored on that day gives just its time of day, e.g. 08:30 gives 8.5
                    // hours.
                    return reader.GetDateTime(ordinal) - DateTime.FromOADate(0);
                default:
                    // Any other field type, including those whose type code is String or Object,
                    // ends in an InvalidCastException naming the ordinal and column.
                    throw new InvalidCastException(
                        string.Format("Datenbankfeld {0}({1}) kann nicht in TimeStamp konvertiert werden.",
                        ordinal, reader.GetName(ordinal)));
            }
        }

        [DebuggerNonUserCode]
        public static TimeSpan GetTimeSpan(DbDataReader reader, string name, TimeSpan defaultValue)
        {
            return GetTimeSpan(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static decimal GetDecimal(IDataReader reader, int ordinal)
        {
            return GetDecimal(reader as DbDataReader, ordinal);
        }

        [DebuggerNonUserCode]
        public static decimal GetDecimal(DbDataReader reader, int ordinal)
        {
            return GetDecimal(reader, ordinal, decimal.Zero);
        }

        [DebuggerNonUserCode]
        public static decimal GetDecimal(DbDataReader reader, string name)
        {
            return GetDecimal(reader, name, decimal.Zero);
        }

        [DebuggerNonUserCode]
        public static decimal GetDecimal(DbDataReader reader, int ordinal, decimal defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToDecimal keeps a decimal exact, converts a double to the nearest decimal
            // and parses a string with the current culture; a double outside the decimal range
            // throws OverflowException.
            return Convert.ToDecimal(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        public static decimal GetDecimal(DbDataReader reader, string name, decimal defaultValue)
        {
            return GetDecimal(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static decimal GetDecimal(DataRow row, int columnIndex)
        {
            return GetDecimal(row, columnIndex, decimal.Zero);
        }

        [DebuggerNonUserCode]
        public static decimal GetDecimal(DataRow row, int columnIndex, decimal defaultValue)
        {
            if (row.IsNull(columnIndex))
                return defaultValue;
            return Convert.ToDecimal(row[columnIndex]);
        }

        [DebuggerNonUserCode]
        public static double GetDouble(DbDataReader reader, int ordinal)
        {
            return GetDouble(reader, ordinal, 0);
        }

        [DebuggerNonUserCode]
        public static double GetDouble(DbDataReader reader, string name)
        {
            return GetDouble(reader, name, 0);
        }

        [DebuggerNonUserCode]
        public static double GetDouble(DbDataReader reader, int ordinal, double defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            return Convert.ToDouble(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        public static double GetDouble(DbDataReader reader, string name, double defaultValue)
        {
            return GetDouble(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static double GetDouble(DataRow row, int columnIndex)
        {
            return GetDouble(row, columnIndex, 0);
        }

        [DebuggerNonUserCode]
        public static double GetDouble(DataRow row, int columnIndex, double defaultValue)
        {
            if (row.IsNull(columnIndex))
                return defaultValue;
            return Convert.ToDouble(row[columnIndex]);
        }

        [DebuggerNonUserCode]
        public static float GetFloat(DbDataReader reader, int ordinal)
        {
            return GetFloat(reader, ordinal, 0);
        }

        [DebuggerNonUserCode]
        public static float GetFloat(DbDataReader reader, string name)
        {
            return GetFloat(reader, name, 0);
        }

        [DebuggerNonUserCode]
        public static float GetFloat(DbDataReader reader, int ordinal, float defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToSingle narrows a double, so 0.1 stored as double returns the nearest
            // float, about 0.100000001.
            return Convert.ToSingle(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        public static float GetFloat(DbDataReader reader, string name, float defaultValue)
        {
            return GetFloat(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static float GetFloat(DataRow row, int columnIndex)
        {
            return GetFloat(row, columnIndex, 0);
        }

        [DebuggerNonUserCode]
        public static float GetFloat(DataRow row, int columnIndex, float defaultValue)
        {
            if (row.IsNull(columnIndex))
                return defaultValue;
            return Convert.ToSingle(row[columnIndex]);
        }

        [DebuggerNonUserCode]
        public static Guid GetGuid(DbDataReader reader, int ordinal)
        {
            return GetGuid(reader, ordinal, Guid.Empty);
        }

        [DebuggerNonUserCode]
        public static Guid GetGuid(DbDataReader reader, string name)
        {
            return GetGuid(reader, name, Guid.Empty);
        }

        [DebuggerNonUserCode]
        public static Guid GetGuid(DbDataReader reader, int ordinal, Guid defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Unlike the other core readers this calls the reader's typed GetGuid instead of
            // Convert, which has no Guid conversion, so the column must be one the provider can
            // return as a Guid.
            return reader.GetGuid(ordinal);
        }

        [DebuggerNonUserCode]
        public static Guid GetGuid(DbDataReader reader, string name, Guid defaultValue)
        {
            return GetGuid(reader, reader.GetOrdinal(name), defaultValue);
        }

        /// <summary>
        /// Declared with this, so reader.GetShort(ordinal) binds here; DbDataReader's own member
        /// for this type is named GetInt16.
        /// </summary>
        [DebuggerNonUserCode]
        public static short GetShort(this DbDataReader reader, int ordinal)
        {
            return GetShort(reader, ordinal, 0);
        }

        [DebuggerNonUserCode]
        public static short GetShort(DbDataReader reader, string name)
        {
            return GetShort(reader, name, 0);
        }

        [DebuggerNonUserCode]
        public static short GetShort(DbDataReader reader, int ordinal, short defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToInt16 throws OverflowException outside -32768 to 32767 and rounds a
            // fraction to the nearest even integer, so 2.5 gives 2 and 3.5 gives 4.
            return Convert.ToInt16(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        public static short GetShort(DbDataReader reader, string name, short defaultValue)
        {
            return GetShort(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static short GetShort(DataRow row, int columnIndex)
        {
            return GetShort(row, columnIndex, 0);
        }

        [DebuggerNonUserCode]
        public static short GetShort(DataRow row, int columnIndex, short defaultValue)
        {
            if (row.IsNull(columnIndex))
                return defaultValue;
            return Convert.ToInt16(row[columnIndex]);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static ushort GetUShort(DbDataReader reader, int ordinal)
        {
            return GetUShort(reader, ordinal, 0);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static ushort GetUShort(DbDataReader reader, string name)
        {
            return GetUShort(reader, name, 0);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static ushort GetUShort(DbDataReader reader, int ordinal, ushort defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToUInt16 rejects negatives, so -1 throws OverflowException instead of
            // wrapping to 65535.
            return Convert.ToUInt16(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static ushort GetUShort(DbDataReader reader, string name, ushort defaultValue)
        {
            return GetUShort(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static int GetInt(IDataReader reader, int ordinal)
        {
            return GetInt(reader as DbDataReader, ordinal);
        }

        [DebuggerNonUserCode]
        public static int GetInt(DbDataReader reader, int ordinal)
        {
            return GetInt(reader, ordinal, 0);
        }

        [DebuggerNonUserCode]
        public static int GetInt(DbDataReader reader, string name)
        {
            return GetInt(reader, name, 0);
        }

        [DebuggerNonUserCode]
        public static int GetInt(DbDataReader reader, int ordinal, int defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToInt32 rounds halves to even as well (7.5 gives 8, 6.5 gives 6), and a
            // bigint above 2147483647 throws OverflowException.
            return Convert.ToInt32(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        public static int GetInt(DbDataReader reader, string name, int defaultValue)
        {
            return GetInt(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        public static int GetInt(DataRow dataRow, int columnIndex)
        {
            return GetInt(dataRow, columnIndex, 0);
        }

        [DebuggerNonUserCode]
        public static int GetInt(DataRow dataRow, string columnName)
        {
            return GetInt(dataRow, columnName, 0);
        }

        [DebuggerNonUserCode]
        public static int GetInt(DataRow dataRow, int columnIndex, int defaultValue)
        {
            if (dataRow.IsNull(columnIndex))
                return defaultValue;
            return Convert.ToInt32(dataRow[columnIndex]);
        }

        [DebuggerNonUserCode]
        public static int GetInt(DataRow dataRow, string columnName, int defaultValue)
        {
            // This overload resolves the column by name inside the row rather than through an
            // ordinal, and both IsNull and the indexer look the name up.
            if (dataRow.IsNull(columnName))
                return defaultValue;
            return Convert.ToInt32(dataRow[columnName]);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static uint GetUInt(DbDataReader reader, int ordinal)
        {
            return GetUInt(reader, ordinal, 0);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static uint GetUInt(DbDataReader reader, string name)
        {
            return GetUInt(reader, name, 0);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static uint GetUInt(DbDataReader reader, int ordinal, uint defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // A negative number throws OverflowException here rather than wrapping to a large
            // unsigned value.
            return Convert.ToUInt32(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static uint GetUInt(DbDataReader reader, string name, uint defaultValue)
        {
            return GetUInt(reader, reader.GetOrdinal(name), defaultValue);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static uint GetUInt(DataRow row, int columnIndex)
        {
            return GetUInt(row, columnIndex, 0);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static uint GetUInt(DataRow row, int columnIndex, uint defaultValue)
        {
            if (row.IsNull(columnIndex))
                return defaultValue;
            return Convert.ToUInt32(row[columnIndex]);
        }

        [DebuggerNonUserCode]
        public static long GetLong(IDataReader reader, int ordinal)
        {
            return GetLong(reader as DbDataReader, ordinal);
        }

        [DebuggerNonUserCode]
        public static long GetLong(IDataReader reader, string name)
        {
            return GetLong(reader as DbDataReader, name);
        }

        [DebuggerNonUserCode]
        public static long GetLong(DbDataReader reader, int ordinal)
        {
            return GetLong(reader, ordinal, 0L);
        }

        [DebuggerNonUserCode]
        public static long GetLong(DbDataReader reader, string name)
        {
            return GetLong(reader, name, 0L);
        }

        [DebuggerNonUserCode]
        public static long GetLong(DbDataReader reader, int ordinal, long defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            return Convert.ToInt64(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        public static long GetLong(DbDataReader reader, string name, long defaultValue)
        {
            return GetLong(reader, reader.GetOrdinal(name), defaultValue);
        }

        /// <summary>
        /// Both two-argument ulong overloads are extension methods, so reader.GetULong(ordinal) and
        /// reader.GetULong("column") bind here; DbDataReader has no member of that name.
        /// </summary>
        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static ulong GetULong(this DbDataReader reader, int ordinal)
        {
            return GetULong(reader, ordinal, 0UL);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static ulong GetULong(this DbDataReader reader, string name)
        {
            return GetULong(reader, name, 0UL);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static ulong GetULong(DbDataReader reader, int ordinal, ulong defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Convert.ToUInt64 rejects negatives with OverflowException, for example a bigint -1.
            return Convert.ToUInt64(reader[ordinal]);
        }

        [DebuggerNonUserCode]
        [CLSCompliant(false)]
        public static ulong GetULong(DbDataReader reader, string name, ulong defaultValue)
        {
            return GetULong(reader, reader.GetOrdinal(name), defaultValue);
        }

        /// <summary>
        /// Dient dem object-Value eines DbDataReader.
        /// </summary>
        /// <param name="reader">DbDataReader containing the desired value.</param>
        /// <param name="ordinal">The ordinal of the column.</param>
        /// <returns>Object representation of the value or null if value is DBNull.</returns>
        [DebuggerNonUserCode]
        public static object GetValue(DbDataReader reader, int ordinal)
        {
            return GetValue(reader, ordinal, null);
        }

        [DebuggerNonUserCode]
        public static object GetValue(DbDataReader reader, string name)
        {
            return GetValue(reader, name, null);
        }

        [DebuggerNonUserCode]
        public static object GetValue(DbDataReader reader, int ordinal, object defaultValue)
        {
            if (reader.IsDBNull(ordinal))
                return defaultValue;
            // Returns the provider's boxed value unchanged, with NULL replaced by defaultValue,
            // which is null in the shorter overloads.
            return reader[ordinal];
        }

        [DebuggerNonUserCode]
        public static object GetValue(DbDataReader reader, string name, object defaultValue)
        {
            return GetValue(reader, reader.GetOrdinal(name), defaultValue);
        }

        public static int[] GetIntArrayFromBlob(DbDataReader reader, int ordinal)
        {
            // A NULL blob gives an empty array, not null.
            if (!reader.IsDBNull(ordinal))
            {
                int[] retVal;
                // The cast throws InvalidCastException unless the provider returns the column as
                // byte[].
                var temp = (byte[])reader.GetValue(ordinal);
                // Integer division drops a tail of one to three bytes: 10 bytes give 2 ints and
                // the last 2 bytes are ignored.
                retVal = new int[temp.Length / 4];
                // BitConverter reads each 4-byte group in the machine's byte order, matching what
                // IntsToByteArray writes on a machine with the same order.
                for (int i = 0; i < retVal.Length; i++) retVal[i] = BitConverter.ToInt32(temp, 4 * i);
                return retVal;
            }
            else return Array.Empty<int>();
        }

        public static byte[] IntsToByteArray(IEnumerable<int> items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            // A list is indexed in place; any other sequence is copied into a List once, so Count
            // and the indexer don't enumerate it repeatedly.
            var its = items as IList<int> ?? new List<int>(items);
            // An empty sequence gives an empty array, which GetIntArrayFromBlob reads back as an
            // empty int array.
            if (its.Count == 0) return Array.Empty<byte>();
            var retVal = new byte[its.Count * 4];
            // Each int fills 4 bytes at offset 4*i, so on a little-endian machine [1, 256] becomes
            // 01 00 00 00 00 01 00 00.
            for (int i = 0; i < its.Count; i++) BitConverter.GetBytes(its[i]).CopyTo(retVal, 4 * i);
            return retVal;
        }
    }
}
