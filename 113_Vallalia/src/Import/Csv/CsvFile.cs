using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Vallalia.Import.Csv
{
    /// <summary>
    /// Klasse um eine CSV-Datei zu lesen.
    /// </summary>
    public sealed class CsvFile
    {
        /// <summary>
        /// Whole file is read in the constructor; later calls only read these collections.
        /// </summary>
        private readonly string fileName;
        private readonly SortedDictionary<int, CsvRow> rows;
        private readonly SortedDictionary<int, CsvColumn> columns;
        /// <summary>
        /// Values go by (row, column); every data row has one entry per header column, so the
        /// indexer works for all in-range pairs.
        /// </summary>
        private readonly Dictionary<CsvCellKey, string> values;
        /// <summary>
        /// Cache for AllCellsNumeric, filled the first time each column is asked for.
        /// </summary>
        private readonly Dictionary<int, bool> columnCellsAllNumeric;

        /// <summary>
        /// Führt die Grundinitialisierung durch.
        /// </summary>
        private CsvFile()
        {
            rows = new SortedDictionary<int, CsvRow>();
            columns = new SortedDictionary<int, CsvColumn>();
            values = new Dictionary<CsvCellKey, string>();
            columnCellsAllNumeric = new Dictionary<int, bool>();
        }

        /// <summary>
        /// Erstellt ein neue Instanz.
        /// </summary>
        /// <param name="fileName">Die zu lesende CSV-Datei.</param>
        public CsvFile(string fileName) : this()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Keine Datei angegeben.", nameof(fileName));
            }
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Die angegebene Datei existiert nicht.", fileName);
            }
            this.fileName = fileName;

            // Reading in the constructor means an instance either holds the whole file or the
            // constructor threw.
            ReadFile();
        }

        /// <summary>
        /// Gibt den Dateinamen zurück.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
        }

        /// <summary>
        /// Gibt die Anzahl der Datenzeilen zurück.
        /// </summary>
        public int RowCount
        {
            get
            {
                return rows.Count;
            }
        }

        /// <summary>
        /// Gibt die Anzahl der Datenspalten zurück.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return columns.Count;
            }
        }

        /// <summary>
        /// Gibt die Datenzeilen zurück.
        /// </summary>
        public IEnumerable<CsvRow> Rows
        {
            get
            {
                return rows.Values;
            }
        }

        /// <summary>
        /// Gibt die Datenspalten zurück.
        /// </summary>
        public IEnumerable<CsvColumn> Columns
        {
            get
            {
                return columns.Values;
            }
        }

        /// <summary>
        /// Gibt einen Zellwert zurück.
        /// </summary>
        /// <param name="rowIndex">Die Zeilenindex.</param>
        /// <param name="columnIndex">Die Spaltenindex.</param>
        /// <returns>Der Zellwert.</returns>
        public string this[int rowIndex, int columnIndex]
        {
            get
            {
                return values[new CsvCellKey(rowIndex, columnIndex)];
            }
        }

        /// <summary>
        /// Liest die Datei ein.
        /// </summary>
        private void ReadFile()
        {
            // Encoding.Default is the system ANSI code page, so files in another encoding lose
            // characters.
            using (TextFieldParser csvParser = new TextFieldParser(FileName, Encoding.Default))
            {
                csvParser.SetDelimiters(";");

                // An empty file gives zero columns and zero rows, not an error.
                if (!csvParser.EndOfData)
                {
                    string[] newRow = csvParser.ReadFields();
                    // The first record is the header: its field count fixes ColumnCount for all
                    // rows.
                    for (int i = 0; i < newRow.Length; i++)
                    {
                        columns.Add(i, new CsvColumn(i, newRow[i]));
                    }

                    while (!csvParser.EndOfData)
                    {
                        newRow = csvParser.ReadFields();
                        // Row indices are sequential from 0 and count data rows only, so the
                        // header row is not row 0.
                        CsvRow row = new CsvRow(rows.Count);
                        rows.Add(row.Index, row);
                        // Rows longer than the header lose their extra fields; shorter rows get
                        // empty strings, so every cell key is present.
                        for (int i = 0; i < columns.Count; i++)
                        {
                            values.Add(new CsvCellKey(row.Index, i), i < newRow.Length ? newRow[i] : string.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Liest das Spaltenobjekt.
        /// </summary>
        /// <param name="columnIndex">Der Index.</param>
        /// <param name="column">Das Spaltenobjekt.</param>
        /// <returns>True wenn vorhanden.</returns>
        internal bool TryGetColumn(int columnIndex, out CsvColumn column)
        {
            return columns.TryGetValue(columnIndex, out column);
        }

        /// <summary>
        /// Gibt true zurück, wenn alle Zellen mit Daten numerisch sind.
        /// </summary>
        /// <param name="columnIndex">Der Index.</param>
        /// <returns>True wenn alle Zellwerte numerisch sind.</returns>
        internal bool AllCellsNumeric(int columnIndex)
        {
            // Cached result, so a new check needs a new CsvFile.
            if (columnCellsAllNumeric.TryGetValue(columnIndex, out bool result))
            {
                return result;
            }
            result = true;
            for (int i = 0; i < RowCount; i++)
            {
                string cell = this[i, columnIndex];
                // Empty cells are skipped; a column with only empty cells counts as numeric.
                if (!string.IsNullOrEmpty(cell))
                {
                    // decimal.TryParse uses the current culture, so "1,5" is numeric under German
                    // settings and not under invariant ones.
                    if (!decimal.TryParse(cell, out decimal localdec))
                    {
                        result = false;
                        break;
                    }
                    else
                    if (DateTime.TryParseExact(cell, new string[] { "dd.MM.yy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out DateTime localdat))
                    {
                        result = false;
                        break;
                    }
                }
            }
            // The result is added only once per column, so a second Add for the same key never
            // happens.
            columnCellsAllNumeric.Add(columnIndex, result);
            return result;
        }

        /// <summary>
        /// Klasse um eine Datenzeile zu erfassen.
        /// </summary>
        public sealed class CsvRow
        {
            private readonly int index;

            /// <summary>
            /// Erstellt ein neues Objekt. (Nur intern).
            /// </summary>
            /// <param name="index">Der Index.</param>
            internal CsvRow(int index)
            {
                this.index = index;
            }

            /// <summary>
            /// Gibt den Index zurück.
            /// </summary>
            public int Index
            {
                get
                {
                    return index;
                }
            }
        }

        /// <summary>
        /// Klasse um eine Datenspaltenbezeichnung zu erfassen.
        /// </summary>
        [DebuggerDisplay("{Index} - {Bezeichnung}")]
        public sealed class CsvColumn
        {
            private readonly int index;
            private readonly string bezeichnung;

            /// <summary>
            /// Erstellt ein neues Objekt. (Nur intern).
            /// </summary>
            /// <param name="index">Der Index.</param>
            /// <param name="bezeichnung">Die Bezeichnung.</param>
            internal CsvColumn(int index, string bezeichnung)
            {
                this.index = index;
                this.bezeichnung = bezeichnung;
            }

            /// <summary>
            /// Gibt den Index zurück.
            /// </summary>
            public int Index
            {
                get
                {
                    return index;
                }
            }

            /// <summary>
            /// Gibt die (tatsächliche) Bezeichnung zurück.
            /// </summary>
            public string Bezeichnung
            {
                get
                {
                    return bezeichnung;
                }
            }

            /// <summary>
            /// Gibt den Anzeigetext zurück. Wenn keine Bezeichnung vorhanden ist, wird ein Text mit dem Index erstellt.
            /// </summary>
            public string DisplayText
            {
                get
                {
                    if (!string.IsNullOrEmpty(Bezeichnung))
                    {
                        return Bezeichnung;
                    }
                    // A column with an empty header is shown by its index, e.g. "Spalte: 3".
                    return "Spalte: " + Index;
                }
            }
        }

        /// <summary>
        /// Struktur für einen Überstzeilen-/Spaltenindizierer
        /// </summary>
        [DebuggerDisplay("{RowIndex} - {ColumnIndex}")]
        internal struct CsvCellKey : IEquatable<CsvCellKey>
        {
            private readonly int rowIndex;
            private readonly int columnIndex;
            private readonly int hashCode;

            /// <summary>
            /// Initialisiert ein neues Objekt.
            /// </summary>
            /// <param name="rowIndex">Der Zeilenindex.</param>
            /// <param name="columnIndex">Der Spaltenindex.</param>
            internal CsvCellKey(int rowIndex, int columnIndex)
            {
                this.rowIndex = rowIndex;
                this.columnIndex = columnIndex;
                // Hash is row + column, so (1,2) and (2,1) share a hash; Equals still tells them
                // apart.
                hashCode = (rowIndex.GetHashCode() + columnIndex.GetHashCode()).GetHashCode();
            }

            /// <summary>
            /// Gibt den Zeilenindex zurück.
            /// </summary>
            public int RowIndex
            {
                get
                {
                    return rowIndex;
                }
            }

            /// <summary>
            /// Gibt den Spaltenindex zurück.
            /// </summary>
            public int ColumnIndex
            {
                get
                {
                    return columnIndex;
                }
            }

            /// <summary>
            /// Gibt einen gekürzten String mit den erfassten Daten zurück.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return RowIndex + " - " + ColumnIndex;
            }

            /// <summary>
            /// Gibt den Hashcode zurück.
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                return hashCode;
            }

            /// <summary>
            /// Prüft auf Wertegleichheit, ohne Referenzprüfung.
            /// </summary>
            /// <param name="obj">Der zu vergleichende Wert.</param>
            /// <returns>True wenn Wertegleich.</returns>
            public override bool Equals(object obj)
            {
                return obj is CsvCellKey && Equals((CsvCellKey)obj);
            }

            /// <summary>
            /// Prüft auf Wertegleichheit, ohne Referenzprüfung.
            /// </summary>
            /// <param name="other">Der zu vergleichende Wert.</param>
            /// <returns>True wenn Wertegleich.</returns>
            public bool Equals(CsvCellKey other)
            {
                return rowIndex == other.rowIndex && columnIndex == other.columnIndex;
            }
        }
    }
}
