// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the outline tree's indent and glyphs, their clicks and the collapse events.
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        protected virtual void OnBeforeCollapse(RowColEventArgs e) => BeforeCollapse?.Invoke(this, e);
        protected virtual void OnAfterCollapse(RowColEventArgs e) => AfterCollapse?.Invoke(this, e);

        /// <summary>Raises BeforeCollapse for a node about to open or close; false when a handler cancels it.</summary>
        internal bool RaiseBeforeCollapse(Node node)
        {
            var e = new RowColEventArgs(node.Row.Index, Tree.Column);
            OnBeforeCollapse(e);
            return !e.Cancel;
        }

        internal void RaiseAfterCollapse(Node node) => OnAfterCollapse(new RowColEventArgs(node.Row.Index, Tree.Column));

        /// <summary>The level of each row in the tree column (a plain row one below the node above it); null without a tree column.</summary>
        int[] TreeLevels()
        {
            if (Tree.Column < 0 || Tree.Column >= Cols.Count) return null;
            var levels = new int[Rows.Count];
            int below = 0;
            for (int i = Rows.Fixed; i < Rows.Count; i++)
            {
                var n = Rows[i].OwnNode;
                levels[i] = n != null ? n.Level : below;
                if (n != null) below = n.Level + 1;
            }
            return levels;
        }

        /// <summary>The width of a tree cell's indent (a node's with its glyph).</summary>
        int TreeIndent(int[] levels, int r, int c)
        {
            if (levels == null || c != Tree.Column || r < Rows.Fixed) return 0;
            return (Rows[r].IsNode ? levels[r] + 1 : levels[r]) * Tree.Indent;
        }

        /// <summary>A node shows its glyph when the tree style has symbols and a row below belongs to it.</summary>
        bool HasGlyph(Node n)
        {
            int next = n.Row.Index + 1;
            if ((Tree.Style & TreeStyleFlags.Symbols) == 0 || next >= Rows.Count) return false;
            var below = Rows[next].OwnNode;
            return below == null || below.Level > n.Level;
        }

        /// <summary>Paints the indent of a tree cell and a node's glyph (+ closed, - open); answers the rest of the cell for its content.</summary>
        Rectangle PaintTreeCell(Graphics g, int r, int[] levels, Rectangle rc, CellStyle style)
        {
            var n = Rows[r].OwnNode;
            int indent = TreeIndent(levels, r, Tree.Column);
            using (var b = new SolidBrush(style.BackColor)) g.FillRectangle(b, rc.X, rc.Y, indent, rc.Height);
            if (n != null && HasGlyph(n))
            {
                var box = new Rectangle(rc.X + levels[r] * Tree.Indent + (Tree.Indent - 9) / 2, rc.Y + (rc.Height - 9) / 2, 8, 8);
                g.FillRectangle(SystemBrushes.Window, box);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                if (n.Collapsed) g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
            }
            return new Rectangle(rc.X + indent, rc.Y, System.Math.Max(0, rc.Width - indent), rc.Height);
        }

        /// <summary>A click on a node's glyph opens or closes the node.</summary>
        void ClickTreeGlyph(int r, int x)
        {
            var n = Rows[r].OwnNode;
            if (n == null || !HasGlyph(n)) return;
            int left = ColLefts()[Tree.Column] + n.Level * Tree.Indent;
            if (x >= left && x < left + Tree.Indent) n.Collapsed = !n.Collapsed;
        }
    }
}
