/*
 * Reads a column of the current row of a DbDataReader by ordinal and turns database NULL into a
 * caller-chosen default instead of an exception. Every method first checks IsDBNull at that
 * ordinal and only then calls the matching typed getter, so the column's stored type must suit the
 * method picked.
 */
using System;
using System.Data.Common;

namespace Vallalia.Data
{
    static class DbDataReaderExtensions
    {
        /// <summary>
        /// With no default given, a NULL column yields null, so callers must still handle null
        /// strings.
        /// </summary>
        public static string ReadString(this DbDataReader reader, int ordinal, string defaultValue = null)
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetString(ordinal);
        }

        /// <summary>
        /// A NULL column becomes false unless a default is passed, so NULL and a stored false then
        /// look the same.
        /// </summary>
        public static bool ReadBoolean(this DbDataReader reader, int ordinal, bool defaultValue = false)
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetBoolean(ordinal);
        }

        public static int ReadInt32(this DbDataReader reader, int ordinal, int defaultValue = 0)
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetInt32(ordinal);
        }

        public static long ReadInt64(this DbDataReader reader, int ordinal, long defaultValue = 0)
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetInt64(ordinal);
        }

        /// <summary>
        /// Without a default, a NULL date comes back as DateTime.MinValue, which callers can test
        /// for.
        /// </summary>
        public static DateTime ReadDateTime(this DbDataReader reader, int ordinal, DateTime defaultValue = default(DateTime))
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetDateTime(ordinal);
        }

        public static decimal ReadDecimal(this DbDataReader reader, int ordinal, decimal defaultValue = default(decimal))
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetDecimal(ordinal);
        }

        public static byte ReadByte(this DbDataReader reader, int ordinal, byte defaultValue = default(byte))
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetByte(ordinal);
        }

        public static double ReadDouble(this DbDataReader reader, int ordinal, double defaultValue = default(double))
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetDouble(ordinal);
        }

        /// <summary>
        /// For example, a NULL column read with defaultValue 1.5f returns 1.5f, while a non-null
        /// value comes straight from GetFloat.
        /// </summary>
        public static float ReadFloat(this DbDataReader reader, int ordinal, float defaultValue = default(float))
        {
            return reader.IsDBNull(ordinal) ? defaultValue : reader.GetFloat(ordinal);
        }
    }
}
