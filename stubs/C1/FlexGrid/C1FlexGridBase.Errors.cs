// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): error texts. With ShowErrors on, a painted data cell and a
// data row's header cell (its first visible fixed column) ask GetCellErrorInfo; a painted data row asks GetRowErrorInfo
// with the column of its header cell and, where that gives no text, with the column of its first visible scrollable cell;
// a cell or row with a text gets an error sign, and the text shows as a tooltip while the mouse rests on that cell.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        ToolTip errorTip;
        Timer errorTipTimer;
        int errorTipRow = -1, errorTipCol = -1;

        protected virtual void OnGetRowErrorInfo(GetErrorInfoEventArgs e) => GetRowErrorInfo?.Invoke(this, e);

        /// <summary>The error text of a row, asked from GetRowErrorInfo with the column that shows its sign.</summary>
        string GetRowError(int row, int col)
        {
            var e = new GetErrorInfoEventArgs(row, col);
            OnGetRowErrorInfo(e);
            return e.ErrorText;
        }

        /// <summary>The first visible scrollable column with a width: the place of a row's error sign.</summary>
        int RowErrorCol()
        {
            for (int c = Cols.Fixed; c < Cols.Count; c++)
                if (Cols[c].Visible && Cols[c].WidthDisplay > 0) return c;
            return -1;
        }

        /// <summary>The row header: the first visible fixed column with a width (-1 for none).</summary>
        int RowHeaderCol()
        {
            for (int c = 0; c < Cols.Fixed && c < Cols.Count; c++)
                if (Cols[c].Visible && Cols[c].WidthDisplay > 0) return c;
            return -1;
        }

        /// <summary>The texts a data cell or row header shows with ShowErrors: its own and, in the row's sign cell, the row's
        /// (in the header where the row has a text there, else in the first scrollable cell).</summary>
        string ErrorText(int r, int c)
        {
            if (!ShowErrors || r < Rows.Fixed || c < 0 || r >= Rows.Count || c >= Cols.Count) return null;
            int header = RowHeaderCol();
            if (c < Cols.Fixed && c != header) return null;
            string cell = GetCellError(r, c);
            string rowText = c == header || (c == RowErrorCol() && (header < 0 || string.IsNullOrEmpty(GetRowError(r, header)))) ? GetRowError(r, c) : null;
            if (string.IsNullOrEmpty(cell)) return string.IsNullOrEmpty(rowText) ? null : rowText;
            return string.IsNullOrEmpty(rowText) ? cell : rowText + Environment.NewLine + cell;
        }

        /// <summary>A painted cell with an error text gets a small red sign at its left.</summary>
        void PaintErrorSign(Graphics g, int r, int c, Rectangle cell)
        {
            if (string.IsNullOrEmpty(ErrorText(r, c))) return;
            int size = Math.Min(12, Math.Min(cell.Width, cell.Height) - 2);
            if (size < 4) return;
            var sign = new Rectangle(cell.Left + 2, cell.Top + (cell.Height - size) / 2, size, size);
            var mode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.FillEllipse(Brushes.Red, sign);
            g.SmoothingMode = mode;
            using (var font = new Font(Font.FontFamily, size * 0.6f, FontStyle.Bold, GraphicsUnit.Pixel))
                TextRenderer.DrawText(g, "!", font, sign, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }

        /// <summary>The mouse came to another cell (or left the grid: -1): the tooltip shown goes, and the cell's shows once the mouse rests.</summary>
        void ErrorTipFollowMouse(int r, int c)
        {
            errorTipRow = r;
            errorTipCol = c;
            if (errorTip == null)
            {
                if (!ShowErrors) return;
                errorTip = new ToolTip();
                errorTipTimer = new Timer { Interval = 500 };
                errorTipTimer.Tick += ErrorTipTick;
                Disposed += (s, e) => { errorTipTimer.Dispose(); errorTip.Dispose(); };
            }
            errorTipTimer.Stop();
            errorTip.Hide(this);
            if (r >= Rows.Fixed && c >= 0) errorTipTimer.Start();
        }

        void ErrorTipTick(object sender, EventArgs e)
        {
            errorTipTimer.Stop();
            string text = ErrorText(errorTipRow, errorTipCol);
            if (string.IsNullOrEmpty(text) || IsDisposed) return;
            var at = PointToClient(MousePosition);
            errorTip.Show(text, this, at.X + 12, at.Y + 18);
        }
    }
}
