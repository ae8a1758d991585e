// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): cell buttons (ComboList "..." or "|..."), shown where BeforeEdit does not refuse the cell, which raise CellButtonClick, and the own editor's KeyDownEdit/KeyPressEdit.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        const int CellButtonWidth = 17;
        int buttonDownRow = -1, buttonDownCol = -1;

        /// <summary>The cell's combo list: its style's, else its column's.</summary>
        string CellComboList(int r, int c)
        {
            var list = GetCellStyleDisplay(r, c).ComboList;
            return string.IsNullOrEmpty(list) ? Cols[c].ComboList : list;
        }

        /// <summary>An editable cell (a node row's too) whose combo list is "..." (button only) or "|..." (text and button) has a button.</summary>
        bool HasCellButton(int r, int c)
        {
            if (r < Rows.Fixed || c < Cols.Fixed || r >= Rows.Count || c >= Cols.Count) return false;
            if (!AllowEditing || !Rows[r].AllowEditing || !Cols[c].AllowEditing) return false;
            var list = CellComboList(r, c);
            return list == "..." || list == "|...";
        }

        /// <summary>"..." alone: the cell's text is not edited, only its button is clicked.</summary>
        bool IsButtonOnly(int r, int c) => HasCellButton(r, c) && CellComboList(r, c) == "...";

        /// <summary>The button shows on every button cell with ShowButtons Always, otherwise on the cursor cell, unless BeforeEdit refuses the cell.</summary>
        bool ShowsCellButton(int r, int c) =>
            ShowButtons != ShowButtonsEnum.Never && (ShowButtons == ShowButtonsEnum.Always || (r == row && c == col)) && HasCellButton(r, c) && EditAllowed(r, c);

        /// <summary>BeforeEdit asked for the cell (as on each paint of its button); no edit starts.</summary>
        bool EditAllowed(int r, int c)
        {
            var e = new RowColEventArgs(r, c);
            OnBeforeEdit(e);
            return !e.Cancel;
        }

        /// <summary>The cell as painted (the last column stretched with ExtendLastCol).</summary>
        Rectangle PaintedCellRect(int r, int c)
        {
            var rc = GetCellRect(r, c);
            if (ExtendLastCol && c == Cols.Count - 1) rc.Width = Math.Max(rc.Width, ClientSize.Width - rc.Left);
            return rc;
        }

        static Rectangle ButtonPart(Rectangle cell)
        {
            int w = Math.Min(CellButtonWidth, cell.Width);
            return new Rectangle(cell.Right - w, cell.Top, w, cell.Height);
        }

        /// <summary>Where the own editor goes: the cell, less its button.</summary>
        Rectangle EditorBounds(int r, int c)
        {
            if (!HasCellButton(r, c)) return GetCellRect(r, c);
            var rc = PaintedCellRect(r, c);
            rc.Width -= ButtonPart(rc).Width;
            return rc;
        }

        void DrawCellButton(Graphics g, Rectangle cell)
        {
            var b = ButtonPart(cell);
            ControlPaint.DrawButton(g, b, ButtonState.Normal);
            TextRenderer.DrawText(g, "...", Font, b, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        bool OnCellButton(Point p, out int r, out int c)
        {
            var h = HitTest(p);
            r = h.Row; c = h.Column >= 0 || !ExtendLastCol ? h.Column : Cols.Count - 1;
            if (r < 0 || c < 0 || !HasCellButton(r, c)) return false;
            // in the tree column the button is painted right of the indent, which keeps its glyph
            var cell = PaintedCellRect(r, c);
            int indent = TreeIndent(TreeLevels(), r, c);
            return ButtonPart(new Rectangle(cell.X + indent, cell.Y, Math.Max(0, cell.Width - indent), cell.Height)).Contains(p) && ShowsCellButton(r, c);
        }

        /// <summary>A press on a shown button; CellButtonClick follows when the button is released over it.</summary>
        void CellButtonMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !OnCellButton(e.Location, out buttonDownRow, out buttonDownCol))
                buttonDownRow = buttonDownCol = -1;
        }

        void CellButtonMouseUp(MouseEventArgs e)
        {
            int r0 = buttonDownRow, c0 = buttonDownCol;
            buttonDownRow = buttonDownCol = -1;
            if (r0 < 0 || e.Button != MouseButtons.Left || !OnCellButton(e.Location, out int r, out int c) || r != r0 || c != c0) return;
            if (editor != null && !FinishEditing()) return;
            OnCellButtonClick(new RowColEventArgs(r, c));
        }

        protected virtual void OnCellButtonClick(RowColEventArgs e) => CellButtonClick?.Invoke(this, e);

        /// <summary>KeyDownEdit sees a key of the own editor first; the editor leaves a key that a handler marks handled, or whose handler ended this edit.</summary>
        bool KeyDownEditTakes(object sender, KeyEventArgs e)
        {
            var ke = new KeyEditEventArgs(editRow, editCol, e.KeyData);
            KeyDownEdit?.Invoke(this, ke);
            if (ke.Handled) e.Handled = true;
            if (ke.SuppressKeyPress) e.SuppressKeyPress = true;
            return ke.Handled || !ReferenceEquals(editor, sender);
        }

        void EditorKeyPress(object sender, KeyPressEventArgs e)
        {
            var ke = new KeyPressEditEventArgs(editRow, editCol, e.KeyChar);
            KeyPressEdit?.Invoke(this, ke);
            if (ke.Handled) e.Handled = true;
        }
    }
}
