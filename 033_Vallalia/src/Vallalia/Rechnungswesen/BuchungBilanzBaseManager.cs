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

        /// <summary>Die Spalten der Buchung, wie sie <see cref="ManagerBase{T}"/> speichert, die Id zuerst.</summary>
        private static PropertyInfo[] StandardFields
        {
            get
            {
                if (standardFields == null)
                    standardFields = GetColumns(typeof(BuchungBilanzBase)).OrderBy(p => p.Name == "Id" ? 0 : 1).ToArray();
                return standardFields;
            }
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
                if (value != null && !(value is DBNull))
                    fields[i].SetValue(buchung, ToPropertyValue(value, fields[i].PropertyType));
            }
            buchung.EndInit();
            buchung.Changed = false;
        }
    }
}
