// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): a rectangular block of cells of a grid.
using System;
using System.Drawing;
using System.Text;

namespace C1.Win.C1FlexGrid
{
    public struct CellRange
    {
        readonly C1FlexGridBase grid;
        public int r1, c1, r2, c2;

        internal CellRange(C1FlexGridBase grid, int r1, int c1, int r2, int c2)
        {
            this.grid = grid;
            this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2;
        }

        public int TopRow => Math.Min(r1, r2);
        public int BottomRow => Math.Max(r1, r2);
        public int LeftCol => Math.Min(c1, c2);
        public int RightCol => Math.Max(c1, c2);
        public bool IsSingleCell => r1 == r2 && c1 == c2;

        public bool IsValid =>
            grid != null && TopRow >= 0 && LeftCol >= 0 && BottomRow < grid.Rows.Count && RightCol < grid.Cols.Count;

        public bool Contains(int row, int col) => ContainsRow(row) && ContainsCol(col);
        public bool ContainsRow(int row) => row >= TopRow && row <= BottomRow;
        public bool ContainsCol(int col) => col >= LeftCol && col <= RightCol;

        public void Normalize()
        {
            int t = TopRow, b = BottomRow, l = LeftCol, r = RightCol;
            r1 = t; r2 = b; c1 = l; c2 = r;
        }

        /// <summary>The value of the top left cell; setting it sets every cell of the range.</summary>
        public object Data
        {
            get => grid.GetData(TopRow, LeftCol);
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                    for (int c = LeftCol; c <= RightCol; c++)
                        grid.SetData(r, c, value);
            }
        }

        public object DataDisplay => grid.GetDataDisplay(TopRow, LeftCol);

        /// <summary>The cells as text, columns split by tabs and rows by new lines.</summary>
        public string Clip
        {
            get
            {
                var sb = new StringBuilder();
                for (int r = TopRow; r <= BottomRow; r++)
                {
                    if (r > TopRow) sb.Append('\n');
                    for (int c = LeftCol; c <= RightCol; c++)
                    {
                        if (c > LeftCol) sb.Append('\t');
                        sb.Append(grid.GetDataDisplay(r, c));
                    }
                }
                return sb.ToString();
            }
            set
            {
                var lines = (value ?? "").Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lines.Length && TopRow + i <= BottomRow; i++)
                {
                    var cells = lines[i].Split('\t');
                    for (int j = 0; j < cells.Length && LeftCol + j <= RightCol; j++)
                        grid.SetData(TopRow + i, LeftCol + j, cells[j]);
                }
            }
        }

        public CellStyle Style
        {
            get => grid.GetCellStyle(TopRow, LeftCol);
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                    for (int c = LeftCol; c <= RightCol; c++)
                        grid.SetCellStyle(r, c, value);
            }
        }

        public CellStyle StyleNew
        {
            get
            {
                var s = Style;
                if (s == null)
                {
                    s = grid.Styles.Add("_range" + Guid.NewGuid().ToString("N"));
                    Style = s;
                }
                return s;
            }
        }

        public CellStyle StyleDisplay => grid.GetCellStyleDisplay(TopRow, LeftCol);

        public Image Image
        {
            get => grid.GetCellImage(TopRow, LeftCol);
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                    for (int c = LeftCol; c <= RightCol; c++)
                        grid.SetCellImage(r, c, value);
            }
        }

        public CheckEnum Checkbox
        {
            get => grid.GetCellCheck(TopRow, LeftCol);
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                    for (int c = LeftCol; c <= RightCol; c++)
                        grid.SetCellCheck(r, c, value);
            }
        }

        public object UserData { get => grid.GetUserData(TopRow, LeftCol); set => grid.SetUserData(TopRow, LeftCol, value); }
    }
}
