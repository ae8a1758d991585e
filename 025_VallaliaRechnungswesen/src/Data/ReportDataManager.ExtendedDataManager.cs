using System;
using System.Collections.Generic;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// The state that every report calculator (BilanzGlied, FibuOpos, AfAWgListe, ...) shares: the owning
        /// ReportDataManager, the table list it fills and the measurement caches that the methods in
        /// ReportDataManager.ExtendedDataManager.Layout.cs read. Written from its callers (not in the first commit).
        /// </summary>
        public abstract partial class ExtendedDataManager
        {
            private ReportDataManager dataManager;
            private ReportTableList tableList;
            // Row heights in millimetres, cached per row (GetRowHeight).
            private readonly Dictionary<ReportTableRow, double> rowHeights = new Dictionary<ReportTableRow, double>();
            // Header/footer heights in millimetres, cached per header/footer id.
            private readonly Dictionary<long, int> headerFooterHeights = new Dictionary<long, int>();
            // Rows already checked by the automatic row sizing, per table.
            private readonly Dictionary<ReportTable, Dictionary<ReportTableRow, object>> checkedAutoSizeRows = new Dictionary<ReportTable, Dictionary<ReportTableRow, object>>();

            protected ExtendedDataManager(ReportDataManager dataManager, ReportTableList tableList)
            {
                if (dataManager == null)
                    throw new ArgumentNullException(nameof(dataManager));
                if (tableList == null)
                    throw new ArgumentNullException(nameof(tableList));
                this.dataManager = dataManager;
                this.tableList = tableList;
            }

            public ReportDataManager DataManager
            {
                get { return dataManager; }
            }

            public ReportTableList TableList
            {
                get { return tableList; }
            }

            /// <summary>
            /// Shows one message in place of the report (e.g. no outline chosen): a table of one text column and one
            /// row over the usable page width.
            /// </summary>
            protected void SetInfoTable(string text)
            {
                ReportTable table = tableList.AddTable(0, 0);
                var column = new Design.ReportColumn { Type = Design.ReportColumnType.KontoBez, Title = string.Empty };
                column.Width = (uint)Math.Max(1, GetUseablePageSize(table, 0).Width);
                ReportTableColumn tableColumn = table.AddColumn(column);
                ReportTableRow row = table.AddRow();
                table.GetCell(row, tableColumn).Value = text;
            }

            /// <summary>
            /// Height in millimetres of one row of plain text in the list's font, padded like GetRowHeight.
            /// </summary>
            protected uint DefaultRowHeight
            {
                get
                {
                    SizeF size = dataManager.GetLetterSize(tableList.Settings.FontName, tableList.Settings.FontSize, FontStyle.Regular, 'X');
                    return (uint)Math.Ceiling(size.Height + 0.5F);
                }
            }
        }
    }
}
