using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Datenzugriff der Rechnungswesen-Buchungen (Tabelle buchungbilanzbase). Neben dem Laden und Speichern der Basis
    /// liefert er die Spaltenliste und das Einlesen einer Zeile für die von Hand geschriebenen Abfragen.
    /// </summary>
    public class BuchungBilanzBaseManager : ManagerBase<BuchungBilanzBase>
    {
        private static PropertyInfo[] standardFields;

        public BuchungBilanzBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BuchungBilanzBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BuchungBilanzBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Tabelle der Buchungen, wie sie in FROM-Klauseln steht.</summary>
        public static string StandardFromList
        {
            get { return "buchungbilanzbase"; }
        }

        /// <summary>
        /// Die gespeicherten Spalten einer Buchung, mit der Tabelle davor, in der Reihenfolge, in der
        /// <see cref="LoadFromReader(DbDataReader, BuchungBilanzBase, int)"/> sie liest.
        /// </summary>
        public static string StandardFieldList
        {
            get { return string.Join(", ", StandardFields.Select(p => StandardFromList + "." + p.Name.ToLowerInvariant())); }
        }

        /// <summary>
        /// Die Spalten der Buchung: ihre öffentlichen les- und schreibbaren Eigenschaften einfacher Typen, von
        /// <see cref="BaseObject"/> nur Id, Löschkennzeichen und Protokollfelder (wie sie <see cref="ManagerBase{T}"/> speichert).
        /// </summary>
        private static PropertyInfo[] StandardFields
        {
            get
            {
                if (standardFields == null)
                {
                    string[] baseColumns = { "Id", "Geloescht", "ErstelltVon", "ErstelltAm", "GeaendertVon", "GeaendertAm", "ErstelltVonFirmaId" };
                    standardFields = typeof(BuchungBilanzBase).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                        .Where(p => p.DeclaringType != typeof(BaseObject) || baseColumns.Contains(p.Name))
                        .OrderBy(p => p.Name == "Id" ? 0 : 1)
                        .ToArray();
                }
                return standardFields;
            }
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(Guid) || type == typeof(byte[]);
        }

        /// <summary>Liest die Spalten von <see cref="StandardFieldList"/> ab der ersten Spalte in die Buchung.</summary>
        public static void LoadFromReader(DbDataReader reader, BuchungBilanzBase buchung)
        {
            LoadFromReader(reader, buchung, 0);
        }

        /// <summary>
        /// Liest die Spalten von <see cref="StandardFieldList"/>, die ab <paramref name="startIndex"/> im Ergebnis stehen,
        /// in die Buchung; danach gilt sie als unverändert.
        /// </summary>
        public static void LoadFromReader(DbDataReader reader, BuchungBilanzBase buchung, int startIndex)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            PropertyInfo[] fields = StandardFields;
            buchung.BeginInit();
            for (int i = 0; i < fields.Length; i++)
            {
                object value = reader.GetValue(startIndex + i);
                if (value == null || value is DBNull)
                    continue;
                Type target = Nullable.GetUnderlyingType(fields[i].PropertyType) ?? fields[i].PropertyType;
                if (target.IsEnum)
                    value = Enum.ToObject(target, Convert.ToInt64(value));
                else if (!target.IsInstanceOfType(value))
                    value = Convert.ChangeType(value, target);
                fields[i].SetValue(buchung, value);
            }
            buchung.EndInit();
            buchung.Changed = false;
        }
    }
}
