/*
 * Reads typed column values from data records, turning database NULL into a fallback instead of an
 * exception. The DbDataReader overloads at the top forward by ordinal or column name to
 * VallaliaSQLValues, whose NULL results their summaries state. The Read methods work on any
 * IDataRecord: each tests IsDBNull first and calls the matching typed getter only for a non-NULL
 * value, otherwise returning the caller's default.
 */
using System;
using System.Data;

namespace Vallalia.Data
{
    public static class DataRecordExtensions
    {
        /// <summary>Der Wert als long; DB null gibt 0 (wie <see cref="VallaliaSQLValues.GetLong(System.Data.Common.DbDataReader, int)"/>).</summary>
        public static long GetLong(this System.Data.Common.DbDataReader reader, int ordinal)
        {
            return VallaliaSQLValues.GetLong(reader, ordinal);
        }

        /// <summary>Der Wert der Spalte <paramref name="name"/> als long; DB null gibt 0 (abgeleitet aus den Aufrufern im BuchungBilanzManager).</summary>
        public static long GetLong(this System.Data.Common.DbDataReader reader, string name)
        {
            return VallaliaSQLValues.GetLong(reader, name);
        }

        /// <summary>Der Wert der Spalte <paramref name="name"/> als bool; DB null gibt false (abgeleitet aus den Aufrufern im BuchungBilanzManager).</summary>
        public static bool GetBoolean(this System.Data.Common.DbDataReader reader, string name)
        {
            return VallaliaSQLValues.GetBoolean(reader, name);
        }

        /// <summary>Der Wert der Spalte <paramref name="name"/> als DateTime; DB null gibt DateTime.MinValue (Aufrufer: 113 PersonenkontenSync).</summary>
        public static DateTime GetDateTime(this System.Data.Common.DbDataReader reader, string name)
        {
            return VallaliaSQLValues.GetDateTime(reader, name);
        }

        /// <summary>Der Wert als int; DB null gibt 0.</summary>
        public static int GetInt(this System.Data.Common.DbDataReader reader, int ordinal)
        {
            return VallaliaSQLValues.GetInt(reader, ordinal);
        }

        #region Read methods.

        /// <summary>
        /// Every Read method follows this pattern and converts nothing itself, so the provider's
        /// typed getter still decides whether the stored type fits, and a mismatch surfaces as that
        /// getter's exception rather than as the default. An out-of-range ordinal already fails in
        /// IsDBNull, before any getter runs.
        /// </summary>
        public static string ReadString(this IDataRecord reader, int ordinal, string defaultValue = null)
        {
            // A NULL text column returns null unless a default is passed; for example
            // ReadString(0, "-") yields "-" for NULL and the stored text otherwise.
            return !reader.IsDBNull(ordinal) ? reader.GetString(ordinal) : defaultValue;
        }

        public static bool ReadBoolean(this IDataRecord reader, int ordinal, bool defaultValue = false)
        {
            return !reader.IsDBNull(ordinal) ? reader.GetBoolean(ordinal) : defaultValue;
        }

        public static byte ReadByte(this IDataRecord reader, int ordinal, byte defaultValue = 0x00)
        {
            return !reader.IsDBNull(ordinal) ? reader.GetByte(ordinal) : defaultValue;
        }

        public static short ReadInt16(this IDataRecord reader, int ordinal, short defaultValue = 0)
        {
            return !reader.IsDBNull(ordinal) ? reader.GetInt16(ordinal) : defaultValue;
        }

        public static int ReadInt32(this IDataRecord reader, int ordinal, int defaultValue = 0)
        {
            return !reader.IsDBNull(ordinal) ? reader.GetInt32(ordinal) : defaultValue;
        }

        public static long ReadInt64(this IDataRecord reader, int ordinal, long defaultValue = 0L)
        {
            return !reader.IsDBNull(ordinal) ? reader.GetInt64(ordinal) : defaultValue;
        }

        public static float ReadFloat(this IDataRecord reader, int ordinal, float defaultValue = 0.0f)
        {
            return !reader.IsDBNull(ordinal) ? reader.GetFloat(ordinal) : defaultValue;
        }

        public static double ReadDouble(this IDataRecord reader, int ordinal, double defaultValue = 0.0d)
        {
            return !reader.IsDBNull(ordinal) ? reader.GetDouble(ordinal) : defaultValue;
        }

        public static decimal ReadDecimal(this IDataRecord reader, int ordinal, decimal defaultValue = 0.0m)
        {
            return !reader.IsDBNull(ordinal) ? reader.GetDecimal(ordinal) : defaultValue;
        }

        /// <summary>
        /// Optional parameters need compile-time constants, so new DateTime() is the form the
        /// default value must take; pass an explicit date when a NULL has to map to something else.
        /// </summary>
        public static DateTime ReadDateTime(this IDataRecord reader, int ordinal, DateTime defaultValue = new DateTime())
        {
            return !reader.IsDBNull(ordinal) ? reader.GetDateTime(ordinal) : defaultValue;
        }

        public static Guid ReadGuid(this IDataRecord reader, int ordinal, Guid defaultValue = new Guid())
        {
            return !reader.IsDBNull(ordinal) ? reader.GetGuid(ordinal) : defaultValue;
        }

        /// <summary>
        /// Unlike the scalar readers this one casts whatever GetValue returns, so the provider must
        /// already hand back a T[]; a column delivered as int[] and read with T = long throws
        /// InvalidCastException. For NULL, emptyIfNull = true gives a zero-length array and false
        /// gives null.
        /// </summary>
        public static T[] ReadArray<T>(this IDataRecord reader, int ordinal, bool emptyIfNull = false)
        {
            return !reader.IsDBNull(ordinal) ? (T[])reader.GetValue(ordinal) : (emptyIfNull ? Array.Empty<T>() : null);
        }

        #endregion
    }
}
