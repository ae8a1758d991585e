// Stand-in for ComponentOne's printable grid (C1FlexGridPrintable with its PrintInfo) and the print preview dialog, as
// the callers take them from the C1.Win.C1FlexGrid namespace; written from the callers. The printable grid is a copy of
// a grid (rows, columns, data, user data, visibility); GetPrintedRenderTable puts the text each visible cell shows
// (through OwnerDrawCell when the grid draws its own cells) into a RenderTable of a C1PrintDocument.
using System;
using System.Windows.Forms;
using C1.C1Preview;
using C1.Win.C1Preview;

namespace C1.Win.C1FlexGrid
{
    /// <summary>What the printed table of a C1FlexGridPrintable takes from the grid. The enum options belong to the
    /// caller's printing add-on (FillEmptyEnum, PageBreaksEnum, RowHeightEnum) and are kept as given.</summary>
    public class GridPrintInfo
    {
        public Enum FillAreaWidth { get; set; }
        public Enum PageBreak { get; set; }
        public Enum VarRowHeight { get; set; }
        public bool ShowOptionsDialog { get; set; }
        public bool ShowHiddenRows { get; set; }
        public bool ShowHiddenCols { get; set; }
        public bool RepeatFixedCols { get; set; }
        public bool RepeatFrozenCols { get; set; }
        public bool RepeatFixedRows { get; set; }
        public bool RepeatFrozenRows { get; set; }
        public bool ShowProgressForm { get; set; }
    }

    public class C1FlexGridPrintable : C1FlexGrid
    {
        public C1FlexGridPrintable(C1FlexGrid source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            Rows.Count = source.Rows.Count;
            Cols.Count = source.Cols.Count;
            Rows.Fixed = source.Rows.Fixed;
            Cols.Fixed = source.Cols.Fixed;
            for (int r = 0; r < Rows.Count; r++)
            {
                Rows[r].UserData = source.Rows[r].UserData;
                Rows[r].Visible = source.Rows[r].Visible;
            }
            for (int c = 0; c < Cols.Count; c++)
            {
                Cols[c].UserData = source.Cols[c].UserData;
                Cols[c].Visible = source.Cols[c].Visible;
                Cols[c].Width = source.Cols[c].Width;
            }
            for (int r = 0; r < Rows.Count; r++)
                for (int c = 0; c < Cols.Count; c++)
                    this[r, c] = source[r, c];
        }

        public GridPrintInfo PrintInfo { get; } = new GridPrintInfo();

        /// <summary>A table of the text of the printed rows and columns; the fixed rows head each page when they repeat.</summary>
        public RenderTable GetPrintedRenderTable(C1PrintDocument document)
        {
            var table = new RenderTable(document);
            int tr = 0;
            for (int r = 0; r < Rows.Count; r++)
            {
                if (!Rows[r].Visible && !PrintInfo.ShowHiddenRows)
                    continue;
                int tc = 0;
                for (int c = 0; c < Cols.Count; c++)
                {
                    if (!Cols[c].Visible && !PrintInfo.ShowHiddenCols)
                        continue;
                    string text = GetDataDisplay(r, c, out var img, out _);
                    if (DrawMode == DrawModeEnum.OwnerDraw)
                    {
                        // no Graphics: the handler only measures and sets the text
                        var args = new OwnerDrawCellEventArgs(this, null, r, c, GetCellStyleDisplay(r, c), System.Drawing.Rectangle.Empty, text, img);
                        OnOwnerDrawCell(args);
                        text = args.Text;
                    }
                    table.Cells[tr, tc++].Text = text ?? string.Empty;
                }
                tr++;
            }
            if (PrintInfo.RepeatFixedRows && Rows.Fixed > 0 && tr > 0)
                table.RowGroups[0, Math.Min(Rows.Fixed, tr)].PageHeader = true;
            return table;
        }
    }

    /// <summary>A dialog holding a C1PrintPreviewControl that shows its Document.</summary>
    public class C1PrintPreviewDialog : Form
    {
        public C1PrintPreviewDialog()
        {
            PrintPreviewControl = new C1PrintPreviewControl { Dock = DockStyle.Fill };
            Controls.Add(PrintPreviewControl);
        }

        public C1PrintPreviewControl PrintPreviewControl { get; }

        public object Document
        {
            get => PrintPreviewControl.Document;
            set => PrintPreviewControl.Document = value;
        }
    }
}
