// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the grid's event arguments and handler delegates.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);
    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
    public delegate void GetErrorInfoEventHandler(object sender, GetErrorInfoEventArgs e);
    public delegate void UnboundValueEventHandler(object sender, UnboundValueEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
    public delegate void GridChangedEventHandler(object sender, GridChangedEventArgs e);
    public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);
    public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);
    public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange) { OldRange = oldRange; NewRange = newRange; }
        public CellRange OldRange { get; }
        public CellRange NewRange { get; }
        public bool Cancel { get; set; }
    }

    public class ValidateEditEventArgs : RowColEventArgs
    {
        public ValidateEditEventArgs(int row, int col, CheckEnum checkbox) : base(row, col) { Checkbox = checkbox; }
        public CheckEnum Checkbox { get; }
    }

    public class GetErrorInfoEventArgs : EventArgs
    {
        public GetErrorInfoEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public string ErrorText { get; set; }
    }

    public class UnboundValueEventArgs : EventArgs
    {
        public UnboundValueEventArgs(int row, int col, object value) { Row = row; Col = col; Value = value; }
        public int Row { get; }
        public int Col { get; }
        public object Value { get; set; }
    }

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order) { Col = col; Order = order; }
        public int Col { get; }
        public SortFlags Order { get; set; }
        public bool Cancel { get; set; }
        public bool Handled { get; set; }
    }

    public class GridChangedEventArgs : EventArgs
    {
        public GridChangedEventArgs(GridChangedTypeEnum type, int r1, int c1) { GridChangedType = type; R1 = r1; C1 = c1; }
        public GridChangedTypeEnum GridChangedType { get; }
        public int R1 { get; }
        public int C1 { get; }
    }

    public class DragRowColEventArgs : EventArgs
    {
        public DragRowColEventArgs(int col, int row, int position) { Col = col; Row = row; Position = position; }
        public int Col { get; }
        public int Row { get; }
        public int Position { get; set; }
        public bool Cancel { get; set; }
    }

    public class KeyEditEventArgs : KeyEventArgs
    {
        public KeyEditEventArgs(int row, int col, Keys keyData) : base(keyData) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
    }

    public class KeyPressEditEventArgs : KeyPressEventArgs
    {
        public KeyPressEditEventArgs(int row, int col, char keyChar) : base(keyChar) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
    }

    /// <summary>Handed to OwnerDrawCell: the cell, its text, image and style, and the graphics to paint on.</summary>
    public class OwnerDrawCellEventArgs : EventArgs
    {
        readonly C1FlexGridBase grid;

        public OwnerDrawCellEventArgs(C1FlexGridBase grid, Graphics graphics, int row, int col, CellStyle style, Rectangle bounds, string text, Image image)
        {
            this.grid = grid;
            Graphics = graphics; Row = row; Col = col; Style = style; Bounds = bounds; Text = text; Image = image;
        }

        public Graphics Graphics { get; }
        public int Row { get; }
        public int Col { get; }
        public CellStyle Style { get; set; }
        public Rectangle Bounds { get; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public bool Handled { get; set; }
        public bool Measuring => Graphics == null;

        /// <summary>Paints the parts of the cell with plain GDI+: background, border, text.</summary>
        public void DrawCell(DrawCellFlags flags)
        {
            if (Graphics == null) return;
            var s = Style ?? grid.Styles.Normal;
            if ((flags & DrawCellFlags.Background) != 0)
                using (var b = new SolidBrush(s.BackColor)) Graphics.FillRectangle(b, Bounds);
            if ((flags & DrawCellFlags.Border) != 0)
                Graphics.DrawRectangle(SystemPens.ControlDark, Bounds.X, Bounds.Y, Bounds.Width - 1, Bounds.Height - 1);
            if ((flags & DrawCellFlags.Image) != 0 && Image != null)
                Graphics.DrawImage(Image, Bounds.X + 1, Bounds.Y + (Bounds.Height - Image.Height) / 2);
            if ((flags & DrawCellFlags.Text) != 0 && !string.IsNullOrEmpty(Text))
                TextRenderer.DrawText(Graphics, Text, s.Font, Bounds, s.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        public void DrawCell() => DrawCell(DrawCellFlags.All);
    }
}

namespace C1.Win.C1FlexGrid
{
    /// <summary>A control used as a cell editor (CellStyle.Editor) that takes part in the grid's edit cycle.</summary>
    public interface IC1EmbeddedEditor
    {
        void C1EditorInitialize(object value, System.Collections.IDictionary editorAttributes);
        object C1EditorGetValue();
        System.Drawing.Design.UITypeEditorEditStyle C1EditorGetStyle();
        string C1EditorFormat(object value, string mask);
        bool C1EditorKeyDownFinishEdit(System.Windows.Forms.KeyEventArgs e);
        void C1EditorUpdateBounds(System.Drawing.Rectangle rc);
        bool C1EditorValueIsValid();
    }
}
