using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Data
{
    /// <summary>
    /// Verwaltungsklasse für Tabellen (<see cref="TableBase"/>) mit ihren Zeilen, Spalten und Zellen.
    /// </summary>
    public class TableManager : ManagerBase<TableBase>
    {
        public TableManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public TableManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TableManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt eine Tabelle mit ihren Zeilen, Spalten und Zellen; <c>null</c>, wenn es sie nicht gibt.
        /// Zeilen und Spalten stehen in ihrer gespeicherten Reihenfolge.
        /// </summary>
        public T LoadFullTable<T>(long tableId) where T : TableBase, ITable, new()
        {
            if (!LoadList<T>(new[] { tableId }).TryGetValue(tableId, out T table))
                return null;

            var storedRows = GetManager<TableRowBaseManager>().LoadByTabelle(tableId).Values.OrderBy(r => r.Reihenfolge).ToList();
            var storedColumns = GetManager<TableColumnBaseManager>().LoadByTabelle(tableId).Values.OrderBy(c => c.Reihenfolge).ToList();
            var storedCells = GetManager<TableCellBaseManager>().LoadByTabelle(tableId);

            var rows = new Dictionary<long, ITableRow>();
            foreach (TableRowBase stored in storedRows)
            {
                ITableRow row = table.AddRow();
                var target = (TableRowBase)row;
                CopyBase(stored, target);
                target.RowId = stored.RowId;
                target.Height = stored.Height;
                target.Ebene = stored.Ebene;
                target.Changed = false;
                rows.Add(stored.Id, row);
            }

            var columns = new Dictionary<long, ITableColumn>();
            foreach (TableColumnBase stored in storedColumns)
            {
                ITableColumn column = table.AddColumn();
                var target = (TableColumnBase)column;
                CopyBase(stored, target);
                target.ColumnId = stored.ColumnId;
                target.Width = stored.Width;
                target.Changed = false;
                columns.Add(stored.Id, column);
            }

            // Zellen, deren Zeile oder Spalte es nicht mehr gibt, bleiben weg.
            foreach (TableCellBase stored in storedCells.Values)
            {
                if (!rows.TryGetValue(stored.ZeileId, out ITableRow row) || !columns.TryGetValue(stored.SpalteId, out ITableColumn column))
                    continue;
                var target = (TableCellBase)table[row, column];
                if (target == null)
                    continue;
                CopyBase(stored, target);
                target.CellId = stored.CellId;
                target.Displaytext = stored.Displaytext;
                target.Border = stored.Border;
                target.ColSpan = stored.ColSpan;
                target.RowSpan = stored.RowSpan;
                target.ForeColor = stored.ForeColor;
                target.BackColor = stored.BackColor;
                target.FontName = stored.FontName;
                target.FontSize = stored.FontSize;
                target.FontBold = stored.FontBold;
                target.FontItalic = stored.FontItalic;
                target.FontUnderline = stored.FontUnderline;
                target.TextAlignment = stored.TextAlignment;
                target.Changed = false;
            }

            table.Changed = false;
            return table;
        }

        /// <summary>
        /// Speichert die Tabelle, ihre Zeilen, Spalten und Zellen; was die Tabelle nicht mehr enthält, wird als gelöscht markiert.
        /// </summary>
        public void SaveTable(ITable table)
        {
            if (table == null)
                throw new ArgumentNullException(nameof(table));
            var tableBase = (TableBase)table;
            using (var trans = StartTransaction())
            {
                if (tableBase.Id == 0)
                    InsertNew(tableBase);
                else if (tableBase.Changed)
                    UpdateExisting(tableBase);

                var rowManager = GetManager<TableRowBaseManager>();
                foreach (TableRowBase row in table.Rows)
                    SaveChild(rowManager, row);
                var columnManager = GetManager<TableColumnBaseManager>();
                foreach (TableColumnBase column in table.Columns)
                    SaveChild(columnManager, column);
                var cellManager = GetManager<TableCellBaseManager>();
                foreach (TableCellBase cell in table.Cells)
                    SaveChild(cellManager, cell);

                cellManager.RemoveOthers(tableBase.Id, table.Cells.Select(c => ((TableCellBase)c).Id));
                rowManager.RemoveOthers(tableBase.Id, table.Rows.Select(r => ((TableRowBase)r).Id));
                columnManager.RemoveOthers(tableBase.Id, table.Columns.Select(c => ((TableColumnBase)c).Id));

                trans?.Commit();
            }
        }

        /// <summary>
        /// Markiert die Tabelle mit ihren Zeilen, Spalten und Zellen als gelöscht.
        /// </summary>
        public void RemoveTable(long tableId)
        {
            using (var trans = StartTransaction())
            {
                GetManager<TableCellBaseManager>().RemoveOthers(tableId, new long[0]);
                GetManager<TableRowBaseManager>().RemoveOthers(tableId, new long[0]);
                GetManager<TableColumnBaseManager>().RemoveOthers(tableId, new long[0]);
                RemoveExisting(tableId);
                trans?.Commit();
            }
        }

        private static void SaveChild<TChild>(ManagerBase<TChild> manager, TChild child) where TChild : BaseObject
        {
            if (child.Id == 0)
                manager.InsertNew(child);
            else if (child.Changed)
                manager.UpdateExisting(child);
        }

        private static void CopyBase(BaseObject stored, BaseObject target)
        {
            target.Id = stored.Id;
            target.ErstelltVon = stored.ErstelltVon;
            target.ErstelltAm = stored.ErstelltAm;
            target.GeaendertVon = stored.GeaendertVon;
            target.GeaendertAm = stored.GeaendertAm;
            target.ErstelltVonFirmaId = stored.ErstelltVonFirmaId;
        }
    }
}
