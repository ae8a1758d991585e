using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die Feld- und Tabellenliste, die die generierten Verwaltungsklassen als <c>StandardFieldList</c> und
    /// <c>StandardFromList</c> anbieten, und das Laden einer Zeile in dieser Reihenfolge (<c>LoadFromReader</c>).
    /// Spalten und Tabelle sind die von <see cref="ManagerBase{T}"/>: die klein geschriebenen öffentlichen Eigenschaften
    /// einfacher Typen, von <see cref="BaseObject"/> nur Id, Löschkennzeichen und Protokollfelder.
    /// </summary>
    public static class ManagerColumns<T> where T : BaseObject
    {
        private static readonly string[] baseColumns = { "Id", "Geloescht", "ErstelltVon", "ErstelltAm", "GeaendertVon", "GeaendertAm", "ErstelltVonFirmaId" };
        private static PropertyInfo[] columns;

        /// <summary>Die Tabelle: der klein geschriebene Name der Klasse direkt unter <see cref="BaseObject"/>.</summary>
        public static string TableName
        {
            get
            {
                Type type = typeof(T);
                while (type.BaseType != null && type.BaseType != typeof(BaseObject))
                    type = type.BaseType;
                return type.Name.ToLowerInvariant();
            }
        }

        /// <summary>Die Spalten der Tabelle, mit dem Tabellennamen davor, durch Kommas getrennt.</summary>
        public static string FieldList
        {
            get { return string.Join(", ", Columns.Select(p => TableName + ".\"" + p.Name.ToLowerInvariant() + "\"")); }
        }

        /// <summary>Liest die Spalten von <paramref name="offset"/> an in der Reihenfolge von <see cref="FieldList"/>.</summary>
        /// <returns>Die Stelle hinter der letzten gelesenen Spalte.</returns>
        public static int Load(DbDataReader reader, T obj, int offset)
        {
            foreach (PropertyInfo property in Columns)
            {
                if (!reader.IsDBNull(offset))
                    property.SetValue(obj, ToPropertyValue(reader.GetValue(offset), property.PropertyType));
                offset++;
            }
            return offset;
        }

        private static PropertyInfo[] Columns
        {
            get
            {
                if (columns == null)
                {
                    columns = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                        .Where(p => p.DeclaringType != typeof(BaseObject) || baseColumns.Contains(p.Name))
                        .GroupBy(p => p.Name.ToLowerInvariant())
                        .Select(g => g.First())
                        .ToArray();
                }
                return columns;
            }
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(Guid) || type == typeof(byte[]);
        }

        private static object ToPropertyValue(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ToInt64(value));
            return Convert.ChangeType(value, target);
        }
    }
}
