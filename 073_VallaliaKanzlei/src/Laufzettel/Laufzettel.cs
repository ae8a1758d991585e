/*
 * Holds the entered values of one routing slip laid over its table layout, and converts between
 * typed stored values and the texts and objects shown in the cells. Values are kept in two levels:
 * each table row maps to a row value, and each row value maps from data description to cell value.
 * SetDbValues fills both levels from loaded data, SetCellValue and GetCellValue parse and format
 * single cells, and GetAllValues flattens everything back for saving. Repeatable rows are copied
 * below their template row, numbered by LfdNr, and renumbered on removal. Permission areas group
 * the rows under the nearest row that has SbGruppen entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Kanzlei.Laufzettel
{
    public class Laufzettel : LaufzettelBase
    {
        //      TableRow                  
        private readonly Dictionary<LaufzettelRow, LaufzettelRowValue> rowValues;
        //                       WerteZeile      Tabellenzelle  Wert
        private readonly Dictionary<LaufzettelRowValue, Dictionary<LaufzettelDataDescription, LaufzettelValueBase>> cellValues;

        public Laufzettel()
        {
            rowValues = new Dictionary<LaufzettelRow, LaufzettelRowValue>();
            cellValues = new Dictionary<LaufzettelRowValue, Dictionary<LaufzettelDataDescription, LaufzettelValueBase>>();
        }

        /// <summary>
        /// The base table cast to the slip's table type; this throws if the table is of another
        /// type.
        /// </summary>
        public LaufzettelTable LaufzettelTable => (LaufzettelTable)Tabelle;

        public decimal NettoBetrag { get; set; }

        public List<ACLaufzettelbuchung> ACLaufzettelbuchungen { get; set; }

        /// <summary>
        /// Loads stored values: each row value is bound to its table row, its cell values are bound
        /// to their data descriptions, and for LfdNr above zero a dynamic copy of the template is
        /// created.
        /// </summary>
        internal void SetDbValues(SortedDictionary<LaufzettelRowValue, List<LaufzettelValueBase>> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }
            var dataDescriptions = LaufzettelTable.GetAllDataDescriptions();

            // Iteration follows the sorted key order, and this matters because each copy is
            // inserted at template position plus LfdNr. Lower numbers of a template must come
            // first to keep the copies contiguous.
            foreach (var val in values.Keys)
            {
                var row = LaufzettelTable.FindRow(val.ZeileId);
                if (row == null)
                {
                    // Values for rows that no longer exist in the table are skipped entirely.
                    continue;
                }
                if (val.LfdNr == 0)
                {
                    // Dictionary.Add throws if two loaded values with LfdNr 0 point at the same
                    // row.
                    rowValues.Add(row, val);
                }
                else if (row.Wiederholungsbereich)
                {
                    InsertDynamicRow(row, val);
                }
                // A value with LfdNr above zero on a row without Wiederholungsbereich still gets
                // its cells here, but no table row maps to it.
                cellValues.Add(val, new Dictionary<LaufzettelDataDescription, LaufzettelValueBase>());
                foreach (var v in values[val])
                {
                    // Cell values whose description id is unknown to the table are dropped.
                    if (dataDescriptions.TryGetValue(v.DataDescriptionId, out var dataDescription))
                    {
                        v.DataDescription = dataDescription;
                        cellValues[val].Add(dataDescription, v);
                    }
                }
            }
        }

        /// <summary>
        /// Parses a cell's input into the typed fields of its cell value. The row value and cell
        /// value are created on demand, so the first write to an empty row registers it with LfdNr
        /// 0. Read-only and description-less cells are ignored.
        /// </summary>
        public void SetCellValue(LaufzettelCell cell, object value)
        {
            if (cell == null)
            {
                throw new ArgumentNullException(nameof(cell));
            }
            if (cell.DataDesc == null || cell.DataDesc.ReadOnly == true)
            {
                return;
            }
            var row = (LaufzettelRow)cell.Zeile;
            if (!rowValues.TryGetValue(row, out var value2))
            {
                value2 = new LaufzettelRowValue
                {
                    Laufzettel = this,
                    Zeile = row,
                    LfdNr = 0
                };
                rowValues.Add(row, value2);
            }

            //Ausnahme Statuszeile
            if (ReferenceEquals(cell.DataDesc, StatusDescription.Status))
            {
                // A non-numeric or null status parses to 0.
                int.TryParse(value?.ToString(), out var status);
                value2.Status = (LaufzettelStatus)status;
                return;
            }

            if (!cellValues.TryGetValue(value2, out var value3))
            {
                value3 = new Dictionary<LaufzettelDataDescription, LaufzettelValueBase>();
                cellValues.Add(value2, value3);
            }
            if (!value3.TryGetValue(cell.DataDesc, out var value4))
            {
                value4 = new LaufzettelValueBase
                {
                    Laufzettel = this,
                    WerteZeile = value2,
                    DataDescription = cell.DataDesc
                };
                value3.Add(cell.DataDesc, value4);
            }

            // All three typed fields are reset before parsing, so null or empty input clears the
            // cell. A failed parse leaves the default, because TryParse outputs zero, false or
            // DateTime.MinValue on failure.
            value4.ValueText = null;
            value4.ValueNumeric = 0.0m;
            value4.ValueDate = new DateTime();
            var valueText = value?.ToString();
            if (string.IsNullOrEmpty(valueText))
            {
                return;
            }
            switch (cell.DataDesc.Datentyp)
            {
                case LaufzettelDataType.String:
                    value4.ValueText = valueText;
                    break;
                case LaufzettelDataType.Boolean:
                    bool.TryParse(valueText, out var valueBool);
                    value4.ValueNumeric = valueBool ? 1 : 0;
                    break;
                case LaufzettelDataType.Decimal:
                    {
                        decimal d;
                        // Input with a comma or dot is parsed as written, while digits alone are
                        // read as hundredths: "1234" becomes 12.34.
                        if (valueText.Contains(",") || valueText.Contains("."))
                        {
                            decimal.TryParse(valueText, out d);
                        }
                        else
                        {
                            decimal.TryParse(valueText, out d);
                            d /= 100;
                        }
                        value4.ValueNumeric = d;
                        break;
                    }
                case LaufzettelDataType.Date:
                    // Date input may be six or eight digits, or dotted with a two- or four-digit
                    // year; "05032024" and "05.03.24" both give 5 March 2024. A null provider
                    // means the current culture.
                    DateTime.TryParseExact(valueText, new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out DateTime valueDate);
                    value4.ValueDate = valueDate;
                    break;
                case LaufzettelDataType.Integer:
                    {
                        // Integers are parsed as decimals first and then rounded by
                        // Convert.ToInt32, which rounds to the nearest whole number and ties to
                        // even.
                        decimal.TryParse(valueText, out var valueInt);
                        value4.ValueNumeric = Convert.ToInt32(valueInt);
                        break;
                    }
                case LaufzettelDataType.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the display value of a cell. Three read-only functions are computed and not
        /// stored: the Erfassungsnummer, the invoice amount and the remaining difference. All other
        /// cells are read from the stored value and formatted by data type.
        /// </summary>
        public object GetCellValue(LaufzettelCell cell)
        {
            if (cell == null)
            {
                throw new ArgumentNullException(nameof(cell));
            }
            if (cell.DataDesc == null)
            {
                return null;
            }
            //Ausnahme ACErfNr
            if (cell.DataDesc.Funktion == LaufzettelFunction.Erfassungsnummer)
            {
                //Kostenstelle und Kostenträger und Konto auslesen
                var konto = 0;
                var kostenstelle = 0;
                var kostentraeger = 0;
                // Looks up account, cost centre and cost unit from sibling cells in the same row
                // through recursive calls; an empty or unparsable sibling counts as 0.
                var cellList = LaufzettelTable.GetCells((LaufzettelRow)cell.Zeile);
                foreach (var c in cellList)
                {
                    if (c.DataDesc == null)
                    {
                        continue;
                    }
                    if (c.DataDesc.Funktion == LaufzettelFunction.AuswahlKonto)
                    {
                        int.TryParse(GetCellValue(c)?.ToString(), out konto);
                    }
                    else if (c.DataDesc.Funktion == LaufzettelFunction.AuswahlKostenstelle)
                    {
                        int.TryParse(GetCellValue(c)?.ToString(), out kostenstelle);
                    }
                    else if (c.DataDesc.Funktion == LaufzettelFunction.AuswahlKostentraeger)
                    {
                        int.TryParse(GetCellValue(c)?.ToString(), out kostentraeger);
                    }
                }

                // Without an account no booking is searched; the result is then 0, and it is also
                // 0 when no booking matches all three numbers.
                if (konto > 0)
                {
                    //Postionen durchlaufen und ErfNr suchen
                    ACLaufzettelbuchung tmp = ACLaufzettelbuchungen.Find(x => x.Konto == konto && x.Kostenstelle == kostenstelle && x.Kostentraeger == kostentraeger);
                    if (tmp != null)
                    {
                        //ErfNr eintragen
                        return tmp.ErfNr;
                    }
                }
                return 0;
            }
            //Ausnahme Nettobetrag
            if (cell.DataDesc.ReadOnly == true && cell.DataDesc.Funktion == LaufzettelFunction.AusgabeRechnungsbetrag)
            {
                // N2 formats with two decimals and group separators in the current culture.
                return Rechnungsbetrag.ToString("N2");
            }
            //Ausnahme Verbleibt
            if (cell.DataDesc.ReadOnly == true && cell.DataDesc.Funktion == LaufzettelFunction.AusgabeRechnungDifferenz)
            {
                // Adds up the split amounts across every row value, dynamic copies included, and
                // subtracts the sum from NettoBetrag. For example, a net amount of 100 with splits
                // of 30 and 45.50 gives 24.50.
                decimal tmpBetrag = 0;
                foreach (LaufzettelRowValue rowvalue in cellValues.Keys)
                {
                    foreach (LaufzettelDataDescription descriptions in cellValues[rowvalue].Keys)
                    {
                        if (descriptions.Funktion == LaufzettelFunction.EingabeBetragAufteilung)
                        {
                            tmpBetrag += cellValues[rowvalue][descriptions].ValueNumeric;
                        }
                    }
                }
                return (NettoBetrag - tmpBetrag).ToString("N2");
            }

            //Restliche Zellen lesen
            object retValue = null;
            var row = (LaufzettelRow)cell.Zeile;
            if (!rowValues.TryGetValue(row, out var value))
            {
                // A row that was never written or loaded has no values, so every cell in it reads
                // as null.
                return retValue;
            }
            //Ausnahme Statuszelle
            if (ReferenceEquals(cell.DataDesc, StatusDescription.Status))
            {
                return (int)value.Status;
            }
            if (!cellValues.TryGetValue(value, out var value2))
            {
                return retValue;
            }
            if (!value2.TryGetValue(cell.DataDesc, out var value3))
            {
                return retValue;
            }
            switch (cell.DataDesc.Datentyp)
            {
                case LaufzettelDataType.String:
                    return value3.ValueText;
                case LaufzettelDataType.Boolean:
                    return value3.ValueNumeric != 0m;
                case LaufzettelDataType.Decimal:
                    // A zero decimal reads as null, so a zero amount counts as empty for
                    // HasCellValue and for mandatory checks.
                    return value3.ValueNumeric == 0m ? null : value3.ValueNumeric.ToString("N2");
                case LaufzettelDataType.Date:
                    // DateTime.MinValue, the reset or failed-parse value, reads as an empty date.
                    return value3.ValueDate == DateTime.MinValue ? null : value3.ValueDate.ToString("dd.MM.yyyy");
                case LaufzettelDataType.Integer:
                    // An integer zero also reads as null; the cast to object keeps both branches
                    // of the conditional one type.
                    return value3.ValueNumeric == 0m ? null : (object)Convert.ToInt32(value3.ValueNumeric);
                case LaufzettelDataType.None:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Tells whether a new copy may be added at this row. It does so only for the last row of a
        /// repeat block, meaning the template with no copies or the final copy. Reihenfolge is used
        /// as the index into Rows.
        /// </summary>
        public bool CanInsertDynamicRow(LaufzettelRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }
            if (row.Wiederholungsbereich == false && row.ZeileOriginal == null)
            {
                return false;
            }
            // The row is the table's last row, so nothing follows it.
            if (LaufzettelTable.RowCount <= row.Reihenfolge + 1)
            {
                return true;
            }
            // For example, with a template at 3 and copies at 4 and 5, row 5 is followed by a
            // non-copy row and gives true, while row 4 is followed by copy 5 and gives false.
            if (LaufzettelTable.Rows[row.Reihenfolge + 1].ZeileOriginal == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends a copy after the existing copies of a template, which must itself have
        /// Wiederholungsbereich set and no ZeileOriginal.
        /// </summary>
        public LaufzettelRow InsertDynamicRow(LaufzettelRow row)
        {
            if (!row.Wiederholungsbereich || row.ZeileOriginal != null)
            {
                throw new ArgumentException("Keine Std. Zeile mit Wiederholungsbereich angegeben.");
            }
            var lfdNr = 1;
            // Counts the consecutive copies right after the template. For a template at 3 with
            // copies at 4 and 5, lfdNr ends at 3 and the new row goes to position 6.
            for (var i = row.Reihenfolge + 1; i < LaufzettelTable.RowCount; i++)
            {
                if (!ReferenceEquals(LaufzettelTable.Rows[i].ZeileOriginal, row))
                {
                    break;
                }
                lfdNr++;
            }

            var value = new LaufzettelRowValue
            {
                Laufzettel = this,
                Zeile = row,
                LfdNr = lfdNr
            };
            return InsertDynamicRow(row, value);
        }

        /// <summary>
        /// Inserts the copy at template position plus LfdNr and gives it the template's level,
        /// height and per-column cell settings, including the data description through
        /// LaufzettelCell.Assign. It registers only the row value; cell values are added later by
        /// SetDbValues or on the first SetCellValue.
        /// </summary>
        internal LaufzettelRow InsertDynamicRow(LaufzettelRow row, LaufzettelRowValue rowValue)
        {
            if (!row.Wiederholungsbereich || row.ZeileOriginal != null)
            {
                throw new ArgumentException("Keine Std. Zeile mit Wiederholungsbereich angegeben.");
            }

            var row2 = LaufzettelTable.InsertRow(row.Reihenfolge + rowValue.LfdNr);
            row2.ZeileOriginal = row;
            row2.Ebene = row.Ebene;
            row2.Height = row.Height;
            foreach (var cell2 in LaufzettelTable.GetCells(row2))
            {
                cell2.Assign(LaufzettelTable[row.Reihenfolge, cell2.Spalte.Reihenfolge]);
            }
            rowValues.Add(row2, rowValue);
            // The change notification is raised after the row is fully set up and registered.
            LaufzettelTable.RaiseRowColChanged();
            return row2;
        }

        /// <summary>
        /// Removes a dynamic row and its values, then renumbers the copies that follow. Rows that
        /// are neither template nor copy are ignored.
        /// </summary>
        public void RemoveDynamicRow(LaufzettelRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            if (row.Wiederholungsbereich == false && row.ZeileOriginal == null)
            {
                return;
            }
            // row2 is always the template, whether the template or one of its copies was passed.
            var row2 = row.Wiederholungsbereich ? row : row.ZeileOriginal;
            if (rowValues.TryGetValue(row, out var value))
            {
                rowValues.Remove(row);
                cellValues.Remove(value);
            }
            //is row2 wiederholungsbereich
            if (row2.Reihenfolge + 1 < LaufzettelTable.RowCount
                && ReferenceEquals(LaufzettelTable.Rows[row2.Reihenfolge + 1].ZeileOriginal, row2))
            {
                // When the template itself is passed, its own values are cleared and the first
                // copy is the row removed from the table.
                if (ReferenceEquals(row, row2))
                {
                    row = LaufzettelTable.Rows[row2.Reihenfolge + 1];
                }
                // The loop starts at the removed row's former index and gives each following copy
                // its distance from the template as LfdNr. For example, with a template at 3 and
                // copies at 4, 5 and 6, removing 5 makes the former sixth row number 2.
                var i = row.Reihenfolge;
                LaufzettelTable.RemoveRow(row);
                for (; i < LaufzettelTable.RowCount; i++)
                {
                    if (!ReferenceEquals(LaufzettelTable.Rows[i].ZeileOriginal, row2))
                    {
                        break;
                    }
                    if (rowValues.TryGetValue(LaufzettelTable.Rows[i], out value))
                    {
                        value.LfdNr = i - row2.Reihenfolge;
                    }
                }
            }
        }

        /// <summary>
        /// Flattens both levels for saving. Every row value gets an entry, with an empty list if it
        /// has no cells, and cell lists come from cellValues. The indexer keeps this from throwing
        /// on row values that exist only in cellValues.
        /// </summary>
        internal Dictionary<LaufzettelRowValue, List<LaufzettelValueBase>> GetAllValues()
        {
            var dictionary = new Dictionary<LaufzettelRowValue, List<LaufzettelValueBase>>();
            foreach (var item in rowValues.Values)
            {
                dictionary.Add(item, new List<LaufzettelValueBase>());
            }
            foreach (var item2 in cellValues.Keys)
            {
                dictionary[item2] = new List<LaufzettelValueBase>(cellValues[item2].Values);
            }
            return dictionary;
        }

        #region Berechtigungsbereiche

        /// <summary>
        /// Returns the row itself if it has SbGruppen entries; otherwise it returns the nearest
        /// such row above it, or null if there is none.
        /// </summary>
        public LaufzettelRow FindPermissionRow(LaufzettelRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            if (row.SbGruppen.Count > 0)
            {
                return row;
            }
            for (int i = row.Reihenfolge; i >= 0; i--)
            {
                if (LaufzettelTable.Rows[i].SbGruppen.Count > 0)
                {
                    return LaufzettelTable.Rows[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the next row with SbGruppen entries below the given row's permission head; returns
        /// null when there is none or the row has no head.
        /// </summary>
        public LaufzettelRow NextPermissionRow(LaufzettelRow row)
        {
            row = FindPermissionRow(row);
            if (row != null)
            {
                for (int i = row.Reihenfolge + 1; i < LaufzettelTable.RowCount; i++)
                {
                    if (LaufzettelTable.Rows[i].SbGruppen.Count > 0)
                    {
                        return LaufzettelTable.Rows[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the head row before the given row's own head; returns null at the top or without a
        /// head.
        /// </summary>
        public LaufzettelRow PreviousPermissionRow(LaufzettelRow row)
        {
            row = FindPermissionRow(row);
            if (row == null)
            {
                return null;
            }
            for (int i = row.Reihenfolge - 1; i >= 0; i--)
            {
                if (LaufzettelTable.Rows[i].SbGruppen.Count > 0)
                {
                    return LaufzettelTable.Rows[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the cells from the permission head down to the next head. Dynamic copies never
        /// end the area, and rows flagged LastDynamicRow contribute no cells.
        /// </summary>
        public List<LaufzettelCell> PermissionArea(LaufzettelRow row)
        {
            var cells = new List<LaufzettelCell>();
            row = FindPermissionRow(row);
            for (int i = row.Reihenfolge; i < LaufzettelTable.RowCount; i++)
            {
                var nextRow = LaufzettelTable.Rows[i];
                if (nextRow.ZeileOriginal == null && !ReferenceEquals(FindPermissionRow(nextRow), row))
                {
                    break;
                }
                if (nextRow.LastDynamicRow)
                {
                    continue;
                }
                foreach (var item in LaufzettelTable.GetCells(nextRow))
                {
                    cells.Add(item);
                }
            }
            return cells;
        }

        /// <summary>
        /// Lists the editable mandatory cells in the area that have no value and are not exempt
        /// from the permission check. Because GetCellValue returns null for zero, a mandatory
        /// amount of 0 counts as missing.
        /// </summary>
        public bool PermissionAreaOk(LaufzettelRow row, out List<LaufzettelCell> invalidCells)
        {
            invalidCells = new List<LaufzettelCell>();
            foreach (var cell in PermissionArea(row))
            {
                if (cell.DataDesc != null && !cell.DataDesc.ReadOnly
                    && cell.DataDesc.Pflichtfeld && cell.DataDesc.NoPermissionCheck == false
                    && !HasCellValue(cell))
                {
                    invalidCells.Add(cell);
                }
            }
            return invalidCells.Count == 0;
        }

        /// <summary>
        /// A cell has a value when its display value's text is non-empty. A stored boolean is never
        /// empty, since it reads as True or False.
        /// </summary>
        public bool HasCellValue(LaufzettelCell cell)
        {
            return !string.IsNullOrEmpty(GetCellValue(cell)?.ToString());
        }

        #endregion

        /// <summary>
        /// Sentinel description, hidden from IntelliSense, for the status cell; it is compared by
        /// reference and has one instance because the constructor is private.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class StatusDescription : LaufzettelDataDescription
        {
            public static readonly StatusDescription Status = new StatusDescription();

            private StatusDescription()
            {
            }
        }
    }
}
