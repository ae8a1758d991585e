// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): a column header dragged onto another column's place moves the column,
// raising BeforeDragColumn (which can cancel it or change the position) and AfterDragColumn; a header clicked without moving sorts.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        int dragCol = -1, dragTarget = -1;
        bool dragging;
        Point dragFrom;

        protected virtual void OnBeforeDragColumn(DragRowColEventArgs e) => BeforeDragColumn?.Invoke(this, e);
        protected virtual void OnAfterDragColumn(DragRowColEventArgs e) => AfterDragColumn?.Invoke(this, e);

        /// <summary>A scrollable column may be dragged where the grid's AllowDragging takes columns and the column's allows it.</summary>
        bool CanDragColumn(int c) =>
            (AllowDragging == AllowDraggingEnum.Columns || AllowDragging == AllowDraggingEnum.Both) && c >= Cols.Fixed && c < Cols.Count && Cols[c].AllowDragging;

        /// <summary>A press on a draggable column's header; true then, and the header's sort waits for a release without movement.</summary>
        bool ColumnDragMouseDown(int c, Point p)
        {
            dragTarget = -1;
            dragging = false;
            dragCol = CanDragColumn(c) ? c : -1;
            dragFrom = p;
            return dragCol >= 0;
        }

        /// <summary>Once the mouse has moved beyond the drag size, the column under it is the place the dragged column takes.</summary>
        void ColumnDragMouseMove(MouseEventArgs e)
        {
            if (dragCol < 0 || (e.Button & MouseButtons.Left) == 0) return;
            var size = SystemInformation.DragSize;
            if (!dragging && Math.Abs(e.X - dragFrom.X) <= size.Width / 2 && Math.Abs(e.Y - dragFrom.Y) <= size.Height / 2) return;
            dragging = true;
            int t = HitTest(e.X, 0).Column;
            if (t < Cols.Fixed) t = -1;
            if (t != dragTarget) { dragTarget = t; Invalidate(); }
        }

        void ColumnDragMouseUp(MouseEventArgs e)
        {
            int c = dragCol, t = dragTarget;
            bool moved = dragging;
            dragCol = dragTarget = -1;
            dragging = false;
            if (c < 0 || e.Button != MouseButtons.Left) return;
            if (!moved)
            {
                SortByHeader(c);
                return;
            }
            Invalidate();
            if (t < 0 || t == c) return;
            var be = new DragRowColEventArgs(c, -1, t);
            OnBeforeDragColumn(be);
            if (be.Cancel || be.Position == c || be.Position < Cols.Fixed || be.Position >= Cols.Count) return;
            Cols.Move(c, be.Position);
            OnAfterDragColumn(new DragRowColEventArgs(c, -1, be.Position));
        }

        /// <summary>While a column is dragged, a line marks the side of the column under the mouse where it will go.</summary>
        void PaintColumnDrag(Graphics g)
        {
            if (!dragging || dragTarget < 0 || dragTarget == dragCol || dragTarget >= Cols.Count) return;
            int x = ColLefts()[dragTarget] + (dragTarget > dragCol ? Cols[dragTarget].WidthDisplay : 0);
            using (var pen = new Pen(SystemColors.Highlight, 3)) g.DrawLine(pen, x, 0, x, ClientSize.Height);
        }
    }
}
